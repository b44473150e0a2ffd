/*
 * Reads an NBT file into a DoipTable and installs it in the workspace's table manager, and merges
 * the readers' log output into one LogStream. LoadFile clears the work folder and calls
 * TableFromFile, which probes the file's skin and version with an nbtLezer. It then reads through
 * the workspace's DoipReader when no version is found, or through nbtLezer.readTables for a
 * four-part version. During reading, the readers raise events handled here: duplicate IR types are
 * merged into SerialLibrary, duplicate OLED icons into OLEDLibrary, GUI buttons get popup sizes
 * for their skin, and duplicate GUI images are collected. Every reader's log stream is pushed into
 * a replay subject of streams whose merge is LogStream, and Dispose completes both subjects.
 */
using be.cyladex.guitable.guilibrary;
using be.cyladex.guitable.guitable;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.oledtable.oledtable;
using be.cyladex.prosoft.forms;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;

namespace be.cyladex.prosoft.Classes
{
    public class NbtLoaderService : ILogProvider, IDisposable
    {
        private string _fileName;

        /// <summary>
        /// Initial choices for the duplicate handlers: keep the file's IR types, keep both versions
        /// when they clash, and keep the file's OLED icons.
        /// </summary>
        private bool keepIRDBFile = true;
        private bool keepIRDBCopy = true;
        private int repleceOLEDICons = FormReplaceOLEDIcons.KEEP_FILE;

        /// <summary>
        /// Collects GUI images the reader reports as duplicates, together with the button that uses
        /// each one.
        /// </summary>
        private DuplicateGuiImageList mDuplicateGuiIcons = new DuplicateGuiImageList();

        public IObservable<LogEntry> LogStream { get; private set; }

        /// <summary>
        /// Observable collection for all logentries that are handled during the nbt loading process
        /// Each time the logstream getter is called it will get the observable from _broadCastLogStream
        /// </summary>
        private ReplaySubject<IObservable<LogEntry>> _broadCastLogStream = new ReplaySubject<IObservable<LogEntry>>(TimeSpan.FromSeconds(30));

        /// <summary>
        /// Observable collection of all logentries of the current NBT file.
        /// This is mapped in the LogStream getter.
        /// The relay stream will get an OnCompleted event if a new file is loaded
        /// Subscribers should in themself ressubscribe to the LogStream on the NBTLoaderService to be sure they get the full history of log events.
        /// The providing of the log events only from _broadCastLogStream will assure this.
        /// </summary>
        private ReplaySubject<LogEntry> _relayLogStream = new ReplaySubject<LogEntry>(TimeSpan.FromSeconds(30));

        /// <summary>
        /// Merge subscribes to each inner stream pushed into _broadCastLogStream, so a subscriber
        /// to LogStream receives the relay stream plus every reader stream pushed later. Both
        /// subjects replay only the last 30 seconds, so a late subscriber misses older streams and
        /// entries.
        /// </summary>
        public NbtLoaderService()
        {
            LogStream = _broadCastLogStream.Merge();
            _broadCastLogStream.OnNext(_relayLogStream);
        }

        /// <summary>
        /// Oorspronkelijke code herwerkt om met de skins van AV-Soft te werken.
        /// </summary>
        private void CheckGuiButtonPopUpSize(int skin, GuiButton gi, DoipTable table)
        {
            try
            {
                // Buttons with function 216 are skipped unless their Act is 218; every other
                // button gets a size from its skin's table.
                if (gi.mFncSet.mFnc != 216 || gi.mFncSet.Act == 218)
                {
                    SortedList<int, System.Drawing.Size> sUit = new SortedList<int, System.Drawing.Size>();
                    var fnc = gi.mFncSet.mFnc;
                    // Functions 216 and 218 both use the 218 entry, but a non-zero Load leaves the
                    // button unchanged.
                    if (fnc == 216 || fnc == 218)
                    {
                        if (gi.mFncSet.Load != 0) return; //popup page
                        fnc = 218;
                    }
                    // Only skins 1 and 2 fill the table. For any other skin the table stays empty,
                    // the lookup in SetPopupSize throws, and the catch below leaves the button as
                    // it was. Example: function 217 gets 301 x 289 on skin 1 and 250 x 289 on skin
                    // 2.
                    switch (skin)
                    {
                        case 1://virtualbutton
                            sUit.Add(20, new System.Drawing.Size(186, 186));
                            sUit.Add(65, new System.Drawing.Size(186, 45));
                            sUit.Add(31, new System.Drawing.Size(233, 471));
                            sUit.Add(2, new System.Drawing.Size(99, 289));
                            sUit.Add(217, new System.Drawing.Size(301, 289));
                            sUit.Add(218, new System.Drawing.Size(320, 334));
                            sUit.Add(13, new System.Drawing.Size(99, 289));
                            sUit.Add(8, new System.Drawing.Size(99, 289));
                            sUit.Add(103, new System.Drawing.Size(186, 94));
                            sUit.Add(6, new System.Drawing.Size(186, 45));
                            break;
                        case 2://tablet
                            sUit.Add(20, new System.Drawing.Size(250, 134));
                            sUit.Add(65, new System.Drawing.Size(250, 42));
                            sUit.Add(31, new System.Drawing.Size(250, 394));
                            sUit.Add(2, new System.Drawing.Size(250, 74));
                            sUit.Add(217, new System.Drawing.Size(250, 289));
                            sUit.Add(218, new System.Drawing.Size(330, 314));
                            sUit.Add(19, new System.Drawing.Size(250, 74));
                            sUit.Add(13, new System.Drawing.Size(250, 74));
                            sUit.Add(8, new System.Drawing.Size(250, 74));
                            sUit.Add(103, new System.Drawing.Size(250, 74));
                            sUit.Add(6, new System.Drawing.Size(250, 42));
                            break;
                    }

                    // Sensors and motors choose their table key from the device's state; all other
                    // functions use their own code as the key.
                    if (fnc == 20)
                        SetPopupSizeForSensor(gi, table, sUit);
                    else if (fnc == 103 || fnc == 6)
                        SetPopupSizeForMotor(gi, table, sUit);
                    else SetPopupSize(gi, fnc, sUit);
                }
            } catch(Exception) {}
        }

        /// <summary>
        /// Completing the outer subject stops new streams from being added; the merged LogStream
        /// completes only once every inner stream has completed as well.
        /// </summary>
        public void Dispose()
        {
            _relayLogStream.OnCompleted();
            _broadCastLogStream.OnCompleted();
        }

        /// <summary>
        /// The work folder is emptied before reading, so its previous contents are gone even if
        /// this load fails.
        /// </summary>
        public void LoadFile(string filename, IWorkFolderService workFolderService, IWorkspaceContext workspaceContext, string productVersion, string password)
        {
            _fileName = filename;
            workFolderService.ClearWorkFolder();

            var doipTable = TableFromFile(filename, productVersion, workFolderService, workspaceContext);
            // The table is replaced only after TableFromFile returns, so an exception leaves the
            // previous table in place. A null result is not stored.
            if (doipTable == null)
                throw new Exception(string.Format("Could not read Doip table from file {0}", filename));
            workspaceContext.DoipTableManager.DoipTable = doipTable;
            // ToString() is not overridden in this class, so the log entry names the type's full
            // name as its source.
            workspaceContext.WriteLog(new LogEntry(Origin.Prosoft, "Open nbt", ToString(), "Successfully created new doip table", EventLogEntryType.Information));
        }

        /// <summary>
        /// Probes the file, then reads it along one of two paths. The nbtLezer is disposed on every
        /// exit, including the ini-reader path and exceptions.
        /// </summary>
        private DoipTable TableFromFile(string filename, string productVersion, IWorkFolderService workspaceFolderService, IWorkspaceContext workspaceContext)
        {
            var nbtlezer = new NBTTABLE.nbtLezer(workspaceFolderService.WorkFolderPath);
            try
            {
                // Added before any probing, so messages from the skin and version checks reach
                // LogStream.
                _broadCastLogStream.OnNext(nbtlezer.LogStream);
                DoipTable doipTable = null;
                // Stays 3 if CheckSystem throws; errors from both probes are swallowed.
                int skin = 3;

                try
                {
                    skin = nbtlezer.CheckSystem(filename);
                }
                catch (Exception)
                { }

                int[] nbtVersion = null;
                try
                {
                    nbtVersion = nbtlezer.CheckFileVersion(filename);
                }
                catch (Exception)
                { }

                // A null version, whether returned or left by a swallowed exception, selects the
                // ini-reader path.
                if (nbtVersion == null)
                {
                    // The context must be a ProsoftWorkspaceContext, or the cast throws
                    // InvalidCastException. The handlers are attached before ReadFiles so that
                    // duplicates and buttons found during the read reach this class.
                    var iniReader = ((ProsoftWorkspaceContext)workspaceContext).DoipReader;

                    iniReader.IRDB_Duplicates_Read += File_IRDB_Duplicates_Read;
                    iniReader.OLED_Duplicates_Read += File_OLED_Duplicates_Read;
                    iniReader.GUI_Button_V1_Read += nbtl_GUI_Button_V1_Read;
                    iniReader.GUI_Duplicate_Image_Read += nbtl_GUI_Duplicate_Image_Read;

                    var table=iniReader.ReadFiles(false, workspaceContext.DoipTableManager.CoolingSystemTypeService, workspaceContext.DoipTableManager.HeatingSystemTypeService);
                    
                    if (table == null)
                        throw new Exception(string.Format("Could not read Doip table from file {0}", filename));
                    return table;
                }

                //Lezen van een oud bestand
                if ((nbtVersion.Length == 1 && (nbtVersion[0] == 76 || nbtVersion[0] == 75 || nbtVersion[0] == 80)) || nbtVersion.Length == 4)
                {
                    if (nbtVersion.Length == 1)
                        throw new Exception(string.Format("Unsupported version for file {0}", filename));

                    ProsoftClass.Version = nbtVersion;
                    var prosoftVersion = int.Parse(productVersion.Split('.')[1]);

                    var doipReader = ((ProsoftWorkspaceContext)workspaceContext).DoipReader;
                    try
                    {
                        nbtlezer.IRDB_Duplicates_Read += File_IRDB_Duplicates_Read;
                        nbtlezer.OLED_Duplicates_Read += File_OLED_Duplicates_Read;
                        nbtlezer.GUI_Button_V1_Read += nbtl_GUI_Button_V1_Read;
                        nbtlezer.GUI_Duplicate_Image_Read += nbtl_GUI_Duplicate_Image_Read;

                        // The doipReader's log stream joins the merged log before readTables uses
                        // the reader.
                        _broadCastLogStream.OnNext(doipReader.LogStream);
                        doipTable = nbtlezer.readTables(filename, doipReader, workspaceContext.DoipTableManager.CoolingSystemTypeService, workspaceContext.DoipTableManager.HeatingSystemTypeService, workspaceContext.DoipTableManager.TdsInterfaceService);
                        if (doipTable == null)
                            throw new Exception(string.Format("Could not read Doip table from file {0}", filename));

                        // Clocks are recalculated only when the table has a clocks collection.
                        if (doipTable.clocks != null)
                            doipTable.RecalculateClocks();


                        var doip = doipTable;
                        // Replaces null DTMF strings in the first 50 door and talk entries with
                        // empty strings; both arrays must hold at least 50 entries.
                        for (int i = 0; i < 50; i++)
                        {
                            if (doip.cameras.dtmfdoor[i] == null) doip.cameras.dtmfdoor[i] = "";
                            if (doip.cameras.dtmftalk[i] == null) doip.cameras.dtmftalk[i] = "";
                        }

                        return doipTable;
                    }
                    finally
                    {
                        // This branch disposes the workspace's DoipReader after reading, on
                        // success or failure; the ini-reader branch does not.
                        doipReader.Dispose();
                    }
                }
            }
            finally
            {
                nbtlezer.Dispose();
            }
            // Reached only for version shapes that neither branch handles; LoadFile turns the null
            // into an exception.
            return null;
        }

        /// <summary>
        /// The indexer throws when the skin's table has no entry for fnc, and
        /// CheckGuiButtonPopUpSize catches that.
        /// </summary>
        private void SetPopupSize(GuiButton gi, int fnc, SortedList<int, System.Drawing.Size> popSizes)
        {
            gi.SetDisplayRectWidth(popSizes[fnc].Width);
            gi.SetDisplayRectHeight(popSizes[fnc].Height);
        }

        private void SetPopupSizeForMotor(GuiButton gi, DoipTable table, SortedList<int, System.Drawing.Size> popSizes)
        {
            // The device at the button's TT address must be a TTMotorBase, or the cast throws.
            // With direction enabled the 103 size is used, otherwise the 6 size; on skin 1 that is
            // 186 x 94 versus 186 x 45.
            var motor = ((TTMotorBase)table.GetScreenDevice(gi.mFncSet.GetTTAdres()));

            if (motor.IsDirectionEnabled())
                SetPopupSize(gi, 103, popSizes);
            else
                SetPopupSize(gi, 6, popSizes);
        }

        /// <summary>
        /// Load is used as the sensor key. An existing sensor that is not controlled gets the 65
        /// size, and a missing or controlled sensor gets the 20 size, for example 250 x 42 versus
        /// 250 x 134 on skin 2.
        /// </summary>
        private void SetPopupSizeForSensor(GuiButton gi, DoipTable table, SortedList<int, System.Drawing.Size> popSizes)
        {
            //virtual sensor : is not controlled by a sensor or command
            if (table.Sensors.ContainsKey((int)gi.mFncSet.Load))
            {
                var sensor = table.Sensors[(int)gi.mFncSet.Load];
                if (!sensor.IsControlled())
                {
                    SetPopupSize(gi, 65, popSizes); //popsizes for a virtualsensor; small virtual sensor
                    return;
                }
            }

            SetPopupSize(gi, 20, popSizes); //popsizes for a single sensor; large virtual sensor
        }

        #region Handle duplicates

        /// <summary>
        /// Runs for each type of each duplicate brand. With keepIRDBFile and keepIRDBCopy both set,
        /// both versions end up in SerialLibrary. With only keepIRDBFile set, the file's type
        /// overwrites the library's, and without keepIRDBFile nothing changes. The brand and type
        /// must already exist in SerialLibrary, or the lookup of oldType throws.
        /// </summary>
        private void File_IRDB_Duplicates_Read(SortedList<string, SerialBrand> duplicates, DoipTable doipTable)
        {
            foreach (SerialBrand file in duplicates.Values)
            {
                foreach (SerialType type in file.mTypes.Values)
                {
                    if (keepIRDBFile)
                    {
                        if (keepIRDBCopy)
                        {
                            SerialType oldType = SerialLibrary.mSerialBrands[file.mName].mTypes[type.mName];
                            // Library originals (mCyladex) stay as they are, and the file's type
                            // is added under a "User Version" name. Example: "TV" becomes "TV User
                            // Version". If that name holds a different type, it becomes "TV User
                            // Version 2", then 3, until the name is free or holds an equal type.
                            if (oldType.mCyladex)
                            {
                                string nieuw = type.mName + " User Version";
                                type.mName = nieuw;
                                if (SerialLibrary.mSerialBrands[file.mName].mTypes.ContainsKey(nieuw))
                                {
                                    // An equal type already stored under the "User Version" name
                                    // is reused, and nothing is added.
                                    if (SerialLibrary.mSerialBrands[file.mName].mTypes[nieuw].Equals(type))
                                    {
                                    }
                                    else
                                    {
                                        int i = 2;
                                        type.mName = oldType.mName + " User Version " + i;
                                        // Stops at the first numbered name that is free or already
                                        // holds an equal type; only a free name gets the type
                                        // added.
                                        while (SerialLibrary.mSerialBrands[file.mName].mTypes.ContainsKey(type.mName) &&
                                            !SerialLibrary.mSerialBrands[file.mName].mTypes[type.mName].Equals(type))
                                        {
                                            ++i;
                                            type.mName = oldType.mName + " User Version " + i;
                                        }
                                        if (!SerialLibrary.mSerialBrands[file.mName].mTypes.ContainsKey(type.mName))
                                        {
                                            SerialLibrary.mSerialBrands[file.mName].mTypes.Add(type.mName, type);
                                        }
                                    }
                                }
                                else
                                {
                                    SerialLibrary.mSerialBrands[file.mName].mTypes.Add(type.mName, type);
                                }

                                // IR accessories in interfaces where IsAVSoftInterface() is true
                                // that point at the original library type are moved to the new
                                // name. This also runs when an equal type was reused and nothing
                                // was added.
                                foreach (InputInterface iface in doipTable.InputInterfaces.Values)
                                {
                                    if (iface.IsAVSoftInterface())
                                    {
                                        if (iface.mIRtable != null)
                                        {
                                            foreach (var irSignal in iface.mIRtable.mOutputs)
                                            {
                                                foreach (var irAccesory in irSignal.mDevices)
                                                {
                                                    if (irAccesory.mBrand == file.mName &&
                                                        irAccesory.mType == oldType.mName)
                                                        irAccesory.mType = type.mName;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The library's own type is removed first so its name is free for
                                // the file's type, which is added last. The old type is re-added
                                // as "<name> Back-up <short date>", with " (2)", " (3)" and so on
                                // when that name is taken. The date text follows the current
                                // culture's short date format.
                                SerialLibrary.mSerialBrands[file.mName].mTypes.Remove(type.mName);
                                string pam = oldType.mName + " Back-up " + DateTime.Now.ToShortDateString();
                                if(SerialLibrary.mSerialBrands[file.mName].mTypes.ContainsKey(pam))
                                {
                                    int i = 2;
                                    while (SerialLibrary.mSerialBrands[file.mName].mTypes.ContainsKey(pam + " (" + i + ")")) i++;
                                    pam += " (" + i + ")";
                                }
                                oldType.mName = pam;
                                SerialLibrary.mSerialBrands[file.mName].mTypes.Add(pam, oldType);
                                SerialLibrary.mSerialBrands[file.mName].mTypes.Add(type.mName, type);
                            }
                        }
                        else
                        {
                            // Replaces the library entry with the file's type without keeping the
                            // old one.
                            SerialLibrary.mSerialBrands[file.mName].mTypes[type.mName] = type;
                        }
                    }
                    else
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Handles the OLED duplicates.
        /// </summary>
        private void File_OLED_Duplicates_Read(SortedList<string, OLEDIcon> duplicates, DoipTable doipTable)
        {
            // With KEEP_FILE, each duplicate icon replaces the library icon of the same name and
            // is saved.
            if (repleceOLEDICons == FormReplaceOLEDIcons.KEEP_FILE)
            {
                foreach (var name in duplicates.Keys)
                {
                    var oledFile = duplicates[name];
                    OLEDLibrary.mOledIcons[name] = oledFile;
                    oledFile.Save();
                }
            }
            else if (repleceOLEDICons == FormReplaceOLEDIcons.KEEP_BOTH)
            {
                // With KEEP_BOTH, each duplicate is renamed to the first free "<name>_<n>" with n
                // starting at 1. For example, "arrow" becomes "arrow_1", or "arrow_2" if "arrow_1"
                // exists, and is then added and saved. tr maps old names to new ones, and any
                // other setting changes nothing.
                var tr = new SortedList<string, string>();//names of changed icons
                foreach (var icon in duplicates.Keys)
                {
                    int i = 1;
                    while (true)
                    {
                        var newName = icon + "_" + i;
                        if (!OLEDLibrary.mOledIcons.ContainsKey(newName))
                        {
                            tr.Add(icon, newName);
                            var oledFile = duplicates[icon];
                            oledFile.mName = newName;
                            OLEDLibrary.mOledIcons.Add(newName, oledFile);
                            oledFile.Save();
                            break;
                        }
                        ++i;
                    }
                }
                //replace names of images in buttons

                foreach (var iface in doipTable.InputInterfaces.Values)
                {
                    // Buttons on the OLED pages of each AURUS_OLED_Interface whose image was
                    // renamed are pointed at the new name; an interface without an OLED table gets
                    // an empty one instead.
                    if (iface is AURUS_OLED_Interface)
                    {
                        if (((AURUS_OLED_Interface)iface).mOledTable != null)
                        {
                            for (int x = 0; x < ((AURUS_OLED_Interface)iface).mOledTable.mPages.Length; x++)
                            {
                                OLEDPage page = ((AURUS_OLED_Interface)iface).mOledTable.mPages[x];
                                for (int y = 0; y < page.mButtons.Length; y++)
                                {
                                    if (page.mButtons[y].mImageName != null)
                                        if (tr.ContainsKey(page.mButtons[y].mImageName))
                                            page.mButtons[y].mImageName = tr[page.mButtons[y].mImageName];
                                }
                            }
                        }
                        else ((AURUS_OLED_Interface)iface).mOledTable = new OLEDTable();
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Raised by a reader for each version-1 GUI button; forwards only to the popup sizing.
        /// </summary>
        private void nbtl_GUI_Button_V1_Read(int skin, GuiButton gb, DoipTable tabel)
        {
            CheckGuiButtonPopUpSize(skin, gb, tabel);
        }

        /// <summary>
        /// Records the duplicate image and its button in mDuplicateGuiIcons; nothing is resolved
        /// here.
        /// </summary>
        private void nbtl_GUI_Duplicate_Image_Read(GuiButton gb, string dir, string name, bool motor, string ImageIcon)
        {
            mDuplicateGuiIcons.AddDuplicateImage(dir, name, motor, ImageIcon, gb);
        }
    }
}
