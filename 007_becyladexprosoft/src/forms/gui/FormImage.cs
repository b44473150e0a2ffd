using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.guitable.guitable;

namespace be.cyladex.prosoft.forms.gui
{
    /// <summary>
    /// Picks the image of a GUI button from the loaded GUI icons. The icons are shown with the
    /// 64 px image list FormMain builds from the same list (an icon's position is its image
    /// index); the button's own icon category comes first. OK puts the chosen icon on the button
    /// itself (GuiButton.SetImage) and closes with DialogResult.OK.
    /// </summary>
    public class FormImage : Form
    {
        private readonly GuiButton mButton;
        private readonly ListView lsvIcons = new ListView();
        private readonly Button btnOK;

        public FormImage(SortedList<string, GuiIcon> icons, GuiButton button, ImageList img64, int tds)
        {
            mButton = button;
            Text = "Image";
            FormBorderStyle = FormBorderStyle.Sizable;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(520, 420);

            lsvIcons.Location = new Point(10, 10);
            lsvIcons.Size = new Size(500, 360);
            lsvIcons.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lsvIcons.View = View.LargeIcon;
            lsvIcons.LargeImageList = img64;
            lsvIcons.MultiSelect = false;
            lsvIcons.HideSelection = false;

            var sameCategory = new List<ListViewItem>();
            var others = new List<ListViewItem>();
            for (int i = 0; i < icons.Count; i++)
            {
                GuiIcon gi = icons.Values[i];
                var item = new ListViewItem(gi.mName, i) { Tag = gi };
                (gi.mIcon == button.mIcon ? sameCategory : others).Add(item);
            }
            lsvIcons.Items.AddRange(sameCategory.ToArray());
            lsvIcons.Items.AddRange(others.ToArray());
            foreach (ListViewItem item in lsvIcons.Items)
            {
                if (((GuiIcon)item.Tag).mName == button.mName)
                {
                    item.Selected = true;
                    item.EnsureVisible();
                    break;
                }
            }

            btnOK = new Button { Text = "OK", Location = new Point(350, 382), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            var btnCancel = new Button { Text = "Cancel", Location = new Point(435, 382), Anchor = AnchorStyles.Bottom | AnchorStyles.Right, DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            lsvIcons.DoubleClick += btnOK_Click;
            lsvIcons.SelectedIndexChanged += (s, e) => btnOK.Enabled = lsvIcons.SelectedItems.Count > 0;
            btnOK.Enabled = lsvIcons.SelectedItems.Count > 0;
            Controls.AddRange(new Control[] { lsvIcons, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (lsvIcons.SelectedItems.Count == 0) return;
            mButton.SetImage((GuiIcon)lsvIcons.SelectedItems[0].Tag);
            DialogResult = DialogResult.OK;
        }
    }
}
