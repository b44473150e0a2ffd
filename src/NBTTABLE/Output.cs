using System;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Resources;
using be.cyladex.print.print;

namespace NBTTABLE
{
    /// <summary>
    /// A single output declaration, use as part of an O-Interface
    /// </summary>
    [Serializable]
    public class Output: IPrintable
    {
        private String name;
        private Int32 icon;
        private Int32 mPower;
        private Int32 mPulsetime;
        private Int32 room;

        [OptionalField]
        public Int32 mRuntime;
        [OptionalField]
        public bool mOption = true;
        [OptionalField]
        public Int32 mCentrale;
        [OptionalField]
        public Int32 mFanDimSetting;

        /// <summary>
        /// An output always reports one page.
        /// </summary>
        public Int32 RequiredPages { get { return 1; } }

        /// <summary>
        /// Create an output object
        /// </summary>
        public Output(Int32 cen)
        {
            name = "";
            icon = 0;
            mPower = 0;
            // Only this constructor sets a default run time of 60; the six-argument one leaves
            // mRuntime at 0 and mOption at true.
            mRuntime = 60;
            mPulsetime = 0;
            room = 0;
            mCentrale = cen;
        }

        /// <summary>
        /// Create an output object
        /// </summary>
        /// <param name="Name">The name</param>
        /// <param name="Icon">The icon</param>
        /// <param name="Power">The power</param>
        /// <param name="PulseTime">The pulse time</param>
        /// <param name="Room">The room nr</param>
        public Output(String Name, Int32 Icon, Int32 Power, Int32 PulseTime,Int32 Room, Int32 cen)
        {
            this.name = Name;
            this.icon = Icon;
            this.mPower = Power;
            this.mPulsetime = PulseTime;
            this.room = Room;
            mCentrale = cen;
        }

        /// <summary>
        /// Create an output object
        /// </summary>
        /// <param name="Name">The name</param>
        /// <param name="Icon">The icon</param>
        /// <param name="Power">The power</param>
        /// <param name="PulseTime">The pulse time</param>
        /// <param name="Room">The room nr</param>
        /// <param name="runtime">Run time of the term (for curtains)</param>
        /// <param name="opt">Option (for dimmers)</param>
        public Output(String Name, Int32 Icon, Int32 Power, Int32 PulseTime, Int32 Room, Int32 runtime, bool opt, Int32 cen)
        {
            this.name = Name;
            this.icon = Icon;
            this.mPower = Power;
            this.mPulsetime = PulseTime;
            this.room = Room;
            this.mRuntime=runtime;
            this.mOption = opt;
            mCentrale = cen;
        }
        /// <summary>
        /// Get the name of the Output object
        /// </summary>
        /// <returns></returns>
        public String GetName() {
            // The stored name is kept as given; only the returned copy is trimmed.
            return name.Trim();
        }
        /// <summary>
        /// Get the icon of the output object
        /// </summary>
        /// <returns></returns>
        public Int32 GetIcon() {
            return icon;
        }
        /// <summary>
        /// Get the room number of the output object
        /// </summary>
        /// <returns></returns>
        public Int32 GetRoom()
        {
            return room;
        }
        /// <summary>
        /// Set the room number of the output object
        /// </summary>
        /// <param name="nr"></param>
        public void SetRoom(Int32 nr)
        {
            room=nr;
        }
        /// <summary>
        /// Set the icon of the oputput object
        /// </summary>
        /// <param name="ic"></param>
        public void SetIcon(Int32 ic)
        {
            icon=ic;
        }
        /// <summary>
        /// Set the name of the output object
        /// </summary>
        /// <param name="n"></param>
        public void SetName(string n)
        {
            name=n;
        }
        /// <summary>
        /// Get the pulse time
        /// </summary>
        /// <returns></returns>
        public Int32 GetPulseTime()
        {
            return mPulsetime;
        }
        /// <summary>
        /// Get the power of the motor
        /// </summary>
        /// <returns></returns>
        public Int32 GetPower()
        {
            return mPower;
        }
        /// <summary>
        /// Set the power of the motor
        /// </summary>
        /// <param name="pow"></param>
        public void SetPower(Int32 pow)
        {
            mPower = pow;
        }
        /// <summary>
        /// Set the pulse time of a motor
        /// </summary>
        /// <param name="pulse"></param>
        public void SetPulseTime(Int32 pulse)
        {
            mPulsetime = pulse;
        }

        /// <summary>
        /// Print the output
        /// </summary>
        /// <param name="element">The print element</param>
        /// <param name="tabel">The doip table</param>
        /// <param name="key">The key</param>
        /// <param name="extended">Extended printing</param>
        /// <param name="page">The page currently printing</param>
        public void Print(PrintElement element, be.cyladex.nbtfile.doip.DoipTable tabel, int key, bool extended, int page)
        {
        }

        /// <summary>
        /// Clones the ouput object
        /// </summary>
        /// <returns></returns>
        public Output Clone()
        {
            // The three-argument-short constructor is avoided so that run time and option are
            // carried into the clone.
            return new Output(name, icon, mPower, mPulsetime, room,mRuntime,mOption, mCentrale);
        }

        internal be.cyladex.nbtfile.doip.motors.TTMotor ConvertToTTMotor(be.cyladex.nbtbase.constants.Interfaces motorInterface, int load)
        {
            // The central unit is cut to a byte and the load to a short, so values above those
            // ranges wrap.
            return be.cyladex.nbtfile.doip.motors.TTMotor.CreateMotor(motorInterface, name, icon, room, (byte)mCentrale, (short)load, mPower, mPulsetime, mRuntime);
        }

        internal be.cyladex.nbtfile.doip.TTDimmer ConvertToTTDimmer(int load)
        {
            // Dimmers are always converted with 0 as their last argument.
            return new be.cyladex.nbtfile.doip.TTDimmer(name, icon, room, (byte)mCentrale, (short)load, mPower, mOption, 0);
        }

        /// <summary>
        /// Relays carry no run time or pulse time.
        /// </summary>
        internal be.cyladex.nbtfile.doip.TTRelay ConvertToTTRelay(int load)
        {
            return new be.cyladex.nbtfile.doip.TTRelay(name, icon, room, (byte)mCentrale, (short)load, mPower, mOption);
        }
    }
}
