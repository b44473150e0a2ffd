/*
 * Runs a factory reset of a central unit from a dialog in two phases, each shown as icon rows in
 * one grouped list view. The start click first asks the central unit connection for a connection
 * check, whose progress strings tick seven check rows; a non-zero result offers the manual reset
 * instructions and closes the form. Otherwise the list is rebuilt with six reset rows and two
 * progress bars, and the reset is started with a local IPv4 address. Status lines the unit sends
 * by UDP to port 6666 on that address then tick rows and move the bars. _connectionItems holds
 * whichever rows are current, and two boolean flags choose which bar receives counter lines.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using be.cyladex.nbtbase.Extensions;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.prosoft.connections;

namespace be.cyladex.nbtbase.forms
{
    public class FormComFactoryReset : Form
    {
        private readonly CentraleConnection _centralUnitService;
        private ProgressBar progressBarBootImg;
        private ProgressBar progressBarRootfs;
        private ListView lsvResult;
        private Button btnStart;
        private ImageList imageList1;
        private Panel pnlWarning;
        private PictureBox pcbWarning;
        private Label lblWarning;
        private Label lblFactoryResetInfo;
        /// <summary>
        /// Mirrors the rows currently in lsvResult in insertion order; the connection check handler
        /// addresses rows by position, while the reset code looks them up by their integer Tag.
        /// </summary>
        private readonly List<ListViewItem> _connectionItems = new List<ListViewItem>();

        /// <summary>
        /// At most one of these two flags is set while a partition is processed, choosing which bar
        /// a 'current/total' line updates; both are cleared when the start click finishes.
        /// </summary>
        private bool bootImgProgress = false;
        private bool rootfsProgress = false;

        private System.ComponentModel.IContainer components = null;

        public FormComFactoryReset(CentraleConnection centralUnitService)
        {
            InitializeComponent();
            _centralUnitService = centralUnitService;
            // Details view shows item text only through columns, so one column is needed; its
            // header is hidden by the designer's HeaderStyle.None and it spans the list width less
            // 25 pixels.
            lsvResult.Columns.Add("totaaloverbodigekolomdietochnodigisomdegroupstegebruiken");
            lsvResult.Columns[0].Width = lsvResult.Width - 25;
            lsvResult.Items.Clear();
            lsvResult.SmallImageList = imageList1;
            // The list stays hidden behind the warning panel until the user presses start.
            lsvResult.Visible = false;
            this.Text += " do not interrupt this process";
            try
            {
                _connectionItems.Clear();
                lsvResult.Items.Clear();
                lsvResult.Groups.Clear();


                // The seven check rows are added in a fixed order that must match indices 0 to 6
                // used by HandleConnectionCheckerOutput; ImageIndex -1 shows no icon until a
                // result arrives.
                var connectionGroup = new ListViewGroup("Connection check");
                lsvResult.Groups.Add(connectionGroup);

                var hasNetworkConnection = new ListViewItem("Has network connection", connectionGroup);
                hasNetworkConnection.ImageIndex = -1;
                hasNetworkConnection.Tag = 0x1;
                lsvResult.Items.Add(hasNetworkConnection);
                _connectionItems.Add(hasNetworkConnection);

                var canPingInternet = new ListViewItem("Can ping internet", connectionGroup);
                canPingInternet.ImageIndex = -1;
                canPingInternet.Tag = 2;
                lsvResult.Items.Add(canPingInternet);
                _connectionItems.Add(canPingInternet);

                var canReachInternet = new ListViewItem("Can reach internet", connectionGroup);
                canReachInternet.ImageIndex = -1;
                canReachInternet.Tag = 4;
                lsvResult.Items.Add(canReachInternet);
                _connectionItems.Add(canReachInternet);

                var canResolveDomainNames = new ListViewItem("Can resolve domain names", connectionGroup);
                canResolveDomainNames.ImageIndex = -1;
                canResolveDomainNames.Tag = 8;
                lsvResult.Items.Add(canResolveDomainNames);
                _connectionItems.Add(canResolveDomainNames);

                var canPingImageServer = new ListViewItem("Can ping image server", connectionGroup);
                canPingImageServer.ImageIndex = -1;
                canPingImageServer.Tag = 16;
                lsvResult.Items.Add(canPingImageServer);
                _connectionItems.Add(canPingImageServer);

                var canReachImageServer = new ListViewItem("Can reach image server", connectionGroup);
                canReachImageServer.ImageIndex = -1;
                canReachImageServer.Tag = 32;
                lsvResult.Items.Add(canReachImageServer);
                _connectionItems.Add(canReachImageServer);

                var canRetrieveImageFromServer = new ListViewItem("Can retrieve image from image server", connectionGroup);
                canRetrieveImageFromServer.ImageIndex = -1;
                canRetrieveImageFromServer.Tag = 64;
                lsvResult.Items.Add(canRetrieveImageFromServer);
                _connectionItems.Add(canRetrieveImageFromServer);
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// The finally block runs on every path, including the successful return, so the button is
        /// re-enabled whether it now reads Close or still starts a new attempt, and the partition
        /// flags are cleared.
        /// </summary>
        private async void btnStart_Click(object sender, EventArgs e)
        {
            try
            {
                pnlWarning.Visible = false;
                btnStart.Enabled = false;
                lsvResult.Visible = true;

                // The Progress<string> is created on the UI thread, so each reported string is
                // handled there and may touch the rows directly; a non-zero result means a check
                // failed and no automatic reset is tried.
                var connectionCheck = await _centralUnitService.GetConnectionCheckingResultAsync(new Progress<string>(HandleConnectionCheckerOutput));

                if (connectionCheck != 0)
                {
                    ShowMessageBoxManualReset();
                    Close();

                    return;
                }
                // Rebuilds the list with the reset rows, so from here _connectionItems holds Tags
                // 1 to 6.
                await ResetWithoutPassthrough();

                // Tag 6 is the 'Factory reset finished' row, ticked only when the unit reports
                // success. If it still has no icon the reset ended early, for example no IPv4
                // address with a gateway or no UDP line within the timeouts, so every unticked row
                // gets a cross and the manual reset dialog is offered.
                ListViewItem lookupForDownloadItem =
                    _connectionItems.Where(x => (int)x.Tag == 6).FirstOrDefault();

                if (lookupForDownloadItem != null && lookupForDownloadItem.ImageIndex == -1)
                {
                    foreach (ListViewItem item in _connectionItems)
                    {
                        if (item.ImageIndex == -1)
                            item.ImageIndex = 2;
                    }
                    ShowMessageBoxManualReset();
                }

                // Close button
                btnStart.Text = "Close";
                // Swapping the handler makes a later click close the form instead of starting the
                // reset again.
                btnStart.Click -= btnStart_Click;
                btnStart.Click += (o, args) => { Close(); };
                return;
            }
            catch (SocketException)
            {
                // Raised for example when the UDP port cannot be bound on the chosen address.
                MessageBox.Show(this,"Unable to follow or start factory reset, please check manual");
            }
            catch (Exception ex)
            {
                // Any other failure, including one thrown while parsing a status line, is shown by
                // its message.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                btnStart.Enabled = true;
                bootImgProgress = false;
                rootfsProgress = false;
            }
        }

        /// <summary>
        /// Offers the manual reset instructions in a Yes/No box and opens them in the default
        /// handler when the user answers Yes.
        /// </summary>
        private void ShowMessageBoxManualReset()
        {
            var result = TTMessageBox.Show(this,
                @"Unable to perform factory reset. Reset manually following the steps in the link below." + '\n' +
                @"https://support.vendor.example/Factory+reset+TDS10309+DOMUS+or+TDS10300+PALAS" + '\n' +
                @"Do you want to go there now?", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            if (result == DialogResult.Yes)
            {
                System.Diagnostics.Process.Start(@"https://support.vendor.example/Factory+reset+TDS10309+DOMUS+or+TDS10300+PALAS");
            }
        }

        /// <summary>
        /// Handles one connection check string of the form PREFIX=value; the first character after
        /// '=' decides the icon, 'Y' giving a checkmark and anything else a cross. For example
        /// 'INET_PING=Y' ticks row 1, while a string with an unknown prefix changes nothing.
        /// </summary>
        private void HandleConnectionCheckerOutput(string s)
        {
            try
            {
                // A string without '=' or with nothing after it throws here; the catch only writes
                // it to the console, so that row keeps its current icon.
                var value = s.Split('=')[1][0];

                if (s.StartsWith("INET_ADDR"))
                {
                    if (value =='Y')
                        _connectionItems[0].ImageIndex = 1; //checkmark
                    else
                        _connectionItems[0].ImageIndex = 2; //cross
                }
                else if (s.StartsWith("INET_PING"))
                {
                    if (value == 'Y')
                        _connectionItems[1].ImageIndex = 1; //checkmark
                    else
                        _connectionItems[1].ImageIndex = 2; //cross
                }
                else if (s.StartsWith("INET_CONN"))
                {
                    if (value == 'Y')
                        _connectionItems[2].ImageIndex = 1; //checkmark
                    else
                        _connectionItems[2].ImageIndex = 2; //cross
                }
                else if (s.StartsWith("INET_NAME"))
                {
                    if (value == 'Y')
                        _connectionItems[3].ImageIndex = 1; //checkmark
                    else
                        _connectionItems[3].ImageIndex = 2; //cross
                }
                else if (s.StartsWith("SERV_PING"))
                {
                    if (value == 'Y')
                        _connectionItems[4].ImageIndex = 1; //checkmark
                    else
                        _connectionItems[4].ImageIndex = 2; //cross
                }
                else if (s.StartsWith("TFTP_CONN"))
                {
                    if (value == 'Y')
                        _connectionItems[5].ImageIndex = 1; //checkmark
                    else
                        _connectionItems[5].ImageIndex = 2; //cross
                }
                else if (s.StartsWith("TFTP_FILE"))
                {
                    if (value == 'Y')
                        _connectionItems[6].ImageIndex = 1; //checkmark
                    else
                        _connectionItems[6].ImageIndex = 2; //cross
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Replaces the check rows with six reset rows and two bars, picks a local IPv4 address,
        /// tells the unit to start and reboots it, then listens for UDP status lines on that
        /// address until the success line or a timeout.
        /// </summary>
        private async Task ResetWithoutPassthrough()
        {

            // Clearing both the list and its mirror keeps positions and Tags consistent for
            // processLine.
            _connectionItems.Clear();
            lsvResult.Items.Clear();
            lsvResult.Groups.Clear();

            var factoryResetGroup = new ListViewGroup("Factory reset");
            lsvResult.Groups.Add(factoryResetGroup);

            var startFactoryReset = new ListViewItem("Starting factory reset", factoryResetGroup);
            startFactoryReset.ImageIndex = -1;
            startFactoryReset.Tag = 0x1;
            lsvResult.Items.Add(startFactoryReset);
            _connectionItems.Add(startFactoryReset);

            var downloadingImage = new ListViewItem("Downloading update file", factoryResetGroup);
            downloadingImage.ImageIndex = -1;
            downloadingImage.Tag = 2;
            lsvResult.Items.Add(downloadingImage);
            _connectionItems.Add(downloadingImage);

            var processingBootImage = new ListViewItem("Processing update 'bootimg-partition'", factoryResetGroup);
            processingBootImage.ImageIndex = -1;
            processingBootImage.Tag = 3;
            lsvResult.Items.Add(processingBootImage);
            _connectionItems.Add(processingBootImage);

            var processingRootfs = new ListViewItem("Processing update 'rootfs'", factoryResetGroup);
            processingRootfs.ImageIndex = -1;
            processingRootfs.Tag = 4;
            lsvResult.Items.Add(processingRootfs);
            _connectionItems.Add(processingRootfs);

            var processingBackup = new ListViewItem("Processing update 'backup'", factoryResetGroup);
            processingBackup.ImageIndex = -1;
            processingBackup.Tag = 5;
            lsvResult.Items.Add(processingBackup);
            _connectionItems.Add(processingBackup);

            var restartingBackup = new ListViewItem("Factory reset finished, central unit restarting.", factoryResetGroup);
            restartingBackup.ImageIndex = -1;
            restartingBackup.Tag = 6;
            lsvResult.Items.Add(restartingBackup);
            _connectionItems.Add(restartingBackup);

            #region progressbars

            progressBarBootImg = new ProgressBar();
            progressBarBootImg.Minimum = 0;
            progressBarBootImg.Maximum = 100;
            progressBarBootImg.Parent = lsvResult;
            // Puts the bar 15 pixels past the row's Position.X plus its item bounds' right edge,
            // and centres the 25-pixel bar on the row: with a row 17 pixels high, (17 - 25) / 2 =
            // -4, so the bar starts 4 pixels above the row.
            progressBarBootImg.SetBounds(processingBootImage.Position.X + processingBootImage.GetBounds(ItemBoundsPortion.ItemOnly).Right + 15, processingBootImage.Position.Y + (processingBootImage.GetBounds(ItemBoundsPortion.ItemOnly).Height - 25) / 2, 100, 25);
            lsvResult.Controls.Add(progressBarBootImg);

            progressBarRootfs = new ProgressBar();
            progressBarRootfs.Minimum = 0;
            progressBarRootfs.Maximum = 100;
            progressBarRootfs.Parent = lsvResult;
            progressBarRootfs.SetBounds(processingRootfs.Position.X + processingRootfs.GetBounds(ItemBoundsPortion.ItemOnly).Right + 15, processingRootfs.Position.Y + (processingRootfs.GetBounds(ItemBoundsPortion.ItemOnly).Height - 25) / 2, 100, 25);
            lsvResult.Controls.Add(progressBarRootfs);

            #endregion


            // Only interfaces that are up and have a gateway count; IPv6 addresses pass this
            // filter, but the next step keeps just the first IPv4 one.
            var localAdresAddresses = NetworkInterface
                .GetAllNetworkInterfaces()
                .Where(ni => ni.OperationalStatus == OperationalStatus.Up)
                .Select(ni => ni.GetIPProperties())
                .Where(p => p.GatewayAddresses != null && p.GatewayAddresses.Any())
                .SelectMany(p => p.UnicastAddresses)
                .Select(aInfo => aInfo.Address)
                .Where(a => a.AddressFamily == AddressFamily.InterNetwork || a.AddressFamily == AddressFamily.InterNetworkV6);

            var ip = localAdresAddresses.FirstOrDefault(x => x.AddressFamily == AddressFamily.InterNetwork);
            // With no such address the method returns before anything is sent, leaving every row
            // without an icon, which the caller treats as a failed reset.
            if (ip == null)
            {
                return;
            }

            // The reboot runs on the thread pool and is not awaited, so the socket below is opened
            // at once.
            await _centralUnitService.StartFactoryReset(ip.ToString());
            var reboot = Task.Run(() => _centralUnitService.ForceReboot());

            var ipep = new IPEndPoint(ip, 6666); // endpoint where server is listening
            var newsock = new UdpClient(ipep);

            var stringbuilder = new StringBuilder(600);

            // The first datagram may take up to 30 seconds while the unit restarts; after that
            // each gap may be at most 7 seconds before the TimeoutException caught below ends the
            // wait.
            var timeout = 30000;
            try
            {
                while (true)
                {
                    UdpReceiveResult data = await newsock.ReceiveAsync().TimeoutAfter(timeout);
                    timeout = 7000;
                    // Datagrams are appended until one ends in a line feed, carriage return, tab
                    // or backspace, so a line split over several datagrams is parsed once,
                    // terminator included.
                    stringbuilder.Append(Encoding.ASCII.GetString(data.Buffer));

                    if (data.Buffer[data.Buffer.Length - 1] == 0x0A ||
                        data.Buffer[data.Buffer.Length - 1] == 0x0D
                        || data.Buffer[data.Buffer.Length - 1] == '\t'
                        || data.Buffer[data.Buffer.Length - 1] == '\b')
                    {
                        // processLine returns true only for the success line, which ends the loop.
                        var close = processLine(stringbuilder.ToString());
                        stringbuilder.Clear();

                        if (close)
                        {
                            break;
                        }
                    }
                }
            }
            catch (TimeoutException)
            {
                // ignored
            }
            finally
            {
                // Closing releases port 6666 whether the loop ended by success, timeout or an
                // exception.
                newsock.Close();
            }
        }

        /// <summary>
        /// Processes a line of the central unit
        /// </summary>
        /// <param name="line"></param>
        /// <returns>True if the loop of processing lines should stop, false if the loop should continue</returns>
        private bool processLine(string line)
        {
            // Lines are matched by prefix or content in this order; the Tag lookups never come
            // back empty because ResetWithoutPassthrough creates Tags 1 to 6 before any line
            // arrives.
            if (line.StartsWith("Starting upgrade"))
            {
                var item = _connectionItems.Where(x => (int)x.Tag == 1).FirstOrDefault();
                item.ImageIndex = 1;
            }
            else if (line.StartsWith("Bytes transferred"))
            {
                var item = _connectionItems.Where(x => (int)x.Tag == 2).FirstOrDefault();
                item.ImageIndex = 1;
            }
            else if (line.StartsWith("Processing update 'bootimg-partition'"))
            {
                // Entering a partition switches which bar the 'current/total' lines update.
                rootfsProgress = false;
                bootImgProgress = true;

                var item = _connectionItems.Where(x => (int)x.Tag == 3).FirstOrDefault();
                item.ImageIndex = 1;
            }
            else if (line.StartsWith("Processing update 'rootfs'"))
            {
                rootfsProgress = true;
                bootImgProgress = false;

                var item = _connectionItems.Where(x => (int)x.Tag == 4).FirstOrDefault();
                item.ImageIndex = 1;
            }
            else if (line.StartsWith("Processing update 'backup'"))
            {
                var item = _connectionItems.Where(x => (int)x.Tag == 5).FirstOrDefault();
                item.ImageIndex = 1;
            }
            else if (line.StartsWith("Resetting the device SUCCESS"))
            {
                var item = _connectionItems.Where(x => (int)x.Tag == 6).FirstOrDefault();
                item.ImageIndex = 1;

                return true;
            }
            else if (line.Contains("bytes, crc"))
            {
                // A line such as '4096 bytes, crc' marks completion: if the leading number equals
                // a bar's Maximum that bar is filled, the boot image bar being checked first; a
                // non-numeric first word is ignored.
                var isValid = int.TryParse(line.Split(' ')[0], out int s);
                if (!isValid) return false;

                if (progressBarBootImg.Maximum == s)
                    progressBarBootImg.Value = s;
                else if (progressBarRootfs.Maximum == s)
                    progressBarRootfs.Value = s;

            }
            else
            {
                // Any other line is read as 'current/total', e.g. '512/2048' sets the active bar
                // to Maximum 2048 and Value 512; int.TryParse accepts a trailing line feed,
                // carriage return or tab as white space. A current value above the total makes the
                // Value setter throw, which ends the receive loop with an exception.
                var splitValues = line.Split('/');
                if (splitValues.Length != 2) return false;

                var isValid = int.TryParse(splitValues[0], out int s);
                var isValidInt = int.TryParse(splitValues[1], out int e);
                if (!isValid || !isValidInt) return false;

                // With neither flag set, as for counters arriving before a partition starts, the
                // line is dropped.
                if (bootImgProgress)
                {
                    progressBarBootImg.Maximum = e; //totalValue
                    progressBarBootImg.Value = s; //currentValue
                }
                else if (rootfsProgress)
                {
                    progressBarRootfs.Maximum = e; //totalValue
                    progressBarRootfs.Value = s; //currentValue
                }
            }
            return false;

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns imageList1; the progress bars and other child controls are disposed
            // by base.Dispose along with the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormComFactoryReset));
            this.lsvResult = new System.Windows.Forms.ListView();
            this.btnStart = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.pnlWarning = new System.Windows.Forms.Panel();
            this.lblWarning = new System.Windows.Forms.Label();
            this.lblFactoryResetInfo = new System.Windows.Forms.Label();
            this.pcbWarning = new System.Windows.Forms.PictureBox();
            this.pnlWarning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcbWarning)).BeginInit();
            this.SuspendLayout();
            // 
            // lsvResult
            // 
            this.lsvResult.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lsvResult.HideSelection = false;
            resources.ApplyResources(this.lsvResult, "lsvResult");
            this.lsvResult.Name = "lsvResult";
            this.lsvResult.UseCompatibleStateImageBehavior = false;
            this.lsvResult.View = System.Windows.Forms.View.Details;
            // 
            // btnStart
            // 
            resources.ApplyResources(this.btnStart, "btnStart");
            this.btnStart.Name = "btnStart";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Not selected.png");
            this.imageList1.Images.SetKeyName(1, "Tips.png");
            this.imageList1.Images.SetKeyName(2, "Delete.png");
            this.imageList1.Images.SetKeyName(3, "warning.png");
            // 
            // pnlWarning
            // 
            this.pnlWarning.BackColor = System.Drawing.Color.Red;
            this.pnlWarning.Controls.Add(this.lblWarning);
            this.pnlWarning.Controls.Add(this.lblFactoryResetInfo);
            this.pnlWarning.Controls.Add(this.pcbWarning);
            resources.ApplyResources(this.pnlWarning, "pnlWarning");
            this.pnlWarning.Name = "pnlWarning";
            // 
            // lblWarning
            // 
            resources.ApplyResources(this.lblWarning, "lblWarning");
            this.lblWarning.ForeColor = System.Drawing.Color.White;
            this.lblWarning.Name = "lblWarning";
            // 
            // lblFactoryResetInfo
            // 
            resources.ApplyResources(this.lblFactoryResetInfo, "lblFactoryResetInfo");
            this.lblFactoryResetInfo.ForeColor = System.Drawing.Color.White;
            this.lblFactoryResetInfo.Name = "lblFactoryResetInfo";
            // 
            // pcbWarning
            // 
            this.pcbWarning.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pcbWarning, "pcbWarning");
            this.pcbWarning.Name = "pcbWarning";
            this.pcbWarning.TabStop = false;
            // 
            // FormComFactoryReset
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.pnlWarning);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.lsvResult);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormComFactoryReset";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.pnlWarning.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pcbWarning)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
