/*
 * Switches the main form between seven work modes (ProSoft, TimeSoft, CardSoft, GuiSoft, AVSoft,
 * DaliSoft and voice assistance) by toggling which menus, panels and toolbar buttons are visible.
 * Each mode's click handler first asks CanChangeMode, then clears every mode button highlight and
 * calls each Set...Controls method with true only for its own mode. Once the mode is committed, it
 * adjusts the communication menu through ShowAndEnableTransmit and ends with SetToolBars.
 * GetActiveModule later reads back which panel is visible to tell the current mode. The rest
 * handles central unit selection, interface creation with unique names, opening a project as a
 * template, and moving cloud property-change handlers when the workspace context is replaced.
 */
using System;
using System.Collections.Generic;
using System.Reflection.Emit;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Security;
using System.ComponentModel;
using System.Linq;
using System.Collections;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile;
using System.Resources;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.doip.interfaces;
using VoiceTable;
using VoiceTable.Generator;
using be.cyladex.prosoft.avsoft;
using be.cyladex.prosoft.Extensions;
using be.cyladex.prosoft.Interfaces;
using be.cyladex.prosoft.usercontrols;
using be.cyladex.nbtfile.usercontrols;
using be.cyladex.prosoft.Classes;
using be.cyladex.communication.socket;
using be.cyladex.prosoft.forms.cloud;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using be.cyladex.communication.socket;
using be.cyladex.guitable;
using be.cyladex.guitable.guitable;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.usercontrols;
using be.cyladex.prosoft.avsoft;
using be.cyladex.prosoft.Classes;
using be.cyladex.prosoft.Classes.cloud.Interfaces;
using be.cyladex.prosoft.Classes.Extensions;
using be.cyladex.prosoft.connections;
using be.cyladex.prosoft.Extensions;
using be.cyladex.prosoft.forms;
using be.cyladex.prosoft.forms.cloud;
using be.cyladex.prosoft.Interfaces;
using be.cyladex.prosoft.usercontrols;
using VoiceTable.Generator;
using System.Drawing;

namespace be.cyladex.prosoft.forms
{
    public partial class FormMain : Form, INotifyPropertyChanged
    {
        #region SoftwareModes

        #region Prosoft
        /// <summary>
        /// Activates ProSoft mode. The other six Set...Controls(false) calls hide their own items,
        /// and voice assistance is switched off last.
        /// </summary>
        private void tsbProsoft_Click(object sender, EventArgs e)
        {
            // A mode switch is refused while the DALI addressing page is inside its critical
            // section. The click then does nothing and the current mode stays as it is.
            if (!CanChangeMode())
                return;

            SetTechGuiInvisible();

            ClearModeButtonsBackground();
            // After ClearModeButtonsBackground has removed the image from all seven buttons, only
            // the chosen mode's button gets the highlighted background again.
            tsbProsoft.BackgroundImage = (Image)RsmPic.GetObject("ProsoftSuiteButtonOn");

            SetProSoftControls(true);
            SetTimeSoftControls(false);
            SetCardSoftControls(false);
            SetGuiSoftControls(false);
            SetAVSoftControls(false);
            SetDaliSoftControls(false);
            SetVoiceAssistanceControls(false);

            // The logo box has its image removed and a white background. Its visibility, set in
            // SetProSoftControls, is what GetActiveModule checks first to recognise ProSoft mode.
            picLogo.BackgroundImage = null;
            picLogo.BackColor = Color.White;

            // Production and large-project menu items are shown only when AT_CYLADEX is set.
            if (ClsGlb.AT_CYLADEX)
            {
                productionToolStripMenuItem.Visible = true;
                hUGEPROJECTToolStripMenuItem.Visible = true;
            }
            else
            {
                productionToolStripMenuItem.Visible = false;
                hUGEPROJECTToolStripMenuItem.Visible = false;
            }

            // ProSoft shows both the transmit and the receive entries of the communication menu.
            ShowAndEnableTransmit(true, true);

            tsmCentralUnits.Visible = true;

            // The string passed to SetToolBars is a mode key. Each handler passes its own key:
            // prosoft, timesoft, cardsoft, guisoft, irsoft, dalisoft or voicesoft.
            this.SetToolBars("prosoft");
        }

        /// <summary>
        /// Shows or hides the ProSoft-only menu items and the logo. Whatever the flag, it closes
        /// the voice assistance page if that page is visible, unchecks the hierarchical list, hides
        /// the monitor entries and the tree list, and clears HList. Clearing HList means
        /// ListCentralUnits_SelectedIndexChanged will not refill the tree afterwards.
        /// </summary>
        private void SetProSoftControls(bool active)
        {
            if (this.ucVoiceAssistance.Visible)
                ucVoiceAssistance.OnClose();

            tsbProsoft.Checked = active;
            editToolStripMenuItem.Visible = active;
            inputsOtherToolStripMenuItem.Visible = active;
            roomsToolStripMenuItem.Visible = active;
            outputsToolStripMenuItem.Visible = active;
            functionsToolStripMenuItem.Visible = active;
            technicalGUIToolStripMenuItem.Visible = active;
            picLogo.Visible = active;
            hierarchiclistToolStripMenuItem.Visible = active;
            LicensestoolStripMenuItem.Visible = active;
            iPCamerasToolStripMenuItem.Visible = active;
            usersToolStripMenuItem.Visible = active;

            HierarchicList.Checked = false;

            monitorToolStripMenuItem.Visible = false;
            tsbMonitor.Visible = false;

            trvList.Visible = false;
            HList = false;
        }
        #endregion

        #region Timesoft
        /// <summary>
        /// Activates TimeSoft mode. It resets the week to today, switches the panels, loads the
        /// TimeSoft options under the mInitTimeSoft flag, and makes sure a clock table exists. It
        /// then shows the all-clocks view in view mode 0. A wait cursor covers the loading steps.
        /// </summary>
        private void tsbTimesoft_Click(object sender, EventArgs e)
        {
            if (!CanChangeMode())
                return;

            SetTechGuiInvisible();

            ClearModeButtonsBackground();
            tsbTimesoft.BackgroundImage = (Image)RsmPic.GetObject("ProsoftSuiteButtonOn");
            // The picker is set to today's date with the time part dropped, so WeekChanged works
            // from the current date each time the mode is entered.
            dateTimePicker1.Value = DateTime.Now.Date;
            WeekChanged();

            SetProSoftControls(false);
            SetTimeSoftControls(true);
            SetCardSoftControls(false);
            SetGuiSoftControls(false);
            SetAVSoftControls(false);
            SetDaliSoftControls(false);
            SetVoiceAssistanceControls(false);

            // mInitTimeSoft is true only while SetTimeSoftOptions and the clock table check run.
            // It is cleared again before SetViewMode and UpdateAll.
            mInitTimeSoft = true;

            this.Cursor = Cursors.WaitCursor;

            SetTimeSoftOptions();

            // A project without clocks gets an empty sorted list, so the clock table is not left
            // null once this mode has been opened.
            if (WorkspaceContext.Current.DoipTableManager.DoipTable.clocks == null)
                WorkspaceContext.Current.DoipTableManager.DoipTable.clocks = new SortedList<int, TTClockLine>();

            mInitTimeSoft = false;
            tsbAllClocks.Checked = true;
            SetViewMode(0);
            UpdateAll();

            this.Cursor = Cursors.Default;

            ShowAndEnableTransmit(true, true);

            tsmCentralUnits.Visible = true;

            this.SetToolBars("timesoft");
        }

        /// <summary>
        /// Only the TimeSoft button check, the clock and view menus and the TimeSoft split
        /// container follow the flag. The voice assistance page is closed first if it is visible.
        /// </summary>
        private void SetTimeSoftControls(bool active)
        {
            if (this.ucVoiceAssistance.Visible)
                ucVoiceAssistance.OnClose();

            tsbTimesoft.Checked = active;
            editClocksToolStripMenuItem.Visible = active;
            viewToolStripMenuItem.Visible = active;
            spcTimesoft.Visible = active;
        }
        #endregion

        #region Cardsoft
        /// <summary>
        /// Activates CardSoft mode. InitCardSoft runs before the card list is created when it is
        /// null, and both transmit and receive are offered.
        /// </summary>
        private void tsbCardsoft_Click(object sender, EventArgs e)
        {
            if (!CanChangeMode())
                return;

            SetTechGuiInvisible();

            ClearModeButtonsBackground();

            tsbCardsoft.BackgroundImage = (Image)RsmPic.GetObject("ProsoftSuiteButtonOn");

            SetProSoftControls(false);
            SetTimeSoftControls(false);
            SetCardSoftControls(true);
            SetGuiSoftControls(false);
            SetAVSoftControls(false);
            SetDaliSoftControls(false);
            SetVoiceAssistanceControls(false);

            InitCardSoft();

            // A project without cards gets an empty list instead of null.
            if (WorkspaceContext.Current.DoipTableManager.DoipTable.cards == null)
                WorkspaceContext.Current.DoipTableManager.DoipTable.cards = new List<TTCard>();

            ShowAndEnableTransmit(true, true);

            tsmCentralUnits.Visible = true;

            this.SetToolBars("cardsoft");
        }

        /// <summary>
        /// Only the CardSoft button check and the card panel follow the flag. The users menu is
        /// made visible, and the edit and import card entries are hidden, whether the mode is being
        /// turned on or off.
        /// </summary>
        private void SetCardSoftControls(bool active)
        {
            if (this.ucVoiceAssistance.Visible)
                ucVoiceAssistance.OnClose();

            tsbCardsoft.Checked = active;
            this.usersToolStripMenuItem.Visible = true;
            editCardsToolStripMenuItem.Visible = false;
            pnlCardSoft.Visible = active;
            importCardsToolStripMenuItem.Visible = false;
        }
        #endregion

        #region Guisoft
        /// <summary>
        /// Activates GuiSoft mode. It waits for GuiThread to finish and makes sure a GUI table list
        /// exists. If no GUI is defined yet, it offers to create one. If the user cancels, or the
        /// list is still empty after the creation call, the method returns before any control is
        /// switched, so the previous mode remains.
        /// </summary>
        private void tsbGuisoft_Click(object sender, EventArgs e)
        {
            if (!CanChangeMode())
                return;

            SetTechGuiInvisible();

            // Join blocks the UI thread until GuiThread ends. The wait cursor is shown only when
            // the thread is still running, because Join on a finished thread returns at once.
            if (GuiThread.IsAlive)
                this.Cursor = Cursors.WaitCursor;
            GuiThread.Join();

            this.Cursor = Cursors.Default;

            bool newGui = false;

            // The list is created first so that the Count checks below cannot run on null.
            if (WorkspaceContext.Current.DoipTableManager.DoipTable.guis == null)
                WorkspaceContext.Current.DoipTableManager.DoipTable.guis = new SortedList<int, DoipGuiTable>();

            if (WorkspaceContext.Current.DoipTableManager.DoipTable.guis.Count == 0)
            {
                // The user is asked whether to create a GUI. OK leads to
                // NewGuitoolStripButton_Click, and Cancel leaves the method.
                DialogResult res = MessageBox.Show(RsmText.GetString("msbText17"), "CYLADEX " + RsmPro.GetString("Domotic_System"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

                if (res == DialogResult.OK)
                    newGui = true;
                else
                    return;
            }

            if (newGui)
                NewGuitoolStripButton_Click(sender, e);

            // Do not show if there are no guis.
            if (WorkspaceContext.Current.DoipTableManager.DoipTable.guis.Count == 0)
                return;

            ClearModeButtonsBackground();
            tsbGuisoft.BackgroundImage = (Image)RsmPic.GetObject("ProsoftSuiteButtonOn");

            SetProSoftControls(false);
            SetTimeSoftControls(false);
            SetCardSoftControls(false);
            SetGuiSoftControls(true);
            SetAVSoftControls(false);
            SetDaliSoftControls(false);
            SetVoiceAssistanceControls(false);

            // SetProSoftControls(false) has just hidden the IP cameras and licenses menus, so they
            // are shown again here. These lines must stay after that call.
            iPCamerasToolStripMenuItem.Visible = true;
            LicensestoolStripMenuItem.Visible = true;
            InitGui();
            // The communication menu keeps only its transmit entry, with receive hidden, and the
            // toolbar Transmit button is hidden again right after ShowAndEnableTransmit made it
            // visible.
            ShowAndEnableTransmit(true, false);
            Transmit.Visible = false;

            tsmCentralUnits.Visible = false;

            this.SetToolBars("guisoft");
        }

        private void SetGuiSoftControls(bool active)
        {
            if (this.ucVoiceAssistance.Visible)
                ucVoiceAssistance.OnClose();

            tsbGuisoft.Checked = active;
            editGuiToolStripMenuItem1.Visible = active;
            spcGuisoft.Visible = active;
            importGUIImagesgifToolStripMenuItem.Visible = active;
            createGUIFilesforActiveGUIToolStripMenuItem.Visible = active;
        }
        #endregion

        #region AVsoft
        /// <summary>
        /// Activates AVSoft mode. The edit menu is shown after SetProSoftControls(false) has hidden
        /// it. When sender is null, as in GotoAVSoft, the panel is not activated here, because the
        /// caller activates it with a specific interface.
        /// </summary>
        private void tsbIRsoft_Click(object sender, EventArgs e)
        {
            if (!CanChangeMode())
                return;

            SetTechGuiInvisible();

            ClearModeButtonsBackground();

            tsbAVsoft.BackgroundImage = (Image)RsmPic.GetObject("ProsoftSuiteButtonOn");

            SetProSoftControls(false);
            SetTimeSoftControls(false);
            SetCardSoftControls(false);
            SetGuiSoftControls(false);
            editToolStripMenuItem.Visible = true;
            SetAVSoftControls(true);
            SetDaliSoftControls(false);
            SetVoiceAssistanceControls(false);

            ShowAndEnableTransmit(true, false);

            // With a real click, the AV panel is activated with no preselected interface and the
            // current TDS port list.
            if (sender != null)
                this.pnlAVsoft.ActivateIRsoft(null, GetTdsPortList());

            tsmCentralUnits.Visible = false;

            this.SetToolBars("irsoft");
        }

        /// <summary>
        /// Shows or hides the AVSoft panel and the IR database edit entry. The IR database import
        /// entry is hidden in both cases. On deactivation the panel's controls are cleared, so
        /// every other mode switch also clears them.
        /// </summary>
        private void SetAVSoftControls(bool active)
        {
            if (this.ucVoiceAssistance.Visible)
                ucVoiceAssistance.OnClose();

            tsbAVsoft.Checked = active;
            this.tsmEditIrdb.Visible = active;
            this.pnlAVsoft.Visible = active;

            importIrdbToolStripMenuItem.Visible = false;
            if (!active)
                this.pnlAVsoft.ClearControls();
        }
        #endregion

        #region DaliSoft
        /// <summary>
        /// Activates DaliSoft mode. Passing false for both transmit and receive hides the whole
        /// communication menu and the Transmit button, and the central units menu is hidden too.
        /// </summary>
        private void tsbDaliSoft_Click(object sender, EventArgs e)
        {
            if (!CanChangeMode())
                return;

            SetTechGuiInvisible();

            ClearModeButtonsBackground();
            tsbDaliSoft.BackgroundImage = (Image)RsmPic.GetObject("ProsoftSuiteButtonOn");

            SetProSoftControls(false);
            SetTimeSoftControls(false);
            SetCardSoftControls(false);
            SetGuiSoftControls(false);
            SetAVSoftControls(false);
            SetDaliSoftControls(true);
            SetVoiceAssistanceControls(false);

            ShowAndEnableTransmit(false, false);

            this.tsmCentralUnits.Visible = false;

            this.SetToolBars("dalisoft");

        }

        /// <summary>
        /// The extra menu is hidden only while DALI mode is active. Every other mode calls this
        /// with false, which shows that menu again.
        /// </summary>
        private void SetDaliSoftControls(bool active)
        {
            if (this.ucVoiceAssistance.Visible)
                ucVoiceAssistance.OnClose();

            this.tsbDaliSoft.Checked = active;
            this.extraToolStripMenuItem.Visible = !active;
            this.ucDaliAddressing1.Visible = active;
        }
        #endregion

        #region VoiceAssistance


        /// <summary>
        /// Unlike the other Set...Controls methods, this one does not call OnClose. The page's
        /// Visible flag set here is what those methods test before they close it.
        /// </summary>
        private void SetVoiceAssistanceControls(bool active)
        {
            this.tsbVoiceAssistance.Checked = active;
            this.ucVoiceAssistance.Visible = active;
        }
        /// <summary>
        /// Activates voice assistance. It finds the first voice interface among the input
        /// interfaces, or creates and registers one if there is none. From that interface it
        /// generates the voice table, turns it into room selection items and hands them to the
        /// voice assistance page.
        /// </summary>
        public void tsbVoiceAssistance_click(object sender, EventArgs e)
        {
            if (!CanChangeMode())
                return;

            SetTechGuiInvisible();

            ClearModeButtonsBackground();
            tsbVoiceAssistance.BackgroundImage = (Image)RsmPic.GetObject("ProsoftSuiteButtonOn");

            SetProSoftControls(false);
            SetTimeSoftControls(false);
            SetCardSoftControls(false);
            SetGuiSoftControls(false);
            SetAVSoftControls(false);
            SetDaliSoftControls(false);
            SetVoiceAssistanceControls(true);

            ShowAndEnableTransmit(false, false);

            this.tsmCentralUnits.Visible = false;

            var voiceInterface = WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.ToList()
                .Select(x => x.Value).OfType<VoiceInterface<VoiceTable.VoiceTable>>().FirstOrDefault();

            if (voiceInterface == null)
            {
                // The constructor arguments are used as given. The address comes from
                // GetNextIOAdress for the active central unit, with the bounds passed here.
                voiceInterface = new VoiceInterface<VoiceTable.VoiceTable>(261, true);
                voiceInterface.Address = WorkspaceContext.Current.DoipTableManager.DoipTable.GetNextIOAdress(ActiveCentrale.Nr, false, 6, 1, 99);
                // The key is the address's hash code, the same keying
                // pnlIRsoft_NewInterfaceEventListener uses when it adds interfaces to
                // InputInterfaces.
                int key = voiceInterface.Address.GetHashCode();
                WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Add(key, voiceInterface);
            }

            // GetOpusTable receives the voice interface, a generator from ArtifactGeneratorFactory
            // and a callback that returns the interface name. The resulting table is converted to
            // room items using the workspace table manager and ShortNames.
            var roomList = WorkspaceContext.Current.DoipTableManager.GetOpusTable<VoiceTable.VoiceTable, ITableArtifactGeneratorT<VoiceTable.VoiceTable, DoipTable, IOpusInterface<VoiceTable.VoiceTable>>>(voiceInterface, ArtifactGeneratorFactory.CreateTableGenerater(), () => voiceInterface.Name).toRoomSelectionItem(WorkspaceContext.Current.DoipTableManager,
            ShortNames);

            ucVoiceAssistance.SetRoomItems(roomList);

            this.SetToolBars("voicesoft");
        }

        #endregion

        #region Common

        /// <summary>
        /// Returns false while the DALI addressing page reports a critical section in progress,
        /// which blocks every mode handler.
        /// </summary>
        private bool CanChangeMode()
        {
            return !ucDaliAddressing1.IsExecutingCriticalSection;
        }

        /// <summary>
        /// Removes the highlight image from all seven mode buttons. The caller then sets it again
        /// on the chosen one.
        /// </summary>
        private void ClearModeButtonsBackground()
        {
            tsbProsoft.BackgroundImage = null;
            tsbTimesoft.BackgroundImage = null;
            tsbCardsoft.BackgroundImage = null;
            tsbGuisoft.BackgroundImage = null;
            tsbAVsoft.BackgroundImage = null;
            tsbDaliSoft.BackgroundImage = null;
            tsbVoiceAssistance.BackgroundImage = null;
        }

        /// <summary>
        /// Delegates directly to mConnector. AVSoft activation uses this list for its ports.
        /// </summary>
        public SortedList<int, TdsPortWrapper> GetTdsPortList()
        {
            return mConnector.GetTdsPortList();
        }

        #region Helpers

        /// <summary>
        /// Opens AVSoft on a given interface. Layout is suspended for both steps, so the mode
        /// switch and the panel activation are laid out once. The null sender makes tsbIRsoft_Click
        /// skip its own activation with no interface, so ActivateIRsoft runs only once, with
        /// mIInterface.
        /// </summary>
        internal void GotoAVSoft(InputInterface mIInterface)
        {
            this.SuspendLayout();
            tsbIRsoft_Click(null, null);
            pnlAVsoft.ActivateIRsoft(mIInterface, GetTdsPortList());
            this.ResumeLayout();
        }

        /// <summary>
        /// When both flags are false, the communication menu and the Transmit button are hidden.
        /// Otherwise the transmit entry and button are shown and enabled, and only the receive
        /// entry follows showReceive. showTransmit therefore matters only in the both-false test:
        /// (false, true) still shows transmit. Re-enabling here undoes any disabling done by
        /// pnlAVsoft_SelectedInterfaceChanged.
        /// </summary>
        private void ShowAndEnableTransmit(bool showTransmit, bool showReceive)
        {
            if (!showTransmit && !showReceive)
            {
                this.communicationToolStripMenuItem1.Visible = false;
                this.Transmit.Visible = false;
            }
            else
            {
                this.communicationToolStripMenuItem1.Visible = true;
                this.transmitToolStripMenuItem.Visible = true;
                this.receiveToolStripMenuItem.Visible = showReceive;
                this.Transmit.Visible = true;
                this.transmitToolStripMenuItem.Enabled = true;
                this.Transmit.Enabled = true;
            }
        }
        #endregion
        #endregion
        #endregion

        #region Load central unit
        /// <summary>
        /// Runs when the selected central unit changes. With no selection, only the technical GUI
        /// is hidden. Otherwise the unit becomes ActiveCentrale, the function selector is pointed
        /// at its number, and the thermostat view menu is rebuilt. Then the TimeSoft view is reset
        /// if TimeSoft is active, or else the hierarchical list is refilled if it is shown.
        /// </summary>
        private void ListCentralUnits_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetTechGuiInvisible();

            if (ListCentralUnits.SelectedItem != null)
            {
                //----------------Set ActiveCentrale
                int mActive = ((CmbObject)ListCentralUnits.SelectedItem).Index;
                // The combo item's Index is used as the key into Centrales.
                ActiveCentrale = WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales[mActive];
                FncSelector.mCentrale = ActiveCentrale.Nr;
                FillThermostatViewMenu();
                if (tsbTimesoft.Checked)
                {
                    SetViewMode(0);
                }
                else if (HList)
                    FillHList();
            }
        }
        #endregion

        /// <summary>
        /// Opens the hardware dialog modally. The active unit's number is saved before the dialog
        /// so FillCentralUnits can select that unit again afterwards. The project is marked unsaved
        /// whatever the dialog returns.
        /// </summary>
        private void tsmCentralUnits_Click(object sender, EventArgs e)
        {
            SetTechGuiInvisible();
            int oldActiveCentraleNumber = ActiveCentrale.Nr;

            FormHardware f = new FormHardware(this);
            f.ShowDialog();

            this.Cursor = Cursors.WaitCursor;
            // DoEvents lets the wait cursor appear before the lists are rebuilt.
            Application.DoEvents();

            FillCentralUnits(oldActiveCentraleNumber);
            SetCentralUnitToolStrip();

            Saved = false;
            this.Cursor = Cursors.Default;
            Application.DoEvents();
        }

        /// <summary>
        /// The technical GUI is toggled only when diagnostics are not disabled.
        /// </summary>
        private void technicalGUIToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (diagnosticIsDisabled) return;
            ChangeTechGuiVisible();
        }

        #region Other

        /// <summary>
        /// The toolbar button and the menu item are both checked here, and MonitorClosed unchecks
        /// both, so the two stay in step. The menu item routes through this handler for the same
        /// reason.
        /// </summary>
        private void tsbMonitor_Click(object sender, EventArgs e)
        {
            monitorToolStripMenuItem.Checked = true;
            tsbMonitor.Checked = true;
        }

        private void monitorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            tsbMonitor_Click(sender, e);
        }
        public void MonitorClosed()
        {
            tsbMonitor.Checked = false;
            monitorToolStripMenuItem.Checked = false;
        }

        #endregion

        #region AVSOFTSTUFF
        /// <summary>
        /// Forwards to the AV panel, which owns the IR database editing.
        /// </summary>
        private void tsmEditIrdb_Click(object sender, EventArgs e)
        {
            this.pnlAVsoft.tsmEditIrdb_Click();
        }

        private void importIrdbToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.pnlAVsoft.importIrdbToolStripMenuItem_Click();
        }

        /// <summary>
        /// Any change reported by the AV panel marks the project as unsaved.
        /// </summary>
        private void pnlAVsoft_SaveNeeded()
        {
            Saved = false;
        }

        /// <summary>
        /// Transmit is disabled when the interface is null, a GUI output interface or a GUI
        /// thermostat interface, and enabled for any other kind. With null, the left operand is
        /// already true, so the || short-circuits and Kind is never read.
        /// </summary>
        private void pnlAVsoft_SelectedInterfaceChanged(InputInterface inputInterface)
        {
            if (!(inputInterface != null && inputInterface.Kind != be.cyladex.nbtbase.constants.Interfaces.GUI_OUTPUT_INTERFACE) ||
                inputInterface.Kind == be.cyladex.nbtbase.constants.Interfaces.GUI_THERMOSTAT_INTERFACE)
            {
                this.transmitToolStripMenuItem.Enabled = false;
                this.Transmit.Enabled = false;
            }
            else
            {
                this.Transmit.Enabled = true;
                this.transmitToolStripMenuItem.Enabled = true;
            }
        }

        #endregion

        #region

        public void OpenLocationsForm()
        {
            ShowInstallationsForm();
        }
        /// <summary>
        /// Shows the installations dialog modally with the current cloud service. Any exception
        /// while creating or showing it is caught and discarded, so the caller continues normally.
        /// </summary>
        private void ShowInstallationsForm()
        {
            try
            {
                FormInstallationsOfIntegrator f = new FormInstallationsOfIntegrator(WorkspaceContext.Current.CloudService, this);
                f.ShowDialog();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// An unsaved configuration is saved before the locations dialog opens.
        /// </summary>
        private void openLocationToolstrip_Click(object sender, EventArgs e)
        {
            if (!Saved)
                SaveCurrentConfiguration();
            OpenLocationsForm();
        }
        #endregion

        #region Interfaces
        /// <summary>
        /// Creates an input interface when the AV panel asks for one. It returns null if no type is
        /// chosen. The name gets a number if interfaces of the same runtime type already exist. For
        /// example, with two existing ones the new name is "Name 3". If any name already starts
        /// with "Name 3", including "Name 30", the number is raised until no name starts with the
        /// candidate. The interface is then stored under its address hash code.
        /// </summary>
        private InputInterface pnlIRsoft_NewInterfaceEventListener(System.Collections.Generic.List<InterfaceGroup> interfaces)
        {
            InputInterface interf;
            int interfaceType = ShowFormSelectInterface(interfaces, 200, false, RsmList.GetString("msbText1"));
            if (interfaceType == -1) return null;

            interf = WorkspaceContext.Current.DoipTableManager.DoipTable.CreateInterface(interfaceType, ActiveCentrale);

            // The new interface is not added yet, so this counts only the existing interfaces of
            // the same runtime type.
            int nrOfInterfacesOfThisType = WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Where(x => x.Value.GetType() == interf.GetType()).Count();

            if (nrOfInterfacesOfThisType > 0)
            {
                int nameNumber = nrOfInterfacesOfThisType + 1;
                string newName = interf.Name + " " + nameNumber;
                while (WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Any(x => x.Value.Name.StartsWith(newName)))
                {
                    nameNumber++;
                    newName = interf.Name + " " + nameNumber;
                }
                interf.Name = newName;
            }

            WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Add(interf.Address.GetHashCode(), interf);
            return interf;
        }

        /// <summary>
        /// Returns the chosen interface type, or -1 in three cases. The first is when the active
        /// central unit has no free interface slot for the requested side, which shows
        /// errorMessage. The second is when the dialog is not confirmed. The third is when, for a
        /// type 6 unit asked for an output, PicosOutputFree rejects the chosen type, which also
        /// shows errorMessage.
        /// </summary>
        internal int ShowFormSelectInterface(List<InterfaceGroup> list, int height, bool output, string errorMessage)
        {
            if (!WorkspaceContext.Current.DoipTableManager.DoipTable.InterfaceFree(ActiveCentrale, output))
            {
                MessageBox.Show(errorMessage, "CYLADEX " + RsmPro.GetString("Domotic_System"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return -1;
            }

            FormSelectInterface f = new FormSelectInterface(list, RsmList.GetString("SelectInterface"), RsmList.GetString("InterfaceTypes"), height);

            if (f.ShowDialog() == DialogResult.OK)
            {
                if (ActiveCentrale.Type == 6 && output)
                {
                    if (!WorkspaceContext.Current.DoipTableManager.DoipTable.PicosOutputFree(ActiveCentrale.Nr, f.GetInterfaceType()))
                    {
                        MessageBox.Show(errorMessage, "CYLADEX " + RsmPro.GetString("Domotic_System"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return -1;
                    }
                }
                return f.GetInterfaceType();
            }
            return -1;
        }
        #endregion

        /// <summary>
        /// Infers the current mode from panel visibility in a fixed order: the logo first, then
        /// TimeSoft, AVSoft, GuiSoft, CardSoft, DALI and voice. The first visible panel wins, and
        /// None is returned if none is visible.
        /// </summary>
        private Modules GetActiveModule()
        {
            if (picLogo.Visible)
                return Modules.ProSoft;
            else if (spcTimesoft.Visible)
                return Modules.TimeSoft;
            else if (this.pnlAVsoft.Visible)
                return Modules.AvSoft;
            else if (spcGuisoft.Visible)
                return Modules.GuiSoft;
            else if (pnlCardSoft.Visible)
                return Modules.CardSoft;
            else if (ucDaliAddressing1.Visible)
                return Modules.DaliSoft;
            else if (ucVoiceAssistance.Visible)
                return Modules.VoiceSoft;

            return Modules.None;

        }

        /// <summary>
        /// Opens a project as a template. OpeningProjectAsTemplate stays true for the whole
        /// sequence and is reset in finally, even when a step throws. After loading, the connector
        /// is stopped and logging is turned off. The file name is replaced by the manager's default
        /// project name, and project-specific data is cleaned before the central unit connections
        /// are rebuilt and the title is updated.
        /// </summary>
        public void OpenAsTemplate()
        {
            try
            {
                ((WorkspaceContext)WorkspaceContext.Current).OpeningProjectAsTemplate = true;
                Activate();

                OpenNBT();
                mConnector.Stop(true);
                WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.EnableLogging = false;

                TDSSystem = WorkspaceContext.Current.DoipTableManager.DoipTable.mSystem;

                mFilename = WorkspaceContext.Current.DoipTableManager.GetDefaultProjectFileName();

                WorkspaceContext.Current.DoipTableManager.CleanProjectSpecificData();

                mConnector.UpdateAllCentralUnitConnections();
                SetTitle(Application.ProductName + " - " + mFilename);
            }
            finally
            {
                ((WorkspaceContext)WorkspaceContext.Current).OpeningProjectAsTemplate = false;
            }
        }

        private void OpenAsTemplate_Click(object sender, EventArgs e)
        {
            OpenAsTemplate();
        }

        #region "Event base methods"

        /// <summary>
        /// The current SynchronizationContext is stored in UISynchronisationContext before
        /// base.OnLoad, so handlers of the Load event can already use it.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            UISynchronisationContext = SynchronizationContext.Current;

            base.OnLoad(e);
        }

        #endregion

        #region "Locations/Cloud"

        /// <summary>
        /// When the workspace context is replaced, the cloud service and context handlers are
        /// removed from the old instance and added to the new one. Detaching before attaching means
        /// that, if the same instance is passed as both values, it still ends up with exactly one
        /// subscription.
        /// </summary>
        private void DoipEventBroadCast_PreviewPropertyChanged(object sender, PreviewPropertyChangedEventArgs e)
        {
            if (e.PropertyName != "WorkspaceContext") return;

            if (e.OldValue != null)
            {
                IWorkspaceContext ctx = (IWorkspaceContext)e.OldValue;
                ctx.CloudService.PropertyChanged -= CloudService_PropertyChanged;
                ctx.PropertyChanged -= WorkspaceContext_PropertyChanged;
            }

            if (e.NewValue != null)
            {
                IWorkspaceContext ctx = (IWorkspaceContext)e.NewValue;
                ctx.CloudService.PropertyChanged += CloudService_PropertyChanged;
                ctx.PropertyChanged += WorkspaceContext_PropertyChanged;
            }
        }

        /// <summary>
        /// A change in cloud backend availability resyncs the login controls. A new availability
        /// reason is shown on offlineControl, and it is skipped if that control does not exist.
        /// </summary>
        private void WorkspaceContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsCloudBackendAvailable")
                SyncLoginControls();

            if (e.PropertyName == "CloudAvailabilityReason")
                offlineControl?.SetReason(WorkspaceContext.Current.CloudAvailabilityReason.GetResourceString());
        }

        /// <summary>
        /// Only a change of HasValidCloudCredentials resyncs the login controls, and only when the
        /// sender is an ICloudServices.
        /// </summary>
        private void CloudService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "HasValidCloudCredentials") return;

            var ctx = sender as ICloudServices;
            if (ctx == null) return;

            SyncLoginControls();
        }

        #endregion

        /// <summary>
        /// Raises PropertyChanged for the form, and does nothing when no handler is attached.
        /// </summary>
        private void FirePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged == null)
                return;
            this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Disposes the designer components and closes the DALI page before base disposal. Both
        /// steps run only when disposing is true, that is from Dispose and not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The DALI page listens to a static event until its Close detaches it.
            if (disposing && ucDaliAddressing1 != null)
                ucDaliAddressing1.Close();
            base.Dispose(disposing);
        }
    }
}
