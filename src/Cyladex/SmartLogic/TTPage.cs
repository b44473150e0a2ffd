using System.Collections.Generic;
using System.Drawing;
using be.cyladex.nbtbase.classes;

namespace Cyladex.SmartLogic
{
    public class TTPage
    {        
        /// <summary>
        /// Name of the page (the only webserver reference item)
        /// </summary>
        public string mName;
        /// <summary>
        /// The image used as background
        /// </summary>
        public string mSrc;

        /// <summary>
        /// The Color of the background
        /// </summary>
        public Color mBackColor;
        /// <summary>
        /// All items in thsi page
        /// </summary>
        public List<Item> mItems = new List<Item>();

        public List<Camera> mCams = new List<Camera>();

        /// <summary>
        /// Used by the webserver
        /// </summary>
        public int mKey;

        /// <summary>
        /// Only true if it is the Video Doorphone page, set in LogicManager when user goes to the page
        /// </summary>
        public bool mIsVideoDoorPhonePage = false;

        /// <summary>
        /// CTOR of TTPage
        /// </summary>
        /// <param name="name">Name of the page</param>
        /// <param name="src">Background image</param>
        /// <param name="c">Background color</param>
        /// <param name="key">the number of this page in the webserver</param>
        public TTPage(string name, string src, Color c, int key)
        {
            mName = name;
            mSrc = src;
            mBackColor = c;
            mKey = key;
        }

        /// <summary>
        /// Returns true is there are items on the button
        /// </summary>
        /// <returns>true or false</returns>
        internal bool HasItems()
        {
            if (mItems.Count > 0)
                return true;
            return false;
        }
    }
}
