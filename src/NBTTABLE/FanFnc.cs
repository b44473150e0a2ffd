/*
 * Describes a fan function: one function set for the light, one for the fan, and an integer
 * setting. Its getters and setters hand out and store the set references themselves. Clone makes a
 * deep copy through binary serialization, so every object reachable from the fields must be
 * serializable. ConvertToTTFanFnc builds the table's fan record.
 */
using System;
using System.IO;

using be.cyladex.print.print;

using be.cyladex.nbtbase.classes;

namespace NBTTABLE
{
    //======================================================================
    // De Fan functie is een extra functietype
    //======================================================================
    [Serializable()]
    public class FanFnc : TTObject, ICloneable, IPrintable
    {
        private FncSet mOutplight;

        private FncSet mOutpfan;

        private int mSetting;

        public int RequiredPages
        {
            get
            {
                return 1;
            }
        }

        public FanFnc(FncSet light, FncSet fan, String name, int setting) : base(name)
        {
            mOutplight = light;
            mOutpfan = fan;
            mSetting = setting;
        }

        public FanFnc(String name)
            : base(name)
        {
            mOutpfan = new FncSet();
            mOutplight = new FncSet();
            mSetting = 0;
        }

        public FncSet GetOutpLight()
        {
            return mOutplight;
        }

        public FncSet GetOutpFan()
        {
            return mOutpfan;
        }

        public int GetSetting()
        {
            return mSetting;
        }

        /// <summary>
        /// Binary serialization copies the whole object graph, so the clone shares no function set
        /// with the original.
        /// </summary>
        public FanFnc Clone()
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            MemoryStream s = new MemoryStream();
            b.Serialize(s, this);

            s.Position = 0;
            return (FanFnc)b.Deserialize(s);
        }

        public void SetOutpLight(FncSet fncSet)
        {
            mOutplight = fncSet;
        }

        public void SetOutpFan(FncSet fncSet)
        {
            mOutpfan = fncSet;
        }

        internal void SetSetting(int setting)
        {
            mSetting = setting;
        }

        public void Print(PrintElement element, be.cyladex.nbtfile.doip.DoipTable tabel, int key, bool extended, int page)
        {
            
        }

        /// <summary>
        /// The record gets a copy of the name, the record number nr, the setting, the fan set's
        /// delay, and the fan set converted through the table.
        /// </summary>
        internal be.cyladex.nbtfile.doip.TTFanFnc ConvertToTTFanFnc(be.cyladex.nbtfile.doip.DoipTable doipt, short nr)
        {
            be.cyladex.nbtfile.doip.TTFanFnc t = new be.cyladex.nbtfile.doip.TTFanFnc(String.Copy(this.Name), nr);
            t.mSetting = this.mSetting;
            t.mDelay = this.mOutpfan.GetDla();
            t.mOutpfan = be.cyladex.nbtfile.doip.GConvertor.ConvertFncSet(this.mOutpfan, false, 0, true, doipt);
            
            return t;
        }
    }
}
