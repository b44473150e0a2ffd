/*
 * Tracks upgrade progress for one firmware part number of an interface. InterfaceStatus creates
 * one per .ver part, forwards device upgrade reports to ProcessUpgradeReport, adds up Send, and
 * checks UpgradeFinished to clear the part's bit in its mask. Label and Percentage raise
 * PropertyChanged on every set, even when unchanged, so bound views refresh.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace be.cyladex.nbtfile.classes
{
    public class InterfaceUpgradePartInfo : INotifyPropertyChanged
    {

        public int PartNr { get; set; }

        public static string LabelPropertyName = "Label";
        private string mLabel; 
        public string Label
        {
            get { return mLabel; }
            private set
            {
                mLabel = value;
                RaisePropertyChanged(LabelPropertyName);
            }
        }

        private bool Finished { get; set; }

        public static string PercentagePropertyName = "Percentage";
        int  mPercentage;
        public int Percentage
        {
            get { return mPercentage; }
            private set
            {
                mPercentage = value;
                RaisePropertyChanged(PercentagePropertyName);
            }
        }
        public int Send { get; private set; }

        public bool IncludeInUpgrade { get; set; }
        public bool UpgradeNeeded { get; private set; }

        /// <summary>
        /// Parts that need an upgrade are included by default; a caller can change IncludeInUpgrade
        /// before DoUpgrade builds the mask.
        /// </summary>
        internal InterfaceUpgradePartInfo(int partNr, bool upgradeNeeded)
        {
            Label = "";
            PartNr = partNr;
            Finished = false;
            Percentage = 0;
            UpgradeNeeded = upgradeNeeded;
            IncludeInUpgrade = upgradeNeeded;
        }

        /// <summary>
        /// Switches on report byte 0. Erase reports show byte 5 as the region. Write reports carry
        /// big-endian byte counts at 5-8 (sent) and 9-12 (total), so 1024 of 4096 gives 25 percent.
        /// A reboot marks the part finished, and the remaining listed codes leave the label
        /// unchanged.
        /// </summary>
        internal void ProcessUpgradeReport(byte[] data)
        {
            const int STATUS_BUSY = 3;
            const int STATUS_WRITE_ERASE_BLOCK = 4;
            const int STATUS_UPGRAGE_ERROR = 5;
            const int STATUS_UPGRAGE_COMPLETE = 6;
            const int STATUS_REBOOT = 7;
            const int TDS_STATUS_INIT = 0x01;
            const int TDS_STATUS_UPGRAGE_ERROR_CHECKSUM = 0x5B;
            const int TDS_STATUS_UPGRAGE_ERROR_FILESIZE = 0x5C;
            const int TDS_STATUS_UPGRAGE_ERROR_SIZE = 0x5D;
            const int TDS_STATUS_NOT_OK = 0x02;

            switch (data[0])
            {
                case STATUS_BUSY:
                    Label = "Erasing Flash Region: " + data[5].ToString();
                    break;
                case STATUS_WRITE_ERASE_BLOCK:
                    Send = ConvertToInt(data, 5);
                    long total = ConvertToInt(data, 9);
                    Label = Send.ToString() + " / " + total.ToString();
                    Percentage = (int)((double)Send / (double)total * 100);
                    break;
                case STATUS_REBOOT:
                    Label = "Finished";
                    Finished = true;
                    break;
                case TDS_STATUS_INIT:
                    Label = "Initializing upgrade";
                    break;
                case TDS_STATUS_UPGRAGE_ERROR_CHECKSUM:
                    Label = "Error: Wrong Checksum";
                    break;
                case TDS_STATUS_UPGRAGE_ERROR_FILESIZE:
                    Label = "Error: Wrong file size";
                    break;
                case TDS_STATUS_UPGRAGE_ERROR_SIZE:
                    Label = "Error: Wrong data size";
                    break;
                case TDS_STATUS_NOT_OK:
                    break;
                case STATUS_UPGRAGE_ERROR:
                    break;
                case STATUS_UPGRAGE_COMPLETE:
                    break;
            }
        }

        /// <summary>
        /// Reverses the four bytes so that BitConverter on a little-endian host reads them
        /// big-endian: 00 00 04 00 gives 1024.
        /// </summary>
        private int ConvertToInt(byte[] data, int start)
        {
            byte[] pb = new byte[4];
            Array.Copy(data, start, pb, 0, 4);
            Array.Reverse(pb);
            return BitConverter.ToInt32(pb, 0);
        }

        /// <summary>
        /// Excluded parts count as finished, so a report for an excluded part also clears its bit.
        /// </summary>
        public bool UpgradeFinished()
        {
            return Finished || !IncludeInUpgrade;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyname)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
        }

    }
}
