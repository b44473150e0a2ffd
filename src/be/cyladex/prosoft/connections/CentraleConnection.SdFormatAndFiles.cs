/*
 * Formats and refills a central unit's SD card, mounts and unmounts its partitions, restarts its
 * Java process, moves files with MD5 checks and compares unit software versions with the packages
 * under bin\TDS10012, all over the SSH and SCP sessions. Remote state is read the same way each
 * time: a shell command writes to a file under /temp, SCP downloads it into the work folder under
 * a name that carries Central.Nr, and the local copy is counted or parsed and then deleted on both
 * sides. Most of these steps poll with fixed sleeps and retry bounds. FormatSD chains the steps in
 * order: unmount, mkdosfs, mount, upload and untar a data archive, then either remount and start
 * Java or unmount and send a device command. Progress goes to ConnectionDisplay as a percentage,
 * partly from the upload event handler while mFormattingSD is set.
 */
using Renci.SshNet;
using System;
using System.Net.NetworkInformation;
using System.Threading;
using System.IO;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using be.cyladex.prosoft.classes;
using Renci.SshNet.Common;
using System.Collections;
using be.cyladex.nbtfile.doip.metadata;
using be.cyladex.prosoft.forms;
using System.Collections.Generic;
using Renci.SshNet.Sftp;
using System.Management;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using be.cyladex.nbtfile.doip;
using System.Security.Cryptography;
using System.Linq;
using be.cyladex.nbtbase;
using be.cyladex.nbtbase.MetaData;
using be.cyladex.nbtbase.interfaces;
using System.Resources;
using System.Threading.Tasks;

namespace be.cyladex.prosoft.connections
{
    public partial class CentraleConnection
    {

        /// <summary>
        /// Returns one of the SD_FORMAT_ codes, SD_UNMOUNT_ERROR, SD_MOUNT_ERROR or the literal 2.
        /// GiveFeedback picks the ending: with feedback the card is remounted and Java restarted;
        /// without it the card is left unmounted and a device command is sent. Both SSH and SCP
        /// must be connected, otherwise SD_FORMAT_CON_ERROR is returned before anything runs.
        /// </summary>
        int FormatSD(Boolean GiveFeedback)
        {

            //de SD kaart formatteren

            //verbinding maken
            if (Ssh != null && Ssh.IsConnected && Scp != null && Scp.IsConnected)
            {
                // An exception from any step that is not caught inside it ends the format with
                // SD_FORMAT_ERROR, whatever percentage was last shown.
                try
                {
                    // The partition count decides the work: 0 or more than 2 is refused, 2 needs
                    // no format, and only a count of 1 goes on to the steps below.
                    if (SdCardPartitions == 0 || SdCardPartitions > 2)
                        return SD_FORMAT_NOPARTITIONS;
                    if (SdCardPartitions == 2)
                        return SD_FORMAT_NOT_NECESARRY; //niet nodig

                    // With feedback the Java process is stopped first: the remote run marker is
                    // removed, killjava.sh is run, and a fixed 10 s wait gives it time to exit
                    // before the card is unmounted.
                    if (GiveFeedback)
                    {
                        ConnectionDisplay.SetlblStatusText(SshRes.GetString("Stopping"));
                        Ssh.RunCommand("rm /cyladex/jprosoft/jprosoft.run");
                        Thread.Sleep(100);
                        Ssh.RunCommand("/cyladex/jprosoft/killjava.sh");
                        Thread.Sleep(10000);
                    }

                    ConnectionDisplay.SetlblStatusText(SshRes.GetString("FormattingSD") + " 0%");
                    Thread.Sleep(100);
                    //unmount de SD partities
                    bool unmount = UnmountSD(SdCardPartitions);
                    if (!unmount)
                    {
                        // Besides the SD_FORMAT_ codes, the unmount and mount steps return
                        // SD_UNMOUNT_ERROR and SD_MOUNT_ERROR, and the no-feedback branch ends
                        // with a literal 2. Callers have to handle all of them.
                        return SD_UNMOUNT_ERROR;
                    }
                    ConnectionDisplay.SetlblStatusText(SshRes.GetString("FormattingSD") + " 1%");

                    //formatten
                    int mkdos = 0;
                    bool passedMkdos = false;
                    // Formats partition 1 as FAT16 and then polls for the end of the mkdosfs
                    // process rather than relying on RunCommand returning.
                    Ssh.RunCommand("mkdosfs -F16 /dev/mmc/blk0/part1");
                    // Each round without success sleeps 4 s (three 1 s pauses plus one more when
                    // mkdosfs is still listed). Reaching 240 rounds means at least 960 s of
                    // waiting before SD_FORMAT_FAILED is returned.
                    while (mkdos < 240 && !passedMkdos)
                    {
                        mkdos++;
                        Thread.Sleep(1000);
                        // The grep -v grep drops the grep process from the listing, so an empty
                        // file means mkdosfs is no longer running.
                        Ssh.RunCommand("ps|grep mkdosfs|grep -v grep>/temp/sdformat.log");
                        Thread.Sleep(1000);
                        // The local name includes Central.Nr, so each central unit uses its own
                        // local log file in the shared work folder.
                        Scp.Download("/temp/sdformat.log", new FileInfo(WorkFolderService.WorkFolderPath + "\\sdformat" + Central.Nr + ".log"));
                        Thread.Sleep(1000);
                        Ssh.RunCommand("rm /temp/sdformat.log");
                        var file = new StreamReader(WorkFolderService.WorkFolderPath + "\\sdformat" + Central.Nr + ".log");
                        int cnt = 0;
                        while (!file.EndOfStream)
                        {
                            try
                            {
                                string line = file.ReadLine();
                                cnt++;
                            }
                            catch (Exception)
                            { }
                        }
                        file.Close();
                        File.Delete(WorkFolderService.WorkFolderPath + "\\sdformat" + Central.Nr + ".log");
                        // Only the line count matters: zero lines means the format finished. The
                        // line contents are never examined.
                        if (cnt == 0)
                            passedMkdos = true;
                        else
                            Thread.Sleep(1000);
                    }
                    if (!passedMkdos)
                    {
                        return SD_FORMAT_FAILED;
                    }

                    ConnectionDisplay.SetlblStatusText(SshRes.GetString("FormattingSD") + " 2%");
                    //mounten
                    bool mountedNeuw = MountSD(SdCardPartitions);
                    if (!mountedNeuw)
                    {
                        return SD_MOUNT_ERROR;
                    }
                    ConnectionDisplay.SetlblStatusText(SshRes.GetString("FormattingSD") + " 3%");
                    //partities inspelen

                    const double verdeelStart = 16;
                    // verdeelEind caps the untar progress shown at 86%. Later steps continue from
                    // it: 87% after cleanup and 88% as the start of the final unmount progress.
                    // Only the difference verdeelEind - verdeelStart (70) is used in the progress
                    // formula.
                    const double verdeelEind = 86;
                    if (SdCardPartitions == 1)
                    {

                        // The archive is the first file in bin\TDS10012 under the program folder
                        // whose name contains "data". A missing folder or any listing error leaves
                        // dataFile empty, which returns SD_FORMAT_CP_ERROR.
                        DirectoryInfo di = new DirectoryInfo(Application.StartupPath + "\\bin\\TDS10012");

                        var dataFile = "";
                        try
                        {
                            for (int output = 0; output < di.GetFiles().Length; output++)
                            {
                                if (di.GetFiles()[output].Name.Contains("data"))
                                {
                                    dataFile = di.GetFiles()[output].FullName;
                                    break;
                                }
                            }
                        }
                        catch (Exception)
                        { }
                        if (dataFile == "")
                        {
                            return SD_FORMAT_CP_ERROR;
                        }

                        // mFormattingSD and the Uploading handler bracket this single upload, so
                        // MScp_Uploading updates the label only for the archive and not for other
                        // SCP uploads.
                        mFormattingSD = true;
                        Scp.Uploading += new EventHandler<ScpUploadEventArgs>(MScp_Uploading);
                        Scp.Upload(new FileInfo(dataFile), "/data/data.bin");
                        Scp.Uploading -= new EventHandler<ScpUploadEventArgs>(MScp_Uploading);
                        mFormattingSD = false;
                        Thread.Sleep(3000);

                        // The trailing & runs tar in the background so RunCommand returns at once.
                        // Completion is then detected by the polling loop below.
                        Ssh.RunCommand("tar -xzf /data/data.bin -C /data &");
                        Thread.Sleep(1000);

                        // Every poll that does not list tar counts tries down. Every poll that
                        // still lists tar sets it back to 5,
                        // so the loop ends after five polls in a row with no tar process.
                        int tries = 5;
                        bool passed1 = false;
                        while (tries > 0)
                        {
                            // Each round produces two remote files: the ps listing for tar, which
                            // tells whether it still runs, and the df output for /data, which
                            // feeds the progress percentage.
                            Ssh.RunCommand("ps|grep tar|grep -v grep>/temp/sdtar.log");
                            Thread.Sleep(500);
                            Ssh.RunCommand("df /data>/temp/sdtar1.log");
                            Thread.Sleep(500);
                            try
                            {
                                Scp.Download("/temp/sdtar.log", new FileInfo(WorkFolderService.WorkFolderPath + "\\sdtar" + Central.Nr + ".log"));
                                Scp.Download("/temp/sdtar1.log", new FileInfo(WorkFolderService.WorkFolderPath + "\\sdtar1" + Central.Nr + ".log"));
                                Thread.Sleep(500);
                                // Waits in 0.5 s steps until both downloaded files exist locally
                                // before they are opened.
                                while (!File.Exists(WorkFolderService.WorkFolderPath + "\\sdtar" + Central.Nr + ".log") || !File.Exists(WorkFolderService.WorkFolderPath + "\\sdtar1" + Central.Nr + ".log"))
                                    Thread.Sleep(500);
                                var file = new StreamReader(WorkFolderService.WorkFolderPath + "\\sdtar" + Central.Nr + ".log");
                                int cnt = 0;
                                string dummy = "";
                                while (!file.EndOfStream)
                                {
                                    try
                                    {
                                        string line = file.ReadLine();
                                        cnt++;
                                        // Any listed tar line resets the countdown, so only
                                        // consecutive empty polls count toward ending the loop.
                                        tries = 5;
                                        passed1 = true;
                                    }
                                    catch (Exception)
                                    { }
                                }
                                file.Close();
                                file = new StreamReader(WorkFolderService.WorkFolderPath + "\\sdtar1" + Central.Nr + ".log");
                                dummy = "";
                                while (!file.EndOfStream)
                                {
                                    try
                                    {
                                        string line = file.ReadLine();
                                        // Keeps the df line for partition 1. If several lines
                                        // start with that device, the last one wins.
                                        if (line.StartsWith("/dev/mmc/blk0/part1"))
                                            dummy = line;
                                    }
                                    catch (Exception)
                                    { }
                                }
                                file.Close();
                                var display = 0;
                                try
                                {

                                    // Runs of spaces are collapsed to single spaces so that
                                    // Split(' ') yields the df columns in order. Index 2 is then
                                    // the third column, the used size in df output.
                                    for (int i = 0; i < dummy.Length; i++)
                                    {
                                        if (dummy[i] == ' ' && dummy[i + 1] == ' ')
                                        {
                                            dummy = dummy.Remove(i, 1);
                                            i--;
                                        }
                                    }
                                    // Worked example: val 47632 gives tarproc
                                    // (47632-12624)*100/70016 = 50, then dproc 70*50/100+20 = 55,
                                    // so the label shows 55%. val 82640 gives tarproc 100 and
                                    // dproc 90, which is clamped to 86. A line that fails to parse
                                    // throws, skips the label update and is swallowed.
                                    double val = double.Parse(dummy.Split(' ')[2]);
                                    double valMin = 12624;
                                    double valMax = 82640;
                                    double tarproc = ((val - valMin) * 100) / (valMax - valMin);
                                    double dproc = (((verdeelEind - verdeelStart) * tarproc) / 100) + 20;
                                    display = (int)Math.Round(dproc, 0);
                                    if (display < 5)
                                        display = 5;
                                    if (display > verdeelEind)
                                        display = (int)verdeelEind;
                                    Console.WriteLine("kb's = " + val);
                                    Console.WriteLine("tar procent = " + tarproc);
                                    Console.WriteLine("dprocent = " + dproc);
                                    Console.WriteLine("display = " + display + "%");
                                    ConnectionDisplay.SetlblStatusText(SshRes.GetString("FormattingSD") + " " + display + "%");
                                    // Application.DoEvents pumps the message queue so the label
                                    // repaints while this loop blocks the thread.
                                    Application.DoEvents();
                                }
                                catch (Exception)
                                { }
                                // An empty ps listing counts down one try; a running tar adds a
                                // further 1 s pause before the next poll.
                                if (cnt == 0)
                                    tries--;
                                else
                                    Thread.Sleep(1000);
                                Ssh.RunCommand("rm /temp/sdtar.log");
                                Ssh.RunCommand("rm /temp/sdtar1.log");
                                Thread.Sleep(500);
                                File.Delete(WorkFolderService.WorkFolderPath + "\\sdtar" + Central.Nr + ".log");
                                File.Delete(WorkFolderService.WorkFolderPath + "\\sdtar1" + Central.Nr + ".log");

                            }
                            catch (Exception err)
                            {
                                // Only an exception whose message is exactly "Channel is down."
                                // aborts with SD_FORMAT_CON_ERROR. Any other exception in a round
                                // is swallowed, leaves tries unchanged and the loop polls again.
                                if (err.Message == "Channel is down.")
                                {
                                    return SD_FORMAT_CON_ERROR;
                                }
                            }
                        }

                        if (tries > 0)
                        {
                            return SD_FORMAT_UNTAR_FAILED;
                        }
                    }
                    // Removes the local run marker. StartJava treats that local file reappearing
                    // as the sign that Java started, so a stale copy must not remain.
                    File.Delete(WorkFolderService.WorkFolderPath + "\\jprosoft" + Central.Nr + ".run");
                    Ssh.RunCommand("rm /data/data.bin");
                    // 87% is verdeelEind + 1, shown after the archive is removed from the unit.
                    ConnectionDisplay.SetlblStatusText(SshRes.GetString("FormattingSD") + " " + (verdeelEind + 1) + "%");
                    Thread.Sleep(1000);

                    // Feedback path: after 10 s it unmounts, mounts and starts Java, showing 98%,
                    // 99% and 100%. A failure at any of the three steps returns SD_FORMAT_NOK.
                    if (GiveFeedback)
                    {
                        bool passed = true;

                        Thread.Sleep(10000);
                        // With 150 tries, start 88 and 10 steps, UnmountSD computes proc = 150/10
                        // = 15. It shows 88% at round 0, 89% at round 15, and so on up to 97% at
                        // round 135.
                        if (UnmountSD(150, (int)verdeelEind + 2, 10, SdCardPartitions))
                        {
                            ConnectionDisplay.SetlblStatusText(SshRes.GetString("FormattingSD") + " 98%");
                            if (MountSD(SdCardPartitions))
                            {
                                ConnectionDisplay.SetlblStatusText(SshRes.GetString("FormattingSD") + " 99%");
                                if (StartJava())
                                {
                                    ConnectionDisplay.SetlblStatusText(SshRes.GetString("FormattingSD") + " 100%");
                                    return SD_FORMAT_OK;
                                }
                                else
                                    passed = false;
                            }
                            else
                                passed = false;
                        }
                        else
                            passed = false;
                        if (!passed)
                        {
                            return SD_FORMAT_NOK;
                        }
                    }
                    else
                    {
                        // Production path: the card stays unmounted, an echo to /dev/iocmd is
                        // sent, and 2 is returned instead of an SD_FORMAT_ code. A failed unmount
                        // returns SD_FORMAT_PRODUCTION_FAILED.
                        Thread.Sleep(10000);
                        ConnectionDisplay.SetlblStatusText(SshRes.GetString("FormattingSD") + " 98%");
                        if (!UnmountSD(150, (int)verdeelEind + 2, 10, SdCardPartitions))
                            return SD_FORMAT_PRODUCTION_FAILED;
                        Ssh.RunCommand("echo 3E1 > /dev/iocmd");
                        ConnectionDisplay.SetlblStatusText(SshRes.GetString("FormattingSD") + " 99%");
                        Thread.Sleep(1000);
                        return 2;
                    }
                }
                catch (Exception)
                {
                    return SD_FORMAT_ERROR;
                }
            }
            else
            {
                return SD_FORMAT_CON_ERROR;
            }
            return SD_FORMAT_NOK;
        }

        /// <summary>
        /// Read-and-clear flag: returns true once after mNeedToUpdateVersion is set and clears it,
        /// so later calls return false until it is set again.
        /// </summary>
        internal bool MustCheckVersionInfo()
        {
            if (mNeedToUpdateVersion)
            {
                mNeedToUpdateVersion = false;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Delegates to the metadata object, passing the version info stored for this central unit.
        /// </summary>
        public IList<FileVersionTypes> GetConflictingFileTypes(NbtMetaData data)
        {
            return data.GetFileVersionTypsWithOldFileData(_centralUnitVersionInfo);
        }

        /// <summary>
        /// Counts the lines of the unit's mount output that start with /dev/mmc/blk0/part. For
        /// example, part1 and part2 both mounted gives 2. GetFile hides download errors, so this
        /// relies on ReadAllLines finding a local file.
        /// </summary>
        int GetPartitionsOnSD()
        {
            //checken hoeveelpartities er opde SD staan
            Ssh.RunCommand("mount > /temp/mount.log");
            GetFile("/temp/mount.log", WorkFolderService.WorkFolderPath + "\\mount" + Central.Nr + ".log");
            String[] mounts = File.ReadAllLines(WorkFolderService.WorkFolderPath + "\\mount" + Central.Nr + ".log");
            int cnt = 0;
            for (int i = 0; i < mounts.Length; i++)
            {
                if (mounts[i].StartsWith("/dev/mmc/blk0/part"))
                    cnt++;
            }
            return cnt;
        }

        /// <summary>
        /// Default unmount: 5 polling rounds with no progress display (0 percent steps).
        /// </summary>
        bool UnmountSD(int partitions)
        {
            return UnmountSD(5, 0, 0, partitions);
        }

        /// <summary>
        /// With 2 partitions only /data/log is unmounted, otherwise /data. The method then polls
        /// for a running umount process, returns true on the first empty listing, and returns false
        /// after `tries` rounds.
        /// </summary>
        bool UnmountSD(int tries, int startpercent, int aantalprocent, int partitions)
        {
            //partities unmounten
            if (partitions == 2)
                Ssh.RunCommand("umount /data/log");
            else
                Ssh.RunCommand("umount /data");
            Thread.Sleep(2000);
            int proc = 0;
            // proc is the number of rounds per displayed percent, using integer division. When
            // aantalprocent is 0, or tries is smaller than it, proc stays 0 and no progress is
            // shown.
            if (aantalprocent > 0)
                proc = tries / aantalprocent;
            int umount = 0;
            StreamReader file = null;
            while (umount < tries)
            {
                if (proc > 0)
                {
                    if (umount % proc == 0)
                    {
                        if (ConnectionDisplay != null)
                            ConnectionDisplay.SetlblStatusText(SshRes.GetString("FormattingSD") + " " + (startpercent + umount / proc) + "%");
                    }
                }

                umount++;
                Ssh.RunCommand("ps|grep umount|grep -v grep>/temp/sdmount.log");
                Thread.Sleep(1000);
                try
                {
                    //er kan onmiddelijk een fout invloggen in de file en al aktief zijn, dan krijg je een access denied, probeer 5 seconden
                    int count = 0;

                    Scp.Download("/temp/sdmount.log", new FileInfo(WorkFolderService.WorkFolderPath + "\\sdumount" + Central.Nr + ".log"));
                    Thread.Sleep(1000);
                    // Waits at most 5 × 0.5 s for the downloaded file. If it is still missing,
                    // opening it below throws, that round is swallowed and the next round retries.
                    while (!File.Exists(WorkFolderService.WorkFolderPath + "\\sdumount" + Central.Nr + ".log") && count < 5)
                    {
                        Thread.Sleep(500);
                        count++;
                    }
                }
                catch (Exception)
                { }

                // The remote log is removed whether or not the download worked, so each round
                // starts from a fresh ps listing.
                Ssh.RunCommand("rm /temp/sdmount.log");
                try
                {
                    file = new StreamReader(WorkFolderService.WorkFolderPath + "\\sdumount" + Central.Nr + ".log");
                    int cnt = 0;
                    while (!file.EndOfStream)
                    {
                        try
                        {
                            string line = file.ReadLine();
                            cnt++;
                        }
                        catch (Exception)
                        { }
                    }
                    file.Close();
                    File.Delete(WorkFolderService.WorkFolderPath + "\\sdumount" + Central.Nr + ".log");
                    // An empty listing means no umount process is left, which counts as success.
                    if (cnt == 0)
                        return true;
                }
                catch (Exception)
                { }
            }
            return false;
        }

        /// <summary>
        /// Runs mountsd.sh up to 5 times. After each run it checks up to 150 times, with about 3 s
        /// of sleep per check, whether the given partition number appears in the mount output. A
        /// partition of 1 checks /dev/mmc/blk0/part1.
        /// </summary>
        bool MountSD(int partition)
        {
            //mounten
            int poging = 0;
            while (poging < 5)
            {
                Console.WriteLine("mounting SD card poging = " + poging);

                Ssh.RunCommand("/cyladex/system/mountsd.sh");

                int mount = 0;
                StreamReader file = null;
                while (mount < 150)
                {
                    Console.WriteLine("mounting SD card poging = " + poging + ", check succes try " + mount);
                    mount++;
                    Thread.Sleep(1000);
                    Ssh.RunCommand(String.Format("mount|grep /dev/mmc/blk0/part{0}>/temp/sdmount.log", partition));
                    Thread.Sleep(1000);
                    try
                    {

                        Scp.Download("/temp/sdmount.log", new FileInfo(WorkFolderService.WorkFolderPath + "\\sdmount" + Central.Nr + ".log"));
                        Thread.Sleep(1000);
                        int count = 0;
                        while (!File.Exists(WorkFolderService.WorkFolderPath + "\\sdmount" + Central.Nr + ".log") && count < 5)
                        {
                            Thread.Sleep(500);
                            count++;
                        }
                        Ssh.RunCommand("rm /temp/sdmount.log");

                        file = new StreamReader(WorkFolderService.WorkFolderPath + "\\sdmount" + Central.Nr + ".log");
                        int cnt = 0;
                        while (!file.EndOfStream)
                        {
                            try
                            {
                                string line = file.ReadLine();
                                cnt++;
                            }
                            catch (Exception)
                            { }
                        }
                        file.Close();
                        File.Delete(WorkFolderService.WorkFolderPath + "\\sdmount" + Central.Nr + ".log");
                        // Exactly one matching mount line counts as mounted. Zero lines, or more
                        // than one, keeps polling.
                        if (cnt == 1)
                            return true;
                    }
                    catch (Exception)
                    {
                        // On an exception only a console note is written; the round then continues
                        // with the next check.
                        if (!File.Exists(WorkFolderService.WorkFolderPath + "\\sdmount" + Central.Nr + ".log"))
                        {
                            Console.WriteLine("sdmount.log bestaat niet.");
                        }
                    }
                }
                poging++;
            }
            return false;
        }

        /// <summary>
        /// Clears both the local and the remote run marker, launches startjava.sh, then polls up to
        /// 30 times. Each poll waits 1.5 s, calls GetMicData(true) and checks for the local marker.
        /// Each miss adds 2 s, so false comes after about 105 s of sleeping.
        /// </summary>
        bool StartJava()
        {
            File.Delete(WorkFolderService.WorkFolderPath + "\\jprosoft" + Central.Nr + ".run");

            Ssh.RunCommand("rm /cyladex/jprosoft/jprosoft.run");
            Ssh.RunCommand("/cyladex/jprosoft/startjava.sh");
            
            for (int i = 0; i < 30; i++)
            {
                System.Threading.Thread.Sleep(1500);
                Application.DoEvents();
                GetMicData(true); //if it's already running (started up manually) we want to receive the data...
                if (!File.Exists(WorkFolderService.WorkFolderPath + "\\jprosoft" + Central.Nr + ".run"))
                {
                    System.Threading.Thread.Sleep(2000);
                }
                else
                {
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Always stores the display, log path and delete flag. The download itself is requested
        /// only when the worker thread is alive and the unit is connected or running: mDownloadAct
        /// is set to DA_GETLOG and the thread is interrupted.
        /// </summary>
        public void GetLogs(ConnectionDisplay cd, string logfile, bool delete)
        {
            ConnectionDisplay = cd;
            mLogFile = logfile;
            mDeleteLogs = delete;

            if (mThread != null && mThread.IsAlive && IsConnectedOrRunning())
            {
                mDownloadAct = DA_GETLOG;
                mThread.Interrupt();
            }
        }

        /// <summary>
        /// Download errors are swallowed, so callers must check the local file themselves.
        /// </summary>
        public void GetFile(string from, string to)
        {
            try
            {
                Scp.Download(from, new FileInfo(to));
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Unlike the FileInfo overload, exceptions from a directory upload reach the caller.
        /// </summary>
        public void PutFile(DirectoryInfo fromDir, string to)
        {
            Scp.Upload(fromDir, to);
        }

        public void PutFile(FileInfo fromfile, string to)
        {
            try
            {
                Scp.Upload(fromfile, to);
            }
            catch (Exception ex)
            {
                // Only a failure whose message contains "set times: Operation not permitted"
                // counts as success. Any other error is rethrown with throw, keeping its stack
                // trace.
                if(ex.Message.Contains("set times: Operation not permitted"))
                {
                    //This can be safely ignored
                    return;
                }
                throw;
            }
        }

        private bool TryPutFile(DirectoryInfo local, string remote)
        {
            bool retval = true;
            // Normalises the target to end in a slash so remote + item.Name forms a path; for
            // example "data" becomes "data/".
            if (!remote.EndsWith("/"))
                remote += "/";
            // Creates the remote directory first, so the uploads below have a target.
            CreateRemoteDir(remote);
            foreach (var item in local.GetFiles())
            {
                int tries = 0;
                // The retry bound is 10. Once a file reaches that
                // count of tries, the method returns false even if the last upload then matches.
                while (!CheckFileCheckSum(item.FullName, remote + item.Name) && tries <= 10)
                {
                    if (tries == 10)
                        retval = false;
                    PutFile(item, remote + item.Name);
                    tries++;
                }
            }
            return retval;
        }

        /// <summary>
        /// Uses a .md5 sidecar file on the unit to skip files whose stored hash matches the local
        /// file, so an unchanged file costs one cat instead of an upload. After each upload a new
        /// sidecar is written and checked. A failure on one file sets the result to false but the
        /// remaining files are still processed.
        /// </summary>
        private bool TryPutFile2(DirectoryInfo local, string remote)
        {
            if (!remote.EndsWith("/"))
                remote += "/";
            CreateRemoteDir(remote);
            bool retval = true;
            foreach (var item in local.GetFiles())
            {
                try
                {
                    var remoteFile = remote + item.Name;
                    var md5File = GetCheckSumFile(remoteFile);

                    var md5 = MD5.Create();
                    var hash = md5.ComputeHash(File.ReadAllBytes(item.FullName));
                    // Formats the hash as lowercase hex without dashes, the form md5sum prints, so
                    // the strings can be compared directly.
                    var localCheckSum = BitConverter.ToString(hash).Replace("-", "").ToLower();
                    if (md5File != null && md5File == localCheckSum)
                        continue;

                    PutFile(item, remote + item.Name);
                    if (!CreateAndCheckMd5(item.FullName, remoteFile))
                        retval = false;
                }
                catch(Exception)
                {
                    retval = false;
                }
            }
            return retval;
        }

        private bool CreateAndCheckMd5(string localFile, string remoteFile)
        {
            try
            {
                var remoteMd5File = remoteFile + ".md5";
                // tee writes the md5sum line (hash, spaces, path) into the sidecar and also
                // returns it as Result. StartsWith then compares only the leading hash.
                var result = Ssh.RunCommand("md5sum " + ShellQuote(remoteFile) + " | tee " + ShellQuote(remoteMd5File));
                var md5 = MD5.Create();
                var hash = md5.ComputeHash(File.ReadAllBytes(localFile));
                var md5FromFile = BitConverter.ToString(hash).Replace("-", "").ToLower();
                if (result.Result != null && result.Result.StartsWith(md5FromFile))
                    return true;
                return false;
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// Returns the first space-separated token of the sidecar, which is the hash written by
        /// CreateAndCheckMd5. Any stderr output, such as a missing sidecar, gives null, which
        /// forces an upload.
        /// </summary>
        private string GetCheckSumFile(string remote)
        {
            var result = Ssh.RunCommand("cat " + ShellQuote(remote + ".md5"));
            if (string.IsNullOrEmpty(result.Error))
                return result.Result.Split(' ').First();
            else return null;
        }

        /// <summary>
        /// Any exception, locally or over SSH, returns false. TryPutFile treats false as a mismatch
        /// and uploads again.
        /// </summary>
        private bool CheckFileCheckSum(string local, string remote)
        {
            try
            {
                var md5 = MD5.Create();
                var hash = md5.ComputeHash(File.ReadAllBytes(local));
                var md5FromFile = BitConverter.ToString(hash).Replace("-", "").ToLower();
                var result = Ssh.RunCommand("md5sum " + ShellQuote(remote));
                if (result.Result != null && result.Result.StartsWith(md5FromFile))
                    return true;
                return false;
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// Wraps the value in single quotes and turns each ' into '\'' (close the quote, escaped
        /// quote, reopen). For example it's becomes 'it'\''s'. Null becomes ''.
        /// </summary>
        private static string ShellQuote(string value)
        {
            return "'" + (value ?? "").Replace("'", "'\\''") + "'";
        }

        private void ShowMessageBox(string message, int centralNr)
        {
        }

        #region Connection status
        /// <summary>
        /// Maps ConnectionStatus to localized text. RUNNING and CONNECTED fill in the serial
        /// number, FAILED_TO_CONNECT picks the USB or IP message, and any other status gives an
        /// empty string.
        /// </summary>
        internal string getStatusText()
        {
            switch (ConnectionStatus)
            {
                case ConnectionStatus.NOT_CONNECTED:
                    return Parent.FrmMain.RsmText.GetString("Not_Connected");
                case ConnectionStatus.CONNECTING:
                    return Parent.FrmMain.RsmText.GetString("Connecting");
                case ConnectionStatus.RUNNING:
                    return String.Format(Parent.FrmMain.RsmText.GetString("Running"), Central.SerialNumber);
                case ConnectionStatus.CONNECTED:
                    return String.Format(Parent.FrmMain.RsmText.GetString("Connected"), Central.SerialNumber);
                case ConnectionStatus.SEARCHING:
                    return Parent.FrmMain.RsmText.GetString("Searching");
                case ConnectionStatus.FAILED_TO_CONNECT:
                    if (USBconnection)
                        return Parent.FrmMain.RsmSsh.GetString("ConnectUSBfailed");
                    else
                        return String.Format(Parent.FrmMain.RsmSsh.GetString("ConnectIPfailed"), Central.IpAdres);
                default:
                    return "";
            }
        }
        #endregion
        /// <summary>
        /// Two stages. A WMI query first finds an adapter whose manufacturer starts with the vendor
        /// name or whose description contains Ethernet/RNDIS; an exception on one adapter, for
        /// example a null Description, just skips it. Only then is NetworkInterface searched, which
        /// also stores the adapter's DHCP server in mUSB_DHCP_ADR.
        /// </summary>
        internal Boolean CheckUSB()
        {
            var usb = false;


            ObjectQuery q = new ObjectQuery("select Manufacturer,Description,NetworkAddresses from Win32_NetworkAdapter");
            ManagementObjectSearcher sear = new ManagementObjectSearcher(q);
            ManagementObjectCollection col = sear.Get();
            foreach (ManagementObject prop in col)
            {
                try
                {
                    var itm = prop["Manufacturer"];
                    if (itm == null)
                        continue;
                    Console.WriteLine("Description : " + itm.ToString());
                    if(itm.ToString().ToLower().StartsWith("cyladex"))
                    {
                        usb = true;
                        break;
                    }
                    // The manufacturer test lowercases first. The Description test and the Cyladex
                    // lookup below are case-sensitive.
                    if (prop["Description"].ToString().Contains("Ethernet/RNDIS"))
                    {
                        usb = true;
                        break;
                    }
                }
                catch (Exception)
                { }
            }
            if (usb)
            {
                IPGlobalProperties computerProp = IPGlobalProperties.GetIPGlobalProperties();
                try
                {
                    usb = false;
                    // The WMI match is checked again through NetworkInterface. A Cyladex adapter
                    // is preferred over a generic RNDIS one because it is tried first.
                    foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                    {
                        if (adapter.Description.IndexOf("Cyladex") >= 0)
                        {
                            usb = true;
                            // Taking DhcpServerAddresses[0] throws when the list is empty. The
                            // catch below turns that into false. The broadcast address is also
                            // treated as not connected.
                            mUSB_DHCP_ADR = adapter.GetIPProperties().DhcpServerAddresses[0].ToString();
                            if (mUSB_DHCP_ADR.Equals("255.255.255.255"))
                                return false; // cyladex usb adapter not connected
                            break;
                        }
                    }
                    if (!usb)
                        foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                        {
                            if (adapter.Description.IndexOf("Ethernet/RNDIS") >= 0)
                            {
                                usb = true;
                                mUSB_DHCP_ADR = adapter.GetIPProperties().DhcpServerAddresses[0].ToString();
                                if (mUSB_DHCP_ADR.Equals("255.255.255.255"))
                                    return false; // cyladex usb adapter not connected
                                break;
                            }
                        }
                    return usb;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// The writer's log stream is published before writing so subscribers receive its entries.
        /// Dispose runs in finally, even when WriteToMicros throws.
        /// </summary>
        private bool WriteFiles()
        {
            IniWriter iw = new IniWriter(WorkFolderService.WorkFolderPath);
            _broadCastLogStream.OnNext(iw.LogStream);
            try
            {
                return iw.WriteToMicros(WorkspaceContext.Current.DoipTableManager.DoipTable, Central.Nr);
            }
            finally
            {
                iw.Dispose();
            }
        }

        /// <summary>
        /// Does nothing while mNeedToStop is set. Otherwise it drops the port and session
        /// references, clears the four upgrade flags, interrupts the worker thread and reports
        /// NOT_CONNECTED.
        /// </summary>
        void Close()
        {
            if (mNeedToStop)
                return;
            TdsPort = null;
            Scp = null;
            Ssh = null;
            mProsoft = false;
            mSystem = false;
            mHttp = false;
            mModules = false;
            if (mThread != null)
                mThread.Interrupt();
            this.ConnectionStatus = ConnectionStatus.NOT_CONNECTED;
        }

        /// <summary>
        /// Strips trailing zero bytes from Complete and copies what remains into Zend, setting both
        /// lengths. For example, [5,0,7,0,0] gives CompleteLen 3 and Zend 5,0,7 with ZendLen 3. An
        /// all-zero table gives 0. Zend must already hold at least CompleteLen entries.
        /// </summary>
        void Comprimeer(ref ClsTable<byte> Table)
        {
            Table.CompleteLen = Table.Complete.Count;
            int max = Table.CompleteLen;
            int n = Table.CompleteLen;
            while (n > 0)
            {
                if (Table.Complete[n - 1] == 0)
                    max = n - 1;
                else
                    break;
                n = n - 1;
            }
            Table.CompleteLen = max;
            max = 0;
            for (n = 0; n < Table.CompleteLen; n++)
            {
                Table.Zend[max] = Table.Complete[n];
                max = max + 1;
            }
            Table.ZendLen = max;
        }

        /// <summary>
        /// Sends the new IP setup only when subnet is true or a session is already up. When subnet
        /// is false and there is no connection, nothing is sent, yet the address is still stored
        /// and true returned.
        /// </summary>
        public bool WriteIpConfig(string newip, bool subnet)
        {
            try
            {
                if (subnet || IsConnectedOrRunning())
                {
                    if (!IsConnectedOrRunning())
                    {
                        // Resume(true) starts a connection and the loop waits up to about 31 s for
                        // it. If it still isn't up, the session check below returns false.
                        Resume(true);
                        Thread.Sleep(1000);
                        int count = 0;
                        while (!IsConnectedOrRunning() && count < 30)
                        {
                            Thread.Sleep(1000);
                            count++;
                        }
                    }
                    if (Scp.IsConnected && Ssh.IsConnected)
                    {
                        Ssh.RunCommand("sudo chmod -R 777 /cyladex/system/");
                        // Both config files are taken from fixed names in the work folder and must
                        // already have been written there. The DNS file is sent only when newip is
                        // not empty.
                        PutFile(new FileInfo(WorkFolderService.WorkFolderPath + "\\newipsetup.cf"), "/cyladex/system/ipsetup.cf");
                        if (newip != "")
                        {
                            PutFile(new FileInfo(WorkFolderService.WorkFolderPath + "\\newdnssetup.conf"), "/cyladex/system/resolv.conf");
                        }
                        try
                        {
                            // Runs ipsetup.sh in the background with a 4 s timeout, because the
                            // network restart can drop the session before the command returns.
                            var cmd = Ssh.CreateCommand("/cyladex/system/ipsetup.sh &");
                            cmd.CommandTimeout = TimeSpan.FromSeconds(4);
                            cmd.Execute();
                        }
                        catch (Renci.SshNet.Common.SshOperationTimeoutException)
                        {
                            //Ignore operation timeout cause's it happens that it ran but it gives a timeour error cause restarting of network
                        }

                        // Except over USB, the buffered connections are cleared and the connection
                        // is stopped, because the unit's address is changing.
                        if (!Central.IsUSBCom)
                        {
                            WorkspaceContext.Current.ClearBufferedConnections();
                            Stop(true);
                        }
                    }
                    else
                    {
                        //if we come here then there is no connection
                        return false;
                    }
                }

            }
            catch (Exception)
            {
                return false;
            }
            // The address is stored and true is returned when no error occurred above.
            Central.IpAdres = newip;
            return true;
        }

        /// <summary>
        /// Despite the name, keeps the smallest number among the names and pads a single digit with
        /// a leading 0. For example, ["12","03","7"] gives "03". A non-numeric name stops the scan
        /// and keeps the minimum found so far. An empty array gives "-1".
        /// </summary>
        string getEldest(string[] files)
        {
            int max = -1;
            string s ;
            try
            {
                for (int i = 0; i < files.Length; i++)
                {
                    var j = Int32.Parse(files[i]);
                    if (j < max || max == -1)
                        max = j;
                }
            }
            catch (Exception)
            {
            }
            s = max.ToString() ?? "";
            if (s.Length == 1)
                s = "0" + s;
            return s;
        }

        int getFreeSpaceOnSD()
        {
            Ssh.RunCommand("/cyladex/jprosoft/checklogsize.sh");
            try
            {
                // The try absorbs the ThreadInterruptedException that Thread.Sleep throws when
                // this thread is interrupted.
                Thread.Sleep(1000);
            }
            catch (Exception)
            { }

            GetFile("/temp/sdusage.log", WorkFolderService.WorkFolderPath + "\\sdusage" + Central.Nr + ".log");
            Ssh.RunCommand("rm /temp/sdusage.log");
            String[] logsize = File.ReadAllLines(WorkFolderService.WorkFolderPath + "\\sdusage" + Central.Nr + ".log");
            int freesize;

            if (logsize.Length == 1)
                freesize = int.Parse(logsize[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[3]);
            else
                freesize = int.Parse(logsize[1].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[3]);
            File.Delete(WorkFolderService.WorkFolderPath + "\\sdusage" + Central.Nr + ".log");
            return freesize;
        }

        /// <summary>
        /// Acts only when the transfer completed. It clears mErrorCode and, while logs are being
        /// fetched, turns month and day into a percentage. For example, 4 months, month 2, 30 days,
        /// day 15: 25 + 12.5 = 37.5, then × 0.95 + 0.8 = 36.425, rounded to 36.4%. The label is
        /// written only when that value changes.
        /// </summary>
        private void mScp_OnTransferEnd(string src, string dst, int transferredBytes, int totalBytes, string message)
        {
            if (transferredBytes == totalBytes)
            {
                mErrorCode = 0;
                if (mGettingLogs)
                {
                    if (mLogSize != 0)
                    {
                        double maandsize = 100 / (double)mTotalMaanden;
                        double start = 0 + (mCurrentMaand - 1) * maandsize;
                        double end = (maandsize / mDayCount) * mCurrentDay;
                        double doneproc = (start + end) * 0.95 + 0.8;
                        doneproc = Math.Round(doneproc, 1);
                        if (doneproc != mProcent)
                        {
                            mProcent = doneproc;
                            ConnectionDisplay.SetlblStatusText(SshRes.GetString("DownloadingLogs") + " " + mProcent.ToString("0.0") + "%");
                        }
                    }
                    else
                        Console.WriteLine("on transfer en, mLogSize = 0");
                }
            }
        }

        private void MScp_Uploading(object sender, ScpUploadEventArgs e)
        {
            if (mFormattingSD)
            {
                // Integer arithmetic on the byte counts gives 3% at the start, 9% at half and 15%
                // when the upload is done, ahead of the untar range.
                int pr = (int)(12 * e.Uploaded / e.Size + 3);
                if (pr > 92)
                    pr = 92;
                ConnectionDisplay.SetlblStatusText(SshRes.GetString("FormattingSD") + " " + pr + "%");
            }
        }
        /// <summary>
        /// Takes type, subtype and bus from bytes 0 to 2 and the code from byte 6. It stores the
        /// code as the version of the matching servus, keyed by the BusAdres hash. An array shorter
        /// than 7 bytes throws and is ignored.
        /// </summary>
        private void mPort_IntReport(byte[] data)
        {
            try
            {
                int type = data[0];
                int subtype = data[1];
                int bus = data[2];
                if (bus < 0)
                    bus += 256;
                int code = data[6];
                if (WorkspaceContext.Current.DoipTableManager.DoipTable.servussen.ContainsKey(new BusAdres(type, subtype, bus).GetHashCode()))
                {
                    WorkspaceContext.Current.DoipTableManager.DoipTable.servussen[new BusAdres(type, subtype, bus).GetHashCode()].version = code;
                }
            }
            catch (Exception)
            {
            }
        }

        public bool CheckRestart(int upgrade)
        {
            return false;
        }

        /// <summary>
        /// Packs "a.b.c" as 10000a + 1000b + c and compares it with 30060. For example, "3.0.53"
        /// gives 30053 and true, while "3.0.60" gives false. A parse error or fewer than three
        /// parts returns false.
        /// </summary>
        public bool CheckRamUpgrade()
        {
            try
            {
                Boolean upgrade = false;
                //java prosoft versie
                string[] JPver = JProsoft_ver.Split('.');
                //convert java prosoft versie
                int castprosoft = 10000 * int.Parse(JPver[0]) + 1000 * int.Parse(JPver[1]) + int.Parse(JPver[2]);
                //converter minimum java vorige versie
                int castminimum = 10000 * 3 + 1000 * 0 + 6 * 10;
                if (castprosoft < castminimum)
                    upgrade = true;
                return upgrade;

            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// upgrade picks the CheckVersion flag: 0 for a newer package, 1 for an older one. Any
        /// other index throws and returns false.
        /// </summary>
        public bool CheckHttpUpgrade(int upgrade)
        {
            try
            {
                var bRet = CheckVersion(JHttp_ver, Parent.CHttp_ver, Parent.mHttpFile);
                return bRet[upgrade];
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// "-" counts as needing a major upgrade. Otherwise the first two parts of the unit version
        /// are compared with the program's ProductVersion, and true is returned as soon as either
        /// part is lower on the unit; a higher part does not stop the scan. Parse errors are not
        /// caught here.
        /// </summary>
        public bool MajorUpgrade()
        {
            //verkijk de versies
            if (JProsoft_ver.Equals("-"))
                return true;
            string[] mjver = JProsoft_ver.Split('.');
            string[] fmver = System.Windows.Forms.Application.ProductVersion.Split('.');
            for (int i = 0; i < 2; i++)
            {
                if (Convert.ToInt32(mjver[i]) != (Convert.ToInt32(fmver[i])))
                {
                    if (Convert.ToInt32(mjver[i]) < (Convert.ToInt32(fmver[i])))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each package's flag (mProsoft, mModules, mSystem, mHttp) is set when that package needs
        /// either an upgrade or a downgrade. The returned pair ORs the upgrade and the downgrade
        /// flags across all four packages.
        /// </summary>
        public bool[] CheckVersions()
        {
            //jprosoft
            bool[] prosoft = CheckVersion(JProsoft_ver, Parent.CProsoft_ver, Parent.mProsoftFile);
            mProsoft = prosoft[0] | prosoft[1];
            //modules
            bool[] modules = CheckVersion(JModules_ver, Parent.CModules_ver, Parent.mModulesFile);
            mModules = modules[0] | modules[1];

            //system
            bool[] system = CheckVersion(JSystem_ver, Parent.CSystem_ver, Parent.mSystemFile);
            mSystem = system[0] | system[1];
            //http
            bool[] http = CheckVersion(JHttp_ver, Parent.CHttp_ver, Parent.mHttpFile);
            mHttp = http[0] | http[1];
            bool[] bRet = new bool[2];
            bRet[0] = prosoft[0] | modules[0] | system[0] | http[0];
            bRet[1] = prosoft[1] | modules[1] | system[1] | http[1];
            return bRet;
        }

        /// <summary>
        /// Compares the version read from the unit's .ver file with the version of the package in
        /// bin\TDS10012. [0] is set when the package is newer (upgrade), [1] when it is older
        /// (downgrade). Without a package nothing is proposed; an unreadable unit version ("-")
        /// counts as an upgrade.
        /// </summary>
        private bool[] CheckVersion(string centralVersion, string fileVersion, FileInfo file)
        {
            var result = new bool[2];
            if (file == null || string.IsNullOrEmpty(fileVersion))
                return result;
            if (string.IsNullOrEmpty(centralVersion) || centralVersion.Trim() == "-")
            {
                result[0] = true;
                return result;
            }

            string[] central = centralVersion.Trim().Split('.');
            string[] package = fileVersion.Trim().Split('.');
            // Parts are compared numerically, and a missing part counts as 0. For example, "3.1"
            // against package "3.1.2" is an upgrade, "3.10" against "3.9" is a downgrade, and
            // equal versions set neither flag.
            for (int i = 0; i < Math.Max(central.Length, package.Length); i++)
            {
                int c = i < central.Length ? ParseVersionPart(central[i]) : 0;
                int p = i < package.Length ? ParseVersionPart(package[i]) : 0;
                if (p > c)
                {
                    result[0] = true;
                    break;
                }
                if (p < c)
                {
                    result[1] = true;
                    break;
                }
            }
            return result;
        }

        private static int ParseVersionPart(string part)
        {
            // Only the leading digits count, so "53b" reads as 53.
            var digits = new string(part.TakeWhile(char.IsDigit).ToArray());
            return digits.Length == 0 ? 0 : int.Parse(digits);
        }

        /// <summary>
        /// True when the unit's software differs from the packages this program carries.
        /// </summary>
        public bool GetUpDownGrade()
        {
            return mUpdownGrade[0] || mUpdownGrade[1];
        }

        /// <summary>
        /// Restarts the unit. 1 when the command went out (the session dropping while the unit
        /// goes down counts as sent), 2 when there is no session to send it on.
        /// </summary>
        public int ForceReboot()
        {
            SshClient ssh = Ssh;
            try
            {
                // Without a live Ssh session, a client is requested from the current connection
                // service and connected. The reboot is sent on whichever client ends up connected.
                if ((ssh == null || !ssh.IsConnected) && _currentCentralUnitConnection != null)
                {
                    ssh = _currentCentralUnitConnection.GetSshClient(new be.cyladex.communication.CentralConnectionStatusInfo());
                    if (!ssh.IsConnected)
                        ssh.Connect();
                }
                if (ssh == null || !ssh.IsConnected)
                    return ComErrorReport.T_FAILED;

                // The 20 s timeout bounds the wait. A timeout or a dropped connection while the
                // unit goes down is caught below and still logged as sent.
                var cmd = ssh.CreateCommand("sudo reboot");
                cmd.CommandTimeout = new TimeSpan(0, 0, 20);
                cmd.Execute();
            }
            catch (SshConnectionException)
            {
            }
            catch (SshOperationTimeoutException)
            {
            }
            catch (Exception exc)
            {
                _relayLogStream.OnNext(new be.cyladex.nbtbase.classes.LogEntry(be.cyladex.nbtbase.classes.Origin.Prosoft, "Reboot", GetType().Name, string.Format("Failed to reboot central unit {0}. {1}", Central.Nr, exc.Message), exc.StackTrace, System.Diagnostics.EventLogEntryType.Error));
                return ComErrorReport.T_FAILED;
            }
            _relayLogStream.OnNext(new be.cyladex.nbtbase.classes.LogEntry(be.cyladex.nbtbase.classes.Origin.Prosoft, "Reboot", GetType().Name, string.Format("Sent reboot to central unit {0}", Central.Nr), System.Diagnostics.EventLogEntryType.Information));
            return ComErrorReport.T_SUCCES;
        }

        /// <summary>
        /// Throws InvalidOperationException naming the central number when no connection service is
        /// set. The four methods below read it before calling, so they throw directly rather than
        /// returning a faulted task.
        /// </summary>
        private be.cyladex.communication.Interfaces.ICentralConnectionService<be.cyladex.communication.Interfaces.ICentralConnectionInfo> CurrentCentralUnitConnection
        {
            get
            {
                if (_currentCentralUnitConnection == null)
                    throw new InvalidOperationException(string.Format("Central unit {0} is not connected", Central.Nr));
                return _currentCentralUnitConnection;
            }
        }

        public Task<bool> IsG3Central()
        {
            return CurrentCentralUnitConnection.IsG3Central();
        }

        public Task<DateTime> GetCentralUnitOsVersionDateAsync()
        {
            return CurrentCentralUnitConnection.GetCentralUnitOsVersionDateAsync();
        }

        public Task<int> GetConnectionCheckingResultAsync(IProgress<string> progressReporter)
        {
            return CurrentCentralUnitConnection.GetConnectionCheckingResultAsync(progressReporter);
        }

        public Task StartFactoryReset(string ipAddress)
        {
            return CurrentCentralUnitConnection.StartFactoryReset(ipAddress);
        }
    }
}
