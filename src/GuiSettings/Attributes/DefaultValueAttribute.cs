/*
 * Supplies the value that GuiSettingsBuilder converts and assigns to a property when the string
 * lacks one.
 */
using System;

namespace GuiSettings.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class DefaultValueAttribute : Attribute
    {
        public DefaultValueAttribute(object defaultValue)
        {
            DefaultValue = defaultValue;
        }
        public object DefaultValue { get; set; }
    }
}
