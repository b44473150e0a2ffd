/*
 * Holds an audio zone as a name plus two integers, a kind and a parameter, which are stored and
 * returned without any check on their values; the zone prints itself as one labelled line and
 * converts into the table's TTAudioZone.
 */
using System;
using System.Text;
using System.Resources;

using be.cyladex.print.print;

using be.cyladex.nbtfile.doip;


namespace NBTTABLE
{
    [Serializable()]
    public class AudioZone : TTObject, ICloneable, IPrintable
    {
        public int RequiredPages
        {
            get
            {
                return 1;
            }
        }

        private int mKind;

        private int mParam;

        public AudioZone(int kind, int Param, String name) : base(name)
        {
            mKind = kind;
            mParam = Param;
        }

        public AudioZone(String name)
            : base(name)
        {
            mKind = 0;
            mParam = 0;
        }

        public void SetKind(int kind)
        {
            mKind = kind;
        }

        public void SetParam(int param)
        {
            mParam = param;
        }

        public int GetParam()
        {
            return mParam;
        }

        public int GetKind()
        {
            return mKind;
        }

        /// <summary>
        /// Builds the label from the localized audio zone text, a space, the key and a colon, e.g.
        /// key 4 gives the label text followed by " 4:", and adds it with the zone name as one data
        /// row.
        /// </summary>
        public void Print(PrintElement element, be.cyladex.nbtfile.doip.DoipTable tabel, int key, bool extended, int page)
        {
            ResourceManager RsmA = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);

            element.AddData(RsmA.GetString("IDS_Audiozone") + " " + key.ToString() + ":", Name, 3, 1);
        }

        /// <summary>
        /// Kind, parameter and name pass through unchanged; the trailing 1 and 0 are the same for
        /// every zone.
        /// </summary>
        internal be.cyladex.nbtfile.doip.TTAudioZone ConvertToTTAudioZone()
        {
            return new be.cyladex.nbtfile.doip.TTAudioZone(mKind, mParam, Name, 1, 0);
        }
    }
//=========================================================================================================
}
