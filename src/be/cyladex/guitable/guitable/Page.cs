/*
 * Serializable design-time page holding GuiItems and a background image that is kept out of the
 * serialized stream. Images are set from a file or from another Image and in both cases stored as
 * an independent copy; Clone serializes the page and then reattaches the image with
 * SetImage(Image). ConvertToGuiPage turns it into a GuiPage, optionally converting each item to a
 * GuiButton.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Runtime.Serialization;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.guitable.guitable
{
    /// <summary>
    /// Standardklasse voor een pagina met alle verschillende items erop
    /// </summary>
    [Serializable]
    public class Page
    {
        public string mName;
        /// <summary>
        /// Not serialized, so a deserialized Page has no image until SetImage is called; mImageExt
        /// is still saved.
        /// </summary>
        [NonSerialized]
        Image mPic;
        string mImageExt;
        public Color mBackColor;
        public List<GuiItem> items;
        /// <summary>
        /// Data without this field loads with 0, which GetIndex reports as -1.
        /// </summary>
        [System.Runtime.Serialization.OptionalField]
        private int mIndex = 0;

        /// <summary>
        /// De aanmaak van een pagina in de Ide
        /// </summary>
        public Page(string name, Image pic, int index)
        {
            mIndex = index;
            mName = name;
            mPic = pic;
            items = new List<GuiItem>();
            mBackColor = Color.White;
        }

        public Page(string name, int index)
        {
            mIndex = index;
            mName = name;
            mPic = null;
            items = new List<GuiItem>();
            mBackColor = Color.White;
        }

        public Page Clone()
        {
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            bf.Serialize(ms, this);
            ms.Position = 0;

            Page pp = (Page)bf.Deserialize(ms);
            pp.SetImage(this.mPic);
            return pp;
        }

        public override string ToString()
        {
            return mName;
        }

        public int GetIndex()
        {
            try
            {
                if (mIndex == 0) return -1;
                else return mIndex;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Probeert de image aan de page toe te vogen.
        /// </summary>
        /// <param name="filename">De bestandsnaam van de image</param>
        public void SetImage(string filename)
        {
            Image img = null;
            try
            {
                // new Bitmap(filename) keeps the file locked; the BinaryFormatter round-trip makes
                // a copy so the original can be disposed.
                img = new Bitmap(filename);
                BinaryFormatter bf = new BinaryFormatter();
                MemoryStream ms = new MemoryStream();
                bf.Serialize(ms, img);
                ms.Position = 0;
                mPic = (Image)bf.Deserialize(ms);
                // Same four-character rule as GuiPage: "a.png" gives ".png"; a name with no dot or
                // a shorter extension throws and the image and extension are cleared.
                string extention = filename.Substring(filename.LastIndexOf('.'), 4);
                img.Dispose();
                img = null;
                mImageExt = extention;
            }
            catch (Exception)
            {
                if (img != null)
                {
                    img.Dispose();
                    img = null;
                }
                mImageExt = "";
                mPic = null;
            }
        }

        public void SetImage(Image img)
        {
            Image newimage = null;
            try
            {
                // A null or unusable img throws here and leaves mPic null; mImageExt is not
                // touched.
                newimage = new Bitmap(img);
                BinaryFormatter bf = new BinaryFormatter();
                MemoryStream ms = new MemoryStream();
                bf.Serialize(ms, newimage);
                ms.Position = 0;
                mPic = (Image)bf.Deserialize(ms);
                newimage.Dispose();
                newimage = null;
            }
            catch (Exception)
            {
                if (newimage != null)
                {
                    newimage.Dispose();
                    newimage = null;
                }
                mPic = null;
            }
        }

        /// <summary>
        /// Geeft de image van de pagina terug
        /// </summary>
        public Image GetImage()
        {
            return mPic;
        }

        public string GetImageExt()
        {
            return mImageExt;
        }

        internal GuiPage ConvertToGuiPage(bool DoItems)
        {
            // The image reference is passed as is, so both pages share one Image.
            GuiPage p = new GuiPage(this.mName, this.mPic, this.mIndex);
            p.mImageExt = mImageExt;
            p.mBackColor = mBackColor;
            // Page targets are converted with false, so only name, image, index, extension and
            // colour are carried.
            if (DoItems)
            {
                foreach (GuiItem gi in items) p.mItems.Add(gi.ConvertToGuiButton());
            }
            return p;
        }
    }
}
