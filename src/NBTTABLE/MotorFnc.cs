/*
 * Holds a named motor function built from two FncSet values, one for direction and one for power,
 * plus a motor type. The name-only constructor gives the power set a Dla of 60. Clone deep-copies
 * the object through binary serialization. ConvertToTTMotorFnc builds a TTMotorFnc from the relay
 * found by the direction load, and GetKey packs an address into one int.
 */
using System;
using be.cyladex.nbtbase.classes;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using be.cyladex.print.print;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.motors;
namespace NBTTABLE
{
    [Serializable()]
    public class MotorFnc : TTObject, ICloneable, IPrintable
    {
        /// <summary>
        /// OptionalField lets data serialized without this field still deserialize, in which case
        /// the field is left at 0.
        /// </summary>
        [OptionalField()]
        private int mMotorType = 0;
        private FncSet mDirection;
        private FncSet mPower;
        
        public int RequiredPages
        {
            get { return 1; }
        }

        public MotorFnc(FncSet dir, FncSet pwr, string name) : base(name)
        {
            mDirection = dir;
            mPower = pwr;
        }

        public MotorFnc(string name) : base(name)
        {
            this.mDirection = new FncSet();
            this.mPower = new FncSet();
            this.mPower.SetDla(60);
        }

        public FncSet GetDirection()
        {
            return this.mDirection;
        }

        public FncSet GetPower()
        {
            return this.mPower;
        }

        public int GetMotorType()
        {
            return this.mMotorType;
        }

        public MotorFnc Clone()
        {
            //Serialize the source.
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            bf.Serialize(ms, this);

            //Create a copy using deserialization.
            ms.Position = 0;
            return (MotorFnc)bf.Deserialize(ms);
        }

        public void SetDirection(FncSet fncSet)
        {
            this.mDirection = fncSet;
        }

        public void SetPower(FncSet fncSet)
        {
            this.mPower = fncSet;
        }

        public void SetMotorType(int type)
        {
            this.mMotorType = type;
        }

        #region Printable methods
        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
        }   
        #endregion

        internal TTMotorFnc ConvertToTTMotorFnc(short nr, DoipTable tabel)
        {
            byte test = 0;
            // A central of 0 is treated as 1, both here and by writing back into the two FncSets,
            // so calling this method can change mCen in the stored sets.
            if (mCentrale == 0) test = 1;
            else test = (byte)mCentrale;
            if (mDirection.mCen == 0) mDirection.mCen = 1;
            if (mPower.mCen == 0) mPower.mCen = 1;

            // The relay looked up from the direction's load and central supplies the icon and room
            // of the new function, and the power set's Dla is passed as the last argument.
            TTRelay relay = tabel.GetRelay(this.mDirection.GetLd(), this.mDirection.mCen);
                
            TTMotorFnc fnc = new TTMotorFnc(String.Copy(this.Name), relay.Icon, relay.Room, test , nr, 0, 0,this.mPower.GetDla());
            if (this.mDirection != null)
            {
                // A load of -1 leaves this function set as the TTMotorFnc constructor made it.
                if (this.mDirection.GetLd() != -1)
                {
                    fnc.FunctionSet1.mFnc = (byte)this.mDirection.GetFnc();
                    fnc.FunctionSet1.Centrale = test;
                    // The cast through byte keeps only the low 8 bits, so a load of 300 becomes
                    // 44.
                    fnc.FunctionSet1.Load = (short)(byte)this.mDirection.GetLd();
                }
            }

            if (mPower != null)
            {
                if (this.mPower.GetLd() != -1)
                {
                    fnc.FunctionSet2.mFnc = (byte)this.mPower.GetFnc();
                    fnc.FunctionSet2.Centrale = test;
                    fnc.FunctionSet2.Load = (short)(byte)this.mPower.GetLd();
                }
            }
            return fnc;
        }

        internal static int GetKey(TTAdres adr)
        {
            // The central goes into the bits above 16 and the number into the low 16 bits. For
            // central 2 and number 5 the key is 0x20005, that is 131077, and a number of -1
            // becomes 65535 through the ushort cast.
            return (adr.Centrale << 16) | (ushort)adr.mNr;
        }
    }
}
