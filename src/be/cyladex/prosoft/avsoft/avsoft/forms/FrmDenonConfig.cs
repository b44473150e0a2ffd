/*
 * Dialog that edits a room name, user name and password kept together in BusAdres.UUID as
 * room:user:password, with the password stored as Base64 of its UTF-8 bytes. The constructor
 * splits the existing UUID into the three text boxes; OK rebuilds the string and writes it
 * straight back into the BusAdres passed in, while Cancel leaves it untouched.
 */
using System;
using System.Text;
using System.Windows.Forms;
using be.cyladex.resources.Resources;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;


namespace be.cyladex.prosoft.avsoft.avsoft.forms
{
    public partial class FrmDenonConfig : Form, interfaces.IConfigurationComponent
    {
        public string SelectedConfigString { get; private set; }

        /// <summary>
        /// Only saved for the UnitTest
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// Only saved for the UnitTest
        /// </summary>
        public string EncodedPass { get; private set; }

        private BusAdres BusAdres { get; set; }

        public FrmDenonConfig(BusAdres busAdres)
        {
            InitializeComponent();
            this.BusAdres = busAdres;

            // A null UUID gives an empty room name; a missing second or third part leaves the user
            // name or password box empty.
            var splittedString = (busAdres.UUID ?? "").Split(':');
            txbRoomname.Text = splittedString[0];
            if (splittedString.Length > 1)
                txbUsername.Text = splittedString[1];
            if (splittedString.Length > 2)
            {
                var encodedBytesFromString = System.Convert.FromBase64String(splittedString[2]);
                txbPassword.Text = Encoding.UTF8.GetString(encodedBytesFromString);
            }

            AcceptButton = okCancelPanel1.OKButton;
            CancelButton = okCancelPanel1.CancelButton;

            okCancelPanel1.OKButton.Click             += new EventHandler(btnOK_Click);
            okCancelPanel1.CancelButton.Click         += new EventHandler(btnCancel_Click);

        }

        private void UpdateConfigString()
        {


            // Example: room Kitchen, user u and password pw give Kitchen:u:cHc=.
            var toEncodeString = Encoding.UTF8.GetBytes(txbPassword.Text);
            UserName = txbUsername.Text;
            EncodedPass = Convert.ToBase64String(toEncodeString);
            SelectedConfigString = txbRoomname.Text + ":" + UserName + ":" + EncodedPass;

        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            UpdateConfigString();
            // The caller's BusAdres is changed directly; SelectedConfigString holds the same value
            // afterwards.
            BusAdres.UUID = SelectedConfigString;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            okCancelPanel1.CancelButton.Focus();
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void txbRoomname_MouseHover(object sender, System.EventArgs e)
        {
            toolTip.SetToolTip(txbRoomname, "Please enter here the exact same name like in the HEOS-App!");
        }
    }

}
