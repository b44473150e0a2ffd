/*
 * Tags a settings property with a version string; the string is stored as given and never parsed
 * here.
 */
using System;

namespace GuiSettings.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class FromVersionAttribute : Attribute
    {
        public FromVersionAttribute(string supportedFromVersion)
        {
            SupportedFromVersion = supportedFromVersion;
        }

        public string SupportedFromVersion { get; set; }
    }
}
