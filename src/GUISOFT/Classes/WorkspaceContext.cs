using System.Runtime.InteropServices;

namespace GUISOFT.Classes
{
    /// <summary>
    /// What the running panel shares: the kind of panel (its TDS number) and its settings.
    /// </summary>
    public class WorkspaceContext
    {
        public static WorkspaceContext Current { get; set; }

        public int Tds { get; set; }
        public GuiSettings.GuiSettings CurrentSettings { get; set; }
    }

    public static class WorkSpaceContextFactory
    {
        /// <summary>
        /// No settings string is handed to the panel, so every setting takes its default.
        /// </summary>
        public static WorkspaceContext GetWorkSpaceContext(int tds)
        {
            return new WorkspaceContext
            {
                Tds = tds,
                CurrentSettings = new GuiSettings.GuiSettingsBuilder().BuildGuidSettings(null)
            };
        }
    }

    /// <summary>
    /// Tells Windows whether the machine may go to standby while the panel runs.
    /// </summary>
    public static class PowerSaveUtilities
    {
        private const uint ES_CONTINUOUS = 0x80000000;
        private const uint ES_SYSTEM_REQUIRED = 0x00000001;
        private const uint ES_DISPLAY_REQUIRED = 0x00000002;

        [DllImport("kernel32.dll")]
        private static extern uint SetThreadExecutionState(uint esFlags);

        public static void AllowStandby(bool allow)
        {
            SetThreadExecutionState(allow ? ES_CONTINUOUS : ES_CONTINUOUS | ES_SYSTEM_REQUIRED | ES_DISPLAY_REQUIRED);
        }
    }
}
