/*
 * Handles the diagnostics part of the main form. It turns interface memory progress reports into
 * status updates that run on the form's UI thread. It also builds the diagnostics view in a fixed
 * order from InitDiagnostics. First ReadXML downloads a gui file from the active central unit into
 * the work folder, inverts its bytes, parses it as XML and fills dTabel with devices and
 * interfaces. Then DrawMainLayout creates the split containers and side panels, and
 * DrawSearchInterfacesPanel builds the search controls and grid inside them, using the bus flags
 * that ReadXML stored in dTabel. When the file can't be fetched or parsed, the diagnostics view is
 * hidden through SetTechGuiInvisible.
 */
namespace be.cyladex.prosoft.forms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Net.NetworkInformation;
    using System.Windows.Forms;
    using System.IO;
    using System.Xml;
    using System.Diagnostics;
    using System.Text;

    using be.cyladex.nbtfile.classes;
    using be.cyladex.communication.Messages;

    using be.cyladex.prosoft.diagnostics;
    using TTAudioZone = be.cyladex.prosoft.diagnostics.TTAudioZone;
    using TTDimmer = be.cyladex.prosoft.diagnostics.TTDimmer;
    using TTCalculation = be.cyladex.prosoft.diagnostics.TTCalculation;
    using be.cyladex.prosoft.connections;
    using be.cyladex.nbtfile.doip;
    using System.Resources;
    using be.cyladex.dalitable.dalitable;
    using be.cyladex.nbtbase.usercontrols;
    using be.cyladex.nbtbase.classes;

    /// <summary>
    /// FormMain control
    /// </summary>
    public partial class FormMain : Form, INotifyPropertyChanged
    {
        /// <summary>
        /// Method executed when a programmemoryprogressreport is recieved
        /// </summary>
        /// <param name="message">The message that came through</param>
        private void mPort_InterfaceMemoryProgressReport(InterfaceMemoryProgressReportMessage message)
        {
            // The whole handler runs under a lock on the form instance, so any other code that
            // locks this form cannot interleave with the lookup and queuing below.
            lock (this)
            {
                // Getting the statusobject linked to the port and memory that was referenced in the message
                BusAdres adress = new BusAdres((int)message.CentralUnit, (int)message.BusNumber, message.AutoBusAdress);

                // The lookup key is rebuilt from the central unit, bus number and auto bus address
                // of the message; reports for an address with no status entry are dropped before
                // any UI work is queued.
                if (!mStatusList.ContainsKey(adress))
                    return;

                // A second BusAdres is built from the same three fields as adress, so it selects
                // the same entry that was just checked.
                InterfaceStatus status = mStatusList[new BusAdres((int)message.CentralUnit, (int)message.BusNumber, message.AutoBusAdress)];
                // Message reports that program has finished. It was not received with an {@link AckMessage}. It will
                // be received in any case and even if the ack has been lost.
                if (message.GetTdsNumber() == 12070 && (message.ProgramMemoryProgressStatus == 2 || message.ProgramMemoryProgressStatus == 3))
                {
                    // BeginInvoke posts the finish event to the UI thread and returns at once; the
                    // progress and memory updates below still run for the same message, so a
                    // finished report also updates the memory figures.
                    this.BeginInvoke(new Action(() =>
                    {
                        status.FireFinishEvent(adress);
                    }));
                }

                //try to receive % complete for programming
                try
                {
                    // A percentage is derived only for reports with this TDS number whose status
                    // is 1; any exception thrown while reading these fields is swallowed so the
                    // memory report below is still sent.
                    if (message.GetTdsNumber() == 12070 && message.ProgramMemoryProgressStatus == 1)
                    {
                        // With a total of zero no percentage is posted, so the status keeps its
                        // previous progress value instead of receiving a value from a division by
                        // zero.
                        if (message.TotalProgramMemoryBytesToSend > 0)
                        {
                            // The cast to float before dividing keeps the fraction; for example
                            // 3000 sent of 12000 gives 0.25 * 100 = 25, and 99.9 becomes 99 after
                            // the int cast below because the cast truncates.
                            float newPercentage = ((float)message.TotalProgramMemoryBytesSent / message.TotalProgramMemoryBytesToSend) * 100;

                            this.BeginInvoke(new Action(() =>
                            {
                                // newPercentage is a local of this call, so each queued lambda
                                // keeps the value computed for its own message even if later
                                // reports arrive first.
                                status.TotalUpgradeProgress = (int)newPercentage;
                            }));
                        }
                    }
                }
                catch (Exception) { }

                // The memory report is queued for every message that passed the address check,
                // whatever its TDS number or status.
                this.BeginInvoke(new Action(() =>
                {
                    status.DoUpdateMemoryReport(message.TotalProgramMemoryBytesToSend, message.TotalProgramMemoryBytesSent);
                }));
                // The log entry is written on the calling thread inside the lock, while the UI
                // updates above are only queued, so the log line can appear before the screen
                // shows the new values.
                WorkspaceContext.Current.WriteLog(new LogEntry(ClsGlb.ORIGIN_NBT, "diagnostics", GetType().Name,
                        "Bytes downloaded " + message.TotalProgramMemoryBytesSent + " of total " + message.TotalProgramMemoryBytesToSend,
                    EventLogEntryType.Information));
            }
        }

        /// <summary>
        /// Called when diagnostics data can't be loaded; when the technical GUI menu item is
        /// checked it goes through ChangeTechGuiVisible so the menu state and the panel stay in
        /// step, otherwise only pnlDiagnostics is hidden.
        /// </summary>
        private void SetTechGuiInvisible()
        {
            // enkel uitschakelen als TechnicalGUI menu nog niet verborgen is
            if (technicalGUIToolStripMenuItem.Checked)
                ChangeTechGuiVisible();
            else
                pnlDiagnostics.Visible = false;

            // DoEvents also runs any other queued window messages at this point, including
            // callbacks queued with BeginInvoke, so they can re-enter form code before this method
            // returns.
            Application.DoEvents(); // UI verversen (overhead door niet langer het open ook te checken elke keer via nbt_bus.updateuitgang)

        }

        #region diagnostics
        /// <summary>
        /// The order matters: dTabel must exist before ReadXML fills it, DrawMainLayout creates
        /// spcDiagnosticsV and the side panels that DrawSearchInterfacesPanel adds into, and the
        /// bus list reads the flags ReadXML stored. The drawing steps still run when ReadXML
        /// failed.
        /// </summary>
        private void InitDiagnostics()
        {
            int pixels = 96;
            int pixels2 = 96;
            using (Graphics g = this.CreateGraphics())
            {
                pixels = (int)g.DpiX;
                pixels2 = (int)g.DpiY;
            }

            // A fresh table is created on each init, so devices and interfaces loaded for an
            // earlier central unit are not kept.
            dTabel = new Tabel();

            // ReadXML may set dTabel to null when parsing fails; the following steps must cope
            // with that.
            ReadXML();
            DrawMainLayout();

            DrawSearchInterfacesPanel();

            DrawMonitorPanel();

            DrawMenuButtons();

            btnRelais.Checked = true;
            SetItems(1);

        }

        /// <summary>
        /// File TTGuiFile
        /// </summary>
        private void ReadXML()
        {
            // Declared outside the try so the stream can be closed after the catch below, whether
            // parsing succeeded or not.
            MemoryStream mMemoryStream = null;
            try
            {
                byte[] input = new byte[1];
                int inputLen;

                try
                {
                    // The old copy is deleted before downloading so that, if no new file is
                    // written, the read below fails instead of loading stale data.
                    if (File.Exists(((ProsoftWorkspaceContext)WorkspaceContext.Current).WorkFolderService.WorkFolderPath + "\\relais.gui"))  // delete any old gui files
                    {
                        File.Delete(((ProsoftWorkspaceContext)WorkspaceContext.Current).WorkFolderService.WorkFolderPath + "\\relais.gui");
                    }
                    // The connection is looked up by the active central unit's number. Any
                    // exception from getting it, downloading or reading the file lands in the
                    // catch below.
                    var connection = mConnector.GetConnectionForKey(ActiveCentrale.Nr);
                    connection.GetFile("/cyladex/httpdir/gui_files/relais.gui", ((ProsoftWorkspaceContext)WorkspaceContext.Current).WorkFolderService.WorkFolderPath + "\\relais.gui");
                    // Read file data
                    input = File.ReadAllBytes(((ProsoftWorkspaceContext)WorkspaceContext.Current).WorkFolderService.WorkFolderPath + "\\relais.gui");
                }
                catch (Exception ex)
                {
                    // if not found anywhere show message
                    TTMessageBox.Show("No Diagnostics information on central unit, please transmit the .nbt file to the central unit");
                    // Exception details are shown only when ClsGlb.AT_CYLADEX is set.
                    if (ClsGlb.AT_CYLADEX) MessageBox.Show(ex.Message + "\n\r" + ex.StackTrace);
                    // Returning here skips parsing and the final null check; dTabel stays the
                    // empty table from InitDiagnostics, so the second message box below is not
                    // shown as well.
                    SetTechGuiInvisible();
                    return;
                }
                mMemoryStream = new MemoryStream();
                //remove encryption
                inputLen = input.Length;
                // Each byte except the last three is inverted with XOR 0xff, for example 0x0F
                // becomes 0xF0. The last three bytes are neither inverted nor written to the
                // stream. A file shorter than three bytes gives a negative count to Write, which
                // throws and ends in the outer catch.
                for (int i = 0; i < inputLen - 3; i++)
                {
                    input[i] = (byte)(input[i] ^ 0xff);
                }
                // Write the decoded file
                mMemoryStream.Write(input, 0, inputLen - 3);
                // After Write the position is at the end of the stream, so it is rewound to let
                // the reader start at the first byte.
                mMemoryStream.Position = 0;
                XmlTextReader reader = new XmlTextReader(mMemoryStream);
                // With a null resolver the reader does not fetch external resources that the XML
                // may reference.
                reader.XmlResolver = null;

                XmlDocument mDocument = new XmlDocument();
                // The document also gets a null resolver, so loading does not resolve external
                // references either.
                mDocument.XmlResolver = null;
                mDocument.Load(reader);

                XmlNodeList nodeList;
                XmlNode node;
                XmlNamedNodeMap attributes;

                // Only the first HUIS element is used. If there is none, node is null, reading its
                // attributes throws, and the outer catch sets dTabel to null. Each of bus1 to bus4
                // must parse as a bool, or the whole load fails in the same way.
                nodeList = mDocument.GetElementsByTagName("HUIS");
                node = nodeList.Item(0);
                attributes = node.Attributes;
                // Initializing the bus info variables
                for (int i = 0; i < 4; i++)
                    dTabel.mBussen[i] = bool.Parse(attributes.GetNamedItem("bus" + (i + 1)).Value);
                // Read the pages
                nodeList = mDocument.GetElementsByTagName("PAGE");
                // Each PAGE element is handled on its own: its naam attribute decides how its ITEM
                // elements are parsed, while its INTERFACE elements are read whatever the name.
                for (int j = 0; j < nodeList.Count; j++)
                {
                    attributes = nodeList[j].Attributes;
                    string devType = attributes.GetNamedItem("naam").Value;
                    // GetElementsByTagName on an element returns matching descendants at any
                    // depth, not only direct children.
                    XmlNodeList itemList = ((XmlElement)nodeList[j]).GetElementsByTagName("ITEM");
                    for (int i = 0; i < itemList.Count; i++)
                    {
                        XmlNamedNodeMap attr = itemList[i].Attributes;
                        // The try is per item: a missing attribute (null reference) or an
                        // unparsable number skips only that item, and the rest of the page still
                        // loads.
                        try
                        {
                            switch (devType)
                            {
                                // These six page names share one parsing path; the item's fnc
                                // value, not the page name, picks the device class.
                                case "relais":
                                case "inputs":
                                case "motors":
                                case "dimmers":
                                case "functions":
                                case "audio zones":
                                    {
                                        byte cen = byte.Parse(attr.GetNamedItem("cen").Value);
                                        int fcn = int.Parse(attr.GetNamedItem("fnc").Value);
                                        int opt = int.Parse(attr.GetNamedItem("opt").Value);
                                        short lid = short.Parse(attr.GetNamedItem("ld").Value);
                                        string name = attr.GetNamedItem("name").Value;
                                        TTDiagDevice device = null;

                                        switch (fcn)
                                        {
                                            case (int)Instructions.AUDIOZONE:
                                                // The array always has eight slots for src1 to src8.
                                                // A missing attribute makes .Value throw on null,
                                                // which is caught so that slot stays null.
                                                string[] src = new string[8];
                                                for (int j1 = 1; j1 <= 8; j1++)
                                                {
                                                    try
                                                    {
                                                        string source = attr.GetNamedItem("src" + j1).Value;
                                                        src[j1 - 1] = source;
                                                    }
                                                    catch (Exception)
                                                    {
                                                        src[j1 - 1] = null;
                                                    }
                                                }
                                                device = new TTAudioZone(name, cen, lid, src, device_Click);
                                                break;
                                            case (int)Instructions.DIMMER_WITH_MEMORY:
                                                device = new TTDimmer(name, cen, lid, device_Click);
                                                // Only the first DIMMER element under the item is
                                                // read; the key of the pair returned by
                                                // ReadNbtDimmer is not used.
                                                XmlNodeList dimmerList = ((XmlElement)itemList[i]).GetElementsByTagName("DIMMER");
                                                if (dimmerList.Count > 0)
                                                {
                                                    KeyValuePair<int, DaliDimmer> dali = new DaliTable(0, 0).ReadNbtDimmer(dimmerList[0]);
                                                    ((TTDimmer)device).DaliDimmer = dali.Value;
                                                }
                                                break;
                                            case (int)Instructions.DIGITAL_INPUT:
                                                device = new TTDigInput(name, cen, lid, device_Click);
                                                break;
                                            case (int)Instructions.RUNNER:
                                            case (int)Instructions.RUNNER_WITH_TIMER:
                                                // These defaults apply when the attribute is absent.
                                                // An attribute that is present but not a valid bool
                                                // throws and drops the whole item.
                                                bool hasSunProtection = false;
                                                bool hasWindProtection = false;
                                                bool autoAdjustRunTime = true;

                                                // Values in this node are not stored in older nbt files. Apply old nbt file default value
                                                var hasSunProtectionNode = attr.GetNamedItem("hasSunProtection");
                                                if (hasSunProtectionNode != null)
                                                    hasSunProtection = bool.Parse(hasSunProtectionNode.Value);

                                                var hasWindProtectionNode = attr.GetNamedItem("hasWindProtection");
                                                if (hasWindProtectionNode != null)
                                                    hasWindProtection = bool.Parse(hasWindProtectionNode.Value);

                                                var autoAdjustRunTimeNode = attr.GetNamedItem("autoAdjustRunTime");
                                                if (autoAdjustRunTimeNode != null)
                                                    autoAdjustRunTime = bool.Parse(autoAdjustRunTimeNode.Value);

                                                // fcn is passed on as a byte so the motor knows
                                                // whether it came from RUNNER or RUNNER_WITH_TIMER.
                                                device = new TTMotor(name, cen, lid, (byte)fcn, opt, hasSunProtection, hasWindProtection, autoAdjustRunTime, device_Click);
                                                break;
                                            case (int)Instructions.ANALOG_INPUT_WITH_MIN_MAX:
                                                device = new TTAnaInput(name, cen, lid, opt, device_Click);
                                                break;
                                            case (int)Instructions.PANNER:
                                                device = new TTCeilingFan(name, cen, lid, device_Click);
                                                break;
                                            case (int)Instructions.CALCULATION:
                                                device = new TTCalculation(name, cen, lid, device_Click);
                                                break;
                                            case (int)Instructions.TUNABLE_WHITE_FUNCTION:
                                            case (int)Instructions.TUNABLE_WHITE_GROUP_SYNCED:
                                                // fcn is passed on so the device can tell the plain
                                                // function from the group-synced variant.
                                                device = new TTTunableWhiteFunction(name, cen, (byte)fcn, lid, device_Click);
                                                break;
                                            case (int)Instructions.DAYLIGHT_CURVE_FUNCTION:
                                                device = new TTDayLightCurveFunction(name, cen, lid, device_Click);
                                                break;
                                            case (int)Instructions.CLC_FUNCTION:
                                                device = new TTCLCFunctionDiag(name, cen, lid, device_Click);
                                                break;
                                            case (int)Instructions.RGB_FUNCTION:
                                            case (int)Instructions.RGB_GROUP_SYNCED:
                                                // As with tunable white, fcn tells the plain RGB
                                                // function from the group-synced variant.
                                                device = new TTRgbFunction(name, cen, (byte)fcn, lid, device_Click);
                                                break;

                                            default:
                                                // Any fnc value not listed above becomes an on/off
                                                // device that keeps the raw fnc.
                                                device = new TTOnOffDevice(name, cen, fcn, lid, device_Click);
                                                break;
                                        }

                                        // Every branch of the switch assigns device, so a non-null
                                        // device is added for each item that parsed.
                                        dTabel.AddDevice(device);
                                    }

                                    break;
                                // Sensor items share the base attributes; opt decides which extra
                                // attributes are required.
                                case "sensors":
                                    {
                                        byte cen = byte.Parse(attr.GetNamedItem("cen").Value);
                                        int fcn = int.Parse(attr.GetNamedItem("fnc").Value);
                                        int opt = int.Parse(attr.GetNamedItem("opt").Value);
                                        short lid = short.Parse(attr.GetNamedItem("ld").Value);
                                        string name = attr.GetNamedItem("name").Value;
                                        TTAnaInput device = null;
                                        // Temperature and lux sensors also need min, max, sign,
                                        // dec and unit; if any is missing or invalid the item is
                                        // skipped.
                                        if (opt == (int)InfoMode.ANALOG_TEMP_CELSIUS || opt == (int)InfoMode.ANALOG_TEMP_FAHRENHEIT || opt == (int)InfoMode.ANALOG_LUX)
                                        {
                                            float min = float.Parse(attr.GetNamedItem("min").Value);
                                            float max = float.Parse(attr.GetNamedItem("max").Value);
                                            int sign = int.Parse(attr.GetNamedItem("sign").Value);
                                            int dec = int.Parse(attr.GetNamedItem("dec").Value);
                                            string unit = attr.GetNamedItem("unit").Value;
                                            device = new TTAnaInput(name, cen, lid, opt, sign, dec, min, max, unit, device_Click);
                                        }
                                        else
                                            if (opt == (int)InfoMode.DIGITAL_PULS_COUNTER || opt == (int)InfoMode.DIGITAL_TIMING)
                                        {
                                            int pulsPerUnit = int.Parse(attr.GetNamedItem("pulsperunit").Value);
                                            string unit = attr.GetNamedItem("unit").Value;
                                            string rt_unit = attr.GetNamedItem("rtunit").Value;
                                            int dec = int.Parse(attr.GetNamedItem("dec").Value);
                                            bool showRealTime = bool.Parse(attr.GetNamedItem("showRealTime").Value);
                                            int rt_unit_per_unit = int.Parse(attr.GetNamedItem("rtunitsperunit").Value);
                                            int timebase = int.Parse(attr.GetNamedItem("timebase").Value);
                                            device = new TTAnaInput(name, cen, lid, opt, pulsPerUnit, unit, rt_unit, dec, showRealTime, rt_unit_per_unit, timebase, device_Click);
                                        }
                                        else
                                            device = new TTAnaInput(name, cen, lid, opt, device_Click);

                                        dTabel.AddDevice(device);
                                    }
                                    break;
                                // Pages with other names add no devices, but their INTERFACE
                                // elements are still read below.
                                default:
                                    break;

                            }
                        }
                        catch (Exception) { } // ignore
                    }

                    // Each interface needs all six attributes to parse; a failing one is written
                    // to the debug output and skipped.
                    XmlNodeList interfaceList = ((XmlElement)nodeList[j]).GetElementsByTagName("INTERFACE");
                    for (int i = 0; i < interfaceList.Count; i++)
                    {
                        XmlNamedNodeMap attr = interfaceList[i].Attributes;
                        try
                        {
                            TTInterface inter = null;
                            int cent = int.Parse(attr.GetNamedItem("centrale").Value);
                            int bus = int.Parse(attr.GetNamedItem("bus").Value);
                            int adre = int.Parse(attr.GetNamedItem("adres").Value);
                            int prod = int.Parse(attr.GetNamedItem("tds").Value);
                            int idx = int.Parse(attr.GetNamedItem("index").Value);
                            string name = attr.GetNamedItem("name").Value;
                            inter = new TTInterface(cent, bus, adre, prod, idx, name);
                            dTabel.AddInterface(inter);
                        }
                        catch (Exception ex) { Debug.WriteLine(ex.Message); } // ignore
                    }
                }



                // The reader is closed only when parsing got this far; the memory stream is closed
                // below on both paths.
                reader.Close();
            }
            catch (Exception)
            {
                // Any exception outside the per-item catches discards the whole table, including
                // devices and interfaces already added.
                dTabel = null;
            }
            if (mMemoryStream != null)
                mMemoryStream.Close();

            // dTabel is null only after a parse failure; a failed download returned earlier and
            // showed its own message.
            if (dTabel == null)
            {

                MessageBox.Show(RsmText.GetString("msbText27"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                SetTechGuiInvisible();
            }
        }

        /// <summary>
        /// Clears pnlDiagnostics and builds a horizontal split whose top panel is collapsed, so
        /// only its lower panel shows, holding a vertical split. pnlLeft, pnlRight and pnlTopTop
        /// are created here but added to pnlInterfaces in DrawSearchInterfacesPanel, so that method
        /// must run after this one.
        /// </summary>
        private void DrawMainLayout()
        {
            pnlDiagnostics.Controls.Clear();
            spcDiagnosticsH = new SplitContainer();
            spcDiagnosticsH.Orientation = Orientation.Horizontal;
            spcDiagnosticsH.Panel1Collapsed = true;
            spcDiagnosticsH.Dock = DockStyle.Fill;
            pnlDiagnostics.Controls.Add(spcDiagnosticsH);
            spcDiagnosticsV = new SplitContainer();
            spcDiagnosticsV.Visible = false; // temp
            spcDiagnosticsV.Orientation = Orientation.Vertical;
            spcDiagnosticsV.Dock = DockStyle.Fill;
            spcDiagnosticsH.Panel2.Controls.Add(spcDiagnosticsV);
            // With FixedPanel.Panel1 and IsSplitterFixed the left panel keeps its width when the
            // form resizes and can't be dragged by the user.
            spcDiagnosticsV.Panel1MinSize = 140;
            spcDiagnosticsV.Panel2MinSize = 1;
            spcDiagnosticsV.FixedPanel = FixedPanel.Panel1;
            spcDiagnosticsV.IsSplitterFixed = true;
            spcDiagnosticsV.Panel1.VerticalScroll.Enabled = true;
            spcDiagnosticsV.Panel1.HorizontalScroll.Enabled = false;
            spcDiagnosticsV.Panel1.AutoScroll = true;
            spcDiagnosticsV.Panel2.AutoScroll = false;
            spcDiagnosticsV.Visible = true;// last
            spcDiagnosticsV.Panel2.BackColor = SystemColors.ControlDark;
            spcDiagnosticsV.Panel1.BackColor = SystemColors.Control;


            pnlLeft = new Panel();
            pnlLeft.BackColor = SystemColors.Control;
            pnlLeft.Dock = DockStyle.Left;
            pnlLeft.MinimumSize = new Size(10, 10);
            pnlLeft.Width = 10;

            pnlRight = new Panel();
            pnlRight.Dock = DockStyle.Right;
            pnlRight.BackColor = SystemColors.Control;
            pnlRight.MinimumSize = new Size(10, 10);
            pnlRight.Width = 10;

            pnlTopTop = new Panel();
            pnlTopTop.Dock = DockStyle.Top;
            pnlTopTop.BackColor = SystemColors.Control;
            pnlTopTop.MinimumSize = new Size(10, 10);
            pnlTopTop.Height = 10;


            // The distance equals Panel1MinSize, so the left panel starts at its minimum width of
            // 140 pixels.
            spcDiagnosticsV.SplitterDistance = 140;

            // pnlItems fills the right panel; pnlInterfaces is later added to the same panel
            // hidden, so the two views share that space and are switched by their visibility.
            pnlItems = new ItemPanel();
            pnlItems.Dock = DockStyle.Fill;
            spcDiagnosticsV.Panel2.Controls.Add(pnlItems);

            pnlItems.AutoScroll = true;
            pnlItems.Refresh();
        }

        /// <summary>
        /// Builds the interface search view hidden inside the right panel: a group box with bus and
        /// input/output filters plus search and stop buttons, above an eight-column read-only grid,
        /// with the side panels from DrawMainLayout as margins.
        /// </summary>
        private void DrawSearchInterfacesPanel()
        {
            pnlInterfaces = new Panel();
            pnlInterfaces.BackColor = SystemColors.Control;
            pnlInterfaces.Dock = DockStyle.Fill;
            spcDiagnosticsV.Panel2.Controls.Add(pnlInterfaces);
            pnlInterfaces.AutoScroll = true;
            pnlInterfaces.Visible = false;
            grbSearch = new GroupBox();
            grbSearch.Text = RsmText.GetString("Search_criteria");

            grbSearch.Dock = DockStyle.Top;
            grbSearch.BackColor = SystemColors.Control;

            lblBussen = new Label();
            lblBussen.Text = RsmText.GetString("AUTOBUS") + ":";
            lblBussen.Location = new Point(5, 15);
            grbSearch.Controls.Add(lblBussen);

            cmbBussen = new ComboBox();
            cmbBussen.Width = 200;
            cmbBussen.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbBussen.Location = new Point(210, 12);
            // The summary text lists each enabled bus number followed by a comma and always ends
            // with 5; with buses 1 and 3 enabled it lists 1 and 3 and then 5.
            int busCount = 0;
            string buses = RsmText.GetString("AUTOBUS") + ": ";
            if (dTabel != null)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (dTabel.mBussen[i])
                    {
                        busCount++;
                        buses += (i + 1) + ", ";
                    }
                }
                buses += " 5";
            }
            // busCount is zero both when dTabel is null and when all four bus flags are false;
            // then only the DOIP entry with value 5 is offered.
            if (busCount == 0)
            {
                buses = RsmText.GetString("AUTOBUS") + ": 5";
                pnlInterfaces.Enabled = true;
                cmbBussen.Items.Add(new CmbObject(5, RsmText.GetString("AUTOBUS") + " DOIP"));
            }
            else
            {
                buses.Trim();
                buses.Trim(',');

                pnlInterfaces.Enabled = true;
                // Index 0 holds the summary with value 0, followed by one entry per enabled bus
                // with values 1 to 4 and the DOIP entry with 5. SelectedIndex 0 therefore picks
                // the summary, or DOIP when no bus is enabled.
                cmbBussen.Items.Add(new CmbObject(0, buses));
                for (int i = 0; i < 4; i++)
                {
                    // dTabel is not null here, because busCount can only be above zero after it
                    // was read.
                    if (dTabel.mBussen[i])
                    {
                        cmbBussen.Items.Add(new CmbObject(i + 1, RsmText.GetString("AUTOBUS") + " " + (i + 1)));
                    }
                }
                cmbBussen.Items.Add(new CmbObject(5, RsmText.GetString("AUTOBUS") + " DOIP"));
            }
            cmbBussen.SelectedIndex = 0;

            grbSearch.Controls.Add(cmbBussen);

            lblInOuts = new Label();
            lblInOuts.Text = RsmText.GetString("In_OUT");
            lblInOuts.Location = new Point(5, 42);
            grbSearch.Controls.Add(lblInOuts);

            cmbInOuts = new ComboBox();
            cmbInOuts.Width = 200;
            cmbInOuts.Location = new Point(210, 39);
            cmbInOuts.DropDownStyle = ComboBoxStyle.DropDownList;
            // The entries are added in the order Both, Input, Output, and index 0 is selected
            // below as the default.
            cmbInOuts.Items.Add(RsmText.GetString("Both"));
            cmbInOuts.Items.Add(RsmText.GetString("Input_Interfaces"));
            cmbInOuts.Items.Add(RsmText.GetString("Output_Interfaces"));
            cmbInOuts.SelectedIndex = 0;

            grbSearch.Controls.Add(cmbInOuts);

            // The two radio buttons share the group box, so checking one unchecks the other. Stop
            // starts checked, and only the search button has a CheckedChanged handler, which fires
            // both when it becomes checked and when Stop unchecks it.
            btnSearchInterfaces = new RadioButton();
            btnSearchInterfaces.Checked = false;
            btnSearchInterfaces.Appearance = Appearance.Button;
            btnSearchInterfaces.Text = RsmText.GetString("Search_Interfaces");
            btnSearchInterfaces.Location = new Point(5, 66);
            btnSearchInterfaces.TextAlign = ContentAlignment.MiddleCenter;
            btnSearchInterfaces.Size = new Size(200, 25);
            btnSearchInterfaces.CheckedChanged += btnSearchInterfaces_CheckChanged;

            grbSearch.Controls.Add(btnSearchInterfaces);

            // The group box height was never set, so the minimum height is its default height at
            // this point.
            grbSearch.MinimumSize = new Size(10, grbSearch.Height);

            btnStopSearch = new RadioButton();
            btnStopSearch.Checked = true;
            btnStopSearch.Appearance = Appearance.Button;
            btnStopSearch.Text = RsmText.GetString("Stop_Search");
            btnStopSearch.TextAlign = ContentAlignment.MiddleCenter;
            btnStopSearch.Location = new Point(210, 66);
            btnStopSearch.Size = new Size(200, 25);

            grbSearch.Controls.Add(btnStopSearch);


            lblDiagnostics = new Label();
            lblDiagnostics.Font = new Font(lblDiagnostics.Font, FontStyle.Bold);
            lblDiagnostics.Dock = DockStyle.Top;
            lblDiagnostics.Text = " ";
            lblDiagnostics.MinimumSize = new Size(10, lblDiagnostics.Height);

            pnlCenter = new Panel();
            pnlCenter.Dock = DockStyle.Fill;
            pnlTop = new Panel();
            pnlTop.Dock = DockStyle.Top;
            pnlTop.MinimumSize = new Size(10, 10);
            pnlTop.Height = 10;


            pnlBottom = new Panel();
            pnlBottom.Dock = DockStyle.Bottom;
            pnlBottom.MinimumSize = new Size(10, 10);
            pnlBottom.Height = 10;
            pnlBottom.BackColor = SystemColors.Control;

            dtgDiagnostics = new DataGridView();
            dtgDiagnostics.Dock = DockStyle.Fill;
            // The grid has eight fixed columns, indexed 0 to 7. Column 1 uses Fill so it takes the
            // width left over after the other columns; columns 6 and 7 keep fixed widths of 100
            // and 80 pixels.
            dtgDiagnostics.ColumnCount = 8;
            dtgDiagnostics.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;

            dtgDiagnostics.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
            dtgDiagnostics.Columns[0].HeaderText = RsmText.GetString("DIAGNOSTICS_AUTOBUS_ADDRESS");
            dtgDiagnostics.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

            dtgDiagnostics.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
            dtgDiagnostics.Columns[1].HeaderText = RsmText.GetString("DIAGNOSTICS_NAME");
            dtgDiagnostics.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dtgDiagnostics.Columns[1].FillWeight = 100;


            dtgDiagnostics.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;
            dtgDiagnostics.Columns[2].HeaderText = RsmText.GetString("DIAGNOSTICS_STATUS");
            dtgDiagnostics.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;



            dtgDiagnostics.Columns[3].SortMode = DataGridViewColumnSortMode.NotSortable;
            dtgDiagnostics.Columns[3].HeaderText = RsmText.GetString("DIAGNOSTICS_INFO");
            dtgDiagnostics.Columns[3].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dtgDiagnostics.Columns[3].FillWeight = 75;

            dtgDiagnostics.Columns[4].SortMode = DataGridViewColumnSortMode.NotSortable;
            dtgDiagnostics.Columns[4].HeaderText = RsmText.GetString("DIAGNOSTICS_VERSION");
            dtgDiagnostics.Columns[4].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;


            dtgDiagnostics.Columns[5].SortMode = DataGridViewColumnSortMode.NotSortable;
            dtgDiagnostics.Columns[5].HeaderText = RsmText.GetString("DIAGNOSTICS_AUTOBUS_VOLTAGE");
            dtgDiagnostics.Columns[5].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;


            dtgDiagnostics.Columns[6].SortMode = DataGridViewColumnSortMode.NotSortable;
            dtgDiagnostics.Columns[6].HeaderText = RsmText.GetString("DIAGNOSTICS_DETAILS");
            dtgDiagnostics.Columns[6].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dtgDiagnostics.Columns[6].Width = 100;
            dtgDiagnostics.Columns[6].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;


            dtgDiagnostics.Columns[7].SortMode = DataGridViewColumnSortMode.NotSortable;
            dtgDiagnostics.Columns[7].HeaderText = RsmText.GetString("DIAGNOSTICS_MEMORY");
            dtgDiagnostics.Columns[7].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dtgDiagnostics.Columns[7].Width = 80;
            dtgDiagnostics.Columns[7].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;


            dtgDiagnostics.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dtgDiagnostics.ColumnHeadersVisible = true;
            dtgDiagnostics.RowHeadersVisible = false;
            dtgDiagnostics.AllowUserToAddRows = false;
            dtgDiagnostics.AllowUserToDeleteRows = false;
            dtgDiagnostics.AllowUserToResizeColumns = true;
            dtgDiagnostics.AllowUserToResizeRows = false;
            dtgDiagnostics.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dtgDiagnostics.MultiSelect = false;
            dtgDiagnostics.Name = "dtgDiagnostics";
            dtgDiagnostics.ReadOnly = true;
            dtgDiagnostics.CellClick += new DataGridViewCellEventHandler(dtgDiagnostics_CellClick);
            dtgDiagnostics.RowTemplate.Height = 18; // Mono draws no cell text in a row lower than 18 px at this font
            dtgDiagnostics.RowTemplate.ReadOnly = true;
            dtgDiagnostics.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // WinForms docks the last added control first. Here that docks pnlBottom and pnlTop at
            // the edges, then the label below pnlTop, and the grid fills the rest.
            pnlCenter.Controls.Add(dtgDiagnostics);
            pnlCenter.Controls.Add(lblDiagnostics);
            pnlCenter.Controls.Add(pnlTop);
            pnlCenter.Controls.Add(pnlBottom);
            // In the same way pnlTopTop docks first across the top, then the right and left
            // margins, then the group box under pnlTopTop between them, and pnlCenter fills what
            // remains.
            pnlInterfaces.Controls.Add(pnlCenter);
            pnlInterfaces.Controls.Add(grbSearch);
            pnlInterfaces.Controls.Add(pnlLeft);
            pnlInterfaces.Controls.Add(pnlRight);
            pnlInterfaces.Controls.Add(pnlTopTop);
        }
        #endregion
    }



}
