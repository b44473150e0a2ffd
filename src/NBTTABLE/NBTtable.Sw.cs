/*
 * Sw holds the settings of one switch: two function sets, a comment, top and bottom engraving
 * text, and four flags (remote enable, key enable, invert, bistable). Callers read and replace
 * these through getter/setter pairs. Clone makes a copy whose function sets are cloned rather than
 * shared. ConvertToTTButton writes every setting onto a button taken from an input interface.
 */
using System;
using be.cyladex.nbtbase.classes;

namespace NBTTABLE
{
    [Serializable]
    public class Sw
    {
        private FncSet kort;
        private FncSet lang;
        private string comment;
        private string engrtop;
        private string engrdown;
        private bool RemoteEnable;
        private bool KeyEnable;
        private bool Invert;
        private bool Bistable;

        /// <summary>
        /// Defaults: empty strings, both enable flags true, invert and bistable false.
        /// </summary>
        public Sw()
        {
            kort = new FncSet();
            lang = new FncSet();
            comment = "";
            engrtop = "";
            engrdown = "";
            RemoteEnable = true;
            KeyEnable = true;
            Invert = false;
            Bistable = false;
        }
        /// <summary>
        /// Arguments are stored as given with no null checks, so a null FncSet makes getSFnc or
        /// getLFnc throw NullReferenceException.
        /// </summary>
        public Sw(FncSet s, FncSet l, string c, string et, string ed, bool RE, bool KE, bool IN, bool BI)
        {
            kort = s;
            lang = l;
            comment = c;
            engrtop = et;
            engrdown = ed;
            RemoteEnable = RE;
            KeyEnable = KE;
            Invert = IN;
            Bistable = BI;

        }


        public int getSFnc()
        {
            return kort.GetFnc();
        }
        public int getLFnc()
        {
            return lang.GetFnc();
        }

        public FncSet getSFncSet()
        {
            return kort;
        }

        public FncSet getLFncSet()
        {
            return lang;
        }

        public void SetSFncSet(FncSet f)
        {
            kort = f;
        }

        public void SetLFncSet(FncSet f)
        {
            lang = f;
        }

        public void SetRemoteEnable(bool RE)
        {
            RemoteEnable = RE;
        }

        public void SetKeyEnable(bool KE)
        {
            KeyEnable = KE;
        }

        public void SetInvert(bool IN)
        {
            Invert = IN;
        }

        public void SetBistable(bool BI)
        {
            Bistable = BI;
        }

        public bool GetRemoteEnable() { return RemoteEnable; }

        public bool GetKeyEnable() { return KeyEnable; }

        public bool GetInvert() { return Invert; }

        public bool GetBistable() { return Bistable; }

        /// <summary>
        /// Only the comment getter trims; the stored value and the one passed on by
        /// ConvertToTTButton keep their whitespace.
        /// </summary>
        public string GetComment() { return comment.Trim(); }
        public string GetEngraveBottom() { return engrdown; }
        public string GetEngraveTop() { return engrtop; }
        public void SetEngraveBottom(string b) { engrdown = b; }
        public void SetEngraveTop(string t) { engrtop = t; }

        public void SetComment(string c) { comment = c; }
        /// <summary>
        /// Strings and flags can be shared as is, while both FncSets go through FncSet.Clone.
        /// </summary>
        internal Sw Clone()
        {
            return new Sw(kort.Clone(), lang.Clone(), comment, engrtop, engrdown, RemoteEnable, KeyEnable, Invert, Bistable);
        }

        /// <summary>
        /// Both sets are converted with the same address hash and table, differing only in the
        /// fourth argument: true for kort, false for lang. KeyEnable maps onto EnableButton and
        /// RemoteEnable onto EnableRemote.
        /// </summary>
        internal be.cyladex.nbtfile.doip.TTButton ConvertToTTButton(int index,be.cyladex.nbtfile.doip.DoipTable dtable, be.cyladex.nbtfile.doip.InputInterface ii)
        {
            be.cyladex.nbtfile.doip.TTButton b = ii.CreateButtonForIndex(index);
            b.SetSFncSet(be.cyladex.nbtfile.doip.GConvertor.ConvertFncSet(kort, true, ii.Address.GetHashCode(), true, dtable));
            b.SetLFncSet(be.cyladex.nbtfile.doip.GConvertor.ConvertFncSet(lang, true, ii.Address.GetHashCode(), false, dtable));
            b.IsBistable = Bistable; b.Comment = comment;
            b.EngravingBottom = engrdown; b.EngravingTop = engrtop;
            b.Invert = Invert;
            b.EnableButton = KeyEnable;
            b.EnableRemote = RemoteEnable;
            return b;
            


        }

       
    }
}
