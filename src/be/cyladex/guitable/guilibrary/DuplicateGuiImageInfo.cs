/*
 * Represents one image name that exists both in the opened source and in the image library, with
 * the directory it came from, its icon, and whether it is a four-state motor image or a two-state
 * on/off image. Equals and CompareTo match entries by name alone. AddGuiButton collects the
 * buttons that use the name. GetImages pairs each state's library image with the source image for
 * display. AddImageToLibrary passes the source image to GuiImageLibrary, either under its own name
 * or under a numbered name found by probing the library.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using be.cyladex.guitable.exceptions;
using be.cyladex.guitable.guitable;

namespace be.cyladex.guitable.guilibrary
{
    /// <summary>
    /// Individual duplicate in the DupilcateGuiImageCollection class
    /// </summary>
    internal class DuplicateGuiImageInfo : IComparable<DuplicateGuiImageInfo>
    {
        #region properties
        internal string mName { get; private set; }
        /// <summary>
        /// Selects the four motor states with the "-opening.gif" suffix, or the two on/off states
        /// with the "-on.gif" suffix.
        /// </summary>
        internal bool mMotor { get; private set;}
        #endregion
        #region private fields
        /// <summary>
        /// The directory of the GUI becomed from the NBT file open
        /// </summary>
        string mSourceDir;

        /// <summary>
        /// A list of all GuiButtons that use this name of image
        /// </summary>
        List<GuiButton> mButtons = new List<GuiButton>();

        /// <summary>
        /// Witch icon has the GuiImage
        /// </summary>
        string mImageIcon;
        #endregion
        #region constructors
        internal DuplicateGuiImageInfo(string SourceDir, string name, bool motor, string ImageIcon)
        {
            mSourceDir = SourceDir;
            mName = name;
            mMotor = motor;
            mImageIcon = ImageIcon;
        }
        #endregion
        #region internal methods

        internal void AddGuiButton(GuiButton gb)
        {
            // A null button is ignored, so the four-argument AddDuplicateImage overload, which
            // passes null, can register a name without adding a button.
            if (gb == null)
                return;

            mButtons.Add(gb);
        }

        #endregion
        #region public methods
        public int CompareTo(DuplicateGuiImageInfo dgi)
        {
            return mName.CompareTo(dgi.mName);
        }
        public override bool Equals(object obj)
        {
            // Any other type, and null, compares unequal. Entries with the same name are equal
            // even when the motor flag, directory or icon differ, which lets DuplicateGuiImageList
            // merge repeats through IndexOf.
            if (obj is DuplicateGuiImageInfo)
                return CompareTo((DuplicateGuiImageInfo)obj) == 0;
            else
                return false;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
        #region internal methods
        /// <summary>
        /// Returns one two-element array per state, with the library image at [0] and the source
        /// image at [1], in the order opening, opened, closing, closed for motors or on, off
        /// otherwise. The form reads these arrays by position. For a motor, lstLibImgs needs at
        /// least four entries, and two otherwise.
        /// </summary>
        internal List<Image[]> GetImages(bool IconImport)
        {
            List<Image[]> imgList = new List<Image[]>();
            List<Image> lstLibImgs = GuiImageLibrary.GetImages(mName, mMotor, mImageIcon);
            if (mMotor)
            {
                FileInfo fi;
                // For an icon import the path is built from the source directory. For example,
                // SourceDir C:\in and name door give C:\in\door-opening.gif.
                if (IconImport)
                    fi = new FileInfo(mSourceDir + "\\" + mName + "-opening.gif");
                else
                    fi = new FileInfo(GuiImageLibrary.GetFullImageNameFromInstance(mSourceDir, mName, mMotor,false, mImageIcon));
                // The opening path is kept because fi is reused. Each later state swaps only the
                // suffix, so ...\door-opening.gif becomes ...\door-closed.gif.
                string file = fi.FullName;
                //OPENING
                imgList.Add(new Image[] { lstLibImgs[0], GuiImageLibrary.GetImageFromFileInfo(fi) });
                //OPENED
                fi = new FileInfo(file.Replace("-opening.gif", "-opened.gif"));
                imgList.Add(new Image[] { lstLibImgs[1], GuiImageLibrary.GetImageFromFileInfo(fi) });
                //CLOSING
                fi = new FileInfo(file.Replace("-opening.gif", "-closing.gif"));
                imgList.Add(new Image[] { lstLibImgs[2], GuiImageLibrary.GetImageFromFileInfo(fi) });
                //CLOSED
                fi = new FileInfo(file.Replace("-opening.gif", "-closed.gif"));
                imgList.Add(new Image[] { lstLibImgs[3], GuiImageLibrary.GetImageFromFileInfo(fi) });
            }
            else
            {
                FileInfo fi;
                // Same rule for two-state images: C:\in\door-on.gif yields C:\in\door-off.gif
                // further down.
                if (IconImport)
                    fi = new FileInfo(mSourceDir + "\\" + mName + "-on.gif");
                else
                    fi = new FileInfo(GuiImageLibrary.GetFullImageNameFromInstance(mSourceDir, mName, mMotor,false, mImageIcon));
                //ON
                imgList.Add(new Image[] { lstLibImgs[0], GuiImageLibrary.GetImageFromFileInfo(fi) });
                //OFF
                fi = new FileInfo(fi.FullName.Replace("-on.gif", "-off.gif"));
                imgList.Add(new Image[] { lstLibImgs[1], GuiImageLibrary.GetImageFromFileInfo(fi) });
            }
            return imgList;
        }
        /// <summary>
        /// Returns the name the image ends up under in the library.
        /// </summary>
        internal string AddImageToLibrary(bool overwrite, bool IconImport)
        {
            string NewName = mName;
            string OnExstension = "-on.gif";
            if (mMotor)
                OnExstension = "-opening.gif";

            if (!overwrite)
            {
                // The search starts at 1, so for name door the candidates are door1, door2, and so
                // on.
                int i = 1;
                while (true)
                {
                    try
                    {
                        NewName = mName + i.ToString();
                        bool ImageExist = GuiImageLibrary.CheckImageInLibrary(mSourceDir, NewName + OnExstension, mMotor, mImageIcon);
                        if (ImageExist)
                        {
                            // The numbered name is reported as in use, and nothing is added to the
                            // library.
                            return NewName; //not added to library already exist
                        }
                    }
                    catch (be.cyladex.guitable.exceptions.ImageExistInLibraryException)
                    {
                    	// Only this exception moves on to the next number. Any other exception
                    	// leaves the method.
                    	i++;
                        continue;
                    }
                    // The check returned false, so the search ends and this NewName is the one
                    // added.
                    break;
                }
            }
            //add to library
            GuiImageLibrary.AddImageToLibrary(mSourceDir, NewName, mMotor, mImageIcon, IconImport);
            // With overwrite, NewName is still mName, so the image goes in under its original
            // name.
            return NewName;

        }
        #endregion
    }
}
