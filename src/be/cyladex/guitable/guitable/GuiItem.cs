/*
 * A serializable WinForms button for the design-time page model that carries function data
 * (FncSet, mFnc, targets) and an icon image taken from a GuiIcon. Images are set through the
 * SetImage overloads, which keep the source GuiIcon in mGuiIcon so the picture can later be
 * rescaled, hidden or restored to its original size. GetObjectData and the protected constructor
 * write and read the same named keys, and Clone round-trips through both, so a clone reloads its
 * image from disk rather than sharing the bitmap. ConvertToGuiButton turns the item into a
 * GuiButton, mapping mFnc to a TTFncSet and copying layout and display settings.
 */
using be.cyladex.guitable.guitable;
using be.cyladex.nbtbase.classes;
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace be.cyladex.guitable.guitable
{
    /// <summary>
    /// Standardklasse voor een knop met extra data achter de knop
    /// Door class serializable te nemen is het mogelijk om deze klasse serieel over te schrijven
    /// </summary>
    [Serializable]
    public class GuiItem : Button, ISerializable
    {
        /// <summary>
        /// Function, load and centrale data; when mFnc is 1001 ConvertToGuiButton builds the
        /// TTFncSet straight from it, otherwise its load is packed into two bytes.
        /// </summary>
        public FncSet mFncSet;
        public int mIcon;
        public int mTextLoc;
        /// <summary>
        /// Hides Button.Text: the caption lives in _text, so assigning it does not change the text
        /// the Button itself draws.
        /// </summary>
        public string Text { get { return _text; } set { _text = value; } }
        /// <summary>
        /// Source icon, kept so SetShowImage, ResetImage and SetImage(x, y) can go back to the
        /// unscaled picture.
        /// </summary>
        private GuiIcon mGuiIcon;
        public Label mLabel;
        public bool mReadOnly = false;
        /// <summary>
        /// 1001 is the value ConvertToGuiButton treats as a plain function set; other values pick
        /// one of the command mappings in its switch.
        /// </summary>
        public int mFnc = 1001;
        public string mFullName;

        private string _text = "";
        public string mTarget = "";
        public Page mPageTarget = null;
        private bool mShowImage = true;
        private bool mScaleImage = true;
        public bool mDefaultOpen = false;
        public bool mPwProtect = false;
        /// <summary>
        /// Passed to GuiButton.SetDisplayRect on conversion.
        /// </summary>
        public Rectangle mDispRect = new Rectangle(0, 0, 320, 240);

        public GuiItem(GuiIcon gi, int icon)
        {
            Image img = gi.mImage;
            mFncSet = new FncSet();
            // Motor icons set function 6 in the new function set.
            if (gi.mMotor) mFncSet.SetFnc(6);
            mIcon = icon;
            mTextLoc = 0;
            Text = "";
            // The size is taken from the image before SetImage, so the scaled copy made there
            // keeps the image's own dimensions.
            this.Size = img.Size;
            SetImage(gi);
            this.FlatStyle = FlatStyle.Flat;
            this.BackColor = Color.Transparent;
            this.Cursor = Cursors.Hand;
        }
        /// <summary>
        /// Builds an item without an image; SetImage must run before any method that reads
        /// mGuiIcon, such as SetShowImage(true), ResetImage or ConvertToGuiButton.
        /// </summary>
        public GuiItem(int fnc, int ld, int icon, string name, string fullName)
        {
            mFncSet = new FncSet(fnc, ld);
            mIcon = icon;
            mTextLoc = 0;
            mFullName = fullName;
            Text = name;
            this.FlatStyle = FlatStyle.Flat;
            this.BackColor = Color.Transparent;
            this.Cursor = Cursors.Hand;
        }

        public void SetScale(bool p)
        {
            // While images are hidden the scale flag is left unchanged.
            if (!mShowImage) return;
            mScaleImage = p;
            if (mScaleImage)
            {
                try
                {
                    // Resizes the button to the current image; if no image is set the exception is
                    // swallowed and the size stays as it was.
                    this.Size = this.Image.Size;
                }
                catch (Exception)
                {
                }
            }
        }

        public bool GetScale()
        {
            return mScaleImage;
        }

        public void SetShowImage(bool show)
        {
            mShowImage = show;
            if (!mShowImage)
                this.Image = null;
            else
            {
                // Restores the original icon picture, not a scaled copy, so the image may no
                // longer match the button size.
                this.Image = mGuiIcon.mImage;
            }
        }

        public bool GetShowImage()
        {
            return mShowImage;
        }

        public void SetImage(GuiIcon gi)
        {
            // Stores a new GuiIcon built from gi's fields rather than gi itself, so later
            // reassignments of gi's fields do not reach this item.
            mGuiIcon = new GuiIcon(gi.mPath, gi.mName, gi.mImage, gi.mIcon, gi.mCyladex, gi.mMotor, gi.mAnimated);
            Image img = gi.mImage;
            if (mScaleImage)
            {
                // Scaled mode stretches the icon to the current button size, e.g. a 64x64 icon on
                // a 32x32 button becomes a 32x32 bitmap.
                this.Image = new Bitmap(img, this.Size);
            }
            else
            {
                this.Image = img;
            }
        }

        public void SetImage(int x, int y)
        {
            try
            {
                // Any failure, such as no stored icon or a zero width or height, leaves the
                // current image unchanged.
                this.Image = new Bitmap(mGuiIcon.mImage, new Size(x, y));
            }
            catch (Exception)
            {
            }
        }

        public void SetImage()
        {
            SetImage(mGuiIcon);
        }
        public void ResetImage()
        {
            this.Image = mGuiIcon.mImage;
        }
        public GuiIcon GetGuiIcon()
        {
            return mGuiIcon;
        }
        public override string ToString()
        {
            // Returns the Button's own Text, which the Text property declared in this class does
            // not set.
            return base.Text;
        }

        public void SetFnc(int fnc)
        {
            // Changing the function clears the targets, the function set and the read-only flag so
            // data from the previous function is not carried into the conversion.
            mFnc = fnc;
            mTarget = "";
            mPageTarget = null;
            mFncSet = new FncSet();
            mReadOnly = false;
        }

        public GuiItem Clone()
        {
            // BinaryFormatter calls GetObjectData and then the protected constructor, so the clone
            // gets a new label and an image reloaded from the icon's path.
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            bf.Serialize(ms, this);
            ms.Position = 0;
            return (GuiItem)bf.Deserialize(ms);

        }
        protected GuiItem(SerializationInfo info, StreamingContext context)
        {
            // Keys must match the names written in GetObjectData; a missing key makes the
            // SerializationInfo getter throw.
            mFncSet = (FncSet)info.GetValue("fncset", typeof(FncSet));
            mIcon = info.GetInt32("icon");
            mTextLoc = info.GetInt32("textloc");
            this.Left = info.GetInt32("xpos");
            this.Top = info.GetInt32("ypos");
            this.Width = info.GetInt32("width");
            this.Height = info.GetInt32("height");
            Text = info.GetString("text");
            mScaleImage = info.GetBoolean("scale");
            mShowImage = info.GetBoolean("showimg");
            mReadOnly = info.GetBoolean("readonly");
            mTarget = info.GetString("target");
            mFnc = info.GetInt32("fnc");
            mPwProtect = info.GetBoolean("pwdprotect");
            mDefaultOpen = info.GetBoolean("defopen");
            mDispRect = (Rectangle)info.GetValue("disprect", typeof(Rectangle));
            mPageTarget = (Page)info.GetValue("pagetarget", typeof(Page));
            mGuiIcon = (GuiIcon)info.GetValue("image", typeof(GuiIcon));
            // The stored bitmap is dropped and reloaded below from the file path.
            mGuiIcon.mImage = null;
            mLabel = new Label();
            mLabel.Location = (Point)info.GetValue("label", typeof(Point));
            mLabel.Text = Text;
            mLabel.BackColor = Color.Transparent;
            string guiPath = mGuiIcon.mPath;
            string engPath = mGuiIcon.mPath;
            // Builds a path from the last folder and the file name, each keeping its leading
            // backslash: "x\icons\lamp.png" gives "\icons\lamp.png"; if that file does not exist
            // the full stored path is used.
            string fileName = engPath.Substring(engPath.LastIndexOf('\\'));
            engPath = engPath.Substring(0, engPath.LastIndexOf('\\'));
            string folderName = engPath.Substring(engPath.LastIndexOf('\\'));
            engPath = engPath.Substring(0, engPath.LastIndexOf('\\'));
            string imgpath = "";
            imgpath = imgpath + folderName + fileName;
            if (!File.Exists(imgpath)) imgpath = guiPath;
            mGuiIcon.SetImage(imgpath);
            Bitmap b = (Bitmap)(mGuiIcon.mImage);
            // When the icon file could not be loaded, the button is left without an image.
            if (b != null)
            {
                b.MakeTransparent();
                if (mShowImage)
                {
                    Size s = new Size(info.GetInt32("imgwidth"), info.GetInt32("imgheight"));
                    // A stored size of 0 means there was no image when saving; each zero side
                    // falls back to 32.
                    if (s.Width == 0) s.Width = 32;
                    if (s.Height == 0) s.Height = 32;
                    this.Image = new Bitmap(b, s);
                }
                else this.Image = null;
            }
            this.FlatStyle = FlatStyle.Flat;
            this.BackColor = Color.Transparent;
            this.Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Writes the keys read back by the protected constructor; the picture is stored through
        /// mGuiIcon and its displayed size as imgwidth and imgheight.
        /// </summary>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand,
            SerializationFormatter = true)]
        public virtual void GetObjectData(
            SerializationInfo info, StreamingContext context)
        {
            info.AddValue("fncset", mFncSet);
            info.AddValue("icon", mIcon);
            info.AddValue("textloc", mTextLoc);
            info.AddValue("xpos", this.Left);
            info.AddValue("ypos", this.Top);
            info.AddValue("width", this.Width);
            info.AddValue("height", this.Height);
            info.AddValue("text", Text);
            info.AddValue("scale", mScaleImage);
            info.AddValue("image", mGuiIcon);
            info.AddValue("showimg", mShowImage);
            info.AddValue("readonly", mReadOnly);
            info.AddValue("defopen", mDefaultOpen);
            info.AddValue("pwdprotect", mPwProtect);
            info.AddValue("disprect", mDispRect);
            try
            {
                // Without a label the location is saved as (0,0).
                info.AddValue("label", mLabel.Location);
            }
            catch (NullReferenceException)
            {
                info.AddValue("label", new Point());
            }
            try
            {
                // With no image both sizes are saved as 0, which the constructor turns into 32.
                info.AddValue("imgwidth", this.Image.Width);
                info.AddValue("imgheight", this.Image.Height);
            }
            catch (NullReferenceException)
            {
                info.AddValue("imgwidth", 0);
                info.AddValue("imgheight", 0);
            }
            info.AddValue("target", mTarget);
            info.AddValue("pagetarget", mPageTarget);
            info.AddValue("fnc", mFnc);
        }

        internal GuiButton ConvertToGuiButton()
        {
            GuiButton gb;
            // 1001 maps straight to the item's function, load and centrale; the last three
            // TTFncSet arguments are fixed.
            if (mFnc == 1001)
                gb = new GuiButton(new TTFncSet((byte)mFncSet.GetFnc(), (short)mFncSet.GetLd(), (byte)mFncSet.mCen, 0, 255, 0), mIcon, mGuiIcon.mMotor, mGuiIcon.mName);
            else
            {
                TTFncSet fs;
                // The load is split big-endian into two bytes: load 300 (0x012C) gives {0x01,
                // 0x2C}.
                byte[] bytes = new byte[] { (byte)((mFncSet.GetLd() & 0xFF00) >> 8), (byte)(mFncSet.GetLd() & 0x00FF) };
                switch (mFnc)
                {
                    case 1010:
                        fs = new TTFncSet(216, 0, 0, 112, (byte)mFncSet.mCen, (byte)mFncSet.GetFnc(), bytes);
                        break;
                    // Both cases need mPageTarget to be set; they store the converted page's
                    // index, so a page with index 0 reports -1, which the byte cast turns into
                    // 255.
                    case 216:
                    case 1002:
                        fs = new TTFncSet(216, 0, 0, 101, 8, (byte)mPageTarget.ConvertToGuiPage(false).GetIndex());
                        break;
                    case 1003:
                        fs = new TTFncSet(216, 0, 0, 113, 0, 0);
                        break;
                    case 1005:
                        fs = new TTFncSet(216, 0, 0, 110, 0, 0);
                        break;
                    // Any other mFnc gives an empty TTFncSet.
                    default:
                        fs = new TTFncSet();
                        break;
                }
                gb = new GuiButton(fs, mIcon, mGuiIcon.mMotor, mGuiIcon.mName);
            }
            gb.Size = this.Size;
            gb.ButtonText = this.Text;
            gb.Location = this.Location;
            gb.mDisplayName = mFullName;
            // The page target is converted without its items.
            if (mPageTarget != null) gb.mPageTarget = mPageTarget.ConvertToGuiPage(false);
            gb.mTextLoc = mTextLoc;
            gb.mReadOnly = mReadOnly;
            gb.mLabel = mLabel;
            gb.mTarget = mTarget;
            gb.mShowImage = mShowImage;
            gb.mScaleImage = mScaleImage;
            gb.mDefaultOpen = mDefaultOpen;
            gb.SetDisplayRect(mDispRect);
            // The image is copied at its current size, so a scaled or resized picture keeps its
            // dimensions.
            if (this.Image != null)
            {
                Size s = new Size(this.Image.Width, this.Image.Height);
                gb.Image = new Bitmap(this.Image, s);
            }
            // Called last, after every display flag and the image have been copied.
            gb.RefreshImage();
            return gb;
        }
    }
}
