using System.Drawing;
using System.Windows.Forms;
using be.cyladex.guitable.guitable;

namespace be.cyladex.prosoft.forms.gui
{
    /// <summary>
    /// Lists the display licences of the older kind that the project still holds
    /// (DoipTable.guilics): licence, PC and activation code and device. FormLicentie opens it
    /// while any are left; importing a central unit licence for the same code replaces them.
    /// </summary>
    public class FormLicence : Form
    {
        private readonly ListView lsvGuiLics = new ListView();

        public FormLicence(Form parent)
        {
            Owner = parent;
            Text = "GUI licences";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(560, 260);

            lsvGuiLics.View = View.Details;
            lsvGuiLics.FullRowSelect = true;
            lsvGuiLics.Location = new Point(10, 10);
            lsvGuiLics.Size = new Size(540, 200);
            foreach (string column in new[] { "Licence", "PC code", "Activation code", "Device" })
                lsvGuiLics.Columns.Add(column, 133);
            foreach (GuiLicense lic in WorkspaceContext.Current.DoipTableManager.DoipTable.guilics)
                lsvGuiLics.Items.Add(new ListViewItem(new[] { lic.mLicCode, lic.mPcCode, lic.mActCode, lic.mDeviceName }));

            var btnOK = new Button { Text = "OK", Location = new Point(475, 222), DialogResult = DialogResult.OK };
            Controls.AddRange(new Control[] { lsvGuiLics, btnOK });
            AcceptButton = btnOK;
            CancelButton = btnOK;
        }
    }
}
