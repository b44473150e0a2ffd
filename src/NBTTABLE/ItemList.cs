/*
 * Holds function entries as four parallel arrays of function, load, option and central-unit
 * values, plus a count that the constructors set to 0 or to the given value.
 */
using System;

namespace NBTTABLE
{
    #region ItemList
    [Serializable()]
    public class ItemList
    {
        /// <summary>
        /// Stores the arrays by reference and does not check that their lengths match.
        /// </summary>
        public ItemList(int[] f, int[] l, int[] o, int c,int[] cen)
        {
            fnc = f;
            load = l;
            options = o;
            count = c;
            mCen = cen;
        }

        public ItemList(int size)
        {
            fnc = new int[size];
            load = new int[size];
            options = new int[size];
            mCen = new int[size];
            count = 0;
            for (int i = 0; i < size; i++)
            {
                fnc[i] = 0;
                load[i] = 0;
                options[i] = 0;
                mCen[i] = 0;

            }

        }

        /// <summary>
        /// The default size is 50 entries.
        /// </summary>
        public ItemList()
            : this(50)
        {

        }
        public int[] fnc;
        public int[] load;
        public int[] options;
        public int count;

        /// <summary>
        /// Streams that lack this field leave it null, because deserialization runs no field
        /// initializers.
        /// </summary>
        [System.Runtime.Serialization.OptionalField] public int[] mCen = new int[50];

    }
    #endregion
}
