/*
 * Runs transfer and maintenance jobs on a central unit over SSH and SCP. It uploads GUI files and
 * the list files built from them, uploads interface binary folders, stops the remote Java process,
 * unpacks upgrades, and checks or frees the SD card. The public and internal entry points only
 * store the ConnectionDisplay, set mDownloadAct and interrupt mThread, so the actual work runs on
 * that thread. The private CheckSD() there picks either a dosfsck pass for one partition or log
 * pruning for two. Generated text files are written to the local work folder with Central.Nr
 * appended to the name, sent with PutFile, then deleted locally. Remote path arguments built from
 * names go through QuoteShellArgument.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Renci.SshNet;
using be.cyladex.nbtbase;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.Definitions;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.prosoft.Classes;
using be.cyladex.prosoft.Exceptions;
using be.cyladex.prosoft.forms;
using be.cyladex.communication;
using be.cyladex.guitable.guitable;
using be.cyladex.prosoft.Extensions;

namespace be.cyladex.prosoft.connections
{
    public partial class CentraleConnection : INotifyPropertyChanged, IPassWordRequester, ILogProvider, IComparable, IDisposable
    {
        /// <summary>
        /// Reacts only to ConnectionStatus changes of the TDS port. A running port moves CONNECTED
        /// to RUNNING, and a disconnected port moves RUNNING back to CONNECTED. Every other pair of
        /// states leaves ConnectionStatus as it is.
        /// </summary>
        private void TdsPort_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "ConnectionStatus")
            {
                if (TdsPort.ConnectionStatus == communication.ConnectionStatus.RUNNING && ConnectionStatus == connections.ConnectionStatus.CONNECTED)
                    ConnectionStatus = connections.ConnectionStatus.RUNNING;
                else if(TdsPort.ConnectionStatus == communication.ConnectionStatus.DISCONNECTED && ConnectionStatus == connections.ConnectionStatus.RUNNING)
                {
                    // The port reference is dropped before the status changes, so anything
                    // reacting to the new CONNECTED status already sees TdsPort as null.
                    TdsPort = null;
                    ConnectionStatus = connections.ConnectionStatus.CONNECTED;
                }
            }
        }

        /// <summary>
        /// Byte 0 of the report is cast to CloudConnectionStatus. Any exception is swallowed and
        /// the earlier values stay, for example when data is null or empty, because data[0] throws
        /// before the assignment.
        /// </summary>
        private void TdsPort_CloudStatusReport(byte[] data)
        {
            try
            {
                Console.WriteLine("Received cloud connection status" + data[0]);
                CloudConnectionStatus = (CloudConnectionStatus)data[0];

                if (CloudConnectionStatus == CloudConnectionStatus.CLOUD_CONNECTING)
                {
                    // The timestamp is read as a long from index 1 on, and only for the connecting
                    // status. Other statuses keep the last timestamp that was stored.
                    mConnectingStartTimeStamp = NumberHelper.GetLongFromByteArray(data, 1);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Transmit all GUI FILES LOCAL!
        /// </summary>
        /// <param name="guidir"></param>
        /// <param name="todir"></param>
        /// <param name="extention"></param>
        /// <returns></returns>
        private List<Tuple<string, string>> Transmit_GUIdata(string guidir, string todir, string extention)
        {
            // Uploads only the top-level files of guidir, not its subfolders, and returns (name,
            // remote path) pairs. A missing directory gives an empty list and no uploads.
            List<Tuple<string, string>> toWrite = new List<Tuple<string, string>>();
            if (Directory.Exists(guidir) == true)
            {
                string[] files = Directory.GetFiles(guidir);
                for (int t = 0; t < files.Length; t++)
                {
                    // Keeps the text after the last backslash. With no backslash, LastIndexOf
                    // returns -1, so the +1 starts at 0 and the whole string is kept.
                    string remote = files[t].Substring(files[t].LastIndexOf('\\') + 1);
                    // Any character that is not a letter, digit, space, dot, hyphen or underscore
                    // becomes "_". For example, "Hal (1).gui" becomes "Hal _1_.gui". The same
                    // pattern is used when names are matched in the list writers below.
                    remote = Regex.Replace(remote, @"([^a-zA-Z0-9 .\-_])", "_");
                    // todir is joined directly to the name, so it must already end with the remote
                    // separator.
                    PutFile(new FileInfo(files[t]), todir + remote);
                    // Replace removes every occurrence of the extension text, not only a trailing
                    // one. So "a.gui" with ".gui" yields "a" as the returned name.
                    toWrite.Add(new Tuple<string, string>(remote.Replace(extention, ""), todir + remote));
                }
            }
            return toWrite;
        }

        private void Transmit_GUIplus_TXT(List<string> names, string path, string filename)
        {
            try
            {
                Console.WriteLine("writing GUI+");
                // The local file name carries Central.Nr so that units working at the same time
                // use separate temp files. FileMode.Create overwrites a leftover file with the
                // same name.
                StreamWriter sw = new StreamWriter(new FileStream(WorkFolderService.WorkFolderPath + "\\" + filename + Central.Nr + ".txt", FileMode.Create));
                // Lines end with "\n" explicitly, and the list is framed by a "TT" line at the
                // start and at the end.
                sw.Write("TT\n");
                // DateTime.Now is captured once, so every line gets the same Ticks value
                // (100-nanosecond units).
                DateTime todaydate = DateTime.Now;
                foreach (string s in names)
                    sw.Write(s + ";" + todaydate.Ticks + "\n");
                sw.Write("TT\n");
                sw.Flush();
                sw.Close();
                // The local file is deleted only after PutFile returns. If the upload throws, the
                // catch below runs and the local file stays.
                PutFile(new FileInfo(WorkFolderService.WorkFolderPath + "\\" + filename + Central.Nr + ".txt"), path + filename + ".txt");
                File.Delete(WorkFolderService.WorkFolderPath + "\\" + filename + Central.Nr + ".txt");
            }
            catch (Exception)
            {
                Console.WriteLine("error writing isgui's to " + filename + ", count = " + (names == null ? null : names.ToString()) + ", connection = " + Central.Nr);
            }
        }

        /// <summary>
        /// delets in stages if not enough space is available
        /// </summary>
        /// <param name="cer"></param>
        private void EnsureFreeSpaceOnSD(ComErrorReport cer)
        {
            // Keeps deleting remote log folders while getFreeSpaceOnSD() reports less than 20000.
            // Any exception ends the loop silently.
            try
            {
                int left;
                int skipdelete = 0;

                // Free space is read again before every pass, so the loop stops as soon as the
                // deletions lift it to 20000 or more.
                while ((left = getFreeSpaceOnSD()) < 20000)
                {
                    ConnectionDisplay.SetlblStatusText(SshRes.GetString("FreeSpaceOnSD"));
                    // skipdelete rises to 1 through 11 over the first eleven passes. On the
                    // twelfth check that is still low it is 11, so the method recommends a format
                    // and stops after at most eleven deletion rounds.
                    if (skipdelete > 10)
                    {
                        cer.RecommendSDFormat = true;
                        break;
                    }

                    skipdelete++;


                    #region verwijderen van jaren
                    // The listing is sent to a remote file and downloaded with GetFile, because
                    // its contents are read from the local copy rather than from the command
                    // result.
                    Ssh.RunCommand("ls /data/log/ > /temp/logjaren.log");

                    GetFile("/temp/logjaren.log", WorkFolderService.WorkFolderPath + "\\logjaren" + Central.Nr + ".log");
                    Ssh.RunCommand("rm /temp/logjaren.log");
                    // Splitting on '\n' with RemoveEmptyEntries means a trailing newline adds no
                    // empty entry.
                    string[] jaren = File.ReadAllText(WorkFolderService.WorkFolderPath + "\\logjaren" + Central.Nr + ".log").Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    if (jaren != null && jaren.Length > 0)
                    {
                        // The entry chosen by getEldest under /data/log/ is then listed in turn.
                        string jaar = getEldest(jaren);
                        Ssh.RunCommand("ls " + QuoteShellArgument("/data/log/" + jaar) + " > /temp/logmaanden.log");
                        GetFile("/temp/logmaanden.log", WorkFolderService.WorkFolderPath + "\\logmaanden" + Central.Nr + ".log");
                        Ssh.RunCommand("rm /temp/logmaanden.log");
                        string[] maanden = File.ReadAllText(WorkFolderService.WorkFolderPath + "\\logmaanden" + Central.Nr + ".log").Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                        if (maanden != null && maanden.Length > 0)
                        {
                            string maand = getEldest(maanden);
                            // The whole path is quoted as one argument, so a name with spaces or
                            // quotes cannot split into several paths for rm -R.
                            Ssh.RunCommand("rm -R " + QuoteShellArgument("/data/log/" + jaar + "/" + maand));
                        }
                        else
                        {
                            // deze stap zou niet mogelijk mogen zijn!
                            Ssh.RunCommand("rm " + QuoteShellArgument("/data/log/" + jaar));
                        }
                    }
                    else
                    {
                        // An empty listing recommends a format but does not break. The loop goes
                        // on until space recovers or the pass limit is reached.
                        cer.RecommendSDFormat = true;
                    }
                    // Both local listing files are removed after each pass. File.Delete does not
                    // throw for a file that is missing, so this holds when only the first listing
                    // was fetched.
                    File.Delete(WorkFolderService.WorkFolderPath + "\\logjaren" + Central.Nr + ".log");
                    File.Delete(WorkFolderService.WorkFolderPath + "\\logmaanden" + Central.Nr + ".log");

                    #endregion
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Transmit installed guis (for filter)
        /// </summary>
        /// <param name="names"></param>
        /// <param name="path"></param>
        /// <param name="filename"></param>
        /// <param name="writeExtendedInfo"></param>
        private void Transmit_iSGUI_TXT(List<string> names, string path, string filename, bool writeExtendedInfo)
        {
            // Writes a "TT"-framed list of names. In extended mode a name that matches a GUI table
            // becomes "name;unix time;mKey", and one with no match is written alone. A null names
            // list throws at the Console line and ends in the catch.
            try
            {
                Console.WriteLine("writing isgui's to " + filename + ", count = " + names.Count + ", connection = " + Central.Nr);
                StreamWriter sw = new StreamWriter(new FileStream(WorkFolderService.WorkFolderPath + "\\" + filename + Central.Nr + ".txt", FileMode.Create));
                sw.Write("TT\n");

                if (writeExtendedInfo)
                {
                    // Every name triggers a linear scan over all GUI tables of the current
                    // workspace definition.
                    var definition = WorkspaceContext.Current.DoipTableManager.DoipTable;

                    foreach (var name in names)
                    {
                        DoipGuiTable t = null;
                        foreach (DoipGuiTable d in definition.guis.Values)
                        {
                            // Each table name is cleaned with the same pattern Transmit_GUIdata
                            // applies to file names, so the names of uploaded files can match. The
                            // first matching table wins.
                            if (Regex.Replace(d.GetName(), @"([^a-zA-Z0-9 .\-_])", "_") == name)
                            {
                                t = d;
                                break;
                            }
                        }

                        if (t != null)
                            sw.Write(name + ";" + DateTimeHelper.GetUnixTimeStamp() + ";" + t.mKey + "\n");
                        else
                            sw.Write(name + "\n");
                    }
                }
                else
                {
                    foreach (string s in names)
                        sw.Write(s + "\n");
                }

                sw.Write("TT\n");
                sw.Flush();
                sw.Close();
                PutFile(new FileInfo(WorkFolderService.WorkFolderPath + "\\" + filename + Central.Nr + ".txt"), path + filename + ".txt");
                File.Delete(WorkFolderService.WorkFolderPath + "\\" + filename + Central.Nr + ".txt");
            }
            catch (Exception)
            {
                Console.WriteLine("error writing isgui's to " + filename + ", count = " + (names == null ? null : names.ToString()) + ", connection = " + Central.Nr);
            }
        }

        /// <summary>
        /// Transmit installed guis (for filter)
        /// </summary>
        private void Transmit_iSGUIV3_TXT(List<Tuple<string, string, string>> names, string path, string filename)
        {
            // Each tuple gives the name in Item1 and the code in Item3. Most lines come out as
            // "name;unix time;key;Item3;Item2", with the key chosen by the code in Item3.
            try
            {
                Console.WriteLine("writing isgui's to " + filename + ", count = " + names.Count + ", connection = " + Central.Nr);
                StreamWriter sw = new StreamWriter(new FileStream(WorkFolderService.WorkFolderPath + "\\" + filename + Central.Nr + ".txt", FileMode.Create));
                sw.Write("TT\n");

                var definition = WorkspaceContext.Current.DoipTableManager.DoipTable;

                foreach (var name in names)
                {
                    switch (name.Item3)
                    {
                        //GUI deprecated but we still do this logic serialization so we don't need to change anything on the remote side.
                        case "15101":
                            // For "15101" the key is the mKey of the first GUI table whose cleaned
                            // name equals Item1. With no such table, only the bare name is
                            // written.
                            DoipGuiTable t = null;

                            foreach (DoipGuiTable d in definition.guis.Values)
                            {
                                if (Regex.Replace(d.GetName(), @"([^a-zA-Z0-9 .\-_])", "_") == name.Item1)
                                {
                                    t = d;
                                    break;
                                }
                            }

                            if (t != null)
                                sw.Write(name.Item1 + ";" + DateTimeHelper.GetUnixTimeStamp() + ";" + t.mKey + ";" + name.Item3 + ";" + name.Item2 + "\n");
                            else
                                sw.Write(name.Item1 + "\n");

                            break;

                        case "16020":

                            // For "16020" the key comes from the first Opus interface whose
                            // ConfigurationName equals Item1 with spaces turned into underscores.
                            // FirstOrDefault yields null when none matches.
                            var opusInterface = definition.InputInterfaces
                                .Select(x => x.Value)
                                .OfType<IOpusInterface<OpusTable.OpusTable>>()
                                .Where(x => x.ConfigurationName == name.Item1.Replace(' ', '_')).FirstOrDefault();

                            // The key written is whatever GetHashCode returns for that interface
                            // instance, or 0 when no interface was found.
                            var key = opusInterface == null ? 0 : opusInterface.GetHashCode();

                            sw.Write(name.Item1 + ";" + DateTimeHelper.GetUnixTimeStamp() + ";" + key + ";" + name.Item3 + ";" + name.Item2 + "\n");

                            break;

                        default:
                            // Any other code is still written in the full five-field form, with a
                            // key of 0.
                            sw.Write(name.Item1 + ";" + DateTimeHelper.GetUnixTimeStamp() + ";" + 0 + ";" + name.Item3 + ";" + name.Item2 + "\n");
                            break;

                    }
                }

                sw.Write("TT\n");
                sw.Flush();
                sw.Close();
                PutFile(new FileInfo(WorkFolderService.WorkFolderPath + "\\" + filename + Central.Nr + ".txt"), path + filename + ".txt");
                File.Delete(WorkFolderService.WorkFolderPath + "\\" + filename + Central.Nr + ".txt");
            }
            catch (Exception)
            {
                Console.WriteLine("error writing isgui's to " + filename + ", count = " + (names == null ? null : names.ToString()) + ", connection = " + Central.Nr);
            }
        }

        /// <summary>
        /// Stops the remote Java process by running a local script over SSH, then waits until no
        /// process matching "jamvm" appears.
        /// </summary>
        private void KillJProsoft()
        {
            var file = Application.StartupPath + "\\Scripts\\killjava.sh";
            // Carriage returns are stripped so that Windows line endings from the local script
            // file do not reach the remote shell.
            var command = Ssh.CreateCommand(File.ReadAllText(file).Replace("\r", ""));
            command.Execute();
            // doubleCheck is false, so the first ps poll that shows no match ends the wait.
            WaitForProcessEnd("jamvm", false);
            _relayLogStream.OnNext(new LogEntry(Origin.Prosoft, "Transmitting", GetType().Name, $"Stopped DOIP on central unit {Central.Nr}", EventLogEntryType.Information));
        }

        /// <summary>
        /// Empties the remote folder named by dir, then extracts the matching archive into that
        /// root, with one-second pauses between the steps.
        /// </summary>
        private void InstallUpgrade(string dir)
        {
            //erase old
            Ssh.RunCommand("rm -R " + QuoteShellArgument("/cyladex/" + dir) + "/*");
            Thread.Sleep(1000);
            //unpackage
            Ssh.RunCommand("tar -xzf " + QuoteShellArgument("/data/log/temp/update_" + dir + ".tar") + " -C /cyladex");
            Thread.Sleep(1000);
            // Needs three polls in a row with no match for the name as given before returning.
            WaitForProcessEnd("t.tar", true);
        }

        /// <summary>
        /// Polls the remote process list up to 100 times. It returns nothing, so a caller cannot
        /// tell whether the process ended or the tries ran out.
        /// </summary>
        private void WaitForProcessEnd(string name, bool doubleCheck = true)
        {
            int teller = 0;
            int okcount = 0;
            while (teller < 100)
            {
                teller++;
                try
                {
                    // The last grep drops the grep process itself from the ps output, so an empty
                    // result and an empty error mean that nothing matched.
                    SshCommand command = Ssh.RunCommand("ps|grep " + QuoteShellArgument(name) + "|grep -v grep");
                    if (String.IsNullOrEmpty(command.Error) && String.IsNullOrEmpty(command.Result))
                    {
                        if (!doubleCheck)
                            break;
                        else
                        {
                            // With doubleCheck, only consecutive empty polls count. Any poll that
                            // shows the process resets okcount to 0.
                            okcount++;
                            Console.WriteLine("waiting for " + name + ", adding to okcount is now = " + okcount + ", teller = " + teller);
                        }
                    }
                    else
                    {
                        Console.WriteLine("waiting for " + name + ", clearing okcount was = " + okcount + ", teller = " + teller);
                        okcount = 0;
                    }

                    if (okcount == 3)
                        break;

                    // Each normal poll waits 2 seconds, so the wait is at most about 200 seconds
                    // plus command time. A pass that throws skips this sleep but still uses up one
                    // of the 100 tries.
                    Thread.Sleep(2000);
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Wraps the value in single quotes and turns each embedded quote into '\'' (close, escaped
        /// quote, reopen). For example, it's becomes 'it'\''s', and null becomes ''.
        /// </summary>
        private static string QuoteShellArgument(string value)
        {
            return "'" + (value ?? "").Replace("'", "'\\''") + "'";
        }

        /// <summary>
        /// Walks the local bin subfolders and uploads only those whose name equals, ignoring case,
        /// the TdsNumber of an interface type used in the project. Types with a null TdsNumber
        /// never match.
        /// </summary>
        private int TransmitInterfaceBinaries()
        {
            bool success = true;

            var baseDirectory = new DirectoryInfo(Application.StartupPath + "\\bin");

            var definedInProject = WorkspaceContext.Current.DoipTableManager.GetDistinctInterfaceTypesDefinedInProject();

            foreach (var dir in baseDirectory.GetDirectories())
            {
                if (!definedInProject.Any(x => ((x.TdsNumber != null) && (x.TdsNumber.ToUpper() == dir.Name.ToUpper()))))
                    continue;

                // For this one folder name nothing is uploaded, and the remote copy is removed
                // instead.
                if (dir.Name.ToUpper() != @"TDS10012")//key switch
                {
                    // The extension comparison is case-sensitive. Only the first ".link" file
                    // found decides the target used for the upload.
                    var linkedFile = dir.GetFiles().FirstOrDefault(x => x.Extension == ".link");

                    if (linkedFile != null)
                        success &= TransmitInterfaceBinaries(dir, _linkFileResolver.ResolveLink(linkedFile));
                    else
                        success &= TransmitInterfaceBinaries(dir);
                }
                else
                {
                    Ssh.RunCommand("rm -R /data/log/prosoft/bin/tds10012");
                }
            }

            if (success)
                return (int)ConnectionResult.TX_SUCCESSFULL;
            else
                return (int)ConnectionResult.TX_UPLOAD_BINARIES_FAILED;
        }

        /// <summary>
        /// Writes all files of interface directories to a remote location. This method reffers to the location of the manually added bin folder (not the cyladex bin folder)
        /// </summary>
        /// <param name="dir"></param>
        private bool TransmitInterfaceBinaries(DirectoryInfo dir)
        {
            // Any exception returns false without logging.
            try
            {
                // If the folder has subfolders, the remote files matching *.* in its target are
                // removed first, and then each child folder is sent to its own remote subfolder.
                if (dir.GetDirectories().Length > 0)
                {
                    Ssh.RunCommand("rm " + QuoteShellArgument("/data/log/prosoft/bin/" + dir.Name) + "/*.*");

                    foreach (DirectoryInfo child in dir.GetDirectories())
                    {
                        TryPutFile2(child, "/data/log/prosoft/bin/" + dir.Name + "/" + child.Name + "/");
                    }
                }
                else
                {
                    // A folder without subfolders is sent as a whole to
                    // /data/log/prosoft/bin/<name>/.
                    TryPutFile2(dir, "/data/log/prosoft/bin/" + dir.Name + "/");
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes all files of interface directories to a remote location. This method reffers to the destination of the running cyladex bin folder.
        /// </summary>
        /// <param name="dir"></param>
        private bool TransmitInterfaceBinaries(DirectoryInfo dir, string target)
        {
            // Sends the folder under the resolved link target. Unlike the other overload, a
            // failure here is logged with its message and stack trace before returning false.
            try
            {
                TryPutFile2(dir, target + "/" + dir.Name + "/");
            }
            catch (Exception e)
            {
                _relayLogStream.OnNext(new LogEntry(Origin.Prosoft, "Transmit", GetType().Name, $"Failed to transmit directory {dir.Name} to central unit {Central.Nr}. {e.Message}", e.StackTrace, EventLogEntryType.Error));
                return false;
            }

            return true;
        }

        /// <summary>
        /// call this to download th nbt file and show feedback to user inthe given conenction display
        /// </summary>
        /// <param name="cd"></param>
        /// <returns></returns>
        internal bool ReceiveNbt(ConnectionDisplay cd)
        {
            // The display is stored even when the request is refused.
            ConnectionDisplay = cd;
            if (mThread != null && mThread.IsAlive)
            {
                if (IsConnectedOrRunning())
                {
                    // The action is set before the interrupt, so the worker reads DA_RECEIVE once
                    // it wakes. Interrupt raises ThreadInterruptedException only when the worker
                    // is blocked in a sleep, wait or join. A true result means the request was
                    // posted, not that the download finished.
                    mDownloadAct = DA_RECEIVE;
                    mThread.Interrupt();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// call this directly from code and set ConnectionDisplay var manually ifyou want handle the logging yourself
        /// </summary>
        /// <returns></returns>
        public int ReceiveNbt()
        {
            try
            {
                // Comparing with >= depends on the enum order of communication.ConnectionStatus.
                // With a null connection, or one below CONNECTED, nothing is fetched and
                // REC_SUCCES is still returned.
                if (_currentCentralUnitConnection != null && _currentCentralUnitConnection.ConnectionStatus >= communication.ConnectionStatus.CONNECTED)
                {
                    try
                    {
                        _currentCentralUnitConnection.GetNbtFileFromCentral(WorkFolderService.WorkFolderPath, new CentralConnectionStatusInfo() { });
                        _relayLogStream.OnNext(new LogEntry(Origin.Prosoft, "Receive", GetType().Name, $"Successfully received ini files from central unit {Central.Nr}", EventLogEntryType.Information));
                    }
                    catch (Exception e)
                    {
                        _relayLogStream.OnNext(new LogEntry(Origin.Prosoft, "Receive", GetType().Name, $"Failed receiving ini files from central unit {Central.Nr}. {e.Message}", e.StackTrace, EventLogEntryType.Error));
                        // The exception is logged and rethrown, so the outer catch maps it to
                        // REC_FAILED.
                        throw;
                    }
                }

            }
            catch (Exception)
            {
                return REC_FAILED;
            }

            return REC_SUCCES;
        }


        public void CheckSD(ConnectionDisplay cd)
        {
            // Same hand-off as ReceiveNbt(cd), but with DA_CHECKSD and no result reported to the
            // caller.
            ConnectionDisplay = cd;
            if (mThread != null && mThread.IsAlive)
            {
                if (IsConnectedOrRunning())
                {
                    mDownloadAct = DA_CHECKSD;
                    mThread.Interrupt();
                }
            }
        }

        private bool FreeSpaceOnPartition(int partitions)
        {
            // A usage already below SdCardFreeSpaceThreshold returns true at once, with no listing
            // and no deletion.
            _sdCardUsage = GetSdCardUsage();
            if (_sdCardUsage < SdCardFreeSpaceThreshold)
                return true;

            var allLoggingDirectories = new List<string>();
            var allLoggindDirectoriesWithPath = GetLogginDirectories();

            foreach (string year in allLoggindDirectoriesWithPath)
            {
                var monthDirectories = GetListOfMonths(year);
                // Builds "year/month" paths in the order the two scripts print them, folder by
                // folder.
                allLoggingDirectories.AddRange(monthDirectories.Select(x => $@"{year}/{x}"));
            }

            // Fewer than four month folders in total returns false without deleting anything.
            if (allLoggingDirectories.Count < 4)
                return false;

            ConnectionDisplay.SetlblStatusText(SshRes.GetString("Start freeing up SD-Card"));

            //New Logic: We jump to the minimum month of the year minimum offset
            var endMarker = allLoggingDirectories.Skip(allLoggingDirectories.Count - 3).First();
            var toDelete = allLoggingDirectories.TakeWhile(x => x != endMarker).ToList();

            DeleteDirectories(toDelete);

            _sdCardUsage = GetSdCardUsage();
            // Usage is measured again, and the result is true only if it is now below the
            // threshold.
            return _sdCardUsage < SdCardFreeSpaceThreshold;
        }

        private void DeleteDirectories(List<string> directories)
        {
            foreach (var directoryPath in directories)
            {
                // Each deletion is preceded by a 2-second pause.
                Thread.Sleep(2000);
                ConnectionDisplay.SetlblStatusText(SshRes.GetString($"Deleting Log {directoryPath}"));
                var file = Application.StartupPath + "\\Scripts\\deleteDirectory.sh";
                // The remote script is read from the local Scripts folder, and its {0} placeholder
                // is replaced with the path.
                var content = File.ReadAllText(file).Replace("\r", "").Replace("{0}", directoryPath);

                var command = Ssh.CreateCommand(content);
                command.Execute();

                if (!String.IsNullOrEmpty(command.Error))
                {
                    _relayLogStream.OnNext(new LogEntry(Origin.Prosoft, "Check Sd", GetType().Name, $"Failed to delete directory {directoryPath} on central unit {Central.Nr}. {command.Error}", EventLogEntryType.Error));
                    // A read-only error throws and stops the remaining deletions. CheckSD() turns
                    // this into SD_CHECK_STUCK. Other errors are only logged, and the loop moves
                    // on.
                    if (command.Error.Contains("Read-only file system"))
                        throw new SdCardReadOnlyException("Log partition is in readonly Mode");
                }
                else
                    _relayLogStream.OnNext(new LogEntry(Origin.Prosoft, "Check Sd", GetType().Name, $"Deleted directory {directoryPath} on central unit {Central.Nr}", EventLogEntryType.Information));
            }
        }

        private List<string> GetListOfMonths(string year)
        {
            var file = Application.StartupPath + "\\Scripts\\getLogMonths.sh";
            var content = File.ReadAllText(file).Replace("\r", "").Replace("{0}", year);

            var command = Ssh.CreateCommand(content);
            command.Execute();

            // Stdout is split into lines before the error is checked, so month names are returned
            // even when the script wrote to stderr.
            var monthDirectories = command.Result.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();

            if (!String.IsNullOrEmpty(command.Error))
                _relayLogStream.OnNext(new LogEntry(Origin.Prosoft, "Check Sd", GetType().Name, $"Corruption on sd card detected for central unit {Central.Nr}. {command.Error}", EventLogEntryType.Error));

            command.Dispose();

            return monthDirectories;
        }

        private List<string> GetLogginDirectories()
        {
            var file = Application.StartupPath + "\\Scripts\\getLogDirectories.sh";
            var content = File.ReadAllText(file).Replace("\r", "");

            var command = Ssh.CreateCommand(content);
            command.Execute();

            // Stderr of this script is not checked at all. Each output line is used later as the
            // base path for month folders.
            var yearDirectories = command.Result.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();

            command.Dispose();

            return yearDirectories;
        }

        private bool CheckSinglePartition(int partitions)
        {
            // Runs up to ten dosfsck attempts on the given partition. It returns true when an
            // attempt's output has exactly two lines, and false after a stuck poll loop or ten
            // failed attempts.
            int corruptiontellerdos = 0;
            while (corruptiontellerdos < 10)
            {
                int procent = 5;

                corruptiontellerdos++;
                ConnectionDisplay.SetlblStatusText(SshRes.GetString("CheckSDcard") + " " + "0%");

                // The partition number is appended to the device path, and the checker's output
                // goes to /temp/sdout.log for the later download.
                string command = "dosfsck -af /dev/mmc/blk0/part" + partitions + ">/temp/sdout.log";

                Ssh.RunCommand(command);


                var status = "d";

                StreamReader s = null;

                int maxcorruptiontellerproc = 0;
                while (true)
                {
                    // The progress shown starts at 5% and rises by one per poll. It is capped at
                    // 80 after 75 polls.
                    ConnectionDisplay.SetlblStatusText(SshRes.GetString("CheckSDcard") + " " + procent + "%");
                    maxcorruptiontellerproc++;
                    procent++;

                    if (procent > 80)
                        procent = 80;

                    // On the 201st poll the loop gives up. The check below then returns false for
                    // the whole method.
                    if (maxcorruptiontellerproc > 200)
                    {

                        break;
                    }
                    Ssh.RunCommand("ps|grep dosfsck|grep -v grep>/temp/sdstatus.log");
                    Thread.Sleep(500);
                    // Each poll saves the ps listing for dosfsck remotely and downloads it. Its
                    // lines are then counted locally.
                    Scp.Download("/temp/sdstatus.log", new FileInfo(WorkFolderService.WorkFolderPath + "\\sdstatus" + Central.Nr + ".log"));
                    while (!File.Exists(WorkFolderService.WorkFolderPath + "\\sdstatus" + Central.Nr + ".log"))
                        Thread.Sleep(500);
                    s = new StreamReader(WorkFolderService.WorkFolderPath + "\\sdstatus" + Central.Nr + ".log");
                    int aantjes = 0;
                    while (!s.EndOfStream)
                    {
                        try
                        {
                            status = s.ReadLine();
                            aantjes++;
                        }
                        catch (Exception)
                        {

                        }
                    }
                    s.Close();
                    // No listed process means the check has ended. This break comes before the
                    // cleanup below, so the status files of this poll are left in place.
                    if (aantjes == 0)
                    {
                        break;
                    }
                    File.Delete(WorkFolderService.WorkFolderPath + "\\sdstatus" + Central.Nr + ".log");
                    Ssh.RunCommand("rm /temp/sdstatus.log");
                    Thread.Sleep(500);
                }
                if (maxcorruptiontellerproc <= 200)
                {
                    Thread.Sleep(200);
                    ConnectionDisplay.SetlblStatusText(SshRes.GetString("CheckSDcard") + " " + "80%");
                    Scp.Download("/temp/sdout.log", new FileInfo(WorkFolderService.WorkFolderPath + "\\sdout" + Central.Nr + ".log"));
                    int x;
                    // Waits up to ten times 500 ms for the output file. If it is still missing,
                    // the StreamReader below throws, and that reaches the catch in CheckSD().
                    for (x = 0; x < 10; x++)
                    {
                        if (!File.Exists(WorkFolderService.WorkFolderPath + "\\sdout" + Central.Nr + ".log"))
                        {
                            Thread.Sleep(500);
                        }
                        else
                        {

                            break;
                        }
                    }
                    ConnectionDisplay.SetlblStatusText(SshRes.GetString("CheckSDcard") + " " + "85%");

                    s = new StreamReader(WorkFolderService.WorkFolderPath + "\\sdout" + Central.Nr + ".log");

                    int regels = 0;
                    while (!s.EndOfStream)
                    {

                        var xx = s.ReadLine();

                        regels++;
                    }
                    s.Close();
                    ConnectionDisplay.SetlblStatusText(SshRes.GetString("CheckSDcard") + " " + "95%");
                    File.Delete(WorkFolderService.WorkFolderPath + "\\sdout" + Central.Nr + ".log");
                    Ssh.RunCommand("rm /temp/sdout.log");



                    // Only an output of exactly two lines counts as a pass. Any other count waits
                    // 500 ms and starts a new attempt.
                    if (regels == 2)
                        return true;


                    Thread.Sleep(500);
                }
                else
                    return false;
            }
            return false;
        }

        private int CheckSD()
        {
            // Both the SSH and the SCP clients must exist and be connected. Otherwise TX_NO_SCP is
            // returned before any remote command runs.
            if (Ssh == null)
            {
                return (int)ConnectionResult.TX_NO_SCP;
            }
            if (!Ssh.IsConnected)
            {
                return (int)ConnectionResult.TX_NO_SCP;
            }
            if (Scp == null)
            {
                return (int)ConnectionResult.TX_NO_SCP;
            }
            if (!Scp.IsConnected)
            {
                return (int)ConnectionResult.TX_NO_SCP;
            }

            int unmountResult = SD_CHECK_OK;

            //needed to remount
            bool result = true;
            // stopcade is set before the unit is stopped, so the catch knows whether it has to
            // restart the unit.
            bool stopcade = false;
            try
            {
                //begin of commands
                if (SdCardPartitions == 0 || SdCardPartitions > 2)
                    return SD_CHECK_NOPARTITIONS;

                if (SdCardPartitions == 1)
                {
                    // With one partition the unit is stopped: its run file is removed and the kill
                    // script is started in the background. After a fixed 10-second wait, the
                    // partition is unmounted and checked with dosfsck.
                    stopcade = true;
                    Ssh.RunCommand("rm /cyladex/jprosoft/jprosoft.run");
                    ConnectionDisplay.SetlblStatusText("Stopping central unit");
                    Ssh.RunCommand("/cyladex/jprosoft/killjava.sh > /dev/null 2>&1 &");
                    Thread.Sleep(10000);
                    if (!UnmountSD(SdCardPartitions))
                        unmountResult = (int)ConnectionResult.TX_UNMOUNT_FAILED;
                    else
                        result = CheckSinglePartition(SdCardPartitions);
                }
                else if (SdCardPartitions == 2)
                {

                    try
                    {
                        // With two partitions the unit keeps running, and old log folders are
                        // pruned instead of running a file system check.
                        result = FreeSpaceOnPartition(SdCardPartitions);
                    }
                    catch (SdCardReadOnlyException)
                    {
                        return SD_CHECK_STUCK;
                    }
                }
            }
            catch (Exception)
            {
                // An exception before the unit is stopped returns TX_NO_SCP at once. After
                // stopping, the code only records TX_NO_SCP, so the restart below still runs.
                if (!stopcade)
                    return (int)ConnectionResult.TX_NO_SCP;
                unmountResult = (int)ConnectionResult.TX_NO_SCP;
            }
            if (stopcade)
            {
                ConnectionDisplay.SetlblStatusText(SshRes.GetString("Starting"));
                Ssh.RunCommand("rm /data/*.rec");
                Thread.Sleep(1000);
                if (!MountSD(2))
                    return (int)ConnectionResult.TX_MOUNT_FAILED;
                Thread.Sleep(1000);
                if (!StartJava())
                    return (int)ConnectionResult.TX_SET_DEVICETIME_FAILED;
                // Mount and start failures are reported first, then an unmount failure or
                // exception, and only then the check result.
                if (unmountResult != SD_CHECK_OK)
                    return unmountResult;
                if (result)
                    return (int)ConnectionResult.TX_SD_CHECK_FINISHED;
                else
                    return (int)ConnectionResult.TX_SD_CHECK_FINISHED_1;
            }
            else
            {
                // Without a stop, a failed prune or still-high usage is reported as
                // SD_CHECK_CORRUPTION.
                if (result)
                    return (int)ConnectionResult.TX_SD_CHECK_FINISHED;
                else
                    return SD_CHECK_CORRUPTION;
            }
        }
        public void FormatSD(ConnectionDisplay cd)
        {
            // Runs the normal, non-production format request.
            FormatSD(cd, false);
        }

        public void FormatSD(ConnectionDisplay cd, bool production)
        {
            // As with CheckSD(cd), the display is stored first. The format runs only if the worker
            // thread is alive and the unit is connected or running; otherwise nothing happens.
            ConnectionDisplay = cd;
            if (mThread != null && mThread.IsAlive)
            {
                if (IsConnectedOrRunning())
                {
                    // Production formatting uses DA_PRODUCTION_FORMAT and normal formatting uses DA_FORMATSD.
                    if (production)
                        mDownloadAct = DA_PRODUCTION_FORMAT;
                    else
                        mDownloadAct = DA_FORMATSD;
                    mThread.Interrupt();
                }
            }
        }
    }
}
