using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using be.cyladex.guitable.exceptions;
using be.cyladex.guitable.guitable;

namespace be.cyladex.guitable.guilibrary
{
    /// <summary>
    /// Class for DuplicateImageCollection.
    /// </summary>
    public class DuplicateGuiImageList : IEnumerable
    {
        #region Private Fields
        /// <summary>
        /// Collection of unique duplicates
        /// </summary>
        private List<DuplicateGuiImageInfo> mList = new List<DuplicateGuiImageInfo>();
        #endregion

        #region Contructor

        /// <summary>
        /// Initializes a new instance of the class
        /// </summary>
        public DuplicateGuiImageList()
        { }

        #endregion

        #region Public Methods

        /// <summary>
        /// Clears the DuplicateImageCollection safely
        /// </summary>
        public void Clear()
        {
            mList.Clear();
        }

        /// <summary>
        /// Add a duplicate image to the collection
        /// </summary>
        /// <param name="SourceDir">Sourcedir where the image is at the moment</param>
        /// <param name="name">Name of the duplicate gui image</param>
        /// <param name="motor">Is the duplicate gui image a motor? </param>
        /// <param name="ImageIcon">Wich icon must have the image?</param>
        public void AddDuplicateImage(string SourceDir, string name, bool motor, string ImageIcon)
        {
            // Passes no button, so the entry is created or found but no button is recorded.
            AddDuplicateImage(SourceDir, name, motor, ImageIcon, null);
        }

        /// <summary>
        /// Add a duplicate image to the collection
        /// </summary>
        /// <param name="SourceDir">Sourcedir where the image is at the moment</param>
        /// <param name="name">Name of the duplicate gui image</param>
        /// <param name="motor">Is the duplicate gui image a motor? </param>
        /// <param name="ImageIcon">Wich icon must have the image?</param>
        /// <param name="gb">The first GuiButton with this gui image</param>
        public void AddDuplicateImage(string SourceDir, string name, bool motor, string ImageIcon, be.cyladex.guitable.guitable.GuiButton gb)
        {
            DuplicateGuiImageInfo dgi = new DuplicateGuiImageInfo(SourceDir, name, motor, ImageIcon);
            // IndexOf uses Equals, which compares only the name, so a second entry with the same
            // name reuses the first one even if its folder, motor flag or icon differ.
            int i = mList.IndexOf(dgi);
            if (i == -1)
                mList.Add(dgi);
            else
                dgi = mList[i];
            // Buttons are collected on whichever entry holds the name, so every button with that
            // image name ends up on one entry; a null button adds nothing.
            dgi.AddGuiButton(gb);
        }

        /// <summary>
        /// Is the list emty?
        /// </summary>
        /// <returns>True if no Duplicates in list</returns>
        public bool IsEmty()
        {
            return mList.Count == 0;
        }

        #endregion
        #region internal methods
        /// <summary>
        /// Get a list with only the names.
        /// </summary>
        /// <returns>A List with names of duplicates</returns>
        internal List<string> GetList()
        {
            // Names come out in insertion order, which is the order the dialog lists them, so a
            // list index here matches a list box index.
            List<string> retList = new List<string>();
            foreach (DuplicateGuiImageInfo dgi in mList)
                retList.Add(dgi.mName);

            return retList;
        }
        internal bool IsMotor(int index)
        {
            // List indexing throws ArgumentOutOfRangeException, not IndexOutOfRangeException, so a
            // bad index still escapes this catch.
            try
            {
                return mList[index].mMotor;
            }
            catch (IndexOutOfRangeException)
            {
                return false;
            }
        }
        /// <summary>
        /// The index must match the order of GetList; each array holds the library image first and
        /// the file image second.
        /// </summary>
        internal List<Image[]> GetImages(int index, bool IconImport)
        {
            return mList[index].GetImages(IconImport);
        }
        #endregion
        #region IEnumerable Members

        /// <summary>
        /// Enumerates the entries themselves, which the dialog walks when it writes images to the
        /// library.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return mList.GetEnumerator();
        }

        #endregion

    }
}
