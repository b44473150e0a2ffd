/*
 * Holds one library icon: its name, on and off images, a category number and the cyladex flag.
 * Equality ignores the name and the off image, and compares the flag, the category and the on
 * image pixel by pixel, so two icons loaded under different names can be equal. Save writes the
 * images as name-on.png and name-off.png in the common application data icon folder, which is the
 * naming that OLEDLibrary.readOLEDIcons parses back.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace be.cyladex.oledtable.oledtable
{
    public class OLEDIcon
    {
        public String mName;
        public Image mOnImage;
        public Image mOffImage;
        public bool mCyladex;
        public int mIcon = 0;

        public OLEDIcon(String name, Image onimg, Image ofimg, bool cyladex, int icon)
        {
            mName = name;
            mOnImage = onimg;
            mOffImage = ofimg;
            mCyladex = cyladex;
            mIcon = icon;
        }

        public override bool Equals(object obj)
        {// checks on Icon, Cyladex and on Image
            if (obj.GetType() != typeof(OLEDIcon))
                return false;
            OLEDIcon sel = (OLEDIcon)obj;
            if (sel.mCyladex != mCyladex)
                return false;
            if (sel.mIcon != this.mIcon)
                return false; 
            if (!ImagesAreEqual(new Bitmap(mOnImage), new Bitmap(sel.mOnImage)))
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// After checking the sizes, compares only the red channel of each pixel. It makes one
        /// GetPixel call per pixel on each image, so the cost grows with image area.
        /// </summary>
        private bool ImagesAreEqual(Bitmap img1, Bitmap img2)
        {
            if (img1 == null && img2 == null)
                return true;
            if (img1 == null || img2 == null)
                return false;
            if (img1.Width != img2.Width)
                return false;
            if (img1.Height != img2.Height)
                return false;
            for (int i = 0; i < img1.Width; i++)
            {
                for (int j = 0; j < img1.Height; j++)
                {
                    int red2 = img2.GetPixel(i, j).R;
                    int red = img1.GetPixel(i, j).R;
                    if (red != red2)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The off image is optional and is written only when present.
        /// </summary>
        public void Save()
        {
            mOnImage.Save(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CYLADEX\PROSOFT\OLED Icons\" + this.mName + "-on.png", ImageFormat.Png);
            if(mOffImage!=null)
                mOffImage.Save(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CYLADEX\PROSOFT\OLED Icons\" + this.mName + "-off.png",ImageFormat.Png);
        }
    }
}
