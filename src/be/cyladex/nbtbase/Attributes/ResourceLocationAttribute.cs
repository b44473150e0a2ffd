/*
 * Attribute allowed once per field, inherited by derived types, that records an assembly name, a
 * resource base name and a resource property name for that field.
 */
using System;
using System.Reflection.Emit;

namespace be.cyladex.nbtbase.Attributes
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class ResourceLocationAttribute : Attribute
    {
        /// <summary> ctor </summary>
        public ResourceLocationAttribute(String assamblyName, String resourceBaseName, String resourcePropertyName) 
        {
            // Each argument is stored as given, with no check for null or empty; the properties
            // can only be set here.
            AssamblyName = assamblyName;
            ResourceBaseName = resourceBaseName;
            ResourcePropertyName = resourcePropertyName; 
        }

        public String AssamblyName { get; private set; }
        public String ResourceBaseName { get; private set; }
        public String ResourcePropertyName { get; private set; }
    }
}
