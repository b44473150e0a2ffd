/*
 * Event handlers of the input definition form that carry edits from the function selectors, the
 * checkboxes and the customise button into InputInterface for the input at mInputNr. Every handler
 * reads the shared form state (InputInterface, mInputNr, _formList) and most go through the
 * DoipTable of WorkspaceContext.Current, so that table has to be loaded before any of them runs.
 * Selector changes are written straight into the interface. For OLED interfaces a new long
 * function set also fills the button's display defaults, and then the OLED coupling is checked
 * again.
 */
using System;
using System.Windows.Forms;
using be.cyladex.nbtfile.usercontrols;
using be.cyladex.prosoft;
using be.cyladex.prosoft.Classes;
using be.cyladex.prosoft.oled;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.screentables;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;

namespace be.cyladex.prosoft.forms
{
	using Interfaces = global::be.cyladex.nbtbase.constants.Interfaces;
    public partial class FormInputDef : Form
    {
        /// <summary>
        /// Writes the changed long function set into the interface. When the selector reports a new
        /// set on an OLED interface, it also fills that input's OLED button defaults.
        /// </summary>
        private void dualFncSelectorButton_FncSetLongChangedEvent(TTFncSet fsShort, TTFncSet fslong, bool fsNew)
        {
            // Clearing mAutoFilled marks the long set as chosen by the user rather than filled in
            // automatically.
            fslong.mAutoFilled = false;
            int fsType = fslong.mFnc;
            // On card input interfaces, the system, scenario and code protection functions without
            // a load (Load -1) get Act 255 before they are stored.
            if ((InputInterface is CardInputInterface) && (fsType == (int)TTFunction.CYLADEX_SYSTEM ||
                fsType == (int)TTFunction.SCENARIO || fsType == (int)TTFunction.CODE_PROTECTION))
            {
                if (fslong.Load == -1)
                    fslong.Act = 255;//FF
            }

            // The false flag is the same one the extra handlers pass with the long set.
            InputInterface.SetFncSet(mInputNr, false, fslong, WorkspaceContext.Current.DoipTableManager.DoipTable);
            // This uses the non-short-circuit &, so fsNew is evaluated even when the interface is
            // not an OLED one. The cast below is only reached when both sides are true.
            if ((InputInterface is AURUS_OLED_Interface) & fsNew)
            {
                // The defaults take both sets from the button selector, while the names, icons and
                // device come from the event arguments.
                TTFncSet shortfs = dualFncSelectorButton.ShortTTFncSet;
                TTFncSet longfs = dualFncSelectorButton.LongTTFncSet;

                ((AURUS_OLED_Interface)(InputInterface)).mOledTable.mPages[mInputNr / 8].mButtons[mInputNr % 8].FillDefaults(
                    shortfs, longfs,
                    GetDeviceName(fsShort), GetDeviceName(fslong),
                    GetOledIcon(fsShort), GetOledIcon(fslong),
                    false, (IOledDevice)GetDevice(fsShort));
            }
            // Runs after every long change, not only for OLED interfaces.
            CheckOLEDCoupling();
        }

        /// <summary>
        /// Stores the short extra set, and also the long one when the selector passes one; a null
        /// long set leaves the stored long set unchanged.
        /// </summary>
        private void dualFncSelectorExtra_FncSetShortChangedEvent(TTFncSet fsShort, TTFncSet fslong, bool fsNew)
        {
            InputInterface.SetExtraFncSet(mInputNr, true, fsShort);
            if (fslong != null)
                InputInterface.SetExtraFncSet(mInputNr, false, fslong);
        }

        /// <summary>
        /// Only the long extra set is written; mAutoFilled is cleared for the same reason as in the
        /// button handler.
        /// </summary>
        private void dualFncSelectorExtra_FncSetLongChangedEvent(TTFncSet fsShort, TTFncSet fslong, bool fsNew)
        {
            fslong.mAutoFilled = false;
            InputInterface.SetExtraFncSet(mInputNr, false, fslong);
        }

        /// <summary>
        /// Points both dual selectors at the workspace's current DoipTable. Layout is suspended so
        /// that both rebinds are laid out in one pass.
        /// </summary>
        private void fncSelector_TableChanged(object sender)
        {
            SuspendLayout();
            dualFncSelectorButton.Table = WorkspaceContext.Current.DoipTableManager.DoipTable;
            dualFncSelectorExtra.Table = WorkspaceContext.Current.DoipTableManager.DoipTable;
            ResumeLayout();
        }

        private void dualFncSelectorButton_InterfaceNeedsToBeAddedEvent(FncSelector sender)
        {
            // Only informs the user; the interface is not added here.
            TTMessageBox.Show("To continue with this action the new input interface, " + InputInterface.Name + ", must be added to the PROSOFT file.\nTo do this click 'OK' in this window.");
        }


        /// <summary>
        /// Resets the user-changed flags, then lets both dual selectors check their sets and tidies
        /// the button and sensor state.
        /// </summary>
        private void CheckFunctionSets()
        {
            dualFncSelectorButton.DataChangedByUser = false;
            dualFncSelectorExtra.DataChangedByUser = false;
            // During form initialisation only the flags are reset, so loading values is not
            // treated as a user edit.
            if (InitForm)
                return;
            TTButton button=InputInterface.GetButtonForKey(mInputNr);
            dualFncSelectorButton.CheckFunctionSets();
            dualFncSelectorExtra.CheckFunctionSets();
            // When neither selector has a device, the input is made non-bistable and non-inverted,
            // provided the interface has a button for this key.
            if (!dualFncSelectorButton.HasDevice() && !dualFncSelectorExtra.HasDevice())
            {
                if (button!=null)
                {
                    button.IsBistable = false;
                    button.Invert = false;
                }
            }
            
            // A sensor set without a load (-1) has its function reset to NONE.
            if (fncSelectorSens.GetTTFncSet().Load == -1)
                fncSelectorSens.GetTTFncSet().mFnc = (byte)TTFunction.NONE;
        }

        private void fncSelector_New_Button_Clicked(FncSelector sender)
        {
            // Only an AURUS light function on an AURUS 4 interface first asks for a light sensor.
            // Every other case creates the new item without an address.
            if (sender.GetTTFncSet().mFnc == (byte)TTFunction.AURUS_LIGHT && InputInterface.Kind == Interfaces.KIND_AURUS_4_INTERFACE)
            {
                FormAURUS_2_Sens ar2s = new FormAURUS_2_Sens(InputInterface, (byte)TTFunction.SENSOR, (byte)TTFunction.SENSORIO, sensorzones);
                ar2s.ShowDialog();
                // The sensor's centrale, function and load become the address only when the dialog
                // returns OK with a sensor chosen; otherwise the address is null.
                if (ar2s.DialogResult == DialogResult.OK && ar2s.AurusLightSensor != null)
                {
                    TTAdres ad = new TTAdres(ar2s.AurusLightSensor.Centrale, ar2s.AurusLightSensor.Fnc, ar2s.AurusLightSensor.Load);
                    FunctionSelectorButtonHandler.Handle_New_Press(WorkspaceContext.Current.DoipTableManager.DoipTable, _formList, sender.GetTTFncSet().mFnc, ad);
                }
                else
                    FunctionSelectorButtonHandler.Handle_New_Press(WorkspaceContext.Current.DoipTableManager.DoipTable, _formList, sender.GetTTFncSet().mFnc, null);
            }
            else
                FunctionSelectorButtonHandler.Handle_New_Press(WorkspaceContext.Current.DoipTableManager.DoipTable, _formList, sender.GetTTFncSet().mFnc, null);

        }

        private void fncSelector_Edit_Button_Clicked(FncSelector sender)
        {
            var tTFnc = sender.GetTTFncSet();
            // Opens the editor for the selected set, using its function, load and centrale.
            FunctionSelectorButtonHandler.TryHandle_Edit_Press(WorkspaceContext.Current.DoipTableManager.DoipTable, _formList, tTFnc.mFnc, tTFnc.Load, tTFnc.Centrale);
        }

        private void btnCustomize_Click(object sender, EventArgs e)
        {
            // Picks the customisation dialog by interface kind. Interface kinds with no case of
            // their own fall through to the LCD form.
            switch (InputInterface.Kind)
            {
                case Interfaces.KIND_SERVUS_TST1_10:
                    ShowFormServus(RsmInt.GetString("TDS12110"));
                    break;
                case Interfaces.KIND_SERVUS_TST2_50:
                    ShowFormServus(RsmInt.GetString("TDS12061"));
                    break;
                case Interfaces.KIND_SERVUS_TST1_PLUS_4:
                    ShowFormServus(RsmInt.GetString("TDS14050"));
                    break;
                case Interfaces.KIND_AURUS_BASIS:
                case Interfaces.KIND_AURUS_BASIS_I:
                    ShowFormAURUS_4_TEMP((AURUS_OLED_BASE)InputInterface);
                    break;
                case Interfaces.KIND_AURUS_OLED_INTERFACE:
                case Interfaces.KIND_AURUS_OLED_2_INTERFACE:
                    FormOLED fOled = new FormOLED(_formList.FrmMain, (AURUS_OLED_Interface)InputInterface, sensorzones, audiozones, tbcAurusOLED.SelectedIndex);
                    fOled.ShowDialog();
                    // The OLED dialog can rename pages, so the tab titles are copied back from the
                    // page names. Each tab index must have a matching page.
                    for (int i = 0; i < tbcAurusOLED.TabPages.Count; i++)
                        tbcAurusOLED.TabPages[i].Text = ((AURUS_OLED_Interface)InputInterface).mOledTable.mPages[i].mName;
                    break;
                case Interfaces.KIND_AURUS_TFT_INTERFACE:
                    // The touch screen form edits a clone, so a cancelled dialog leaves
                    // InputInterface untouched.
                    AURUS_TFT_Interface interfaceCopy = (AURUS_TFT_Interface)InputInterface.Clone();
                    var tVis = new ScreenVisualiser(WorkspaceContext.Current.DoipTableManager.DoipTable);
                    tVis.init((be.cyladex.aurustft.table.TftTable)interfaceCopy.GetScreenTable(WorkspaceContext.Current.DoipTableManager));
                    FormTouchScreen touchScreen = new FormTouchScreen(tVis, interfaceCopy, _formList.FrmMain);
                    touchScreen.ShowDialog();
                    if (touchScreen.DialogResult == System.Windows.Forms.DialogResult.OK)
                        InputInterface = touchScreen.GetInterface();
                    break;
                default:
                    FormLCD FlCd = new FormLCD(InputInterface, WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors);
                    FlCd.ShowDialog();
                    break;
            }
        }

        private void ShowFormServus(string title)
        {
            FormServus f2 = new FormServus(mKey, _formList, InputInterface.GetKind(), title);
            // mInit is set before the dialog is shown.
            f2.mInit = true;
            f2.ShowDialog();
        }
        private void chbRemoteControl_CheckedChanged(object sender, EventArgs e)
        {
            // This and the next two checkbox handlers copy the checkbox into the key's button and
            // do nothing when the interface has no button for that key.
            TTButton button=InputInterface.GetButtonForKey(mInputNr);
            if (button!=null)
                button.EnableRemote = inputDescription.chbRemoteControl.Checked;
        }
        private void chbButtonControl_CheckedChanged(object sender, EventArgs e)
        {
            TTButton button=InputInterface.GetButtonForKey(mInputNr);
            if (button!=null)
                button.EnableButton = inputDescription.chbButtonEnable.Checked;
        }
        private void chbInputInverted_CheckedChanged(object sender, EventArgs e)
        {
            TTButton button=InputInterface.GetButtonForKey(mInputNr);
            if (button != null)
                button.Invert = inputDescription.chbInvertInput.Checked;
        }
        private void chbEdgeTriggered_CheckedChanged(object sender, EventArgs e)
        {
            TTButton button=InputInterface.GetButtonForKey(mInputNr);

            if (button != null)
                button.IsBistable = inputDescription.chbEdgeTriggered.Checked;
            
            // With a button present its stored value decides whether the extra functions tab is
            // shown; without one the checkbox state decides.
            ShowHidExtraFunctionsTab(button != null ? button.IsBistable : inputDescription.chbEdgeTriggered.Checked);
            // Both selectors are relaid out for the new edge-triggered state, even when there is
            // no button.
            dualFncSelectorButton.SetLayout(InputInterface,inputDescription.chbEdgeTriggered.Checked);
            dualFncSelectorExtra.SetLayout(InputInterface, inputDescription.chbEdgeTriggered.Checked);
        }
        private void chbPulseSensor_CheckedChanged(object sender, EventArgs e)
        {
            // Only checking the box acts; unchecking it does nothing here.
            if (inputDescription.chbPulse.Checked)
            {
                if (InputInterface.Kind==Interfaces.KIND_SERVUS_TST1_PLUS_I5
                    || InputInterface.Kind==Interfaces.KIND_SERVUS_TST1_PLUS_IO)
                    MessageBox.Show("The software in the TDS12116, must be V112 or higher, use 'Diagnostics', 'Interfaces' to check the software version. \nIf no version information is available in 'Diagnostics', the TDS12116 is running an older version.", "CYLADEX Domotic system");
                // The input's button is removed before the input is switched to the sensor form.
                InputInterface.DeleteButtonForKey(mInputNr);
                SetActiveInput(mInputNr, DefForm.SENSOR);//must only work for the sensor input, SENSOR(2)
                // The sensor type combo is set to its second entry.
                cmbSensorType.SelectedIndex = 1;
            }
        }

        private void chbCoupleHorizontal_CheckedChanged(object sender, EventArgs e)
        {
            // true couples horizontally; the vertical handler passes false.
            CoupleButtons(true);
        }
        private void chbCoupleVertical_CheckedChanged(object sender, EventArgs e)
        {
            CoupleButtons(false);
        }
    }
}
