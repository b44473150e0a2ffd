using System.Drawing;
using System.Windows.Forms;
using be.cyladex.guitable.guitable;

namespace be.cyladex.prosoft.forms.gui
{
    /// <summary>
    /// The project's GUI licences of the older kind (bound to a PC, not to a central unit), as
    /// the file holds them: device, licence code and PC code. They are read only here; importing
    /// the central unit licence that replaces one removes it (FormLicentie).
    /// </summary>
    public class FormLicence : Form
    {
        private static readonly System.Resources.ResourceManager RsmText = new System.Resources.ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        public FormLicence(FormMain parent)
        {
            Text = RsmText.GetString("OlderGuiLicences");
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(520, 300);
            ListView lsvLicences = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            lsvLicences.Columns.Add(RsmText.GetString("LicenceDevice"), 160);
            lsvLicences.Columns.Add(RsmText.GetString("Licence"), 160);
            lsvLicences.Columns.Add(RsmText.GetString("LicencePc"), 160);
            foreach (GuiLicense licence in WorkspaceContext.Current.DoipTableManager.DoipTable.guilics)
                lsvLicences.Items.Add(new ListViewItem(new[] { licence.mDeviceName ?? "", licence.mLicCode ?? "", licence.mPcCode ?? "" }));
            Panel pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            Button btnClose = new Button { Text = RsmText.GetString("Close"), DialogResult = DialogResult.OK, Location = new Point(430, 8), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            pnlButtons.Controls.Add(btnClose);
            Controls.Add(lsvLicences);
            Controls.Add(pnlButtons);
            AcceptButton = btnClose;
            CancelButton = btnClose;
        }
    }
}
