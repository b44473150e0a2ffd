/*
 * Handlers on an input-definition form that copy choices from combo boxes, check boxes and text
 * fields into the current InputInterface, or into the shared DoIP table from the workspace
 * context. Most change handlers return at once while InitForm is set, so that filling controls
 * from code does not write values back. The Galaxy zone combo turns a list value into a function
 * code and load on the input's function set, and keeps zone names in seczones keyed by that value.
 * Display-off timeout combos accept a listed item or typed text; typed text is parsed, applied,
 * and the combo is then re-synced by SelectDisplayOffTimeout.
 */
using System;
using System.Windows.Forms;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Resources;
using NBTTABLE;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.exceptions;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.userControls;

namespace be.cyladex.prosoft.forms
{
	using Interfaces = global::be.cyladex.nbtbase.constants.Interfaces;
    public partial class FormInputDef : Form
    {
        /// <summary>
        /// Rebuilds the zone list: first six fixed entries (values 0 and 250 to 254), then four
        /// blocks of numbered zones. Each label is the block digit, a two-digit group and a member
        /// digit 1 to 8, and each value is block base + group*8 + member. For example, block 2 with
        /// i=3 and j=5 gives label "2035" and value 128+24+5=157. Blocks 1 and 3 have 16 groups
        /// (values 1 to 128 and 257 to 384), while blocks 2 and 4 have 15 (129 to 248 and 385 to
        /// 504).
        /// </summary>
        private void FillCmbGalaxyZoneNr()
        {
            cmbGalaxyZoneNr.Items.Clear();

            cmbGalaxyZoneNr.Items.Add(new CmbObject(0, RsmInt.GetString("GAL_NONE")));
            cmbGalaxyZoneNr.Items.Add(new CmbObject(250, RsmInt.GetString("GAL_ALARM")));
            cmbGalaxyZoneNr.Items.Add(new CmbObject(251, RsmInt.GetString("GAL_ARMED")));
            cmbGalaxyZoneNr.Items.Add(new CmbObject(252, RsmInt.GetString("GAL_DISARMED")));
            cmbGalaxyZoneNr.Items.Add(new CmbObject(253, RsmInt.GetString("GAL_PAR_ARMED")));
            cmbGalaxyZoneNr.Items.Add(new CmbObject(254, RsmInt.GetString("GAL_PAR_DISARMED")));

            for (int i = 0; i < 16; i++)
            {
                for (int j = 1; j < (8 + 1); j++)
                {
                    cmbGalaxyZoneNr.Items.Add(new CmbObject(i * 8 + j, "1" + i.ToString().PadLeft(2, '0') + j));
                }
            }

            for (int i = 0; i < 15; i++)
            {
                for (int j = 1; j < (8 + 1); j++)
                {
                    cmbGalaxyZoneNr.Items.Add(new CmbObject(128 + i * 8 + j, "2" + i.ToString().PadLeft(2, '0') + j));
                }
            }

            for (int i = 0; i < 16; i++)
            {
                for (int j = 1; j < (8 + 1); j++)
                {
                    cmbGalaxyZoneNr.Items.Add(new CmbObject(256 + i * 8 + j, "3" + i.ToString().PadLeft(2, '0') + j));
                }
            }

            for (int i = 0; i < 15; i++)
            {
                for (int j = 1; j < (8 + 1); j++)
                {
                    cmbGalaxyZoneNr.Items.Add(new CmbObject(384 + i * 8 + j, "4" + i.ToString().PadLeft(2, '0') + j));
                }
            }
        }

        private void cmbGalaxyZoneNr_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index is the value assigned in FillCmbGalaxyZoneNr, not the item's position in the
            // list.
            int selectedZoneindex = ((CmbObject)cmbGalaxyZoneNr.SelectedItem).Index;
            // Value 0 clears both function and load and hides the name field.
            if (selectedZoneindex == 0)
            {
                InputInterface.GetFncSet(mInputNr, true).mFnc = 0;
                InputInterface.GetFncSet(mInputNr, true).Load = 0;
                txbGalaxyZoneName.Visible = false;
                lblGalaxyZoneName.Visible = false;
                dualFncSelectorButton.EnableShortFncSelector = false;
            }
            else
            {
                txbGalaxyZoneName.Visible = true;
                lblGalaxyZoneName.Visible = true;
                dualFncSelectorButton.EnableShortFncSelector = true;

                if (seczones.ContainsKey(selectedZoneindex))
                {
                    txbGalaxyZoneName.Text = seczones[selectedZoneindex].Name;
                }
                else
                {
                    txbGalaxyZoneName.Text = "";
                }

                // Values below 256, including the fixed entries 250 to 254, use function 61 with
                // the value as load. Higher values use function 189 with the value minus 256, so
                // zone "3001" (value 257) gets load 1.
                if (selectedZoneindex < 256)
                {
                    InputInterface.GetFncSet(mInputNr, true).mFnc = 61;
                    InputInterface.GetFncSet(mInputNr, true).Load = (short)selectedZoneindex;
                }
                else
                {
                    InputInterface.GetFncSet(mInputNr, true).mFnc = 189;
                    InputInterface.GetFncSet(mInputNr, true).Load = (short)(selectedZoneindex - 256);
                }
            }
        }

        /// <summary>
        /// Saves the trimmed name under the selected zone value and creates a SecZone entry the
        /// first time that value is named.
        /// </summary>
        private void txbGalaxyZoneName_Leave(object sender, EventArgs e)
        {
            string name = txbGalaxyZoneName.Text.Trim();
            int selectedZoneindex = ((CmbObject)cmbGalaxyZoneNr.SelectedItem).Index;
            if (seczones.ContainsKey(selectedZoneindex))
            {
                seczones[selectedZoneindex].Name = name;
            }
            else
            {
                seczones.Add(selectedZoneindex, new SecZone(name));
            }
        }

        private void cmbTftBrightness_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skip while controls are being filled from code, so that loading does not write back
            // to the interface.
            if (InitForm) return;
            ((AURUS_TFT_Interface)InputInterface).setLedsOn(cmbTftBrightness.SelectedKey);
        }



        private void cmbTftDisplayOFFTimeout_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (InitForm) return;
            ((AURUS_TFT_Interface)InputInterface).SetDisplayTimeOut((int)cmbTftDisplayOFFTimeout.SelectedKey);
        }

        private void chbAuditiveFeedback_CheckedChanged(object sender, EventArgs e)
        {
            if (InitForm) return;
            InputInterface.SetAuditiveFeedback(chbAuditiveFeedback.Checked);
        }


        private void chbMotionDetectorFeedBackOnIRLed_CheckedChanged(object sender, EventArgs e)
        {
            if (InitForm) return;
            ((AURUS_SENSE_Interface)InputInterface).MotionDetectorFeedbackOnIRLed = chbMotionDetectorFeedBackOnIRLed.Checked;
        }

        /// <summary>
        /// The grid gets the speed table object from the shared workspace DoIP table, not a
        /// separate table built for this form.
        /// </summary>
        private void SetMitsubishiSpeedTable()
        {
            dtgMitsubishiSpeed.DataSource = WorkspaceContext.Current.DoipTableManager.DoipTable.mitsubishiSpeeds.mSpeedTable; 
        }

        private void cmbLedsOn_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (InitForm) return;
            ((AURUSInterface)InputInterface).setLedsOn(((CmbObject)cmbLedsOn.SelectedItem).Index);
        }

        private void cmbLedsNight_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (InitForm) return;
            ((AURUSInterface)InputInterface).setLedsNight(((CmbObject)cmbLedsNight.SelectedItem).Index);
        }

        private void cmbOledOffTimeout_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (InitForm) return;
            ((AURUS_OLED_BASE)InputInterface).SetDisplayTimeOut(((CmbObject)cmbOledOffTimeout.SelectedItem).Index);
        }

      

        /// <summary>
        /// Both timeout combos share one routine for text typed by hand.
        /// </summary>
        private void cmbOledOffTimeout_Leave(object sender, EventArgs e)
        {
            DisplayOFFTimout_Leave(cmbOledOffTimeout);
        }

        private void cmbTftDisplayOFFTimeout_Leave(object sender, EventArgs e)
        {
            DisplayOFFTimout_Leave(cmbTftDisplayOFFTimeout);
        }

        /// <summary>
        /// Acts only when the text matches no list item (SelectedIndex -1). Whole numbers from 1 to
        /// 60 are applied, and only to OLED interfaces. Text that does not parse reaches the catch
        /// block, where "never" sets the timeout to 0 after two confirmations. The finally block
        /// always reloads the combo from the stored value, so typing 90 changes nothing and the box
        /// shows the previous setting again.
        /// </summary>
        private void DisplayOFFTimout_Leave(ComboBox sender)
        {
            if (sender.SelectedIndex == -1)
            {
                try
                {
                    var data = Int32.Parse(sender.Text);
                    if ((0 < data) && (60 >= data))
                    {
                        if (InputInterface is AURUS_OLED_BASE)
                        {
                            ((AURUS_OLED_BASE)InputInterface).SetDisplayTimeOut(data);
                        }
                    }
                }
                catch (Exception)
                {
                    if (sender.Text.Equals("never"))
                    {
                        // The dialogs are nested: the second one appears only if the first returns
                        // OK. Both default to the button that cancels.
                        if (MessageBox.Show("WARNING: This will shorten the lifetime of your AURUS Touch Panel\nOLED Display lifetime limited to about 1.5 years \nContinue?", 
                            "CYLADEX " + RsmPro.GetString("Domotic_System"),
                            MessageBoxButtons.OKCancel,
                            MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2) == DialogResult.OK)
                        if (MessageBox.Show("Are you really sure?", "CYLADEX " + RsmPro.GetString("Domotic_System"),
                           MessageBoxButtons.YesNo,
                           MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            if (InputInterface is AURUS_OLED_BASE)
                                ((AURUS_OLED_BASE)InputInterface).SetDisplayTimeOut(0);
                            else if (InputInterface is AURUS_TFT_Interface)
                                ((AURUS_TFT_Interface)InputInterface).SetDisplayTimeOut(0);
                        }
                    }
                }
                finally {
                    SelectDisplayOffTimeout();
                }
            }
        }

        private void chbOledLedsOff_CheckedChanged(object sender, EventArgs e)
        {
            if (InitForm) return;
            // This flag sits on the base interface, so no cast is needed here.
            InputInterface.mFeedBackLedsOFF = chbOledLedsOff.Checked;
        }

        private void btnVertical_CheckedChanged(object sender, EventArgs e)
        {
            if (InitForm) return;

            // Checked vertical stores orientation 0, otherwise 1.
            if (btnVertical.Checked) InputInterface.Orientation = 0;
            else InputInterface.Orientation = 1;
            if (InputInterface is AURUS_OLED_Interface)
            {
                inputDescription.Rotated = btnHorizontal.Checked;
                // Clicks the first switch button of the eight-button group that holds mInputNr
                // (input 13 gives button 8), which reloads that group for the new rotation.
                BtnSwitch_Click(mSwitchButtons[mInputNr / 8 * 8], null);

                // SetButtonOptions refills option controls; InitForm stops their change handlers
                // from writing back during the refill.
                InitForm = true;
                SetButtonOptions();
                InitForm = false;
            }
            // The picture and buttons are redrawn after every orientation change, and the current
            // input is selected again in the sensor or switch list.
            SetPicture();

            SetButtons();
            switch (mInputType)
            {
                case DefForm.INPUT_SENSOR_DEF: SetButtonSelectedState(mSensorButtons, mInputNr, true); break;
                default: SetButtonSelectedState(mSwitchButtons, mInputNr, true); break;
            }
        }


        /// <summary>
        /// Left-pads the code with zeros to six digits. It silently ignores text that is longer or
        /// holds a non-digit, so int.Parse below cannot fail. Empty input becomes "000000".
        /// </summary>
        private void txbIDCode_Leave(object sender, EventArgs e)
        {
            string idCode = txbIDCode.Text.Trim();
            while (idCode.Length < 6) idCode = "0" + idCode;
            if (idCode.Length > 6) return;
            foreach (char c in idCode) if (c < '0' || c > '9') return;
            // Digits are stored in reverse order: "1234" becomes "001234", giving
            // TeltoNummer[0]=4, [1]=3, [2]=2, [3]=1, [4]=0 and [5]=0.
            WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.TeltoNummer[0] = int.Parse(idCode.Substring(5, 1));
            WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.TeltoNummer[1] = int.Parse(idCode.Substring(4, 1));
            WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.TeltoNummer[2] = int.Parse(idCode.Substring(3, 1));
            WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.TeltoNummer[3] = int.Parse(idCode.Substring(2, 1));
            WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.TeltoNummer[4] = int.Parse(idCode.Substring(1, 1));
            WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.TeltoNummer[5] = int.Parse(idCode.Substring(0, 1));
        }

        /// <summary>
        /// Shows the control and moves it to the given cell of the options table, with spans of 1
        /// unless given.
        /// </summary>
        private void SetAdvancedOptionGroupBoxVisible(Control c, int column, int row, int columnSpan = 1, int rowSpan = 1)
        {
            c.Visible = true;
            tlpInterfaceOptions.SetCellPosition(c, new TableLayoutPanelCellPosition(column, row));
            tlpInterfaceOptions.SetColumnSpan(c, columnSpan);
            tlpInterfaceOptions.SetRowSpan(c, rowSpan);
        }

        

        /// <summary>
        /// Shows the interface's stored timeout in the matching combo, with 0 shown as the text
        /// "never".
        /// </summary>
        private void SelectDisplayOffTimeout()
        {
            if (InputInterface is AURUS_OLED_BASE)
            {
                if (((AURUS_OLED_BASE)InputInterface).GetDisplayTimeOut() == 0)
                    cmbOledOffTimeout.Text = "never";
                else
                {
                    // Selects the first item whose value equals the stored timeout; if no item
                    // matches, the current selection stays as it is.
                    for (int i = 0; i < cmbOledOffTimeout.Items.Count; i++)
                    {
                        if (((CmbObject)cmbOledOffTimeout.Items[i]).Index == (((AURUS_OLED_BASE)InputInterface).GetDisplayTimeOut()))
                        {
                            cmbOledOffTimeout.SelectedIndex = i;
                            break;
                        }
                    }
                }
            }
            else if(InputInterface.Kind == Interfaces.AURUS_TFT)
            {
                // This branch is chosen by Kind rather than by type, and it selects the item by
                // key instead of searching the list.
                if ((InputInterface as AURUS_TFT_Interface).GetDisplayTimeOut() == 0) cmbTftDisplayOFFTimeout.Text = "never";
             else {
                        cmbTftDisplayOFFTimeout.SelectedKey = (InputInterface as AURUS_TFT_Interface).GetDisplayTimeOut();
                }
            }
        }


        private void chbPorta_CheckedChanged(object sender, EventArgs e)
        {
            // Stores the porta setting on the card interface straight from the check box.
            if (InitForm) return;
            ((CardInputInterface)InputInterface).PortaEnabled = chbPorta.Checked;
        }
    }
}
