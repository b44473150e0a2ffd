/*
 * Names a serial brand and keeps its types in mTypes, sorted by type key, where RS232 looks up a
 * device's type; ToString returns the name.
 */
using System.Collections.Generic;
using be.cyladex.irtable.irtable.serialtype;

namespace be.cyladex.irtable.irtable
{
    public class SerialBrand
    {
        public string mName;
        public SortedList<string, SerialType> mTypes = new SortedList<string, SerialType>();

        public SerialBrand(string name)
        {
            mName = name;
        }
      
        public override string ToString()
        {
            return mName;
        }
    }
}
