/*
 * A SortedList keyed by Int32 that adds name lookups by key or by position, a key lookup by
 * position, and a Clone that clones every value.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace NBTTABLE
{
    /// <summary>
    /// A list that sorts on the key value
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TValue"></typeparam>
    [Serializable]
    public class ObjectList<TKey,TValue>:SortedList<Int32,TValue> where TValue:TTObject,ICloneable
    {
        public ObjectList(Int32 grootte):base(grootte) { }
        public ObjectList() : base() { }
        public string GetNameByIndex(int index)
        {
                return Values[index].Name;
        }
        public string GetName(Int32 Ld)
        {
            // A missing key gives an empty string instead of an exception.
            if (ContainsKey(Ld)) return Values[IndexOfKey(Ld)].Name;
            else return "";
        }
        public ObjectList<Int32,TValue> Clone()
        { 
            ObjectList<Int32,TValue> objl = new ObjectList<Int32,TValue>();
            objl.Clear();
            for (int t = 0; t < Count; t++)
	        {
		        // Keys are copied as they are; each value is replaced by the result of its own
		        // Clone through TTObject, cast back to TValue.
		        objl.Add(this.Keys[t], (TValue)((TTObject)this.Values[t]).Clone());
	        }
            return objl;
        }
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            for(int i=0; i<Count;i++)
            {
                info.AddValue("Key",Keys[i]);
                info.AddValue("Value",Values[i]);
            }
        }
        
        /// <summary>
        /// Scans the keys in sorted order for the one whose position equals Index, so it returns -1
        /// when Index is outside 0..Count-1.
        /// </summary>
        public int GetKeyViaIndex(int Index)
        {
            Int32 key = -1;
            foreach (Int32 item in this.Keys)
            {
                if (this.IndexOfKey(item) == Index)
                {
                    key = item;
                    break;
                }
            }
            return key;
        }
    }
}
