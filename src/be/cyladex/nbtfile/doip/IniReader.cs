/*
 * Unpacks a project archive into the working folder mDirName and hands the extracted files to
 * ReadFiles to build a DoipTable, and separately imports settings, IR databases and icons from a
 * plain zip. ReadFromDisk copies the archive body to a temporary nbt.zip, checks three trailing
 * marker bytes, then makes up to three extraction attempts, using either the Hash from the
 * Protected_File_Read handlers or a password built from IniWriter.b_array. Every extracted path
 * passes through IsInsideFolder first, so entries cannot land outside their target folder.
 * ImportSettings routes each entry by name to a fixed destination, extracting it with ExtractFile.
 * Failures are reported on LogStream or end in a null or false result.
 */
using be.cyladex.guitable.guitable;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.interfaces;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using OpusTable;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Resources;
using System.Runtime;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using VoiceTable;

namespace be.cyladex.nbtfile.doip
{
    public partial class IniReader : IPassWordRequester, ILogProvider, IDisposable
    {
        /// <summary>
        /// A ReplaySubject with a 30 second window, so a subscriber that attaches late still
        /// receives the log entries from the last 30 seconds.
        /// </summary>
        private ReplaySubject<LogEntry> _relayLogStream = new ReplaySubject<LogEntry>(TimeSpan.FromSeconds(30d));
        public IObservable<LogEntry> LogStream
        {
            get
            {
                return this._relayLogStream;
            }
        }

        public IDeserializerProviderT<OpusTable.OpusTable, FileInfo, FileInfo> OpusDeserializerProviderT { get; set; }
        public IDeserializerProviderT<VoiceTable.VoiceTable, FileInfo, FileInfo> VoiceDeserializerProviderT { get; set; }

        public event IRDB_Duplicates_Read_Handler IRDB_Duplicates_Read;

        public event OLED_Duplicates_Read_Handler OLED_Duplicates_Read;

        public event GUI_Button_V1_Read_Handler GUI_Button_V1_Read;

        public event GUI_Duplicate_Image_Read_Handler GUI_Duplicate_Image_Read;

        public event Protected_File_Handler Protected_File_Read;

        /// <summary>
        /// Password used for archives that contain root.ini; it starts as null and is read again on
        /// every attempt, after Protected_File_Read has been raised.
        /// </summary>
        public string Hash { get; set; }

        /// <summary>
        /// Working folder that receives nbt.zip and all extracted files; it is created on demand by
        /// ReadFromDisk.
        /// </summary>
        private string mDirName;
        public bool changedAudioZoneLoad = false;
        public bool mRGB_GUI_RECALL = false;
        private ResourceManager RsmText = new ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        private ResourceManager RsmPro = new ResourceManager("be.cyladex.resources.Resources.ProsoftNames", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        private ResourceManager RsmPic = new ResourceManager("be.cyladex.resources.Resources.Pictures", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        /// <summary>
        /// Checked after each Protected_File_Read and before each attempt; when set, the read ends
        /// with null and the flag is cleared again.
        /// </summary>
        private bool mCancelSecureAction = false;

        public IniReader(string dir)
        {
            mDirName = dir;
            this.Hash = null;
        }

        /// <summary>
        /// Returns the table from ReadFiles after a successful extraction, and null in every other
        /// case: a missing file, a bad marker, a cancel, three failed attempts or any exception.
        /// When import is true, only settings.ini and description.ini are extracted.
        /// </summary>
        public DoipTable ReadFromDisk(string filename, int startpos, bool import, ICoolingSystemTypeService coolingSystemTypes, IHeatingSystemTypeService heatingSystemTypes)
        {
            Stream f = null;
            ZipInputStream s = null;
            try
            {
                if (File.Exists(filename))
                {
                    FileStream fs = File.Open(filename, FileMode.Open, FileAccess.Read);
                    // Reading starts at startpos, so any bytes before it are left out of the zip
                    // copy.
                    fs.Position = startpos;

                    if (!Directory.Exists(mDirName))
                    {
                        Directory.CreateDirectory(mDirName);
                    }

                    f = File.Create(mDirName + @"\nbt.zip");

                    // Everything except the last 11 bytes of the file is copied into nbt.zip; the
                    // stream is then left positioned at the trailer, so the next three ReadByte
                    // calls read its first three bytes.
                    byte[] rawFile = new byte[fs.Length - 11];
                    fs.Read(rawFile, 0, (int)fs.Length - 11);
                    f.Write(rawFile, 0, (int)fs.Length - 11);
                    f.Close();
                    f.Dispose();

                    byte j = (byte)fs.ReadByte();
                    byte o = (byte)fs.ReadByte();
                    byte n = (byte)fs.ReadByte();

                    // All three trailer bytes must match the expected marker values; otherwise the
                    // user gets a message and no extraction is attempted.
                    if (!(j == 0x4B && o == 0x26) || !(n == 0x4E))
                    {
                        // keyword not valid
                        MessageBox.Show(RsmText.GetString("msbText6"));
                        return null;
                    }

                    fs.Close();
                    fs.Dispose();

                    Crc32 crc = new Crc32();
                    s = new ZipInputStream(File.OpenRead(mDirName + @"\nbt.zip"));

                    ZipEntry theEntry;

                    bool IniinZip = false;

                    // This first pass only looks for a root.ini entry, which decides whether the
                    // user's Hash or the built-in password is used below.
                    while ((theEntry = s.GetNextEntry()) != null)
                    {
                        if (theEntry.Name == "root.ini")
                        {
                            IniinZip = true;
                            break;
                        }
                    }

                    s.Close();
                    s.Dispose();
                    mCancelSecureAction = false;
                    // Three attempts; a ZipException, such as a wrong password, closes the stream
                    // and moves on to the next attempt.
                    for (int i = 0; i < 3; i++)
                    {
                        if (IniinZip)
                        {
                            // The attempt index 0, 1 or 2 is passed so the handler can set Hash or
                            // request a cancel before the archive is reopened.
                            if (Protected_File_Read != null)
                                Protected_File_Read(this, i);

                            if (mCancelSecureAction)
                            {
                                mCancelSecureAction = false;
                                return null;
                            }
                            s = new ZipInputStream(File.OpenRead(mDirName + @"\nbt.zip"));
                            s.Password = this.Hash;
                        }
                        else
                        {
                            s = new ZipInputStream(File.OpenRead(mDirName + @"\nbt.zip"));
                            // Archives without root.ini use the fixed byte array from IniWriter,
                            // read as ASCII.
                            s.Password = Encoding.ASCII.GetString(IniWriter.b_array);
                        }
                        if (mCancelSecureAction)
                        {
                            mCancelSecureAction = false;
                            return null;
                        }
                        try
                        {
                            // Collects existing GUI* folders so that incoming entries for those
                            // folders are renamed rather than overwriting them.
                            var directories = new DirectoryInfo(mDirName).GetDirectories().ToArray();
                            var names = new List<string>();
                            for (int d = 0; d < directories.Length; d++)
                                if (directories[d].Name.StartsWith("GUI"))
                                    names.Add(directories[d].Name);

                            while ((theEntry = s.GetNextEntry()) != null)
                            {
                                string entryFileName = theEntry.Name;
                                // root.ini is never written to disk; in import mode every other
                                // entry is skipped as well.
                                if ((import && entryFileName != "settings.ini" && entryFileName != "description.ini") || entryFileName == "root.ini")
                                    continue;

                                // Rejects entries such as "..\x.ini" whose full path resolves
                                // outside mDirName.
                                if (!IsInsideFolder(mDirName, mDirName + "\\" + entryFileName))
                                    continue;


                                if (entryFileName.Contains(@"\"))
                                {
                                    FileInfo file = new FileInfo(mDirName + "\\" + entryFileName);
                                    if (names.Contains(file.Directory.Name))
                                    {
                                        // Puts "import" after the first three characters:
                                        // "GUI1\a.png" becomes "GUIimport1\a.png" when a GUI1
                                        // folder already exists. The new path is checked again
                                        // because it changed.
                                        entryFileName = entryFileName.Insert(3, "import");
                                        if (!IsInsideFolder(mDirName, mDirName + "\\" + entryFileName))
                                            continue;
                                        file = new FileInfo(mDirName + "\\" + entryFileName);

                                    }
                                    if (!Directory.Exists(file.DirectoryName))
                                        Directory.CreateDirectory(file.DirectoryName);
                                }

                                // The whole entry is read in one Read call into a buffer sized
                                // from the entry header.
                                byte[] buffer = new byte[theEntry.Size];
                                int size = s.Read(buffer, 0, (int)theEntry.Size);

                                crc.Reset();
                                crc.Update(buffer);

                                var filePath = Path.GetFullPath(mDirName + @"\" + entryFileName);
                                FileInfo info = new FileInfo(filePath);
                                if (!System.IO.Directory.Exists(info.DirectoryName))
                                {
                                    Directory.CreateDirectory(info.DirectoryName);
                                }

                                FileStream streamWriter = File.Create(mDirName + @"\" + entryFileName);
                                streamWriter.Write(buffer, 0, buffer.Length);
                                streamWriter.Close();
                            }


                            s.Close();
                            s.Dispose();
                            // The temporary zip is removed only after a successful pass, before
                            // parsing starts.
                            File.Delete(mDirName + @"\nbt.zip");

                            return ReadFiles(import, coolingSystemTypes, heatingSystemTypes);
                        }
                        catch (ICSharpCode.SharpZipLib.Zip.ZipException)
                        {
                            s.Close();
                            s.Dispose();
                        }
                        catch (Exception ex)
                        {
                            // Any error other than a zip error is logged and rethrown, and the
                            // outer catch then turns it into a null result.
                            _relayLogStream.OnNext(new LogEntry(Origin.Reader, "reader", "IniReader", "Failed to unzip nbt. " + ex.Message, ex.StackTrace, System.Diagnostics.EventLogEntryType.Error));
                            throw;
                        }
                    }
                    // Index 3 tells the handler that all three attempts failed.
                    Protected_File_Read(this, 3);


                    try
                    {
                        // After three failures the call blocks for a minute; interrupting the
                        // thread ends the wait early with null.
                        Thread.Sleep(60000);
                    }
                    catch (ThreadInterruptedException)
                    {
                        return null;
                    }
                }
            }
            catch (Exception)
            {
                // Closes whichever stream was open when the failure happened, then returns null.
                if (f != null)
                    f.Close();

                if (s != null)
                    s.Close();

                return null;
            }
            return null;
        }

        public void ImportSettings(string filename, DoipTable table)
        {
            ZipInputStream zipstr = null;

            // Settings.xml and GUI icons go to the shared CYLADEX\PROSOFT folder under common
            // application data, not to mDirName.
            string sCommon = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CYLADEX\PROSOFT\";

            try
            {
                if (File.Exists(filename))
                {

                    Crc32 crc = new Crc32();
                    zipstr = new ZipInputStream(File.OpenRead(filename));

                    ZipEntry theEntry;

                    while ((theEntry = zipstr.GetNextEntry()) != null)
                    {
                        string entryFileName = theEntry.Name;
                        // Forward slashes become backslashes so names match the comparisons below;
                        // trimming the trailing backslash turns directory entries into bare names.
                        entryFileName = entryFileName.Replace("/", @"\");

                        entryFileName = entryFileName.TrimEnd(new char[] { '\\' });

                        if (entryFileName.Equals("Settings.xml"))
                        {
                            ExtractFile(crc, zipstr, theEntry, sCommon + entryFileName, true);
                        }
                        else if (entryFileName.Equals("custom3.6.irdb"))
                        {
                            // Each custom IR database is stored under a fixed import name and
                            // merged into table only if extraction succeeded.
                            if (ExtractFile(crc, zipstr, theEntry, mDirName + @"\import3.6.irdb", true))
                                ReadIrdb(mDirName + @"\import3.6.irdb", table);
                        }
                        else if (entryFileName.Equals("custom3.3.irdb"))
                        {
                            if (ExtractFile(crc, zipstr, theEntry, mDirName + @"\import3.3.irdb", true))
                                ReadIrdb(mDirName + @"\import3.3.irdb", table);
                        }
                        else if (entryFileName.Equals("custom.irdb"))
                        {
                            if (ExtractFile(crc, zipstr, theEntry, mDirName + @"\import.irdb", true))
                                ReadIrdb(mDirName + @"\import.irdb", table);
                        }
                        else if (entryFileName.Contains(@"\"))
                        {
                            if (theEntry.IsFile)
                            {

                                // OLED icons always go to mDirName; File.Create in ExtractFile
                                // truncates any existing file of the same name.
                                if (entryFileName.StartsWith("OLED Icons"))
                                {
                                    if (!IsInsideFolder(mDirName, mDirName + @"\" + entryFileName))
                                        continue;
                                    FileInfo info = new FileInfo(mDirName + @"\" + entryFileName);
                                    if (!System.IO.Directory.Exists(info.DirectoryName))
                                        Directory.CreateDirectory(info.DirectoryName);

                                    ExtractFile(crc, zipstr, theEntry, mDirName + @"\" + entryFileName, false);
                                }
                                else if (entryFileName.StartsWith("GUI Icons"))
                                {
                                    if (!IsInsideFolder(sCommon, sCommon + entryFileName))
                                        continue;
                                    // GUI icons are only extracted when no file exists at that
                                    // path yet, so existing icons are kept.
                                    if (!File.Exists(sCommon + entryFileName))
                                    {
                                        FileInfo info = new FileInfo(sCommon + entryFileName);
                                        if (!System.IO.Directory.Exists(info.DirectoryName))
                                            Directory.CreateDirectory(info.DirectoryName);

                                        ExtractFile(crc, zipstr, theEntry, sCommon + entryFileName, false);
                                    }
                                }
                            }
                        }
                    }

                    zipstr.Close();

                    // Runs after the zip is closed, so the icons extracted above are on disk when
                    // the folder is read.
                    ReadOledIcons(mDirName + @"\OLED Icons", null);

                }
            }
            catch (Exception)
            {
                // Errors are swallowed; entries processed before the failure stay on disk.
                if (zipstr != null)
                    zipstr.Close();
            }

        }

        /// <summary>
        /// True when path, after full resolution, lies under baseDir. The trailing separator stops
        /// "C:\data" from matching "C:\database\x". The comparison ignores case.
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string path)
        {
            // Under Mono the full path ends in '/', which also closes the folder name.
            string root = Path.GetFullPath(baseDir + @"\");
            if (!root.EndsWith(@"\") && !root.EndsWith("/"))
                root += @"\";
            // Example: baseDir "C:\w" and path "C:\w\..\x.ini" resolve to "C:\x.ini", which does
            // not start with "C:\w\", so the result is false.
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Writes the current entry of zipstr to filename and returns false on any exception,
        /// leaving a partial file if the write had already begun. The caller must have positioned
        /// zipstr on entry with GetNextEntry.
        /// </summary>
        public bool ExtractFile(Crc32 crc, ZipInputStream zipstr, ZipEntry entry, string filename, bool deleteExisting)
        {
            FileStream streamWriter = null;
            try
            {
                if (deleteExisting)
                {
                    if (File.Exists(filename))
                        File.Delete(filename);
                }

                streamWriter = File.Create(filename);
                byte[] buffer = new byte[entry.Size];
                // As in ReadFromDisk, the full entry is read in a single call, and the whole
                // buffer is then written out.
                int size = zipstr.Read(buffer, 0, (int)entry.Size);

                crc.Reset();
                crc.Update(buffer);

                streamWriter.Write(buffer, 0, buffer.Length);
                streamWriter.Close();

                // Runs only after the file has been written and closed; an exception here also
                // makes the method return false.
                ClsGlb.SetFilePermission(filename);
            }
            catch (Exception)
            {
                if (streamWriter != null)
                    streamWriter.Close();
                return false;
            }

            return true;
        }
    }
}
