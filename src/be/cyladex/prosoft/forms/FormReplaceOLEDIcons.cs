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
        private static readonly System.Resources.ResourceManager RsmText = new System.Resources.ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        private static readonly System.Resources.ResourceManager RsmGui = new System.Resources.ResourceManager("be.cyladex.resources.Resources.GuiRes", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        public const int KEEP_LIBRARY = 0;
        public const int KEEP_FILE = 1;
        public const int KEEP_BOTH = 2;

        public int mResult = KEEP_LIBRARY;

        private readonly RadioButton rdbKeepLibrary = new RadioButton { Text = RsmText.GetString("KeepLibraryIcons"), AutoSize = true, Checked = true };
        private readonly RadioButton rdbKeepFile = new RadioButton { Text = RsmText.GetString("ReplaceByFileIcons"), AutoSize = true };
        private readonly RadioButton rdbKeepBoth = new RadioButton { Text = RsmText.GetString("KeepBothIcons"), AutoSize = true };
        private readonly OKCancelPanel okCancelPanel1 = new OKCancelPanel { Dock = DockStyle.Bottom, CancelVisible = false };

        public FormReplaceOLEDIcons(SortedList<string, OLEDIcon> duplicates)
        {
            Text = RsmText.GetString("OledIconsInLibrary");
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(460, 380);

            ListView lsvIcons = new ListView { View = View.Details, FullRowSelect = true, Location = new Point(8, 8), Size = new Size(444, 240) };
            lsvIcons.Columns.Add(be.cyladex.prosoft.Classes.Resources.ListFormRsm.GetString("Icon"), 200);
            lsvIcons.Columns.Add(RsmText.GetString("Library"), 100);
            lsvIcons.Columns.Add(RsmText.GetString("File"), 100);
            ImageList images = new ImageList { ImageSize = new Size(32, 32) };
            lsvIcons.SmallImageList = images;
            foreach (KeyValuePair<string, OLEDIcon> duplicate in duplicates)
            {
                ListViewItem item = new ListViewItem(duplicate.Key);
                OLEDIcon library;
                item.SubItems.Add(OLEDLibrary.mOledIcons.TryGetValue(duplicate.Key, out library) && library.mCyladex ? RsmText.GetString("Standard") : RsmGui.GetString("User"));
                item.SubItems.Add(duplicate.Value.mCyladex ? RsmText.GetString("Standard") : RsmGui.GetString("User"));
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
