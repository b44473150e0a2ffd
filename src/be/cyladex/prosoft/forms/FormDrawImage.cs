/*
 * Provides a dialog for drawing an OLED icon that has an on image and an off image. Each image is
 * drawn in its own image panel, which takes its drawing color from a color panel, and is previewed
 * at small size in a picture box. In auto mode the off image follows the on image: every pixel
 * change reported by the on panel is copied to the off panel, and the off editor is disabled. In
 * custom mode the off image is drawn on its own. On OK the small bitmaps are written as PNG files
 * under the common application data folder, and the icon is stored in OLEDLibrary.mOledIcons.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using be.cyladex.prosoft.oled;
using be.cyladex.oledtable.oledtable;
using Bitmap = System.Drawing.Bitmap;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.prosoft.forms
{
    public partial class FormDrawImage : Form
    {
        /// <summary>
        /// Used only to read the localized message and caption strings.
        /// </summary>
        FormMain frmMain;
        /// <summary>
        /// Stays true until the constructor ends. While it is true, switching to auto mode copies
        /// the on image silently instead of asking before the off image is replaced.
        /// </summary>
        bool mInit = true;
        /// <summary>
        /// In edit mode the name box is locked, and saving overwrites the library entry without
        /// asking.
        /// </summary>
        bool mEdit = false;

        /// <summary>
        /// Opens the dialog for a new icon. With no source icon, the auto off mode is selected.
        /// </summary>
        public FormDrawImage(FormMain parent) : this(parent, null, false) { }




        public FormDrawImage(FormMain parent, OLEDIcon oi, bool edit) {
            InitializeComponent();

            frmMain = parent;
            mEdit = edit;

            cplOffState.setOnState(false);
            // These handlers are called by hand so that each image panel starts with its color
            // panel's current color, since no change event has fired yet.
            cplOnState_mColorChanged(cplOnState);
            cplOffState_mColorChanged(cplOffState);
            
            iplOnState.mImageChanged += new ImageChanged(iplOnState_mImageChanged);
            iplOffState.mImageChanged += new ImageChanged(iplOffState_mImageChanged);

            // Setting Checked raises rdbAutoOffState_CheckedChanged at once. Because mInit is
            // still true, the on image is copied to the off panel without a prompt.
            if (oi == null)
                rdbAutoOffState.Checked = true;
            else {
                if (mEdit) {
                    txbName.Text = oi.mName;
                    txbName.Enabled = false;
                }

                // The on image must be loaded before the off mode is chosen, because selecting
                // auto copies whatever the on panel holds at that moment.
                iplOnState.setImageToEdit(oi.mOnImage);
                pbxOn.Image = iplOnState.mSmallBitmap;

                if (oi.mOffImage == null)
                    rdbAutoOffState.Checked = true;
                else {
                    rdbCustomOffState.Checked = true;
                    iplOffState.setImageToEdit(oi.mOffImage);
                    pbxOff.Image = iplOffState.mSmallBitmap;
                }
            }

            mInit = false;
        }

        private void iplOffState_mImageChanged(int x, int y, int onColor) {
            pbxOff.Image = iplOffState.mSmallBitmap;
        }

        private void iplOnState_mImageChanged(int x, int y, int color) {
            pbxOn.Image = iplOnState.mSmallBitmap;

            // In custom mode the off image is independent, so only the on preview is refreshed.
            if (rdbCustomOffState.Checked)
                return;

            // Mirrors just the changed pixel rather than copying the whole image, which keeps the
            // off panel identical to the on panel while auto mode is on.
            iplOffState.SetPixelColor(x, y, color);
            int sum = CalculateSum();
            pbxOff.Image = iplOffState.mSmallBitmap;
        }

        private void cplOnState_mColorChanged(ColorPanel sender) {
            iplOnState.mColor = sender.mColor;
        }

        private void cplOffState_mColorChanged(ColorPanel sender) {
            iplOffState.mColor = sender.mColor;
        }

        private void rdbAutoOffState_CheckedChanged(object sender, EventArgs e) {
            if (rdbAutoOffState.Checked) {
                Cursor = Cursors.WaitCursor;
                // The current off image is copied first because CopyOnImageFrom overwrites it, and
                // the user may still choose to keep it.
                Bitmap oldCustomImage = new Bitmap(iplOffState.mSmallBitmap);

                iplOffState.CopyOnImageFrom(iplOnState);

                // The user is asked only after construction, and only when the copy would lose a
                // visible custom drawing.
                if (!mInit && !ImagesAreEqual(iplOffState.mSmallBitmap, oldCustomImage)) {
                    if (MessageBox.Show(frmMain.RsmText.GetString("msbText64").Replace("\\n", "\n"), "CYLADEX "
                        + frmMain.RsmPro.GetString("Domotic_System"), MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.No) {
                        iplOffState.setImageToEdit(oldCustomImage);
                        pbxOff.Image = oldCustomImage;
                        // Checking the custom button clears the auto button. That raises this
                        // handler again, and its else branch re-enables the off editor.
                        rdbCustomOffState.Checked = true;

                        Cursor = Cursors.Default;
                        return;
                    }
                }

                grbOffState.Enabled = false;
                pbxOff.Image = iplOffState.mSmallBitmap;

                Cursor = Cursors.Default;
            }
            else {
                grbOffState.Enabled = true;
            }
        }

        /// <summary>
        /// Save the icon and close the form.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e) {
            // The name becomes the file name prefix, as in "name-on.png", so a blank name or a dot
            // is refused.
            if (txbName.Text.Trim().Equals("") || txbName.Text.Contains(".")) {
                MessageBox.Show(frmMain.RsmText.GetString("msbText59"), "CYLADEX "
                        + frmMain.RsmPro.GetString("Domotic_System"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            } else {
                try {
                    if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\CYLADEX\\PROSOFT\\OLED Icons"))
                        Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\CYLADEX\\PROSOFT\\OLED Icons");

                    bool replace = false;
                    // Edit mode replaces the entry directly. A new name that already exists is
                    // either refused or replaced after confirmation, so Add below is reached only
                    // for names not yet in the dictionary.
                    if (mEdit)
                        replace = true;
                    else if (OLEDLibrary.mOledIcons.ContainsKey(txbName.Text)) {
                        // Icons flagged mCyladex are never overwritten here; other existing names
                        // need the user's confirmation.
                        if (OLEDLibrary.mOledIcons[txbName.Text].mCyladex) {
                            MessageBox.Show(frmMain.RsmText.GetString("msbText61"), "CYLADEX "
                                + frmMain.RsmPro.GetString("Domotic_System"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        } else {
                            if (MessageBox.Show(frmMain.RsmText.GetString("msbText60"), "CYLADEX "
                                    + frmMain.RsmPro.GetString("Domotic_System"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                                return;
                            replace = true;
                        }
                    }

                    iplOnState.mSmallBitmap.Save(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\CYLADEX\\PROSOFT\\OLED Icons\\" + txbName.Text + "-on.png", ImageFormat.Png);
                    ClsGlb.SetFilePermission(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\CYLADEX\\PROSOFT\\OLED Icons\\" + txbName.Text + "-on.png");

                    // In auto mode no off file is written; the icon is stored with a null off
                    // image instead.
                    if (rdbCustomOffState.Checked) {
                        iplOffState.mSmallBitmap.Save(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\CYLADEX\\PROSOFT\\OLED Icons\\" + txbName.Text + "-off.png", ImageFormat.Png);
                        ClsGlb.SetFilePermission(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\CYLADEX\\PROSOFT\\OLED Icons\\" + txbName.Text + "-off.png");
                    }

                    OLEDIcon icon;
                    if (rdbAutoOffState.Checked)
                        icon = new OLEDIcon(txbName.Text, iplOnState.mSmallBitmap, null, false, 0);
                    else
                        icon = new OLEDIcon(txbName.Text, iplOnState.mSmallBitmap, iplOffState.mSmallBitmap, false, 0);

                    if (replace)
                        OLEDLibrary.mOledIcons[txbName.Text] = icon;
                    else
                        OLEDLibrary.mOledIcons.Add(txbName.Text, icon);

                    DialogResult = DialogResult.OK;
                    Close();
                } catch (Exception ex) {
                    MessageBox.Show(ex.Message, "CYLADEX "
                        + frmMain.RsmPro.GetString("Domotic_System"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Compares only the red channel of each pixel. Different sizes give false. A custom image
        /// whose red values are all zero counts as equal, since replacing it loses nothing.
        /// Example: with custom reds {0,0}, the result is true whatever auto holds; with custom
        /// {0,0x88} and auto {0,0xFF}, the result is false.
        /// </summary>
        private bool ImagesAreEqual(Bitmap auto, Bitmap custom) {
            bool allPixelsOff = true;
            bool metEqPix = true;

            if (auto.Width != custom.Width)
                return false;

            if (auto.Height != custom.Height)
                return false;

            for (int x = 0; x < auto.Width; x++) {
                for (int y = 0; y < auto.Height; y++) {
                    int cust = custom.GetPixel(x, y).R;
                    if (auto.GetPixel(x, y).R != cust)
                        metEqPix = false;
                    if (cust != 0)
                        allPixelsOff = false;
                }
            }

            if (allPixelsOff)
                return true;
            else
                return metEqPix;
        }

        /// <summary>
        /// Packs the 22-wide by 28-high on bitmap row by row into 4-bit pixels, two per byte with
        /// the first pixel in the high nibble. R / 0x11 maps red 0xFF to 15 and red 0x88 to 8. That
        /// gives 22 * 28 / 2 = 308 bytes, over which a Fletcher-style checksum is computed.
        /// </summary>
        private int CalculateSum() {
            int height = 28;
            int width = 22;
            byte[] dataBytes = new byte[height * width / 2];
            int x = 0;

            for (int i = 0; i < height; i++)
                for (int j = 0; j < width; j++) {
                    byte nibble = (byte)(iplOnState.mSmallBitmap.GetPixel(j, i).R / 0x11);
                    if (x % 2 == 0)
                        dataBytes[x / 2] = (byte)(nibble << 4);
                    else
                        dataBytes[x / 2] = (byte)(dataBytes[x / 2] | nibble);
                    x++;
                }


            // Both running sums start at 0xff. The bytes are added in blocks of at most 21 (308 =
            // 14 * 21 + 14, so 15 blocks), and after each block the high byte is folded back into
            // the low byte.
            ushort sum1 = 0xff,
                   sum2 = 0xff;

            int tlen = (width * height / 2);
            int cur = 0;

            while (tlen > 0) {
                int tlen2 = tlen > 21 ? 21 : tlen;
                tlen -= tlen2;

                do {
                    sum1 += dataBytes[cur];

                    cur++;
                    sum2 += sum1;
                    tlen2--;
                } while (tlen2 > 0);

                sum1 = (ushort)((sum1 & 255) + (sum1 >> 8));
                sum2 = (ushort)((sum2 & 255) + (sum2 >> 8));
            }

            // A final fold brings each sum into 8 bits. sum1 goes in the high byte of the result
            // and sum2 in the low byte.
            sum1 = (ushort)((sum1 & 255) + (sum1 >> 8));
            sum2 = (ushort)((sum2 & 255) + (sum2 >> 8));
            byte b1 = (byte)(sum1);
            byte b2 = (byte)(sum2);
            return ((b1 << 8) | b2);
        }

        /// <summary>
        /// Reads the text box directly, so it still returns the entered name after the dialog has
        /// closed.
        /// </summary>
        public string GetName() {
            return txbName.Text;
        }
    }
}
