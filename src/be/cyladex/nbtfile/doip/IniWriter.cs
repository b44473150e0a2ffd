/*
 * Turns the configuration held by an IDoipTableManager into .ini, .xml and icon or project folders
 * inside a working directory. It then packs them into a zip and wraps that zip in a .nbt
 * container: a three-byte marker, four version bytes, one system byte, the zip bytes, and the
 * marker again. Each public write method runs the Write* helpers in a fixed order. It folds their
 * results into one success flag and builds the archive only when every step succeeded. All files
 * go through DirName, which creates the working directory on demand. Failures from the OPUS and
 * VOICE generation and from config writing are reported on LogStream rather than thrown.
 */
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.resources.Resources;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using NBTTABLE;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reactive.Subjects;
using System.Resources;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace be.cyladex.nbtfile.doip
{
    public partial class IniWriter : ILogProvider, IDisposable
    {
        #region Properties
        /// <summary>
        /// Filled only by WriteOpusTableToArtifact and keyed by the interface's ConfigurationName,
        /// so two interfaces sharing a ConfigurationName leave only the later one's artifact; the
        /// map is cleared at the start of every run.
        /// </summary>
        public IDictionary<string, FileInfo> OpusProjectToArtifactMapping { get; private set; }
        /// <summary>
        /// The voice counterpart of OpusProjectToArtifactMapping, filled only by
        /// WriteVoiceTableToArtifact with the same keying and clearing rules.
        /// </summary>
        public IDictionary<string, FileInfo> VoiceProjectToArtifactMapping { get; private set; }

        /// <summary>
        /// Passed to the table manager's GetOpusTable to build the per-interface OPUS table; used
        /// together with OpusArtifactGeneratorProvider, and both must be set before any OPUS step
        /// runs, otherwise the step throws inside the try blocks that log the failure.
        /// </summary>
        public ITableArtifactGeneratorT<OpusTable.OpusTable, DoipTable, IOpusInterface<OpusTable.OpusTable>> DefaultDoipToOpusGenerator { get; set; }
        public ITableArtifactGeneratorT<VoiceTable.VoiceTable, DoipTable, IOpusInterface<VoiceTable.VoiceTable>> DefaultDoipToVoiceGenerator { get; set; }
        /// <summary>
        /// Chooses per interface either an artifact generator (result stored in
        /// OpusProjectToArtifactMapping) or a file generator (result ignored, called only for its
        /// output).
        /// </summary>
        public IArtifactGeneratorProviderT<OpusTable.OpusTable, IOpusInterface<OpusTable.OpusTable>> OpusArtifactGeneratorProvider { get; set; }
        public IArtifactGeneratorProviderT<VoiceTable.VoiceTable, IOpusInterface<VoiceTable.VoiceTable>> VoiceArtifactGeneratorProvider { get; set; }
        #endregion

        #region Variables
        private readonly string mDirName;
        /// <summary>
        /// A ReplaySubject with a 30-second window, so a subscriber that attaches to LogStream
        /// shortly after a write still receives the error entries raised during it.
        /// </summary>
        private ReplaySubject<LogEntry> _relayLogStream = new ReplaySubject<LogEntry>(TimeSpan.FromSeconds(30));
        private ResourceManager Rsm = null;
        /// <summary>
        /// These values are written verbatim into description.ini by WriteDescription, one line per
        /// section, for example local = 5 gives the line "table;5".
        /// </summary>
        private int local = 5,
            settings = 1,
            clock = 2,
            cards = 0,
            sens = 2,
            servus = 1,
            gui = 2,
            lic = 1,
            oled = 1,
            user = 2,
            InterfaceData = 1;
        #endregion

        #region Constructor
        /// <summary>
        /// Only stores the path; the directory itself is created lazily by DirName on first use.
        /// </summary>
        public IniWriter(String dir)
        {
            OpusProjectToArtifactMapping = new Dictionary<string, FileInfo>();
            VoiceProjectToArtifactMapping = new Dictionary<string, FileInfo>();
            mDirName = dir;
            // Starting with an empty password keeps the hash step and the second zip password in
            // WriteToDisk switched off until a caller sets mPwd.
            mPwd = "";
            Rsm = new ResourceManager("be.cyladex.resources.Resources.ListForm", typeof(ProsoftNames).Assembly);
        }
        #endregion

        /// <summary>
        /// Writes the full project to filename as a .nbt container. A failing WriteInterfaceData
        /// aborts at once, while every other failing step only clears the flag so the remaining
        /// files are still produced; the archive is built only if nothing failed.
        /// </summary>
        public bool WriteToDisk(String filename, IDoipTableManager doipTableManager, IIconConfigurationsRepository configurationsRepository)
        {
            bool succes = true;
            if (!WriteDescription()) succes = false;
            // Interface data is written with version argument 1 here, while WriteToMicros passes
            // 3.
            if (!WriteInterfaceData(doipTableManager, 1)) return false;
            if (!WriteFile(doipTableManager.DoipTable, filename, true)) succes = false;
            if (!WriteSettings(doipTableManager.DoipTable)) succes = false;
            if (!WriteSensFile(doipTableManager.DoipTable)) succes = false;
            if (!WriteClockFile(doipTableManager.DoipTable)) succes = false;
            if (!WriteServussen(doipTableManager.DoipTable)) succes = false;
            if (!WriteGuis(doipTableManager, 1, configurationsRepository)) succes = false;
            // OPUS and VOICE generation report by exception instead of a bool, so each is wrapped
            // separately: a failure in one is logged and marks the run failed without stopping the
            // other.
            try
            {
                WriteOpusTableToFile(doipTableManager);
            }
            catch (Exception e)
            {
                _relayLogStream.OnNext(new LogEntry(
                    Origin.Local,
                    "Write opus",
                    GetType().Name,
                    string.Format("Failed to create opus artifacts. {0}", e.Message),
                    e.StackTrace,
                    EventLogEntryType.Error));
                succes = false;
            }

            try
            {
                WriteVoiceOpusToFile(doipTableManager);
            }
            catch (Exception e)
            {
                _relayLogStream.OnNext(new LogEntry(
                    Origin.Local,
                    "Write voice",
                    GetType().Name,
                    string.Format("Failed to create voice config. {0}", e.Message),
                    e.StackTrace,
                    EventLogEntryType.Error));
                succes = false;
            }

            if (!WriteOLEDS(doipTableManager.DoipTable, true)) succes = false;
            if (!WriteMitsubishiSpeed(doipTableManager.DoipTable)) succes = false;
            if (!WriteLicFile(doipTableManager.DoipTable, true)) succes = false;
            if (!WriteUserFile(doipTableManager.DoipTable)) succes = false;
            // Its result is ignored, and irdb.ini is archived later only if it exists, so this
            // step can never block the archive.
            WriteIrdbCodes(doipTableManager.DoipTable, 1);
            // Clears any leftover root.ini before the optional hash step; only WriteHash runs
            // between here and the File.Exists check, so root.ini reaches the archive only when
            // the password branch ran and that call produced the file.
            File.Delete(DirName + "\\root.ini");
            // Hashing runs only when mPwd is a non-empty string and the table's GlbVar.mPwdProtect
            // flag is set.
            if (mPwd != null && mPwd != "" && doipTableManager.DoipTable.GlbVar.mPwdProtect)
            {
                if (!WriteHash()) succes = false;
            }
            if (succes)
            {
                Crc32 crc = new Crc32();
                // The zip is first written to a temporary nbt.zip in the working directory and
                // later copied into the container.
                ZipOutputStream s = new ZipOutputStream(File.Create(DirName + @"\nbt.zip"));

                // A ZipOutputStream encrypts each entry with the Password in force when
                // PutNextEntry is called, so root.ini is protected by this first password and
                // every entry after it by mPwd; without root.ini, every entry keeps this first
                // password.
                s.Password = System.Text.Encoding.ASCII.GetString(b_array);
                s.SetLevel(5);

                if (File.Exists(DirName + "\\root.ini"))
                {
                    AddToArchive(crc, s, DirName + @"\root.ini");

                    s.Password = mPwd;
                }
                // This three-argument overload deletes each source file after adding it, so these
                // .ini files do not remain in the working directory once archived.
                AddToArchive(crc, s, DirName + @"\settings.ini");
                AddToArchive(crc, s, DirName + @"\description.ini");
                AddToArchive(crc, s, DirName + @"\local.ini");
                AddToArchive(crc, s, DirName + @"\clocks.ini");
                AddToArchive(crc, s, DirName + @"\sensors.ini");
                AddToArchive(crc, s, DirName + @"\lics.ini");
                AddToArchive(crc, s, DirName + @"\users.ini");
                if (File.Exists(DirName + @"\mitsubishi.ini")) AddToArchive(crc, s, DirName + @"\mitsubishi.ini");
                if (File.Exists(DirName + @"\irdb.ini")) AddToArchive(crc, s, DirName + @"\irdb.ini");
                // Besides the fixed names, any top-level file starting with servus or aurus and
                // ending in .ini, and any interface*.xml, is added and then deleted.
                DirectoryInfo dirinfo = new DirectoryInfo(DirName);
                FileInfo[] files = dirinfo.GetFiles();
                for (int i = 0; i < files.Length; i++)
                {
                    if ((files[i].Name.StartsWith("servus") || files[i].Name.StartsWith("aurus")) && files[i].Name.EndsWith(".ini"))
                        AddToArchive(crc, s, files[i].FullName);
                    else if (files[i].Name.StartsWith("interface") && files[i].Name.EndsWith(".xml"))
                        AddToArchive(crc, s, files[i].FullName);
                }
                // Matching folders are added recursively under their own folder name and are not
                // deleted, because the directory overloads pass deletefile = false.
                DirectoryInfo[] dires = dirinfo.GetDirectories();
                for (int i = 0; i < dires.Length; i++)
                {
                    if (dires[i].Name.StartsWith("GUI_") ||
                        dires[i].Name.StartsWith("OLED Icons") ||
                        dires[i].Name.StartsWith("OPUS") ||
                        dires[i].Name.StartsWith("VOICE"))
                    {
                        AddToArchive(crc, s, dires[i]);
                    }
                }

                s.Close();

                Stream tempstream = File.Open(filename, FileMode.Create);
                tempstream.WriteByte(75); // K
                tempstream.WriteByte(38); // &
                tempstream.WriteByte(78); // N
                string[] split_version = Application.ProductVersion.Split(new char[] { '.' });
                tempstream.WriteByte((byte)int.Parse(split_version[0]));
                tempstream.WriteByte((byte)int.Parse(split_version[1]));
                tempstream.WriteByte((byte)int.Parse(split_version[2]));
                tempstream.WriteByte((byte)int.Parse(split_version[3]));
                tempstream.WriteByte((byte)doipTableManager.DoipTable.mSystem);

                // The whole zip is read into memory and appended in one write, and the temporary
                // zip is deleted afterwards.
                Stream str = File.OpenRead(DirName + @"\nbt.zip");
                byte[] bytebuffer = new byte[str.Length];
                str.Read(bytebuffer, 0, (int)str.Length);
                tempstream.Write(bytebuffer, 0, (int)str.Length);
                str.Close();
                File.Delete(DirName + @"\nbt.zip");
                tempstream.WriteByte(75);
                tempstream.WriteByte(38);
                tempstream.WriteByte(78);
                tempstream.Close();
            }
            return succes;
        }

        /// <summary>
        /// Packs the shared application-data settings (custom irdb files, Settings.xml and the OLED
        /// and GUI icon folders) into a plain zip at filename. It adds no container header, sets no
        /// password and deletes no source files; missing items are skipped.
        /// </summary>
        public void ExportSettings(String filename)
        {
            Crc32 crc = new Crc32();
            ZipOutputStream s = new ZipOutputStream(File.Create(filename));
            s.SetLevel(5);
            string directory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\CYLADEX\\PROSOFT\\";
            if (File.Exists(directory + "custom3.6.irdb")) AddToArchive(crc, s, directory + "custom3.6.irdb", "custom3.6.irdb", false);
            if (File.Exists(directory + "custom3.3.irdb")) AddToArchive(crc, s, directory + "custom3.3.irdb", "custom3.3.irdb", false);
            if (File.Exists(directory + "custom.irdb")) AddToArchive(crc, s, directory + "custom.irdb", "custom.irdb", false);
            if (File.Exists(directory + "Settings.xml")) AddToArchive(crc, s, directory + "Settings.xml", "Settings.xml", false);
            if (Directory.Exists(directory + "OLED Icons")) AddToArchive(crc, s, new DirectoryInfo(directory + "OLED Icons"));
            if (Directory.Exists(directory + "GUI Icons")) AddToArchive(crc, s, new DirectoryInfo(directory + "GUI Icons"));
            s.Close();
        }

        /// <summary>
        /// Convenience overload that stores the file at the archive root under its bare name and
        /// deletes the file on disk afterwards.
        /// </summary>
        private void AddToArchive(Crc32 crc, ZipOutputStream s, String filename)
        {
            AddToArchive(crc, s, filename, new FileInfo(filename).Name, true);
        }

        private void AddToArchive(Crc32 crc, ZipOutputStream s, DirectoryInfo dirinfo)
        {
            AddToArchive(crc, s, dirinfo, "");
        }

        /// <summary>
        /// Recursively adds a folder; archive names are baseDir plus the folder name plus a
        /// backslash, so file a.png in subfolder img of GUI_1 is stored as GUI_1\img\a.png. Source
        /// files are kept.
        /// </summary>
        private void AddToArchive(Crc32 crc, ZipOutputStream s, DirectoryInfo dirinfo, String baseDir)
        {
            FileInfo[] files = dirinfo.GetFiles();
            for (int i = 0; i < files.Length; i++)
            {
                AddToArchive(crc, s, files[i].FullName, baseDir + dirinfo.Name + "\\" + files[i].Name, false);
            }
            DirectoryInfo[] dires = dirinfo.GetDirectories();
            for (int i = 0; i < dires.Length; i++)
            {
                AddToArchive(crc, s, dires[i], baseDir + dirinfo.Name + "\\");
            }
        }

        /// <summary>
        /// Reads the whole file into memory first so that Size and Crc can be set on the entry
        /// before PutNextEntry, then writes the data; the shared Crc32 is reset per entry so
        /// checksums do not carry over between files.
        /// </summary>
        private void AddToArchive(Crc32 crc, ZipOutputStream s, String diskfilename, String archivename, bool deletefile)
        {
            FileStream fs = File.OpenRead(diskfilename);
            byte[] buffer = new byte[fs.Length];
            fs.Read(buffer, 0, buffer.Length);

            ZipEntry entry = new ZipEntry(archivename);
            entry.DateTime = DateTime.Now;
            entry.Size = fs.Length;
            fs.Close();
            crc.Reset();
            crc.Update(buffer);
            entry.Crc = crc.Value;
            s.PutNextEntry(entry);

            s.Write(buffer, 0, buffer.Length);
            if (deletefile) File.Delete(diskfilename);
        }

        /// <summary>
        /// Clears the mapping and every OPUS* folder, then asks each OPUS input interface's
        /// artifact generator for its result and records it under the interface's
        /// ConfigurationName.
        /// </summary>
        private void WriteOpusTableToArtifact(IDoipTableManager tabelManager)
        {
            OpusProjectToArtifactMapping.Clear();

            var opusDirectories = Directory.GetDirectories(DirName, "OPUS*");
            foreach (var dir in opusDirectories)
                Directory.Delete(dir, true);

            // OfType filters the input interfaces to OPUS ones, so other interface kinds are
            // skipped silently.
            foreach (OpusInterface<OpusTable.OpusTable> opusInterface in tabelManager.DoipTable.InputInterfaces.Values.OfType<OpusInterface<OpusTable.OpusTable>>())
            {
                OpusTable.OpusTable table = tabelManager.GetOpusTable(opusInterface, DefaultDoipToOpusGenerator, () => opusInterface.Name);
                OpusProjectToArtifactMapping[opusInterface.ConfigurationName] = OpusArtifactGeneratorProvider.GetArtifactGenerator(opusInterface).GetArtifact(table, opusInterface);
            }
        }

        /// <summary>
        /// Voice counterpart of WriteOpusTableToArtifact, working on VOICE* folders and the voice
        /// generators.
        /// </summary>
        private void WriteVoiceTableToArtifact(IDoipTableManager tabelManager)
        {
            VoiceProjectToArtifactMapping.Clear();

            var opusDirectories = Directory.GetDirectories(DirName, "VOICE*");
            foreach (var dir in opusDirectories)
                Directory.Delete(dir, true);

            foreach (VoiceInterface<VoiceTable.VoiceTable> opusInterface in tabelManager.DoipTable.InputInterfaces.Values.OfType<VoiceInterface<VoiceTable.VoiceTable>>())
            {
                VoiceTable.VoiceTable table = tabelManager.GetOpusTable(opusInterface, DefaultDoipToVoiceGenerator, () => opusInterface.Name);
                VoiceProjectToArtifactMapping[opusInterface.ConfigurationName] = VoiceArtifactGeneratorProvider.GetArtifactGenerator(opusInterface).GetArtifact(table, opusInterface);
            }
        }

        /// <summary>
        /// Regenerates OPUS output through each interface's file generator; deleteDirectorie
        /// defaults to true so stale OPUS* folders are removed first, and callers that already
        /// cleared them pass false.
        /// </summary>
        private void WriteOpusTableToFile(IDoipTableManager tabelManager, bool deleteDirectorie = true)
        {
            if (deleteDirectorie)
            {
                var opusDirectories = Directory.GetDirectories(DirName, "OPUS*");
                foreach (var dir in opusDirectories)
                    Directory.Delete(dir, true);
            }

            foreach (OpusInterface<OpusTable.OpusTable> opusInterface in tabelManager.DoipTable.InputInterfaces.Values.OfType<OpusInterface<OpusTable.OpusTable>>())
            {
                OpusTable.OpusTable table = tabelManager.GetOpusTable(opusInterface, DefaultDoipToOpusGenerator, () => opusInterface.Name);
                OpusArtifactGeneratorProvider.GetFileGenerator(opusInterface).GetArtifact(table, opusInterface);
            }
        }

        /// <summary>
        /// Voice counterpart of WriteOpusTableToFile, clearing VOICE* folders unless told not to.
        /// </summary>
        private void WriteVoiceOpusToFile(IDoipTableManager tabelManager, bool deleteDirectorie = true)
        {
            if (deleteDirectorie)
            {
                var opusDirectories = Directory.GetDirectories(DirName, "VOICE*");
                foreach (var dir in opusDirectories)
                    Directory.Delete(dir, true);
            }

            foreach (VoiceInterface<VoiceTable.VoiceTable> opusInterface in tabelManager.DoipTable.InputInterfaces.Values.OfType<VoiceInterface<VoiceTable.VoiceTable>>())
            {
                VoiceTable.VoiceTable table = tabelManager.GetOpusTable(opusInterface, DefaultDoipToVoiceGenerator, () => opusInterface.Name);
                VoiceArtifactGeneratorProvider.GetFileGenerator(opusInterface).GetArtifact(table, opusInterface);
            }
        }

        /// <summary>
        /// Writes the configuration for transfer to the controllers. Unlike WriteToDisk, each
        /// failing step also shows a message box, GUIs are written for both versions 1 and 3, and
        /// no password is applied. The container always goes to backup.nbt in the working
        /// directory, while filename is passed only to WriteFile.
        /// </summary>
        public bool WriteToMicros(IDoipTableManager tabelManager, String filename, bool write_iSGUI_Lics, IIconConfigurationsRepository configurationsRepository)
        {

            bool succes = true;
            // As in WriteToDisk, a failure here ends the method before any other file is written.
            if (!WriteInterfaceData(tabelManager, 3)) return false;

            if (!WriteFile(tabelManager.DoipTable, filename, false))
            {
                MessageBox.Show("error writing to file");
                succes = false;
            }
            if (!WriteSensFile(tabelManager.DoipTable))
            {
                MessageBox.Show("error writing sensors to file");
                succes = false;
            }
            if (!WriteClockFile(tabelManager.DoipTable))
            {
                MessageBox.Show("error writing clocks to file");
                succes = false;
            }
            if (!WriteUserFile(tabelManager.DoipTable))
            {
                MessageBox.Show("error writing users to file");
                succes = false;
            }
            if (!WriteDescription())
            {
                MessageBox.Show("error writing description to file");
                succes = false;
            }
            if (!WriteSettings(tabelManager.DoipTable))
            {
                MessageBox.Show("error writing settings to file");
                succes = false;
            }
            if (!WriteServussen(tabelManager.DoipTable))
            {
                MessageBox.Show("error writing Screens to file");
                succes = false;
            }
            if (!WriteOLEDS(tabelManager.DoipTable, false))
            {
                MessageBox.Show("error writing OLED information to file");
                succes = false;
            }
            if (!WriteMitsubishiSpeed(tabelManager.DoipTable))
            {
                MessageBox.Show("error writing Mitsubishi information to file");
                succes = false;
            }
            if (!WriteGuis(tabelManager, 1, configurationsRepository))
            {
                MessageBox.Show("error writing GUI's to file");
                succes = false;
            }
            if (!WriteGuis(tabelManager, 3, configurationsRepository))
            {
                MessageBox.Show("error writing GUI's to file");
                succes = false;
            }
            try
            {
                // The artifact steps already clear the OPUS* and VOICE* folders, so the file steps
                // are called with false to skip a second deletion.
                WriteOpusTableToArtifact(tabelManager);
                WriteVoiceTableToArtifact(tabelManager);
                WriteOpusTableToFile(tabelManager, false);
                WriteVoiceOpusToFile(tabelManager, false);
            }
            catch (Exception e)
            {
                _relayLogStream.OnNext(new LogEntry(
                    Origin.Local, 
                    "Write opus",
                    GetType().Name,
                    string.Format("Failed to create opus artifacts. {0}", e.Message),
                    e.StackTrace,
                    EventLogEntryType.Error));

                succes = false;
            }
            if (!WriteLicFile(tabelManager.DoipTable, write_iSGUI_Lics))
            {
                MessageBox.Show("error writing licenses to file");
                succes = false;
            }
            WriteIrdbCodes(tabelManager.DoipTable, 3);
            if (succes)
            {
                if (succes)
                {
                    Crc32 crc = new Crc32();
                    // This archive holds only settings.ini, optional irdb.ini, the servus, aurus
                    // and interface files, and the matching folders; the other .ini files written
                    // above are not included.
                    ZipOutputStream s = new ZipOutputStream(File.Create(DirName + "\\nbt.zip"));
                    s.SetLevel(5);
                    AddToArchive(crc, s, DirName + @"\settings.ini");
                    if (File.Exists(DirName + @"\irdb.ini")) AddToArchive(crc, s, DirName + @"\irdb.ini");

                    DirectoryInfo dirinfo = new DirectoryInfo(DirName);
                    FileInfo[] files = dirinfo.GetFiles();
                    for (int i = 0; i < files.Length; i++)
                    {
                        if ((files[i].Name.StartsWith("servus") || files[i].Name.StartsWith("aurus")) && files[i].Name.EndsWith("ini"))
                            AddToArchive(crc, s, files[i].FullName);
                        else if (files[i].Name.StartsWith("interface") && files[i].Name.EndsWith(".xml"))
                            AddToArchive(crc, s, files[i].FullName);
                    }
                    DirectoryInfo[] dires = dirinfo.GetDirectories();
                    for (int i = 0; i < dires.Length; i++)
                    {
                        if (dires[i].Name.StartsWith("GUI_") ||
                            dires[i].Name.StartsWith("OLED Icons") ||
                            dires[i].Name.StartsWith("OPUS") ||
                            dires[i].Name.StartsWith("VOICE"))
                        {
                            AddToArchive(crc, s, dires[i]);
                        }
                    }

                    s.Close();

                    // Same container layout as WriteToDisk: marker, four version bytes, mSystem
                    // byte, zip bytes, marker.
                    Stream tempstream = File.Open(DirName + "\\backup.nbt", FileMode.Create);
                    tempstream.WriteByte(75); // K
                    tempstream.WriteByte(38); // &
                    tempstream.WriteByte(78); // N
                    string[] split_version = Application.ProductVersion.Split(new char[] { '.' });
                    tempstream.WriteByte((byte)int.Parse(split_version[0]));
                    tempstream.WriteByte((byte)int.Parse(split_version[1]));
                    tempstream.WriteByte((byte)int.Parse(split_version[2]));
                    tempstream.WriteByte((byte)int.Parse(split_version[3]));
                    tempstream.WriteByte((byte)tabelManager.DoipTable.mSystem);

                    Stream str = File.OpenRead(DirName + @"\nbt.zip");
                    byte[] bytebuffer = new byte[str.Length];
                    str.Read(bytebuffer, 0, (int)str.Length);
                    tempstream.Write(bytebuffer, 0, (int)str.Length);
                    str.Close();
                    File.Delete(DirName + @"\nbt.zip");
                    tempstream.WriteByte(75);
                    tempstream.WriteByte(38);
                    tempstream.WriteByte(78);
                    tempstream.Close();
                }
            }
            return succes;
        }

        /// <summary>
        /// Writes the per-central-unit files; errors from WriteConfig are only logged, so the
        /// result depends solely on WriteDiagnostics.
        /// </summary>
        public bool WriteToMicros(DoipTable tabel, byte centrale)
        {
            WriteConfig(tabel, centrale);
            if (!WriteDiagnostics(tabel, centrale)) return false;
            return true;
        }

        /// <summary>
        /// Writes description.ini as UTF-16 text framed by TTDES lines, pairing each section key
        /// with its field value; any I/O exception is swallowed and reported as false.
        /// </summary>
        private bool WriteDescription()
        {
            try
            {
                StreamWriter sw = new StreamWriter(DirName + @"\description.ini", false, Encoding.Unicode);
                sw.WriteLine("TTDES");
                sw.WriteLine("table;" + local.ToString());
                sw.WriteLine("settings;" + settings.ToString());
                sw.WriteLine("clock;" + clock.ToString());
                sw.WriteLine("cards;" + cards.ToString());
                sw.WriteLine("sens;" + sens.ToString());
                sw.WriteLine("servus;" + servus.ToString());
                sw.WriteLine("gui;" + gui.ToString());
                sw.WriteLine("lic;" + lic.ToString());
                sw.WriteLine("oled;" + oled.ToString());
                sw.WriteLine("user;" + user.ToString());
                sw.WriteLine("interface;" + InterfaceData.ToString());
                sw.WriteLine("TTDES");
                sw.Flush();
                sw.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes settings.ini line by line with one-letter record tags: s for the system, o for
        /// the old central, then central settings, l for licences, r for rooms, t, p and d for the
        /// TV, radio and camera channels, and finally door phones and room groups, which write
        /// their own records.
        /// </summary>
        private bool WriteSettings(DoipTable tabel)
        {
            try
            {
                NbtStreamWriter writer = new NbtStreamWriter(DirName + "\\settings.ini");
                writer.WriteText("s", tabel.mSystem.ToString() ?? "");
                writer.WriteData("o", tabel.mOldCentral, tabel.mOldCentralBus);
                // Centrales is read by position so that Keys[i] is the key belonging to Values[i].
                for (int i = 0; i < tabel.Centrales.Count; i++)
                {
                    CentralUnit cu = tabel.Centrales.Values[i];
                    writer.WriteLine(cu.GetSettingsString(tabel.Centrales.Keys[i]));
                }

                for (int i = 0; i < tabel.licenties.Count; i++)
                {
                    TTLicense lic = tabel.licenties[i];
                    writer.WriteLine("l;" + lic.getLicentie() + ";" + lic.getSignature());
                }

                foreach (Room room in tabel.rooms.Values)
                {
                    // The room's key is recovered through IndexOfValue, so the record carries the
                    // key under which that room object is stored, followed by its name, audio
                    // zone, five sensor zones and group.
                    writer.WriteData("r", tabel.rooms.Keys[tabel.rooms.IndexOfValue(room)], room.Name, room.GetAudioZone(), room.GetSensorZone(0), room.GetSensorZone(1), room.GetSensorZone(2), room.GetSensorZone(3), room.GetSensorZone(4), room.mRoomGroup);
                }

                // One line per frequency slot, including unnamed ones, for example
                // "t;0;<name>;<frequency>" for slot 0.
                for (int i = 0; i < tabel.tvs.frequentie.Length; i++)
                {
                    writer.WriteLine("t;" + i.ToString() + ";" + tabel.tvs.GetName(i) + ";" + tabel.tvs.frequentie[i].ToString());
                }

                for (int i = 0; i < tabel.radios.frequentie.Length; i++)
                {
                    writer.WriteLine("p;" + i.ToString() + ";" + tabel.radios.GetName(i) + ";" + tabel.radios.frequentie[i].ToString());
                }

                for (int i = 0; i < tabel.cameras.frequentie.Length; i++)
                {
                    writer.WriteLine("d;" + i.ToString() + ";" + tabel.cameras.GetName(i) + ";" + tabel.cameras.frequentie[i].ToString() + ";" + tabel.cameras.cen[i].ToString() + ";" + tabel.cameras.fnc[i].ToString() + ";" + tabel.cameras.ld[i].ToString() + ";" + tabel.cameras.dtmfdoor[i] + ";" + tabel.cameras.dtmftalk[i]);
                }

                for (int i = 0; i < tabel.videoDoorPhones.Count; i++)
                {
                    tabel.videoDoorPhones.Values[i].WriteToNbt(writer, tabel);
                }

                for (int i = 0; i < tabel.roomGroups.Count; i++)
                {
                    tabel.roomGroups.Values[i].WriteToNbt(writer, tabel);
                }

                // Finish closes the output; an exception anywhere before it shows a message box
                // and returns false.
                writer.Finish();

                return true;
            }
            catch (Exception) { MessageBox.Show("Could not write to file"); return false; }
        }

        /// <summary>
        /// Builds config&lt;centrale&gt;.ini: it gathers the distinct autobus numbers used by
        /// output and input interfaces on this central unit. Then it writes a C line with this
        /// unit's MAC address and serial number, the config strings of all other units, an optional
        /// DIRECTIO line and one AUTOBUS line per usable bus, framed by TTCIF and TTHIF.
        /// </summary>
        private void WriteConfig(DoipTable tabel, int centrale)
        {
            // Buses are collected once each in first-seen order; for example interfaces on buses
            // 0, 2, 2 and 7 give the list 0, 2, 7.
            List<int> list = new List<int>();
            foreach (OutputInterface o in tabel.ointerfaces.Values)
            {
                if (o.Address.CentralUnit == centrale)
                    if (!list.Contains(o.Address.Autobus)) list.Add(o.Address.Autobus);
            }
            foreach (InputInterface i in tabel.InputInterfaces.Values)
            {
                if (i.Address.CentralUnit == centrale)
                    if (!list.Contains(i.Address.Autobus)) list.Add(i.Address.Autobus);
            }

            try
            {
                StreamWriter sw = new StreamWriter(DirName + "\\" + "config" + centrale.ToString() + ".ini", false, Encoding.ASCII);
                sw.WriteLine("TTCIF");
                sw.WriteLine("C " + centrale.ToString() + " " + tabel.Centrales[centrale].MacAdres + " " + tabel.Centrales[centrale].SerialNumber);
                foreach (CentralUnit central in tabel.Centrales.Values)
                {
                    if (central.Nr != centrale)
                    {
                        sw.WriteLine(central.GetConfigString());
                    }
                }
                // Only CU63 and CU83Generic units get the direct I/O line.
                if (tabel.Centrales[centrale].Type == CentralUnitType.CU63 ||
                    tabel.Centrales[centrale].Type == CentralUnitType.CU83Generic)
                    sw.WriteLine("+ 0 DIRECTIO /dev/micros");
                foreach (int i in list)
                {
                    // Only buses 1 to 4 get a line, using that bus's entry in mBaudRates; with the
                    // list 0, 2, 7 only bus 2 is written.
                    if (i != 0 && i < 5) sw.WriteLine("+ " + i.ToString() + " AUTOBUS /dev/autobus/" + i.ToString() + " " + tabel.Centrales[centrale].mBaudRates[i]);
                }
                sw.WriteLine("TTHIF");
                sw.Flush();
                sw.Close();
            }
            catch (Exception e)
            {
                // Any failure, including a central number missing from Centrales, is logged here
                // instead of being rethrown.
                _relayLogStream.OnNext(new LogEntry(
                            Origin.Local,
                            "Write nbt",
                            GetType().Name,
                            string.Format("Failed to create config.ini for central unit {0}. {1}", centrale, e.Message),
                            e.StackTrace,
                            EventLogEntryType.Error));
            }
        }

        #region Accessors
        public IObservable<LogEntry> LogStream { get { return _relayLogStream; } }
        /// <summary>
        /// Tries to create the directory on every access and ignores any failure, so the path is
        /// always returned and a missing directory shows up later as an exception from the file
        /// operation that uses it.
        /// </summary>
        private string DirName
        {
            get
            {
                try
                {
                    if (!Directory.Exists(mDirName))
                        Directory.CreateDirectory(mDirName);
                }
                catch (Exception)
                {

                }
                return mDirName;
            }
        }
        /// <summary>
        /// Can be set from outside but read only by this class; it drives the hash step and the
        /// password of the archive entries after root.ini.
        /// </summary>
        public string mPwd { private get; set; }
        #endregion
    }
}
