using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Resources;
using System.Windows.Forms;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtbase.classes;
using be.cyladex.resources.Resources;
using be.cyladex.print.print;

namespace NBTTABLE
{
    /// <summary>
    /// An processing function
    /// </summary>
    [Serializable]
    public class ProcesFnc:TTObject,ICloneable,IPrintable
    {
        /// <summary>
        /// Various settings
        /// </summary>
        private Int32[] mSetting = new Int32[2];
        private FncSet mChk;
        private FncSet mOutp;

        public Int32 RequiredPages { get { return 1; } }

        /// <summary>
        /// Constructor type 1
        /// </summary>
        /// <param name="name">Name of the function</param>
        /// <param name="chk">Set of functions to check</param>
        /// <param name="outp">Output function set</param>
        /// <param name="setting">Settings</param>
        public ProcesFnc(string name, FncSet chk, FncSet outp, Int32 setting)
            : base(name)
        {
            this.mChk = chk;
            this.mOutp = outp;
            // The low nibble goes to setting 0 and the high nibble to setting 1: 0x35 gives 5 and
            // 3. Bits above 0xFF are dropped.
            this.mSetting[0] = (setting & 0x0F);
            this.mSetting[1] = (setting & 0xF0) / 16;
        }

        /// <summary>
        /// Constructor type 2
        /// </summary>
        /// <param name="name">Name of the function</param>
        public ProcesFnc(String name)
            : base(name)
        {
            // A new function starts with empty sets, setting 0 at 0 and setting 1 at 1.
            this.mChk = new FncSet();
            this.mOutp = new FncSet();
            this.mSetting[0] = 0;
            this.mSetting[1] = 1;
        }

        /// <summary>
        /// Get the test function set
        /// </summary>
        /// <returns></returns>
        public FncSet GetChk()
        {
            return mChk;
        }
        /// <summary>
        /// Get the output function set
        /// </summary>
        /// <returns></returns>
        public FncSet GetOutp()
        {
            return mOutp;
        }

        /// <summary>
        /// Get the settings
        /// </summary>
        /// <returns></returns>
        public Int32 GetSetting()
        {
            // Repacks the two nibbles; a setting above 15 spills into the other nibble's bits.
            return mSetting[0] | (mSetting[1] * 16);
        }

        public Int32 GetSetting(Int32 nr)
        {
            // Only indexes 0 and 1 exist; other values throw.
            return mSetting[nr];
        }

        public void SetSetting(Int32 nr, Int32 sett)
        {
            mSetting[nr] = sett;
        }

        /// <summary>
        /// Clones the object
        /// </summary>
        /// <returns></returns>
        public ProcesFnc Clone()
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            MemoryStream memoryStream = new MemoryStream();
            binaryFormatter.Serialize(memoryStream, this);
            memoryStream.Position = 0;
            return (ProcesFnc)binaryFormatter.Deserialize(memoryStream);
        }

        public void SetChk(FncSet fncSet)
        {
            this.mChk = fncSet;
        }

        public void SetOutp(FncSet fncSet)
        {
            this.mOutp = fncSet;
        }

        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            return;
        }

        internal TTProcesFnc ConvertToTTProcesFnc(DoipTable doipt, short nr)
        {
            // The packed value is passed, so both nibbles reach the converted function together.
            return new TTProcesFnc(this.Name, nr, GConvertor.ConvertFncSet(mChk, doipt), GConvertor.ConvertFncSet(mOutp, doipt), (int)this.GetSetting());
        }
    }
}
