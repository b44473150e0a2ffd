/*
 * Runtime page that holds GuiButtons and a background image, built from a Page by
 * Page.ConvertToGuiPage. Most internal methods find a button by its TTAdres through
 * GetItemForAdres, which returns the first match, and return a fixed default when none is found.
 * RemoveDuplicates leaves one button per address, so that lookups and edits by address refer to a
 * single button.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.guitable.guitable
{
    public class GuiPage
    {
        public string mName = "";
        private Image mPic = null;
        public int mRoomSection = 0;
        public string mImageExt;
        public Color mBackColor;
        public List<GuiButton> mItems;
        /// <summary>
        /// 0 means no index; GetIndex reports it as -1 and SetIndex fills it in only while it is
        /// not positive.
        /// </summary>
        private int mIndex = 0;
        public bool mManual = false;
        public bool mVisible = true;

        public GuiPage(string name, Image pic, int index)
            : this(name, index)
        {
            mPic = pic;
        }
        public GuiPage(string name, int index)
            : this(index)
        {
            mName = name;
        }
        /// <summary>
        /// De aanmaak van een pagina in de Ide
        /// </summary>
        public GuiPage(int roomNr)
        {
            mIndex = roomNr;
            mItems = new List<GuiButton>();
            mBackColor = Color.White;
        }

        public GuiPage Clone()
        {
            // The image reference is shared with the original; the buttons are cloned one by one.
            GuiPage pp = new GuiPage(mName, mPic, mIndex);
            pp.mImageExt = mImageExt;
            pp.mRoomSection = mRoomSection;
            pp.mBackColor = mBackColor;
            foreach (GuiButton g in mItems) pp.mItems.Add(g.Clone());
            pp.mManual = mManual;
            pp.mVisible = mVisible;
            return pp;
        }

        public override string ToString()
        {
            return mName;
        }

        public int GetIndex()
        {
            // Index 0 means unset, so a page built with index 0 returns -1.
            if (mIndex == 0) return -1;
            else return mIndex;
        }

        internal void SetIndex(int index)
        {
            // An index already assigned is never replaced.
            if (mIndex > 0) return;
            mIndex = index;
        }

        /// <summary>
        /// Probeert de image aan de page toe te vogen.
        /// </summary>
        /// <param name="filename">De bestandsnaam van de image</param>
        public void SetImage(string filename)
        {
            try
            {
                if (!File.Exists(filename))
                {
                    mImageExt = "";
                    mPic = null;
                    return;
                }
                Image image = Image.FromFile(filename);
                // Copies into a new Bitmap so the loaded Image can be disposed, releasing the file
                // that Image.FromFile keeps locked.
                mPic = new Bitmap(image);
                image.Dispose();
                // Takes the dot and the next three characters: "room.png" gives ".png",
                // "room.jpeg" gives ".jpe"; no dot, or fewer than three characters after it,
                // throws and the catch clears both image and extension.
                string extention = filename.Substring(filename.LastIndexOf('.'), 4);
                mImageExt = extention;
            }
            catch (Exception)
            {
                mImageExt = "";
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

        internal List<TTAdres> GetItems()
        {
            List<TTAdres> addressen = new List<TTAdres>();
            foreach (GuiButton g in mItems)
            {
                // One address per button, hidden ones included, in list order.
                addressen.Add(new TTAdres(g.mFncSet.Centrale, g.mFncSet.mFnc, g.mFncSet.Load));
            }
            return addressen;
        }

        internal void RemoveItem(TTAdres adr)
        {
            GuiButton g = GetItemForAdres(adr);
            if (g == null) return;
            mItems.Remove(g);
        }

        internal ushort GetVisibleItemCount()
        {
            ushort nItems = 0;
            foreach (GuiButton g in mItems)
            {
                if (g.IsVisible()) nItems++;
            }
            return nItems;
        }  

        internal bool CheckScreenIconFor(TTAdres adr, int icon)
        {
            GuiButton g = GetItemForAdres(adr);
            // An address with no button counts as valid.
            if (g == null) return true; 
            return g.CheckScreenIconValid(icon);
        }

        internal Tuple<bool,object> HasItemForIcon(TTAdres adres, int icon, int category)
        {
            GuiButton g = GetItemForAdres(adres);
            if (g == null) return new Tuple<bool, object>(false, null);
            // Stores the category on the button found, even when the icon does not match.
            g.Category = category;
            return new Tuple<bool, object>(g.CheckIconIs(icon), g);
        }

        internal GuiButton AddItemForScreenIcon(TTAdres adres, int icon, int category)
        {
            // Appended to the end without checking for an existing button at this address.
            GuiButton g = new GuiButton(adres, icon);
            g.Category = category;
            mItems.Add(g);
            return g;
        }

        private GuiButton GetItemForAdres(TTAdres adr)
        {
            foreach (GuiButton g in mItems)
            {
                // Linear search using TTAdres.Equals; the first match wins.
                if (g.mFncSet.GetTTAdres().Equals(adr)) return g;
            }
            return null;
        }

        internal bool GetItemVisible(TTAdres adr)
        {
            GuiButton g = GetItemForAdres(adr);
            if (g == null) return false;
            return g.IsVisible();
        }

        internal int GetItemScreenIcon(TTAdres adr)
        {
            GuiButton g = GetItemForAdres(adr);
            // 0 is returned when the address has no button.
            if (g == null) return 0;
            return g.mIcon;
        }

        internal bool GetItemReadOnly(TTAdres adr)
        {
            GuiButton g = GetItemForAdres(adr);
            if (g == null) return false;
            return g.mReadOnly;
        }

        internal bool GetItemProtect(TTAdres adr)
        {
            GuiButton g = GetItemForAdres(adr);
            if (g == null) return false;
            return g.GetProtectionID() != 0;
        }

        /// <summary>
        /// Moves the button so it lands after index other buttons with the same icon: with icons
        /// [A, B, A, A] and index 2 the loop stops at position 3 and inserts it there; index 0 puts
        /// it first and an index larger than the number of matches appends it.
        /// </summary>
        internal void SetItemVisibleAtIndex(TTAdres adr, bool visible, int index)
        {
            GuiButton g = GetItemForAdres(adr);
            if (g != null)
            {
                mItems.Remove(g);
                int i;
                for (i = 0; i < mItems.Count; i++)
                {
                    if (index == 0) break;
                    if (mItems[i].mIcon == g.mIcon) index--;
                }
                mItems.Insert(i, g);
                g.mVisible = visible;
            }
        }

        internal void SetItemProtect(TTAdres adr, bool protect)
        {
            GuiButton g = GetItemForAdres(adr);
            if (g != null)
            {
                // Protection is stored as ID 1 or 0; GetItemProtect treats any non-zero ID as
                // protected.
                if (protect)
                    g.SetProtectionID(1);
                else g.SetProtectionID(0);
            }
        }

        internal void SetItemReadOnly(TTAdres adr, bool ro)
        {
            GuiButton g = GetItemForAdres(adr);
            if (g != null) g.mReadOnly = ro;
        }

        internal void RemoveDuplicates()
        {
            List<TTAdres> adressen = new List<TTAdres>();
            for(int i = 0; i < mItems.Count; i++)
            {
                // Keeps the first button for each address; i is decremented after a removal so the
                // item shifted into position i is checked too.
                if(!adressen.Contains(mItems[i].mFncSet.GetTTAdres()))
                adressen.Add(mItems[i].mFncSet.GetTTAdres());
                else
                {
                    mItems.RemoveAt(i);
                    i--;
                }
            }
        }
    }
}
