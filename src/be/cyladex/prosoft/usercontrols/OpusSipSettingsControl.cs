/*
 * Lays out the central-server check box, four labelled text boxes stacked 28 pixels apart, and the
 * video check box, then sizes the control to fit. setOpusSipSettings copies a settings object into
 * these controls. getOpusSipSettings builds a new one from what they show at that moment. The
 * control keeps no settings object of its own, so only the controls hold state between the two
 * calls. Checking the central-server box disables the server text box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace be.cyladex.prosoft.usercontrols
{
    /// <summary>
    /// The SIP account of an Opus interface: server, port, user and password, whether the
    /// central unit's own SIP server is used (then no server name, only a port) and whether video
    /// goes over SIP. setOpusSipSettings fills the fields, getOpusSipSettings reads them back.
    /// </summary>
    public class OpusSipSettingsControl : UserControl
    {
        private static readonly System.Resources.ResourceManager RsmText = new System.Resources.ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        private static readonly System.Resources.ResourceManager RsmGui = new System.Resources.ResourceManager("be.cyladex.resources.Resources.GuiRes", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        private static readonly System.Resources.ResourceManager RsmServus = new System.Resources.ResourceManager("be.cyladex.resources.Resources.Servus", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        /// <summary>
        /// The settings as the control shows them.
        /// </summary>
        public class OpusSipSettings
        {
            /// <summary>
            /// All six values are set only in the constructor; the private setters keep an instance
            /// unchanged after it is built.
            /// </summary>
            public string SipServer { get; private set; }
            public string Password { get; private set; }
            public string UserId { get; private set; }
            public string PortId { get; private set; }
            public bool UseLocalSipServer { get; private set; }
            public bool IsSipVideoEnabled { get; private set; }

            public OpusSipSettings(string sipServer, string password, string userId, string portId, bool useLocalSipServer, bool isSipVideoEnabled)
            {
                SipServer = sipServer;
                Password = password;
                UserId = userId;
                PortId = portId;
                UseLocalSipServer = useLocalSipServer;
                IsSipVideoEnabled = isSipVideoEnabled;
            }
        }

        private readonly CheckBox chkLocal = new CheckBox { Text = RsmText.GetString("UseCentralSipServer"), AutoSize = true };
        private readonly TextBox txbServer = new TextBox();
        private readonly TextBox txbPort = new TextBox();
        private readonly TextBox txbUser = new TextBox();
        /// <summary>
        /// Only the display is masked; getOpusSipSettings reads the real text.
        /// </summary>
        private readonly TextBox txbPassword = new TextBox { UseSystemPasswordChar = true };
        private readonly CheckBox chkVideo = new CheckBox { Text = RsmText.GetString("VideoOverSip"), AutoSize = true };

        public OpusSipSettingsControl()
        {
            chkLocal.Location = new Point(6, 6);
            Controls.Add(chkLocal);
            // Starts below chkLocal. After the four rows y is 32 + 4 × 28 = 144, so chkVideo sits
            // at 146 and the control is 174 pixels high.
            int y = 32;
            foreach (var field in new[] { Tuple.Create(RsmText.GetString("SipServer"), (Control) txbServer), Tuple.Create(RsmText.GetString("Port"), (Control) txbPort),
                         Tuple.Create(RsmGui.GetString("User"), (Control) txbUser), Tuple.Create(RsmServus.GetString("Password"), (Control) txbPassword) })
            {
                // The label is 3 pixels lower than its box so that the text lines up with the
                // box's text.
                Controls.Add(new Label { Text = field.Item1, Location = new Point(6, y + 3), Size = new Size(80, 20) });
                field.Item2.Location = new Point(90, y);
                field.Item2.Size = new Size(180, 22);
                Controls.Add(field.Item2);
                y += 28;
            }
            chkVideo.Location = new Point(6, y + 2);
            Controls.Add(chkVideo);
            Size = new Size(280, y + 30);
            // Fires only when the box actually changes. An unchecked box, the initial state,
            // leaves the server field enabled.
            chkLocal.CheckedChanged += (s, e) => txbServer.Enabled = !chkLocal.Checked;
        }

        public void setOpusSipSettings(OpusSipSettings settings)
        {
            // Set first, so CheckedChanged has already disabled or enabled the server box; the
            // server text is filled in either way.
            chkLocal.Checked = settings.UseLocalSipServer;
            // A null value shows as an empty box and is read back as "", not null.
            txbServer.Text = settings.SipServer ?? "";
            txbPort.Text = settings.PortId ?? "";
            txbUser.Text = settings.UserId ?? "";
            txbPassword.Text = settings.Password ?? "";
            chkVideo.Checked = settings.IsSipVideoEnabled;
        }

        /// <summary>
        /// With the central unit's own server the server name is left empty.
        /// </summary>
        public OpusSipSettings getOpusSipSettings()
        {
            // The password is taken untrimmed, while server, user and port lose surrounding
            // spaces; for example " 5060 " comes back as "5060".
            return new OpusSipSettings(chkLocal.Checked ? "" : txbServer.Text.Trim(), txbPassword.Text,
                txbUser.Text.Trim(), txbPort.Text.Trim(), chkLocal.Checked, chkVideo.Checked);
        }
    }
}
