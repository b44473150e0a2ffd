/*
 * Holds one page of eight buttons and its orientation. Slots run row by row, two columns by four
 * rows when vertical and four columns by two rows when horizontal. CanCoupleRight, CanCoupleBelow
 * and OLEDButton.getSlaveIndex rely on this geometry. setVertical transposes the grid when the
 * orientation changes and keeps each button's coupling and mVertical in step. Clone copies each
 * button through OLEDButton.Clone.
 */
using System;

namespace be.cyladex.oledtable.oledtable
{
    public class OLEDPage : ICloneable
    {
        public int Key { get; set; }
        public String mName;
        private bool mVertical = true;
        /// <summary>
        /// Always 8 slots, each filled by the constructor.
        /// </summary>
        public OLEDButton[] mButtons = new OLEDButton[8];

        public OLEDPage()
        {
            for (int i = 0; i < 8; i++)
                mButtons[i] = new OLEDButton();
        }

        /// <summary>
        /// Creates a page with the given Key; callable only inside this assembly.
        /// </summary>
        internal OLEDPage(int p)
            : this()
        {
            Key = p;
        }

        public bool getVertical()
        {
            return mVertical;
        }

        /// <summary>
        /// Moves each button from (row, column) to (column, row); for example, vertical slot 2 (row
        /// 1, column 0) becomes horizontal slot 1 (row 0, column 1). Because the grid is
        /// transposed, a right coupling becomes a below coupling and the reverse, so the partner
        /// slots stay correct: vertical 2 coupled below with 4 becomes horizontal 1 coupled right
        /// with 2. The button objects are moved, not copied.
        /// </summary>
        public void setVertical(bool vert)
        {
            if (vert == mVertical)
                return;
            OLEDButton[] newb = new OLEDButton[8];
            if (mVertical)
            {
                newb[0] = mButtons[0];
                newb[1] = mButtons[2];
                newb[2] = mButtons[4];
                newb[3] = mButtons[6];
                newb[4] = mButtons[1];
                newb[5] = mButtons[3];
                newb[6] = mButtons[5];
                newb[7] = mButtons[7];
            }
            else
            {
                newb[0] = mButtons[0];
                newb[1] = mButtons[4];
                newb[2] = mButtons[1];
                newb[3] = mButtons[5];
                newb[4] = mButtons[2];
                newb[5] = mButtons[6];
                newb[6] = mButtons[3];
                newb[7] = mButtons[7];
            }
            for (int i = 0; i < 8; i++)
            {
                switch (newb[i].IsCoupled)
                {
                    case OLEDButton.COUPLE_RIGHT:
                        newb[i].IsCoupled = OLEDButton.COUPLE_BELOW; break;
                    case OLEDButton.COUPLE_BELOW:
                        newb[i].IsCoupled = OLEDButton.COUPLE_RIGHT; break;
                }
                newb[i].mVertical = vert; 
            }
            mVertical = vert;
            mButtons = newb;
        }

        /// <summary>
        /// button must be in the range 0 to 7. An existing right coupling is kept. Otherwise a slot
        /// in the right column (odd slots when vertical, 3 and 7 when horizontal) cannot couple
        /// right, and the neighbour must be uncoupled. The vertical argument is used rather than
        /// the stored orientation.
        /// </summary>
        public Boolean CanCoupleRight(int button, Boolean vertical)
        {
            switch (mButtons[button].IsCoupled)
            {
                case OLEDButton.COUPLE_BELOW:
                    return false;
                case OLEDButton.COUPLE_SLAVE:
                    return false;
                case OLEDButton.COUPLE_RIGHT:
                    return true;
                default: //OLEDButton.COUPLE_NONE:
                    if (vertical && button % 2 != 0)
                        return false;
                    else if (!vertical && (button == 3 || button == 7))
                        return false;
                    else if (mButtons[button + 1].IsCoupled == OLEDButton.COUPLE_NONE)
                        return true;
                    else
                        return false;
            }
        }

        /// <summary>
        /// A below coupling needs a slot in the next row, 2 ahead when vertical and 4 ahead when
        /// horizontal, so the last row (6 and 7, or 4 to 7) is refused.
        /// </summary>
        public Boolean CanCoupleBelow(int button, Boolean vertical)
        {
            switch (mButtons[button].IsCoupled)
            {
                case OLEDButton.COUPLE_BELOW:
                    return true;
                case OLEDButton.COUPLE_SLAVE:
                    return false;
                case OLEDButton.COUPLE_RIGHT:
                    return false;
                default: //OLEDButton.COUPLE_NONE
                    if (vertical)
                    {
                        if (button > 5)
                            return false;
                        else if (mButtons[button+2].IsCoupled==OLEDButton.COUPLE_NONE)
                            return true;
                        else
                            return false;
                    }
                    else
                    {
                        if (button > 3)
                            return false;
                        else if (mButtons[button + 4].IsCoupled == OLEDButton.COUPLE_NONE)
                            return true;
                        else
                            return false;
                    }
            }
        }

        
        public object Clone()
        {
            OLEDPage clone = new OLEDPage();
            clone.Key = this.Key;
            clone.mVertical = this.mVertical;
            if (this.mName != null)
                clone.mName = String.Copy(this.mName);
            for (int i = 0; i < 8; i++)
                clone.mButtons[i] = (OLEDButton)this.mButtons[i].Clone();
            return clone;
        }
    }
}
