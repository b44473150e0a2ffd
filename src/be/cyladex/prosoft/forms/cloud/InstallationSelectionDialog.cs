/*
 * Lists the given installations, tags each item with its InstallationInfo and keeps OK disabled
 * until an item is selected. OK, or a double-click with an item selected, goes through Accept,
 * which stores that item's object and closes with OK. Any other way of closing leaves Result at
 * Cancel and SelectedInstallationInfo null.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.prosoft.Classes.cloud.Models;

namespace be.cyladex.prosoft.forms.cloud
{
    /// <summary>
    /// The cloud installations that already hold one of the project's central units: the user
    /// picks the one the project belongs to. Result is OK with SelectedInstallationInfo set, or
    /// Cancel.
    /// </summary>
    public class InstallationSelectionDialog : Form
    {
        private static readonly System.Resources.ResourceManager RsmText = new System.Resources.ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        private readonly ListView lsvInstallations = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
        private readonly OKCancelPanel okCancelPanel1 = new OKCancelPanel { Dock = DockStyle.Bottom };

        /// <summary>
        /// Starts at Cancel and only Accept changes it, so the caller can read it however the form
        /// was closed.
        /// </summary>
        public DialogResult Result { get; private set; } = DialogResult.Cancel;
        public InstallationInfo SelectedInstallationInfo { get; private set; }

        public InstallationSelectionDialog(IEnumerable<InstallationInfo> installations)
        {
            Text = RsmText.GetString("ChooseInstallation");
            ClientSize = new Size(460, 280);
            lsvInstallations.Columns.Add(RsmText.GetString("Installation"), 300);
            lsvInstallations.Columns.Add(RsmText.GetString("InstallationId"), 120);
            foreach (InstallationInfo installation in installations)
                lsvInstallations.Items.Add(new ListViewItem(new[] { installation.Name ?? "", installation.InstallationId.ToString("D9") }) { Tag = installation });
            Controls.Add(new Label { Text = RsmText.GetString("InstallationsOfProject"), Dock = DockStyle.Top, Height = 24 });
            Controls.Add(lsvInstallations);
            // Bringing the list to the front makes it docked last, so it fills the space left
            // between the top label and the bottom panel.
            lsvInstallations.BringToFront();
            Controls.Add(okCancelPanel1);

            AcceptButton = okCancelPanel1.OKButton;
            CancelButton = okCancelPanel1.CancelButton;
            // OK is enabled only while an item is selected, so Accept always finds one.
            okCancelPanel1.OKButton.Enabled = false;
            lsvInstallations.SelectedIndexChanged += (s, e) => okCancelPanel1.OKButton.Enabled = lsvInstallations.SelectedItems.Count > 0;
            okCancelPanel1.OKButton.Click += (s, e) => Accept();
            lsvInstallations.MouseDoubleClick += (s, e) => { if (lsvInstallations.SelectedItems.Count > 0) Accept(); };
        }

        private void Accept()
        {
            // MultiSelect is false, so this is the only selected item.
            SelectedInstallationInfo = (InstallationInfo) lsvInstallations.SelectedItems[0].Tag;
            Result = DialogResult.OK;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
