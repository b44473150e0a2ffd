/*
 * Horizontal coupling is offered only for DALI RGB dimmers, including derived types; null gives
 * false.
 */
using be.cyladex.nbtfile.doip;

namespace be.cyladex.prosoft.Extensions
{
    public static class TTRGBDimmerBaseEx
    {
        public static bool IsHorizontalCouplingAvailable(this TTRGBDimmerBase rgbDimmer)
        {
            if (rgbDimmer == null)
                return false;
            return rgbDimmer is TTDaliRGBDimmer;
        }
    }
}
