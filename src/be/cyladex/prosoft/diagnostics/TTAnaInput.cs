using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.nbtbase;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.classes;

namespace be.cyladex.prosoft.diagnostics
{
    public partial class TTAnaInput : TTDiagDevice
    {
        private LabelSlider mBar;
        private int mType;

        // ANALOG GENERAL
        private int mSignalType;
        private int mDecimals;

        // ANALOG_CURRENT / ANALOG_VOLTAGE
        private float mMin;
        private float mMax;

        // CURRENT / VOLTAGE
        private string mUnit;

        // COUNTER
        private int mPulsePerUnit;
        private int mRTUnitsPerUnit;

        // COUNTER
        private int mTimeBase;
        private string mRTUnit;
        private bool mShowRealTime;

        /// <summary>
        /// Used for input types that need no analog or counter settings. They get the basic slider.
        /// </summary>
        public TTAnaInput(string name, byte cen, short ld, int opt, UpdateCallback updateToParentMethod)
            : base(name, new TTAdres(cen, (byte)20, ld), 500, 45, updateToParentMethod)
        {
            SetBasicFields(opt);
            CreateSlider();
        }

        /// <summary>
        /// Analog input with signal type, decimals, range and unit.
        /// </summary>
        public TTAnaInput(string name, byte cen, short ld, int opt, int sign, int dec, float min, float max, string unit, UpdateCallback updateToParentMethod)
            : base(name, new TTAdres(cen, (byte)20, ld), 500, 45, updateToParentMethod)
        {
            SetBasicFields(opt);
            mMax = max;
            mMin = min;
            mSignalType = sign;
            mDecimals = dec;
            mUnit = unit;
            CreateSlider();
        }

        /// <summary>
        /// Counter input with pulse scaling, units, real-time display flag and time base.
        /// </summary>
        public TTAnaInput(string name, byte cen, short ld, int opt, int pulseperunit, string unit, string rtunit, int dec, bool showrealtime, int rtunitsperunit, int timebase, UpdateCallback updateToParentMethod)
            : base(name, new TTAdres(cen, (byte)20, ld), 500, 45, updateToParentMethod)
        {
            SetBasicFields(opt);
            mPulsePerUnit = pulseperunit;
            mUnit = unit;
            mRTUnit = rtunit;
            mDecimals = dec;
            mShowRealTime = showrealtime;
            mRTUnitsPerUnit = rtunitsperunit;
            mTimeBase = timebase;
            CreateSlider();
        }

        /// <summary>
        /// The slider fills a 200 px feedback zone on the left. The name and error text start 2 px
        /// to its right.
        /// </summary>
        private void SetBasicFields(int opt)
        {
            mType = opt;
            mFeedbackZoneWidth = 200;
            mNameLeftMargin = 202;
            mErrorMessageLeftMargin = 202;
            mErrorMessageTopMargin = 29;            
        }

        private void CreateSlider()
        {
            // The type picks the slider constructor: 8 and 9 are counters; 7, 102 and 107 are
            // analog; anything else gets the basic slider.
            switch (mType)
            {
                case 8: // counter
                case 9:
                    mBar = new LabelSlider(20, mType, mUnit, mRTUnit, mDecimals, mPulsePerUnit, mRTUnitsPerUnit, mShowRealTime, mTimeBase);
                    break;
                case 7: // analoog
                case 102: // analoog current
                case 107: // analog voltage
                    mBar = new LabelSlider(20, mType, mSignalType, mDecimals, mMin, mMax, mUnit);
                    break;
                default:
                    mBar = new LabelSlider(20, mType); 
                    break;
            }

            this.Controls.Add(mBar);
            mBar.Bounds = new Rectangle(new Point(0, 0), new Size(mFeedbackZoneWidth, Height));
            mBar.Changed += new SliderChanged(mBar_Changed);
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        protected override void OnPaintOver(System.Windows.Forms.PaintEventArgs e)
        {
        }

        public override void SetState(byte errorLengte, byte[] data)
        {
            try
            {
                if (data == null)
                {
                    return;
                }

                int level;
                // A counter without real-time display reads a 32-bit big-endian total from bytes
                // 16 to 19. Every other case reads 16 bits from bytes 0 and 1. For example, 0x01
                // 0x02 gives 258. A counter frame shorter than 20 bytes throws, and the outer
                // catch then skips the refresh.
                if ((mType == 8 || mType == 9) && !mShowRealTime)
                {
                    level = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                }
                else
                    level = (data[0] << 8) | data[1];

                // Second value, big-endian from bytes 2 and 3.
                int target = (data[2] << 8) | data[3];

                mBar.SetLabel(level, target);

                try
                {
                    // The error code sits errorLengte bytes from the end, and 0 and 0x80 both
                    // count as no error. With errorLengte 0 the index is past the end. The inner
                    // catch then keeps the previous error state, and the refresh still runs.
                    byte error = data[data.Length - errorLengte];
                    if (error > 0 && error != 0x80)
                    {
                        mIsInError = true;
                        mBar.IsInError = true;
                        mErrorMessage = "ERROR: " + InterfaceStatus.GetErrorString(error, false);
                    }
                    else
                    {
                        mIsInError = false;
                        mBar.IsInError = false;
                        mErrorMessage = "";
                    }

                    error = data[data.Length - errorLengte];
                    // With no error code and errorLengte above 1, the last errorLengte - 2 bytes
                    // are shown as ASCII text. For example, errorLengte 5 shows the last 3 bytes.
                    if (errorLengte > 1 && !mIsInError)
                    {
                        byte[] errorMessage = new byte[errorLengte - 2];
                        Array.Copy(data, data.Length - errorMessage.Length, errorMessage, 0, errorMessage.Length);
                        mIsInError = true;
                        mErrorMessage = "HVAC ERROR: ";
                        mErrorMessage += System.Text.Encoding.ASCII.GetString(errorMessage);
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
        /// The cast keeps only the low 8 bits of the slider value, so 300 would be sent as 44.
        /// </summary>
        internal override byte[] GetSetting()
        {
            // Setpoint get
            return new byte[] { (byte)mBar.GetValue() };
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
        }

        /// <summary>
        /// A slider change reports this device's address to the parent, if a callback was given.
        /// </summary>
        private void mBar_Changed()
        {
            if (UpdateToParent != null)
                UpdateToParent(mAdres);
        }

        /// <summary>
        /// Clone picks the constructor by type. Type 11 also copies the analog settings, but
        /// CreateSlider still builds the basic slider for it.
        /// </summary>
        public override object Clone()
        {
            TTAnaInput newItem;
            if (mType == 7 ||
                mType == 102 ||    
                mType == 11 ||
                mType == 107
                )
            {
                newItem = new TTAnaInput(Name, Address.Centrale, Address.mNr, mType, mSignalType, mDecimals, mMin, mMax, mUnit, UpdateToParent);
            }
            else if (mType == 9 || mType == 8)
            {
                newItem = new TTAnaInput(Name,  Address.Centrale, Address.mNr, mType, mPulsePerUnit, mUnit, mRTUnit, mDecimals, mShowRealTime, mRTUnitsPerUnit, mTimeBase, UpdateToParent);
            } 
            else
                newItem = new TTAnaInput(Name, Address.Centrale, Address.mNr, mType, UpdateToParent);

            return newItem;
        }
    }
}
