/*
 * Shows the signed-in cloud user's name and a log-out link. Clicking the link sets IsLoggingOut,
 * which turns the link into a black, animated "Logging out" label driven by a pool-thread loop,
 * while credentials are removed on another pool task. A continuation on the UI thread clears the
 * flag, which stops the loop and restores the link, then replaces a cloud workspace context and
 * raises LoggedOut. The loop and the UI thread share the token source, the task and the fixed
 * label text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using be.cyladex.communication;
using be.cyladex.prosoft.Classes;
using be.cyladex.prosoft.Classes.cloud.Models;
using be.cyladex.prosoft.EventArg;

namespace be.cyladex.prosoft.usercontrols
{
    public partial class LogoutControl : UserControl
    {
        private bool _isLoggingOut;
        /// <summary>
        /// Created anew for each logout; cancelling it ends the dots loop and also wakes its
        /// one-second wait early.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Base text the loop appends dots to; set on the UI thread before the loop starts.
        /// </summary>
        private string _fixedLabelText;
        private Task _loggingOutAnimation;
        private bool IsLoggingOut
        {
            get => _isLoggingOut;
            set
            {
                // Only real transitions reach OnLoggingOutChanged, so setting the same value twice
                // neither restarts nor stops the animation.
                if (_isLoggingOut == value) return;
                _isLoggingOut = value;
                OnLoggingOutChanged();
            }
        }

        public event EventHandler<LogOutEventArg> LoggedOut;

        public LogoutControl()
        {
            InitializeComponent();
            // Placeholder text kept until the credential manager reports a user.
            lblNameImage.Text = "Login error";
            if (WorkspaceContext.Current != null)
            {
                WorkspaceContext.Current.CredentialManager.PropertyChanged+=CredentialManager_PropertyChanged;
                // Runs the handler once by hand so the label reflects a user already signed in,
                // not just later changes.
                CredentialManager_PropertyChanged(WorkspaceContext.Current.CredentialManager, new PropertyChangedEventArgs("CloudUser"));
            }
        }

        private void StartProcessIndicator()
        {
            _cancellationTokenSource = new CancellationTokenSource();
            _loggingOutAnimation = Task.Factory.StartNew(() =>
            {
                               string dots = ".";
                while (!_cancellationTokenSource.IsCancellationRequested)
                {
                    _cancellationTokenSource.Token.WaitHandle.WaitOne(1000);
                    // Dots cycle each second: after "Logging out." the text becomes "..", then
                    // "...", then "...." wraps back to ".", so at most three dots show.
                    dots += ".";
                    if (dots == "....") dots = ".";
                    // The loop runs on a pool thread, so the text is set through the control's
                    // thread, without waiting for it: the UI thread may be waiting for this loop.
                    lnkLogOut.BeginInvoke(new Action(()=>{ if (!_cancellationTokenSource.IsCancellationRequested) lnkLogOut.Text = _fixedLabelText+dots; }));
                }
            },_cancellationTokenSource.Token,TaskCreationOptions.None,TaskScheduler.Default);
        }

        private void OnLoggedOut()
        {
            IsLoggingOut = false;
            // Mode and installation are read before the cloud context is disposed, so subscribers
            // still get the values of the context being left.
            var previousConnectionMode = WorkspaceContext.Current.ConnectionMode;
            var installation = WorkspaceContext.Current.Installation;
            if (WorkspaceContext.Current.ConnectionMode == ConnectionMode.CLOUD)
            {
                ((IDisposable)WorkspaceContext.Current).Dispose();
                // In cloud mode the old context is disposed and a fresh one for this product
                // becomes Current; in other modes the context is kept.
                var workspaceContext = WorkspaceFactory.CreateNewWorkspaceContext(Application.ProductName);
                WorkspaceContext.Current = workspaceContext;
            }
            FireLoggedOut(previousConnectionMode, installation);
        }

        private void OnLoggingOutChanged()
        {
            // Logging out ended: stop the loop, then restore the underlined blue "Log out" link on
            // the UI thread.
            if (!IsLoggingOut)
            {
                if (_cancellationTokenSource!=null)
                    _cancellationTokenSource.Cancel();
                // Bounded wait for the animation loop to end, which it does at once when cancelled.
                // A step it already posted runs after the text is restored, so the step writes
                // nothing once cancelled.
                _loggingOutAnimation.Wait(new TimeSpan(0, 0, 0, 1, 500));
                lnkLogOut.Invoke(new Action(() => {
                        lnkLogOut.LinkBehavior = LinkBehavior.AlwaysUnderline;
                        lnkLogOut.ActiveLinkColor = Color.Blue;
                        lnkLogOut.LinkColor = Color.Blue;
                        lnkLogOut.VisitedLinkColor = Color.Blue;
                        lnkLogOut.AutoSize = true;
                        _fixedLabelText = "Log out";
                        lnkLogOut.Text = _fixedLabelText;
                    }));
            }
            else
            {
                _fixedLabelText = "Logging out";
                lnkLogOut.Invoke(new Action(() => {
                                                     lnkLogOut.Text = _fixedLabelText + ".";
                                                        lnkLogOut.LinkBehavior = LinkBehavior.NeverUnderline;
                                                        lnkLogOut.AutoSize = false;
                                                        lnkLogOut.ActiveLinkColor = Color.Black;
                                                        lnkLogOut.LinkColor = Color.Black;
                                                        lnkLogOut.VisitedLinkColor = Color.Black;
                                                        // AutoSize is off with a fixed size so the text
                                                        // growing and shrinking by a dot doesn't resize the
                                                        // link.
                                                        lnkLogOut.Size = new Size(75, 13);
                                                        }));
                StartProcessIndicator();
            }
        }

        private void CredentialManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only CloudUser changes matter; a null user empties the label, otherwise it shows
            // first name and surname joined by one space, updated only while visible and
            // marshalled to the UI thread when needed.
            if (e.PropertyName != nameof(Classes.cloud.Interfaces.ICredentialManager.CloudUser)) return;
            var credentialManager = sender as Classes.cloud.Interfaces.ICredentialManager;
            if (credentialManager == null) return;
            if (credentialManager.CloudUser == null)
            {
                if (Visible)
                {
                    if (lblNameImage.InvokeRequired)
                        lblNameImage.Invoke(new Action(() => lblNameImage.Text = null));
                    else
                        lblNameImage.Text = null;
                }
            }
            else
            {
                if (Visible)
                {
                    if (lblNameImage.InvokeRequired)
                        lblNameImage.Invoke(new Action(() => lblNameImage.Text = credentialManager.CloudUser.FirstName+" "+credentialManager.CloudUser.SurName));
                    else
                        lblNameImage.Text = credentialManager.CloudUser.FirstName+" "+credentialManager.CloudUser.SurName;
                }
            }
        }

        private void lnkLogOut_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            IsLoggingOut = true;
            // Credentials are removed on a pool thread; the continuation uses the scheduler
            // captured here on the UI thread, so OnLoggedOut runs there, whether the removal
            // succeeded or threw.
            Task.Factory.StartNew(WorkspaceContext.Current.CredentialManager.ForceRemoveCredentials).ContinueWith(x => {
            OnLoggedOut();
            }, CancellationToken.None, TaskContinuationOptions.None,
                TaskScheduler.FromCurrentSynchronizationContext());
            // This runs before the continuation can, since that is posted to the UI thread this
            // handler holds, so the buffered connections cleared belong to the context still
            // current.
            if (WorkspaceContext.Current.ConnectionMode.Equals(ConnectionMode.CLOUD))
                WorkspaceContext.Current.ClearBufferedConnections();
        }

        private void FireLoggedOut(ConnectionMode previousConnectionMode, InstallationInfo installation)
        {
            if (LoggedOut == null) return;
            LoggedOut(this, new LogOutEventArg(previousConnectionMode,installation));
        }
    }
}
