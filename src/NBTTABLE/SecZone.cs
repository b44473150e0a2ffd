/*
 * A named, serializable object with no members of its own beyond its TTObject base.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace NBTTABLE
{
    [Serializable]
    public class SecZone : TTObject, ICloneable
    {
        public SecZone(String name)
            : base(name)
        {
        }
    }
}
