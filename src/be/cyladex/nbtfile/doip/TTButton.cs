/*
 * Abstract base for programmable buttons that holds four function sets (short, long and two
 * extra), engraving and comment texts, and enable, invert and bistable flags. Both constructors
 * and Clone route every value through Initialize. IsInUse is derived from whatever
 * GetAllFunctionSets returns, and the virtual Has/Is properties give defaults that subclasses
 * override to describe their capabilities.
 */
using be.cyladex.nbtbase.classes;
using be.cyladex.resources.Resources;
using System.Collections.Generic;
using System.Linq;
using System.Resources;

namespace be.cyladex.nbtfile.doip
{
    /// <summary>
    /// Base for programmable buttons with short, long and two extra function sets.
    /// </summary>
    public abstract class TTButton
    {
        public TTFncSet ExtraShort { get; set; }
        public TTFncSet ExtraLong { get; set; }
        /// <summary>
        /// Defaults here: not a touch panel or digital input; button enable, remote enable, edge
        /// trigger and input invert are offered; couple button and pulse counter are not.
        /// </summary>
        public virtual bool IsTouchPanelButton { get { return false; } }
        public virtual bool IsDigitalInput { get { return false; } }
        public virtual bool HasButtonEnbable { get { return true; } }
        public virtual bool HasRemoteEnable { get { return true; } }
        public virtual bool HasEdgeTriggered { get { return true; } }
        public virtual bool HasInputInverted { get { return true; } }
        public virtual bool HasCoupleButton { get { return false; } }
        public virtual bool HasPulseCounter { get { return false; } }
        /// <summary>
        /// True when any returned set has mFnc above 0, e.g. only the long set at 3 gives true.
        /// Every returned set must be non-null, or reading mFnc throws.
        /// </summary>
        public bool IsInUse
        { get { return GetAllFunctionSets().Any(x => x.mFnc > 0); } }

        public string Comment { get; set; }
        public string EngravingTop { get; set; }
        public string EngravingBottom { get; set; }
        public virtual bool EnableButton { get; set; }
        public virtual bool EnableRemote { get; set; }
        public virtual bool Invert { get; set; }
        public virtual bool IsBistable { get; set; }

        /// <summary>
        /// Defaults: empty function sets and texts, remote and button enabled, not inverted, not
        /// bistable.
        /// </summary>
        public TTButton() : this(new TTFncSet(), new TTFncSet(), new TTFncSet(), new TTFncSet(), "", "", "", true, true, false, false) { }
        /// <summary>
        /// These initial objects are replaced by Initialize in the constructor, so after
        /// construction kort and lang hold whatever sets were passed in.
        /// </summary>
        public TTFncSet kort = new TTFncSet();
        public TTFncSet lang = new TTFncSet();

        /// <summary>
        /// Sets no fields itself; all assignment happens in Initialize so that Clone can configure
        /// a fresh instance the same way.
        /// </summary>
        public TTButton(TTFncSet shortFnc, TTFncSet longFnc, TTFncSet shortExtra, TTFncSet longExtra, string comment, string engravingTop, string engravingBtm, bool enableRemote, bool enableBtn, bool invert, bool isBistable)
        {
            Initialize(shortFnc, longFnc, shortExtra, longExtra, comment, engravingTop, engravingBtm, enableRemote, enableBtn, invert, isBistable);
        }

        /// <summary>
        /// Stores the given references without copying them, so a caller that keeps a TTFncSet
        /// shares later changes with this button. Note that enableRemote comes before enableBtn.
        /// </summary>
        public void Initialize(TTFncSet shortFnc, TTFncSet longFnc, TTFncSet shortExtra, TTFncSet longExtra, string comment, string engravingTop, string engravingBtm, bool enableRemote, bool enableBtn, bool invert, bool isBistable)
        {
            this.kort = shortFnc;
            this.lang = longFnc;
            ExtraShort = shortExtra;
            ExtraLong = longExtra;
            Comment = comment;
            EngravingTop = engravingTop;
            EngravingBottom = engravingBtm;
            EnableRemote = enableRemote;
            EnableButton = enableBtn;
            Invert = invert;
            IsBistable = isBistable;
        }

        public int getSFnc() { return this.kort.mFnc; }
        public int getLFnc() { return this.lang.mFnc; }
        public TTFncSet getSFncSet() { return this.kort; }
        public TTFncSet getLFncSet() { return this.lang; }
        /// <summary>
        /// Replaces the reference without cloning; IsInUse and GetAllFunctionSets see the new set
        /// at once.
        /// </summary>
        public void SetSFncSet(TTFncSet f) { this.kort = f; }
        public void SetLFncSet(TTFncSet f) { this.lang = f; }

        public string GetInfo()
        {
            // Throws when Comment is null; the other overloads check for null first.
            return Comment.Trim();
        }

        /// <summary>
        /// A non-blank Comment is returned untrimmed; otherwise, for example, "Panel" and 4 give
        /// "Panel: Button 4".
        /// </summary>
        public string GetInfo(string interfaceName, int index)
        {
            if (Comment != null && Comment.Trim().Length > 0)
                return Comment;
            return interfaceName + ": Button " + index;
        }

        /// <summary>
        /// The fallback text comes from the DIG_INP_NUMBER resource followed by the index, and a
        /// new ResourceManager is built on each call.
        /// </summary>
        public string GetInfo(int index)
        {
            ResourceManager m_rm = new ResourceManager("be.cyladex.resources.Resources.ListForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            if (Comment != null && Comment.Trim().Length > 0)
                return Comment;
            return m_rm.GetString("DIG_INP_NUMBER") + " " + index;
        }

        public TTButton Clone()
        {
            // Creates the runtime type, so every subclass needs a public parameterless
            // constructor.
            TTButton b = (TTButton)System.Activator.CreateInstance(this.GetType());
            // string.Copy throws on null, so Comment and both engraving texts must be non-null
            // before cloning.
            b.Initialize(this.kort.Clone(), this.lang.Clone(), this.ExtraShort.Clone(), this.ExtraLong.Clone(), string.Copy(this.Comment), string.Copy(this.EngravingTop), string.Copy(this.EngravingBottom), this.EnableRemote, this.EnableButton, this.Invert, this.IsBistable);
            return b;
        }

        public virtual IEnumerable<TTFncSet> GetAllFunctionSets()
        {
            // Subclasses may override to add function sets; IsInUse checks whatever this returns.
            return new List<TTFncSet>() { this.kort, this.lang, this.ExtraShort, this.ExtraLong };
        }
    }
}
