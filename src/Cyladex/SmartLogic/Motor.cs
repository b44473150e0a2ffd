/*
 * Tracks one motor from the status bytes passed to Update: its direction, running flag, wind or
 * sun protection, and position. When a move with timing bytes is reported, a 20 ms timer estimates
 * the current percentage from elapsed time, the time per percent and the correction times near
 * both ends, and stops once the target is reached. PositionText shows the zero text, the hundred
 * text or a percentage, and MotorStatusChangedEvent fires after each Update and after each timer
 * tick.
 */
using System;
using System.Timers;
using Cyladex.SmartLogic;

namespace Cyladex.SmartLogic
{
    public class Motor
    {
        private string mName;                   // name of this motor        
        public bool mOn;                        // running = 1, off = 0
        public bool mUp;                        // wich direction

        private int mTargetPosition;            // target position
        /// <summary>
        /// A value of -1 means unknown, and UpdatePostionText then shows empty text.
        /// </summary>
        private int mPosition = -1;             // current position of motor

        /// <summary>
        /// Milliseconds per percent of travel, computed in StartPositionChange and used by the
        /// timer to turn elapsed time into position.
        /// </summary>
        private double mTimePerProcent;         // time per procent
        /// <summary>
        /// Both correction times are in milliseconds, taken from data bytes multiplied by 1000.
        /// </summary>
        private int mCorrectionZero;            // correction time for 0 - x position, close/open to correction time
        private int mCorrectionHundred;         // close/open to correction time        
        private double mDifference;             // difference between mTargetPos - mPos
        /// <summary>
        /// Together with mStartPos, this is the reference point for every timer estimate.
        /// </summary>
        private DateTime mStartTime;            // start time of a position change
        private double mStartPos;               // start position

        private String mZeroText = "Open";
        private String mHundredText = "Closed";
        private String mPositionText = "";

        /// <summary>
        /// Created on the first timed move and reused afterwards.
        /// </summary>
        private System.Timers.Timer mTimer;     // timer to update the position
        private MotorRunState  mRunStateToHundred;      // close
        private MotorRunState  mRunStateToZero;         // open

        private int mZeroPosition;              // zero position
        private int mHundredPosition;           // hundred position  

        // fire an event when a change occurs
        public event System.EventHandler MotorStatusChangedEvent;
        /// <summary>
        /// Set from the third status byte whenever Update receives more than two bytes.
        /// </summary>
        public MotorProtectionVisibility ProtectionStatus { get; set; }

        public MotorRunState RunStateToHundred
        {
            get 
            { 
                return this.mRunStateToHundred; 
            }
            set
            {
                if (this.mRunStateToHundred != value)
                {
                    this.mRunStateToHundred = value;
                }
            }
        }

        public MotorRunState RunStateToZero
        {
            get 
            { 
                return this.mRunStateToZero; 
            }
            set
            {
                if (this.mRunStateToZero != value)
                {
                    this.mRunStateToZero = value;
                }
            }
        }

        public MotorArrows ZeroArrow { get; set; }

        public MotorArrows HundredArrow { get; set; }

        /// <summary>
        /// Values outside 0..49 become 0; for example, 60 is stored as 0.
        /// </summary>
        public int ZeroPosition
        {
            get 
            {
                return mZeroPosition;
            }

            set
            {
                if (value < 0 || value > 49)
                    value = 0;
                mZeroPosition = value;
            }
        }
        /// <summary>
        /// Values outside 51..100 become 100, so the two limits can never be equal.
        /// </summary>
        public int HundredPosition
        {
            get
            {
                return mHundredPosition;
            }

            set
            {
                if (value < 51 || value > 100) 
                    value = 100;
                mHundredPosition = value;
            }
        }

        /// <summary>
        /// The limits go through the property setters, so out-of-range values are corrected at
        /// construction.
        /// </summary>
        public Motor(string name, string zeroText, string hundredText, MotorArrows zeroArrow, MotorArrows hundredArrow, int zeroPosition, int hundredPosition)
        {
               
            mName = name;
            this.RunStateToHundred = MotorRunState.RUN_STATE_OFF;
            this.RunStateToZero = MotorRunState.RUN_STATE_OFF;

            this.mZeroText = zeroText;
            this.mHundredText = hundredText;
            this.ZeroArrow = zeroArrow;
            this.HundredArrow = hundredArrow;

            this.ZeroPosition = zeroPosition;
            this.HundredPosition = hundredPosition;
        }

        public string PositionText
        {
            get
            {
                return mPositionText;
            }
            private set
            {
                mPositionText = value;
            }
        }

        /// <summary>
        /// The zero limit is checked before the hundred limit; since both limits stay non-negative,
        /// a position of -1 always yields empty text.
        /// </summary>
        private void UpdatePostionText()
        {
            if (mPosition == this.mZeroPosition)
                this.PositionText = this.mZeroText;
            else if (mPosition == this.mHundredPosition)
                this.PositionText = this.mHundredText;

            else if (mPosition >=0)
                this.PositionText = mPosition.ToString() + "%";
            else
                this.PositionText = "";
        }

        public override string ToString()
        {
            return mName;
        }

        /// <summary>
        /// Needs at least two bytes: data[0] equal to 1 means moving up, and data[1] equal to 0
        /// means stopped. Bytes after the third are position data; without them the position
        /// becomes unknown, the run arrows show passive states and the timer stops. The change
        /// event fires in both cases.
        /// </summary>
        public void Update(int err, byte[] data)
        {
            bool up = false;            
            if (data[0] == 1)
                up = true;

            bool on = true;
            if (data[1] == 0)
                on = false;

            mOn = on;
            mUp = up;

            //combination of wind and sun protection
            if(data.Length > 2)
                ProtectionStatus = this.UpdateProtectionStatus(data[2]);

            if (data.Length > 3)
            {
                // For example, 9 bytes leave 6 for a timed move, while 4 bytes leave one fixed
                // position byte.
                byte[] newData = new byte[data.Length - 3];
                Array.Copy(data, 3, newData, 0, newData.Length);
                this.StartPositionChange(newData);
                //update to reflect running state depending on mUp
                this.UpdateRunStates(false);
            }
            else
            {
                mPosition = -1;
                this.UpdatePostionText();
                //update to reflect inactive running state depending on mUp
                this.UpdateRunStates(true);
                this.StopTimer();
            }

            this.FireChangedEvent();
        }

        //the combined state of windprotection and sunprotection
        private MotorProtectionVisibility UpdateProtectionStatus(byte combinedState)
        {
            // The low nibble equal to 1 means wind and takes priority; otherwise a high nibble of
            // 1 or 2 means sun. So 0x21 gives wind, 0x20 gives sun and 0x30 gives nothing.
            int windBits = (combinedState & 0x0f);
            if (windBits == 1)
            {
                return MotorProtectionVisibility.PROTECTION_WIND_VISIBLE;
            }
            else
            {
                Int32 sunBits = (combinedState & 0xf0) >> 4;
                if (sunBits == 1 || sunBits == 2)
                {
                    return MotorProtectionVisibility.PROTECTION_SUN_VISIBLE;
                }
            }

            return MotorProtectionVisibility.PROTECTION_NOT_VISIBLE;
        }

        /// <summary>
        /// A running motor shows its direction as active and the other as off; a stopped one shows
        /// its last direction as passive only when asked, otherwise as off.
        /// </summary>
        private void UpdateRunStates(bool showPassiveStates)
        {
            if (mOn)
            {
                if (mUp == true)
                {
                    RunStateToZero = MotorRunState.RUN_STATE_ACTIVE;
                    RunStateToHundred = MotorRunState.RUN_STATE_OFF;
                }
                else
                {
                    RunStateToZero = MotorRunState.RUN_STATE_OFF;
                    RunStateToHundred = MotorRunState.RUN_STATE_ACTIVE;
                }
            }
            else
            {
                MotorRunState passiveOrOffState = MotorRunState.RUN_STATE_OFF;
                if (showPassiveStates)
                    passiveOrOffState = MotorRunState.RUN_STATE_PASSIVE;

                if (mUp == true)
                {
                    RunStateToZero = passiveOrOffState;
                    RunStateToHundred = MotorRunState.RUN_STATE_OFF;
                }
                else
                {
                    RunStateToZero = MotorRunState.RUN_STATE_OFF;
                    RunStateToHundred = passiveOrOffState;
                }
            }            
        }        

        /// <summary>
        /// Six or more bytes describe a move: target, current position, travel time in 10 ms units
        /// (big-endian), then zero and hundred corrections in seconds. Fewer bytes carry only a
        /// fixed position.
        /// </summary>
        private void StartPositionChange(byte[] data)
        {
            if (data.Length > 5)
            {
                mTargetPosition = data[0];
                mPosition = data[1];
                mStartTime = DateTime.Now;
                mStartPos = mPosition;
                // Worked example with bytes {100, 20, 0x03, 0xE8, 2, 3}: time is 1000 * 10 = 10000
                // ms; the target is 100, so 3000 is subtracted, giving 7000; the difference is 80,
                // so mTimePerProcent is 87.5 ms.
                int time = (data[2] << 8 | data[3]) * 10;
                mCorrectionZero = data[4] * 1000;
                mCorrectionHundred = data[5] * 1000;
                // The end corrections are not spread over the percentages, since the timer handles
                // them as separate waits near 0 and 100.
                if (mPosition == 0 || mPosition == 1 || mTargetPosition == 0)
                    time -= mCorrectionZero;
                if (mPosition == 100 || mPosition == 99 || mTargetPosition == 100)
                    time -= mCorrectionHundred;
                Console.WriteLine("start position change, mTarget= " + mTargetPosition.ToString() + ", mPosition = " + mPosition.ToString() + ", time - correction= " + time.ToString() + "mS");
                mDifference = Math.Abs(mPosition - mTargetPosition);
                // With no distance to travel there is no per-percent time to compute, so the timer
                // is stopped instead.
                if (mDifference == 0)
                {
                    StopTimer();
                }
                else
                {
                    mTimePerProcent = (double)time / mDifference;
                    startTimer();
                }
            }
            else
            {
                mPosition = data[0];
                this.UpdatePostionText();
                Console.WriteLine("received fixed position: " + mPosition.ToString());
                StopTimer();
            }
        }

        /// <summary>
        /// Stopping before Start restarts the running timer for the new move instead of adding a
        /// second timer.
        /// </summary>
        private void startTimer()
        {
            if (mTimer == null)
            {
                mTimer = new System.Timers.Timer(20);
                mTimer.AutoReset = true;
                mTimer.Elapsed += new System.Timers.ElapsedEventHandler(mTimer_Elapsed);
            }
            else
            {
                mTimer.Stop();
            }
            mTimer.Start();
        }

        /// <summary>
        /// Estimates the position from the time since mStartTime and clamps it at the target.
        /// Because mPosition is updated each tick, the final else branch runs once the target has
        /// been reached.
        /// </summary>
        void mTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            double ElapsedMs = DateTime.Now.Subtract(mStartTime).TotalMilliseconds;
            int calcPos = -1;
            if (mTargetPosition > mPosition)
            {
                // going up
                if (mStartPos < 2 && mCorrectionZero > 0)
                {
                    // From 0, the motor shows 0 for the first percent, then 1 until the zero
                    // correction plus the time to reach 2 has passed; after that the correction is
                    // removed from the elapsed time.
                    if (mStartPos == 0 && ElapsedMs < mTimePerProcent)
                    {
                        SetPositionFromTimer(0);
                        return;
                    }

                    if (ElapsedMs < (mTimePerProcent * (2 - mStartPos)) + mCorrectionZero)
                    {
                        SetPositionFromTimer(1);
                        return;
                    }

                    ElapsedMs -= mCorrectionZero;
                }
                // In the example above, 875 ms after a start at 20 gives round(20 + 10) = 30.
                calcPos = (int)Math.Round(mStartPos + ElapsedMs / mTimePerProcent);
                if (calcPos > 99 && mCorrectionHundred > 0)
                {
                    // correct last calculation step
                    ElapsedMs -= mCorrectionHundred;
                    // Near the top the hundred correction is removed, and the result is held at no
                    // less than 99. So at 7000 ms the position shows 99 rather than 100, and 100
                    // is only reached at 10000 ms.
                    calcPos = (int)Math.Round(mStartPos + ElapsedMs / mTimePerProcent);
                    if (calcPos < 99)
                        calcPos = 99;
                }
                if (calcPos > mTargetPosition)
                    calcPos = mTargetPosition;
                SetPositionFromTimer(calcPos);
            }
            else if (mTargetPosition < mPosition)
            {
                // going down                
                if (mStartPos > 98 && mCorrectionHundred > 0)
                {
                    // Mirror of the upward case: from 100 the motor shows 100, then 99 until the
                    // hundred correction has passed.
                    if (mStartPos == 100 && ElapsedMs < mTimePerProcent)
                    {
                        SetPositionFromTimer(100);
                        return;
                    }
                    if (ElapsedMs < mTimePerProcent * (mStartPos - 98) + mCorrectionHundred)
                    {
                        SetPositionFromTimer(99);
                        return;
                    }
                    ElapsedMs -= mCorrectionHundred;
                }

                calcPos = (int)Math.Round(mStartPos - ElapsedMs / mTimePerProcent);
                if (calcPos < 1 && mCorrectionZero > 0)
                {
                    // reset at 1% for down
                    ElapsedMs -= mCorrectionZero;
                    // The zero correction holds the estimate at 1 or more until it has elapsed.
                    calcPos = (int)Math.Round(mStartPos - ElapsedMs / mTimePerProcent);
                    if (calcPos > 1)
                        calcPos = 1;
                }
                if (calcPos < mTargetPosition)
                    calcPos = mTargetPosition;
                SetPositionFromTimer(calcPos);
            }            
            else
                StopTimer();
            
            // The event fires on every tick, even when the estimate has not changed.
            this.FireChangedEvent();
        }

        /// <summary>
        /// Reaching the target stops the timer before the text is refreshed.
        /// </summary>
        private void SetPositionFromTimer(int position)
        {
            mPosition = position;
            if (mPosition == mTargetPosition)
                StopTimer();
            this.UpdatePostionText();
        }

        private void StopTimer()
        {
            if (mTimer != null)
                mTimer.Stop();
        }

        private void FireChangedEvent()
        {
            if (this.MotorStatusChangedEvent != null)
                this.MotorStatusChangedEvent.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// True whenever the zero arrow is anything other than ARROW_NONE; the hundred arrow is not
        /// consulted.
        /// </summary>
        public bool IsDirectionEnabled
        {
            get
            {
                return this.ZeroArrow != MotorArrows.ARROW_NONE;
            }
        }
    }
}
