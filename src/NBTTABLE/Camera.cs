/*
 * Extends the tuner settings with per-channel door data for camera channels: a function code, a
 * function number, a central, and DTMF strings for door and talk. These are held in arrays that
 * share one index with the tuner's frequency and name arrays. Print walks those parallel arrays
 * and writes a block for each channel with a nonzero frequency, and Clone makes a deep copy
 * through binary serialization.
 */
using System;
using System.IO;
using System.Resources;
using System.Reflection;

using be.cyladex.nbtbase.classes;
using be.cyladex.print.print;

namespace NBTTABLE
{
    [Serializable()]
    public class Camera : Tuner
    {
        public int[] fnc;

        public int[] ld;

        public int[] cen;

        public String[] dtmfdoor;

        public String[] dtmftalk;

        public Camera(int[] freq, String[] n, int[] f, int[] l, String[] dd, String[] dt)
            : base(freq, n)
        {
            fnc = f;
            ld = l;
            dtmfdoor = dd;
            dtmftalk = dt;
        }

        /// <summary>
        /// Allocates 50 slots per array and fills both DTMF arrays with empty strings, so Print can
        /// call Trim on any slot without meeting null.
        /// </summary>
        public Camera()
            : base(2)
        {
            fnc = new int[50];
            ld = new int[50];
            cen = new int[50];
            dtmfdoor = new String[50];
            dtmftalk = new String[50];
            for (int i = 0; i < 50; i++)
            {
                this.dtmfdoor[i] = "";
                this.dtmftalk[i] = "";
            }
        }
        public Camera Clone()
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            MemoryStream s = new MemoryStream();
            b.Serialize(s, this);

            s.Position = 0;
            return (Camera)b.Deserialize(s);
        }

        public void Print(PrintElement element, be.cyladex.nbtfile.doip.DoipTable tabel, int key, bool Extended)
        {
            ResourceManager RsmA = new ResourceManager("be.cyladex.prosoft.forms.FormTV", Assembly.GetEntryAssembly());
            ShortNames SN = new be.cyladex.nbtbase.classes.ShortNames();

            // The loop runs over the name array, so every other array must hold at least as many
            // entries. A frequency up to 4 prints as that CVBS input; a higher value is divided by
            // 16 and reduced by 38.875, e.g. 1000 gives 62.5 - 38.875 = 23.625 Mhz, rounded to two
            // decimals and followed by the channel name.
            for (int i = 0; i < name.Length; i++)
            {
                string temp = "";
                if (frequentie[i] != 0)
                {
                    if (frequentie[i] <= 4)
                    {
                        temp = "CVBS input " + frequentie[i].ToString();
                    }
                    else
                    {
                        temp = Math.Round((((double)frequentie[i] / 16) - 38.875), 2).ToString() + " Mhz";
                        temp += base.GetChannelName(frequentie[i]);
                    }

                    element.AddText(new string[] { temp, name[i] }, new int[] { 10, 150 }, 5);

                    if (dtmfdoor[i].Trim() != "") element.AddText(new string[] { RsmA.GetString("lblDTMFDoor.Text"), dtmfdoor[i] }, new int[] { 10, 150 }, 5);
                    if (dtmftalk[i].Trim() != "") element.AddText(new string[] { RsmA.GetString("lblDTMFTalk.Text"), dtmftalk[i] }, new int[] { 10, 150 }, 5);
                    // The door function line appears only when a function code is set, and that
                    // code also indexes the short-name table.
                    if (fnc[i] != 0)
                    {
                        element.AddText(new string[] { RsmA.GetString("grbDoorFnc.Text"), tabel.MakeString(this.fnc[i], this.ld[i], SN.FncShort[this.fnc[i]], this.cen[i]) }, new int[] { 10, 150 }, 5);
                    }

                    element.AddBlankLine(6);
                }
            }

        }
    }
}
