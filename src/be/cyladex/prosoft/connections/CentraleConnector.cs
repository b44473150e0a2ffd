/*
 * Keeps one CentraleConnection for each central unit in the current workspace's DoipTable, keyed
 * by the central's number, and passes their state on to FormMain. Reset and
 * CheckConnectionForCentralUnit create, resume or stop connections. They also attach Rx streams to
 * each connection's PropertyChanged events, which are sampled or filtered and then marshalled to
 * the form's UI synchronisation context to refresh toolstrips, diagnostics status and the
 * cloud-enabled flag. Reset's streams can also move every connection to relay sockets. Password
 * actions go out to the connections, which are tracked until each has answered, and then
 * PwdUpdateCompleteEvent is raised once with the action type and a result code. The constructor
 * reads version strings from the jar files under the application's bin folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using be.cyladex.prosoft.forms;
using be.cyladex.prosoft.Classes;
using System.IO;
using be.cyladex.nbtfile.doip;
using System.Collections;
using System.Reactive.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive;
using System.ComponentModel;
using be.cyladex.communication;
using System.Web.UI;
using be.cyladex.prosoft.Classes.cloud;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Security;
using C = be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.classes;
using be.cyladex.communication.socket;


namespace be.cyladex.prosoft.connections
{
    /// <summary>
    /// Owns the connection set, the password-action bookkeeping and the UI-refresh subscriptions
    /// for all central units; FrmMain must be set, because most callbacks forward to it.
    /// </summary>
    public class CentraleConnector
    {
        internal const int PWD_CLEAR = 1;   // Custom password clear action
        internal const int PWD_SET = 2;     // Custom password set action
        internal const int PWD_CHANGE = 3;  // Custom password change action
        /// <summary>
        /// Action code set by RootPwd(false) and reported as the first argument of
        /// PwdUpdateCompleteEvent.
        /// </summary>
        internal const int PWD_EnableReset = 4;
        /// <summary>
        /// Action code set by RootPwd(true) and reported as the first argument of
        /// PwdUpdateCompleteEvent.
        /// </summary>
        internal const int PWD_DisableReset = 5;
        internal FormMain FrmMain;

        /// <summary>
        /// Connections keyed by CentralUnit.Nr. The SortedList keeps keys ordered, so
        /// GetConnectionForIndex and GetTdsPortList follow ascending central number. Add throws on
        /// a duplicate number.
        /// </summary>
        private SortedList<int, CentraleConnection> mConnections;
        /// <summary>
        /// Connections that accepted the current password action and have not yet reported back;
        /// when it becomes empty, the combined result is processed.
        /// </summary>
        private List<CentraleConnection> mActionConnections = new List<CentraleConnection>();
        /// <summary>
        /// Result code per connection for the current password action, filled by
        /// cc_PwdUpdateCompleteEvent and read by ProcessActionResult.
        /// </summary>
        private SortedList<CentraleConnection, object> mActionResults = new SortedList<CentraleConnection, object>();
        /// <summary>
        /// One of the PWD_ codes, set before each password action so that PassWordUpdateComplete
        /// can report which action finished.
        /// </summary>
        private int mActionType;
        /// <summary>
        /// Latches to true once any non-relay connection gets past NOT_CONNECTED and SEARCHING.
        /// After that, DoSwitchToRelay no longer falls back to relay automatically. Only a full
        /// Reset clears it.
        /// </summary>
        private bool hasConnectedLocally = false;

        /// <summary>
        /// Raised with (action type, result). The result is 1 when no connection took part in the
        /// action, and 0 or a connection's code otherwise.
        /// </summary>
        public event CentraleActionDelegate PwdUpdateCompleteEvent;

        /// <summary>
        /// Holds every status-stream subscription. A disposed CompositeDisposable disposes anything
        /// added later straight away, so each rebuild replaces it with a new instance.
        /// </summary>
        private CompositeDisposable _composedStatusChangeStreamSubscriptions =
            new CompositeDisposable();

        /// <summary>
        /// Set when any of the four jar files was not found, including when the bin directory does
        /// not exist.
        /// </summary>
        public bool UpgradeFilesNotOk = false;
        /// <summary>
        /// Version text parsed from the matching jar file's name in the constructor; stays empty if
        /// that file is missing.
        /// </summary>
        public string CProsoft_ver = "";
        public string CModules_ver = "";
        public string CSystem_ver = "";
        public string CHttp_ver = "";
        /// <summary>
        /// Jar files found in the bin folder; stay null when not found.
        /// </summary>
        public FileInfo mProsoftFile = null;
        public FileInfo mModulesFile = null;
        public FileInfo mSystemFile = null;
        public FileInfo mHttpFile = null;

        public CentraleConnector(FormMain frm)
        {
            // Initial capacity of 10 only sizes the list; more centrals can still be added.
            mConnections = new SortedList<int, CentraleConnection>(10);
            FrmMain = frm;

            //In the run folder, it looks for the jprosoft-version.jar, modules-version.jar, system-version.jar and http-version.jar files
            DirectoryInfo MyDir = new DirectoryInfo(Application.StartupPath + "\\bin\\TDS10012");
            // Each loop keeps the last file whose name contains its keyword and counts every
            // match. The total must be exactly four, one per keyword, or
            // BinDirectoryCorruptException is thrown out of the constructor. For example, two file
            // names containing "http" would make five and throw.
            try
            {
                int found = 0;
                for (int i = 0; i < MyDir.GetFiles().Length; i++)
                {
                    if (MyDir.GetFiles()[i].Name.Contains("jprosoft"))
                    {
                        mProsoftFile = MyDir.GetFiles()[i];
                        found++;
                    }
                }
                for (int i = 0; i < MyDir.GetFiles().Length; i++)
                {
                    if (MyDir.GetFiles()[i].Name.Contains("modules"))
                    {
                        mModulesFile = MyDir.GetFiles()[i];
                        found++;
                    }
                }
                for (int i = 0; i < MyDir.GetFiles().Length; i++)
                {
                    if (MyDir.GetFiles()[i].Name.Contains("system"))
                    {
                        mSystemFile = MyDir.GetFiles()[i];
                        found++;
                    }
                }
                for (int i = 0; i < MyDir.GetFiles().Length; i++)
                {
                    if (MyDir.GetFiles()[i].Name.Contains("http"))
                    {
                        mHttpFile = MyDir.GetFiles()[i];
                        found++;
                    }
                }
                // Only DirectoryNotFoundException is caught below, so a missing folder leaves all
                // four files null and sets UpgradeFilesNotOk, while a wrong file count still
                // throws.
                if(found!= 4)
                    throw new BinDirectoryCorruptException();
            }
            catch (DirectoryNotFoundException di)
            { 
            }

            //Gets the element after the "-"
            if(mProsoftFile != null)
            {
                // Takes everything after the first '-' and drops the last four characters.
                // Example: "modules-1.2.3.jar" gives "1.2.3.jar" and then "1.2.3". With no '-',
                // IndexOf gives -1, so the whole name is kept except its last four characters.
                CProsoft_ver = mProsoftFile.Name.Substring(mProsoftFile.Name.IndexOf('-') + 1);
                //Removes the .jar
                CProsoft_ver = CProsoft_ver.Remove(CProsoft_ver.Length - 4);
            }
            else
                UpgradeFilesNotOk = true;

            //Gets the element after the "-"
            if (mModulesFile != null)
            {
                CModules_ver = mModulesFile.Name.Substring(mModulesFile.Name.IndexOf('-') + 1);
                //Removes the .jar
                CModules_ver = CModules_ver.Remove(CModules_ver.Length - 4);
            }
            else
                UpgradeFilesNotOk = true;

            //Gets the element after the "-"
            if (mSystemFile != null)
            {
                CSystem_ver = mSystemFile.Name.Substring(mSystemFile.Name.IndexOf('-') + 1);
                //Removes the .jar
                CSystem_ver = CSystem_ver.Remove(CSystem_ver.Length - 4);
            }
            else
                UpgradeFilesNotOk = true;

            //Gets the element after the "-"
            if (mHttpFile != null)
            {
                CHttp_ver = mHttpFile.Name.Substring(mHttpFile.Name.IndexOf('-') + 1);
                //Removes the .jar
                CHttp_ver = CHttp_ver.Remove(CHttp_ver.Length - 4);
            }
            else
                UpgradeFilesNotOk = true;
        }

        /// <summary>
        /// On a change of WorkspaceContext, the old subscriptions are dropped before a full Reset
        /// rebuilds the connections for the new workspace, and then the toolstrip is rebuilt.
        /// </summary>
        private void DoipEventBroadCast_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "WorkspaceContext")
            {
                _composedStatusChangeStreamSubscriptions.Dispose();
                Reset(true);
                FrmMain.BuildToolStrip();
            }
        }

        /// <summary>
        /// fullReset stops and discards every connection and rebuilds the set from the DoipTable.
        /// Otherwise it reconciles: existing centrals are resumed, new ones are created and ones
        /// missing from the table are stopped and removed. In both cases, all status streams are
        /// then re-created for the resulting set.
        /// </summary>
        public void Reset(bool fullReset)
        {
            Console.WriteLine("centrale connector Reset, fullReset = " + fullReset);
            if (fullReset)
            {
                // Clearing the latch lets DoSwitchToRelay fall back to relay again for the new
                // connection set.
                hasConnectedLocally = false;
                foreach (CentraleConnection cc in mConnections.Values)
                {
                    cc.Stop(true);
                }
                mConnections.Clear();

                // When there is no workspace or no DoipTable, the connector is left empty with no
                // subscriptions.
                if (WorkspaceContext.Current?.DoipTableManager.DoipTable != null)
                 {
                    foreach (CentralUnit c in WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Values)
                    {
                        // When the project is opened as a template, the constructor gets an extra
                        // false argument; otherwise it is called the same way as in the partial
                        // path.
                        var cc = ((WorkspaceContext)WorkspaceContext.Current).OpeningProjectAsTemplate ? new CentraleConnection(c, this, WorkspaceContext.Current.CredentialManager.GetCentralCredentials(),
                                                                                                                    ((ProsoftWorkspaceContext)WorkspaceContext.Current).WorkFolderService, false) :
                            new CentraleConnection(c, this, WorkspaceContext.Current.CredentialManager.GetCentralCredentials(),
                                                    ((ProsoftWorkspaceContext)WorkspaceContext.Current).WorkFolderService);
                        // The log stream is registered before the connection is stored, so its log
                        // output reaches the workspace log.
                        WorkspaceContext.Current.AddLogStream(cc.LogStream);
                        mConnections.Add(c.Nr, cc);
                    }
                }
            }
            else
            {
                // The partial path reads WorkspaceContext.Current and its DoipTable without a null
                // check, so it expects a loaded workspace.
                foreach (CentralUnit c in WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Values)
                {
                    if (mConnections.ContainsKey(c.Nr))
                    {
                        // update existing cc
                        mConnections[c.Nr].Resume(true);
                    }
                    else
                    {
                        // create new cc
                        var cc = new CentraleConnection(c, this, WorkspaceContext.Current.CredentialManager.GetCentralCredentials(),
                                                        ((ProsoftWorkspaceContext)WorkspaceContext.Current).WorkFolderService);
                        WorkspaceContext.Current.AddLogStream(cc.LogStream);
                        mConnections.Add(c.Nr, cc);
                    }
                }
                // Removing from a SortedList shifts later entries down one position, so i is
                // stepped back to look at the entry that moved into slot i.
                for (int i = 0; i < mConnections.Count; i++)
                {
                    // remove deleted cc's
                    if (!WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.ContainsKey(mConnections.Keys[i]))
                    {
                        mConnections.Values[i].Stop(true);
                        mConnections.Remove(mConnections.Keys[i]);
                        i--;
                    }
                }
            }
            // Old streams are disposed and a fresh composite is made, because adding to the
            // disposed one would dispose the new subscriptions at once.
            _composedStatusChangeStreamSubscriptions.Dispose();
            _composedStatusChangeStreamSubscriptions.Clear();
            _composedStatusChangeStreamSubscriptions = new CompositeDisposable();

            foreach (var centraleConnection in mConnections)
            {
                // Toolstrip refresh: Sample(1000 ms) forwards at most the latest changed
                // connection per second per connection. Skipped when the workspace is gone, and
                // delivered on the UI context so that FrmMain controls are touched on their own
                // thread.
                var refreshToolStripsStream = Observable.FromEventPattern<PropertyChangedEventArgs>(centraleConnection.Value, "PropertyChanged")
                                                                .Where(x => x.EventArgs.PropertyName == "ConnectionStatus" ||
                                                                            x.EventArgs.PropertyName == "CloudConnectionStatus" ||
                                                                            x.EventArgs.PropertyName == "TunnelStatusTracker")
                                                                .Select(x => x.Sender)
                                                                .OfType<CentraleConnection>()
                                                                .Sample(TimeSpan.FromMilliseconds(1000))     // throttle
                                                                .Where(x => WorkspaceContext.Current != null)
                                                                .SubscribeOn(Scheduler.Default)
                                                                .ObserveOn(FrmMain.UISynchronisationContext)
                                                                .Subscribe(UpdateRefreshToolStrip);
                
                // Diagnostics only follow the centrale shown in FrmMain. ConnectionStatus is
                // captured when the event arrives, so the sampled value is the status at event
                // time, not at delivery.
                var refreshDiagnosticsStatuses = Observable.FromEventPattern<PropertyChangedEventArgs>(centraleConnection.Value, "PropertyChanged")
                                                                   .Where(x => x.EventArgs.PropertyName == "ConnectionStatus" ||
                                                                               x.EventArgs.PropertyName == "TdsConnectionCount")
                                                                   .Select(x => x.Sender)
                                                                   .OfType<CentraleConnection>()
                                                                   .Where(x => FrmMain.ActiveCentrale == x.Central)
                                                                   .Select(x => new { Connection = x, x.ConnectionStatus })
                                                                   .Sample(TimeSpan.FromSeconds(1))
                                                                   .ObserveOn(FrmMain.UISynchronisationContext)
                                                                   .Subscribe(x => UpdateDiagnosticsStatusForConnection(x.Connection, x.ConnectionStatus));
                                                        

                // Cloud-enabled is recomputed across all connections whenever any one's status
                // changes, so the flag is true only while none is NOT_CONNECTED, SEARCHING or
                // CONNECTING.
                var refreshCloudEnabled = Observable.FromEventPattern<PropertyChangedEventArgs>(centraleConnection.Value, "PropertyChanged")
                                                            .Where(x => x.EventArgs.PropertyName == "ConnectionStatus")
                                                            .Select(x => WorkspaceContext.Current != null && AllConnected())
                                                            .Sample(TimeSpan.FromMilliseconds(1000))     // throttle
                                                            .SubscribeOn(Scheduler.Default)
                                                            .ObserveOn(FrmMain.UISynchronisationContext)
                                                            .Subscribe(UpdateCloudEnabled);

                // Not sampled, so every status or attempt-count change reaches DoSwitchToRelay.
                // Each connection's ConnectionCount can then be checked against the attempt
                // threshold.
                var doSwitchToRelay = Observable.FromEventPattern<PropertyChangedEventArgs>(centraleConnection.Value, "PropertyChanged")
                                                        .Where(x => x.EventArgs.PropertyName == "ConnectionStatus" ||
                                                                    x.EventArgs.PropertyName == "ConnectionCount")
                                                        .Select(x => x.Sender)
                                                        .OfType<CentraleConnection>()
                                                        .SubscribeOn(Scheduler.Default)
                                                        .ObserveOn(FrmMain.UISynchronisationContext)
                                                        .Subscribe(DoSwitchToRelay);

                _composedStatusChangeStreamSubscriptions.Add(refreshCloudEnabled);
                _composedStatusChangeStreamSubscriptions.Add(refreshDiagnosticsStatuses);
                _composedStatusChangeStreamSubscriptions.Add(refreshToolStripsStream);
                _composedStatusChangeStreamSubscriptions.Add(doSwitchToRelay);

            }
        }

        /// <summary>
        /// After stopping, the connections are dropped and the subscriptions are replaced with an
        /// empty composite, so a later Reset(false) rebuilds everything as new.
        /// </summary>
        public void StopAndClear(bool waitForThread = true)
        {
            Stop(waitForThread);
            mConnections.Clear();
            _composedStatusChangeStreamSubscriptions.Dispose();
            _composedStatusChangeStreamSubscriptions.Clear();
            _composedStatusChangeStreamSubscriptions = new CompositeDisposable();
        }

        /// <summary>
        /// Iterates over a copy, so a connection that changes mConnections while stopping does not
        /// break the loop. Any exception is ignored, and the remaining connections after it are
        /// then not stopped.
        /// </summary>
        public void Stop(bool waitForThread = true)
        {
            try
            {
                foreach (CentraleConnection cc in mConnections.Values.ToList())
                {
                    cc.Stop(waitForThread);
                }
            }
            catch (Exception e) { }
        }

        internal void Update(CentraleConnection centraleConnection)
		{
            FrmMain.Update(centraleConnection);
        }

        /// <summary>
        /// Uses a copy of the values so the form can change the connection set while it is being
        /// updated.
        /// </summary>
        internal void UpdateAllCentralUnitConnections()
        {
            foreach (CentraleConnection cc in mConnections.Values.ToList())
                FrmMain.Update(cc);
        }

        internal void ShowMessageBox(CentraleConnection cc, string message, MessageBoxButtons messageBoxButtons, MessageBoxIcon messageBoxIcon, MessageBoxDefaultButton messageBoxDefaultButton)
        {
            FrmMain.ShowMessageBox(cc, message, messageBoxButtons, messageBoxIcon, messageBoxDefaultButton);
        }

        /// <summary>
        /// With no connections this returns true. CONNECTED-like states and any other status not
        /// listed here count as connected.
        /// </summary>
        public bool AllConnected()
        {
            foreach (CentraleConnection cc in mConnections.Values)
            {
                if (cc.ConnectionStatus == ConnectionStatus.NOT_CONNECTED ||
                    cc.ConnectionStatus == ConnectionStatus.SEARCHING ||
                    cc.ConnectionStatus == ConnectionStatus.CONNECTING) return false;
            }
            return true;
        }

        /// <summary>
        /// Returns false as soon as any connection is Rooted; with no connections it returns true.
        /// </summary>
        internal bool CheckAllowPwdReset()
        {
            foreach (CentraleConnection cc in mConnections.Values)
            {
                if (cc.Rooted) return false;
            }
            return true;
        }

        /// <summary>
        /// Every connection gets the completion handler. Only those whose ClearPwd returns true are
        /// awaited, and if none do, the result is reported at once.
        /// </summary>
        internal void ClearPwd()
        {
            mActionConnections.Clear();
            mActionResults.Clear();
            mActionType = PWD_CLEAR;
            foreach (CentraleConnection cc in mConnections.Values)
            {
                cc.PwdUpdateCompleteEvent += new ReferencedCentraleActionDelegate(cc_PwdUpdateCompleteEvent);
                if (cc.ClearPwd()) mActionConnections.Add(cc);
            }
            if (mActionConnections.Count == 0)
            {
                ProcessActionResult();
            }
        }

        /// <summary>
        /// The action type is set under the lock before UpdatePwd so that the completion event
        /// reports PWD_SET for this single connection.
        /// </summary>
        internal void AddPwd(string pwd, CentraleConnection cc)
        {
            lock (this)
            {
                mActionType = PWD_SET;
                UpdatePwd(pwd, false, cc);
            }
        }

        internal void ChangePwd(string pwd)
        {
            lock (this)
            {
                mActionType = PWD_CHANGE;
                UpdatePwd(pwd, true);
            }
        }

        /// <summary>
        /// root true maps to PWD_DisableReset and false to PWD_EnableReset. The pending list is
        /// rebuilt from the connections whose RootPwd returns true.
        /// </summary>
        internal void RootPwd(bool root)
        {
            lock (this)
            {
                mActionConnections.Clear();
                mActionResults.Clear();
                if(root) mActionType = PWD_DisableReset;
                else mActionType = PWD_EnableReset;
                foreach (CentraleConnection cc in mConnections.Values)
                {
                    cc.PwdUpdateCompleteEvent += new ReferencedCentraleActionDelegate(cc_PwdUpdateCompleteEvent);
                    if (cc.RootPwd(root)) mActionConnections.Add(cc);
                }
                if (mActionConnections.Count == 0)
                {
                    ProcessActionResult();
                }
            }
        }

        private void UpdatePwd(string pwd, bool change)
        {
            UpdatePwd(pwd, change, null);
        }

        /// <summary>
        /// A null connection targets all connections. Otherwise only the given one is targeted,
        /// wrapped in a new list so that the same loop serves both cases.
        /// </summary>
        private void UpdatePwd(string pwd, bool change, CentraleConnection connection)
        {
            mActionConnections.Clear();
            mActionResults.Clear();
            IList<CentraleConnection> connectionsToUpdate;
            // mConnections.Values is a live view, so the loop runs over the current connection
            // set.
            if (connection == null)
                connectionsToUpdate = mConnections.Values;
            else
            {
                connectionsToUpdate = new List<CentraleConnection>();
                connectionsToUpdate.Add(connection);
            }

            foreach (CentraleConnection cc in connectionsToUpdate)
            {
                cc.PwdUpdateCompleteEvent += new ReferencedCentraleActionDelegate(cc_PwdUpdateCompleteEvent);
                // change selects a password change rather than a first set; a false return means
                // the connection does not take part and no answer is awaited from it.
                if (cc.SetPwd(pwd, change)) mActionConnections.Add(cc);
            }
            // Without this, an action that no connection accepted would never raise
            // PwdUpdateCompleteEvent.
            if (mActionConnections.Count == 0)
            {
                ProcessActionResult();
            }
        }

        /// <summary>
        /// Unsubscribes first so that one connection contributes once per action. It then moves the
        /// connection from pending to results, and the last answer triggers ProcessActionResult.
        /// </summary>
        private void cc_PwdUpdateCompleteEvent(int result, CentraleConnection cc)
        {
            try
            {
                cc.PwdUpdateCompleteEvent -= cc_PwdUpdateCompleteEvent;
                mActionConnections.Remove(cc);
                // mActionResults is keyed by connection, so a second report from the same
                // connection makes Add throw; the catch below keeps that from reaching the caller.
                mActionResults.Add(cc, result);
                if (mActionConnections.Count == 0)
                    ProcessActionResult();
            }
            catch (Exception e) { }
        }

        /// <summary>
        /// Empty results mean no connection was asked, and listeners get 1; otherwise they get the
        /// matching code from the results first, if there is one, and then 0.
        /// </summary>
        private void ProcessActionResult()
        {
            if (mActionResults.Count == 0)
            {
                PassWordUpdateComplete(1);
            }
            else
            {
                int result = mActionResults.Values.OfType<int>().FirstOrDefault(x => x == 25 | x == 27 | x == 27);
                if (result > 0)
                    PassWordUpdateComplete(result);

                PassWordUpdateComplete(0);
            }
        }

        /// <summary>
        /// Forwards the stored mActionType with the given result to subscribers, and does nothing
        /// when no one is subscribed.
        /// </summary>
        private void PassWordUpdateComplete(int result)
        {
            if (PwdUpdateCompleteEvent != null)
                PwdUpdateCompleteEvent(mActionType, result);
        }

        /// <summary>
        /// Disposes the composite without replacing it, so the streams stay off until Reset or
        /// StopAndClear installs a new one.
        /// </summary>
        public void StopToolstripListeners()
        {
            _composedStatusChangeStreamSubscriptions.Dispose();
        }

        /// <summary>
        /// Clears the USB flag first. An existing connection is stopped without waiting, takes the
        /// new CentralUnit and is resumed. A new one is created and gets toolstrip, diagnostics and
        /// cloud-enabled streams, but no relay-switch stream.
        /// </summary>
        internal void CheckConnectionForCentralUnit(CentralUnit c)
        {
            c.IsUSBCom = false;
            CentraleConnection cc = GetConnectionForKey(c.Nr);
            if (cc != null)
            {
                cc.Stop(false);
                // The CentralUnit is swapped while the connection is stopped, so it resumes with
                // the updated unit.
                cc.Central = c;
                cc.Resume(true);
            }
            else
            {
                cc = new CentraleConnection(c, this, WorkspaceContext.Current.CredentialManager.GetCentralCredentials(),
                                            ((ProsoftWorkspaceContext)WorkspaceContext.Current).WorkFolderService);
                WorkspaceContext.Current.AddLogStream(cc.LogStream);
                // Throws if c.Nr is already a key, but GetConnectionForKey above has already ruled
                // that out.
                mConnections.Add(c.Nr, cc);
                
                var refreshToolStripsStream = Observable.FromEventPattern<PropertyChangedEventArgs>(cc, "PropertyChanged")
                    .Where(x => x.EventArgs.PropertyName == "ConnectionStatus" ||
                                x.EventArgs.PropertyName == "CloudConnectionStatus" ||
                                x.EventArgs.PropertyName == "TunnelStatusTracker")
                    .Select(x => x.Sender)
                    .OfType<CentraleConnection>()
                    .Sample(TimeSpan.FromMilliseconds(1000))     // throttle
                    .Where(x => WorkspaceContext.Current != null)
                    .SubscribeOn(Scheduler.Default)
                    .ObserveOn(FrmMain.UISynchronisationContext)
                    .Subscribe(UpdateRefreshToolStrip);
                
                // Unlike Reset's diagnostics stream, this one reacts only to ConnectionStatus, not
                // to TdsConnectionCount.
                var updateTdsConnectionCount = Observable.FromEventPattern<PropertyChangedEventArgs>(cc, "PropertyChanged")
                                                 .Where(x => x.EventArgs.PropertyName == "ConnectionStatus")
                                                 .Select(x => x.Sender)
                                                 .OfType<CentraleConnection>()
                                                 .Where(x => FrmMain.ActiveCentrale == x.Central)
                                                 .Select(x => new { Connection = x, x.ConnectionStatus })
                                                 .Sample(TimeSpan.FromSeconds(1))
                                                 .ObserveOn(FrmMain.UISynchronisationContext)
                                                 .Subscribe(x => UpdateDiagnosticsStatusForConnection(x.Connection, x.ConnectionStatus));
                
                // Unlike Reset's version, this does not check WorkspaceContext.Current for null
                // before calling AllConnected.
                var refreshCloudEnabled = Observable.FromEventPattern<PropertyChangedEventArgs>(cc, "PropertyChanged")
                                            .Where(x => x.EventArgs.PropertyName == "ConnectionStatus")
                                            .Select(x => AllConnected())
                                            .Sample(TimeSpan.FromMilliseconds(1000))     // throttle
                                            .SubscribeOn(Scheduler.Default)
                                            .ObserveOn(FrmMain.UISynchronisationContext)
                                            .Subscribe(UpdateCloudEnabled);

                // Added to the current composite, so a later Reset or StopToolstripListeners
                // disposes these along with the rest.
                _composedStatusChangeStreamSubscriptions.Add(refreshCloudEnabled);
                _composedStatusChangeStreamSubscriptions.Add(updateTdsConnectionCount);
                _composedStatusChangeStreamSubscriptions.Add(refreshToolStripsStream);

            }
        }

        /// <summary>
        /// index is a position in ascending central-number order, not a central number; out of
        /// range gives null.
        /// </summary>
        internal CentraleConnection GetConnectionForIndex(int index)
        {
            if (index >= 0 && index < mConnections.Count) return mConnections.Values[index];
            else return null;
        }

        /// <summary>
        /// Returns the live values collection, so callers see later additions and removals.
        /// </summary>
        internal IEnumerable<CentraleConnection> GetConnections()
        {
            return mConnections.Values;
        }

        /// <summary>
        /// Looks up by central number; an unknown number gives null.
        /// </summary>
        public CentraleConnection GetConnectionForKey(int key)
        {
            if (mConnections.ContainsKey(key)) return mConnections[key];
            else return null;
        }

        /// <summary>
        /// Pauses every connection, switches its type to relay sockets, marks the workspace as
        /// cloud-connected, rebuilds the toolstrip and only then resumes. The connections therefore
        /// reconnect with the new type and the UI already shows cloud mode.
        /// </summary>
        public void SwitchToRelay()
        {
            //registering to amqp invokers before connecting sockets
            var registerAmqpService = new RegisterAmqpService(WorkspaceContext.Current.CloudService, WorkspaceContext.Current.CredentialManager, WorkspaceContext.Current);
            registerAmqpService.RegisterToAmqp();

            foreach (var cc in mConnections.Values.ToList())
            {
                cc.Pause();
                cc.ConnectionType = ConnectionType.RELAY_SOCKET;
            }
            WorkspaceContext.Current.ConnectionMode = ConnectionMode.CLOUD_CONNECTION;
            try
            {
                // A toolstrip failure is logged as a warning so that the connections are still
                // resumed.
                FrmMain.BuildToolStrip();
            }
            catch (Exception e)
            {
                WorkspaceContext.Current.WriteLog(new LogEntry(Origin.UserInterface, "Switch to relay", GetType().Name, $"Failed to rebuild the toolstrips during connection mode switch. {e.Message}", e.StackTrace, System.Diagnostics.EventLogEntryType.Warning));
            }
            // Uses a copy of the values, as the pause loop does, so that changes to the set during
            // Resume do not break iteration.
            foreach (var cc in mConnections.Values.ToList()) cc.Resume(true);
        }

        /// <summary>
        /// Same sequence as SwitchToRelay, without the AMQP registration. The caller picks the
        /// local connection type, and the workspace mode becomes LOCAL.
        /// </summary>
        public void SwitchToLocal(ConnectionType connectionType)
        {
            foreach (var cc in mConnections.Values.ToList())
            {
                cc.Pause();
                cc.ConnectionType = connectionType;
            }
            WorkspaceContext.Current.ConnectionMode = ConnectionMode.LOCAL;
            try
            {
                FrmMain.BuildToolStrip();
            }
            catch (Exception e)
            {
                WorkspaceContext.Current.WriteLog(new LogEntry(Origin.UserInterface, "Switch to relay", GetType().Name, $"Failed to rebuild the toolstrips during connection mode switch. {e.Message}", e.StackTrace, System.Diagnostics.EventLogEntryType.Warning));
            }
            foreach (var cc in mConnections.Values.ToList()) cc.Resume(true);
        }

        /// <summary>
        /// Builds a new list keyed by central number that holds each connection's TdsPortWrapper;
        /// changing it does not change mConnections.
        /// </summary>
        public SortedList<int, TdsPortWrapper> GetTdsPortList()
        {
            var portList = new SortedList<int, TdsPortWrapper>();
            foreach (var entry in mConnections)
            {
                portList.Add(entry.Key, entry.Value.TdsPortWrapper);
            }
            return portList;
        }

        /// <summary>
        /// Runs on the UI context through ObserveOn. Errors are written to the workspace log
        /// instead of being rethrown into the Rx pipeline, where they would end that stream.
        /// </summary>
        private void UpdateRefreshToolStrip(CentraleConnection connection)
        {
            try
            {
                if (FrmMain == null) return;
                FrmMain.RefreshToolStrip(connection);
            }
            catch (Exception e)
            {
                WorkspaceContext.Current.WriteLog(new LogEntry(Origin.UserInterface, "UI", ToString(), $"Failed to refresh toolstrip for central {connection.Central.Nr}. {e.Message}", e.StackTrace, System.Diagnostics.EventLogEntryType.Error));
            }
        }

        /// <summary>
        /// Same guard and logging as UpdateRefreshToolStrip; it receives the status captured when
        /// the event was raised.
        /// </summary>
        private void UpdateDiagnosticsStatusForConnection(CentraleConnection connection, ConnectionStatus connectionStatus)
        {
            try
            {
                if (FrmMain == null) return;
                FrmMain.UpdateDiagnosticsStatusForConnection(connection, connectionStatus);
            }
            catch (Exception e)
            {
                WorkspaceContext.Current.WriteLog(new LogEntry(Origin.UserInterface, "UI", ToString(), $"Failed to update diagnostics status for central {connection.Central.Nr}. {e.Message}", e.StackTrace, System.Diagnostics.EventLogEntryType.Error));
            }
        }

        /// <summary>
        /// Receives the AllConnected result computed by the stream and passes it to the form.
        /// </summary>
        private void UpdateCloudEnabled(bool enabled)
        {
            try
            {
                if (FrmMain == null) return;
                FrmMain.UpdateCloudEnabled(enabled);
            }
            catch (Exception e)
            {
                WorkspaceContext.Current.WriteLog(new LogEntry(Origin.UserInterface, "UI", ToString(), $"Failed to update cloud enabled. {e.Message}", e.StackTrace, System.Diagnostics.EventLogEntryType.Error));
            }
        }

        /// <summary>
        /// Runs for every ConnectionStatus or ConnectionCount change. The comparison with
        /// NOT_CONNECTED relies on the enum's order, so states after it other than SEARCHING count
        /// as a local connection once the type is not relay.
        /// </summary>
        private void DoSwitchToRelay(CentraleConnection connection)
        {
            if (connection.ConnectionStatus > ConnectionStatus.NOT_CONNECTED && connection.ConnectionStatus != ConnectionStatus.SEARCHING && connection.ConnectionType != ConnectionType.RELAY_SOCKET)
                hasConnectedLocally = true;
    
            // The property pattern needs a current workspace with an Installation and a non-null
            // ServiceSubScriptions list. The fallback only applies when that list has a
            // remote_prosoft_connection service.
            if (WorkspaceContext.Current is { Installation: { ServiceSubScriptions: { } installationSubscriptions } } &&
                installationSubscriptions.Any(x => x.Service.ServiceName == C.ServiceSubscriptions.remote_prosoft_connection.ToString()))
            {

                // Example: a local connection with ConnectionCount 3 that is still NOT_CONNECTED,
                // where no local connection has ever succeeded, triggers the switch; with count 2,
                // or after any earlier local success, nothing happens.
                if (connection.ConnectionStatus == ConnectionStatus.NOT_CONNECTED &&
                    connection.ConnectionType != ConnectionType.RELAY_SOCKET &&
                    connection.ConnectionCount >= 3 && // give the local connection a few attempts before switching
                    !hasConnectedLocally)
                {
                    // The lock and the mode check make a second triggering connection return once
                    // the first has already set CLOUD_CONNECTION, so the switch runs once.
                    lock (this)
                    {
                        if (WorkspaceContext.Current.ConnectionMode == ConnectionMode.CLOUD_CONNECTION) return;
                       
                        SwitchToRelay();
                    }
                }

            }
        }
    }
}
