/*
 * Tests whether a general mood leaves everything untouched.
 */
using System.Linq;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;

namespace be.cyladex.prosoft.Extensions
{
    public static class TTGeneralMoodEx
    {
        public static bool AreAllUncoupled(this TTGeneralMood generalMood)
        {
            // True only when every level in mRlvl and mDlvl equals ClsGlb.lvlUncoupled and every
            // mExtfncs entry has mFnc 0; empty collections count as uncoupled.
            return !(
                generalMood.mRlvl.Any(x => x.Value.Any(y => y != ClsGlb.lvlUncoupled)) ||
                generalMood.mDlvl.Any(x => x.Value.Any(y => y != ClsGlb.lvlUncoupled)) ||
                generalMood.mExtfncs.Any(x => x.mFnc != 0)
            );
        }
    }
}
