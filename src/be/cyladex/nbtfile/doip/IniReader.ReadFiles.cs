/*
 * Loads a saved installation from the folder in mDirName into one DoipTable and hands it back, or
 * null when a required part fails. ReadFiles first reads description.ini to get a version number
 * for each section. It then calls the section readers in a fixed order, each working on the same
 * table and usually replacing it with its result. Section files are deleted as they are read, so a
 * folder is used up by a load. Later sections attach data to interfaces, sensors and fan coils
 * made by earlier ones, and CheckTable and a final recalculation run only once everything is in.
 * ReadSettingsV1 builds the first table from settings.ini, using small buffers to carry state from
 * one record line to the next.
 */
using System;
using System.Linq;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Resources;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.nbtfile.interfaces.Fix;
using be.cyladex.nbtfile.doip.interfaces;
using NBTTABLE;
using System.Reactive;
using System.Reactive.Subjects;
using System.Xml.Serialization;

namespace be.cyladex.nbtfile.doip
{
    public partial class IniReader : IPassWordRequester
    {
        /// <summary>
        /// Returns the finished table, or null after a message or log entry; with import set it
        /// returns after the settings step. The cooling and heating type services go to the
        /// local-file readers and, for description versions 1 and 2, to the heat type
        /// initialisation. Any exception in the main body is logged and yields null, and files
        /// deleted before it stay deleted.
        /// </summary>
        public DoipTable ReadFiles(Boolean import, ICoolingSystemTypeService coolingSystemTypes, IHeatingSystemTypeService heatingSystemTypes)
        {
            // Defaults apply to any section the index leaves out; versions at 0 mean the section
            // is skipped.
            int descVers = 1;
            int settVers = 1;
            int clocVers = 1;
            int cardVers = 1;
            int sensVers = 1;
            int guiVers = 1;
            int licVers = 0;

            int oledVers = 1;
            int userVers = 0;

            int pasVers = 1;
            int serpVers = 1;

            // Version 0 is not a skip for interface data: it scans for the older screen and
            // prefixed file names, while version 1 takes every .xml file in the folder.
            int curVers = 0;

            DoipTable tabel;

            try
            {
                // The index is read as UTF-16 (Encoding.Unicode), like settings.ini. On an empty
                // file ReadLine returns null, Equals then throws, and the outer catch returns
                // null.
                StreamReader sr = new StreamReader(mDirName + "\\description.ini", Encoding.Unicode);
                // The first line must be the TTDES marker; a repeated marker later in the file is
                // what sets found, so a file without a closing marker is rejected after deletion.
                if (sr.ReadLine().Equals("TTDES") == false)
                {
                    MessageBox.Show(RsmText.GetString("msbText1"));
                    return null;
                }
                String[] line;

                bool found = false;
                while (sr.EndOfStream == false)
                {
                    // Each line is name;version, e.g. "clock;2" sets clocVers to 2. Names not
                    // listed below are ignored. For a listed name, a line without a second field
                    // throws at line[1] and the outer catch ends the load.
                    line = sr.ReadLine().Split(';');
                    if (line[0].Equals("TTDES"))
                    {
                        // Reading goes on after the marker, so lines that come after it still set
                        // versions.
                        found = true;
                        continue;
                    }
                    String cur = line[0];
                    switch (cur)
                    {
                        case("table"):
                            {
                                descVers = int.Parse(line[1]);
                                break;
                            }

                        case ("settings"):
                            {
                                settVers = int.Parse(line[1]);
                                break;
                            }

                        case ("clock"):
                            {
                                clocVers = int.Parse(line[1]);
                                break;
                            }

                        case ("cards"):
                            {
                                cardVers = int.Parse(line[1]);
                                break;
                            }

                        case ("sens"):
                            {
                                sensVers = int.Parse(line[1]);
                                break;
                            }

                        // The "servus" key sets pasVers, which selects how the servus files
                        // further down are read.
                        case ("servus"):
                            {
                                pasVers = int.Parse(line[1]);
                                break;
                            }

                        case ("gui"):
                            {
                                guiVers = int.Parse(line[1]);
                                break;
                            }

                        case ("lic"):
                            {
                                licVers = int.Parse(line[1]);
                                break;
                            }

                        case ("oled"):
                            {
                                oledVers = int.Parse(line[1]);
                                break;
                            }

                        case ("user"):
                            {
                                userVers = int.Parse(line[1]);
                                break;
                            }

                        // The "interface" key sets curVers, which picks the file-name scheme used
                        // for interface data files.
                        case ("interface"):
                            {
                                curVers = int.Parse(line[1]);
                                break;
                            }

                    }
                }
                sr.Close();
                // The index is deleted before found is checked, so a rejected folder cannot be
                // read again.
                File.Delete(mDirName + "\\description.ini");

                if (found == false)
                {
                    MessageBox.Show(RsmText.GetString("msbText33"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                    return null;
                }

                // root.ini is removed unread once the index has been accepted.
                File.Delete(mDirName + "\\root.ini");

                // Only settings version 1 is known. Any other version shows the version message
                // and returns null, with the index and root files already deleted.
                switch (settVers)
                {
                    case (1):
                        {
                            tabel = ReadSettingsV1();
                            break;
                        }

                    default:
                        {
                            // The resource text stores line breaks as a literal backslash-n, which
                            // Replace turns into real newlines before the message is shown.
                            MessageBox.Show(RsmText.GetString("msbText28").Replace("\\n", "\n"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                            return null;
                        }
                }
                // settings.ini is deleted even when ReadSettingsV1 returned null, so a failed
                // settings read cannot be retried from the same folder.
                File.Delete(mDirName + "\\settings.ini");

                if (tabel == null)
                {
                    MessageBox.Show(RsmText.GetString("msbText29"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                    return null;
                }
                // An import only needs the settings, so it stops here and the remaining files stay
                // on disk.
                if (import == true)
                    return tabel;

                // The infrared data is read into the table for full loads only, and its file is
                // deleted straight after.
                ReadIrdb(mDirName + "\\irdb.ini", tabel);
                File.Delete(mDirName + "\\irdb.ini");

                // Versions 3 to 5 share one reader; only versions 1 and 2 still need the heat
                // system types filled in afterwards.
                switch (descVers)
                {
                    case (1):
                        {
                            // Older local-file formats lack the heat system types, so they are
                            // filled from the two services only when the read gave a table.
                            tabel = ReadFileV1(tabel, coolingSystemTypes, heatingSystemTypes);
                            if (tabel != null)
                                FixTools.InitializateHeatSystemTypes(tabel, coolingSystemTypes, heatingSystemTypes);
                            break;
                        }
                    case (2):
                        {

                            tabel = ReadFileV2(tabel, coolingSystemTypes, heatingSystemTypes);
                            if (tabel != null)
                                FixTools.InitializateHeatSystemTypes(tabel, coolingSystemTypes, heatingSystemTypes);
                            break;
                        }
                    case (3):
                        {
                            tabel = ReadFileV3(tabel, coolingSystemTypes, heatingSystemTypes);

                            break;
                        }
                    case (4):
                        {
                            tabel = ReadFileV3(tabel, coolingSystemTypes, heatingSystemTypes);
                            break;
                        }
                    case (5):
                        {
                            tabel = ReadFileV3(tabel, coolingSystemTypes, heatingSystemTypes);
                            break;
                        }
                    default:
                        {
                            MessageBox.Show(RsmText.GetString("msbText28").Replace("\\n", "\n"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                            return null;
                        }
                }

                // local.ini is deleted whatever the outcome; an unknown description version has
                // already returned before this point.
                File.Delete(mDirName + "\\local.ini");

                if (tabel == null)
                {
                    MessageBox.Show(RsmText.GetString("msbText30"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                    return null;
                }

                // Clock versions 1 and 2 each have their own reader; any other version ends the
                // load.
                switch (clocVers)
                {
                    case (1):
                        {
                            tabel = ReadClockV1(tabel);
                            break;
                        }

                    case (2):
                        {
                            tabel = ReadClockV2(tabel);
                            break;
                        }

                    default:
                        {
                            MessageBox.Show(RsmText.GetString("msbText28").Replace("\\n", "\n"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                            return null;
                        }
                }

                // File.Delete does not throw for a missing file, so deleting files of sections
                // that were not present does not interrupt the load.
                File.Delete(mDirName + "\\clocks.ini");

                // A failed clock read only warns and carries a null table on; the card reader then
                // gets null and its own check ends the load.
                if (tabel == null)
                {
                    MessageBox.Show(RsmText.GetString("msbText31"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                }

                switch (cardVers)
                {
                    // Card version 0 leaves the table as it is, and cards.ini is still deleted
                    // below.
                    case (0):
                        {

                            break;
                        }
                    case (1):
                        {
                            tabel = ReadCardV1(tabel);
                            break;
                        }
                    case (2):
                        {
                            tabel = ReadCardV2(tabel);
                            break;
                        }
                    case (3):
                        {
                            tabel = ReadCardV3(tabel);
                            break;
                        }
                    default:
                        {
                            MessageBox.Show(RsmText.GetString("msbText28").Replace("\\n", "\n"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                            return null;
                        }
                }

                File.Delete(mDirName + "\\cards.ini");

                if (tabel == null)
                {
                    MessageBox.Show(RsmText.GetString("msbText39"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                    return null;
                }

                // Sensor data must be present, since only versions 1 and 2 are accepted.
                // CheckTable later uses the sensors to link fan coils.
                switch (sensVers)
                {
                    case (1):
                        {
                            tabel = ReadSensV1(tabel);
                            break;
                        }

                    case (2):
                        {
                            tabel = ReadSensV2(tabel);
                            break;
                        }

                    default:
                        {
                            MessageBox.Show(RsmText.GetString("msbText28").Replace("\\n", "\n"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                            return null;
                        }
                }

                File.Delete(mDirName + "\\sensors.ini");

                if (tabel == null)
                {
                    MessageBox.Show(RsmText.GetString("msbText34"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                    return null;
                }

                // Licence and user versions that are unknown only warn, unlike most sections,
                // which abort the load.
                switch (licVers)
                {
                    case (0):
                        {
                            break;
                        }

                    case (1):
                        {
                            // ReadLicV and ReadUserFile change the table in place. Their results
                            // are not assigned, so the null check after the licence step still
                            // sees the table from the sensor step.
                            ReadLicV(tabel);
                            break;
                        }

                    default:
                        {
                            MessageBox.Show(RsmText.GetString("msbText28").Replace("\\n", "\n"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                            break;
                        }
                }

                File.Delete(mDirName + "\\lics.ini");

                if (tabel == null)
                {
                    MessageBox.Show(RsmText.GetString("msbText35"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                    return null;
                }

                switch (userVers)
                {
                    case (0):
                        {
                            break;
                        }

                    case (1):
                    case (2):
                        {
                            // User file versions 1 and 2 share one reader, which is given the
                            // version to tell the layouts apart.
                            ReadUserFile(tabel, userVers);
                            break;
                        }

                    default:
                        {
                            MessageBox.Show(RsmText.GetString("msbText28").Replace("\\n", "\n"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                            break;
                        }
                }

                File.Delete(mDirName + "\\users.ini");

                // The interface data step runs after settings, rooms and sensors so the addressed
                // interfaces already exist in the table.
                switch (curVers)
                {
                    case (0):
                        {
                            // Interface data files stay on disk after a successful read. Only
                            // files for addresses with no matching interface are deleted, inside
                            // ReadInterfaceData.
                            string[] files = Directory.GetFiles(mDirName);
                            for (int i = 0; i < files.Length; i++)
                            {
                                FileInfo info = new FileInfo(files[i]);
                                if (info.Name.StartsWith("screen") && info.Extension.Contains("xml"))
                                {
                                    // Name is "screen" followed by the bus-address hash, e.g.
                                    // "screen1234.xml" parses 1234; a name with no digits before
                                    // the dot makes int.Parse throw and aborts the whole load.
                                    int cur = int.Parse(info.Name.Substring(6, info.Name.IndexOf('.') - 6));
                                    ReadInterfaceData(tabel, cur, files[i]);
                                }
                            }
                            // The folder is listed again, so files that ReadInterfaceData deleted
                            // in the first pass are not offered to the second.
                            files = Directory.GetFiles(mDirName);
                            for (int i = 0; i < files.Length; i++)
                            {
                                FileInfo info = new FileInfo(files[i]);
                                // The prefix is matched with a case-sensitive StartsWith, and
                                // Contains("ini") accepts any extension that holds those letters.
                                if (info.Name.StartsWith("TDS13620") && info.Extension.Contains("ini"))
                                {
                                    // The hash starts at character 9, one past the 8-character
                                    // prefix, so one separator character is expected between
                                    // prefix and number; a shorter name throws out of the load.
                                    int cur = int.Parse(info.Name.Split('.')[0].Substring(9));
                                    ReadInterfaceData(tabel, cur, files[i]);
                                }
                            }
                            break;
                        }
                    case (1):
                        {
                            string[] files = Directory.GetFiles(mDirName);
                            foreach(string file in files)
                            {
                                FileInfo info = new FileInfo(file);
                                if (info.Extension.Equals(".xml"))
                                {
                                    // Version 1 takes every .xml file in the folder and reads the
                                    // hash from character 9 on, so any .xml file whose name is
                                    // shorter or not numeric there throws and ends the whole load
                                    // with null.
                                    int cur = int.Parse(info.Name.Substring(9, info.Name.IndexOf('.') - 9));
                                    ReadInterfaceData(tabel, cur, file);
                                }
                            }
                            break;
                        }
                }

                // Only version 1 is known. Every file whose name contains "servus" and whose
                // extension contains "ini" is read into the table and then deleted, and a null
                // result stops the whole load.
                switch (pasVers)
                {
                    case (1):
                        {
                            String[] files = Directory.GetFiles(mDirName);
                            for (int i = 0; i < files.Length; i++)
                            {
                                FileInfo info = new FileInfo(files[i]);
                                if (info.Name.Contains("servus") && info.Extension.Contains("ini"))
                                {
                                    // The reader returns the table, which replaces tabel, so each
                                    // servus file builds on the table left by the previous one.
                                    tabel = ReadServusV1(tabel, files[i]);
                                    File.Delete(files[i]);
                                    if (tabel == null)
                                    {
                                        MessageBox.Show(RsmText.GetString("msbText36"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                                        return null;
                                    }
                                }
                            }
                            break;
                        }
                    default:
                        {
                            MessageBox.Show(RsmText.GetString("msbText28").Replace("\\n", "\n"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                            return null;
                        }
                }

                // For version 1 the speed reader may replace the table. An unknown version only
                // warns and keeps the table, unlike the servus step before it.
                switch (serpVers)
                {
                    case (1):
                        {
                            tabel = ReadMitsubishiSpeed(tabel);
                            break;
                        }

                    default:
                        {
                            MessageBox.Show(RsmText.GetString("msbText28").Replace("\\n", "\n"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                            break;
                        }
                }


                // Folders are listed once here; every folder starting with "GUI" is read, and any
                // that fails ends the load.
                var dirs = Directory.GetDirectories(mDirName);
                // GUI versions 1 and 2 use separate readers on the same folders. Folder names are
                // matched case-sensitively on the "GUI" prefix.
                switch (guiVers)
                {
                    case (1):
                        {
                            for (int i = 0; i < dirs.Length; i++)
                            {
                                DirectoryInfo dInfo = new DirectoryInfo(dirs[i]);
                                if (dInfo.Name.StartsWith("GUI"))
                                {
                                    // Each GUI folder's result replaces the table, so later
                                    // folders see what earlier ones added.
                                    tabel = ReadGuiV1(tabel, dInfo);
                                    if (tabel == null)
                                    {
                                        MessageBox.Show(RsmText.GetString("msbText37"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                                        return null;
                                    }
                                }
                            }
                            break;
                        }
                    case (2):
                        {
                            for (int i = 0; i < dirs.Length; i++)
                            {
                                DirectoryInfo dInfo = new DirectoryInfo(dirs[i]);
                                if (dInfo.Name.StartsWith("GUI"))
                                {
                                    tabel = ReadGuiV2(tabel, dInfo);
                                    if (tabel == null)
                                    {
                                        MessageBox.Show(RsmText.GetString("msbText37"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                                        return null;
                                    }
                                }
                            }
                            break;
                        }
                    default:
                        {
                            MessageBox.Show(RsmText.GetString("msbText28").Replace("\\n", "\n"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                            return null;
                        }
                }

                if (Directory.Exists(mDirName + @"\OPUS"))
                {
                    // Each subfolder is named after the bus address of one interface and holds
                    // that interface's table file.
                    var directories = Directory.GetDirectories(mDirName + @"\OPUS").ToArray();

                    // Each folder has its own try block, so a malformed name or an unreadable file
                    // is logged and the next folder is still tried.
                    foreach (var dir in directories)
                    {
                        try
                        {
                            var directory = new DirectoryInfo(dir);
                            var adressdir = directory.Name;

                            // The folder name holds three two-digit fields: central unit, bus and
                            // address, e.g. "010203" is unit 1, bus 2, address 3.
                            var centralUnit = byte.Parse(adressdir.Substring(0, 2));
                            var busNumber = byte.Parse(adressdir.Substring(2, 2));
                            var address = byte.Parse(adressdir.Substring(4, 2));

                            // Zip files in the folder are skipped; only the first other file is
                            // read.
                            var file = directory.GetFiles().Where(x => x.Extension.ToUpper() != ".ZIP").FirstOrDefault();
                            if (file == null)
                                continue;
                            // The table is parsed before the matching interface is looked up, so a
                            // file for an address with no interface is still parsed and then
                            // dropped.
                            var table = OpusDeserializerProviderT.GetTableDeserializer(file).GetTable(file);

                            var opusInterfaces = tabel.InputInterfaces.Select(x => x.Value).ToList();
                            // Only input interfaces of this exact generic type are searched,
                            // matched on all three address parts. The first match gets the table.
                            var oPusInterface = opusInterfaces.OfType<OpusInterface<OpusTable.OpusTable>>()
                                .Where(x => x.Address.CentralUnit == centralUnit &&
                                            x.Address.Autobus == busNumber &&
                                            x.Address.AutobusAddress == address).FirstOrDefault();

                            if (oPusInterface == null)
                                continue;

                            oPusInterface.OpusTable = table;
                        }
                        catch (Exception e)
                        {
                            _relayLogStream.OnNext(new LogEntry(Origin.File, "ReadFiles", GetType().Name, string.Format("Failed to open file", e.Message), e.StackTrace,
                            EventLogEntryType.Error));
                        }
                    }
                }
                // Unlike OPUS, one failing VOICE folder stops the remaining VOICE folders, but the
                // load itself goes on.
                try
                {
                    if (Directory.Exists(mDirName + @"\VOICE"))
                    {
                        var directories = Directory.GetDirectories(mDirName + @"\VOICE").ToArray();

                        foreach (var dir in directories)
                        {
                            var directory = new DirectoryInfo(dir);
                            // Unlike the address folders, zip files are not excluded here; the
                            // first file the folder lists is taken.
                            var file = directory.GetFiles().FirstOrDefault();
                            if (file == null)
                                continue;
                            // The part of the file name before the first dot must match the voice
                            // interface configuration name.
                            var opusConfigName = file.Name.Split('.').First();

                            var inputInterfaces = tabel.InputInterfaces.Select(x => x.Value).ToList();
                            var voiceInterface = inputInterfaces.OfType<VoiceInterface<VoiceTable.VoiceTable>>()
                                                                .Where(x => x.ConfigurationName == opusConfigName).FirstOrDefault();

                            if (voiceInterface == null)
                                continue;

                            // The parsed voice table is stored in the voice interface's OpusTable
                            // property, replacing any table set earlier.
                            voiceInterface.OpusTable = VoiceDeserializerProviderT.GetTableDeserializer(file).GetTable(file);
                        }
                    }
                }
                catch (Exception e)
                {
                    _relayLogStream.OnNext(new LogEntry(Origin.File, "ReadFiles", GetType().Name, string.Format("Failed to open file", e.Message), e.StackTrace,
                    EventLogEntryType.Error));
                }
                

                // Only display version 1 is known; any other version ends the load with null.
                switch (oledVers)
                {
                    case (1):
                        {
                            Boolean oledError = false;
                            String[] files = Directory.GetFiles(mDirName);
                            for (int i = 0; i < files.Length; i++)
                            {
                                FileInfo info = new FileInfo(files[i]);
                                // Files are picked by the "aurus" name prefix alone, with no
                                // extension check. A true result from ReadOLEDV1 counts as an
                                // error.
                                if (info.Name.StartsWith("aurus"))
                                {
                                    Boolean cur = ReadOLEDV1(tabel, info.FullName);
                                    // Errors are gathered over all display files so the warning is
                                    // shown once at the end.
                                    oledError = cur || oledError;
                                }
                            }
                            if (oledError == true)
                                MessageBox.Show(RsmText.GetString("msbText65").Replace("\\n", "\n"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                            break;
                        }
                    default:
                        {
                            MessageBox.Show(RsmText.GetString("msbText28").Replace("\\n", "\n"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                            return null;
                        }
                }
                // Icons are read from the "OLED Icons" subfolder into the table, whatever the
                // display files gave.
                ReadOledIcons(mDirName + "\\OLED Icons", tabel);

                // Runs after all sections are in, since it cross-checks interfaces, messages, GUIs
                // and fan coils.
                CheckTable(tabel);
            }
            catch (Exception e)
            {
                // The error is logged to the relay log stream with the method name, the class name
                // and the stack trace.
                _relayLogStream.OnNext(new LogEntry(Origin.File, "ReadFiles", GetType().Name, string.Format("Failed to open file", e.Message), e.StackTrace,
                EventLogEntryType.Error));
                return null;
            }
            try
            {
                // Recalculation is the last step and gets its own handler so a failure there is
                // logged separately and returns null.
                tabel = GConvertor.RecalTable(tabel);
            }
            catch (Exception e)
            {
                _relayLogStream.OnNext(new LogEntry(Origin.File, "ReadFiles", GetType().Name, string.Format("Failed to open file", e.Message), e.StackTrace,
                EventLogEntryType.Error));
                return null;
            }
            // A table reaches this point only after CheckTable and the recalculation have both
            // completed without an exception.
            return tabel;
        }

        /// <summary>
        /// Runs three passes over the loaded table: each input interface checks its display info
        /// against the table, then each message checks its LCD info against the interfaces and GUIs
        /// with the flag false, then each sensor with a fan coil function is linked to its fan
        /// coil. Messages are checked after interfaces, so they see interfaces whose display info
        /// has already been checked.
        /// </summary>
        void CheckTable(DoipTable table)
        {
            foreach (InputInterface inp in table.InputInterfaces.Values)
            {
                inp.CheckDisplayInfo(table);
            }
            
            foreach (TTMessage mes in table.messages.Values)
            {
                mes.CheckLcdInfo(table.InputInterfaces, table.guis, false);
            }

            foreach (TTSensor sens in table.Sensors.Values)
            {
                // Function code 22 marks a fan coil link; only the first of the two channels that
                // has it is updated.
                if (sens.GetFnc(0) == 22)
                {
                    UpdateFanCoilSettingsToSensor(0, sens, table);
                }
                else if (sens.GetFnc(1) == 22)
                {
                    UpdateFanCoilSettingsToSensor(1, sens, table);
                }
            }
        }

        /// <summary>
        /// Reads the channel's Ld1 value and uses it as the key into fanCoilFunctions. For example,
        /// a sensor whose channel 0 has Ld1 7 is given fanCoilFunctions[7] through SetFanCoilLd(0,
        /// 7, fanCoil).
        /// </summary>
        private void UpdateFanCoilSettingsToSensor(int index, TTSensor sens, DoipTable table)
        {
            int ld1 = sens.GetLd1(index);
            // A sensor pointing at a fan coil that is not in the table is left as it is.
            try
            {
                TTFanCoil temp = table.fanCoilFunctions[ld1];
                // An exception thrown inside SetFanCoilLd is swallowed in the same way as a
                // missing key.
                sens.SetFanCoilLd(index, ld1, temp);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Turns the address hash back into a BusAdres to find which interface collection holds it,
        /// then lets that interface read its own data from the file. For example, a hash whose bus
        /// address is 120 is looked up in ointerfaces, and one with address 5 in InputInterfaces.
        /// </summary>
        private void ReadInterfaceData(DoipTable tabel, int adresHash, string filename)
        {
            BusAdres adres = new BusAdres(adresHash);
            try
            {
                // Addresses above 100 on the bus are looked up in ointerfaces, the rest in
                // InputInterfaces, both keyed by the same hash.
                if (adres.AutobusAddress > 100)
                        tabel.ointerfaces[adresHash].ReadInterfaceData(filename);
                else
                    tabel.InputInterfaces[adresHash].ReadInterfaceData(filename);
            }
            catch (Exception)
            {
                // A missing key lands here: the file is reported and deleted so it is not offered
                // again, and the load goes on.
                be.cyladex.nbtbase.usercontrols.TTMessageBox.Show("Found interface data for not existing interface, ardres: " + adres.ToString(tabel.Centrales.Count > 1));
                File.Delete(filename);
            }
        }

        /// <summary>
        /// Builds a new DoipTable from settings.ini. The first line must be the marker and the
        /// second an "s" line whose field 1 goes to the DoipTable constructor. Record lines follow,
        /// each keyed by its first field, until a closing marker line. Any exception, such as a bad
        /// number in one record, closes the reader and returns null. The file is not deleted here;
        /// ReadFiles does that.
        /// </summary>
        public DoipTable ReadSettingsV1()
        {
            StreamReader sr = null;
            DoipTable tabel = null;
            Boolean found = false;
            try
            {
                sr = new StreamReader(mDirName + "\\settings.ini", Encoding.Unicode);
                // If the file has fewer than two lines, a null line reaches Split or Equals, and
                // the catch returns null.
                String line = sr.ReadLine();
                // The second line must be the "s" settings line; without it the table stays null
                // and the read fails below.
                String[] test = sr.ReadLine().Split(';');
                if (test[0].Equals("s"))
                { //settings line

                    tabel = new DoipTable(int.Parse(test[1]));
                    // Any central units the constructor added are removed, so only the "c" records
                    // fill Centrales.
                    tabel.Centrales.Clear();
                }


                // The first line must be the TTHIF marker and the file must also end with one,
                // else found stays false and null is returned.
                if (line.Equals("TTHIF") == false || tabel == null)
                {
                    return null;
                }

                String roomBuffer = null;
                String roomGroupBuffer = null;
                String userVarBuffer = null;
                TTVideoDoorPhone videoDoorPhoneBuffer = null;
                while (sr.EndOfStream == false)
                {
                    String line2 = sr.ReadLine();
                    String[] bits = line2.Split(';');
                    // Reading stops at the closing marker, so lines after it are never parsed.
                    if (bits[0].Equals("TTHIF"))
                    {
                        found = true;
                        break;
                    }

                    switch (bits[0])
                    {
                        // These record types are accepted but carry nothing this reader keeps.
                        case ("e"):
                        case ("f"):
                        case ("h"):
                        case ("j"):
                        case ("k"):
                        case ("l"):
                        case ("m"):
                        case ("q"):
                        // A later "s" line is skipped, since the settings line has already been
                        // used to build the table.
                        case ("s"):
                        {
                                continue;
                        }
                            case ("o"):
                            {
                                    // Outside a video door phone block an "o" line holds the old
                                    // central unit and bus of the table.
                                    if (videoDoorPhoneBuffer == null)
                                    {
                                        tabel.mOldCentral = int.Parse(bits[1]);
                                        tabel.mOldCentralBus = int.Parse(bits[2]);
                                    }
                                    else
                                    {
                                        // The whole split line, record type included, is passed to
                                        // the current video door phone.
                                        videoDoorPhoneBuffer.SetOptionsString(bits);
                                    }
                                    break;
                            }

                        case ("i"):
                        {
                                videoDoorPhoneBuffer = null;
                                roomBuffer = bits[1];
                                break;
                        }

                        case ("n"):
                        {
                                videoDoorPhoneBuffer = null;
                                roomGroupBuffer = bits[1];
                                break;
                        }
                        case ("u"):
                        {
                            videoDoorPhoneBuffer = null;
                            userVarBuffer = bits[1];
                            break;
                        }

                        case ("c"):
                        {
                                videoDoorPhoneBuffer = null;

                                // Layout is c;id;name;address;type;port;nbc;rs485;areaRoom;areaTv,
                                // optionally followed by usbAddress;isUsb and then five baud
                                // rates. For example, a ten-field line gives a non-USB unit with
                                // an empty USB address.
                                int id = int.Parse(bits[1]); // central unit 
                                //read central  unit
                                String name = bits[2];
                                // The bus address must fit in a byte (0 to 255); a larger or
                                // non-numeric value throws, and the whole read returns null.
                                Byte adress = Byte.Parse(bits[3]);
                                String type = bits[4];
                                int port = int.Parse(bits[5]);
                                String settingsNbc = bits[6];
                                String settingsRs485 = bits[7];
                                // An earlier "i" line replaces the RS485 settings field of every
                                // later "c" line, not just the next one, since the buffer is never
                                // cleared.
                                if (roomBuffer != null)
                                    settingsRs485 = roomBuffer;
                                int centralAreaRoomNumber = int.Parse(bits[8]);
                                // Likewise an earlier "n" line overrides the area room number of
                                // every later central unit.
                                if (roomGroupBuffer != null)
                                    centralAreaRoomNumber = int.Parse(roomGroupBuffer);
                                int centralAreaTvNumber = int.Parse(bits[9]);
                                String dummy = "";
                                Boolean isUsb = false;
                                // Twelve or more fields carry the USB address and flag inline;
                                // otherwise a buffered "u" line supplies only the flag and the USB
                                // address stays empty.
                                if (bits.Length >= 12)
                                {
                                    dummy = bits[10];
                                    // Boolean.Parse accepts only "True" or "False", ignoring case;
                                    // any other text throws, and the settings read fails.
                                    isUsb = Boolean.Parse(bits[11]);
                                }
                                else if (userVarBuffer != null)
                                    isUsb = Boolean.Parse(userVarBuffer);
                                CentralUnit c = new CentralUnit(adress, port, name, type, settingsNbc, settingsRs485, centralAreaRoomNumber, centralAreaTvNumber);
                                // Baud rates need fields 12 to 16, so more than 13 fields but
                                // fewer than 17 throws and the whole settings read returns null.
                                if (bits.Length > 13)
                                {
                                    c.mBaudRates[0] = int.Parse(bits[12]);
                                    c.mBaudRates[1] = int.Parse(bits[13]);
                                    c.mBaudRates[2] = int.Parse(bits[14]);
                                    c.mBaudRates[3] = int.Parse(bits[15]);
                                    c.mBaudRates[4] = int.Parse(bits[16]);
                                }
                                c.IsUSBCom = isUsb;
                                c.USBAdres = dummy;
                                // Central units are keyed by the id in field 1, and the
                                // CentralUnit object holds the remaining fields.
                                tabel.Centrales.Add(id, c);
                                break;
                        }

                        case ("r"):
                        {
                            videoDoorPhoneBuffer = null;
                                int id = int.Parse(bits[1]);
                                
                                String name2 = bits[2];
                                int centralAreaId = int.Parse(bits[3]);
                                int[] hvac = new int[5];
                                // Fields 4 to 8 hold the five mode words. A room line with fewer
                                // than nine fields throws at int.Parse, and the read returns null.
                                for (int j = 0; j < hvac.Length; j++)
                                {
                                    int mode = int.Parse(bits[j + 4]);
                                    // A mode with any bit in 0xf000 is kept as is; otherwise the
                                    // 0x0f00 nibble moves up to 0xf000 and the low byte stays,
                                    // e.g. 0x0312 becomes 0x3012.
                                    if ((mode & 0xf000) != 0)
                                        hvac[j] = mode;
                                    else
                                        hvac[j] = (mode & 0x0f00) << 4 | (mode & 0x00ff);
                                }

                                NBTTABLE.Room room = new NBTTABLE.Room(name2, centralAreaId, hvac);
                                if(bits.Length > 9)
                                {
                                    int dummyInt = 0;
                                    // A tenth field that is not a number is ignored, and the room
                                    // keeps its default group.
                                    if (Int32.TryParse(bits[9], out dummyInt))
                                    {
                                        room.mRoomGroup = int.Parse(bits[9]);
                                    }
                                }
                                
                                // Room id 0 is the placeholder room; rooms.Add throws on a
                                // duplicate id, which makes the whole read return null.
                                if (id == 0) //dummy kamer
                                    room.IsDummyRoom = true;
                                tabel.rooms.Add(id, room);
                                break;
                        }

                        case ("t"):
                        {
                            videoDoorPhoneBuffer = null;
                                int id = int.Parse(bits[1]);
                                String name2 = bits[2];
                                int liveId = int.Parse(bits[3]);


                                // TV, radio and camera records share the layout
                                // type;id;name;liveId and write the name and live id into the
                                // matching collection by id.
                                tabel.tvs.SetName(id, name2);
                                tabel.tvs.frequentie[id] = liveId;
                                break;
                        }

                        case ("p"):
                        {
                            videoDoorPhoneBuffer = null;
                                int id = int.Parse(bits[1]);
                                String name2 = bits[2];
                                int liveId = int.Parse(bits[3]);


                                tabel.radios.SetName(id, name2);
                                tabel.radios.frequentie[id] = liveId;
                                break;
                        }

                        case ("d"):
                        {
                            videoDoorPhoneBuffer = null;
                                int id = int.Parse(bits[1]);
                                String name2 = bits[2];
                                int liveId = int.Parse(bits[3]);


                                tabel.cameras.SetName(id, name2);
                                tabel.cameras.frequentie[id] = liveId;

                                // With exactly eight fields there is no central-unit field, so
                                // everything after the live id shifts down one and the central
                                // unit defaults to 0.
                                if (bits.Length == 8)
                                {
                                    // For example "d;3;door;12;5;40;123;456" stores central unit
                                    // 0, function 5, load 40 and the two DTMF strings for camera
                                    // 3.
                                    tabel.cameras.cen[id] = 0;
                                    tabel.cameras.fnc[id] = int.Parse(bits[4]);
                                    tabel.cameras.ld[id] = int.Parse(bits[5]);
                                    tabel.cameras.dtmfdoor[id] = bits[6];
                                    tabel.cameras.dtmftalk[id] = bits[7];
                                }
                                else
                                {
                                    // With nine or more fields, field 4 is the central unit. A
                                    // line of fewer than eight fields throws here, and the read
                                    // returns null.
                                    tabel.cameras.cen[id] = int.Parse(bits[4]);
                                    tabel.cameras.fnc[id] = int.Parse(bits[5]);
                                    tabel.cameras.ld[id] = int.Parse(bits[6]);
                                    tabel.cameras.dtmfdoor[id] = bits[7];
                                    tabel.cameras.dtmftalk[id] = bits[8];
                                }
                                break;
                        }

                        case ("v"):
                        {
                            // The video door phone stays current until another record type is
                            // read, so the "o" and "-" lines after it apply to it rather than to
                            // the table.
                            videoDoorPhoneBuffer = new TTVideoDoorPhone();
                            // The whole line goes to InitFromNbt with 1, and the phone is then
                            // keyed by its Load value cast to int.
                            videoDoorPhoneBuffer.InitFromNbt(line2, 1);

                            tabel.videoDoorPhones.Add((int)videoDoorPhoneBuffer.Load, videoDoorPhoneBuffer);
                            break;
                        }

                        case ("g"):
                        {
                            videoDoorPhoneBuffer = null;
                            TTRoomGroup roomGroup = new TTRoomGroup("");
                            // The room group parses itself from the full line and is keyed by the
                            // Id it reads. A group with id 0 from the file stops the default group
                            // below from being added.
                            roomGroup.InitFromNbt(line2, 1);

                            tabel.roomGroups.Add(roomGroup.Id, roomGroup);
                            break;
                        }

                        case ("-"):
                        {
                                if (videoDoorPhoneBuffer != null)
                                {
                                    // A "-" line sets the function set of the current video door
                                    // phone; outside a phone block it is ignored.
                                    videoDoorPhoneBuffer.mFncSet = ReadTTFncSet(bits, true);
                                }
                                break;
                        }
                    }
                }
                sr.Close();
                
                // The reader is already closed here, so returning null for a missing closing
                // marker leaves nothing open.
                if (found == false)
                    return null;

                // Room group 0 must always exist, so it is added when the file defines none.
                if (tabel.roomGroups.ContainsKey(0) == false)
                {
                    // The default group takes its name from the resources, with both numeric
                    // arguments 0.
                    tabel.roomGroups.Add(0, new TTRoomGroup(RsmPro.GetString("AllSections"),0,0));
                }
                
                return tabel;
            }
            catch (Exception)
            {
                // The reader is closed only if it was opened, since the exception may come from
                // opening settings.ini itself.
                if (sr != null)
                    sr.Close();
                return null;
            }
        }
    }
}
