using System;

namespace be.cyladex.prosoft.forms.gui
{
    /// <summary>
    /// Marks an options panel of the output definition form: the kind of output it edits, whether it is the
    /// panel used for that kind by default, and the interface kinds it is made for (none: any interface).
    /// OutputOptionsFactory finds the panels by this attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class OutputOptionsAttribute : Attribute
    {
        public OutputOptionsAttribute(Type outputType, bool isDefault, params global::be.cyladex.nbtbase.constants.Interfaces[] interfaceKinds)
        {
            OutputType = outputType;
            IsDefault = isDefault;
            InterfaceKinds = interfaceKinds;
        }

        public Type OutputType { get; private set; }

        public bool IsDefault { get; private set; }

        public global::be.cyladex.nbtbase.constants.Interfaces[] InterfaceKinds { get; private set; }
    }
}
