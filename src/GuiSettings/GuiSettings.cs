/*
 * Holds parsed GUI settings: Version takes entry 0 of the settings string, and each flag takes its
 * numbered entry or its default.
 */
using System;
using GuiSettings.Attributes;

namespace GuiSettings
{
    public class GuiSettings
    {
        [ValuePosition(0)]
        public string Version { get; set; }

        [ValuePosition(1)]
        [FromVersion("1.0.0.0")]
        [DefaultValue(true)]
        public bool EnableLogHarvesting { get; set; }

        [ValuePosition(2)]
        [FromVersion("1.0.0.0")]
        [DefaultValue(true)]
        public bool EnableGraphics { get; set; }
    }
}
