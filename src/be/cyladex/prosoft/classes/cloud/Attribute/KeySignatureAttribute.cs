/*
 * Attaches a KeySignatureType to a property, so code reading that property's attributes can tell
 * which key type its value belongs to.
 */
using System;

namespace be.cyladex.prosoft.Classes.cloud.Attribute
{
    [AttributeUsage(AttributeTargets.Property)]
    public class KeySignatureAttribute : System.Attribute
    {
        public KeySignatureType KeySignatureType { get; set; }

        public KeySignatureAttribute(KeySignatureType keySignatureType)
        {
            KeySignatureType = keySignatureType;
        }
    }
}
