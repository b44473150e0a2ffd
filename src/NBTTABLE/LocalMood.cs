/*
 * Holds a mood made of output function sets, an integer toggle and a function number, and converts
 * it into a TTLocalMood for a DoipTable. The name constructor fills ten empty FncSets with room 0
 * and icon 7, while the full constructor stores the caller's array reference as given.
 * ConvertToTTLocalmood converts each output, records which ones came out nonzero, and for function
 * 9 copies those outputs' delays into a ten-slot array.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.Resources;
using System.IO;

using be.cyladex.nbtfile.doip;

using be.cyladex.print.print;
using be.cyladex.resources.Resources;
using be.cyladex.nbtbase.classes;

namespace NBTTABLE
{
    /// <summary>
    /// Local mood: ten output FncSets, a toggle flag and a function number.
    /// </summary>
    [Serializable()] 
    public class LocalMood : Function , System.ICloneable , IPrintable
    {
        /// <summary>
        /// Ten entries after the name constructor; the other constructor keeps whatever length the
        /// caller passed.
        /// </summary>
        FncSet[] mOutput;
        int mToggle;
        public int mFnc;

        #region IPrintable Members

        public int RequiredPages
        {
            get { return 1; }
        }
        
        #endregion
             
        public LocalMood(FncSet[] output, int toggle, int room,int icon,string name,int fnc)
            : base(name,icon,room)
        {
            mOutput = output;
            mToggle=toggle;
            mFnc = fnc;
        }

        public LocalMood(String name)
            : base(name)
        {
            this.mRoom = 0;
            this.mIcon = 7;
            mOutput = new FncSet[10];
            for(int i=0;i<10;i++)
                    mOutput[i] = new FncSet();
            // Toggle is stored as an int; any nonzero value reads as true.
            mToggle=1;
        }
        public Boolean GetToggle() {
            if (mToggle == 0) return false;
            return true;

        }
        /// <summary>
        /// Returns the raw stored value, which may be any nonzero number from the full constructor,
        /// while SetToggle only ever writes 1 or 0.
        /// </summary>
        public int GetIntToggle() { return mToggle; }
        public void SetToggle(Boolean to) { if (to) mToggle = 1; else mToggle = 0; }
        public FncSet GetOutput(int nr) { return mOutput[nr]; }
        public void SetOutput(int nr, FncSet fncs) { mOutput[nr] = fncs; }

        /// <summary>
        /// Deep copy through binary serialization: every referenced FncSet must be serializable or
        /// Serialize throws.
        /// </summary>
        public LocalMood Clone()
         {
             BinaryFormatter formatter = new BinaryFormatter();
             MemoryStream stream = new MemoryStream();
             formatter.Serialize(stream,this);

             stream.Position = 0;

             return (LocalMood)formatter.Deserialize(stream);
         }

        #region IPrintable Members

        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            
        }

        #endregion

        internal TTLocalMood ConvertToTTLocalmood(DoipTable doipt, int fnc, int nr)
        {
			// Number and function come from the parameters, not from mFnc, and nr is narrowed to
			// Int16.
			TTLocalMood tlm = new TTLocalMood(string.Copy(this.Name), (Int16)nr, fnc);
            tlm.mToggle = this.GetToggle();
            tlm.Room = this.GetRoom();
            tlm.Icon = this.GetIcon();
            tlm.Centrale = (Byte)this.mCentrale;            
			List<int> delayindex = new List<int>();
            for (int i = 0; i < this.mOutput.Length; i++)
			{
				// Only outputs that convert to a nonzero function are remembered for delays.
				tlm.mOutput[i] = GConvertor.ConvertFncSet(this.mOutput[i], false, 0, true, doipt);
				if (tlm.mOutput[i].mFnc != 0)
					delayindex.Add(i);
			}

            // Only function 9 carries delays; ten slots, and those without a used output stay 0.
            // Delays come from the source outputs, not the converted ones.
            if (fnc == 9)
            {
                tlm.mDelay = new Int32[10];

                // E.g. if only outputs 0 and 3 convert nonzero, only mDelay[0] and mDelay[3] get
                // set.
                foreach (int i in delayindex)
                {
                    tlm.mDelay[i] = this.mOutput[i].GetDla();
                }
            }
            return tlm;
        }
    }
}
