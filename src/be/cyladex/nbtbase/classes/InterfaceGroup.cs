using System.Collections.Generic;

namespace be.cyladex.nbtbase.classes
{
    /// <summary>
    /// A named group of interface types (kind number and text) for the interface selection
    /// dialog; Available is false for a group of discontinued types. Types keep the order added.
    /// </summary>
    public class InterfaceGroup
    {
        public bool Available { get; private set; }
        public string Name { get; private set; }
        public List<KeyValuePair<int, string>> Data { get; private set; }

        public InterfaceGroup(bool available, string name)
        {
            Available = available;
            Name = name;
            Data = new List<KeyValuePair<int, string>>();
        }

        public void AddData(int kind, string text)
        {
            Data.Add(new KeyValuePair<int, string>(kind, text));
        }
    }
}
