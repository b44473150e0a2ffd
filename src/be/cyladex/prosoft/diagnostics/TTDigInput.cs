using System;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using be.cyladex.nbtbase;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.classes;

namespace be.cyladex.prosoft.diagnostics
{
    public partial class TTDigInput : TTDiagDevice
    {
        /// <summary>
        /// Digital input feedback. A pulsed input shows a white "P" on the off colour for 30
        /// seconds.
        /// </summary>
        private bool digiInputPulsed;
        private Thread mPulsedDelayThread;

        private const int PULSED_MESSAGE_TIME = 30000; // 30 sec

        public TTDigInput(string name, byte cen, short ld, UpdateCallback updateToParentMethod)
            : base(name, new TTAdres(cen, (byte)52, ld), 350, 30, updateToParentMethod)
        {
            digiInputPulsed = false;
            mPulsedDelayThread = null;
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);

            if (!mIsOnState.HasValue)
                e.Graphics.FillRectangle(new SolidBrush(Color.LightGray), 0, 0, mFeedbackZoneWidth, Height);
            else
            {
                if (mIsOnState.Value)
                    e.Graphics.FillRectangle(new SolidBrush(Color.Yellow), 0, 0, mFeedbackZoneWidth, Height);
                else
                    e.Graphics.FillRectangle(new SolidBrush(Color.Blue), 0, 0, mFeedbackZoneWidth, Height);
            }
            e.Graphics.DrawRectangle(new Pen(Color.Black), 0, 0, mFeedbackZoneWidth, Height - 1);

            if (digiInputPulsed)
                e.Graphics.DrawString("P", new Font("Arial", 10, FontStyle.Bold), new SolidBrush(Color.White), new Point(10, 8));
        }

        internal override byte[] GetSetting()
        {
            // Opvragen
            return new byte[] { 0x01 };
        }

        public override void SetState(byte errorLengte, byte[] data)
        {
            try
            {
                if (data == null)
                {
                    mAllowClick = false;
                    return;
                }

                // Clicks stay disabled for this device whenever a state arrives.
                mAllowClick = false;
                // 0x02 and 0x09 mean on. 0x01 means pulsed: shown as off with the "P" marker and a
                // timer started. Any other code is off without the marker.
                switch (data[0])
                {
                    case 0x02:
                    case 0x09:
                        digiInputPulsed = false;
                        mIsOnState = true;
                        break;
                    case 0x01:
                        digiInputPulsed = true;
                        mIsOnState = false;
                        CreateWaitThread();
                        break;
                    default:
                        digiInputPulsed = false;
                        mIsOnState = false;
                        break;
                }

                try
                {
                    // Same rule as other inputs: 0 and 0x80 mean no error. With errorLengte 0 the
                    // index throws, the previous error state stays, and the refresh still runs.
                    byte error = data[data.Length - errorLengte];
                    if (error > 0 && error != 0x80)
                    {
                        mIsInError = true;
                        mErrorMessage = "ERROR: " + InterfaceStatus.GetErrorString(error, false);
                    }
                    else
                    {
                        mIsInError = false;
                        mErrorMessage = "";
                    }
                }
                catch (Exception ex)
                {
                }

                Refresh();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Callers set digiInputPulsed before calling, so a running timer is always interrupted.
        /// Each new pulse restarts the full 30 second window. Join waits at most 1 second for the
        /// old thread.
        /// </summary>
        private void CreateWaitThread()
        {
            // Kill current thread if pulsed message is still going
            if (mPulsedDelayThread != null && digiInputPulsed)
            {
                mPulsedDelayThread.Interrupt();
                mPulsedDelayThread.Join(1000);
            }
            
            mPulsedDelayThread = new Thread(ShowPulsedMessage);
            mPulsedDelayThread.Name = "Delay thread for Digital input pulsed";
            mPulsedDelayThread.Start();
        }

        /// <summary>
        /// Runs on its own thread. An interrupt skips clearing the flag, so the marker stays until
        /// the newer timer ends.
        /// </summary>
        private void ShowPulsedMessage()
        {
            try
            {
                Thread.Sleep(PULSED_MESSAGE_TIME);
                digiInputPulsed = false;
                Refresh();
            }
            catch (ThreadInterruptedException e)
            {
            }
        }

        public override void Refresh()
        {
            // Calling the winforms update methods from a thread causes runtime problems

            if (this.InvokeRequired)
            {
                // BeginInvoke queues the repaint on the UI thread without waiting, so the timer
                // thread never blocks on the UI.
                RefreshDelegate d = new RefreshDelegate(this.Refresh);
                this.BeginInvoke(d);
            }
            else
                base.Refresh();
        }

        public override object Clone()
        {
            return new TTDigInput(Name, Address.Centrale, Address.mNr, UpdateToParent);
        }
    }
}
