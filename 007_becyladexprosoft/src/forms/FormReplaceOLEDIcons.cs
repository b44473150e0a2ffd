using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.oledtable.oledtable;

namespace be.cyladex.prosoft.forms
{
    /// <summary>
    /// Asked when a project file holds OLED icons whose names the icon library already has. Lists
    /// each name with the file's image; mResult tells what the reader does:
    /// KEEP_FILE puts the file's icons in the library, KEEP_BOTH keeps both under a new name for
    /// the file's icon, KEEP_LIBRARY (also when the dialog is closed) leaves the library as it is.
    /// </summary>
    public class FormReplaceOLEDIcons : Form
    {
        public const int KEEP_LIBRARY = 0;
        public const int KEEP_FILE = 1;
        public const int KEEP_BOTH = 2;

        public int mResult = KEEP_LIBRARY;

        private readonly RadioButton rdbKeepFile = new RadioButton { Text = "Use the icons of the file", Checked = true, AutoSize = true };
        private readonly RadioButton rdbKeepBoth = new RadioButton { Text = "Keep both (the file's icons get a new name)", AutoSize = true };
        private readonly RadioButton rdbKeepLibrary = new RadioButton { Text = "Keep the icons of the library", AutoSize = true };

        public FormReplaceOLEDIcons(SortedList<string, OLEDIcon> duplicates)
        {
            Text = "OLED icons";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 330);

            var lblInfo = new Label { Text = "The file holds OLED icons with names the library already has:", Location = new Point(10, 10), AutoSize = true };
            var images = new ImageList { ImageSize = new Size(22, 28), ColorDepth = ColorDepth.Depth32Bit };
            var lsvIcons = new ListView { Location = new Point(10, 32), Size = new Size(400, 170), View = View.Details, SmallImageList = images, FullRowSelect = true };
            lsvIcons.Columns.Add("Name", 380);
            foreach (KeyValuePair<string, OLEDIcon> duplicate in duplicates)
            {
                int index = -1;
                if (duplicate.Value.mOnImage != null)
                {
                    images.Images.Add(duplicate.Value.mOnImage);
                    index = images.Images.Count - 1;
                }
                lsvIcons.Items.Add(new ListViewItem(duplicate.Key, index));
            }

            rdbKeepFile.Location = new Point(10, 212);
            rdbKeepBoth.Location = new Point(10, 236);
            rdbKeepLibrary.Location = new Point(10, 260);
            var btnOK = new Button { Text = "OK", Location = new Point(335, 295), DialogResult = DialogResult.OK };
            btnOK.Click += btnOK_Click;
            Controls.AddRange(new Control[] { lblInfo, lsvIcons, rdbKeepFile, rdbKeepBoth, rdbKeepLibrary, btnOK });
            AcceptButton = btnOK;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (rdbKeepFile.Checked) mResult = KEEP_FILE;
            else if (rdbKeepBoth.Checked) mResult = KEEP_BOTH;
            else mResult = KEEP_LIBRARY;
        }
    }
}
