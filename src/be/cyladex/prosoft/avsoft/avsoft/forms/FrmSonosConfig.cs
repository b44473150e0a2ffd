/*
 * Dialog that edits a room name kept in the UUID of a bus address. It shows the text before the
 * first colon, and on OK it writes the name plus "::" back into the same BusAdres object and
 * exposes it through SelectedConfigString. Cancel leaves the UUID untouched.
 */
using System;
using System.Windows.Forms;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.exceptions;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;
using be.cyladex.prosoft.avsoft.avsoft.interfaces;

namespace be.cyladex.prosoft.avsoft.avsoft.forms
{
    public partial class FrmSonosConfig : Form, IConfigurationComponent
    {
        public string SelectedConfigString { get; private set; }

        private BusAdres BusAdres { get; set; }

        public FrmSonosConfig(BusAdres busAdres)
        {
            InitializeComponent();            
            BusAdres = busAdres;

            string uuid = busAdres.UUID ?? "";

            // Split always returns at least one element, so index 0 exists even when the UUID is
            // null or empty; for example, "Living:x:y" shows "Living".
            string[] splittedConfigString = uuid.Split(':');

            txbRoomname.Text = splittedConfigString[0];

            AcceptButton = okCancelPanel1.OKButton;
            CancelButton = okCancelPanel1.CancelButton;

            okCancelPanel1.OKButton.Click += btnOK_Click;
            okCancelPanel1.CancelButton.Click += btnCancel_Click;
        }



        private void UpdateConfigString()
        {
            // Any earlier text after the first colon is dropped; for example, "Living" becomes
            // "Living::".
            SelectedConfigString = txbRoomname.Text + "::";
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            UpdateConfigString();
            // Changes the BusAdres object passed in by the caller, not a copy.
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

        private void txbRoomname_MouseHover(object sender, EventArgs e)
        {
            // The tooltip asks for the room name exactly as written in the companion app.
            toolTip.SetToolTip(txbRoomname, "Please enter here the exact same name like in the SONOS-App!");
        }

    }
}
