/*
 * Delegate carrying two TTFncSet values, fsShort and fsLong, plus the boolean flag fsNew.
 */
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.nbtfile.userControls
{
    public delegate void FncSetChangedHandler( TTFncSet fsShort, TTFncSet fsLong, bool fsNew );
}
