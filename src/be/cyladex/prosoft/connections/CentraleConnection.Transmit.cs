/*
 * Sends one central unit its configuration tables, optional software upgrade packages and
 * per-interface servus screen tables over SSH and SCP, and records how each phase ended in a
 * ComErrorReport. The work is a single method on the partial CentraleConnection class. It reads
 * selection flags kept on the instance (mUpgrade, mProsoft, mSystem, mModules, mHttp) and the
 * display's nbt and servus choices, and calls helpers from the same class such as PutFile,
 * WriteFiles, InstallUpgrade and ForceReboot. Most stages run only while mErrorCode is 0. The one
 * place this method writes mErrorCode is after a backup failure, where it sets it back to 0.
 * Progress goes to the display's status label and to _relayLogStream.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Resources;
using System.Security.AccessControl;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.exceptions;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile;
using be.cyladex.nbtfile.doip;
using be.cyladex.prosoft.classes;
using be.cyladex.communication;
using be.cyladex.communication.socket;
using NBTTABLE;
using OpusTable;
using OpusTable.Generator;
using Renci.SshNet;
using Renci.SshNet.Common;
using RestSharp;
using VideoImageProvider;
using Timer = System.Windows.Forms.Timer;

namespace be.cyladex.prosoft.connections
{
	public partial class CentraleConnection : INotifyPropertyChanged, IPassWordRequester, ILogProvider, IComparable, IDisposable
	{


        #region download

        /// <summary>
        /// TransmitNbt uploads all files to the central unit.
        /// </summary>
        private ComErrorReport TransmitNbt()
        {
            // Order of work: stage every file in /data/log/temp, install any upgrade, copy the
            // staged DOIP files to /cyladex/jprosoft, then reload or restart the unit. A failed
            // upload returns before anything in production is touched. The installation check runs
            // in parallel and is not awaited here.
            Task.Run(() => CheckInstallation());
            // Collects the tuples returned by TransmitAllGuiFiles, TransmitAllOpusFiles and
            // TransmitAllVoiceFiles. The list is later passed to Transmit_iSGUIV3_TXT together
            // with the gui_files folder and the iSGUI_V3 name.
            var fail = new List<Tuple<string, string, string>>();
            // When the TDS port is missing or not Connected, this flag sends the run to the
            // restart branch at the end instead of the lighter reload branch.
            var needRestartWitchShutDown = false;
            if (TdsPort == null || TdsPort.ConnectionStatus != be.cyladex.communication.ConnectionStatus.Connected)
                needRestartWitchShutDown = true;
            // isv3 is true only for units reporting the HomeWorks OS. For those units the method
            // skips the /dev/iocmd writes and the 30 second upgrade waits, restarts the nanos
            // service through systemctl, and opens /cyladex/jprosoft permissions before staging.
            var isv3 = _currentCentralUnitConnection.GetCentralUnitOSVersion() ==
                       CentralUnitOSVersion.HomeWorks;
            if (needRestartWitchShutDown)
                _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting, GetType().Name,
                    $"Central unit {Central.Nr} will be rebooted because it the TDS connection is not working properly",
                    EventLogEntryType.Information));



            //alles als fout beschouwen
            ComErrorReport comReport = new ComErrorReport();
            //controle of er een nbt overgestuurd moet worden
            bool nbt = ConnectionDisplay.getNbt();
            // With no table transmit selected, the write, download and backup results are marked
            // not done at once. StartUpError is also marked not done, unless an upgrade is
            // selected, because an upgrade still ends in a restart whose result fills
            // StartUpError.
            if (!nbt)
            {

                comReport.WriteFileError = ComErrorReport.T_NOT_DONE;
                comReport.DownloadError = ComErrorReport.T_NOT_DONE;
                comReport.BackUpError = ComErrorReport.T_NOT_DONE;
                if (!mUpgrade)
                        comReport.StartUpError = ComErrorReport.T_NOT_DONE;

            }

            // Without an upgrade, both upgrade results are marked not done here, so they never
            // show as failed for a run that did not try them.
            if (!mUpgrade)
            {
                comReport.InstallUpgradeError = ComErrorReport.T_NOT_DONE;
                comReport.TransmitUpgradeError = ComErrorReport.T_NOT_DONE;
            }


            // The outer try catches anything thrown before the inner try, such as a failure in
            // GetServus or EnsureFreeSpaceOnSD. It logs the error and returns the report as filled
            // so far. The finally block resets the shared flags on every exit path, early returns
            // included.
            try
            {
                // This stays true for the whole run. Every exit path sets it back to false in the
                // finally block.
                _isDipslayInUseForFlow = true;
                bool servus = false;
                //controle op servus een servus moet doorsturen :)
                SortedList<int, int> servussen = ConnectionDisplay.GetServus();
                // Each interface returned by GetServus seeds both servus result dictionaries with
                // its value from the display. An entry is overwritten only when creation or
                // transmission reports back for that interface, so an interface that is never
                // handled keeps its seeded value.
                foreach (KeyValuePair<int, int> de in servussen)
                {
                    comReport.ServusCreateErrors.Add(de.Key, de.Value);
                    comReport.ServusTransmitErros.Add(de.Key, de.Value);
                }

                //nu moet er op de sd kaart genoeg plaats zijn.
                EnsureFreeSpaceOnSD(comReport);
                // Inside this try, a TTException is logged and also shown in a message box. Any
                // other exception is only logged. In both cases control falls through to the
                // return of comReport, so whatever results were already set are kept.
                try
                {
                    Console.WriteLine(Central.Nr.ToString() + ": starting nbt transmit");
                    if (!isv3)
                    {
                        // This write to /dev/iocmd is skipped on HomeWorks units.
                        Ssh.RunCommand("echo 3PB >> /dev/iocmd");
                    }
                    // Clears .tar, .ini and .log files left in /temp by earlier runs before new
                    // files are produced there.
                    Ssh.RunCommand("rm /temp/*.tar /temp/*.ini /temp/*.log logsize");

                    bool isConnectionisLost = true;
                    if (isConnectionisLost)
                        _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                            GetType().Name,
                            $"Central unit {Central.Nr} will be rebooted because it contains interfaces that requires an IP connection",
                            EventLogEntryType.Information));

                    //counter
                    try
                    {
                        // The first command uses > so it truncates tempcounter.ini, and every
                        // later line is appended with >>. The file is copied over counter.ini only
                        // after all lines are written, so an exception partway leaves the old
                        // counter.ini in place. Each command is followed by a 100 ms pause.
                        int timeout = 100;
                        Ssh.RunCommand("echo \"TDS15XXX;" + mLicDate + "\" > /cyladex/tempcounter.ini");
                        Thread.Sleep(timeout);

                        Ssh.RunCommand("echo \"TDS15132;" + mDoipOpen + "\" >> /cyladex/tempcounter.ini");
                        Thread.Sleep(timeout);
                        Ssh.RunCommand("echo \"TDS15200;" + mDaikin + "\" >> /cyladex/tempcounter.ini");
                         Thread.Sleep(timeout);
                        Ssh.RunCommand("echo \"TDS15240;" + mAudioIP + "\" >> /cyladex/tempcounter.ini");
                        Thread.Sleep(timeout);
                        // The TDS15102 line is written only when mAtmos is greater than 0. Zero or
                        // a negative value leaves it out of the file.
                        if (mAtmos > 0)
                        {
                            Ssh.RunCommand("echo \"TDS15102;" + mAtmos + "\" >> /cyladex/tempcounter.ini");
                            Thread.Sleep(timeout);
                        }
     
                        Ssh.RunCommand("cp /cyladex/tempcounter.ini /cyladex/counter.ini");


                        _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting, GetType().Name,
                            $"Successfully transmitted counter.ini to central unit {Central.Nr}",
                            EventLogEntryType.Information));
                    }
                    catch (Exception ex)
                    {
                        // A counter.ini failure is logged but not rethrown, so the transmit goes
                        // on and no ComErrorReport field records it.
                        _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting, GetType().Name,
                            $"Failed to transmit counter.ini to central unit {Central.Nr}. {ex.Message}", ex.StackTrace,
                            EventLogEntryType.Error));
                    }

                    // /data/log/temp is the staging area for everything this run uploads. It is
                    // emptied first so that files from an earlier transmit cannot be copied into
                    // production later. The 2 second pause follows the recursive delete.
                    CreateRemoteDir("/data/log/temp");
                    Ssh.RunCommand("rm -R /data/log/temp/*");
                    Thread.Sleep(2000);
                    // On HomeWorks units the production folder is opened up before staging, so the
                    // later copy commands can overwrite its files.
                    if (isv3)
                        Ssh.RunCommand("sudo chmod -R 777 /cyladex/jprosoft/");

                    //Los de upgrade files op de sd kaart
                    //nbt in temp en analoog de upgrade van prosoft, system en modules
                    //daarna alles move naar prod
                    if (mUpgrade)
                    {
                        // Upgrade packages are only staged here, as update_*.tar files in
                        // /data/log/temp. They are installed further down, after the tables and
                        // servus files have been handled.
                        ConnectionDisplay.SetlblStatusText(SshRes.GetString("TransmitAppUpgrade"));
                        Ssh.RunCommand("echo > /cyladex/power.log");
                        //Prosoft
                        if (mProsoft)
                        {
                            // Removing any local root copy first means the copy restored after the
                            // install can only come from the GetFile below. If that download
                            // fails, no local file exists and the restore step skips the upload.
                            File.Delete(WorkFolderService.WorkFolderPath + "\\root" + Central.Nr + ".ini");
                            try
                            {
                                // JProsoft_ver is split on dots. For major version 3 with minor
                                // below 2, or 3.2 with patch below 53, the folders /data/log/2007
                                // up to /data/log/<current year> are removed. For example,
                                // "3.2.40" triggers the cleanup, while "3.2.53" and "4.0.0" do
                                // not. A parse error or a missing part is swallowed, and the
                                // cleanup is skipped.
                                var sver = JProsoft_ver.Split('.');
                                if (int.Parse(sver[0]) == 3)
                                    if (int.Parse(sver[1]) < 2 ||
                                        (int.Parse(sver[1]) == 2 && int.Parse(sver[2]) < 53))
                                        for (var x = 2007; x <= DateTime.Now.Year; x++)
                                            Ssh.RunCommand("rm -R /data/log/" + x);
                            }
                            catch (Exception) { }

                            try
                            {
                                // The unit's root ini is saved locally so it can be put back after
                                // InstallUpgrade("jprosoft") has run. A failed download is
                                // ignored.
                                GetFile(RootIniPath,
                                    WorkFolderService.WorkFolderPath + "\\root" + Central.Nr + ".ini");
                            }
                            catch (Exception)
                            {
                            }

                            // The local jprosoft package from the parent is staged under a fixed
                            // name. Its matching install step is InstallUpgrade("jprosoft") in the
                            // upgrade region.
                            PutFile(new FileInfo(Parent.mProsoftFile.FullName), "/data/log/temp/update_jprosoft.tar");
                            _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                GetType().Name,
                                $"Successfully transmitted new jprosoft bin in temp to central unit {Central.Nr}",
                                EventLogEntryType.Information));
                        }

                        //system
                        if (mSystem && mErrorCode == 0 &&
                            _currentCentralUnitConnection.GetCentralUnitOSVersion() !=
                            CentralUnitOSVersion.HomeWorks)
                        {
                            // The same save-and-restore pattern applies to ipsetup.cf and
                            // resolv.conf. The local per-unit copies are deleted and downloaded
                            // again, and they are uploaded back after the system install only if
                            // the download left a file.
                            File.Delete(WorkFolderService.WorkFolderPath + "\\ipsetup" + Central.Nr + ".cf");
                            File.Delete(WorkFolderService.WorkFolderPath + "\\resolv" + Central.Nr + ".conf");
                            try
                            {
                                Scp.Download("/cyladex/system/ipsetup.cf",
                                    new FileInfo(WorkFolderService.WorkFolderPath + "\\ipsetup" + Central.Nr + ".cf"));
                                Scp.Download("/cyladex/system/resolv.conf",
                                    new FileInfo(WorkFolderService.WorkFolderPath + "\\resolv" + Central.Nr + ".conf"));
                            }
                            catch (Exception)
                            {
                            }

                            PutFile(new FileInfo(Parent.mSystemFile.FullName), "/data/log/temp/update_system.tar");
                            _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                GetType().Name,
                                $"Successfully transmitted new system bin in temp to central unit {Central.Nr}",
                                EventLogEntryType.Information));
                        }


                        // The modules and httpdir packages are staged only while mErrorCode is 0,
                        // and never on HomeWorks units. Those units receive at most the jprosoft
                        // package.
                        if (mModules && mErrorCode == 0 && _currentCentralUnitConnection.GetCentralUnitOSVersion() !=
                            CentralUnitOSVersion.HomeWorks)
                        {
                            PutFile(new FileInfo(Parent.mModulesFile.FullName),
                                "/data/log/temp/update_modules.tar");
                            _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                GetType().Name,
                                $"Successfully transmitted new modules bin in temp to central unit {Central.Nr}",
                                EventLogEntryType.Information));
                        }

                        if (mHttp && mErrorCode == 0 && _currentCentralUnitConnection.GetCentralUnitOSVersion() !=
                            CentralUnitOSVersion.HomeWorks)
                        {
                            PutFile(new FileInfo(Parent.mHttpFile.FullName), "/data/log/temp/update_httpdir.tar");
                            _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                GetType().Name,
                                $"Successfully transmitted new httpdir bin in temp to central unit {Central.Nr}",
                                EventLogEntryType.Information));
                        }

                        // mErrorCode after staging decides TransmitUpgradeError. On success the
                        // display's upgrade selection is cleared so the packages are not sent
                        // again. On failure the method returns before any table file is written or
                        // anything installed.
                        if (mErrorCode == 0)
                        {
                            comReport.TransmitUpgradeError = ComErrorReport.T_SUCCES;
                            ConnectionDisplay.SetUpgradeChecked(false);
                        }
                        else
                        {
                            comReport.TransmitUpgradeError = ComErrorReport.T_FAILED;
                            return comReport;
                        }
                    }


                    // nu naar de juiste map kopieren

                    if (nbt)
                        ConnectionDisplay.SetlblStatusText(SshRes.GetString("TransmitNbt"));
                    else if (servussen.Count > 0)
                        ConnectionDisplay.SetlblStatusText(SshRes.GetString("CreateServusTables"));
                    // The table stage runs only when a table transmit is selected and no earlier
                    // step has set mErrorCode.
                    if (nbt && (mErrorCode == 0))
                    {
                        //eerst de bestanden aanmaken.
                        if (!WriteFiles())
                        {
                            comReport.WriteFileError = ComErrorReport.T_FAILED;
                            return comReport;
                        }

                        comReport.WriteFileError = ComErrorReport.T_SUCCES;

                        // nu beginnen met te downloaden
                        try
                        {
                            // Seven fixed files are staged. config and relais carry the unit
                            // number in their local names but are stored under generic names in
                            // temp. Every failure in this block, including the ones logged and
                            // rethrown by the inner sub-stages, ends in the catch at the end of
                            // the block, which marks DownloadError failed and returns.
                            PutFile(new FileInfo(WorkFolderService.WorkFolderPath + "\\local.ini"),
                                "/data/log/temp/local.ini");
                            PutFile(new FileInfo(WorkFolderService.WorkFolderPath + "\\sensors.ini"),
                                "/data/log/temp/sensors.ini");
                            PutFile(new FileInfo(WorkFolderService.WorkFolderPath + "\\config" + Central.Nr + ".ini"),
                                "/data/log/temp/config.ini");
                            PutFile(new FileInfo(WorkFolderService.WorkFolderPath + "\\custom.irdb"),
                                "/data/log/temp/custom.irdb");
                            PutFile(new FileInfo(WorkFolderService.WorkFolderPath + "\\relais" + Central.Nr + ".gui"),
                                "/data/log/temp/relais.gui");
                            PutFile(new FileInfo(WorkFolderService.WorkFolderPath + "\\lics.ini"),
                                "/data/log/temp/lics.ini");
                            PutFile(new FileInfo(WorkFolderService.WorkFolderPath + "\\clocks.ini"),
                                "/data/log/temp/clocks.ini");
                            _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                GetType().Name,
                                $"Successfully transmitted DOIP table files in temp to central unit {Central.Nr}",
                                EventLogEntryType.Information));

                            string downloadPath;

                            // GUI files are sent here only when no httpdir upgrade is selected.
                            // With mHttp they are sent later, right after
                            // InstallUpgrade("httpdir").
                            if (!mHttp)
                            {
                                try
                                {
                                    fail.AddRange(TransmitAllGuiFiles());
                                    _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                        GetType().Name,
                                        $"Successfully transmitted GUI files to central unit {Central.Nr}",
                                        EventLogEntryType.Information));
                                }
                                catch (Exception ex)
                                {
                                    _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                        GetType().Name,
                                        $"Failed transmitting GUI files to central unit {Central.Nr}. {ex.Message}",
                                        ex.StackTrace, EventLogEntryType.Error));
                                    throw;
                                }
                            }

                            // The system settings stage writes straight to /cyladex/system rather
                            // than to temp. It uploads the time zone file, sets the unit clock and
                            // writes timesetup.cf. An exception is logged and rethrown, which
                            // fails the whole download stage.
                            if (mErrorCode == 0)
                            {
                                try
                                {
                                    Ssh.RunCommand("sudo chmod -R 777 /cyladex/system/");
                                    // A null or empty time zone falls back to the Europe\Brussels
                                    // file in the zoneinfo folder under the program's startup
                                    // path. The chosen file becomes /cyladex/system/localtime.
                                    if (WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.getTimeZone() !=
                                        null &&
                                        !WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.getTimeZone()
                                            .Equals(""))
                                        PutFile(
                                            new FileInfo(Application.StartupPath + @"\zoneinfo\" +
                                                         WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar
                                                             .getTimeZone()),
                                            "/cyladex/system/localtime");
                                    else
                                        PutFile(
                                            new FileInfo(Application.StartupPath +
                                                         @"\zoneinfo\Europe\Brussels"),
                                            "/cyladex/system/localtime");

                                    // The string follows the date command's MMDDhhmmYYYY.ss set
                                    // format, using the PC's local time. For example, month 3, day
                                    // 5, hour 9, minute 7 and second 3 give "03050907", then the
                                    // four-digit year, then ".03". PadLeft keeps every field
                                    // except the year at two digits.
                                    var now = DateTime.Now;
                                    var date = (now.Month + "").PadLeft(2, '0') + (now.Day + "").PadLeft(2, '0') +
                                               (now.Hour + "").PadLeft(2, '0') + (now.Minute + "").PadLeft(2, '0') +
                                               now.Year + "." + (now.Second + "").PadLeft(2, '0');
                                    Ssh.RunCommand("date " + date);
                                    // When PcTime is set, timesetup.cf says TIMESET=PC and the PC
                                    // time set above is kept. Otherwise it says TIMESET=NET and
                                    // setnettime.sh runs at once. savetortc.sh runs in both cases,
                                    // after the mode is written.
                                    var pctime = WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.PcTime;
                                    if (pctime)
                                    {
                                        //pc time set
                                        Ssh.RunCommand("echo TIMESET=PC > /cyladex/system/timesetup.cf");
                                    }
                                    else
                                    {
                                        //ntp
                                        Ssh.RunCommand("echo TIMESET=NET > /cyladex/system/timesetup.cf");
                                        Ssh.RunCommand("/cyladex/system/setnettime.sh");
                                    }

                                    Ssh.RunCommand("/cyladex/system/savetortc.sh");
                                    _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                        GetType().Name,
                                        $"Successfully updated system settings on central unit {Central.Nr}",
                                        EventLogEntryType.Information));
                                }
                                catch (Exception ex)
                                {
                                    _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                        GetType().Name,
                                        $"Failed updating system settings on central unit {Central.Nr}. {ex.Message}",
                                        ex.StackTrace, EventLogEntryType.Error));
                                    throw;
                                }
                            }

                            try
                            {
                                // users.ini is staged separately so that its failure gets its own
                                // log entry. It is then rethrown like the other sub-stages.
                                PutFile(new FileInfo(WorkFolderService.WorkFolderPath + "\\users.ini"),
                                    "/data/log/temp/users.ini");
                                _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                    GetType().Name,
                                    $"Successfully transmitted user database file in temp to central unit {Central.Nr}",
                                    EventLogEntryType.Information));
                            }
                            catch (Exception ex)
                            {
                                _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                    GetType().Name,
                                    $"Failed transmitting user database file in temp to central unit {Central.Nr}. {ex.Message}",
                                    ex.StackTrace, EventLogEntryType.Error));
                                throw;
                            }

                            try
                            {
                                // The opus and voice helpers add their returned entries to the
                                // fail list. If either helper throws, the error is logged and the
                                // download stage fails.
                                fail.AddRange(TransmitAllOpusFiles());
                            }
                            catch (Exception ex)
                            {
                                _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                    GetType().Name,
                                    $"Failed transmitting opus artifacts to central unit {Central.Nr}. {ex.Message}",
                                    ex.StackTrace, EventLogEntryType.Error));
                                throw;
                            }


                            try
                            {
                                fail.AddRange(TransmitAllVoiceFiles());
                            }
                            catch (Exception ex)
                            {
                                _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                    GetType().Name,
                                    $"Failed transmitting voice files to central unit {Central.Nr}. {ex.Message}",
                                    ex.StackTrace, EventLogEntryType.Error));
                                throw;
                            }

                            // The aurus folder is optional. When it is missing, no OLED files are
                            // staged and temp has no aurus folder for the later recursive copy.
                            downloadPath = WorkFolderService.WorkFolderPath + "\\aurus";

                            if (Directory.Exists(downloadPath))
                            {
                                try
                                {
                                    // Both remote folders are created before any upload. aurus_bmp
                                    // is made even if no interface folder matches this unit.
                                    Thread.Sleep(2000);
                                    CreateRemoteDir("/data/log/temp/aurus/");
                                    CreateRemoteDir("/data/log/temp/aurus/aurus_bmp");
                                    var di = new DirectoryInfo(downloadPath);
                                    DirectoryInfo[] dirs = di.GetDirectories();
                                    var needbmp = false;
                                    int pos_bmp = 0;
                                    for (int i = 0; i < dirs.Length; i++)
                                    {
                                        string dirpath = dirs[i].Name;
                                        if (!dirpath.Equals("aurus_bmp"))
                                        {
                                            // The interface number starts after the folder name's
                                            // first five characters. For example, if that part is
                                            // "8193" (0x2001), masking gives 0x2000 and shifting
                                            // gives 2, so the folder is sent only to unit 2. A
                                            // name whose tail is not a number makes int.Parse
                                            // throw, which fails the download stage.
                                            int addr = int.Parse(dirpath.Substring(5));
                                            // 61440 is 0xF000, so only bits 12–15 of the parsed
                                            // number are kept. After shifting right by
                                            // 12 they must equal Central.Nr for the
                                            // folder to count as this unit's. Folders for other
                                            // units are skipped, so one work folder can serve
                                            // several central units.
                                            int nr = (addr & 61440) >> 12;
                                            if (nr == Central.Nr)
                                            {
                                                needbmp = true;
                                                TryPutFile(dirs[i], "/data/log/temp/aurus/" + dirs[i].Name + "/");
                                            }
                                        }
                                        else
                                            pos_bmp = i;
                                    }

                                    // The shared bitmap folder is uploaded only if at least one
                                    // interface folder belonged to this unit.
                                    if (needbmp)
                                        PutFile(new DirectoryInfo(dirs[pos_bmp].FullName),
                                            "/data/log/temp/aurus/aurus_bmp/");

                                    _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                        GetType().Name,
                                        $"Successfully transmitted aurus OLED files in temp to central unit {Central.Nr}",
                                        EventLogEntryType.Information));
                                }
                                catch (Exception ex)
                                {
                                    _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                        GetType().Name,
                                        $"Failed transmitting aurus OLED files to central unit {Central.Nr}. {ex.Message}",
                                        ex.StackTrace, EventLogEntryType.Error));
                                    throw;
                                }
                            }


                            // Unlike the other files, TFT download folders go straight to
                            // /data/log/prosoft/download and not through temp. The remote folder
                            // is deleted and rebuilt on each run, so folders from other units or
                            // earlier runs do not remain.
                            downloadPath = WorkFolderService.WorkFolderPath + "\\download";

                            if (Directory.Exists(downloadPath))
                            {
                                try
                                {
                                    //eerst oude bestanden verwijderen
                                    Ssh.RunCommand("rm -R /data/log/prosoft/download/");
                                    Thread.Sleep(1000);
                                    CreateRemoteDir("/data/log/prosoft/download/");
                                    var di = new DirectoryInfo(downloadPath);

                                    foreach (var t in di.GetDirectories())
                                    {
                                        string dirpath = t.Name;
                                        // Here the number starts after the first nine characters
                                        // of the folder name. The same 0xF000 mask and shift
                                        // select this unit's folders. For example, a tail of
                                        // "12289" (0x3001) belongs to unit 3.
                                        int pc = int.Parse(dirpath.Substring(9));
                                        int nr = (pc & 61440) >> 12;
                                        if (nr == Central.Nr)
                                        {
                                            CreateRemoteDir("/data/log/prosoft/download/" + dirpath + "/");
                                            TryPutFile(t, "/data/log/prosoft/download/" + dirpath + "/");
                                        }
                                    }

                                    _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                        GetType().Name,
                                        $"Successfully transmitted aurus TFT files in temp to central unit {Central.Nr}",
                                        EventLogEntryType.Information));
                                }
                                catch (Exception ex)
                                {
                                    _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                        GetType().Name,
                                        $"Failed transmitting aurus TFT files to central unit {Central.Nr}. {ex.Message}",
                                        ex.StackTrace, EventLogEntryType.Error));
                                    throw;
                                }
                            }

                            // mitsubishi.ini is optional and staged only when present locally. The
                            // production copy step checks the same local file.
                            if (File.Exists(WorkFolderService.WorkFolderPath + "\\mitsubishi.ini"))
                            {
                                PutFile(new FileInfo(WorkFolderService.WorkFolderPath + "\\mitsubishi.ini"),
                                    "/data/log/temp/mitsubishi.ini");
                            }

                            Ssh.RunCommand("sudo chmod -R 777 /cyladex/httpdir/");

                            // Both branches pass a list to Transmit_iSGUIV3_TXT. When fail is
                            // empty, a new empty list is passed.
                            if (fail.Any())
                                Transmit_iSGUIV3_TXT(fail, "/cyladex/httpdir/gui_files/", "iSGUI_V3");
                            else
                                Transmit_iSGUIV3_TXT(new List<Tuple<string, string, string>>(),
                                    "/cyladex/httpdir/gui_files/", "iSGUI_V3");
                            // Any nonzero mErrorCode after all uploads fails DownloadError and
                            // returns before backup, servus or production copying.
                            if (mErrorCode != 0)
                            {
                                comReport.DownloadError = ComErrorReport.T_FAILED;
                                return comReport;
                            }

                            comReport.DownloadError = ComErrorReport.T_SUCCES;
                        }
                        catch (Exception ex)
                        {
                            _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                GetType().Name,
                                $"Failed to transmit all DOIP table files to central unit {Central.Nr}. {ex.Message}",
                                ex.StackTrace,
                                EventLogEntryType.Error));
                            comReport.DownloadError = ComErrorReport.T_FAILED;
                            return comReport;
                        }

                        //reset nbt flag

                        if (mErrorCode == 0)
                            ConnectionDisplay.setNbt(false);

                        // The backup stage puts description.ini into temp, from where the
                        // production step later copies it, and puts backup.nbt directly into
                        // /data/log/prosoft. A failure here sets mErrorCode back to 0 and only
                        // marks BackUpError, so the rest of the run goes on.
                        if (mErrorCode == 0)
                        {
                            try
                            {
                                CreateRemoteDir("/data/log/prosoft");
                                PutFile(new FileInfo(WorkFolderService.WorkFolderPath + "\\description.ini"),
                                    "/data/log/temp/description.ini");
                                PutFile(new FileInfo(WorkFolderService.WorkFolderPath + "\\backup.nbt"),
                                    "/data/log/prosoft/backup.nbt");
                                comReport.BackUpError = ComErrorReport.T_SUCCES;
                                _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                    GetType().Name,
                                    $"Successfully transmitted backup.nbt to central unit {Central.Nr}",
                                    EventLogEntryType.Information));
                            }
                            catch (Exception ex)
                            {
                                _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                    GetType().Name,
                                    $"Failed transmitting backup.nbt to central unit {Central.Nr}. {ex.Message}",
                                    ex.StackTrace, EventLogEntryType.Error));
                                mErrorCode = 0;
                                comReport.BackUpError = ComErrorReport.T_FAILED;
                            }
                        }
                    }

                    //alles op de print kopieren

                    try
                    {
                        // Opens /data permissions and removes /temp/servussen. The progress loop
                        // later reads that folder, so this keeps it from reading files left by an
                        // earlier run. Failures here are ignored.
                        Ssh.RunCommand("sudo chmod -R 777 /data");
                        Ssh.RunCommand("rm -R /temp/servussen");
                        Thread.Sleep(1000);
                    }
                    catch (Exception)
                    {

                    }

                    // Servus tables are built only when interfaces were selected and no error is
                    // pending. mPort_IntReport is subscribed to the TDS port's InterfaceReport
                    // event for this block only, and the finally block unsubscribes it even if
                    // building throws.
                    if ((servussen.Count > 0) && (mErrorCode == 0))
                    {
                        var tdsPort = TdsPort;
                        if (tdsPort != null)
                            tdsPort.InterfaceReport += mPort_IntReport;
                        //eerst de bestanden aanmaken.
                        try
                        {
                            for (var i = 0; i < servussen.Count; i++)
                            {
                                try
                                {
                                    // Entries whose display value is 0 are skipped. Any nonzero
                                    // entry sets servus, which later starts the progress download
                                    // loop.
                                    if (servussen.Values[i] != 0)
                                    {
                                        servus = true;
                                        // intnr is the full interface address used as the key
                                        // everywhere below. The shared SERVUSTB buffer is created
                                        // once, and its Complete list is created or emptied, so
                                        // bytes from the previous interface do not carry into this
                                        // one.
                                        int intnr = servussen.Keys[i];
                                        // aanmaken schermen
                                        if (SERVUSTB == null)
                                            SERVUSTB = new ClsTable<byte>();
                                        else if (SERVUSTB.Complete == null)
                                            SERVUSTB.Complete = new List<byte>();
                                        else
                                            SERVUSTB.Complete.Clear(); // in januari 2006 vele blanco bytes(geheugen overvloed) verzameld

                                        if (WorkspaceContext.Current.DoipTableManager.DoipTable.servussen == null)
                                            WorkspaceContext.Current.DoipTableManager.DoipTable.servussen =
                                                new SortedList<int, Servus>();

                                        // A Servus missing from the DOIP table is added and
                                        // checked with true. An existing one is checked with
                                        // false. Both use the kind of InputInterfaces[intnr], so
                                        // an address absent from InputInterfaces throws and that
                                        // interface is skipped.
                                        if (!WorkspaceContext.Current.DoipTableManager.DoipTable.servussen.ContainsKey
                                            (intnr))
                                        {
                                            WorkspaceContext.Current.DoipTableManager.DoipTable.servussen.Add(
                                                intnr, new Servus());
                                            WorkspaceContext.Current.DoipTableManager.DoipTable.servussen[intnr]
                                                .CheckServusList(true, WorkspaceContext.Current.DoipTableManager
                                                    .DoipTable, ((be.cyladex.nbtfile.doip.Interface)
                                                        WorkspaceContext.Current.DoipTableManager.DoipTable
                                                            .InputInterfaces[intnr]).GetKind());
                                        }
                                        else
                                            WorkspaceContext.Current.DoipTableManager.DoipTable.servussen[intnr]
                                                .CheckServusList(false, WorkspaceContext.Current.DoipTableManager
                                                    .DoipTable, ((be.cyladex.nbtfile.doip.Interface)
                                                        WorkspaceContext.Current.DoipTableManager.DoipTable
                                                            .InputInterfaces[intnr]).GetKind());

                                        // tvint interfaces get their table from GetTVIntTB. All
                                        // others use GetServusTBv3, with the Servus version set to
                                        // 3 only for that call and then set back to its saved
                                        // value.
                                        if (((be.cyladex.nbtfile.doip.Interface)WorkspaceContext.Current
                                            .DoipTableManager.DoipTable.InputInterfaces[intnr]).Kind ==
                                            be.cyladex.nbtbase.constants.Interfaces.tvint)
                                        {
                                            SERVUSTB.Complete = WorkspaceContext.Current.DoipTableManager.DoipTable
                                                .servussen[intnr].GetTVIntTB(WorkspaceContext.Current.DoipTableManager
                                                    .DoipTable, intnr);
                                        }
                                        else
                                        {
                                            var sVer =
                                                WorkspaceContext.Current.DoipTableManager.DoipTable.servussen[intnr]
                                                    .version;
                                            WorkspaceContext.Current.DoipTableManager.DoipTable.servussen[intnr]
                                                .version = 3;
                                            SERVUSTB.Complete = WorkspaceContext.Current.DoipTableManager.DoipTable
                                                .servussen[intnr].GetServusTBv3(WorkspaceContext.Current
                                                    .DoipTableManager.DoipTable);
                                            WorkspaceContext.Current.DoipTableManager.DoipTable.servussen[intnr]
                                                .version = sVer;
                                        }

                                        // Comprimeer fills Zend and ZendLen from the table, and
                                        // only the first ZendLen bytes are written. The file name
                                        // keeps the low 12 bits of the address. For example, intnr
                                        // 0x2123 gives servus291.ini. The file is written,
                                        // uploaded to /temp and deleted locally, and the byte sum
                                        // is only printed to the console.
                                        if (SERVUSTB != null)
                                        {
                                            //comprimeren en samenvoegen
                                            Comprimeer(ref SERVUSTB);

                                            var fil =
                                                new FileStream(
                                                    WorkFolderService.WorkFolderPath + "\\servus" +
                                                    (intnr & 0xFFF) +
                                                    ".ini",
                                                    FileMode.Create);
                                            fil.Write(SERVUSTB.Zend, 0, SERVUSTB.ZendLen);
                                            fil.Close();

                                            int total = 0;
                                            for (int j = 0; j < SERVUSTB.Zend.Length; j++)
                                            {
                                                total += SERVUSTB.Zend[j];
                                            }

                                            Console.WriteLine("sum servusTB = " + total.ToString());

                                            PutFile(
                                                new FileInfo(WorkFolderService.WorkFolderPath + "\\servus" +
                                                             (intnr & 0xFFF) +
                                                             ".ini"),
                                                "/temp/servus" + (intnr & 0xFFF) + ".ini");
                                            File.Delete(WorkFolderService.WorkFolderPath + "\\servus" +
                                                        (intnr & 0xFFF) +
                                                        ".ini");

                                            // Only a finished upload marks creation as succeeded.
                                            // Any exception for one interface is swallowed so the
                                            // loop moves on, and that interface's create entry
                                            // keeps its seeded value.
                                            comReport.ServusCreateErrors[intnr] = ComErrorReport.T_SUCCES;
                                        }
                                        else
                                        {
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                        finally
                        {
                            if (tdsPort != null)
                                tdsPort.InterfaceReport -= mPort_IntReport;
                        }
                    }

                    // The run file is removed both on the unit and in the work folder. The reload
                    // check later downloads jprosoft.run, so a successful download there means the
                    // file was written again after this point. sync flushes the deletions to
                    // storage.
                    comReport.TranmitInterfaceBinaries = TransmitInterfaceBinaries();
                    Ssh.RunCommand("rm /cyladex/jprosoft/jprosoft.run");
                    if (File.Exists(WorkFolderService.WorkFolderPath + "\\jprosoft" + Central.Nr + ".run"))
                        File.Delete(WorkFolderService.WorkFolderPath + "\\jprosoft" + Central.Nr + ".run");
                    _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting, GetType().Name,
                        $"Successfully deleted jprosoft run file from central unit {Central.Nr}",
                        EventLogEntryType.Information));
                    Thread.Sleep(100);
                    Ssh.RunCommand("sync");

                    #region upgrade

                    // Upgrade installation starts after tables, servus files and interface
                    // binaries have been sent. Each package's install is logged and rethrown on
                    // failure, so the first failing step skips the remaining installs and the copy
                    // of staged tables to production.
                    if (mUpgrade)
                    {
                        Console.WriteLine("installing upgrade files");
                        try
                        {
                            // jprosoft is stopped with KillJProsoft before any install, except on
                            // HomeWorks units. The jprosoft install itself runs on every OS.
                            if (mErrorCode == 0 && _currentCentralUnitConnection.GetCentralUnitOSVersion() !=
                                CentralUnitOSVersion.HomeWorks)
                            {
                                ConnectionDisplay.SetlblStatusText(SshRes.GetString("Stopping"));
                                KillJProsoft();
                            }

                            ConnectionDisplay.SetlblStatusText(SshRes.GetString("InstallUpgrade"));
                            if (mProsoft && mErrorCode == 0)
                                //nu alle bestanden installeren
                            {
                                try
                                {
                                    InstallUpgrade("jprosoft");
                                    _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                        GetType().Name,
                                        $"Successfully installed new Jprosoft bin on central unit {Central.Nr}",
                                        EventLogEntryType.Information));

                                    // The jprosoft scripts are made executable after the install.
                                    Ssh.RunCommand("chmod 755 /cyladex/jprosoft/*.sh");
                                }
                                catch (Exception ex)
                                {
                                    _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                        GetType().Name,
                                        $"Failed installing new Jprosoft bin on central unit {Central.Nr}. {ex.Message}",
                                        ex.StackTrace,
                                        EventLogEntryType.Error));
                                    throw;
                                }
                            }

                            if (mSystem && mErrorCode == 0 &&
                                _currentCentralUnitConnection.GetCentralUnitOSVersion() !=
                                CentralUnitOSVersion.HomeWorks)
                            {
                                try
                                {
                                    // resetter.sh is stopped and the method waits one second
                                    // before the system package is installed.
                                    Ssh.RunCommand("killall resetter.sh");
                                    Thread.Sleep(1000);
                                    InstallUpgrade("system");
                                    _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                        GetType().Name,
                                        $"Successfully installed new system bin on central unit {Central.Nr}",
                                        EventLogEntryType.Information));
                                }
                                catch (Exception ex)
                                {
                                    _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                        GetType().Name,
                                        $"Failed installing new system bin on central unit {Central.Nr}. {ex.Message}",
                                        ex.StackTrace,
                                        EventLogEntryType.Error));
                                    throw;
                                }
                            }

                            if (mModules && mErrorCode == 0 && _currentCentralUnitConnection.GetCentralUnitOSVersion()
                                != CentralUnitOSVersion.HomeWorks)
                            {
                                try
                                {
                                    // herstart.sh runs right after the modules install. A 2 second
                                    // pause follows a successful install.
                                    InstallUpgrade("modules");
                                    Ssh.RunCommand("/cyladex/modules/herstart.sh");
                                    _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                        GetType().Name,
                                        $"Successfully installed new modules bin on central unit {Central.Nr}",
                                        EventLogEntryType.Information));
                                }
                                catch (Exception ex)
                                {
                                    _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                        GetType().Name,
                                        $"Failed installing new modules bin on central unit {Central.Nr}. {ex.Message}",
                                        ex.StackTrace,
                                        EventLogEntryType.Error));
                                    throw;
                                }

                                //de trans moet terug van reset ontvangen

                                Thread.Sleep(2000);
                            }

                            if (mHttp && mErrorCode == 0 && _currentCentralUnitConnection.GetCentralUnitOSVersion() !=
                                CentralUnitOSVersion.HomeWorks)
                            {
                                try
                                {
                                    // For an httpdir upgrade, the GUI files skipped in the table
                                    // stage are sent here, after the new httpdir is in place.
                                    InstallUpgrade("httpdir");
                                    _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                        GetType().Name,
                                        $"Successfully installed new httpdir bin on central unit {Central.Nr}",
                                        EventLogEntryType.Information));
                                }
                                catch (Exception ex)
                                {
                                    _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                        GetType().Name,
                                        $"Failed installing new httpdir bin on central unit {Central.Nr}. {ex.Message}",
                                        ex.StackTrace,
                                        EventLogEntryType.Error));
                                    throw;
                                }

                                try
                                {
                                    fail.AddRange(TransmitAllGuiFiles());
                                    _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                        GetType().Name, $"Successfully transmitted GUI files to central unit {Central.Nr}",
                                        EventLogEntryType.Information));
                                }
                                catch (Exception ex)
                                {
                                    _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                        GetType().Name,
                                        $"Failed transmitting GUI files to central unit {Central.Nr}. {ex.Message}",
                                        ex.StackTrace, EventLogEntryType.Error));
                                    throw;
                                }
                            }

                            //nu de root.ini terugplaatsen
                            if (mProsoft && mErrorCode == 0)
                            {
                                // The saved root ini is uploaded back to RootIniPath if the
                                // earlier download left a local copy. The local file is then
                                // deleted. File.Delete does nothing when the file is missing.
                                Ssh.RunCommand("sudo chmod -R 777 /cyladex/jprosoft/");
                                try
                                {
                                    var localRootIni = WorkFolderService.WorkFolderPath + "\\root" + Central.Nr + ".ini";
                                    if (File.Exists(localRootIni))
                                        PutFile(new FileInfo(localRootIni), RootIniPath);
                                    File.Delete(localRootIni);
                                    _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                        GetType().Name,
                                        $"Successfully transmitted root file to central unit {Central.Nr}",
                                        EventLogEntryType.Information));
                                }
                                catch (Exception ex)
                                {
                                    _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                        GetType().Name,
                                        $"Failed transmitting root file to central unit {Central.Nr}. {ex.Message}",
                                        ex.StackTrace,
                                        EventLogEntryType.Error));
                                    throw;
                                }
                            }

                            if (mSystem && mErrorCode == 0 && _currentCentralUnitConnection.GetCentralUnitOSVersion()
                                != CentralUnitOSVersion.HomeWorks)
                            {
                                try
                                {
                                    // Each network file is restored only if its local copy exists,
                                    // that is, only if it was downloaded before the system package
                                    // was staged.
                                    if (File.Exists(WorkFolderService.WorkFolderPath + "\\ipsetup" + Central.Nr + ".cf"
                                    ))
                                        PutFile(
                                            new FileInfo(WorkFolderService.WorkFolderPath + "\\ipsetup" + Central.Nr +
                                                         ".cf"),
                                            "/cyladex/system/ipsetup.cf");
                                    if (File.Exists(WorkFolderService.WorkFolderPath + "\\resolv" + Central.Nr + ".conf"
                                    ))
                                        PutFile(
                                            new FileInfo(WorkFolderService.WorkFolderPath + "\\resolv" + Central.Nr +
                                                         ".conf"),
                                            "/cyladex/system/resolv.conf");
                                    _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                        GetType().Name, $"Transmitting ip settings file to central unit {Central.Nr}",
                                        EventLogEntryType.Information));
                                }
                                catch (Exception ex)
                                {
                                    _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                        GetType().Name,
                                        $"Failed transmitting ip settings file to central unit {Central.Nr}. {ex.Message}",
                                        ex.StackTrace,
                                        EventLogEntryType.Error));
                                    throw;
                                }
                            }

                            // Any install error skips the rest of the upgrade and the copy to
                            // production, and returns with InstallUpgradeError T_FAILED.
                            comReport.InstallUpgradeError = ComErrorReport.T_SUCCES;
                        }
                        catch (Exception ex)
                        {
                            _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                GetType().Name,
                                $"Failed transmitting flow to central unit {Central.Nr}. {ex.Message}",
                                ex.StackTrace,
                                EventLogEntryType.Error));
                            comReport.InstallUpgradeError = ComErrorReport.T_FAILED;
                            return comReport;
                        }
                    }

                    #endregion

                    //doip table kopieren van temp
                    if (nbt)
                    {
                        // Staged files are copied from temp into /cyladex/jprosoft, and relais.gui
                        // into httpdir's gui_files, with 100 ms between commands. This runs only
                        // after staging and any install have succeeded. A failure is logged and
                        // rethrown to the general catch, which returns the report without a reload
                        // or restart.
                        try
                        {
                            Ssh.RunCommand("sudo chmod -R 777 /cyladex/jprosoft/");
                            Ssh.RunCommand("sudo chmod -R 777 /cyladex/httpdir/");
                            Console.WriteLine("nbt copy to cyladex");
                            //jprosoft dir voor alles

                            Ssh.RunCommand("cp /data/log/temp/local.ini /cyladex/jprosoft/local.ini");
                            Thread.Sleep(100);
                            Ssh.RunCommand("cp /data/log/temp/sensors.ini /cyladex/jprosoft/sensors.ini");
                            Thread.Sleep(100);
                            Ssh.RunCommand("cp /data/log/temp/config.ini /cyladex/jprosoft/config.ini");
                            Thread.Sleep(100);
                            Ssh.RunCommand("cp /data/log/temp/relais.gui /cyladex/httpdir/gui_files/relais.gui");
                            Thread.Sleep(100);

                            Ssh.RunCommand(
                                "cp /data/log/temp/description.ini /cyladex/jprosoft/description.ini");
                            Thread.Sleep(100);
                            Ssh.RunCommand("cp /data/log/temp/lics.ini /cyladex/jprosoft/lics.ini");
                            Thread.Sleep(100);
                            Ssh.RunCommand("cp /data/log/temp/clocks.ini /cyladex/jprosoft/clocks.ini");
                            Thread.Sleep(100);
                            Ssh.RunCommand("cp /data/log/temp/cards.ini /cyladex/jprosoft/cards.ini");
                            Thread.Sleep(100);
                            Ssh.RunCommand("cp /data/log/temp/users.ini /cyladex/jprosoft/users.ini");
                            Thread.Sleep(100);
                            Ssh.RunCommand("cp /data/log/temp/custom.irdb /cyladex/jprosoft/custom.irdb");
                            Thread.Sleep(100);
                            // The old mitsubishi.ini is always removed from production. A new one
                            // is copied only if the local work folder has the file, which is the
                            // same check used when it was staged.
                            Ssh.RunCommand("rm /cyladex/jprosoft/mitsubishi.ini");
                            Thread.Sleep(100);
                            if (File.Exists(WorkFolderService.WorkFolderPath + "\\mitsubishi.ini"))
                                Ssh.RunCommand("cp /data/log/temp/mitsubishi.ini /cyladex/jprosoft/mitsubishi.ini");

                            Thread.Sleep(500);

                            //aurus directory kopieren

                            var cmd = Ssh.RunCommand("rm -R /cyladex/jprosoft/aurus");
                            Thread.Sleep(1000);
                            Console.WriteLine(Central.Nr + ": " + cmd.Result);


                            Ssh.RunCommand("rm -R /cyladex/jprosoft/dali");
                            Thread.Sleep(3000);
                            var cmdG = Ssh.RunCommand("cp -R /data/log/temp/aurus /cyladex/jprosoft/");
                            Console.WriteLine(Central.Nr + ": " + cmdG.Result);

                            Thread.Sleep(2500);
                            Ssh.RunCommand("cp -r /data/log/temp/dali /cyladex/jprosoft/");
                            //eigenlijk niet nodig om te stoppen
                            Thread.Sleep(2500);

                            _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                GetType().Name,
                                $"Successfully moved new DOIP files from temp to production for central unit {Central.Nr}",
                                EventLogEntryType.Information));
                        }
                        catch (Exception ex)
                        {
                            _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                GetType().Name,
                                $"Failed moving new DOIP files from temp to production for central unit {Central.Nr}. {ex.Message}",
                                ex.StackTrace,
                                EventLogEntryType.Error));
                            throw;
                        }
                    }

                    // sync flushes the copies. An upgrade on a non-HomeWorks unit then waits
                    // another 30 seconds before going on.
                    Ssh.RunCommand("sync");
                    Thread.Sleep(1000);
                    if (mUpgrade)
                    {
                        if (!isv3)
                            Thread.Sleep(30000);
                    }

                    //controle of de nbt gestuurd moet worden
                    if (nbt && !mUpgrade && !isConnectionisLost && !needRestartWitchShutDown && !FlagForRebootAfterTransmit && ConnectionType!=ConnectionType.Android)
                    {
                        // The reload branch runs only for a table transmit with no upgrade, no
                        // flagged restart reason, no pending reboot request and a connection type
                        // other than Android. HomeWorks units restart the nanos service. Other
                        // units get a 3PR write to /dev/iocmd.
                        if (isv3)
                        {
                            var cmdA = Ssh.CreateCommand("sudo systemctl restart nanos");
                            // The command timeout is 20 seconds.
                            cmdA.CommandTimeout = new TimeSpan(0, 0, 20);
                            cmdA.Execute();
                        }
                        else
                        {
                            Ssh.RunCommand("echo 3PR >> /dev/iocmd");
                        }

                        _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting, GetType().Name,
                            $"Send reload nbt command to central unit {Central.Nr}", EventLogEntryType.Information));

                        // StartUpError stays T_FAILED unless jprosoft.run can be downloaded. The file is
                        // polled up to 20 times with 5 s between attempts. The
                        // first success sets T_SUCCES and stops the loop.
                        var retryTotal = 20;
                        ConnectionDisplay.SetlblStatusText(SshRes.GetString("Reloading"));
                        comReport.StartUpError = ComErrorReport.T_FAILED;
                        for (var i = 0; i < retryTotal; i++)
                        {
                            try
                            {
                                // This download can succeed only once jprosoft.run exists again,
                                // since it was deleted before the reload. Each failure is logged
                                // and followed by a 5 second pause, including after the last
                                // attempt, so the wait lasts about 100 seconds plus download time.
                                // An interrupted sleep is logged as a warning and the loop goes
                                // on.
                                DownloadVersionFile("/cyladex/jprosoft/jprosoft.run",
                                    WorkFolderService.WorkFolderPath + "\\jprosoft" + Central.Nr + ".run");
                                comReport.StartUpError = ComErrorReport.T_SUCCES;
                                break;
                            }
                            catch (Exception ex)
                            {
                                _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                    GetType().Name,
                                    $"Failed to retrieve jprosoft run file from central unit {Central.Nr}. {ex.Message}",
                                    ex.StackTrace, EventLogEntryType.Error));
                                try
                                {
                                    Thread.Sleep(5000);
                                }
                                catch (ThreadInterruptedException interruptedEx)
                                {
                                    _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                        GetType().Name,
                                        $"Sleep was interrupted for checking reload of nbt for central unit {Central.Nr}",
                                        interruptedEx.StackTrace, EventLogEntryType.Warning));
                                }
                            }
                        }
                    }

                    //modules in de gaten houden

                    if (mModules)
                    {
                        //kijken naar driverversie
                        GetMicData(false);
                        // Checks the driver version after a modules upgrade. Central.Type 3 or 6
                        // reads /proc/driver/micros, and any other type reads /proc/driver/iocmd.
                        // The output goes through /temp/driver to a local per-unit text file, and
                        // the remote copy is removed.
                        try
                        {
                            if (Central.Type == 3 || Central.Type == 6)
                                Ssh.RunCommand("cat /proc/driver/micros > /temp/driver");
                            else
                                Ssh.RunCommand("cat /proc/driver/iocmd > /temp/driver");

                            Thread.Sleep(20);
                            Scp.Download("/temp/driver",
                                new FileInfo(WorkFolderService.WorkFolderPath + "\\driver" + Central.Nr + ".txt"));
                            Ssh.RunCommand("rm /temp/driver");
                            var driverLines = File.ReadAllLines(WorkFolderService.WorkFolderPath + "\\driver" + Central.Nr +
                                                       ".txt");
                            // The version is the text between the first and second colon of the
                            // file's second line. For example, "version:2.10" gives "2.10". The
                            // compare is exact, so a leading space makes it differ. A mismatch, or
                            // a file with fewer than two lines or no colon, sets
                            // UpgradeDriversFailed.
                            var driverVersion = driverLines[1].Split(':')[1];
                            if (!Parent.CModules_ver.Equals(driverVersion))
                            {
                                comReport.UpgradeDriversFailed = true;
                            }
                        }
                        catch (Exception)
                        {
                            comReport.UpgradeDriversFailed = true;
                        }
                    }


                    if (servus)
                    {
                        //terug bestanden halen en status aangeven van het kopieren naar de kaart, indien de upgrade gebeurde terwijl er servussen waren
                        Console.WriteLine("starting servus transmit");
                        // The local servussen folder is rebuilt empty for every run, so the loop
                        // reads only files downloaded in this run. 3PS is written to /dev/iocmd
                        // before polling starts.
                        if (Directory.Exists(WorkFolderService.WorkFolderPath + "\\servussen" + Central.Nr))
                            Directory.Delete(WorkFolderService.WorkFolderPath + "\\servussen" + Central.Nr, true);
                        Directory
                            .CreateDirectory(WorkFolderService.WorkFolderPath + "\\servussen" + Central.Nr +
                                             "\\servussen");
                        Ssh.RunCommand("echo 3PS >> /dev/iocmd");
                        string teruggekregenWaarde = "";
                        int percentWaarde = 0;
                        ConnectionDisplay.SetlblStatusText(SshRes.GetString("DownloadScreens"));

                        bool endTransmit = false;
                        // Polling runs only when the SCP client is connected. Each pass downloads
                        // /temp/servussen and reads every file in it. With no progress the loop
                        // makes 31 passes, because the counter starts at 0 and stops above 30. A
                        // "pipe" or "Channel" error ends the loop, and any other error waits 1
                        // second and retries.
                        if (Scp != null && Scp.IsConnected)
                        {
                            var waitCounter = 0;
                            while (waitCounter <= 30 && !endTransmit)
                            {
                                waitCounter++;
                                try
                                {
                                    Scp.Download("/temp/servussen",
                                        new DirectoryInfo(WorkFolderService.WorkFolderPath + "\\servussen" +
                                                          Central.Nr +
                                                          "\\servussen"));
                                    var bestanden = Directory.GetFiles(WorkFolderService.WorkFolderPath +
                                                                       "\\servussen" + Central.Nr + "\\servussen");

                                    for (var i = 0; i < bestanden.Length; i++)
                                    {
                                        var bestanditem = new FileInfo(bestanden[i]).Name;

                                        teruggekregenWaarde =
                                            File.ReadAllText(WorkFolderService.WorkFolderPath + "\\servussen" +
                                                             Central.Nr + "\\servussen\\" +
                                                             bestanditem);
                                        // A "log" file holds semicolon-separated center, address
                                        // and percent in fields 1 to 3. For example, "log;1;5;40"
                                        // means 40% for BusAdres(Central.Nr, 1, 5). Only a changed
                                        // percent resets the wait counter and updates the label.
                                        // At 100% both copies of the file are deleted, the
                                        // interface is marked successful and its display selection
                                        // is cleared.
                                        if (teruggekregenWaarde.StartsWith("log"))
                                        {
                                            var center = int.Parse(teruggekregenWaarde.Split(';')[1]);
                                            var addrr = int.Parse(teruggekregenWaarde.Split(';')[2]);
                                            var percent = int.Parse(teruggekregenWaarde.Split(';')[3]);
                                            if (percent != percentWaarde)
                                            {
                                                //als er iets is teruggekregen, wordt de teller gereset
                                                waitCounter = 0;
                                                percentWaarde = percent;
                                                BusAdres adr = new BusAdres(Central.Nr, center, addrr);
                                                InputInterface interf = WorkspaceContext.Current.DoipTableManager
                                                    .DoipTable.InputInterfaces[adr.GetHashCode()];
                                                ConnectionDisplay.SetlblStatusText(
                                                    SshRes.GetString("Downloading") + " " + interf.Name + ": " +
                                                    percentWaarde + "%");

                                                if (percent == 100)
                                                {
                                                    Ssh.RunCommand("rm /temp/servussen/" + bestanditem);
                                                    comReport.ServusTransmitErros[adr.GetHashCode()] = ComErrorReport.T_SUCCES;
                                                    ConnectionDisplay.SetServus(adr.GetHashCode(), false);
                                                    File.Delete(WorkFolderService.WorkFolderPath + "\\servussen" +
                                                                Central.Nr +
                                                                "\\servussen\\" + bestanditem);
                                                }
                                            }
                                        }
                                        else if (teruggekregenWaarde.StartsWith("error"))
                                        {
                                            var center = int.Parse(teruggekregenWaarde.Split(';')[1]);
                                            var add = int.Parse(teruggekregenWaarde.Split(';')[2]);
                                            var failCode = int.Parse(teruggekregenWaarde.Split(';')[3]);
                                            Ssh.RunCommand("rm /temp/servussen/" + bestanditem);
                                            BusAdres adr =
                                                new BusAdres(Central.Nr, center, add);
                                            comReport.ServusTransmitErros[adr.GetHashCode()] = failCode;
                                            File.Delete(WorkFolderService.WorkFolderPath + "\\servussen" + Central.Nr +
                                                        "\\servussen\\" + bestanditem);
                                        }
                                        else if (teruggekregenWaarde.StartsWith("end"))
                                        {
                                            endTransmit = true;
                                        }
                                    }

                                    Thread.Sleep(250);
                                }
                                catch (Exception ex)
                                {
                                    if (ex.Message.Contains("pipe") || ex.Message.Contains("Channel"))
                                    {
                                        break;
                                    }

                                    Thread.Sleep(1000);
                                }
                            }
                        }
                        //Temp dir terug verwijderen
                        Ssh.RunCommand("rm /temp/servussen/*");
                    }


                    if (mUpgrade)
                    {
                        try
                        {
                            // The staged update_*.tar packages are removed once installation is
                            // over. After sync, non-HomeWorks units wait 30 seconds and HomeWorks
                            // units 1 second.
                            Ssh.RunCommand("rm /data/log/temp/update_*.tar");
                            _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                GetType().Name,
                                $"Successfully cleaned up temp for central unit {Central.Nr}",
                                EventLogEntryType.Information));
                        }
                        catch (Exception ex)
                        {
                            _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                GetType().Name,
                                $"Successfully cleaned up temp for central unit {Central.Nr}. {ex.Message}",
                                ex.StackTrace,
                                EventLogEntryType.Error));
                        }

                        Ssh.RunCommand("sync");
                        if (!isv3)
                            Thread.Sleep(30000);
                        else
                            Thread.Sleep(1000);
                    }

                    // Any of the listed conditions leads to a full restart instead of the reload
                    // above: an upgrade, either connection flag, a pending reboot request, or an
                    // Android connection. A missing SSH connection sets StartUpError to failed. On
                    // other units ForceReboot supplies StartUpError.
                    if (mUpgrade || isConnectionisLost || needRestartWitchShutDown || FlagForRebootAfterTransmit || ConnectionType==ConnectionType.Android)
                    {
                        ConnectionDisplay.SetlblStatusText(SshRes.GetString("Restarting"));
                        if (Ssh.IsConnected)
                        {
                            if (isv3)
                            {
                                // On HomeWorks units StartUpError is set to T_SUCCES before the restart.
                                // A dropped connection or a timeout while nanos restarts is
                                // ignored.
                                comReport.StartUpError = ComErrorReport.T_SUCCES;

                                try
                                {
                                    var cmd = Ssh.CreateCommand("sudo systemctl restart nanos");
                                    cmd.CommandTimeout = new TimeSpan(0, 0, 20);
                                    cmd.Execute();
                                }
                                catch (SshConnectionException)
                                {
                                }
                                catch (SshOperationTimeoutException)
                                {
                                }
                            }
                            else
                            {
                                comReport.StartUpError = ForceReboot();
                            }
                        }
                        else
                        {
                            _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting,
                                GetType().Name,
                                $"Ssh connection is not connected anymore Prosoft cannot reboot central unit {Central.Nr}.",
                                EventLogEntryType.Error));
                            comReport.StartUpError = ComErrorReport.T_FAILED;
                        }

                        // After an upgrade, versions are read again only while SSH is still
                        // connected. A reboot that drops the session skips this.
                        if (mUpgrade && Ssh != null && Ssh.IsConnected)
                            ReadCyladexVersions();
                    }
                    else
                    {
                        // No restart is needed, so the status label shows Running.
                        ConnectionDisplay.SetlblStatusText(SshRes.GetString("Running"));
                    }
                }
                catch (TTException ex)
                {
                    _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting, GetType().Name,
                        $"Failed to compleet transmitting for central unit {Central.Nr}. {ex.Message}", ex.StackTrace,
                        EventLogEntryType.Error));
                    // A TTException message is also shown to the user with the unit number.
                    ShowMessageBox(ex.Message, Central.Nr);
                }
                catch (Exception ex)
                {
                    _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting, GetType().Name,
                        $"Failed to compleet transmitting for central unit {Central.Nr}. {ex.Message}", ex.StackTrace,
                        EventLogEntryType.Error));
                }

                return comReport;
            }
            catch (Exception ex)
            {
                _relayLogStream.OnNext(new LogEntry(Origin.DoIp, LogSessionCategory.Transmitting, GetType().Name,
                    $"Failed to compleet transmitting for central unit {Central.Nr}. {ex.Message}", ex.StackTrace,
                    EventLogEntryType.Error));
                return comReport;
            }
            finally
            {
                // FlagForRebootAfterTransmit is a one-shot request. It is cleared on every exit,
                // so the next transmit reloads unless it is set again.
                _isDipslayInUseForFlow=false;
                //we zijn klaar
                FlagForRebootAfterTransmit = false;
            }
        }

      
        #endregion

    }
}
