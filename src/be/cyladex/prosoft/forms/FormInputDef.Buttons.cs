/*
 * Builds the per-model switch, sensor and audio buttons inside grbTypeInterface, places them in
 * coordinates scaled from a 320-unit reference square onto picInterface's actual size, and turns a
 * click on any of them into a change of the active input. Each click handler reads the button's
 * Tag as the input index and calls SetActiveInput. That method removes the highlight from the old
 * button, highlights the new one, and calls btnClicked. btnClicked records mInputNr and mInputType
 * and refills the function selectors, switch options and sensor fields for that input. A layout
 * method must call MakeSwitchButtons or MakeSensorButtons before it indexes into mSwitchButtons or
 * mSensorButtons, and ClearButtons empties those lists again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.userControls;
using be.cyladex.oledtable.oledtable;
using be.cyladex.prosoft.forms.gui;

namespace be.cyladex.prosoft.forms
{
	using Interfaces = global::be.cyladex.nbtbase.constants.Interfaces;
    public partial class FormInputDef : Form
    {
        #region dynamic buttons

        /// <summary>
        /// Layout with eight switches and one temperature sensor. The Make calls append to the
        /// lists, so indexes 0–7 and 0 only refer to these new buttons if ClearButtons ran first.
        /// </summary>
        private void SetButtonsForAURUS_4_S()
        {
            MakeSwitchButtons(8);
            MakeSensorButtons(1);
            SetSwitchButtonSize(32, 32);
            btnVertical.Visible = true;
            btnHorizontal.Visible = true;

            mSensorButtons[0].Size = new Size(GetWidth(32), GetHeigth(32));
            mSensorButtons[0].Text = "";
            mSensorButtons[0].Image = (Image) RsmPic.GetObject("TDS12021_temperature");

            // Switches 4–7 form a column at reference x Left+267, 34 units apart: tops at Top+93,
            // +127, +161 and +195 (160+32+2+1).
            mSwitchButtons[7].Location = new Point(GetWidth(picInterface.Left + 267), GetHeigth(picInterface.Top + 160 + 32 + 2 + 1));
            mSwitchButtons[6].Location = new Point(GetWidth(picInterface.Left + 267), GetHeigth(picInterface.Top + 160 + 1));
            mSwitchButtons[5].Location = new Point(GetWidth(picInterface.Left + 267), GetHeigth(picInterface.Top + 160 - 32 - 1));
            mSwitchButtons[4].Location = new Point(GetWidth(picInterface.Left + 267), GetHeigth(picInterface.Top + 160 - 64 - 2 - 1));
            // Switches 0–3 form a 2×2 grid at fixed reference coordinates (115/186, 148/218) that
            // do not include picInterface.Left or Top, unlike the column above.
            mSwitchButtons[3].Location = new Point(GetWidth(186), GetHeigth(218));
            mSwitchButtons[2].Location = new Point(GetWidth(115), GetHeigth(218));
            mSwitchButtons[1].Location = new Point(GetWidth(186), GetHeigth(148));
            mSwitchButtons[0].Location = new Point(GetWidth(115), GetHeigth(148));


            // Reference x is Left+21 (160−83−32−24) and y is Top+211 (160+83−32).
            mSensorButtons[0].Location = new Point(GetWidth(picInterface.Left + 160 - 83 - 32 - 24), GetHeigth(picInterface.Top + 160 + 83 - 32));
        }

        /// <summary>
        /// Layout with eight switches and three 32×32 sensors for temperature, humidity and VOC,
        /// each with its image from RsmPic and no text.
        /// </summary>
        private void SetButtonsForAURUS_6()
        {
            MakeSwitchButtons(8);
            MakeSensorButtons(3);
            SetSwitchButtonSize(32, 32);
            btnVertical.Visible = true;
            btnHorizontal.Visible = true;

            mSensorButtons[0].Size = new Size(GetWidth(32), GetHeigth(32));
            mSensorButtons[0].Text = "";
            mSensorButtons[0].Image = (Image) RsmPic.GetObject("TDS12021_temperature");

            mSensorButtons[1].Size = new Size(GetWidth(32), GetHeigth(32));
            mSensorButtons[1].Text = "";
            mSensorButtons[1].Image = (Image) RsmPic.GetObject("TDS12027_hum");

            mSensorButtons[2].Size = new Size(GetWidth(32), GetHeigth(32));
            mSensorButtons[2].Text = "";
            mSensorButtons[2].Image =(Image) RsmPic.GetObject("TDS12027_voc");

            // Only switches 6 and 7 stay in the right-hand column (Top+195 and Top+161). Switches
            // 0–5 form a two-column grid at fixed reference x 110/190 and rows 117, 165 and 249.
            mSwitchButtons[7].Location = new Point(GetWidth(picInterface.Left + 267), GetHeigth(picInterface.Top + 160 + 32 + 2 + 1));
            mSwitchButtons[6].Location = new Point(GetWidth(picInterface.Left + 267), GetHeigth(picInterface.Top + 160 + 1));
            mSwitchButtons[5].Location = new Point(GetWidth(190), GetHeigth(249));
            mSwitchButtons[4].Location = new Point(GetWidth(110), GetHeigth(249));
            mSwitchButtons[3].Location = new Point(GetWidth(190), GetHeigth(165));
            mSwitchButtons[2].Location = new Point(GetWidth(110), GetHeigth(165));
            mSwitchButtons[1].Location = new Point(GetWidth(190), GetHeigth(117));
            mSwitchButtons[0].Location = new Point(GetWidth(110), GetHeigth(117));


            // The sensors share x Left+21 and stack upward 37 units apart (32 plus a gap of 5): y
            // is Top+211, Top+174 and Top+137.
            mSensorButtons[0].Location = new Point(GetWidth(picInterface.Left + 160 - 83 - 32 - 24), GetHeigth(picInterface.Top + 160 + 83 - 32));
            mSensorButtons[1].Location = new Point(GetWidth(picInterface.Left + 160 - 83 - 32 - 24), GetHeigth(picInterface.Top + 160 + 83 - 32 - 32 - 5));
            mSensorButtons[2].Location = new Point(GetWidth(picInterface.Left + 160 - 83 - 32 - 24), GetHeigth(picInterface.Top + 160 + 83 - 32 - 32 - 5 - 32 - 5));
        }

        /// <summary>
        /// Layout with one large central switch, seven small switches in a column and one
        /// temperature sensor.
        /// </summary>
        private void SetButtonsForAURUS_1()
        {
            MakeSwitchButtons(8);
            MakeSensorButtons(1);
            SetSwitchButtonSize(32, 32);
            btnVertical.Visible = true;
            btnHorizontal.Visible = true;

            mSensorButtons[0].Size = new Size(GetWidth(32), GetHeigth(32));
            mSensorButtons[0].Text = "";
            mSensorButtons[0].Image =(Image) RsmPic.GetObject("TDS12021_temperature");


            // Switches 7 down to 1 sit in a column at Left+267, 34 units apart, with tops at
            // Top+245, 211, 177, 143, 109, 75 and 41.
            mSwitchButtons[7].Location = new Point(GetWidth(picInterface.Left + 267), GetHeigth(picInterface.Top + 176 + 64 + 4 + 1));
            mSwitchButtons[6].Location = new Point(GetWidth(picInterface.Left + 267), GetHeigth(picInterface.Top + 176 + 32 + 2 + 1));
            mSwitchButtons[5].Location = new Point(GetWidth(picInterface.Left + 267), GetHeigth(picInterface.Top + 176 + 1));
            mSwitchButtons[4].Location = new Point(GetWidth(picInterface.Left + 267), GetHeigth(picInterface.Top + 176 - 32 - 1));
            mSwitchButtons[3].Location = new Point(GetWidth(picInterface.Left + 267), GetHeigth(picInterface.Top + 176 - 64 - 2 - 1));
            mSwitchButtons[2].Location = new Point(GetWidth(picInterface.Left + 267), GetHeigth(picInterface.Top + 176 - 96 - 4 - 1));
            mSwitchButtons[1].Location = new Point(GetWidth(picInterface.Left + 267), GetHeigth(picInterface.Top + 176 - 128 - 6 - 1));
            // A top-left of Left+128, Top+128 together with the 64×64 size below puts the centre
            // of switch 0 at (160,160), the middle of the reference square.
            mSwitchButtons[0].Location = new Point(GetWidth(picInterface.Left + 160 - 32), GetHeigth(picInterface.Top + 160 - 32));

            // This must come after SetSwitchButtonSize(32, 32), which sets every switch to 32×32
            // and would otherwise overwrite the larger size.
            mSwitchButtons[0].Size = new Size(GetWidth(64), GetHeigth(64));
            mSensorButtons[0].Size = new Size(GetWidth(32), GetHeigth(32));
            mSensorButtons[0].Location = new Point(GetWidth(picInterface.Left + 160 - 83 - 32 - 24), GetHeigth(picInterface.Top + 160 + 83 - 32));
        }


        /// <summary>
        /// Labels buttons start..end (inclusive) with nr plus the absolute list index, not the
        /// offset from start. For example, start 4, end 7 and nr 1 give "5" to "8".
        /// </summary>
        private void SetButtonNumber(List<Button> list, int start, int end, int nr)
        {
            for (var a = start; a <= end; a++) list[a].Text = (nr + a) + "";
        }

        /// <summary>
        /// Replaces each button's font with one of the same family at the new size. The
        /// Font(family, size) constructor used here does not carry over the previous style.
        /// </summary>
        private void SetButtonFontSize(List<Button> list, float fontSize)
        {
            foreach (var b in list)
                b.Font = new Font(b.Font.FontFamily, fontSize);
        }

        /// <summary>
        /// Each assignment is wrapped on its own, so an index past the end of the list throws, is
        /// caught and is skipped, and the loop moves on to the next index.
        /// </summary>
        private void SetButtonImage(List<Button> list, int start, int end, Image img)
        {
            for (var a = start; a <= end; a++)
                try
                {
                    list[a].Image = img;
                }
                catch (Exception)
                {
                }
        }

        private void SetSwitchButtonSize(int w, int h)
        {
            SetButtonSize(w, h, mSwitchButtons);
        }

        private void SetSenorButtonSize(int w, int h)
        {
            SetButtonSize(w, h, mSensorButtons);
        }

        private void SetAudioButtonSize(int w, int h)
        {
            SetButtonSize(w, h, mAudioButtons);
        }

        /// <summary>
        /// Scales the reference size once and then applies that same size to every button in the
        /// list.
        /// </summary>
        private void SetButtonSize(int w, int h, List<Button> list)
        {
            w = GetWidth(w);
            h = GetHeigth(h);
            foreach (var b in list)
            {
                b.Size = new Size(w, h);
            }
        }

        /// <summary>
        /// Converts a reference y value (0–320) to picInterface pixels. The product and division
        /// are integer operations, so the result is truncated before Math.Round sees it: height 250
        /// and h 267 give 66750/320 = 208.
        /// </summary>
        private int GetHeigth(int h)
        {
            return (int) Math.Round((double) (this.picInterface.Height * h / 320));
        }

        /// <summary>
        /// Same scaling for x. For example, width 400 and w 32 give 12800/320 = 40 pixels.
        /// </summary>
        private int GetWidth(int w)
        {
            return (int) Math.Round((double) (this.picInterface.Width * w / 320));
        }

        private void MakeSensorButtons(int count)
        {
            MakeButton(count, mSensorButtons, BtnSensor_Click);
        }

        private void MakeAudioButtons(int count)
        {
            MakeButton(count, mAudioButtons, BtnAudio_Click);
        }

        private void MakeSwitchButtons(int count)
        {
            MakeButton(count, mSwitchButtons, BtnSwitch_Click);
        }

        /// <summary>
        /// Appends count new flat buttons to the list and to grbTypeInterface. Tags restart at 0 on
        /// every call, so a second call without ClearButtons adds buttons whose Tags repeat
        /// existing ones.
        /// </summary>
        private void MakeButton(int count, List<Button> list, EventHandler fnc)
        {
            for (int a = 0; a < count; a++)
            {
                var b = new Button();
                b.FlatStyle = FlatStyle.Flat;
                b.BackColor = Color.White;
                b.FlatAppearance.BorderColor = SystemColors.ControlText;
                b.ForeColor = SystemColors.ControlText;
                // The text is 1-based, while the Tag below is the 0-based index that the click
                // handlers cast to int and pass to SetActiveInput.
                b.Text = "" + (a + 1);
                b.Click += fnc;
                b.TextImageRelation = TextImageRelation.ImageAboveText;
                b.Tag = a;
                list.Add(b);
                grbTypeInterface.Controls.Add(b);
                // Places the new button in front of the controls already in the group box.
                b.BringToFront();
            }
        }

        /// <summary>
        /// Creates the single custom sensor button. It is not added to any of the three button
        /// lists, so ClearButtons does not remove it. SetButtonSelectedState reaches it through the
        /// aurusSenseSensorBtn field instead.
        /// </summary>
        private void MakeAurusSenseBtn(int x, int y, int width, int height)
        {
            // Disposes any earlier instance first, so repeated calls leave only one of these
            // buttons alive.
            if (aurusSenseSensorBtn != null) aurusSenseSensorBtn.Dispose();
            aurusSenseSensorBtn = new AurusSenseSensorBtn();
            aurusSenseSensorBtn.Width = width;
            aurusSenseSensorBtn.Height = height;
            aurusSenseSensorBtn.Location = new Point(x, y);
            aurusSenseSensorBtn.BackColor = Color.Transparent;
            aurusSenseSensorBtn.ID = "Aurus Sense btn";
            // BtnMotionSense_Click passes this Tag as the input index, unless the interface is a
            // CEILING_SENSOR_Interface.
            aurusSenseSensorBtn.Tag = 8;
            aurusSenseSensorBtn.MouseClick += BtnMotionSense_Click;
            grbTypeInterface.Controls.Add(aurusSenseSensorBtn);
            aurusSenseSensorBtn.BringToFront();
        }

        /// <summary>
        /// Controls are removed from the group box before the lists are cleared, because the loops
        /// find the controls through those lists. The controls are removed from the group box, not
        /// disposed.
        /// </summary>
        private void ClearButtons()
        {
            for (int a = 0; a < mSwitchButtons.Count; a++) grbTypeInterface.Controls.Remove(mSwitchButtons[a]);
            for (int a = 0; a < mAudioButtons.Count; a++) grbTypeInterface.Controls.Remove(mAudioButtons[a]);
            for (int a = 0; a < mSensorButtons.Count; a++) grbTypeInterface.Controls.Remove(mSensorButtons[a]);
            mSensorButtons.Clear();
            mAudioButtons.Clear();
            mSwitchButtons.Clear();
        }

        #endregion

        #region events

        /// <summary>
        /// Clears CurrentSensor first, so sensor state from an earlier sensor click is not carried
        /// over to a switch input.
        /// </summary>
        private void BtnSwitch_Click(object sender, EventArgs e)
        {
            CurrentSensor = null;
            int nIndexType = ((CmbObject) cmbInterfaces.SelectedItem).Index;

            // For interface type index 22, the panels and button group boxes are reset before the
            // input is activated.
            if (nIndexType == 22)
            {
                SetInputPropertiesPanelsVisibility();
                SetButtonGroupBoxVisibility(false, true, true, false);
            }

            SetActiveInput((int) ((Button) sender).Tag, DefForm.BUTTONS);
        }

        /// <summary>
        /// Sensor buttons go straight to SetActiveInput with the SENSOR type and their Tag index.
        /// </summary>
        private void BtnSensor_Click(object sender, EventArgs e)
        {
            SetActiveInput((int) ((Button) sender).Tag, DefForm.SENSOR);
        }

        /// <summary>
        /// Audio clicks on interface type index 22 hide every properties panel except the sixth and
        /// hide all four button group boxes.
        /// </summary>
        private void BtnAudio_Click(object sender, EventArgs e)
        {
            Int32 nIndexType = ((CmbObject)cmbInterfaces.SelectedItem).Index;

            if (nIndexType == 22)
            {
                SetInputPropertiesPanelsVisibility(false, false, false, false, false, true, false);
                SetButtonGroupBoxVisibility(false, false, false, false);
            }

            SetActiveInput((int) ((Button) sender).Tag, DefForm.AUDIO);
        }

        /// <summary>
        /// A CEILING_SENSOR_Interface always maps to switch input 0, whatever the sender's Tag
        /// holds.
        /// </summary>
        private void BtnMotionSense_Click(object sender, EventArgs e)
        {
            if (InputInterface is CEILING_SENSOR_Interface) SetActiveInput(0, DefForm.BUTTONS);
            else
            {
                SetActiveInput((int) ((AurusSenseSensorBtn) sender).Tag, DefForm.BUTTONS);
            }
        }

        #endregion


        #region methods

        /// <summary>
        /// Switches the active input to index/inputType. Clicking the same input again returns at
        /// once. For external HVAC interfaces it only stores the new values and selects the
        /// matching list entry. For all others it updates button highlighting and then calls
        /// btnClicked.
        /// </summary>
        public void SetActiveInput(int index, DefForm inputType)
        {
            if (mInputNr == index && mInputType == inputType) return;

            // In this branch mInputNr and mInputType are set directly, and btnClicked is not
            // called, so no function data is refilled. If no lsbExternalSensors item has a
            // matching Index, the selection is left as it was.
            if (InputInterface.IsExternalHvacInterface())
            {
                mInputNr = index;
                mInputType = inputType;
                for (int a = 0; a < lsbExternalSensors.Items.Count; a++)
                {
                    if (((CmbObject) lsbExternalSensors.Items[a]).Index == mInputNr)
                    {
                        lsbExternalSensors.SelectedIndex = a;
                        break;
                    }
                }
            }
            else
            {
                // A digital input configured as a pulse counter is treated as a sensor from here
                // on. This happens after the early-return check, which compared the original
                // inputType.
                if (InputInterface.DigitalInputUsedAsPulseCounter(index))
                {
                    inputType = DefForm.SENSOR;
                }

                // Un-highlighting uses mInputType and mInputNr, which still hold the previous
                // input. They are only overwritten later, inside btnClicked.
                switch (mInputType)
                {
                    case DefForm.SENSOR:
                        SetButtonSelectedState(mSensorButtons, mInputNr, false);
                        break;
                    case DefForm.AUDIO:
                        SetButtonSelectedState(mAudioButtons, mInputNr, false);
                        break;
                    default:
			            SetButtonSelectedState(mSwitchButtons, mInputNr, false);
                        break;
                }

                switch (inputType)
                {
                    case DefForm.SENSOR:
                        SetInputPropertiesPanelsVisibility(false, true, false);
                        SetButtonSelectedState(mSensorButtons, index, true);
                        break;

                    case DefForm.AUDIO:
                        SetButtonSelectedState(mAudioButtons, index, true);
                        break;
                    default:
                        SetInputPropertiesPanelsVisibility();
                        // The switch highlight and the OLED tab sync only happen when index lies
                        // within mSwitchButtons. Beyond that range, only the two device-specific
                        // cases below highlight anything.
                        if (mSwitchButtons.Count > index)
                        {
                            if (InputInterface is AURUS_OLED_Interface)
                            {
                                // Each OLED tab holds eight buttons, so input 11 belongs to tab 1.
                                // The tab is switched only when it differs from the current one.
                                int nIndex = index / 8;
                                if (tbcAurusOLED.SelectedIndex != nIndex)
                                {
                                    // InitForm stays true while the tab index is changed and the
                                    // tab handler is called directly, and is reset to false
                                    // afterwards.
                                    InitForm = true;
                                    tbcAurusOLED.SelectedIndex = nIndex;
                                    tbcAurusOLED_SelectedIndexChanged(null, null);
                                    InitForm = false;
                                }
                            }

                            SetButtonSelectedState(mSwitchButtons, index, true);
                        }
                        else if (InputInterface.Kind == Interfaces.TDS_Motion_Sense_device && index == 8)
                        {
                            // With index 8 this is past the end of mSwitchButtons, so
                            // SetButtonSelectedState falls through to aurusSenseSensorBtn.
                            SetButtonSelectedState(mSwitchButtons, index, true);
                        }
                        else if (InputInterface.Kind == be.cyladex.nbtbase.constants.Interfaces.TYPE_AURUS_SENSE_DEVICE && index == 0)
                        {
                            SetButtonSelectedState(mSwitchButtons, index, true);
                        }
                        break;
                }

                // Receives the possibly updated inputType, so a pulse-counter input is loaded as a
                // sensor.
                btnClicked(index, inputType);
            }
        }

        /// <summary>
        /// Any exception thrown here is caught and dropped, and the highlight is left as far as it
        /// got.
        /// </summary>
        private void SetButtonSelectedState(List<Button> list, int index, bool selected)
        {
            try
            {
                // With an empty list, an Aurus Sense device and index 0, the selection is stored
                // on aurusSenseSensorBtn instead of a list button. It is repainted only when the
                // state actually changes.
                if (list.Count == 0 && InputInterface.Kind == be.cyladex.nbtbase.constants.Interfaces.TYPE_AURUS_SENSE_DEVICE && index == 0) //Aurus sense needs this for determining selected state
                {
                    if (aurusSenseSensorBtn.IsSelected != selected)
                    {
                        aurusSenseSensorBtn.IsSelected = selected;
                        aurusSenseSensorBtn.Refresh();
                    }
                }
                else if (list.Count > index)
                {
                    // Selected: yellow background, border 2 and bold. Deselected: white, border 1
                    // and regular. The new Font keeps the current family and size.
                    if (selected)
                    {
                        list[index].BackColor = Color.Yellow;
                        list[index].FlatAppearance.BorderSize = 2;
                        list[index].Font = new Font(list[index].Font, FontStyle.Bold);
                    }
                    else
                    {
                        list[index].BackColor = Color.White;
                        list[index].FlatAppearance.BorderSize = 1;
                        list[index].Font = new Font(list[index].Font, FontStyle.Regular);
                    }
                }
                else
                {
                    // An index beyond the list also goes to aurusSenseSensorBtn, if one exists.
                    // Input 8 on a motion-sense device reaches it this way.
                    if (aurusSenseSensorBtn != null)
                        if (aurusSenseSensorBtn.IsSelected != selected)
                        {
                            aurusSenseSensorBtn.IsSelected = selected;
                            aurusSenseSensorBtn.Refresh();
                        }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loads everything the form shows for the newly chosen input. mButtonChanged is true for
        /// the whole reload and false again at the end.
        /// </summary>
        private void btnClicked(int index, DefForm inputType)
        {
            // Repeats the check from SetActiveInput. It matters when SetActiveInput changed the
            // type to SENSOR and that sensor input is already the active one.
            if (mInputNr == index && mInputType == inputType) return;
            mButtonChanged = true;
            if (inputType == DefForm.BUTTONS || inputType == DefForm.AUTOMATION_BUTTONS || inputType == DefForm.SCENARIO)
            {
                // CheckFunctionSets runs before mInputNr and mInputType are overwritten, so it
                // sees the input being left.
                CheckFunctionSets();
            }

            // From here on, every fill method reads the new mInputNr.
            mInputNr = index;
            mInputType = inputType;

            int nIndex = ((CmbObject) cmbInterfaces.SelectedItem).Index;

            if (inputType == DefForm.BUTTONS || inputType == DefForm.AUTOMATION_BUTTONS || inputType == DefForm.SCENARIO)
            {
                // For button-like types, SetButtonOptions, FillFunctionData and FillSwitchData all
                // read the button for mInputNr from InputInterface.
                SetButtonOptions();
                FillFunctionData();
                FillSwitchData(mInputNr);
            }
            else if (inputType == DefForm.AUDIO)
            {
                ToonDataAudio();
            }

            // If CurrentSensor is null, the type combo falls back to the item with Index 0, and
            // the name and compensation controls are disabled. Compensation is also hidden.
            if (inputType == DefForm.SENSOR)
            {
                InitializeSensorVisuals();

                CurrentSensor = GetCurrentSensor();
                if (CurrentSensor != null)
                {
                    // Selects the combo item whose Index equals the sensor's type. If no item
                    // matches, FirstOrDefault gives null.
                    cmbSensorType.SelectedItem = cmbSensorType.Items.OfType<CmbObject>().FirstOrDefault(x => CurrentSensor.GetSensType() == x.Index);
                    txbSensorName.Enabled = true;
                    udCompensation.Enabled = true;
                }
                else
                {
                    cmbSensorType.SelectedItem = cmbSensorType.Items.OfType<CmbObject>().FirstOrDefault(x => x.Index == 0);
                    txbSensorName.Enabled = false;
                    udCompensation.Enabled = false;
                    udCompensation.Visible = false;
                }
            }

            FillTabsFunctions();
            mButtonChanged = false;
        }


        #region functions

        /// <summary>
        /// Galaxy zone interfaces use their own fill path. Either way, both selectors are marked as
        /// user-changed once they are filled.
        /// </summary>
        private void FillFunctionData()
        {
            TTButton btn = InputInterface.GetButtonForKey(mInputNr);

            if (InputInterface.Kind == Interfaces.GALAXYZONE)
                FillFunctionDataForGalaxy(btn);
            else
                FillFunctionData(btn);

            dualFncSelectorButton.DataChangedByUser = true;
            dualFncSelectorExtra.DataChangedByUser = true;
        }

        /// <summary>
        /// Hides the Galaxy-only zone controls and loads short/long sets into the button selector
        /// and extra short/long sets into the extra selector. An input without a button gets empty
        /// TTFncSets.
        /// </summary>
        private void FillFunctionData(TTButton btn)
        {
            lblGalaxyZoneName.Visible = false;
            lblGalaxyZoneNr.Visible = false;
            cmbGalaxyZoneNr.Visible = false;
            txbGalaxyZoneName.Visible = false;

            if (btn == null)
            {
                FillFunctionDataToSelector(dualFncSelectorButton, new TTFncSet(), new TTFncSet());
                FillFunctionDataToSelector(dualFncSelectorExtra, new TTFncSet(), new TTFncSet());
            }
            else
            {
                FillFunctionDataToSelector(dualFncSelectorButton, btn.kort, btn.lang);
                FillFunctionDataToSelector(dualFncSelectorExtra, btn.ExtraShort, btn.ExtraLong);
            }
        }

        /// <summary>
        /// On a Galaxy zone only the short set goes into the button selector, and its long slot
        /// gets an empty set. The long function chooses which zone combo item is selected instead.
        /// </summary>
        private void FillFunctionDataForGalaxy(TTButton btn)
        {
            lblGalaxyZoneNr.Visible = true;
            cmbGalaxyZoneNr.Visible = true;

            if (btn != null)
            {
                FillFunctionDataToSelector(dualFncSelectorButton, btn.kort, new TTFncSet());
                FillFunctionDataToSelector(dualFncSelectorExtra, btn.ExtraShort, btn.ExtraLong);
                // With no long function, the combo is reset to its first item (if any), and the
                // short selector and zone name fields are disabled or hidden.
                if (btn.getLFnc() == 0)
                {
                    if (cmbGalaxyZoneNr.Items.Count > 0) cmbGalaxyZoneNr.SelectedIndex = 0;
                    dualFncSelectorButton.EnableShortFncSelector = false;
                    lblGalaxyZoneName.Visible = false;
                    txbGalaxyZoneName.Visible = false;
                }
                else
                {
                    var arealNr = btn.getLFncSet().Load;
                    // For AUDIO_CONNECT_ZONE the load is offset by 256 before matching. A load of
                    // 5 searches for an item whose Index is 261. If nothing matches, the selection
                    // is left unchanged.
                    if (btn.getLFnc() == (int) Functions.AUDIO_CONNECT_ZONE) arealNr += 256;
                    for (var a = 0; a < cmbGalaxyZoneNr.Items.Count; a++)
                        if (((CmbObject) cmbGalaxyZoneNr.Items[a]).Index == arealNr)
                        {
                            cmbGalaxyZoneNr.SelectedIndex = a;
                            break;
                        }

                    dualFncSelectorButton.EnableShortFncSelector = true;
                    lblGalaxyZoneName.Visible = true;
                    txbGalaxyZoneName.Visible = true;
                }
            }
            else
            {
                FillFunctionDataToSelector(dualFncSelectorButton, new TTFncSet(), new TTFncSet());
                FillFunctionDataToSelector(dualFncSelectorExtra, new TTFncSet(), new TTFncSet());
            }
        }

        /// <summary>
        /// Sets the selector's context (table, parent index, interface option, PUSH_BUTTON, bus
        /// address) before it is given the function sets.
        /// </summary>
        private void FillFunctionDataToSelector(DualFncSelector dualFncSelector, TTFncSet shortFncSet, TTFncSet longFncSet)
        {
            dualFncSelector.Table = WorkspaceContext.Current.DoipTableManager.DoipTable;
            // ParentIndex is twice the input number, so input 3 gives 6.
            dualFncSelector.ParentIndex = mInputNr * 2;
            dualFncSelector.ParentOption = ((CmbObject) cmbInterfaces.SelectedItem).Index;
            dualFncSelector.ParentFnc = Functions.PUSH_BUTTON;
            dualFncSelector.ParentBusAddress = InputInterface.Address;

            // A null set leaves whatever set the selector already held.
            if (shortFncSet != null) dualFncSelector.ShortTTFncSet = shortFncSet;
            if (longFncSet != null) dualFncSelector.LongTTFncSet = longFncSet;
        }

        /// <summary>
        /// Copies engraving, description and flags from the button to the description panel and
        /// sets the selector layouts to match the edge-triggered flag. Nothing changes if there is
        /// no button for sw.
        /// </summary>
        private void FillSwitchData(int sw)
        {
            TTButton btn = InputInterface.GetButtonForKey(sw);
            if (btn != null)
            {
                //Data
                inputDescription.txbEngraveBottom.Text = btn.EngravingBottom;
                inputDescription.txbEngraveTop.Text = btn.EngravingTop;
                inputDescription.txbDescription.Text = btn.Comment;

                //Chb
                inputDescription.chbButtonEnable.Checked = btn.EnableButton;

                // Kind 221 always clears remote control. Kind 264 writes IsBistable = true onto
                // the button object itself and hides three checkboxes. Its remote checkbox is left
                // untouched.
                if (InputInterface.GetKind() == 221)
                    inputDescription.chbRemoteControl.Checked = false;
                else if (InputInterface.GetKind() == 264)
                {
                    btn.IsBistable = true;
                    inputDescription.chbButtonEnable.Visible = false;
                    inputDescription.chbInvertInput.Visible = false;
                    inputDescription.chbEdgeTriggered.Visible = false;
                }
                else inputDescription.chbRemoteControl.Checked = btn.EnableRemote;

                // Reads IsBistable after the kind-264 branch, so that kind always shows as
                // checked.
                inputDescription.chbEdgeTriggered.Checked = btn.IsBistable;
                inputDescription.chbInvertInput.Checked = btn.Invert;
                inputDescription.chbPulse.Checked = false;

                //Functions
                dualFncSelectorButton.SetLayout(InputInterface, btn.IsBistable);
                dualFncSelectorExtra.SetLayout(InputInterface, btn.IsBistable);

                // The extra-functions tab is shown only for edge-triggered (bistable) buttons.
                ShowHidExtraFunctionsTab(btn.IsBistable);

                // Can become readonly when SetLayout was called and an edge triggered function was selected
                if (btn.getSFncSet().IsEdgeTriggeredRequired())
                    inputDescription.chbEdgeTriggered.Enabled = false;
                else
                    inputDescription.chbEdgeTriggered.Enabled = true; 
            }
        }

        /// <summary>
        /// Looks up the button for mInputNr and does nothing when there is no button for it.
        /// </summary>
        private void ShowHidExtraFunctionsTab()
        {
            TTButton btn = InputInterface.GetButtonForKey(mInputNr);
            if (btn != null) ShowHidExtraFunctionsTab(btn.IsBistable);
        }

        private void ShowHidExtraFunctionsTab(bool show)
        {
            if (show)
            {
                // The Contains check keeps the tab from being added twice.
                if (!TBC_functions.TabPages.Contains(tab_ExtraFunctions)) TBC_functions.TabPages.Add(tab_ExtraFunctions);
            }
            else
            {
                TBC_functions.TabPages.Remove(tab_ExtraFunctions);
            }
        }

        /// <summary>
        /// Sets the tab title and checkbox visibility from the button's capability flags. For
        /// interface types 48 and 62 it also sets the OLED coupling checkboxes. It uses
        /// GetButtonAtIndex, while the other fill methods use GetButtonForKey.
        /// </summary>
        private void SetButtonOptions()
        {
            int nIndex = ((CmbObject) cmbInterfaces.SelectedItem).Index;
            TTButton btn = InputInterface.GetButtonAtIndex(mInputNr);
            if (btn == null) return;

            // Touch-panel takes priority over digital input when naming the tab.
            if (btn.IsTouchPanelButton)
            {
                tab_buttonFncs.Text = "Button functions";
            }
            else if (btn.IsDigitalInput)
            {
                tab_buttonFncs.Text = "Input functions";
            }
            else
            {
                tab_buttonFncs.Text = "Function";
            }

            //ON OFF
            inputDescription.chbButtonEnable.Visible = btn.HasButtonEnbable;
            //REMOTE
            inputDescription.chbRemoteControl.Visible = btn.HasRemoteEnable;
            //EDGE
            inputDescription.chbEdgeTriggered.Visible = btn.HasEdgeTriggered;
            //INVERT
            inputDescription.chbInvertInput.Visible = btn.HasInputInverted;
            //Couple
            inputDescription.chbPulse.Visible = btn.HasPulseCounter;
            inputDescription.CoupeVisible = btn.HasCoupleButton;

            switch (nIndex)
            {
                case 48:
                case 62:
                    // These two types are cast to AURUS_OLED_Interface, and the button is looked
                    // up on the page of the selected tab at position mInputNr % 8. Input 11 on tab
                    // 1 reads button 3.
                    switch (((AURUS_OLED_Interface) InputInterface).mOledTable.mPages[tbcAurusOLED.SelectedIndex].mButtons[mInputNr % 8].IsCoupled)
                    {
                        // A button coupled to its right neighbour shows horizontal coupling
                        // checked and editable, and vertical coupling locked off. COUPLE_BELOW is
                        // the mirror image.
                        case OLEDButton.COUPLE_RIGHT:
                            inputDescription.chbCoupleHorizontal.Checked = true;
                            inputDescription.chbCoupleHorizontal.Enabled = true;

                            inputDescription.chbCoupleVertical.Checked = false;
                            inputDescription.chbCoupleVertical.Enabled = false;
                            break;
                        case OLEDButton.COUPLE_BELOW:
                            inputDescription.chbCoupleHorizontal.Checked = false;
                            inputDescription.chbCoupleHorizontal.Enabled = false;

                            inputDescription.chbCoupleVertical.Enabled = true;
                            inputDescription.chbCoupleVertical.Checked = true;
                            break;
                        // COUPLE_SLAVE marks a button that another one is coupled to. In horizontal
                        // orientation it is shown checked and locked. Otherwise the loop finds the
                        // button whose partner is this one and mirrors that button's vertical
                        // state, still locked.
                        case OLEDButton.COUPLE_SLAVE:
                            if (InputInterface.Orientation == 0)
                            {
                                inputDescription. chbCoupleHorizontal.Checked = true;
                                inputDescription.chbCoupleHorizontal.Enabled = false;
                            }
                            else
                            {
                                OLEDButton btn1 = ((AURUS_OLED_Interface) InputInterface).mOledTable.mPages[tbcAurusOLED.SelectedIndex].mButtons[mInputNr % 8];

                                for (int a = 0; a < 8; a++)
                                {
                                    if (((AURUS_OLED_Interface) InputInterface).mOledTable.getCoupledButton(tbcAurusOLED.SelectedIndex, a) == btn1)
                                    {
                                        if (((AURUS_OLED_Interface) InputInterface).mOledTable.mPages[tbcAurusOLED.SelectedIndex].mButtons[a].IsCoupled == OLEDButton.COUPLE_BELOW)
                                        {
                                            inputDescription.chbCoupleVertical.Checked = true;
                                            inputDescription.chbCoupleVertical.Enabled = false;
                                        }
                                        else
                                        {
                                            inputDescription.chbCoupleVertical.Checked = false;
                                            inputDescription.chbCoupleVertical.Enabled = false;
                                        }

                                        break;
                                    }
                                }
                            }

                            break;
                        // An uncoupled button starts unchecked. Only the checkbox for the current
                        // orientation is enabled, and only if ButtonCanCouple allows it.
                        case OLEDButton.COUPLE_NONE:
                            inputDescription. chbCoupleHorizontal.Checked = false;
                            inputDescription.chbCoupleVertical.Checked = false;
                            if (InputInterface.Orientation == 0) inputDescription.chbCoupleHorizontal.Enabled = ButtonCanCouple();
                            else inputDescription.chbCoupleVertical.Enabled = ButtonCanCouple();
                            break;
                    }

                    break;
            }
        }

        #endregion

        /// <summary>
        /// Runs when the short function set changes. It stores a clone of that set for mInputNr and
        /// updates the edge-triggered lock. Except on Galaxy zones, it also stores the long set,
        /// fills OLED defaults for new sets and rechecks coupling.
        /// </summary>
        private void dualFncSelectorButton_FncSetShortChangedEvent(TTFncSet fsShort, TTFncSet fslong, bool fsNew)
        {
            InputInterface.SetFncSet(mInputNr, true, fsShort.Clone(), WorkspaceContext.Current.DoipTableManager.DoipTable);

            // A short set that needs edge triggering forces the checkbox on and locks it.
            if (fsShort.IsEdgeTriggeredRequired())
            {
                inputDescription.chbEdgeTriggered.Checked = true;
                inputDescription.chbEdgeTriggered.Enabled = false;
            }
            else
            {
                // Only a checkbox that was locked is unlocked and cleared. A checkbox the user set
                // by hand keeps its value.
                if (inputDescription.chbEdgeTriggered.Enabled == false)
                {
                    inputDescription.chbEdgeTriggered.Enabled = true;
                    inputDescription.chbEdgeTriggered.Checked = false;
                }
            }

            // Galaxy zones store only the short set, so the long-set handling and OLED steps are
            // skipped.
            if (InputInterface.Kind == Interfaces.GALAXYZONE) return;

            // When no long set is passed, the stored one is read back so FillDefaults below still
            // gets both sets.
            if (fslong != null) InputInterface.SetFncSet(mInputNr, false, fslong, WorkspaceContext.Current.DoipTableManager.DoipTable);
            else fslong = InputInterface.GetFncSet(mInputNr, false);

            if (fsNew)
            {
                // For a new set on an OLED interface, page mInputNr / 8 and button mInputNr % 8
                // get default names and icons taken from both sets. Input 11 updates page 1,
                // button 3.
                if (InputInterface is AURUS_OLED_Interface)
                {
                    ((AURUS_OLED_Interface) InputInterface).mOledTable.mPages[mInputNr / 8].mButtons[mInputNr % 8].FillDefaults(
                        fsShort, fslong, GetDeviceName(fsShort), GetDeviceName(fslong), GetOledIcon(fsShort), GetOledIcon(fslong), true, GetDevice(fsShort));
                }
            }

            // Coupling is rechecked after every non-Galaxy change, whether or not the set is new.
            CheckOLEDCoupling();
        }
    }

    #endregion
}
