/*
 * Holds one label and value pair for an interface's Details list, ordered by its description.
 */
using System;

namespace be.cyladex.nbtfile.classes
{
    public class InterfaceStatusLine : IComparable
    {
        public string Description { get; set; }
        public string Value { get; set; }

        internal InterfaceStatusLine(string desc, string val)
        {
            Description = desc;
            Value = val;
        }

        /// <summary>
        /// Orders by Description; an argument that is not an InterfaceStatusLine compares as equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            if( obj is InterfaceStatusLine)
            {
                InterfaceStatusLine o = (InterfaceStatusLine)obj;
                return  Description.CompareTo(o.Description);
            }
            else
                return 0;
        }
    }
}
