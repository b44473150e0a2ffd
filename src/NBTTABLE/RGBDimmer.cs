/*
 * Groups three function sets, one per colour channel, under one name, room and icon, together with
 * a central unit number, for printing and for conversion to a TTRGBDimmer. Both constructors copy
 * the central unit into each channel's mCen so the channels and the dimmer agree. Print and
 * ConvertToTTRGB then read the three sets in turn.
 */
using System;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using be.cyladex.resources.Resources;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.print.print;

namespace NBTTABLE
{
    [Serializable]
    public class RGBDimmer : Function, ICloneable, IPrintable
    {
        public Int32 mCentrale;

        /// <summary>
        /// Each channel starts as FncSet(2, -1, 1); the constructors overwrite only its mCen.
        /// </summary>
        public FncSet mRood = new FncSet(2, -1, 1);
        public FncSet mGroen = new FncSet(2, -1, 1);
        public FncSet mBlauw = new FncSet(2, -1, 1);

        public Int32 RequiredPages {get{return 1;} }

        public RGBDimmer(Int32 cen,Int32 room, Int32 icon, string name):base(name, icon,room)
        {
            mCentrale = cen;
            this.mRood.mCen = cen;
            this.mBlauw.mCen = cen;
            this.mGroen.mCen = cen;
        }

        /// <summary>
        /// The name-only form sets room and icon to 0 itself.
        /// </summary>
        public RGBDimmer(string name, Int32 cen):base(name)
        {
            mCentrale = cen;
            this.mRoom = 0;
            this.mIcon = 0;
            this.mRood.mCen = cen;
            this.mBlauw.mCen = cen;
            this.mGroen.mCen = cen;
        }
        public RGBDimmer Clone()
        {
            // The copy is rebuilt through the four-argument constructor and then each channel is
            // replaced by its own Clone, so the new dimmer shares no FncSet with this one.
            RGBDimmer rgbd = new RGBDimmer(this.mCentrale, this.mRoom, this.mIcon, this.Name);
            rgbd.mRood = this.mRood.Clone();
            rgbd.mBlauw = this.mBlauw.Clone();
            rgbd.mGroen = this.mGroen.Clone();
            return rgbd;
        }

        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            ShortNames sn = new ShortNames();
            String st = "";

            ResourceManager prosoftNames = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);

            // Header: the short name at index 217, the key padded to two digits (5 becomes "05"),
            // then MakeString for function 217 with this key and central unit.
            st = sn.FncShort[217] + " " + key.ToString().PadLeft(2, '0');
            st += " " + tabel.MakeString(217, key, this.mCentrale);
            element.AddText(st, 4, 1);
            element.AddBlankLine(6);
            String[] strings = new String[3];
            strings[0] = prosoftNames.GetString("RED");
            strings[1] = sn.FncShort[mRood.GetFnc()];
            // Each channel row uses its own mCen, which after construction equals mCentrale unless
            // the public field is changed later.
            strings[2] = tabel.MakeString(mRood.GetFnc(), mRood.GetLd(), mRood.mCen);

            element.AddText(strings, new int[] { 10, 100, 140 }, 3);

            strings = new String[3];
            strings[0] = prosoftNames.GetString("GREEN");
            strings[1] = sn.FncShort[mGroen.GetFnc()];
            strings[2] = tabel.MakeString(mGroen.GetFnc(), mGroen.GetLd(), mGroen.mCen);

            element.AddText(strings, new int[] { 10, 100, 140 }, 3);

            strings = new String[3];
            strings[0] = prosoftNames.GetString("BLUE");
            strings[1] = sn.FncShort[mBlauw.GetFnc()];
            strings[2] = tabel.MakeString(mBlauw.GetFnc(), mBlauw.GetLd(), mBlauw.mCen);

            element.AddText(strings, new int[] { 10, 100, 140 }, 3);
        }

        public TTRGBDimmer ConvertToTTRGB(DoipTable doipt,int nr)
        {
            // nr is narrowed to short and mCentrale to byte; each channel set is then converted
            // against the same table.
            TTRGBDimmer trgb = new TTRGBDimmer(this.Name, (short)nr, (byte)this.mCentrale);
            trgb.Blauw = GConvertor.ConvertFncSet(this.mBlauw, doipt);
            trgb.Rood = GConvertor.ConvertFncSet(this.mRood, doipt);
            trgb.Groen = GConvertor.ConvertFncSet(this.mGroen, doipt);
            return trgb;
        }
    }
}
