/*
 * Partial of the main form that builds the window, starts the app and imports card files. The
 * constructor loads the resource managers, arranges the panels and shrinks the toolbar font. It
 * then starts two worker threads for GUI icons and OLED data and picks the login, logout or
 * offline panel. ShowForm runs after construction: it records the UI synchronization context,
 * creates the central-unit connector, opens the start screen or a file and enters the message
 * loop. The ActiveCentrale and TDSSystem properties push changes into the diagnostics status and
 * the shared DoipTable.
 */
using System.Linq;
using be.cyladex.prosoft.Extensions;

namespace be.cyladex.prosoft.forms {
    public partial class FormMain : System.Windows.Forms.Form, System.ComponentModel.INotifyPropertyChanged {
        /// <summary>
        /// Reads a card file chosen by the user. It checks a five-byte header, then deserializes a
        /// card collection with the binder, falling back to an empty collection on any failure. It
        /// ends by clearing the cards of the current workspace table.
        /// </summary>
        private void importCardsToolStripMenuItem_Click(object sender, System.EventArgs e) {
            Belvevik.ClsCards cards = null;

            // The filter offers the card extension first, so it is the default, with an all-files
            // entry as the second choice.
            DlgOpen.Filter = "CARDSOFT " + RsmPro.GetString("files") + " (*.crt)|*.crt|"
                + RsmPro.GetString("All_files") + " (*.*)|*.*";
            // Cancelling the dialog skips the whole import, including the clear at the end.
            if (DlgOpen.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                string filename = DlgOpen.FileName;
                try {
                    System.IO.Stream s = System.IO.File.Open(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    System.Runtime.Serialization.IFormatter f = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter { Binder = new Belvevik.Vers0ToVers1Bind() };
                    // The header is five single bytes: three signature characters, a version and
                    // an attribute. ReadByte returns -1 at end of stream, which the byte cast
                    // turns into 255. A file shorter than five bytes therefore fails the signature
                    // or version test instead of throwing.
                    byte type0 = (byte)s.ReadByte();
                    byte type1 = (byte)s.ReadByte();
                    byte type2 = (byte)s.ReadByte();
                    byte type3 = (byte)s.ReadByte();
                    byte attr = (byte)s.ReadByte();
                    // Only a header starting with the ASCII letters C, R, T is read further.
                    // Anything else gives the "no card file" message and an empty collection.
                    if (type0 == (byte)'C' && type1 == (byte)'R' && type2 == (byte)'T') {
                        // Version 1 is the only version accepted. Any other version shows a
                        // message and yields an empty collection named Cards.crt without
                        // deserializing.
                        if (type3 != 1) {
                            System.Windows.Forms.MessageBox.Show(RsmText.GetString("WRONG_VERSION"),
                                                                            "CYLADEX " + RsmPro.GetString("Domotic_System"),
                                                                            System.Windows.Forms.MessageBoxButtons.OK,
                                                                            System.Windows.Forms.MessageBoxIcon.Hand);
                            cards = new Belvevik.ClsCards();
                            filename = "Cards.crt";
                        } else {
                            if (attr == 16) f.Binder = new Belvevik.Vers0ToVers1Bind();
                            // Attributes 17 and 27 carry four more header bytes before the
                            // serialized data: two single bytes, then a 16-bit value stored low
                            // byte first. For bytes 0x34, 0x12 that value is 0x34 + 0x12 * 256 =
                            // 4660. Reading them moves the stream to the start of the payload.
                            if (attr == 17) {
                                int crc = (byte)s.ReadByte();
                                int crc1 = (byte)s.ReadByte();
                                int reas = 0;
                                reas += s.ReadByte();
                                reas += s.ReadByte() * 256;
                                f.Binder = new Belvevik.Vers0ToVers1Bind();
                            }
                            if (attr == 27) {
                                int crc = (byte)s.ReadByte();
                                int crc1 = (byte)s.ReadByte();
                                int reas = 0;
                                reas += s.ReadByte();
                                reas += s.ReadByte() * 256;
                                f.Binder = new Belvevik.Vers0ToVers1Bind();
                            }
                            cards = f.Deserialize(s) as Belvevik.ClsCards;
                        }
                    } else {
                        System.Windows.Forms.MessageBox.Show(RsmText.GetString("NO_CARD_FILE"), "CYLADEX " + RsmPro.GetString("Domotic_System"),
                                                                        System.Windows.Forms.MessageBoxButtons.OK,
                                                                        System.Windows.Forms.MessageBoxIcon.Hand);
                        cards = new Belvevik.ClsCards();
                        filename = "Cards.crt";
                    }
                    s.Close();
                } catch (System.Exception exception) {

                    // Any exception from opening, reading or deserializing is shown with its
                    // message. cards is then still null, so the empty-collection fallback below
                    // also runs.
                    System.Windows.Forms.MessageBox.Show(this, exception.Message);
                }
                // Null here means deserialization failed or returned another type. The user then
                // sees FILE_ERROR and gets an empty collection with the default name.
                if (cards == null) {
                    System.Windows.Forms.MessageBox.Show(RsmText.GetString("FILE_ERROR"), "CYLADEX " + RsmPro.GetString("Domotic_System"),
                                                            System.Windows.Forms.MessageBoxButtons.OK,
                                                            System.Windows.Forms.MessageBoxIcon.Hand);
                    cards = new Belvevik.ClsCards();
                    filename = "Cards.crt";
                }
                // The clear goes through WorkspaceContext.Current, its manager and its table. A
                // null anywhere in that chain raises NullReferenceException, which is caught so
                // the import just ends.
                try {
                    WorkspaceContext.Current.DoipTableManager.DoipTable.cards.Clear();
                } catch (System.NullReferenceException ex) {

                }

            }
        }

        private void tsbUsers_Click(object sender, System.EventArgs e) {
            ShowFormUsers();
        }

        /// <summary>
        /// Setting the same central unit again returns early, so diagnostics are not refreshed and
        /// no PropertyChanged event fires.
        /// </summary>
        public be.cyladex.nbtfile.doip.CentralUnit ActiveCentrale {
            get { return _activeCentral; }
            set {
                if (_activeCentral == value) return;

                _activeCentral = value;
                // The diagnostics status is updated before listeners are notified, so handlers of
                // PropertyChanged see the refreshed status.
                AfterActiveCentralChanged();

                FirePropertyChanged("ActiveCentrale");
            }
        }

        private void AfterActiveCentralChanged() {

            // Looks up the connection whose Central is the new active unit. This needs mConnector,
            // which ShowForm creates. With no match, for example when the value is null, the
            // status is shown as NOT_CONNECTED with no connection.
            var cc = mConnector.GetConnections ().FirstOrDefault (x => x.Central == ActiveCentrale);
            if (cc != null)
                UpdateDiagnosticsStatusForConnection (cc, cc.ConnectionStatus);
            else
                UpdateDiagnosticsStatusForConnection (null, be.cyladex.prosoft.connections.ConnectionStatus.NOT_CONNECTED);

        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Set once in ShowForm from the thread that calls it. It stays null until then.
        /// </summary>
        public System.Threading.SynchronizationContext UISynchronisationContext {
            get; private set;
        }

        /// <summary>
        /// Keyed by bus address. The diagnostics handlers update it together with mDtgvrList, so
        /// each address has at most one status and one grid row.
        /// </summary>
        private System.Collections.Generic.SortedList<be.cyladex.nbtfile.doip.BusAdres, be.cyladex.nbtfile.classes.InterfaceStatus> mStatusList = new System.Collections.Generic.SortedList<be.cyladex.nbtfile.doip.BusAdres, be.cyladex.nbtfile.classes.InterfaceStatus>();
        private System.Collections.Generic.List<nbtbase.classes.TTAdres> mToUpdate = new System.Collections.Generic.List<nbtbase.classes.TTAdres>();
        /// <summary>
        /// Non-null only while the interface status dialog is open. Live interface reports for the
        /// same address refresh that dialog.
        /// </summary>
        private diagnostics.FormErrorDetail InterfaceStatusDetails = null;
        /// <summary>
        /// 0 searches all project buses and 1 to 5 a single bus. The -1 start value means no bus
        /// has been chosen yet.
        /// </summary>
        private int SearchedBus = -1;
        /// <summary>
        /// Combo index of the interface type being searched. It bounds which bus addresses are
        /// accepted from interface reports.
        /// </summary>
        private int SearchedTypeIO = -1;
        /// <summary>
        /// True while stored interface infos are replayed into the grid. During that time rows are
        /// added grey and no rows are removed.
        /// </summary>
        private bool mGeneratingPreview = false;
        private be.cyladex.nbtfile.doip.BusAdres mLastPreviewAdr = null;
        /// <summary>
        /// Grid row per bus address, used to find and replace a row when a fresh report for that
        /// address arrives.
        /// </summary>
        private System.Collections.Generic.SortedList<be.cyladex.nbtfile.doip.BusAdres, System.Windows.Forms.DataGridViewRow> mDtgvrList = new System.Collections.Generic.SortedList<be.cyladex.nbtfile.doip.BusAdres, System.Windows.Forms.DataGridViewRow>();
        private int xCor = 0;
        private int yCor = 0;
        private int SelectedIcon = 0;
        public int mSelectedPageNr = -1;
        private guitable.guitable.GuiIcon[] imgDefaultIcons = new guitable.guitable.GuiIcon[10];
        public System.Collections.Generic.SortedList<string, guitable.guitable.GuiIcon> mGuiIcons = new System.Collections.Generic.SortedList<string, guitable.guitable.GuiIcon>();
        private guitable.guilibrary.DuplicateGuiImageList mDuplicateGuiIcons = new guitable.guilibrary.DuplicateGuiImageList();
        private guitable.guitable.GuiButton mActiveButton = null;
        private System.Collections.Generic.List<System.Windows.Forms.RadioButton> mPageButtons = new System.Collections.Generic.List<System.Windows.Forms.RadioButton>();
        private bool mForcedJumpToFirstPage = false;
        /// <summary>
        /// 15 degrees in radians, about 0.2618.
        /// </summary>
        private double ANGLE_SNAP = 15.0 * System.Math.PI / 180.0;
        private nbtfile.doip.TTSensor mSensor = null;
        private int mViewMode = 0;
        /// <summary>
        /// Five visibility flags, all on at start.
        /// </summary>
        private bool[] ShowTabel = new bool[] { true, true, true, true, true };
        private bool DrawingClockTree = false;
        private bool DrawingNode = false;
        /// <summary>
        /// Starts with no value, so HasValue is false until a point is stored.
        /// </summary>
        private System.Nullable<System.Drawing.Point> mNewClockPoint = new System.Nullable<System.Drawing.Point>();
        private System.Drawing.Pen mClockPen = new System.Drawing.Pen(System.Drawing.Brushes.Black, 1.0f);
        private bool _sdCardWarningOverride = false;
        private System.Collections.Generic.Dictionary<be.cyladex.prosoft.connections.CentraleConnection, prosoft.Classes.ToolstripBuilder.StatusStripFactory> _centralUnitToolstripMapping = new System.Collections.Generic.Dictionary<be.cyladex.prosoft.connections.CentraleConnection, prosoft.Classes.ToolstripBuilder.StatusStripFactory>();
        private bool mResizeBusy = false;
        private System.Collections.Generic.IList<nbtbase.MetaData.FileVersionTypes> mLastVersionConflicts = null;
        public string mFilename = "";
        public string mOldFileName = "";
        private string mPassWord = "";
        private string mOldPassWord = "";
        private bool mSaved = true;
        private bool mNew = true;
        public bool HList = false;
        /// <summary>
        /// Seven day panels filled by the constructor, from index 0 for Monday to index 6 for
        /// Sunday.
        /// </summary>
        private prosoft.usercontrols.TIMESOFT_Day_Panel[] mDayPanels = new prosoft.usercontrols.TIMESOFT_Day_Panel[7];
        private System.Collections.Generic.List<int> SelectedClocks = new System.Collections.Generic.List<int>();
        private bool mMovingClock = false;
        private bool mInitTimeSoft = false;
        private bool mOldFile = false;
        private bool mHalfOldFile = false;
        private bool mReceivedFile = false;
        private bool mUpdateList = true;
        private bool mOverFlowError = false;
        public bool ReadingFiles = false;
        private bool mSaveAfterPwdEvent = false;
        private FormOption mOptionForm = null;
        private int mSelectedClock = -1;
        private int SelectedList = -1;
        private System.Collections.Generic.SortedList<int, int[]> mZoekFuncties = new System.Collections.Generic.SortedList<int, int[]>();
        private bool mSearchError = false;
        private string mMainNodeText = "";
        public bool ForceSaveOnTransmit = true;
        private bool diagnosticIsDisabled = true;
        /// <summary>
        /// Starts with an empty handler, so raising the event needs no null check.
        /// </summary>
        public event System.EventHandler<System.EventArgs> VersionInfoChecked = (sender, args) => { };

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the form without running InitializeComponent or any other setup, so none of the
        /// controls, resource managers or threads exist.
        /// </summary>
        public FormMain(bool dummy)
            {}

        public FormMain() {

            // The preview handler is subscribed, then called once with the current context. The
            // same handling thus applies now as for later context changes.
            be.cyladex.nbtfile.DoipEventBroadCast.PreviewPropertyChanged += DoipEventBroadCast_PreviewPropertyChanged;
            DoipEventBroadCast_PreviewPropertyChanged(this, new nbtfile.PreviewPropertyChangedEventArgs("WorkspaceContext", null, WorkspaceContext.Current));

            // All eight resource managers read from the assembly that holds ProsoftNames. They
            // must exist before any GetString call below or in TDSSystem.
            RsmPic = new System.Resources.ResourceManager("be.cyladex.resources.Resources.Pictures", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            RsmText = new System.Resources.ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            RsmPro = new System.Resources.ResourceManager("be.cyladex.resources.Resources.ProsoftNames", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            RsmGui = new System.Resources.ResourceManager("be.cyladex.resources.Resources.GuiRes", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            RsmSsh = new System.Resources.ResourceManager("be.cyladex.resources.Resources.SshComForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            RsmPS = new System.Resources.ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            RmIR = new System.Resources.ResourceManager("be.cyladex.resources.Resources.IRSoftRes", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            RsmList = new System.Resources.ResourceManager("be.cyladex.resources.Resources.ListForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            System.Reflection.Assembly RecourceDLL = typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly;

            // A failure here only shows a message. Construction goes on, and Glb keeps whatever
            // value it had.
            try {
                Glb = new be.cyladex.nbtbase.classes.ClsGlb();
            } catch (System.Exception e) {
                System.Windows.Forms.MessageBox.Show(e.Message, "ERROR Creating Global parameters; please check security settings");
            }
            ShortNames = new be.cyladex.nbtbase.classes.ShortNames();

            // Every control used below is created by InitializeComponent, so nothing earlier may
            // touch a control.
            InitializeComponent();
			ucVoiceAssistance.mainForm = this;
			logOutControl.LoggedOut += LogOutControl_LoggedOut;
            this.DoubleBuffered = true;

            FillConnectionStatusLabels();
            // Calls the credentials handler directly once, so the login panel matches the
            // credentials present at start and not only after a later change.
            CloudService_PropertyChanged(WorkspaceContext.Current.CloudService, new System.ComponentModel.PropertyChangedEventArgs("HasValidCloudCredentials"));

            nbtfile.usercontrols.FncSelector.DoipTableManager = WorkspaceContext.Current.DoipTableManager;
            pnlAVsoft.DoipTableManager = WorkspaceContext.Current.DoipTableManager;

            be.cyladex.nbtfile.DoipEventBroadCast.PropertyChanged += DoipEventBroadCast_PropertyChanged;

			technicalGUIToolStripMenuItem.Image = (System.Drawing.Image)RsmPic.GetObject("diagnostics v07");
            tsbDiagnostics1.Image = (System.Drawing.Image)RsmPic.GetObject("diagnostics v07");
            tstCentralUnit.AutoSize = false;
            ListCentralUnits.AutoSize = false;
            // The combo is kept 16 px narrower than its host toolbar item.
            ListCentralUnits.Width = tstCentralUnit.Width - 16;

            pnlCardSoft.Dock = System.Windows.Forms.DockStyle.Fill;
            spcGuisoft.Dock = System.Windows.Forms.DockStyle.Fill;
            spcTimesoft.Dock = System.Windows.Forms.DockStyle.Fill;
            trvList.Dock = System.Windows.Forms.DockStyle.Fill;
            picLogo.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlDiagnostics.Dock = System.Windows.Forms.DockStyle.Fill;
            ucDaliAddressing1.Dock = System.Windows.Forms.DockStyle.Fill;
            ucVoiceAssistance.Dock = System.Windows.Forms.DockStyle.Fill;
            System.Drawing.Graphics g = this.CreateGraphics();
            System.Drawing.SizeF tht = g.MeasureString("CARDSOFT", tsbCardsoft.Font);
            int tw = tsbCardsoft.Width;
            int iw = tsbCardsoft.Image.Width;
            float w = tw - iw - tht.Width;
            // Shrinks the bold font in 0.25 pt steps until the text leaves at least 5 px free
            // beside the image. Example: button width 100, image 16 and text 80 give w = 4, so one
            // step is taken and the text is measured again.
            while (w < 5) {
                tsbCardsoft.Font = new System.Drawing.Font(tsbCardsoft.Font.FontFamily,
                        tsbCardsoft.Font.Size - 0.25f, System.Drawing.FontStyle.Bold);
                tht = g.MeasureString("CARDSOFT", tsbCardsoft.Font);
                tw = tsbCardsoft.Width;
                iw = tsbCardsoft.Image.Width;
                w = tw - iw - tht.Width;
            }
            // The other toolbar buttons reuse the shrunk font, so all toolbar labels share one
            // size.
            tsbTimesoft.Font = tsbCardsoft.Font;
            tsbProsoft.Font = tsbCardsoft.Font;
            tsbGuisoft.Font = tsbCardsoft.Font;
            tsbAVsoft.Font = tsbCardsoft.Font;

            picLogo.Image = (System.Drawing.Image)RsmPic.GetObject("Background");
            DeleteVoiceConfig.Image = (System.Drawing.Image)RsmPic.GetObject("Delete");
            ExportVoiceConfig.Image = (System.Drawing.Image)RsmPic.GetObject("clipboard");
            // Ten images are added at indexes 0 to 9. The SetKeyName calls below name them by the
            // same indexes, so their order must match. Index 0 and 1 hold the same picture.
            GuiItems16.Images.Add((System.Drawing.Image)RsmPic.GetObject("SpotLight001-S-on"));
            GuiItems16.Images.Add((System.Drawing.Image)RsmPic.GetObject("SpotLight001-S-on"));
            GuiItems16.Images.Add((System.Drawing.Image)RsmPic.GetObject("WallSocket001-L-on"));
            GuiItems16.Images.Add((System.Drawing.Image)RsmPic.GetObject("Mood001-L-on"));
            GuiItems16.Images.Add((System.Drawing.Image)RsmPic.GetObject("SunShade001-L-opening"));
            GuiItems16.Images.Add((System.Drawing.Image)RsmPic.GetObject("Thermostat008-S-on"));
            GuiItems16.Images.Add((System.Drawing.Image)RsmPic.GetObject("Speaker007-L-on"));
            GuiItems16.Images.Add((System.Drawing.Image)RsmPic.GetObject("Camera001-L-on"));
            GuiItems16.Images.Add((System.Drawing.Image)RsmPic.GetObject("Motor001-S-on"));
            GuiItems16.Images.Add((System.Drawing.Image)RsmPic.GetObject("Camera002-L-on"));
            GuiItems16.Images.SetKeyName(0, "SpotLight001-S-on.gif");
            GuiItems16.Images.SetKeyName(1, "SpotLight001-S-on.gif");
            GuiItems16.Images.SetKeyName(2, "WallSocket001-L-on.gif");
            GuiItems16.Images.SetKeyName(3, "Mood001-L-on.gif");
            GuiItems16.Images.SetKeyName(4, "SunShade001-L-opening.gif");
            GuiItems16.Images.SetKeyName(5, "Thermostat008-S-on.gif");
            GuiItems16.Images.SetKeyName(6, "Speaker007-L-on.gif");
            GuiItems16.Images.SetKeyName(7, "Camera001-L-on.gif");
            GuiItems16.Images.SetKeyName(8, "Motor001-S-on.gif");
            GuiItems16.Images.SetKeyName(9, "Camera002-L-on.gif");
            // The menu items copy their texts from the matching toolbar tooltips, so both show the
            // same wording.
            showAllClocksToolStripMenuItem.Text = tsbAllClocks.ToolTipText;
            showAllnoneThermostatClocksToolStripMenuItem.Text = tsbNonThermostat.ToolTipText;
            showThermostatClocksToolStripMenuItem.Text = tsbThermostat.ToolTipText;
            showContiniousClocksToolStripMenuItem.Text = tsbShowCont.ToolTipText;
            showWorkdayClocksToolStripMenuItem.Text = tsbShowWorkday.ToolTipText;
            showWeekendClocksToolStripMenuItem.Text = tsbShowWeekend.ToolTipText;
            showSpecialClockTableToolStripMenuItem.Text = tsbShowSpecial.ToolTipText;
            showPrescenceSimulationTableToolStripMenuItem.Text = tsbShowPresence.ToolTipText;
            // Setting 3 picks the matching "new" tooltip and also stores the value in the current
            // DoipTable when one is loaded.
            TDSSystem = 3;
            tsbProsoft_Click(this, new System.EventArgs());
            cloudToolStripMenuItem.Enabled = true;
            this.Text = System.Windows.Forms.Application.ProductName;
            // Each panel gets a back-reference to this form right after the array is filled.
            mDayPanels[0] = pnlMonday;
            mDayPanels[1] = pnlTuesDay;
            mDayPanels[2] = pnlWednesDay;
            mDayPanels[3] = pnlThursDay;
            mDayPanels[4] = pnlFriDay;
            mDayPanels[5] = pnlSaturDay;
            mDayPanels[6] = pnlSunday;
            foreach (prosoft.usercontrols.TIMESOFT_Day_Panel p in mDayPanels) p.setFormMain(this);

            // OwnerDrawAll leaves all node drawing to trvClocks_DrawNode.
            trvClocks.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            trvClocks.DrawNode += trvClocks_DrawNode;
            this.SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
            System.Windows.Forms.ToolTip NextWeekButton = new System.Windows.Forms.ToolTip();
            NextWeekButton.SetToolTip(btnNextWeek, RsmText.GetString("NEXT_WEEK"));
            System.Windows.Forms.ToolTip PrevWeekButton = new System.Windows.Forms.ToolTip();
            PrevWeekButton.SetToolTip(btnPrevWeek, RsmText.GetString("PREV_WEEK"));
            // Moves today back to that week's Monday. DayOfWeek counts Sunday as 0, so Sunday
            // steps back 6 days. Wednesday is 3, so -3 + 1 = -2 days.
            System.DateTime today = System.DateTime.Now.Date;
            if (today.DayOfWeek == System.DayOfWeek.Sunday) today = today.AddDays(-6);
            else today = today.AddDays(-1 * (int)today.DayOfWeek + 1);
            // The earliest selectable date is the first day of the month holding that Monday. If
            // the Monday is day 9 of its month, it moves back 8 days.
            dateTimePicker1.MinDate = today.AddDays(-1 * (today.Day - 1));
            dateTimePicker1.MaxDate = new System.DateTime(2099, 12, 31, 23, 59, 59);
            // Showing the drag form at zero size creates its window once, then hides it again, so
            // later use does not have to create it.
            FrmDrag = new be.cyladex.prosoft.forms.gui.GuiDragButton(this, pnlGUI);
            FrmDrag.Visible = false;
            FrmDrag.Size = new System.Drawing.Size(0, 0);
            FrmDrag.Show();
            FrmDrag.Visible = false;

            // GuiInit loads the icons off the UI thread and only touches controls through
            // BeginInvoke.
            GuiThread = new System.Threading.Thread(GuiInit);
            // Setting Name can throw, for example when the thread already has a name. The error is
            // ignored so the thread still starts.
            try {
                GuiThread.Name = "GUI Init";
            } catch (System.Exception) {
                //we don't really care here
            }
            GuiThread.Start();
            // The OLED library loads on its own thread and gets the application start folder as
            // its argument.
            OLEDThread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(new oledtable.oledtable.OLEDLibrary().OLEDInit));
            OLEDThread.Start(System.Windows.Forms.Application.StartupPath);
            pnlAVsoft.InitIRsoft();
            pnlAVsoft.SaveNeeded += pnlAVsoft_SaveNeeded;
            pnlAVsoft.SelectedInterfaceChanged += pnlAVsoft_SelectedInterfaceChanged;
            // An unavailable cloud backend shows the offline panel with its reason. Otherwise the
            // login form opens only when no device credentials are stored.
            if (!WorkspaceContext.Current.IsCloudBackendAvailable) {
                ShowOfflineControl();
                offlineControl.SetReason(WorkspaceContext.Current.CloudAvailabilityReason.GetResourceString());
            } else if (!WorkspaceContext.Current.CredentialStore.HasDeviceCredentialsStored()) ShowLoginForm(true);
            // The toolstrip starts in line with current availability. The handler below keeps it
            // that way.
            openLocationToolstrip.Enabled = WorkspaceContext.Current.CloudAvailabilityService.IsAvailable;
            WorkspaceContext.Current.CloudAvailabilityService.PropertyChanged += CloudAvailabilityService_PropertyChanged;

			DeleteVoiceConfig.ToolTipText = WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.MainForm").GetString("msbText113");
			ExportVoiceConfig.ToolTipText = WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.MainForm").GetString("msbText114");
		}

        private void LogOutControl_LoggedOut(object sender, be.cyladex.prosoft.EventArg.LogOutEventArg e) {
            // Disconnects only when the log-out reports DISCONNECTED_AFTER_LOGIN for a known
            // installation. Any other log-out leaves the workspace connected.
            if (e.WorkspaceConnectionModeOnLogOut == communication.ConnectionMode.DISCONNECTED_AFTER_LOGIN && e.Installation != null) DisconnectFromWorkspace();
        }

        private void CloudAvailabilityService_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            if (e.PropertyName != "IsAvailable") return;

            // Availability changes can come from another thread, so the Enabled update is queued
            // on the UI thread when needed.
            if (InvokeRequired) BeginInvoke(new System.Action(() => openLocationToolstrip.Enabled = WorkspaceContext.Current.CloudAvailabilityService.IsAvailable));
            else
                openLocationToolstrip.Enabled = WorkspaceContext.Current.CloudAvailabilityService.IsAvailable;
        }

        /// <summary>
        /// Picks one login panel: logout when credentials are valid, login when the backend is
        /// reachable, offline otherwise. Each change is queued on the UI thread when called off it.
        /// </summary>
        private void SyncLoginControls() {
            if (WorkspaceContext.Current.CloudService.HasValidCloudCredentials) {

                if (pnlLogin.InvokeRequired) pnlLogin.BeginInvoke(new System.Action(ShowLogOutControl));
                else
                    ShowLogOutControl();
            } else {
                if (WorkspaceContext.Current.IsCloudBackendAvailable) {
                    if (pnlLogin.InvokeRequired) pnlLogin.BeginInvoke(new System.Action(ShowLogInControl));
                    else
                        ShowLogInControl();
                } else {
                    if (pnlLogin.InvokeRequired) pnlLogin.BeginInvoke(new System.Action(ShowOfflineControl));
                    else
                        ShowOfflineControl();
                }
            }
        }

        /// <summary>
        /// Clearing first keeps just one of the three controls in pnlLogin at any time.
        /// </summary>
        private void ShowLogOutControl() {
            pnlLogin.Controls.Clear();
            pnlLogin.Controls.Add(logOutControl);
        }

        private void ShowLogInControl() {
            pnlLogin.Controls.Clear();
            pnlLogin.Controls.Add(logInControl);
        }

        private void ShowOfflineControl() {
            pnlLogin.Controls.Clear();
            pnlLogin.Controls.Add(offlineControl);
        }

        /// <summary>
        /// With no current workspace both consumers get null managers. Otherwise they get the new
        /// workspace's DoipTableManager.
        /// </summary>
        private void OnWorkspaceContextChanged() {
            if (WorkspaceContext.Current == null) {
                nbtfile.usercontrols.FncSelector.DoipTableManager = null;
                pnlAVsoft.DoipTableManager = null;
            } else {
                nbtfile.usercontrols.FncSelector.DoipTableManager = WorkspaceContext.Current.DoipTableManager;
                pnlAVsoft.DoipTableManager = WorkspaceContext.Current.DoipTableManager;
            }
        }

        private void OnInstallationNameChanged() {
            System.Action setSavedState = new System.Action(() => {
                Saved = false;
                BuildToolStrip();
            });
            // Always queued with BeginInvoke, even on the UI thread, so the form is marked unsaved
            // and the toolstrip rebuilt after the current event finishes.
            BeginInvoke(setSavedState);
        }

        /// <summary>
        /// Only the InstallationName and WorkspaceContext properties are acted on. Other names are
        /// ignored.
        /// </summary>
        private void DoipEventBroadCast_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            if (e.PropertyName == "InstallationName") OnInstallationNameChanged();
            else if (e.PropertyName == "WorkspaceContext") OnWorkspaceContextChanged();
        }

        private void GuiInit() {
            ReadGuiIcons();
            fillGuiIconImageLists();
            // The list view and the button handlers are set on the UI thread, once the icon image
            // lists are filled.
            BeginInvoke(new System.Action(() => {
                lsvGuiIcons.View = System.Windows.Forms.View.Tile;
                lsvGuiIcons.LargeImageList = mImg32;
                lsvGuiIcons.SmallImageList = mImg32;
                btnLeft.Click += btnLeft_Click;
                btnRight.Click += btnRight_Click;
            }));
        }

        /// <summary>
        /// The main form is shown first, so it stays visible behind the modal start dialog.
        /// </summary>
        public void ShowStartScreen() {
            FormOpen frmOpen = new FormOpen(this);
            this.Show();
            frmOpen.ShowDialog();
        }

        public void ShowForm(string[] args) {
            // The context is captured only on the first call, from the thread that will run the
            // message loop.
            if (UISynchronisationContext == null) UISynchronisationContext = System.Threading.SynchronizationContext.Current;
            tsbProsoft_Click(this, new System.EventArgs());
            // An odd fourth version number marks a beta build and triggers a warning. Example:
            // x.y.z.3 warns, x.y.z.4 does not.
            if (nbtbase.classes.ProsoftClass.Version[3] % 2 != 0)
                nbtbase.usercontrols.TTMessageBox.Show("Attention: This is a Beta version of PROSOFT SUITE " + nbtbase.classes.ProsoftClass.Version[0] + "." + nbtbase.classes.ProsoftClass.Version[1] + "." + nbtbase.classes.ProsoftClass.Version[2] + "." + nbtbase.classes.ProsoftClass.Version[3],
                             System.Windows.Forms.MessageBoxButtons.OK,
                                     System.Windows.Forms.MessageBoxIcon.Exclamation);
            // The connector is created here and not in the constructor. The DALI control receives
            // the same instance.
            try {
                mConnector = new be.cyladex.prosoft.connections.CentraleConnector(this);
                ucDaliAddressing1.ConnectionsMananger = mConnector;
            } catch (be.cyladex.prosoft.connections.BinDirectoryCorruptException) {
                nbtbase.usercontrols.TTMessageBox.Show("This PROSOFT SUITE installation is corrupt. Uninstall PROSOFT, check that the folder " + System.Windows.Forms.Application.StartupPath
                    + " is empty and reinstall PROSOFT Suite");
                // A corrupt install exits before Application.Run, so the message loop is never
                // entered.
                System.Windows.Forms.Application.Exit();
                return;
            }
            // Without arguments the start screen opens. Otherwise the first argument is opened as
            // a project file and any further ones are ignored.
            if (args.Length == 0) {
                ShowStartScreen();
            } else {
                mFilename = args[0];
                OpenFile(mFilename, true);
                this.Show();
            }

            // Blocks until the main form closes.
            System.Windows.Forms.Application.Run(this);
        }

        /// <summary>
        /// Values 3, 5 and 6 choose the tooltip of the "new" button, and other values leave it
        /// unchanged. Each value is still stored and copied to the table.
        /// </summary>
        public int TDSSystem {
            get { return mSystem; }
            set {
                mSystem = value;
                switch (mSystem) {
				case 3:
					newToolStripButton.ToolTipText = RsmText.GetString("New_MICROS");
                    break;
                case 5:
                    newToolStripButton.ToolTipText = RsmText.GetString("New_NANOS");
                    break;
                case 6:
                    newToolStripButton.ToolTipText = RsmText.GetString("New_PICOS");
                    break;
                }
                // The byte cast keeps the low 8 bits, so 259 is written to the table as 3 while
                // mSystem keeps 259.
                if (WorkspaceContext.Current.DoipTableManager.DoipTable != null) WorkspaceContext.Current.DoipTableManager.DoipTable.mSystem = (byte)value;
            }
        }

    }


}
