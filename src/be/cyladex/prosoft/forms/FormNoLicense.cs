/*
 * Builds a dialog from a string array: entry 0 is the title, entry 1 the first label, the entries
 * between become stacked labels, and the last two are the Cancel and Download (OK) button texts.
 * The form size is then derived from the position of the Download button.
 */
using System.Windows.Forms;

namespace be.cyladex.prosoft.forms
{
    public partial class FormNoLicense : Form
    {
        public FormNoLicense(string[] teksten)
        {
            InitializeComponent();
            SuspendLayout();
            AutoSize = true;
            SizeGripStyle = SizeGripStyle.Hide;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = teksten[0];
            lblNoLicFor.Text = teksten[1];
            int top = lblNoLicFor.Bottom + 10;
            // Extra labels use indices 2 to Length−3, e.g. six entries give labels from entries 2
            // and 3; four give none.
            for (int i = 2; i < teksten.Length-2; i++)
            {
                var lbl = new Label();
                lbl.AutoSize = true;
                lbl.Text = teksten[i];
                lbl.Location = new System.Drawing.Point(20, top);
                top = lbl.Bottom + 5;
                Controls.Add(lbl);
            }
            btnCancel = new Button();
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Text = teksten[teksten.Length - 2];
            btnCancel.Size = new System.Drawing.Size(150, 25);
            // Buttons sit side by side, 10 px below the last label, at x 15 and 170.
            btnCancel.Location = new System.Drawing.Point(15, top+10);
            Controls.Add(btnCancel);
            btnDownload = new Button();
            btnDownload.DialogResult = DialogResult.OK;
            btnDownload.Text = teksten[teksten.Length - 1];
            btnDownload.Size = new System.Drawing.Size(150, 25);
            btnDownload.Location = new System.Drawing.Point(170, top+10);
            Controls.Add(btnDownload);
            this.Height = btnDownload.Bottom + 15 + 30;
            // Download's right edge is 170+150=320, so the width becomes 335; the height adds 45
            // below the buttons.
            this.Width = btnDownload.Right + 15;
            ResumeLayout();
        }
    }
}
