/*
 * Shows one device value as a TrackBar with three texts painted under it: the minimum on the left,
 * the current reading in bold in the middle and the maximum on the right. Initialize uses the
 * style and type codes to choose the raw range, the ticks and the end labels. SetLabel turns each
 * raw level into the current text and moves the clamped thumb. When the user lets go on a new
 * value, Changed is raised once and the slider disables itself. WndProc draws the texts after
 * every paint.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace be.cyladex.prosoft.diagnostics
{
    public class LabelSlider : TrackBar
    {
        Graphics mGraphics = null;

        int mStyle;
        int mType = 0;
        int mSignal;
        int mDecimals;
        float mMin;
        float mMax;
        /// <summary>
        /// Last value reported through Changed. Starting at -1 means the first release on any value
        /// raises the event.
        /// </summary>
        int mPrevVal = -1;
        string mUnit;
        string mRTUnit;
        int mPulsePerUnit;
        int mRTUnitsPerUnit;
        int mTimeBase; // s, min, h of d
        string mMinLabel = "";
        string mMaxLabel = "";
        string mCurLabel = "";
        bool mShowRealTime;
        /// <summary>
        /// When true, OnPaintOver crosses out the whole slider with a red X.
        /// </summary>
        public bool mIsInError = false;
        
        /// <summary>
        /// Raised with no arguments and invoked without a null check, so a handler must be attached
        /// before the user can move an enabled slider.
        /// </summary>
        internal event SliderChanged Changed;

        public bool IsInError
        {
            get { return mIsInError; }
            set { mIsInError = value; }
        }

        internal LabelSlider(int style, int type, int sign, int dec, float min, float max, string unit)
        {
            mStyle = style;
            mType = type;
            mSignal = sign;
            mDecimals = dec;
            mMax = max;
            mMin = min;
            mUnit = unit;
            Initialize();
        }

        /// <summary>
        /// Leaves mMin, mMax, mUnit and the pulse settings at 0 or null, so it suits only styles
        /// and types whose setup does not read them.
        /// </summary>
        internal LabelSlider(int style, int type)
        {
            mStyle = style;
            mType = type;
            Initialize();
        }

        internal LabelSlider(int style)
        {
            mStyle = style;
            Initialize();
        }

        /// <summary>
        /// Used for the pulse and energy types 8 and 9. The pulse, real-time and time base fields
        /// are read only by those branches of Initialize and SetLabel.
        /// </summary>
        public LabelSlider(int style, int type, string unit, string rtUnit, int decimals, int PulsePerUnit, int RTUnitsPerUnit, bool ShowRealTime, int TimeBase)
        {
            this.mStyle = style;
            this.mType = type;
            this.mUnit = unit;
            this.mRTUnit = rtUnit;
            this.mDecimals = decimals;
            this.mPulsePerUnit = PulsePerUnit;
            this.mRTUnitsPerUnit = RTUnitsPerUnit;
            this.mShowRealTime = ShowRealTime;
            this.mTimeBase = TimeBase;
            Initialize();
        }

        private void Initialize()
        {
            // Reading Handle creates the window handle if it does not exist yet.
            mGraphics = Graphics.FromHwnd(this.Handle);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            // Mouse-up and key-up share one handler, so a change is reported when the user lets
            // go, not on every thumb movement.
            this.MouseUp += new MouseEventHandler(LabelSlider_KeyUp);
            this.KeyUp += new KeyEventHandler(LabelSlider_KeyUp);
            InitializeComponent();

            // Styles not listed here keep TrackBar's default range and empty end labels, and stay
            // enabled.
            switch (mStyle)
            {
                case 2:
                case 42:
                case 220:
                    SetPercentage();
                    break;

                case 20:
                    //temperatuur slider
                    switch (mType)
                    {
                        // Raw temperature is in tenths of a kelvin (SetLabel shows level/10 −
                        // 273), so 2330..3530 covers −40..+80 °C. A tick every 240 gives five
                        // steps of 24 degrees.
                        case 1: //Temperatuur sensor
                        case 6:
                        case 12:
                        case 101: //Bistabiel relais met temp
                        case 104: //temp relais
                        case 105: //temp relais
                        case 106:
                             mMinLabel = "-40°C";
                            mMaxLabel = "+80°C";
                            Minimum = 2330; Maximum = 3530;
                            TickFrequency = 240;
                            SmallChange = 1; LargeChange = 10;
                            break;
                        case 2: //Licht % sensor
                            SetPercentage();
                            break;
                        case 7:
                        case 102:
                        case 107:
                            mMinLabel = mMin.ToString() + mUnit;
                            mMaxLabel = mMax.ToString() + mUnit;
                            Minimum = 0;
                            SmallChange = 1; LargeChange = 10;
                            // Raw span per signal type. SetLabel scales back to mMin..mMax with
                            // the same 1023, 880 and 176..880 spans. An unlisted signal leaves
                            // Maximum unchanged.
                            switch (mSignal)
                            {
                                case 0: //4-20mA
                                case 1: //0-10 V
                                    Maximum = 1023;  
                                    TickFrequency = 64;
                                    break;
                                case 2: //0-5 V
                                    Maximum = 880; 
                                    TickFrequency = (int)(Maximum / 16);
                                    break;
                                case 3: //1-5 V
                                    Maximum = 880; Minimum = 176;
                                    TickFrequency = (int)(Maximum / 8.5);
                                    break;
                            }
                            break;
                        case 8: //pulse sensor
                        case 9: //Energy sensor
                            if (mShowRealTime)
                                mMinLabel = "0" + mRTUnit;
                            else
                                mMinLabel = "0" + mUnit;

                            Minimum = 0;

                            SmallChange = 1; LargeChange = 10;
                            // Builds the largest displayable number from nines: one integer digit,
                            // then mDecimals nines after the current culture's decimal separator.
                            // double.Parse below also uses the current culture, so it reads the
                            // number back.
                            string labelMax = "9";
                            if (mDecimals > 0)
                            {
                                labelMax += System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                                for (int i = 0; i < mDecimals; i++) labelMax += "9";
                            }
                            // Pads with leading nines until number plus unit is 6 characters,
                            // strips the unit and scales by pulses per unit. Example: 1 decimal,
                            // unit "kWh" and 1000 pulses per unit give "9.9kWh", then 9.9 × 1000 =
                            // 9900 as Maximum; the end label keeps only the number.
                            if (!mShowRealTime)
                            {
                                labelMax += mUnit;
                                while (labelMax.Length < 6) labelMax = "9" + labelMax;

                                if (mUnit != "")
                                    labelMax = labelMax.Replace(mUnit, "");

                                Maximum = (int)(double.Parse(labelMax) * mPulsePerUnit);
                                TickFrequency = Maximum / 10;
                            }
                            else
                            {
                                while (labelMax.Length < 6 - mRTUnit.Length) labelMax = "9" + labelMax;
                                // Real-time display inverts SetLabel's rate conversion: the nines
                                // value, read in mRTUnit per time base, becomes a raw level. The
                                // padding leaves room for mRTUnit within 6 characters.
                                Maximum = (int)(double.Parse(labelMax) * 3600 * mPulsePerUnit / ((double)mRTUnitsPerUnit * GetSecondsPerTimeBase(mTimeBase)));
                                TickFrequency = Maximum / 10;

                                double maxTime = GetSecondsPerTimeBase(mTimeBase);

                                double maxPerc = 0;
                                double maxPulse = 0;
                                try
                                {
                                    // A second ceiling in real-time units. Put through the Maximum
                                    // formula below, the factors cancel to a raw level of about 5
                                    // × 3600 = 18000. Example: time base 1, 1 RT unit per unit and
                                    // 1000 pulses per unit give 0.005, and 0.005 × 3600 × 1000 / 1
                                    // = 18000.
                                    maxPerc = 5 * maxTime * mRTUnitsPerUnit / mPulsePerUnit;
                                    maxPulse = double.Parse(labelMax);
                                }
                                catch (Exception E)
                                { /*out of bounderies for double or incorrect conversion */ }

                                // The smaller ceiling wins. When maxPerc wins, the end label is
                                // rebuilt from it with exactly mDecimals digits, a "." separator
                                // and no grouping.
                                if (maxPerc < maxPulse)
                                {
                                    Maximum = (int)(maxPerc * 3600 * mPulsePerUnit / ((double)mRTUnitsPerUnit * GetSecondsPerTimeBase(mTimeBase)));
                                    TickFrequency = Maximum / 10;

                                    // formatting
                                    System.Globalization.NumberFormatInfo nf = new System.Globalization.NumberFormatInfo();
                                    nf.NumberDecimalSeparator = ".";
                                    nf.NumberDecimalDigits = mDecimals;
                                    nf.NumberGroupSeparator = "";
                                    if (mDecimals > 0)
                                    {
                                        string format = "0.";
                                        for (int i = 0; i < mDecimals; i++)
                                            format += "0";

                                        labelMax = maxPerc.ToString(format, nf);
                                    }
                                    else labelMax = maxPerc.ToString(nf);
                                }
                                labelMax += mRTUnit;
                            }
                            mMaxLabel = labelMax;
                            
                            break;

                        default:
                            mMinLabel = "0L";
                            mMaxLabel = "99999L";
                            Minimum = 0; Maximum = 200;
                            TickFrequency = 20;
                            SmallChange = 1; LargeChange = 10;
                            break;
                    }
                    this.Enabled = false;
                    break;
            }
        }

        private void SetPercentage()
        {
            mMinLabel = "0%"; mMaxLabel = "100%";
            TickFrequency = 10;
            Minimum = 0; Maximum = 100;
            SmallChange = 1; LargeChange = 10;
        }

        /// <summary>
        /// Reports only a value that differs from the last reported one. It then disables the
        /// slider, so no further input is taken until SetLabel enables it again.
        /// </summary>
        void LabelSlider_KeyUp(object sender, EventArgs e)
        {
            if (mPrevVal != this.Value)
            {
                mPrevVal = this.Value;
                Changed();
                this.Enabled = false;
                this.Refresh();
            }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            // 0xF is WM_PAINT. After the TrackBar has drawn itself, the text overlay is drawn on
            // top through a Graphics for the same window.
            if (m.Msg == 0xF)
            {
                using (Graphics g = Graphics.FromHwndInternal(m.HWnd))
                {
                    OnPaintOver(new PaintEventArgs(g, this.ClientRectangle));
                }
            }
        }

        /// <summary>
        /// Uses a fixed 200 × 45 layout. The strip at y 30..45 is cleared, the minimum is
        /// left-aligned and the maximum is right-aligned to the control width. The current text is
        /// centred on x = 100, so a 40-pixel-wide text starts at x = 80.
        /// </summary>
        protected virtual void OnPaintOver(PaintEventArgs e)
        {
            e.Graphics.FillRectangle(new SolidBrush(SystemColors.Control), 0, 30, 200, 15);

            int XPosMinLabel = 0; //links uitgelijnd
            SizeF stringSize = e.Graphics.MeasureString(mCurLabel, new Font("Arial", 8, FontStyle.Bold));
            int XPosCurLabel = (int)(100 - stringSize.Width / 2);
            stringSize = e.Graphics.MeasureString(mMaxLabel, new Font("Arial", 8));
            int XPosMaxLabel = (int)(this.Width - stringSize.Width - 0);
            
            e.Graphics.DrawString(mMinLabel, new Font("Arial", 8), new SolidBrush(Color.Black), XPosMinLabel, 30);
            e.Graphics.DrawString(mCurLabel, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Color.Black), XPosCurLabel, 30);
            e.Graphics.DrawString(mMaxLabel, new Font("Arial", 8), new SolidBrush(Color.Black), XPosMaxLabel, 30);

            if (mIsInError)
            {
                Pen pen = new Pen(Brushes.Red, 3);
                e.Graphics.DrawLine(pen, new Point(0, 0), new Point(200, 45));
                e.Graphics.DrawLine(pen, new Point(0, 45), new Point(200, 0));
                pen.Dispose();
            }
        }

        /// <summary>
        /// mLvl is the raw level. mtarget is read only for type 106, whose text and thumb show the
        /// target instead.
        /// </summary>
        internal void SetLabel(int mLvl, int mtarget)
        {
            bool usetarget = false;
            // Percentage styles show the level unchanged and are the only case that enables the
            // slider for input.
            switch (mStyle)
            {
                case 2:
                case 42:
                case 220:
                    //enkel licht
                    this.Enabled = true;
                    mCurLabel = mLvl.ToString() + "%";
                    break;
                default:
                    this.Enabled = false;
                    // Levels of 32512 and up are status codes, named in the else branch. The
                    // exception is pulse and energy types without real-time display, where such
                    // levels are ordinary counts.
                    if ((mLvl < 32512) || (((mType == 8) || (mType == 9)) && (!mShowRealTime)))
                    {
                        switch (mType)
                        {
                            case 106:
                                usetarget = true;
                                // Same tenths-of-a-kelvin scale as the range: 2950 gives 295.0 −
                                // 273 = 22 °C, rounded to one decimal. A value above 16127 shows
                                // as an error.
                                if (mtarget > 16127) mCurLabel = "Error";
                                else
                                {
                                    mCurLabel = Math.Round(((mtarget / 10.0) - 273), 1) + "°C";
                                }
                                break;

                            case 1:
                            case 6:
                            case 12:
                            case 101: //temp RelaisBistabielMetTemp
                            case 104:
                            case 105:
                                if (mLvl > 16127) mCurLabel = "Error";
                                else
                                {
                                    mCurLabel = Math.Round(((mLvl / 10.0) - 273), 1) + "°C";
                                }
                                break;
                            case 2:
                                if (mLvl > 100) mCurLabel = "Error";
                                else mCurLabel = mLvl + "%";
                                break;
                            case 7:
                            case 102: //CO2 ReleaisMetCO2
                            case 107: //CO2 ReleaisMetCO2
                                if (mLvl > 1023)
                                {
                                    mCurLabel = "Error";
                                }
                                else
                                {
                                    // Maps the signal's raw span linearly onto mMin..mMax. Example
                                    // for 1–5 V with mMin 0 and mMax 2000: level 528 gives (528 −
                                    // 176) / 704 × 2000 = 1000. An unlisted signal leaves the
                                    // value at 0.
                                    float curCO = 0;
                                    if (mSignal == 1 || mSignal == 0)
                                    {
                                        curCO = (float)(((mMax - mMin) / (1023.0)) * mLvl + mMin); //max=1023
                                    }
                                    else if (mSignal == 2)
                                    {
                                        curCO = (float)(((mMax - mMin) / (880.0)) * mLvl + mMin); //max= 880 
                                    }
                                    else if (mSignal == 3)
                                    {
                                        curCO = (float)(((mMax - mMin) / (704.0f)) * (mLvl - 176) + mMin); //max =704
                                    }

                                    // A value outside mMin..mMax is still shown, wrapped in a
                                    // too-high or too-low message. For example, level 100 on a 1–5
                                    // V signal falls below mMin.
                                    bool badValue = false;
                                    string serror = "";
                                    if (curCO > mMax)
                                    {
                                        badValue = true;
                                        serror = "Value to High (";
                                    }
                                    else if (curCO < mMin)
                                    {
                                        badValue = true;
                                        serror = "Value to low (";
                                    }

                                    // Rounds to mDecimals places. The formats give one or two
                                    // decimals, so more than two decimals show as two.
                                    double rounded = Math.Round(curCO, mDecimals);
                                    string decStr = rounded.ToString() ?? "";
                                    if (mDecimals > 0)
                                    {
                                        if (mDecimals == 1)
                                            decStr = rounded.ToString("0.0");
                                        else
                                            decStr = rounded.ToString("0.00");
                                    }

                                    if (badValue)
                                        mCurLabel = serror + " " + decStr + " " + mUnit + " )";
                                    else
                                        mCurLabel = decStr + mUnit;
                                }

                                break;

                            case 8:
                            case 9:
                                // Real-time display scales by RT units per unit and the time base,
                                // the inverse of Initialize's Maximum formula. Otherwise the value
                                // is level / pulses per unit; for example, 2500 with 1000 pulses
                                // per unit gives 2.5.
                                double rDec = 0;
                                if (mShowRealTime)
                                {
                                    rDec = (double)mLvl * ((double)mRTUnitsPerUnit * GetSecondsPerTimeBase(mTimeBase)) / (3600.0 * mPulsePerUnit);
                                }
                                else
                                    rDec = (double)mLvl / mPulsePerUnit;

                                double rRounded = Math.Round(rDec, mDecimals);

                                string rStr = rRounded.ToString() ?? "";
                                if (mDecimals > 0)
                                {
                                    if (mDecimals == 1)
                                        rStr = rRounded.ToString("0.0");
                                    else
                                        rStr = rRounded.ToString("0.00");
                                }
                                if (mShowRealTime)
                                    mCurLabel = rStr + mRTUnit;
                                else
                                    mCurLabel = rStr + mUnit;

                                break;

                            // 254 and 255 are named states and 201..253 are errors. 0..200 are
                            // passed to ProsoftClass.ConvertSensValToLux and shown with an L
                            // suffix.
                            default:
                                if (mLvl == 255)
                                    mCurLabel = "Data ?";
                                else if (mLvl == 254)
                                    mCurLabel = "Sens ?";
                                else if (mLvl > 200) mCurLabel = "Error";
                                else
                                    mCurLabel = be.cyladex.nbtbase.classes.ProsoftClass.ConvertSensValToLux(mLvl) + "L";

                                break;
                        }
                    }
                    else
                    {
                        switch (mLvl)
                        {
                            case 32767: //0xff|0x80
                                mCurLabel = "Data?";
                                break;
                            case 32762: //0x7A|0x80
                                mCurLabel = "Loop?";
                                break;
                            case 32763: //0x7B|0x80
                                mCurLabel = "Wait.";
                                break;
                            case 32766: //0x7E|0x80
                                mCurLabel = "Sens?";
                                break;
                            case 32764: //0x7C|0x80
                                mCurLabel = "Power?";
                                break;
                            case 32752:
                                mCurLabel = "Version?";
                                break;
                            case 32761:
                                mCurLabel = "Slave?";
                                break;
                            default:
                                mCurLabel = "Error";
                                break;
                        }
                    }
                    break;
            }
            int WaardeOmTeTonen = mLvl;
            if (usetarget) WaardeOmTeTonen = mtarget;

            // TrackBar.Value throws outside Minimum..Maximum, so the level is clamped. For
            // example, status code 32767 on a temperature slider puts the thumb at 3530.
            if (WaardeOmTeTonen < Minimum) Value = Minimum;
            else if (WaardeOmTeTonen > Maximum) Value = Maximum;
            else Value = WaardeOmTeTonen;
        }

        /// <summary>
        /// The cast keeps only the low 8 bits. The 0..100 percentage range fits; larger values
        /// wrap.
        /// </summary>
        internal byte GetValue()
        {
            return (byte)Value;
        }

        /// <summary>
        /// Codes 1..4 mean second, minute, hour and day; any other code counts as one second.
        /// </summary>
        private int GetSecondsPerTimeBase(int timebase)
        {
            int secondsPerTime = 1;
            switch (timebase)
            {
                case 1:
                    secondsPerTime = 1;
                    break;
                case 2:						
                    secondsPerTime = 60;
                    break;
                case 3:
                    secondsPerTime = 3600;
                    break;
                case 4:
                    secondsPerTime = 60 * 60 * 24;
                    break;
            }
            return secondsPerTime;
        }

        public bool R { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
