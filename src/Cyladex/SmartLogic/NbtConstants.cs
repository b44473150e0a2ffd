/*
 * Shared numbers: the report command kinds set on ReportMessage and the alarm function used for
 * alarm polling.
 */
namespace Cyladex.SmartLogic
{
    public class NbtConstants
    {
        public NbtConstants()
        {
        }

        //ReportMessage
        //Report command
        public const int SEVENSEG_REPORT_COMMAND = 15;
        public const int EXT_REPORT_COMMAND = 16;

        //Fncs
        public const byte FNCALARM = 0x36;
    }
}
