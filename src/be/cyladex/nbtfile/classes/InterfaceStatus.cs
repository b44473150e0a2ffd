/*
 * Tracks the reported status of one bus interface. The constructor decodes a raw packet holding
 * the address, error code, TDS number and part index, version bytes, upgrade mask and status
 * registers. SetInterface compares that data with the configured interface and fills the status
 * and info texts, and GetDataGridViewRow then renders the result as a grid row. Upgrade data comes
 * from tdsN.ver files under the application's bin folder and drives the InterfaceUpgradePartInfo
 * list. DoUpgrade sets the mUpgrading bitmask and raises UpgradeStartEvent; ProcessUpgradeReport
 * feeds device reports to the parts, clears finished bits, and raises UpgradeFinishedEvent when
 * the mask is empty.
 */
using be.cyladex.nbtfile.doip;
using be.cyladex.resources.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using be.cyladex.dalitable.dalitable;

namespace be.cyladex.nbtfile.classes
{
    public class InterfaceStatus : INotifyPropertyChanged
    {
        /// <summary>
        /// Shared by all instances and by the static GetErrorString; every status and info text is
        /// looked up from it by key.
        /// </summary>
        private static ResourceManager RsmText = new ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(ProsoftNames).Assembly);

        /// <summary>
        /// Configured interface set by SetInterface; null before that or when none matched, and
        /// hasTDSError and hasIndexError treat null as a mismatch.
        /// </summary>
        private TTInterface mInterface = null;
        /// <summary>
        /// Status register bytes: byte 1 holds the flag bits defined below and byte 2 the voltage.
        /// Null when the packet carries none, which selects the simpler row layout and an empty
        /// voltage.
        /// </summary>
        private byte[] mStatusBytes;
        /// <summary>
        /// Slot 0 is the main software version; slots 1 to 14 hold per-part versions when the
        /// packet is long enough and stay 0 otherwise. The .ver part numbers index into it.
        /// </summary>
        private byte[] mVersieBytes;
        /// <summary>
        /// Last row built by GetDataGridViewRow; the upgrade and memory progress updates write into
        /// this row.
        /// </summary>
        private DataGridViewRow mRow = null;

        /// <summary>
        /// TDS number with bit 15 (the part flag) removed; 0 when the device reported none.
        /// </summary>
        public int mTDS;
        public BusAdres mAdres;
        private string mName;

        private string StatusString;
        private string InfoString = "";
        /// <summary>
        /// False until SetInterface runs, and set back to false for error codes 111 and 128 when no
        /// interface matched; while false, no grid row is produced.
        /// </summary>
        private bool mRelevantInfo = false;
        /// <summary>
        /// Error byte: SetInterface treats values up to 100 as a reply, formatted as a try count
        /// when an interface matches, and values above 100 as error codes.
        /// </summary>
        internal byte mError;
        /// <summary>
        /// Part index: 0 when there is no TDS, 1 for the first part, and 2 when bit 15 of the TDS
        /// word is set.
        /// </summary>
        internal byte mIndex;

        /// <summary>
        /// Masks for status byte 1; GetRegisterStatusList tests 0x01 and 0x02 as literals.
        /// </summary>
        private const int STATUS_TSENS_MALFUNCTION = 0x01;
        private const int STATUS_DCDC_OVERHEAT = 0x02;
        private const int STATUS_EXTERNAL_OVERRIDE = 0x04;
        private const int STATUS_VOLTAGE_TOLOW = 0x08;
        private const int STATUS_ADC_MALFUNCTION = 0x10;
        private const int STATUS_MOTION_MALFUNCTION = 0x20;

        private static string INT_MALFUNCTION = "Interface Malfunction";
        private static string INT_ERROR = "Interface Error";
        private static string INT_MESSAGE = "Interface Message";
        private static string INT_WARNING = "Interface Warning";


        /// <summary>
        /// Hardware version; a .ver HW line must equal it exactly, and it selects the upgrade
        /// subfolder.
        /// </summary>
        internal byte HWversion = 0;
        internal byte TableVersion = 0;
        /// <summary>
        /// Bitmask of parts being upgraded, with bit n for part n. It is read from the packet, set
        /// by DoUpgrade and cleared bit by bit in ProcessUpgradeReport.
        /// </summary>
        public int mUpgrading = 0;
        /// <summary>
        /// Shown in the progress cell: 1 Waiting, 2 Ready, 3 Error; any other value leaves the cell
        /// blank.
        /// </summary>
        private byte memoryProgressStatus = 0;
        /// <summary>
        /// Position of the upgrade cell in the row built by GetDataGridViewRow: address, name,
        /// status, info, upgrade, and so on.
        /// </summary>
        private static int UPGRADE_COLUMN_INDEX = 4;

        /// <summary>
        /// Holds one entry per part number listed in the .ver file, filled by the constructor.
        /// </summary>
        public List<InterfaceUpgradePartInfo> UpgradeParts = new List<InterfaceUpgradePartInfo>();

        /// <summary>
        /// Packet layout: bytes 0-2 are the address, 3 the error, 4-5 a big-endian TDS word and 6
        /// the main version. At least seven bytes are read without a length check.
        /// </summary>
        public InterfaceStatus(byte[] data)
        {
            mName = "???";
            StatusString = RsmText.GetString("OK");
            int addressPart1 = data[0];
            int addressPart2 = data[1];
            int addressPart3 = data[2];
            if (addressPart3 < 0) addressPart3 += 256;      // case of interface 255
            mError = data[3];
            mAdres = new BusAdres(addressPart1, addressPart2, addressPart3);
            // Example: bytes 0x80 0x0A give 32778; bit 15 is set, so mIndex becomes 2 and the mask
            // leaves TDS 10.
            mTDS = (data[4] * 256) + data[5];
            mIndex = 1;
            if ((mTDS & 32768) != 0)
            {
                mIndex = 2;
            }
            // A zero TDS overrides the index to 0 and skips the mask.
            if (mTDS == 0)
            {
                mIndex = 0;
            }
            else
            {
                mTDS &= 32767;
            }

            mVersieBytes = new byte[15];
            mStatusBytes = null;
            mVersieBytes[0] = data[6];
            if (data.Length > 7)
            {
                // Packets of 8 to 24 bytes hold only status bytes after byte 6; longer packets
                // carry part versions and upgrade data first.
                if (data.Length < 25)
                {
                    mStatusBytes = new byte[data.Length - 7];
                    Array.Copy(data, 7, mStatusBytes, 0, mStatusBytes.Length);
                }
                else
                {
                    // Bytes 7-20 go into version slots 1-14; byte 21 is hardware, 22 the table
                    // version, 23-24 the big-endian upgrade mask, 25 memory progress, and anything
                    // from 26 on becomes the status bytes.
                    Array.Copy(data, 7, mVersieBytes, 1, 14);
                    HWversion = data[21];
                    TableVersion = data[22];
                    mUpgrading = (data[23] << 8) | data[24];
                    if (data.Length > 25) memoryProgressStatus = data[25];
                    if (data.Length > 26)
                    {
                        mStatusBytes = new byte[data.Length - 26];
                        Array.Copy(data, 26, mStatusBytes, 0, mStatusBytes.Length);
                    }
                }
            }

            // Must come after the decoding above, because the upgrade info reads mTDS, mUpgrading
            // and mVersieBytes; with no .ver file the part list stays empty.
            SortedList<int, bool> upgradeInfo = GetUpgradeInfo();
            foreach( var i in upgradeInfo)
            {
                UpgradeParts.Add(new InterfaceUpgradePartInfo(i.Key,i.Value));
            }
        }

        /// <summary>
        /// Called after construction; a null argument means no configured interface matched the
        /// packet's address.
        /// </summary>
        public void SetInterface(TTInterface interf)
        {
            mRelevantInfo = true;
            if (interf != null)
                SetExistingInterface(interf);
            else
                SetEmptyInterface();
        }

        private void SetEmptyInterface()
        {
            this.mInterface = null;
            // An error byte up to 100 means the device answered although no interface is
            // configured for it, so it is reported along with its TDS and part.
            if (this.mError <= 100)
            {
                StatusString = RsmText.GetString("ERROR");
                InfoString = RsmText.GetString("InterfaceFound");
                if (mTDS != 0)
                {
                    if (mIndex == 1)
                        InfoString += " (TDS" + mTDS.ToString() + ")";
                    else
                        InfoString += " (TDS" + mTDS.ToString() + ", second part)";
                }
                return;
            }
            // Other codes above 100 show a numbered bus error; codes 111 and 128 leave this status
            // out of the grid.
            if (this.mError != 111 && this.mError != 128)
            {
                StatusString = RsmText.GetString("ERROR");
                InfoString = string.Format(RsmText.GetString("BUS_ERROR_NR"), this.mError);
                return;
            }
            mRelevantInfo = false;
        }

        private void SetExistingInterface(TTInterface interf)
        {
            // Stored first, because hasTDSError and hasIndexError compare against it.
            this.mInterface = interf;
            // While upgrading, a device that reports TDS 0 takes the configured TDS, so .ver and
            // .bin lookups still find their files.
            if (mUpgrading != 0 && mTDS == 0)
            {
                mTDS = interf.mTDS;
            }
            this.mName = "TDS" + interf.mTDS.ToString() + " " + interf.mName;
            if (this.mError <= 100)
            {
                // A non-zero try count is put in front of the info text.
                if (this.mError != 0) InfoString = string.Format(RsmText.GetString("NumberOfTries") + ", ", this.mError);
                // A TDS mismatch ends the checks here; TDS 15017 and 15018 keep status OK despite
                // the mismatch.
                if (hasTDSError())
                {
                    // Exception for this interface
                    Boolean error = true;
                    if (mTDS == 15018 ||
                        mTDS == 15017)
                    {
                        error = false;
                    }
                    if (error)
                    {
                        this.StatusString = RsmText.GetString("ERROR");
                        InfoString += string.Format(RsmText.GetString("TDSFound"), "TDS" + mTDS.ToString());
                    }
                    return;
                }

                // mIndex is 1 or 2 when this is true, so the else branch below reports the second
                // part.
                if(hasIndexError())
                {
                    this.StatusString = RsmText.GetString("ERROR");

                    // TDS 13610 with a main version below 4 is accepted when configured as index
                    // 2.
                    if (mTDS == 13610 &&
                        GetVersion(0) < 4 &&
                        interf.mIndex == 2)
                    {
                        StatusString = RsmText.GetString("OK");
                    }
                    else 
                    if (mIndex == 1)
                    {
                        InfoString = RsmText.GetString("InterfaceFound");
                        if (mTDS != 0) InfoString += " (TDS" + mTDS.ToString() + ", first part)";
                    }
                    else
                    {
                        InfoString = RsmText.GetString("InterfaceFound");
                        if (mTDS != 0) InfoString += " (TDS" + mTDS.ToString() + ", second part)";
                    }

                }

                return;
            }
  
            // For an error byte above 100, status shows the code and info gets the interface text
            // from GetErrorString.
            StatusString = RsmText.GetString("ERROR") + " (" + this.mError.ToString() + ")";
            InfoString = InterfaceStatus.GetErrorString(this.mError, true);
        }

        /// <summary>
        /// True when no interface is set, or when both indexes are known and differ; an index of 0
        /// on the packet matches any.
        /// </summary>
        private bool hasIndexError()
        {
            if (mInterface == null) return true;
            if (mIndex != 0 && mIndex != mInterface.mIndex) return true;
            return false;
        }

        /// <summary>
        /// True when no interface is set, or when the packet's TDS is non-zero and differs; a TDS
        /// of 0 matches any.
        /// </summary>
        private bool hasTDSError()
        {
            if (mInterface == null) return true;
            if (mTDS != 0 && mTDS != mInterface.mTDS) return true;
            return false;
        }


        /// <summary>
        /// Codes 101-127 map to shared resource texts; any other code goes to a resource lookup
        /// when interf is true, or to GetDeviceErrorString when it is false.
        /// </summary>
        public static string GetErrorString(byte error, bool interf)
        {
            string result = "";
            switch (error)
            {

                case 110:
                    result = RsmText.GetString("DIAGNOSTICS_AUTOBUS_Busy");
                    break;
                case 111:
                    result = RsmText.GetString("InterfaceNotFound");
                    break;
                case 112:
                    result = RsmText.GetString("DIAGNOSTICS_SendTimeout");
                    break;
                case 113:
                case 114:
                    result = RsmText.GetString("DIAGNOSTICS_AUTOBUS_conflict");
                    break;
                case 120:
                case 121:
                case 122:
                case 123:
                case 124:
                case 125:
                case 126:
                case 127:
                    result = RsmText.GetString("DIAGNOSTICS_DataCorrupt");
                    break;
                case 101:
                case 102:
                case 103:
                case 104:
                case 105:
                case 106:
                case 107:
                case 108:
                case 109:
                case 115:
                    result = RsmText.GetString("DIAGNOSTICS_InternalError");
                    break;
                default:
                    if (interf)
                        result = RsmText.GetString("Status: " + error.ToString());
                    else
                        result = GetDeviceErrorString(error);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Device codes 5 to 9 index the DaliDimmer.DALI_ERRORS table by value; unmatched codes
        /// fall back to "Error: " plus the number.
        /// </summary>
        private static string GetDeviceErrorString(byte error)
        {
            switch (error)
            {
                case 255:
                    return "Data?";
                case 250:
                    return "Loop?";
                case 251:
                    return "Wait.";
                case 254:
                    return "Sens?";
                case 253:
                    return "Error?";
                case 252:
                    return "Power?";
                case 240:
                    return "Version?";
                case 249:
                    return "Slave?";
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                    return DaliDimmer.DALI_ERRORS[(int)error];
                case 3:
                    return "Communication Central unit";
                case 4:
                    return "Overheat";
                case 10:
                    return "HVAC error: ";
            }
            return "Error: " + error.ToString();
        }



        /// <summary>
        /// Builds the Details list: flag lines appear only when status byte 1 is non-zero, followed
        /// by a voltage line when a voltage is available.
        /// </summary>
        public BindingList<InterfaceStatusLine> GetRegisterStatusList()
        {
            BindingList<InterfaceStatusLine> statusLines = new BindingList<InterfaceStatusLine>();

            if (ContainsError())
            {
                // Bit 0 (sensor) takes precedence over bit 1 (overheat), so at most one of the two
                // is listed.
                if ((this.mStatusBytes[1] & 1) != 0)
                    statusLines.Add(new InterfaceStatusLine( INT_MALFUNCTION,"T sensor"));
                else if ((mStatusBytes[1] & 2) != 0)
                    statusLines.Add(new InterfaceStatusLine( INT_ERROR, "Overheat"));
                if ((mStatusBytes[1] & STATUS_EXTERNAL_OVERRIDE) != 0)
                    statusLines.Add(new InterfaceStatusLine( INT_MESSAGE, "External override"));
                if ((mStatusBytes[1] & STATUS_MOTION_MALFUNCTION) != 0)          
                    statusLines.Add(new InterfaceStatusLine(INT_MESSAGE, "Motion detector"));
                // An AD convertor fault replaces the low-voltage warning, and GetAutobusVoltage
                // also returns empty in that case.
                if (HasADConvertorError() )
                    statusLines.Add(new InterfaceStatusLine( INT_MALFUNCTION, "AD convertor"));
                else if ((mStatusBytes[1] & STATUS_VOLTAGE_TOLOW) != 0)
                    statusLines.Add(new InterfaceStatusLine(INT_WARNING, "AUTOBUS voltage to low"));
            }

            String voltage = GetAutobusVoltage();
            if ( voltage != "" )
            {
                statusLines.Add(new InterfaceStatusLine( "AUTOBUS voltage", voltage));
            }
            return statusLines;
        }

        /// <summary>
        /// Status byte 2 is in tenths of a volt, so 235 gives "23.5 V", formatted with the current
        /// culture. The result is empty when there is no byte 2 or the ADC flag is set.
        /// </summary>
        private String GetAutobusVoltage()
        {
            if (mStatusBytes == null) return "";
            if (mStatusBytes.Length <= 2) return "";
            if (HasADConvertorError()) return "";
            return ((((double)this.mStatusBytes[2]) / 10.0)).ToString() + " V";
        }

        private bool HasADConvertorError()
        {
            if (mStatusBytes == null) return false;
            if ((mStatusBytes[1] & STATUS_ADC_MALFUNCTION) != 0) return true;
            return false;
        }
        /// <summary>
        /// Any non-zero flag byte counts as an error, which also turns the Details button red.
        /// </summary>
        private bool ContainsError()
        {
            if (mStatusBytes == null) return false;
            if (mStatusBytes.Length <= 1) return false;
            return mStatusBytes[1] != 0;
        }

        /// <summary>
        /// Upgrading takes precedence over an available upgrade, which takes precedence over the
        /// version text; version 0 shows nothing.
        /// </summary>
        private string GetVersionString()
        {
            if (mUpgrading != 0)    // Upgrading
                return "Upgrading";
            if (UpgradeAvailable())
                return "Upgrade";
            if (mVersieBytes[0] == 0) return "";
            return "V" + mVersieBytes[0].ToString();
        }

        /// <summary>
        /// An out-of-range index returns 0 through the catch instead of throwing.
        /// </summary>
        public int GetVersion(int nr)
        {
            try
            {
                return mVersieBytes[nr];
            }
            catch (System.Exception)
            {
                return 0;
            }
        }
        public string GetName()
        {
            return this.mName;
        }

        private string GetAddressString()
        {
            if (this.mAdres == null)
            {
                return "";
            }
            return this.mAdres.GetAdresString();
        }


        private bool HasStatusInfo()
        {
            return this.mStatusBytes != null;
        }

        /// <summary>
        /// Returns null when SetInterface marked the status irrelevant. Cells are 0 address, 1
        /// name, 2 status, 3 info, 4 upgrade, 5 voltage, 6 details and 7 memory progress; SetValues
        /// fills the first seven.
        /// </summary>
        public DataGridViewRow GetDataGridViewRow( )
        {
            if (!mRelevantInfo) return null;
            mRow = new DataGridViewRow();
            mRow.Cells.Add(new DataGridViewTextBoxCell());
            mRow.Cells.Add(new DataGridViewTextBoxCell());
            mRow.Cells.Add(new DataGridViewTextBoxCell());
            mRow.Cells.Add(new DataGridViewTextBoxCell());

            // Button cells carry this object in Tag so a click handler can reach the status; the
            // plain text cell gets a Tag only when matching upgrade files exist.
            if ((mUpgrading != 0) || UpgradeAvailable())
            {
                DataGridViewButtonCell upgradeCell = new DataGridViewButtonCell();
                upgradeCell.Tag = this;
                upgradeCell.FlatStyle = FlatStyle.Flat;
                upgradeCell.Style.Padding = new Padding(5, 1, 5, 1);
                mRow.Cells.Add(upgradeCell);
            }
            else
            {
                DataGridViewTextBoxCell upgradeCell = new DataGridViewTextBoxCell();
                if (UpgradeFilesAvailable()) upgradeCell.Tag = this;
                mRow.Cells.Add(upgradeCell);
            }

            mRow.Cells.Add(new DataGridViewTextBoxCell());
            // Without status bytes, the voltage and details cells stay empty text cells.
            if (!HasStatusInfo())
            {
                mRow.Cells.Add(new DataGridViewTextBoxCell());
                mRow.SetValues(new string[] {
                    this.GetAddressString(),
                    this.mName,
                    this.StatusString,
                    this.InfoString,
                    this.GetVersionString(),
                    "",
                    ""
                });
            }
            else
            {
                DataGridViewButtonCell cell2 = new DataGridViewButtonCell();
                cell2.Tag = this;
                cell2.FlatStyle = FlatStyle.Flat;
                cell2.Style.Padding = new Padding(5, 1, 5, 1);
                if (this.ContainsError())
                {
                    cell2.Style.BackColor = System.Drawing.Color.Red;
                }
                else
                    cell2.Style.BackColor = System.Drawing.Color.LightGreen;
                mRow.Cells.Add(cell2);
                mRow.SetValues(new String[] {
                    this.GetAddressString(),
                    this.mName,
                    this.StatusString,
                    this.InfoString,
                    this.GetVersionString(),
                    this.GetAutobusVoltage(),
                    "Details"
                });
             }

            // Tagged with the shared tracker object, so DoUpdateMemoryReport can find this cell by
            // reference.
            var cell = new be.cyladex.prosoft.forms.Controls.DataGridViewProgressCell();
            cell.Tag = _memoryCellTracker;
            if (memoryProgressStatus == 1) cell.Value = "Waiting";
            if (memoryProgressStatus == 2) cell.Value = "Ready";
            if (memoryProgressStatus == 3) cell.Value = "Error";

            mRow.Cells.Add(cell);

            return mRow;
        }
        /// <summary>
        /// Requires more than two non-empty .ver lines and met HW and SW requirements; any
        /// exception counts as false.
        /// </summary>
        private bool UpgradeFilesAvailable()
        {
            try
            {
                var lines = GetVersionLines();
                if (lines.Count > 2)
                    if (SoftAndHardWareOKForUpgrade(lines)) return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Offers an upgrade only for a matching TDS and index, an error byte up to 100, met HW and
        /// SW requirements, and at least one part whose file version exceeds the device's slot. For
        /// example, the line "2:7" with slot 2 at 5 returns true.
        /// </summary>
        private bool UpgradeAvailable()
        {
            if (!hasTDSError() &&
                !hasIndexError() &&
                mError <= 100)
            {
                // upgrade version
                try
                {
                    var lines = GetVersionLines();
                    if (!SoftAndHardWareOKForUpgrade(lines)) return false;

                    foreach (var item in lines)
                    {
                        var parts = item.Split(':');
                        byte val = Byte.Parse(parts[1]);
                        if (parts[0] != "HW" && parts[0] != "SW")
                        {
                            int nr = int.Parse(parts[0]);
                            if (mVersieBytes[nr] < val) return true;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            return false;
        }

        /// <summary>
        /// .ver lines have the form key:value. HW must equal HWversion and SW is a minimum for
        /// version slot 0; a malformed line throws to the caller's catch.
        /// </summary>
        private bool SoftAndHardWareOKForUpgrade(IEnumerable<string> lines)
        {
            //tds file can contain requirements for HW and SW
            foreach (var item in lines)
            {
                var parts = item.Split(':');
                byte val = Byte.Parse(parts[1]);
                if (parts[0] == "HW")
                {
                    if (HWversion != val) return false;
                }

                if (parts[0] == "SW")
                {
                    if (mVersieBytes[0] < val) return false;
                }
            }
            return true;
        }

        public void FireFinishEvent(BusAdres busAdres)
        {
            if (UpgradeFinishedEvent == null) return;
            UpgradeFinishedEvent(busAdres);
        }
        /// <summary>
        /// Maps each .ver part number to whether it should be marked. When idle, a part is marked
        /// if its file version is above the device's slot; when upgrading, if its bit is set in
        /// mUpgrading. A parse failure or duplicate part number ends the loop in the catch, keeping
        /// the parts added so far.
        /// </summary>
        internal SortedList<int, bool> GetUpgradeInfo()
        {
            SortedList<int, bool> r = new SortedList<int, bool>();

            try
            {
                var lines = GetVersionLines();

                if (mUpgrading == 0)
                {
                    foreach (var line in lines)
                    {
                        var parts = line.Split(':');
                        if (parts[0] != "HW" && parts[0] != "SW")
                        {
                            int nr = int.Parse(parts[0]);
                            byte version = byte.Parse(parts[1]);
                            r.Add(nr, version > this.mVersieBytes[nr]);
                        }
                    }
                }
                else
                {
                    foreach (var line in lines)
                    {
                        var parts = line.Split(':');
                        if (parts[0] != "HW" && parts[0] != "SW")
                        {
                            int nr = int.Parse(parts[0]);
                            // Example: mUpgrading 5 (bits 0 and 2) marks parts 0 and 2 true.
                            r.Add(nr, (mUpgrading & (1 << nr)) != 0);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return r;
        }

        /// <summary>
        /// Returns the version on the part 0 line, or 0 when that line is absent or unreadable.
        /// </summary>
        public byte GetAvailableVersion()
        {
            try
            {
                var lines = GetVersionLines();

                foreach (var line in lines)
                {
                    var parts = line.Split(':');
                    if (parts[0] == "0")
                        return byte.Parse(parts[1]);
                }
            }

            catch (Exception)
            {
            }

            return 0;
        }
        /// <summary>
        /// Reads this TDS's .ver file from the folder chosen by FindUpgradeDirectoryForHW, dropping
        /// empty lines; TDS 0, no folder or any I/O error give an empty list.
        /// </summary>
        private List<string> GetVersionLines()
        {

            List<string> r = new List<string>();
            if (mTDS == 0) return r;

            try
            {
                string pathName = FindUpgradeDirectoryForHW();
                if (pathName != null)
                {
                    var fileLines = System.IO.File.ReadAllLines(pathName + @"\tds" + mTDS.ToString() + ".ver");
                    foreach (var i in fileLines)
                    {
                        if (!i.Equals(""))
                        {
                            r.Add(i);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return r;
        }

        /// <summary>
        /// Prefers bin\tdsN\tdsN.ver under the startup path. Otherwise it picks the first subfolder
        /// whose .ver text contains "HW:" plus HWversion as three digits, e.g. "HW:005" for
        /// hardware 5. GetDirectories throws when bin\tdsN is missing, and the callers catch that.
        /// </summary>
        private string FindUpgradeDirectoryForHW()
        {
            //if directory exists in root folder then deliver it
            if (System.IO.File.Exists(Application.StartupPath + @"\bin\tds" + mTDS.ToString() + @"\tds" + mTDS.ToString() + ".ver"))
            {
                return Application.StartupPath + @"\bin\tds" + mTDS.ToString();
            }
            else
            {
                //otherwise find directories and look for HW version
                var directories = System.IO.Directory.GetDirectories(Application.StartupPath + @"\bin\tds" + mTDS.ToString());
                foreach (var directory in directories)
                {
                    if (System.IO.File.Exists(directory + @"\tds" + mTDS.ToString() + ".ver"))
                    {
                        var directoryContent = System.IO.File.ReadAllText(directory + @"\tds" + mTDS.ToString() + ".ver");
                        if (directoryContent.Contains("HW:" + HWversion.ToString("D3")))
                        {
                            return directory;
                        }
                    }
                }
                return null;
            }

        }

        /// <summary>
        /// Size in bytes of tdsN-p.bin in the upgrade folder, or 0 when the file is missing or an
        /// error occurs.
        /// </summary>
        internal long GetSizeForPart(int p)
        {
            try
            {
                string pathName = FindUpgradeDirectoryForHW();
                if (pathName == null) return 0;

                if (System.IO.File.Exists(pathName + @"\tds" + mTDS.ToString() + "-" + p.ToString() + ".bin"))
                {
                    System.IO.FileInfo fi = new System.IO.FileInfo(pathName + @"\tds" + mTDS.ToString() + "-" + p.ToString() + ".bin");
                    return fi.Length;
                }
            }
            catch (Exception)
            {
            }

            return 0;
        }

        /// <summary>
        /// Sum of the .bin sizes for the parts in mUpgrading; the denominator for
        /// TotalUpgradeProgress.
        /// </summary>
        long TotalUpgradeSize;



        int mTotalUpgradeProgress;
        /// <summary>
        /// Percent of TotalUpgradeSize sent; PropertyChanged is raised only when the value changes.
        /// </summary>
        public int TotalUpgradeProgress
        {
            get { return mTotalUpgradeProgress; }
            set
            {
                if (mTotalUpgradeProgress == value) return;
                mTotalUpgradeProgress = value;
                RaisePropertyChanged(TotalProgressPropertyName);
            }
        }
        public event UpgradeStartReportHandler UpgradeStartEvent;

        /// <summary>
        /// Identity marker placed in the progress cell's Tag.
        /// </summary>
        private Object _memoryCellTracker = new object();
        public event UpgradeFinishedHandler UpgradeFinishedEvent;


        /// <summary>
        /// Needs mRow from GetDataGridViewRow. Example: 512 of 2048 bytes writes 25 into the
        /// tracked cell.
        /// </summary>
        public void DoUpdateMemoryReport( int totalBytesToSend, int totalBytesSent)
        {
            foreach (var i in mRow.Cells)
            {
                var cell = i as DataGridViewCell;
                if (cell == null) continue;
                if (cell.Tag != _memoryCellTracker) continue;
                var progress = (int)((float)totalBytesSent/(float)totalBytesToSend*100.0);
                if (progress < 0) return;
                cell.Value = (int)((float)totalBytesSent / (float)totalBytesToSend * 100.0);
            }
        }

        /// <summary>
        /// Builds the mask from parts with IncludeInUpgrade (parts 0 and 2 give 5), stores it,
        /// sizes the upgrade and raises UpgradeStartEvent. It then refreshes the upgrade column,
        /// which reads "Upgrading" when the mask is non-zero.
        /// </summary>
        public void DoUpgrade()
        {
            //set flag for upgrading for this status
            short totalParameter = GetUpgradeParameter();
            this.mUpgrading = totalParameter;

            CalculateTotalUpgradeSize();
            if (UpgradeStartEvent != null) UpgradeStartEvent(mAdres, totalParameter);

            if (this.mRow != null)
            {
                this.mRow.Cells[UPGRADE_COLUMN_INDEX].Value = GetVersionString();
            }
        }

        /// <summary>
        /// Also resets TotalUpgradeProgress to 0, including when called from
        /// HasPartMarkedForUpgrade; the cast keeps the low 16 bits.
        /// </summary>
        private short GetUpgradeParameter()
        {
            int totalParameter = 0;
            this.TotalUpgradeProgress = 0;
            foreach (var i in UpgradeParts)
            {
                if (i.IncludeInUpgrade)
                {
                    totalParameter |= (1 << i.PartNr);
                }
            }
            return (short)totalParameter;
        }

       

        public bool HasPartMarkedForUpgrade() 
        {
            short data = GetUpgradeParameter();
            return data != 0;
        }
        /// <summary>
        /// Checks only bits 0 to 15 of mUpgrading.
        /// </summary>
        private void CalculateTotalUpgradeSize()
        {
            TotalUpgradeSize = 0;
            for ( int p = 0 ; p <16 ; p++)
            {
                if ((this.mUpgrading & (1 << p)) != 0)
                {
                    TotalUpgradeSize += GetSizeForPart(p);
                }
            }
        }

        /// <summary>
        /// Report layout: byte 0 is the status, 1-3 the address, 4 the part number, followed by
        /// part data. Reports for other addresses are ignored, and any exception, including one
        /// from a short array, is swallowed.
        /// </summary>
        public void ProcessUpgradeReport(byte[] data)
        {
            try
            {
                if (!this.mAdres.Equals(new BusAdres(data[1], data[2], data[3]))) return;

                // The size is computed here when the mask came from the packet rather than from
                // DoUpgrade.
                if (TotalUpgradeSize == 0)
                {
                    CalculateTotalUpgradeSize();
                }

                // Counts only the part named in byte 4.
                long totalSend = 0;
                foreach (var i in UpgradeParts)
                {
                    if (i.PartNr == data[4])
                    {
                        i.ProcessUpgradeReport(data);
                        totalSend += i.Send;
                        // Shift binds tighter than XOR, so this clears bit PartNr: part 2 gives
                        // 0xFFFF ^ 4 = 0xFFFB.
                        if (i.UpgradeFinished()) mUpgrading &= 0xFFFF ^ 1 << i.PartNr;
                    }
                }

                if (TotalUpgradeSize != 0) TotalUpgradeProgress = (int)((double)totalSend / (double)TotalUpgradeSize * 100);

                // An empty mask means all parts are done: refresh the column and raise
                // UpgradeFinishedEvent.
                if (mUpgrading == 0)
                {
                    if (this.mRow != null)
                        this.mRow.Cells[UPGRADE_COLUMN_INDEX].Value = GetVersionString();
                    if (UpgradeFinishedEvent != null) UpgradeFinishedEvent(this.mAdres);
                }
            }
            catch (Exception)
            {
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyname)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
        }

        public static string TotalProgressPropertyName = "TotalUpgradeProgress";

    }
}
