/*
 * Gives a settings property its zero-based index among the semicolon-separated entries
 * GuiSettingsBuilder parses.
 */
using System;

namespace GuiSettings.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ValuePositionAttribute : Attribute
    {
        public ValuePositionAttribute(int position)
        {
            Position = position;
        }

        public int Position { get; set; }
    }
}
