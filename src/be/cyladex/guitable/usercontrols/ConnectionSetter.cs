/*
 * Lets the user choose between a default connection and a custom host and port, showing the
 * address fields only for the custom choice. SetIPInfo loads an existing setting and remembers its
 * host and port. GetIPInfo builds a new setting from the current selection: it returns the
 * remembered values for the default choice and checks the typed ones otherwise. HasValidIpInfo
 * reports whether GetIPInfo yields a setting.
 */
using System;
using System.Net;
using System.Windows.Forms;
using be.cyladex.guitable.guitable;

namespace be.cyladex.guitable.usercontrols
{
    public partial class ConnectionSetter : UserControl
    {
        public ConnectionSetter()
        {
            InitializeComponent();
            // Item order matters, because the whole class treats index 0 as the default choice and
            // index 1 as the custom choice.
            cmbIPSettings.Items.Add("Default");
            cmbIPSettings.Items.Add("Custom");
            cmbIPSettings.SelectedIndex = 0;
        }

        private void cmbIPSettings_SelectedIndexChanged(object sender, EventArgs e)
        {

            bool custom = cmbIPSettings.SelectedIndex == 1;
            lblIpAddress.Visible = custom;
            lblPortNr.Visible = custom;
            txbIpAddress.Visible = custom;
            txbPortNr.Visible = custom;

        }

        /// <summary>
        /// SetIPInfo stores these and the default choice returns them; they stay null and 0 if
        /// SetIPInfo was never called.
        /// </summary>
        string mOrgIP;
        int mOrgPort;

        public void SetIPInfo(GuiConnectionSetting gcs)
        {
            if (gcs.mUseLocationIP)
                cmbIPSettings.SelectedIndex = 0;
            else
                cmbIPSettings.SelectedIndex = 1;

            txbIpAddress.Text = gcs.mHostName;
            txbPortNr.Text = gcs.mPortNr.ToString();
            mOrgIP = gcs.mHostName;
            mOrgPort = gcs.mPortNr;
        }

        public bool HasValidIpInfo()
        {
            if (GetIPInfo() == null)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Returns null when the custom host cannot be resolved while DNS is reachable, or the
        /// port is not an integer;
        /// "Default" always succeeds.
        /// </summary>
        public GuiConnectionSetting GetIPInfo()
        {
            if (cmbIPSettings.SelectedIndex == 0)
                return new GuiConnectionSetting(true, mOrgIP, mOrgPort);
            else
            {
                string ip = null;
                int port;
     
                try
                {
                    IPAddress p = IPAddress.Parse(txbIpAddress.Text);
                    ip = p.ToString();
                }
                catch (Exception)
                {
                    try
                    {
                        // The text is not an address literal, so it is resolved as a host name,
                        // and the resolved HostName is stored rather than an address.
                        IPHostEntry host = Dns.GetHostEntry(txbIpAddress.Text);
                        ip =  host.HostName;
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            // If the name failed to resolve, a fixed external host is tried next;
                            // if it resolves, DNS works and the name is rejected, and otherwise
                            // DNS is taken as unreachable and any nonblank text is kept as typed.
                            IPHostEntry host = Dns.GetHostEntry("www.vendor.example");
                            return null;
                        }
                        catch (Exception ex2)
                        {
                            ip = txbIpAddress.Text;
                            if (ip.Trim() == "")
                                return null;
                            
                        }
                    }
                }

        

                port = 55956;
                try
                {
                // Any text that parses as an int is accepted, and non-integer text makes Parse
                // throw, which returns null.
                port = int.Parse(txbPortNr.Text);
                }
                catch (Exception)
                {
                    return null;
                }

                return new GuiConnectionSetting(false, ip, port);
            }
        }
    }
}
