/*
 * Holds a function set together with an integer setting, and can produce a copy of itself.
 */
namespace be.cyladex.nbtfile.doip
{
    using be.cyladex.nbtbase.classes;
    using be.cyladex.nbtbase.constants;

    public class TTService
    {
        #region fields

        public TTFncSet mAlarm;
        public int mNoactiondla;

        #endregion

        #region constructor
        public TTService(TTFncSet a, int n)
        {
            this.mAlarm = a;
            this.mNoactiondla = n;
        }

        #endregion

        #region methods

        /// <summary>
        /// The copy receives the function set's own Clone result rather than the same reference.
        /// </summary>
        internal TTService Clone()
        {
            return new TTService(this.mAlarm.Clone(), this.mNoactiondla);
        }

        #endregion
    }
}
