using System;

namespace be.cyladex.nbtbase.classes
{
    /// <summary>
    /// Function set of the old project format (binary .nbt and legacy GUI files): function,
    /// load, option, level, delay and central unit. GConvertor turns it into a TTFncSet.
    /// </summary>
    [Serializable]
    public class FncSet
    {
        private int mFnc;
        private int mLd;
        private int mOpt;
        private float mLvl;
        private int mDla;
        public int mCen = 1;
        public bool mAutoFilled;

        public FncSet()
        {
        }

        public FncSet(int fnc, int ld)
        {
            mFnc = fnc;
            mLd = ld;
        }

        public FncSet(int fnc, int ld, int cen) : this(fnc, ld)
        {
            mCen = cen;
        }

        public FncSet(int fnc, int ld, int opt, float lvl, int cen) : this(fnc, ld, cen)
        {
            mOpt = opt;
            mLvl = lvl;
        }

        public FncSet(int fnc, int ld, int opt, float lvl, int dla, int cen) : this(fnc, ld, opt, lvl, cen)
        {
            mDla = dla;
        }

        public int GetFnc() { return mFnc; }
        public void SetFnc(int fnc) { mFnc = fnc; }
        public int GetLd() { return mLd; }
        public void SetLd(int ld) { mLd = ld; }
        public int GetOpt() { return mOpt; }
        public void SetOpt(int opt) { mOpt = opt; }
        public float GetLvl() { return mLvl; }
        public void SetLvl(float lvl) { mLvl = lvl; }
        public int GetDla() { return mDla; }
        public void SetDla(int dla) { mDla = dla; }

        public FncSet Clone()
        {
            return (FncSet)MemberwiseClone();
        }

        /// <summary>
        /// Empties this set (as new FncSet() leaves it) when it points at the same device as f:
        /// same function, load and central unit.
        /// </summary>
        public void ClearIfEqual(FncSet f)
        {
            if (f == null || f.mFnc != mFnc || f.mLd != mLd || f.mCen != mCen) return;
            mFnc = mLd = mOpt = mDla = 0;
            mLvl = 0;
            mCen = 1;
            mAutoFilled = false;
        }
    }
}
