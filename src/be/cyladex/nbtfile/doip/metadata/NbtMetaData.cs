/*
 * Writes and reads a fixed block of metadata lines on an NBT stream, and exposes the installation
 * name and cloud identifier as properties that raise change events. WriteToNbt emits eight lines.
 * ReadFromNbt reads them back in the same order, and whether the third line parses as a Guid
 * decides between the current layout and an older one with fewer fields. The readers add to the
 * caller's lineCount as they consume lines. Version numbers go to and come from the VersionInfo
 * instance that this object holds.
 */
using be.cyladex.nbtbase.MetaData;

using System;
using be.cyladex.nbtfile.classes;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

namespace be.cyladex.nbtfile.doip.metadata
{
    public class NbtMetaData : INotifyPropertyChanged
    {
        /// <summary>
        /// Written as the fourth line; ReadFromNbt parses that line back and passes it to
        /// ReadMetaDataForVersion.
        /// </summary>
        private const int META_DATA_VERSION = 1;

        #region member variables
        private String mReceiveFileName;
        private VersionInfo _versionInfo = new VersionInfo();
        private String _installationName;
        private Int64 _cloudIdentifier;
        #endregion

        public string ReceiveFileName
        {
            get { return mReceiveFileName; }
            private set { mReceiveFileName = value; }
        }

        internal string mSaveVersion
        {
            get;
            private set;
        }

        public Int64 CloudIdentifier
        {
            get { return _cloudIdentifier; }
            set
            {
                // Returning early on an unchanged value keeps both the local PropertyChanged event
                // and the DoipEventBroadCast notification from firing for no-op assignments.
                if (_cloudIdentifier == value)
                    return;

                _cloudIdentifier = value;
                FirePropertyChanged("CloudIdentifier");

                DoipEventBroadCast.FirePropertyChanged(this, new PropertyChangedEventArgs("CloudIdentifier"));
            }
        }

        public string InstallationName
        {
            get { return _installationName; }
            set
            {
                if (_installationName == value)
                    return;

                _installationName = value;
                FirePropertyChanged("InstallationName");

                DoipEventBroadCast.FirePropertyChanged(this, new PropertyChangedEventArgs("InstallationName"));
            }
        }

        public VersionInfo VersionInfo
        {
            get { return _versionInfo; }
        }

        #region Object events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region methods

        #region general methods
        internal Int64 GetFileVersion(FileVersionTypes versionType)
        {
            return _versionInfo.GetFileVersion(versionType);
        }

        #endregion

        #region serialize
        internal void WriteToNbt(NbtStreamWriter writer, string filename)
        {
            // The given file name is stored and written with the installation name as
            // "name;installation" on the first line, which ReadFromNbt splits on ';'.
            mReceiveFileName = filename;
            writer.WriteLine(mReceiveFileName + ";" + InstallationName);
            writer.WriteLine(Application.ProductVersion);
            writer.WriteLine(_versionInfo.UniqueIdentifier);
            writer.WriteLine(META_DATA_VERSION);
            // The save time is written as text; ReadMetaDataForVersion reads this line and
            // discards it without parsing.
            writer.WriteLine(DateTime.Now);
            writer.WriteLine(_versionInfo.GetFileVersion(FileVersionTypes.NBT));
            // Written as the bare number; the reader treats a line with a single ';'-separated
            // part as the cloud identifier.
            writer.WriteLine(CloudIdentifier);
            // Trailing line that ReadMetaDataForVersion reads and discards.
            writer.WriteLine(".vendor.example");
        }

        internal void ReadFromNbt(StreamReader reader, ref int lineCount)
        {
            //get projectName from reader;
            string meta = reader.ReadLine();
            lineCount++;
            if ( ! string.IsNullOrEmpty(meta))
            {
                // Example: "plant.nbt;Site A" gives ReceiveFileName "plant.nbt" and, through the
                // property setter so change events fire, InstallationName "Site A"; a line without
                // ';' sets only the file name.
                string[] firstLine = meta.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                if (firstLine.Length > 1)
                    InstallationName = firstLine[1];

                mReceiveFileName = firstLine[0];
            }

            // The application version written by WriteToNbt; it is kept as text and not parsed.
            mSaveVersion = reader.ReadLine();
            lineCount++;

            // A Guid on the third line marks the current layout, whose next line is the metadata
            // version; when it is not a Guid that line has already been consumed and the older
            // two-line tail follows.
            if (TryReadGuidFromStreamReader(reader, ref lineCount))
                ReadMetaDataForVersion(int.Parse(reader.ReadLine()), reader, ref lineCount);
            else
                ReadMetaDataForVersionZero(reader, ref lineCount); //old file version, read old metadata
        }

        #region old version
        private void ReadMetaDataForVersionZero(StreamReader reader, ref int lineCount)
        {
            reader.ReadLine();
            lineCount++;
            reader.ReadLine();
            lineCount++;
        }
        #endregion
        #region version 1
        /// <summary>
        /// Reads the tail after the version line: the save time (skipped), the NBT file version,
        /// the cloud identifier line and the trailing line; the version argument does not change
        /// which lines are read.
        /// </summary>
        private void ReadMetaDataForVersion(int version, StreamReader reader, ref int lineCount)
        {
            reader.ReadLine();
            lineCount++;
            _versionInfo.SetFileVersionInfo(FileVersionTypes.NBT, int.Parse(reader.ReadLine()));
            string cloudAndInstallName = reader.ReadLine();
            lineCount++;

            // One part is parsed as the cloud identifier, for example "42" gives 42; with two or
            // more parts only the second is used, as the installation name, and the identifier is
            // left as it was.
            string[] cloudAndName = cloudAndInstallName.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (cloudAndName.Length == 1)
                CloudIdentifier = Int64.Parse(cloudAndName[0]);
            else if (cloudAndName.Length > 1)
                InstallationName = cloudAndName[1];

            reader.ReadLine();
            lineCount++;
        }
        #endregion

        /// <summary>
        /// Returns false only on FormatException, leaving UniqueIdentifier unchanged; the line is
        /// read from the stream either way.
        /// </summary>
        private bool TryReadGuidFromStreamReader(StreamReader reader, ref int lineCount)
        {
            try
            {
                _versionInfo.UniqueIdentifier = new Guid(reader.ReadLine());
                lineCount++;
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }
        #endregion

        internal void SetVersionToMicrosCompactProject()
        {
            mSaveVersion = "3.0.0.0";
        }

        public IList<FileVersionTypes> GetFileVersionTypsWithOldFileData(VersionInfo info)
        {
            return _versionInfo.GetFileVersionTypsWithOldFileData(info);
        }

        public void UpdateFileVersionNumbers(List<VersionInfo> infos)
        {
            _versionInfo.UpdateFileVersionNumbers(infos);
        }
        #endregion

        /// <summary>
        /// Any exception, such as one from a non-numeric version string, is swallowed, so the
        /// stored version stays as it was.
        /// </summary>
        internal void SetFileVersionInfo(FileVersionTypes fileVersionType, string version)
        {
            try
            {
                _versionInfo.SetFileVersionInfo(fileVersionType, int.Parse(version));
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Raises only the local event; the public setters pair it with the DoipEventBroadCast
        /// call.
        /// </summary>
        private void FirePropertyChanged(string name)
        {
            if (PropertyChanged == null)
                return;
            PropertyChanged(this, new  PropertyChangedEventArgs(name));
        }
    }
}
