/*
 * Value holder that pairs function, ld, room, icon and cen codes with a display name, which
 * ToString returns.
 */
using System;

namespace be.cyladex.nbtbase.classes
{
    public class SortItem
    {
        private int mFnc;
        private int mLd;
        private int mRoom;
        private int mIcon;
        public int mCen;

        private string mName;

        /// <summary>
        /// Room and icon come before cen here but after name in the private constructor, so the
        /// arguments are rearranged when chaining.
        /// </summary>
        public SortItem(int fnc, int ld, int room, int icon, int cen)
            : this(fnc, ld, cen, "", room, icon)
        { }

        public SortItem(int fnc, int ld, int cen)
            : this(fnc, ld, cen, "", 0, 0)
        { }

        public SortItem(int fnc, int ld, String name, int cen)
            : this(fnc, ld, cen, name, 0, 0)
        { }

        private SortItem(int fnc, int ld, int cen, String name, int room, int icon)
        {

            mFnc = fnc;
            mLd = ld;

            mRoom = room;
            mIcon = icon;

            mName = name;
            mCen = cen;
        }


        public int GetFnc()
        {
            return mFnc;
        }

        public int GetLd()
        {
            return mLd;
        }

        public int GetRoom()
        {
            return mRoom;
        }


        public int GetIcon()
        {
            return mIcon;
        }


        public override String ToString()
        {
            return mName;
        }


        /// <summary>
        /// The name is set only while it is null or blank, so the first non-blank name, given by a
        /// constructor or by a call, is kept.
        /// </summary>
        public void SetNaam(String n)
        {
            if (mName == null || mName.Trim().Equals(""))
                mName = n;
        }

        public void SetLd(int ld)
        {
            mLd = ld;
        }
    }
}
