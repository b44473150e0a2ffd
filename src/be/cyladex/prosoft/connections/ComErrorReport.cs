/*
 * Collects the result of each step of an update run, plus per-item Servus results, and reports
 * whether any of them failed.
 */
using System.Collections.Generic;

namespace be.cyladex.prosoft.connections
{
    public class ComErrorReport
    {
        public const int NO_SCREEN_DEFINED_IN_NBT = 3;
        public const int COULD_NOT_READ_FILE = 4;
        public const int NO_SCREEN_CONNECTED = 5;
        public const int COULD_NOT_TRANSMIT = 6;

        public const int T_NOT_DONE = 0;
        public const int T_SUCCES = 1;
        public const int T_FAILED = 2;
        public const int T_WARNING = 3;

        /// <summary>
        /// Every status starts as T_FAILED, so a step whose status is never set counts as failed.
        /// </summary>
        public int StartUpError = T_FAILED;
        public int DownloadError = T_FAILED;
        public int WriteFileError = T_FAILED;
        public int TransmitUpgradeError = T_FAILED;
        public int BackUpError = T_FAILED;
        public int InstallUpgradeError = T_FAILED;
        public int TranmitInterfaceBinaries = T_FAILED;
        public bool UpgradeDriversFailed = false;
        public bool RecommendSDFormat = false;

        public SortedList<int, int> ServusCreateErrors = new SortedList<int, int>();
        public SortedList<int, int> ServusTransmitErros = new SortedList<int, int>();

        public ComErrorReport()
        {

        }

        /// <summary>
        /// Returns true when any status from StartUpError to InstallUpgradeError equals T_FAILED,
        /// or when either Servus list contains an error. In these step fields a T_WARNING is not a
        /// failure.
        /// </summary>
        public bool hasErrors(){
            return !(
                StartUpError != T_FAILED &&
                DownloadError != T_FAILED &&
                WriteFileError != T_FAILED &&
                TransmitUpgradeError != T_FAILED &&
                BackUpError != T_FAILED &&
                InstallUpgradeError != T_FAILED &&
                !ContainsErrors(ServusCreateErrors)) || ContainsErrors(ServusTransmitErros);
        }

        /// <summary>
        /// An empty list has no errors. Otherwise any value at or above T_FAILED counts, so
        /// T_WARNING is an error here: values 1 and 3 give true.
        /// </summary>
        private bool ContainsErrors(SortedList<int, int> ServusErrors)
        {
            if (ServusErrors.Count == 0) return false;
            else
            {
                foreach (int s in ServusErrors.Values)
                {
                    if (s >= T_FAILED)
                        return true;
                }
                return false;
            }
        }
    }
}
