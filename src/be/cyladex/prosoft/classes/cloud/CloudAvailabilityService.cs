/*
 * Tracks whether the cloud back end can be reached by polling it on a background thread and
 * reporting the result through property-change notifications. Start resets the state to
 * unavailable with a reason the caller passes in, creates a fresh cancellation source and launches
 * the polling loop. Stop or Dispose cancel that source to end the loop. The loop calls
 * GetCloudDataInfo on the injected client, maps success or the kind of exception onto IsAvailable
 * and CloudAvailabilityReason, then waits about ten seconds. Those two properties are set from the
 * polling thread, so their PropertyChanged handlers run there.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Web;
using be.cyladex.prosoft.Classes.cloud.Interfaces;


namespace be.cyladex.prosoft.Classes.cloud
{
    public class CloudAvailabilityService : ICloudAvailabilityService
    {

        private bool _isRunning;
        private Thread runner;
        /// <summary>
        /// MinValue makes the first pass of the loop skip its short pre-check wait, because the
        /// elapsed time is then far above five seconds.
        /// </summary>
        private DateTime _lastTimeCheck = DateTime.MinValue;
        private bool _isAvailable = true;
        private CloudAvailabilityReasons _cloudAvailabilityReason = CloudAvailabilityReasons.Online;
        /// <summary>
        /// Holds the exception from the most recent failed check; a later success does not clear
        /// it.
        /// </summary>
        private Exception _lastActiveException = null;
        /// <summary>
        /// Created anew by each Start; the polling loop reads its token to learn when to stop.
        /// </summary>
        private CancellationTokenSource _tokenSource;

        /// <summary>
        /// Like the other two public properties, the setter raises PropertyChanged only when the
        /// value actually changes.
        /// </summary>
        public bool IsAvailable
        {
            get { return this._isAvailable; }
            set
            {
                if (this._isAvailable == value) return;
                this._isAvailable = value;
                OnPropertyChanged("IsAvailable");
            }
        }

        public bool IsRunning
        {
            get { return this._isRunning; }
            set
            {
                if (this._isRunning == value) return;
                this._isRunning = value;
                OnPropertyChanged("IsRunning");
            }
        }

        public CloudAvailabilityReasons CloudAvailabilityReason
        {
            get { return this._cloudAvailabilityReason; }
            set
            {
                if (this._cloudAvailabilityReason == value) return;
                this._cloudAvailabilityReason = value;
                OnPropertyChanged("CloudAvailabilityReason");
            }
        }

        private ICloudMetaDataSourceClient CloudMetaDataSourceClient { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public CloudAvailabilityService(ICloudMetaDataSourceClient cloudAvailabilityService)
        {
            CloudMetaDataSourceClient = cloudAvailabilityService;
        }

        /// <summary>
        /// Acts only while the thread is alive; cancelling signals the wait handle so the
        /// ten-second wait ends and the loop returns. IsRunning is left unchanged here, unlike in
        /// Stop.
        /// </summary>
        public void Dispose()
        {
            if (runner != null && runner.IsAlive)
            {
                if(_tokenSource != null)
                    _tokenSource.Cancel();
                else
                    runner.Interrupt();
            }
        }

        private void PollForAvailability()
        {
            while (!this._tokenSource.IsCancellationRequested)
            {
                try
                {
                    // Throttles checks: if the last check began under five seconds ago, it waits
                    // up to ten seconds, or less if cancelled, before checking again.
                    if ((DateTime.Now - this._lastTimeCheck).TotalSeconds < 5) this._tokenSource.Token.WaitHandle.WaitOne(10000);

                    this._lastTimeCheck = DateTime.Now;
                    var info = CloudMetaDataSourceClient.GetCloudDataInfo();
                    // A success sets IsAvailable but leaves CloudAvailabilityReason at whatever
                    // the last failure or Start set.
                    IsAvailable = true;
                }
                catch (HttpException e)
                {
                    // An HttpException is reported as the cloud being unavailable; any other
                    // exception, in the next catch, as a network problem.
                    IsAvailable = false;
                    CloudAvailabilityReason = CloudAvailabilityReasons.CyladexCloudUnavailable;
                    this._lastActiveException = e;
                }
                catch (Exception e)
                {
                    IsAvailable = false;
                    CloudAvailabilityReason = CloudAvailabilityReasons.NetworkProblem;
                    this._lastActiveException = e;
                }
                try
                {
                    // WaitOne returns true only when the token's handle is signalled, that is on
                    // cancellation; a ten-second timeout returns false and the loop runs another
                    // check.
                    bool cancelled = this._tokenSource.Token.WaitHandle.WaitOne(10000);
                    if (cancelled) return;
                }
                catch (ThreadInterruptedException)
                {
                    // A Thread.Interrupt raised while the thread is blocked in this wait ends the
                    // loop.
                    return;
                }
            }
        }

        /// <summary>
        /// Each call creates a new token source and thread and overwrites the fields, so Stop and
        /// Dispose reach only the latest thread.
        /// </summary>
        public void Start(CloudAvailabilityReasons cloudAvailabilityReason)
        {
            IsAvailable = false;
            CloudAvailabilityReason = cloudAvailabilityReason;
            this._tokenSource = new CancellationTokenSource();
            runner = new Thread(PollForAvailability);
            runner.Name = "Poll for internet connection";
            // A background thread does not keep the process alive at exit.
            runner.IsBackground = true;
            // Set before the thread starts, so listeners see IsRunning change before any
            // availability change made by the loop.
            IsRunning = true;
            runner.Start();
        }

        public void Stop()
        {
            // The null check lets Stop run before any Start without throwing.
            if(this._tokenSource != null)
                this._tokenSource.Cancel();
            IsRunning = false;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged == null) return; // no listeners
            this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
