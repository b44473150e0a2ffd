/*
 * Dialog for viewing and editing the IP settings of a central unit, which writes a new settings
 * file that ConnectionDisplay.WriteIpConfig then applies. The constructor reads the unit's current
 * address, mask, gateway and name server from files in the work folder into the c-prefixed fields.
 * GetPcInfo collects the PC's own adapter addresses. On Load, getSubnet matches the unit's address
 * against those adapters and records the match in CorrectNic; then either ShowCurrent fills the
 * controls from the stored settings or ShowPropose suggests settings taken from that adapter.
 * btnOK_Click validates the static fields, writes newipsetup.cf (plus newdnssetup.conf for a
 * static address) and hands over to WriteIpConfig.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO;
using System.Net.NetworkInformation;
using System.Net;

namespace be.cyladex.prosoft.forms
{
    public class FormConfigIP : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        private ConnectionDisplay mConDisplay;
        /// <summary>
        /// The c-prefixed fields hold the unit's configuration as read from the setup files, and
        /// the p-prefixed ones hold the values ShowPropose derives from the PC's adapter. DnsString
        /// is the first nameserver found.
        /// </summary>
        private string pIpadres, pGateway, pSubnetMask, cIpadres, cGateway, cSubnetMask, DnsString;
        /// <summary>
        /// True when the setup file's address reads DHCP; cIpadres then comes from the live
        /// connection instead of the file.
        /// </summary>
        bool mDHCP;
        int mIndex;
        /// <summary>
        /// Both lists are keyed by the adapter's position in GetAllNetworkInterfaces, so one key
        /// refers to the same adapter in each.
        /// </summary>
        private SortedList<int, UnicastIPAddressInformation> pcIpInfo = new SortedList<int, UnicastIPAddressInformation>();
        private SortedList<int, GatewayIPAddressInformation> pcGwInfo = new SortedList<int, GatewayIPAddressInformation>();
        /// <summary>
        /// Key of the PC adapter that shares the unit's subnet. It stays -1 until getSubnet finds a
        /// match, and while it is -1 DoPropose shows the current settings instead of a proposal.
        /// </summary>
        private int CorrectNic = -1;
        /// <summary>
        /// Only when set are the udp files read in the constructor and the subnet check done on
        /// Load.
        /// </summary>
        bool mFromSearch = false;

        private System.Windows.Forms.RadioButton rdbDynamicIP;
        private System.Windows.Forms.RadioButton rdbStaticIP;
        private System.Windows.Forms.GroupBox grbStaticSettings;
        private System.Windows.Forms.Label lblSubnetMask;
        private System.Windows.Forms.TextBox txbIpAdres;
        private System.Windows.Forms.Label lblIpAdres;
        private System.Windows.Forms.TextBox txbGateway;
        private System.Windows.Forms.Label lblGateWay;
        private System.Windows.Forms.TextBox txbSubnetMask;
        private System.Windows.Forms.TextBox txbDescription;
        private System.Windows.Forms.TextBox txbNameServer;
        private System.Windows.Forms.Label lblNameServer;
        private be.cyladex.nbtbase.interfaces.IWorkFolderService _workFolderService;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public FormConfigIP(ConnectionDisplay parent, bool fromSearch, int index, nbtbase.interfaces.IWorkFolderService workFolderService)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            _workFolderService = workFolderService;

            // GetPcInfo runs before any settings are read, so the adapter lists are complete by
            // the time Load calls getSubnet.
            GetPcInfo();
            mIndex = index;
            mFromSearch = fromSearch;
            mConDisplay = parent;
            // When opened from a search, udpsetup.cf and udpresolv.conf are read first. Either one
            // being empty falls back to the index-specific files through ReadIpSetup.
            if (fromSearch)
            {
                StreamReader sr = null;
                try
                {
                    // Marks the unit's connection as not USB before the udp files are read.
                    mConDisplay.Connection.Central.IsUSBCom = false;
                    // Lines have the form KEY=value and only the part after the first '=' is used,
                    // so "IPADDR=DHCP" yields "DHCP".
                    sr = new StreamReader(_workFolderService.WorkFolderPath + "\\udpsetup.cf");
                    string readAdres = sr.ReadLine();
                    if (readAdres == null || readAdres.Equals(""))
                    {
                        //basterdly programmed need to read file not ethernet since ethernet is turned off
                        ReadIpSetup();
                    }else{
                        readAdres = readAdres.Split('=')[1];
                        if (readAdres == "DHCP")
                        {
                            cIpadres = mConDisplay.Connection.Central.IpAdres;
                            mDHCP = true;
                        }
                        else
                        {
                            cIpadres = readAdres;
                            mDHCP = false;
                            cSubnetMask = sr.ReadLine().Split('=')[1];
                            // The third line is read and discarded; the gateway comes from the
                            // fourth.
                            string test = sr.ReadLine();
                            cGateway = sr.ReadLine().Split('=')[1];
                        }
                    }
                    sr.Close();
                }
                catch (Exception)
                {
                    // A missing or short file ends reading here. Fields already set keep their
                    // values and the rest stay null.
                    if (sr != null) sr.Close();
                }
                try
                {
                    sr = new StreamReader(_workFolderService.WorkFolderPath +"\\udpresolv.conf");
                    string test = sr.ReadLine();
                    if (test == null || test.Equals(""))
                    {
                        //basterdly programmed need to read file not ethernet since ethernet is turned off
                        ReadIpSetup();
                    }
                    else
                    {
                        if (test.StartsWith("nameserver"))
                        {
                            DnsString = test.Split(' ')[1];
                        }
                        else
                        {
                            while (!sr.EndOfStream)
                            {
                                test = sr.ReadLine();
                                if (test.StartsWith("nameserver"))
                                {
                                    DnsString = test.Split(' ')[1];
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (sr!=null) sr.Close();
                }
            }
            else
            {
                ReadIpSetup();
            }
        }

        /// <summary>
        /// Reads the same layout from files numbered by mIndex, e.g. index 2 opens ipsetup2.cf and
        /// resolv2.conf. A failure anywhere stops reading, so the DNS file is skipped when the
        /// setup file fails or is empty.
        /// </summary>
        private void ReadIpSetup()
        {
            StreamReader sr = null;
            try
            {
                sr = new StreamReader(_workFolderService.WorkFolderPath + "\\ipsetup" + mIndex.ToString() + ".cf");
                string readAdres = sr.ReadLine().Split('=')[1];
                if (readAdres == "DHCP")
                {
                    cIpadres = mConDisplay.Connection.Central.IpAdres;
                    mDHCP = true;
                }
                else
                {
                    cIpadres = readAdres;
                    mDHCP = false;
                    cSubnetMask = sr.ReadLine().Split('=')[1];
                    string test = sr.ReadLine();
                    cGateway = sr.ReadLine().Split('=')[1];
                }
                sr.Close();
                sr = new StreamReader(_workFolderService.WorkFolderPath + "\\resolv" + mIndex.ToString() + ".conf");
                while (!sr.EndOfStream)
                {
                    string test = sr.ReadLine();
                    if (test.StartsWith("nameserver"))
                    {
                        DnsString = test.Split(' ')[1];
                        break;
                    }
                }
                sr.Close();
            }
            catch (Exception)
            {
                if (sr != null) sr.Close();
            }
        }

        /// <summary>
        /// Keeps only the first IPv4 unicast address per adapter, and only
        /// the first gateway. An adapter without a gateway has no key in pcGwInfo, so looking it up
        /// in ShowPropose throws and is caught there.
        /// </summary>
        private void GetPcInfo()
        {
            IPGlobalProperties computerProperties = IPGlobalProperties.GetIPGlobalProperties();
            // i advances for every adapter, even one without an IPv4 address, so keys can have
            // gaps and a key in pcGwInfo may have no partner in pcIpInfo.
            int i = 0;
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                IPInterfaceProperties prop = adapter.GetIPProperties();
                foreach (UnicastIPAddressInformation uni in prop.UnicastAddresses.Where(x => x.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork))
                {
                    pcIpInfo.Add(i, uni);
                    break;
                }
                foreach (GatewayIPAddressInformation gw in adapter.GetIPProperties().GatewayAddresses)
                {
                    pcGwInfo.Add(i, gw);
                    break;
                }
                i++;
            }
        }

        private void DoPropose()
        {
            try
            {
                string subnet = mConDisplay.Connection.mUSB_DHCP_ADR;
                subnet = subnet.Substring(0, subnet.LastIndexOf('.'));
                if (cIpadres.StartsWith(subnet))
                {
                    MessageBox.Show("The current IP address of the central unit is in the range " + subnet + ".X, this range can not be used by the central unit");
                    ShowCurrent();
                    return;
                }
                else if (cIpadres.StartsWith("192.168.20"))
                {
                    MessageBox.Show("The current IP address of the central unit is in the range 192.168.20.X, this range can not be used by the central unit");
                    ShowCurrent();
                    return;
                }
            }
            catch (Exception)
            {
            }
            // Reached also when a range check threw, e.g. on a null cIpadres. A proposal needs the
            // adapter that getSubnet matched; without one the current settings are shown.
            if (pcGwInfo != null && CorrectNic!=-1) ShowPropose();
            else ShowCurrent();
        }
        /// <summary>
        /// get pc info about ipaddress for same subnet of central unit
        /// </summary>
        /// <returns></returns>
        private bool getSubnet()
        {
            //convert IPaddress to bytes
            try
            {
                byte[] C_ipadres = IPAddress.Parse(cIpadres).GetAddressBytes(); //central unit ip address
                foreach (UnicastIPAddressInformation pc in pcIpInfo.Values)
                {
                    //get ipAdress bytes from nic in database pc
                    byte[] pc_ipadres = pc.Address.GetAddressBytes();
                    byte[] pc_subnet = pc.IPv4Mask.GetAddressBytes();
                    bool same = true;
                    for (int i = 0; i < C_ipadres.Length; i++)
                    {
                        if ((pc_ipadres[i] & pc_subnet[i]) != (C_ipadres[i] & pc_subnet[i]))
                        {
                            same = false;
                            break;
                        }
                    }
                    if (same)
                    {
                        // The first matching adapter in key order wins, and its key becomes
                        // CorrectNic for ShowPropose.
                        CorrectNic = pcIpInfo.Keys[pcIpInfo.IndexOfValue(pc)];
                        return true;
                    }
                }
                return false;
            }
            catch(Exception)
            {
                // Any exception, such as a null or unparsable cIpadres, makes the result false and
                // leaves CorrectNic unchanged.
                return false;
            }
        }
        /// <summary>
        /// Keeps the current settings when the unit already shares a subnet with the PC; otherwise
        /// goes through DoPropose, which may still fall back to them.
        /// </summary>
        private void CheckCurrent()
        {
            if (getSubnet()) ShowCurrent();
            else DoPropose();
        }

        private void ShowPropose()
        {
            rdbStaticIP.Checked = true;
            try
            {
                // The gateway lookup comes first, so when the matched adapter has no gateway the
                // exception skips all four text boxes and only the description below is set.
                pGateway = pcGwInfo[CorrectNic].Address.ToString();// get gateway based on nic card that has correct subnet
                string[] tg = pcIpInfo[CorrectNic].Address.ToString().Split('.');
                pIpadres = tg[0] + "." + tg[1] + "." + tg[2] + ".???";
                pSubnetMask = pcIpInfo[CorrectNic].IPv4Mask.ToString();
                txbIpAdres.Text = pIpadres;
                txbSubnetMask.Text = pSubnetMask;
                txbGateway.Text = pGateway;
                txbNameServer.Text = "1.1.1.1";
            }
            catch (Exception)
            {
            }
            if (mDHCP)
            {
                txbDescription.Text = "The current IP address of the central unit is automaticly assigned to: " + mConDisplay.Connection.Central.IpAdres + ". Please check the proposed configuration below (ask your network administrator if any doubt), click 'SAVE' to apply the new settings.";
            }
            else
            {
                txbDescription.Text = "The current IP configuration of the central unit is: " + cIpadres + ". Please check the proposed configuration below (ask your network administrator if any doubt), click 'SAVE' to apply the new settings.";
            }
        }

        /// <summary>
        /// For DHCP only the radio button and text change. The static fields keep whatever they
        /// held and are disabled through rdbDynamicIP_CheckedChanged.
        /// </summary>
        private void ShowCurrent()
        {
            if (mDHCP)
            {
                rdbDynamicIP.Checked = true;
                txbDescription.Text = "The current IP configuration of the MICROS+ is automaticly assigned, you can changed it below to a static one (ask your network administrator if any doubt), click 'SAVE' to apply the new settings.";
            }
            else
            {
                txbDescription.Text = "The current IP configuration is static\r\nYou can change it below and click 'SAVE' to apply the new settings.";
                rdbStaticIP.Checked = true;
                txbIpAdres.Text = cIpadres;
                txbSubnetMask.Text = cSubnetMask;
                txbGateway.Text = cGateway;
                txbNameServer.Text = DnsString;
            }
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Moving focus to the button raises Leave on a text box being edited, so
            // txbGateway_Leave can still fill the name server before validation.
            btnOK.Focus();
            this.Cursor = Cursors.WaitCursor;
            // Lets the wait cursor show before the file work starts.
            Application.DoEvents();
            
            StreamWriter sw = null;
            try
            {
                // Matches four dot-separated groups of one to three digits with an optional /0 to
                // /32 suffix. Octet values are not limited to 255 here; IPAddress.Parse checks
                // those.
                string pattern = "^([0-9]{1,3}\\.){3}[0-9]{1,3}(\\/([0-9]|[1-2][0-9]|3[0-2]))?$";
                Regex validate = new Regex(pattern);

                // newipsetup.cf is written on every save; with DHCP it holds only IPADDR=DHCP.
                sw = new StreamWriter(_workFolderService.WorkFolderPath + "\\newipsetup.cf");
                if (rdbDynamicIP.Checked)
                {
                    sw.Write("IPADDR=DHCP");
                    sw.Write('\n');
                }
                else
                {
                    //check ip address
                    try
                    {
                        // All four fields must parse. The parsed values are discarded, because
                        // this block only validates.
                        IPAddress ip = IPAddress.Parse(txbIpAdres.Text.Trim());
                        IPAddress gw = IPAddress.Parse(txbGateway.Text.Trim());
                        if (validate.Match(txbSubnetMask.Text.Trim()).Success)
                        {
                            // The mask is parsed when it matches the dotted pattern, so one with a
                            // "/0" to "/32" suffix fails the parse; any other mask is refused too.
                            IPAddress subnet = IPAddress.Parse(txbSubnetMask.Text.Trim());
                        }
                        else throw new FormatException();
                        IPAddress dns = IPAddress.Parse(txbNameServer.Text.Trim());
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Please enter valid Addresses for IP address, subnetmask,default gateway and Name server");
                        if (sw != null) sw.Close();
                        return;
                    }
                    string DHCP = mConDisplay.Connection.mUSB_DHCP_ADR;
                    try
                    {
                        DHCP = DHCP.Substring(0, DHCP.LastIndexOf('.') + 1);
                    }
                    catch (Exception)
                    {
                        
                    }
                    if (txbIpAdres.Text.Trim().StartsWith(DHCP)&&DHCP!="")
                    {
                        MessageBox.Show("The IP range " + DHCP.TrimEnd('.') + ".X can not be used by the central unit");
                        if (sw != null) sw.Close();
                        return;
                    }
                    IPAddress ipA = IPAddress.Parse(txbIpAdres.Text.Trim());
                    sw.Write("IPADDR=" + txbIpAdres.Text.Trim());
                    sw.Write('\n');
                    sw.Write("NETMASK=" + txbSubnetMask.Text.Trim());
                    sw.Write('\n');
                    // The BROADCAST line is written only when the address text matches the
                    // pattern.
                    if (validate.Match(txbIpAdres.Text.Trim()).Success)
                    {
                        IPAddress ipM = IPAddress.Parse(txbSubnetMask.Text.Trim());
                        long revM = ~ipM.Address & 0xFFFFFFFF;
                        IPAddress Broadcast = new IPAddress(revM |
                            (ipA.Address));
                        sw.Write("BROADCAST=" + Broadcast.ToString());
                        sw.Write('\n');
                    }
                    sw.Write("GATEWAY=" + txbGateway.Text.Trim());
                    sw.Write('\n');
                    // The name server goes to its own file, which is written only for a static
                    // configuration.
                    StreamWriter sw1 = new StreamWriter(_workFolderService.WorkFolderPath + "\\newdnssetup.conf");
                    sw1.Write("nameserver " + txbNameServer.Text.Trim());
                    sw1.Write('\n');
                    sw1.Flush();
                    sw1.Close();
                }
                // An empty line ends the settings file in both cases.
                sw.Write('\n');
                sw.Flush();
                sw.Close();
                bool changed = false;
                // Checks the unit's current address cIpadres, not the typed one, and updates
                // CorrectNic as a side effect.
                bool same=getSubnet();
                // DHCP passes an empty address, while a static configuration passes the typed one.
                if (rdbDynamicIP.Checked) changed = mConDisplay.WriteIpConfig("", same,mIndex);
                else changed = mConDisplay.WriteIpConfig(txbIpAdres.Text.Trim(), same,mIndex);
                // When WriteIpConfig returns false the dialog stays open for another attempt.
                if (changed)
                {
                    DialogResult = DialogResult.OK;
                    this.Cursor = Cursors.Default;
                    this.Close();
                }
            }
            catch (Exception)
            {
                // Any other failure, including file errors, ends here and leaves the form open.
                MessageBox.Show("Can't Save configuration, Please restart PROSOFT");
                if (sw != null) sw.Close();
            }
            this.Cursor = Cursors.Default;
            
        }

        /// <summary>
        /// The static fields are editable only while the static option is chosen.
        /// </summary>
        private void rdbDynamicIP_CheckedChanged(object sender, System.EventArgs e)
        {
            if (rdbDynamicIP.Checked)
                grbStaticSettings.Enabled = false;
            else
                grbStaticSettings.Enabled = true;
        }

        /// <summary>
        /// From a search, a unit outside every PC subnet is refused with a message and the form is
        /// closed. DHCP units get a proposal, and static ones keep their settings when they share a
        /// subnet with the PC. Without a search, the stored settings are shown.
        /// </summary>
        private void FormConfigIP_Load(object sender, System.EventArgs e)
        {
            if (mFromSearch)
            {
                //check if ip addres of central unit is in the same subnet as the pc
                if (!getSubnet())
                {
                    MessageBox.Show(Form.ActiveForm, "You can not connect to a central unit in a different IP subnet.\n Please configure using USB","CYLADEX"+mConDisplay.Connection.Parent.FrmMain.RsmPro.GetString("Domotic_System"));
                    this.Close();
                    this.Dispose();
                }
                if (mDHCP)
                    DoPropose();
                else
                {
                    try
                    {
                        CheckCurrent();
                    }
                    catch (Exception)
                    {
                        DoPropose();
                    }
                }
            }
            else
                ShowCurrent();
        }

        /// <summary>
        /// Copies a valid gateway into an empty name server field. A name server already filled in,
        /// or a gateway that does not parse, leaves the field alone.
        /// </summary>
        private void txbGateway_Leave(object sender, System.EventArgs e)
        {
            if (txbGateway.Text.Trim().Equals(""))
                return;
            if (txbNameServer.Text.Trim().Equals(""))
            {
                try
                {
                    IPAddress ipAdres = IPAddress.Parse(txbGateway.Text.Trim());
                    txbNameServer.Text = txbGateway.Text.Trim();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormConfigIP));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.rdbDynamicIP = new System.Windows.Forms.RadioButton();
            this.rdbStaticIP = new System.Windows.Forms.RadioButton();
            this.grbStaticSettings = new System.Windows.Forms.GroupBox();
            this.txbNameServer = new System.Windows.Forms.TextBox();
            this.lblNameServer = new System.Windows.Forms.Label();
            this.txbGateway = new System.Windows.Forms.TextBox();
            this.lblGateWay = new System.Windows.Forms.Label();
            this.txbSubnetMask = new System.Windows.Forms.TextBox();
            this.lblSubnetMask = new System.Windows.Forms.Label();
            this.txbIpAdres = new System.Windows.Forms.TextBox();
            this.lblIpAdres = new System.Windows.Forms.Label();
            this.txbDescription = new System.Windows.Forms.TextBox();
            this.grbStaticSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // rdbDynamicIP
            // 
            resources.ApplyResources(this.rdbDynamicIP, "rdbDynamicIP");
            this.rdbDynamicIP.Name = "rdbDynamicIP";
            this.rdbDynamicIP.TabStop = true;
            this.rdbDynamicIP.UseVisualStyleBackColor = true;
            this.rdbDynamicIP.CheckedChanged += new System.EventHandler(this.rdbDynamicIP_CheckedChanged);
            // 
            // rdbStaticIP
            // 
            resources.ApplyResources(this.rdbStaticIP, "rdbStaticIP");
            this.rdbStaticIP.Name = "rdbStaticIP";
            this.rdbStaticIP.TabStop = true;
            this.rdbStaticIP.UseVisualStyleBackColor = true;
            // 
            // grbStaticSettings
            // 
            this.grbStaticSettings.Controls.Add(this.txbNameServer);
            this.grbStaticSettings.Controls.Add(this.lblNameServer);
            this.grbStaticSettings.Controls.Add(this.txbGateway);
            this.grbStaticSettings.Controls.Add(this.lblGateWay);
            this.grbStaticSettings.Controls.Add(this.txbSubnetMask);
            this.grbStaticSettings.Controls.Add(this.lblSubnetMask);
            this.grbStaticSettings.Controls.Add(this.txbIpAdres);
            this.grbStaticSettings.Controls.Add(this.lblIpAdres);
            resources.ApplyResources(this.grbStaticSettings, "grbStaticSettings");
            this.grbStaticSettings.Name = "grbStaticSettings";
            this.grbStaticSettings.TabStop = false;
            // 
            // txbNameServer
            // 
            resources.ApplyResources(this.txbNameServer, "txbNameServer");
            this.txbNameServer.Name = "txbNameServer";
            // 
            // lblNameServer
            // 
            resources.ApplyResources(this.lblNameServer, "lblNameServer");
            this.lblNameServer.Name = "lblNameServer";
            // 
            // txbGateway
            // 
            resources.ApplyResources(this.txbGateway, "txbGateway");
            this.txbGateway.Name = "txbGateway";
            this.txbGateway.Leave += new System.EventHandler(this.txbGateway_Leave);
            // 
            // lblGateWay
            // 
            resources.ApplyResources(this.lblGateWay, "lblGateWay");
            this.lblGateWay.Name = "lblGateWay";
            // 
            // txbSubnetMask
            // 
            resources.ApplyResources(this.txbSubnetMask, "txbSubnetMask");
            this.txbSubnetMask.Name = "txbSubnetMask";
            // 
            // lblSubnetMask
            // 
            resources.ApplyResources(this.lblSubnetMask, "lblSubnetMask");
            this.lblSubnetMask.Name = "lblSubnetMask";
            // 
            // txbIpAdres
            // 
            resources.ApplyResources(this.txbIpAdres, "txbIpAdres");
            this.txbIpAdres.Name = "txbIpAdres";
            // 
            // lblIpAdres
            // 
            resources.ApplyResources(this.lblIpAdres, "lblIpAdres");
            this.lblIpAdres.Name = "lblIpAdres";
            // 
            // txbDescription
            // 
            this.txbDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.txbDescription, "txbDescription");
            this.txbDescription.Name = "txbDescription";
            this.txbDescription.ReadOnly = true;
            // 
            // FormConfigIP
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.txbDescription);
            this.Controls.Add(this.rdbStaticIP);
            this.Controls.Add(this.rdbDynamicIP);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grbStaticSettings);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormConfigIP";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormConfigIP_Load);
            this.grbStaticSettings.ResumeLayout(false);
            this.grbStaticSettings.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
