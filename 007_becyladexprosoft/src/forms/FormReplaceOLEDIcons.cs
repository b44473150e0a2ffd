using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.oledtable.oledtable;

namespace be.cyladex.prosoft.forms
{
    /// <summary>
    /// Asked when an opened file holds OLED icons whose names the icon library already has: the
    /// list shows each icon as the library and the file hold it, and the user keeps the library's,
    /// the file's, or both (the file's then under a new name). mResult holds the choice; a closed
    /// window keeps the library's.
    /// </summary>
    public class FormReplaceOLEDIcons : Form
    {
        public const int KEEP_LIBRARY = 0;
        public const int KEEP_FILE = 1;
        public const int KEEP_BOTH = 2;

        public int mResult = KEEP_LIBRARY;

        private readonly RadioButton rdbKeepLibrary = new RadioButton { Text = "Keep the library's icons", AutoSize = true, Checked = true };
        private readonly RadioButton rdbKeepFile = new RadioButton { Text = "Replace them by the file's icons", AutoSize = true };
        private readonly RadioButton rdbKeepBoth = new RadioButton { Text = "Keep both (the file's get a new name)", AutoSize = true };
        private readonly OKCancelPanel okCancelPanel1 = new OKCancelPanel { Dock = DockStyle.Bottom, CancelVisible = false };

        public FormReplaceOLEDIcons(SortedList<string, OLEDIcon> duplicates)
        {
            Text = "OLED icons already in the library";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(460, 380);

            ListView lsvIcons = new ListView { View = View.Details, FullRowSelect = true, Location = new Point(8, 8), Size = new Size(444, 240) };
            lsvIcons.Columns.Add("Icon", 200);
            lsvIcons.Columns.Add("Library", 100);
            lsvIcons.Columns.Add("File", 100);
            ImageList images = new ImageList { ImageSize = new Size(32, 32) };
            lsvIcons.SmallImageList = images;
            foreach (KeyValuePair<string, OLEDIcon> duplicate in duplicates)
            {
                ListViewItem item = new ListViewItem(duplicate.Key);
                OLEDIcon library;
                item.SubItems.Add(OLEDLibrary.mOledIcons.TryGetValue(duplicate.Key, out library) && library.mCyladex ? "standard" : "user");
                item.SubItems.Add(duplicate.Value.mCyladex ? "standard" : "user");
                if (duplicate.Value.mOnImage != null)
                {
                    images.Images.Add(duplicate.Value.mOnImage);
                    item.ImageIndex = images.Images.Count - 1;
                }
                lsvIcons.Items.Add(item);
            }
            Controls.Add(lsvIcons);

            int y = 256;
            foreach (RadioButton rdb in new[] { rdbKeepLibrary, rdbKeepFile, rdbKeepBoth })
            {
                rdb.Location = new Point(12, y);
                Controls.Add(rdb);
                y += 26;
            }
            Controls.Add(okCancelPanel1);

            AcceptButton = okCancelPanel1.OKButton;
            okCancelPanel1.OKButton.Click += (s, e) =>
            {
                mResult = rdbKeepFile.Checked ? KEEP_FILE : rdbKeepBoth.Checked ? KEEP_BOTH : KEEP_LIBRARY;
                DialogResult = DialogResult.OK;
                Close();
            };
        }
    }
}
