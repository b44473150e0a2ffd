/*
 * Dialog for creating or editing one astro clock in the workspace's table: its name, its
 * coordinates, and two event actions, each holding a signed offset in seconds from sunrise or
 * sunset plus a function set. The constructor decides between new and existing, then fills the
 * controls from the clock after InitializeComponent. For a new clock, coordinates come from the
 * first clock already in the table or, failing that, from a geolocation watcher that fills them in
 * later. On OK the controls are copied back into the clock, and its coordinates are copied to
 * every clock in the table. A map button opens the entered position in the user's browser.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Device.Location;
using System.Diagnostics;
using System.Globalization;

using be.cyladex.prosoft.Classes;
using be.cyladex.nbtfile.doip;
using Microsoft.Win32;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.usercontrols;

namespace be.cyladex.prosoft.forms
{
    public class FormAstroClock : Form
    {
        #region Fields...

        /// <summary>
        /// Typed as Form, but the constructor only accepts a FormList, so the FormList casts in the
        /// button handlers hold.
        /// </summary>
        private Form _frmParent;
        /// <summary>
        /// For an existing clock this is the same instance stored in the table, so edits to it are
        /// made directly on the stored object.
        /// </summary>
        private TTAstroClock _astroClock;

        /// <summary>
        /// Only created for a new clock when the table holds no other clock; null in every other
        /// case.
        /// </summary>
        private readonly GeoCoordinateWatcher _watcher;

        /// <summary>
        /// Set from key == -1 in the constructor; it selects the branches in SetFunctionSets,
        /// SetOffset and btnOK_Click, and it gates the geolocation handler.
        /// </summary>
        private bool _isNew;
        /// <summary>
        /// Takes {0} as latitude and {1} as longitude; btnShowOnMaps_Click formats it with the
        /// invariant culture so the decimal separator is always a dot.
        /// </summary>
        private static readonly string urlTemplate = "https://www.google.be/maps/@{0},{1},18z";

        #endregion

        #region Constructor & Loading...
        public FormAstroClock(int key, byte centralUnit, FormList parent)
        {
            var setAstroClockValues = false;

            _frmParent = parent;
            // A key of -1 means a new clock; any other key must already exist in AstroClocks.
            if (key == -1)
            {
                _isNew = true;
                var nextAstroAdress = WorkspaceContext.Current.DoipTableManager.DoipTable.GetNextFunctionAdress(27);
                // -1 means no free address. The constructor returns before InitializeComponent, so
                // no control is built for this dialog.
                if (nextAstroAdress == -1)
                {
                    System.Windows.Forms.MessageBox.Show("Maximum Astro clocks reached",
                    "CYLADEX " + WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames").GetString("Domotic_System"),
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning);
                    Close();
                    return;
                }
                _astroClock = new TTAstroClock("ACL " + nextAstroAdress.ToString(),
                    new be.cyladex.nbtbase.classes.TTAdres(centralUnit, 27, (short)nextAstroAdress),
                    2);

                // Keeps the function set the new clock already holds in slot 0, but sets its event
                // to sunrise with a zero offset.
                _astroClock.EventAction[0] = new Tuple<TTAstroClock.Events, double, TTFncSet>(TTAstroClock.Events.SUNRISE, 0, _astroClock.EventAction[0].Item3);

                //Check if we can get the data from an existing astro clock
                var existingAstroClocks = WorkspaceContext.Current.DoipTableManager.DoipTable.AstroClocks
                    .Select(x => x.Value).FirstOrDefault();
                // btnOK_Click writes the same coordinates to every clock, so any one of them holds
                // the shared location.
                if(existingAstroClocks != null)
                {
                    _astroClock.Longitude = existingAstroClocks.Longitude;
                    _astroClock.Latitude = existingAstroClocks.Latitude;
                    setAstroClockValues = true;
                }
                else //otherwise try to get current positions
                {
                    // Coordinates arrive later through CurrentCoordinates_StatusChanged, which
                    // fills the text boxes once a position is ready.
                    _watcher = new GeoCoordinateWatcher();
                    _watcher.StatusChanged += CurrentCoordinates_StatusChanged;
                    _watcher.Start();
                }
            }
            else
            {
                setAstroClockValues = true;
                _isNew = false;
                _astroClock = WorkspaceContext.Current.DoipTableManager.DoipTable.AstroClocks[key];
            }

            // Must run before the control setup below, because the text boxes, pickers and
            // selectors don't exist until it has run.
            InitializeComponent();

            txbName.Text = _astroClock.Name;

            FillFuncSelectors(fncSelector0, fncSelector1);
            SetFunctionSets(fncSelector0, fncSelector1);
            SetOffset();
            // Left unset when the watcher is running, so the text boxes stay empty until a
            // position arrives.
            if (setAstroClockValues)
                SetCoordinates();
        }

        private string GetDefaultBrowserPath()
        {
            string schemeKeyName = "htmlfile\\shell\\open\\command";
            RegistryKey rkey = Registry.ClassesRoot.OpenSubKey(schemeKeyName, false);
            // Takes the text inside the first pair of quotes, e.g. a command "C:\x\app.exe" -a
            // "%1" splits into "", C:\x\app.exe, " -a ", %1, "" and index 1 is the path.
            return ((string)rkey.GetValue(null, null)).Split('"')[1];
        }
        private string GetUserDefinedBrowserPath()
        {
            string browserName, p1, p2;
            using (RegistryKey userKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows" +
                                                                          @"\Shell\Associations\UrlAssociations\http\UserChoice"))
            {
                // The ProgId chosen for http links; its shell\open\command key under ClassesRoot
                // holds the browser's command line.
                var progIdValue = userKey.GetValue("Progid");
                browserName = progIdValue.ToString();
            }

            p2 = @"\shell\open\command";

            p1 = browserName + p2;

            using (RegistryKey pathKey = Registry.ClassesRoot.OpenSubKey(p1))
            {
                // Quotes are removed and the text is lowercased, so the ordinal search for ".exe"
                // below matches whatever case the registry used.
                p1 = pathKey.GetValue(null).ToString().ToLower().Replace("\"", "");
                // When arguments follow the executable, the text is cut just after the last
                // ".exe", e.g. c:\x\app.exe --single %1 becomes c:\x\app.exe.
                if (!p1.EndsWith(".exe"))
                    return p1.Substring(0, p1.LastIndexOf(".exe", StringComparison.Ordinal) + ".exe".Length);
            }

            // btnShowOnMaps_Click catches any exception from this method and uses
            // GetDefaultBrowserPath instead.
            throw new Exception("Could not determin default user browser");
        }

        private void OpenURL(string pathToBrowser, string url)
        {
            // Construct an instance of the process class to start the browser.
            Process p = new Process();
            p.StartInfo.FileName = pathToBrowser;
            p.StartInfo.Arguments = url;
            p.Start();
        }
        private void FillFuncSelectors(params FncSelector[] fncSelectors)
        {
            foreach (var fncSelector in fncSelectors)
            {
                // fill Sel controls with data
                fncSelector.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
                // Uses the same 27 that the constructor uses when building the clock's address.
                fncSelector.setParentFnc(27);
                fncSelector.setParentIndex(0);
                fncSelector.mFunction = _astroClock;
                // Called once, from the constructor, so each selector gets one subscription per
                // button.
                fncSelector.New_Button_Clicked += new FncSelectorHandler(fncSelector_New_Button_Clicked);
                fncSelector.Edit_Button_Clicked += new FncSelectorHandler(fncSelector_Edit_Button_Clicked);
            }
        }
        private void SetCoordinates()
        {
            // Written with the same formatter that SynchronizeAstroClock parses with, so the text
            // reads back unchanged.
            txtLatitude.Text = _astroClock.Latitude.ToString(TTAstroClock.CoordinatesFormatter);
            txtLongitude.Text = _astroClock.Longitude.ToString(TTAstroClock.CoordinatesFormatter);
        }
        private void SetFunctionSets(params FncSelector[] fncSelectors)
        {
            if (_isNew)
            {
                foreach (var fncSelector in fncSelectors)
                {
                    // A new clock starts both selectors with an empty function set.
                    fncSelector.setFncSet(new TTFncSet(), -1);
                }
            }
            else
            {
                int indexArray = 0;
                foreach (FncSelector fncSelector in fncSelectors)
                {
                    // Selector i shows EventAction[i]; when the array is shorter than the selector
                    // list, the remaining selectors are disabled, e.g. with one action
                    // fncSelector1 is disabled.
                    if (_astroClock.EventAction.Length - 1 < indexArray)
                    {
                        fncSelector.Enabled = false;
                    }
                    else
                    {
                        TTFncSet function = _astroClock.EventAction[indexArray].Item3;
                        fncSelector.setFncSet(function, -1);
                        indexArray++;
                    }
                }
            }
        }

        private void SetOffset()
        {
            if (_isNew)
            {
                rdbSunRiseAfter.Checked = true;
                rdbSunSetAfter.Checked = true;
            }
            else
            {
                var i = 0;
                // Only the first two actions are shown: index 0 drives the sunrise row, index 1
                // the sunset row.
                foreach (var offset in _astroClock.EventAction.Take(2))
                {
                    var seconds = offset.Item2;
                    var positiveSeconds = Math.Abs(seconds);
                    var span = TimeSpan.FromSeconds(seconds);

                    if (i == 0)
                    {
                        // A negative offset selects Before, and so does zero. The picker gets the
                        // absolute value: -1800 gives Before with 00:30:00.
                        if (seconds < 1)
                        {
                            rdbSunRiseBefore.Checked = true;
                            rdbSunRiseAfter.Checked = false;
                        }
                        else
                        {
                            rdbSunRiseBefore.Checked = false;
                            rdbSunRiseAfter.Checked = true;
                        }
                        // The picker starts at midnight, so adding the seconds makes its time of
                        // day equal to the offset's size.
                        dateTimePickerSunRise.Value = dateTimePickerSunRise.Value.AddSeconds(positiveSeconds);
                    }
                    else
                    {
                        if (seconds < 1)
                        {
                            rdbSunSetBefore.Checked = true;
                            rdbSunSetAfter.Checked = false;
                        }
                        else
                        {
                            rdbSunSetBefore.Checked = false;
                            rdbSunSetAfter.Checked = true;
                        }
                        dateTimePickerSunSet.Value = dateTimePickerSunSet.Value.AddSeconds(positiveSeconds);
                    }

                    ++i;
                }
            }
        }

        #endregion

        #region Utilities...
        private void SynchronizeAstroClock()
        {
            // Throws when the text doesn't parse with this formatter; the Validated handlers turn
            // commas into dots before OK reads the text.
            _astroClock.Longitude = Double.Parse(txtLongitude.Text, TTAstroClock.CoordinatesFormatter);
            _astroClock.Latitude = Double.Parse(txtLatitude.Text, TTAstroClock.CoordinatesFormatter);
            SynchronizedLine(0, TTAstroClock.Events.SUNRISE, rdbSunRiseBefore, rdbSunRiseAfter, dateTimePickerSunRise, fncSelector0);
            SynchronizedLine(1, TTAstroClock.Events.SUNSET, rdbSunSetBefore, rdbSunSetAfter, dateTimePickerSunSet, fncSelector1);
        }
        private void SynchronizedLine(int index, TTAstroClock.Events astroEvent, RadioButton rdbBefore, RadioButton rdbAfter, DateTimePicker dateTime, FncSelector selector)
        {
            var fncSet = selector.GetTTFncSet();
            // Only the time of day counts, because the picker is held to a single day that starts
            // at midnight.
            var spanTime = new TimeSpan(dateTime.Value.Hour, dateTime.Value.Minute, dateTime.Value.Second);
            // Before negates the offset, e.g. 00:30:00 with Before stores -1800, which SetOffset
            // reads back as Before with 00:30:00.
            _astroClock.EventAction[index] = new Tuple<TTAstroClock.Events, double, TTFncSet>(astroEvent, spanTime.TotalSeconds * (rdbBefore.Checked ? -1 : 1), fncSet);
        }
        #endregion

        #region Event handlers...

        private void fncSelector_New_Button_Clicked(FncSelector sender)
        {
            // Opens creation of a new function for the function set currently chosen in the
            // selector.
            be.cyladex.prosoft.Classes.FunctionSelectorButtonHandler.Handle_New_Press(WorkspaceContext.Current.DoipTableManager.DoipTable, (FormList)_frmParent, sender.GetTTFncSet().mFnc, null);
        }

        private void fncSelector_Edit_Button_Clicked(FncSelector sender)
        {
            TTFncSet fs = sender.GetTTFncSet();
            be.cyladex.prosoft.Classes.FunctionSelectorButtonHandler.TryHandle_Edit_Press(WorkspaceContext.Current.DoipTableManager.DoipTable, (FormList)_frmParent, fs.mFnc, fs.Load, fs.Centrale);
        }

        private void CurrentCoordinates_StatusChanged(object sender, GeoPositionStatusChangedEventArgs e)
        {
            // watcher only needed for new astroclocks
            if(!_isNew)
                return;

            // With no permission no position will come, so the watcher is unhooked and released,
            // leaving the coordinate boxes empty.
            if (_watcher.Permission == GeoPositionPermission.Denied)
            {
                _watcher.StatusChanged -= CurrentCoordinates_StatusChanged;
                _watcher.Stop();
                _watcher.Dispose();
                return;
            }

            // Positions are only taken once the status is past NoData and Initializing, and not
            // while the location service is Disabled.
            if (e.Status == GeoPositionStatus.NoData || e.Status == GeoPositionStatus.Disabled)
                return;

            if (e.Status == GeoPositionStatus.Initializing)
                return;

            // The position is read once and the watcher is released, so later location changes
            // don't overwrite what the user types.
            _astroClock.Longitude = _watcher.Position.Location.Longitude;
            _astroClock.Latitude = _watcher.Position.Location.Latitude;
            _watcher.StatusChanged -= CurrentCoordinates_StatusChanged;
            _watcher.Stop();
            _watcher.Dispose();

            SetCoordinates();
        }

        private void txbName_Leave(object sender, EventArgs e)
        {
            // A blank or whitespace-only name is refused and the box is reset to the current name.
            if (!txbName.Text.Trim().Equals(""))
                _astroClock.Name = txbName.Text.Trim();
            else
                txbName.Text = _astroClock.Name;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Refreshes the parent's grid; nothing from the controls is copied into the clock
            // here.
            if (_frmParent is FormList)
                (_frmParent as FormList).FillDataGrid();

            Close(); // Mono gives a disposed dialog's owner no input back; a closed one it does
            Dispose();
        }
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Moving focus to the button makes the text boxes raise Leave and Validated first, so
            // the name and comma fixes are applied before SynchronizeAstroClock reads them.
            btnOK.Focus();
            SynchronizeAstroClock();

            if (_frmParent is FormList)
                (_frmParent as FormList).FrmMain.SetSaved(false);
            else if (_frmParent is FormMain)
                (_frmParent as FormMain).SetSaved(false);

            if (_isNew)
            {
                // Clocks are keyed by the clock's hash code; the parent grid is then told that
                // key, presumably so it can select the new row.
                WorkspaceContext.Current.DoipTableManager.DoipTable.AstroClocks.Add(_astroClock.GetHashCode(), _astroClock);

                if (_frmParent is FormList)
                    (_frmParent as FormList).FillDataGrid(_astroClock.GetHashCode());
            }
            else
            {
                WorkspaceContext.Current.DoipTableManager.DoipTable.AstroClocks[_astroClock.GetHashCode()] = _astroClock;

                if (_frmParent is FormList)
                    (_frmParent as FormList).FillDataGrid();
            }

            // All clocks share one location: the coordinates just saved are copied to every clock
            // in the table.
            foreach (var item in WorkspaceContext.Current.DoipTableManager.DoipTable.AstroClocks.Select(x => x.Value))
            {
                item.Longitude = _astroClock.Longitude;
                item.Latitude = _astroClock.Latitude;
            }

            Close(); // Mono gives a disposed dialog's owner no input back; a closed one it does
            Dispose();
        }

        #endregion

        #region Validaters

        private void txtLatitude_Validated(object sender, EventArgs e)
        {
            // Commas become dots, so a value typed with a comma decimal separator is in the form
            // the coordinate parsing expects.
            txtLatitude.Text = txtLatitude.Text.Replace(",", ".");
        }

        private void txtLongitude_Validated(object sender, EventArgs e)
        {
            txtLongitude.Text = txtLongitude.Text.Replace(",", ".");
        }

        private void btnShowOnMaps_Click(object sender, EventArgs e)
        {

            // Parsing is strict here and the result is stored on the clock; a bad latitude throws
            // before any browser starts.
            _astroClock.Latitude = double.Parse(txtLatitude.Text, TTAstroClock.CoordinatesFormatter);

            double longitude;
            // Longitude is parsed leniently and only used for the link; on failure the clock's
            // stored longitude is shown instead.
            if (!double.TryParse(txtLongitude.Text, NumberStyles.Float, TTAstroClock.CoordinatesFormatter, out longitude))
                longitude = _astroClock.Longitude;

            string pathToBrowser;
            try
            {
                pathToBrowser = GetUserDefinedBrowserPath();
            }
            catch (Exception)
            {
                pathToBrowser = GetDefaultBrowserPath();
            }

            // E.g. latitude 50.85 and longitude 4.35 give a link ending in @50.85,4.35,18z.
            OpenURL(pathToBrowser,
                string.Format(CultureInfo.InvariantCulture, FormAstroClock.urlTemplate, _astroClock.Latitude, longitude));
        }

        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls; the two pickers show only a time, are limited to a
        /// single day and start at midnight, so their time of day is the offset size used by
        /// SetOffset and SynchronizedLine.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAstroClock));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grbOutput = new System.Windows.Forms.GroupBox();
            this.tblMain = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dateTimePickerSunSet = new System.Windows.Forms.DateTimePicker();
            this.rdbSunSetAfter = new System.Windows.Forms.RadioButton();
            this.rdbSunSetBefore = new System.Windows.Forms.RadioButton();
            this.lblSunSetOffset = new System.Windows.Forms.Label();
            this.lblSunSet = new System.Windows.Forms.Label();
            this.fncSelector1 = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.fncSelector0 = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.lblSunrise = new System.Windows.Forms.Label();
            this.pnlSunrise = new System.Windows.Forms.Panel();
            this.dateTimePickerSunRise = new System.Windows.Forms.DateTimePicker();
            this.rdbSunRiseAfter = new System.Windows.Forms.RadioButton();
            this.rdbSunRiseBefore = new System.Windows.Forms.RadioButton();
            this.lblSunRiseOffset = new System.Windows.Forms.Label();
            this.txbName = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.grbFunctionName = new System.Windows.Forms.GroupBox();
            this.grbCoorinates = new System.Windows.Forms.GroupBox();
            this.btnShowOnMaps = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.lblLatitudeEx1 = new System.Windows.Forms.Label();
            this.txtLatitude = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtLongitude = new System.Windows.Forms.TextBox();
            this.lblLongitude = new System.Windows.Forms.Label();
            this.grbOutput.SuspendLayout();
            this.tblMain.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlSunrise.SuspendLayout();
            this.grbFunctionName.SuspendLayout();
            this.grbCoorinates.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // grbOutput
            // 
            resources.ApplyResources(this.grbOutput, "grbOutput");
            this.grbOutput.Controls.Add(this.tblMain);
            this.grbOutput.Name = "grbOutput";
            this.grbOutput.TabStop = false;
            // 
            // tblMain
            // 
            resources.ApplyResources(this.tblMain, "tblMain");
            this.tblMain.Controls.Add(this.panel1, 0, 4);
            this.tblMain.Controls.Add(this.lblSunSet, 0, 3);
            this.tblMain.Controls.Add(this.fncSelector1, 0, 5);
            this.tblMain.Controls.Add(this.fncSelector0, 0, 2);
            this.tblMain.Controls.Add(this.lblSunrise, 0, 0);
            this.tblMain.Controls.Add(this.pnlSunrise, 0, 1);
            this.tblMain.Name = "tblMain";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.dateTimePickerSunSet);
            this.panel1.Controls.Add(this.rdbSunSetAfter);
            this.panel1.Controls.Add(this.rdbSunSetBefore);
            this.panel1.Controls.Add(this.lblSunSetOffset);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // dateTimePickerSunSet
            // 
            resources.ApplyResources(this.dateTimePickerSunSet, "dateTimePickerSunSet");
            this.dateTimePickerSunSet.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerSunSet.MaxDate = new System.DateTime(2000, 1, 2, 0, 0, 0, 0);
            this.dateTimePickerSunSet.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dateTimePickerSunSet.Name = "dateTimePickerSunSet";
            this.dateTimePickerSunSet.ShowUpDown = true;
            this.dateTimePickerSunSet.Value = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            // 
            // rdbSunSetAfter
            // 
            resources.ApplyResources(this.rdbSunSetAfter, "rdbSunSetAfter");
            this.rdbSunSetAfter.Name = "rdbSunSetAfter";
            this.rdbSunSetAfter.TabStop = true;
            this.rdbSunSetAfter.Tag = "+";
            this.rdbSunSetAfter.UseVisualStyleBackColor = true;
            // 
            // rdbSunSetBefore
            // 
            resources.ApplyResources(this.rdbSunSetBefore, "rdbSunSetBefore");
            this.rdbSunSetBefore.Name = "rdbSunSetBefore";
            this.rdbSunSetBefore.TabStop = true;
            this.rdbSunSetBefore.Tag = "-";
            this.rdbSunSetBefore.UseVisualStyleBackColor = true;
            // 
            // lblSunSetOffset
            // 
            resources.ApplyResources(this.lblSunSetOffset, "lblSunSetOffset");
            this.lblSunSetOffset.Name = "lblSunSetOffset";
            // 
            // lblSunSet
            // 
            resources.ApplyResources(this.lblSunSet, "lblSunSet");
            this.lblSunSet.Name = "lblSunSet";
            // 
            // fncSelector1
            // 
            this.fncSelector1.ColorVisible = false;
            this.fncSelector1.DelayVisible = false;
            resources.ApplyResources(this.fncSelector1, "fncSelector1");
            this.fncSelector1.FadeEnabled = false;
            this.fncSelector1.FncSelectorMode = default(be.cyladex.nbtfile.usercontrols.FncSelectorMode);
            this.fncSelector1.LayOut = "SingleLine";
            this.fncSelector1.LevelVisible = true;
            this.fncSelector1.Name = "fncSelector1";
            this.fncSelector1.Tag = "1";
            // 
            // fncSelector0
            // 
            resources.ApplyResources(this.fncSelector0, "fncSelector0");
            this.fncSelector0.ColorVisible = false;
            this.fncSelector0.DelayVisible = false;
            this.fncSelector0.FadeEnabled = false;
            this.fncSelector0.FncSelectorMode = default(be.cyladex.nbtfile.usercontrols.FncSelectorMode);
            this.fncSelector0.LayOut = "SingleLine";
            this.fncSelector0.LevelVisible = true;
            this.fncSelector0.Name = "fncSelector0";
            this.fncSelector0.Tag = "0";
            // 
            // lblSunrise
            // 
            resources.ApplyResources(this.lblSunrise, "lblSunrise");
            this.lblSunrise.Name = "lblSunrise";
            // 
            // pnlSunrise
            // 
            this.pnlSunrise.Controls.Add(this.dateTimePickerSunRise);
            this.pnlSunrise.Controls.Add(this.rdbSunRiseAfter);
            this.pnlSunrise.Controls.Add(this.rdbSunRiseBefore);
            this.pnlSunrise.Controls.Add(this.lblSunRiseOffset);
            resources.ApplyResources(this.pnlSunrise, "pnlSunrise");
            this.pnlSunrise.Name = "pnlSunrise";
            // 
            // dateTimePickerSunRise
            // 
            resources.ApplyResources(this.dateTimePickerSunRise, "dateTimePickerSunRise");
            this.dateTimePickerSunRise.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerSunRise.MaxDate = new System.DateTime(2000, 1, 2, 0, 0, 0, 0);
            this.dateTimePickerSunRise.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dateTimePickerSunRise.Name = "dateTimePickerSunRise";
            this.dateTimePickerSunRise.ShowUpDown = true;
            this.dateTimePickerSunRise.Value = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            // 
            // rdbSunRiseAfter
            // 
            resources.ApplyResources(this.rdbSunRiseAfter, "rdbSunRiseAfter");
            this.rdbSunRiseAfter.Name = "rdbSunRiseAfter";
            this.rdbSunRiseAfter.TabStop = true;
            this.rdbSunRiseAfter.Tag = "+";
            this.rdbSunRiseAfter.UseVisualStyleBackColor = true;
            // 
            // rdbSunRiseBefore
            // 
            resources.ApplyResources(this.rdbSunRiseBefore, "rdbSunRiseBefore");
            this.rdbSunRiseBefore.Name = "rdbSunRiseBefore";
            this.rdbSunRiseBefore.TabStop = true;
            this.rdbSunRiseBefore.Tag = "-";
            this.rdbSunRiseBefore.UseVisualStyleBackColor = true;
            // 
            // lblSunRiseOffset
            // 
            resources.ApplyResources(this.lblSunRiseOffset, "lblSunRiseOffset");
            this.lblSunRiseOffset.Name = "lblSunRiseOffset";
            // 
            // txbName
            // 
            resources.ApplyResources(this.txbName, "txbName");
            this.txbName.Name = "txbName";
            this.txbName.Leave += new System.EventHandler(this.txbName_Leave);
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // grbFunctionName
            // 
            this.grbFunctionName.Controls.Add(this.lblName);
            this.grbFunctionName.Controls.Add(this.txbName);
            resources.ApplyResources(this.grbFunctionName, "grbFunctionName");
            this.grbFunctionName.Name = "grbFunctionName";
            this.grbFunctionName.TabStop = false;
            // 
            // grbCoorinates
            // 
            this.grbCoorinates.Controls.Add(this.btnShowOnMaps);
            this.grbCoorinates.Controls.Add(this.label4);
            this.grbCoorinates.Controls.Add(this.lblLatitudeEx1);
            this.grbCoorinates.Controls.Add(this.txtLatitude);
            this.grbCoorinates.Controls.Add(this.label1);
            this.grbCoorinates.Controls.Add(this.txtLongitude);
            this.grbCoorinates.Controls.Add(this.lblLongitude);
            resources.ApplyResources(this.grbCoorinates, "grbCoorinates");
            this.grbCoorinates.Name = "grbCoorinates";
            this.grbCoorinates.TabStop = false;
            // 
            // btnShowOnMaps
            // 
            resources.ApplyResources(this.btnShowOnMaps, "btnShowOnMaps");
            this.btnShowOnMaps.Name = "btnShowOnMaps";
            this.btnShowOnMaps.Click += new System.EventHandler(this.btnShowOnMaps_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // lblLatitudeEx1
            // 
            resources.ApplyResources(this.lblLatitudeEx1, "lblLatitudeEx1");
            this.lblLatitudeEx1.Name = "lblLatitudeEx1";
            // 
            // txtLatitude
            // 
            resources.ApplyResources(this.txtLatitude, "txtLatitude");
            this.txtLatitude.Name = "txtLatitude";
            this.txtLatitude.Validated += new System.EventHandler(this.txtLatitude_Validated);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtLongitude
            // 
            resources.ApplyResources(this.txtLongitude, "txtLongitude");
            this.txtLongitude.Name = "txtLongitude";
            this.txtLongitude.Validated += new System.EventHandler(this.txtLongitude_Validated);
            // 
            // lblLongitude
            // 
            resources.ApplyResources(this.lblLongitude, "lblLongitude");
            this.lblLongitude.Name = "lblLongitude";
            // 
            // FormAstroClock
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.grbCoorinates);
            this.Controls.Add(this.grbFunctionName);
            this.Controls.Add(this.grbOutput);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAstroClock";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.grbOutput.ResumeLayout(false);
            this.tblMain.ResumeLayout(false);
            this.tblMain.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.pnlSunrise.ResumeLayout(false);
            this.pnlSunrise.PerformLayout();
            this.grbFunctionName.ResumeLayout(false);
            this.grbFunctionName.PerformLayout();
            this.grbCoorinates.ResumeLayout(false);
            this.grbCoorinates.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox grbOutput;
        private System.Windows.Forms.TableLayoutPanel tblMain;
        /// <summary>
        /// fncSelector0 holds EventAction[0] (sunrise) and fncSelector1 holds EventAction[1]
        /// (sunset), in the order passed to the selector helpers.
        /// </summary>
        private be.cyladex.nbtfile.usercontrols.FncSelector fncSelector0;
        private be.cyladex.nbtfile.usercontrols.FncSelector fncSelector1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton rdbSunSetAfter;
        private System.Windows.Forms.RadioButton rdbSunSetBefore;
        private System.Windows.Forms.Label lblSunSetOffset;
        private System.Windows.Forms.Label lblSunSet;
        private System.Windows.Forms.Label lblSunrise;
        private System.Windows.Forms.Panel pnlSunrise;
        private System.Windows.Forms.RadioButton rdbSunRiseAfter;
        private System.Windows.Forms.RadioButton rdbSunRiseBefore;
        private System.Windows.Forms.Label lblSunRiseOffset;
        private System.Windows.Forms.DateTimePicker dateTimePickerSunRise;
        private System.Windows.Forms.DateTimePicker dateTimePickerSunSet;
        private System.Windows.Forms.TextBox txbName;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.GroupBox grbFunctionName;
        private System.Windows.Forms.GroupBox grbCoorinates;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblLatitudeEx1;
        private System.Windows.Forms.TextBox txtLatitude;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtLongitude;
        private System.Windows.Forms.Label lblLongitude;
        private System.Windows.Forms.Button btnShowOnMaps;

        #endregion
    }
}
