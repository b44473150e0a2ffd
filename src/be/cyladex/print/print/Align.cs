/*
 * Internal alignment codes whose explicit values are not in declaration order and skip 10, so
 * conversions must go by number, not position.
 */
namespace be.cyladex.print.print
{
    internal enum Align
    {
        STARTMIDDLE  = 4,
        LEFT         = 1,
        RIGHT        = 3,
        MIDDLE       = 2,
        DRIEKWART    = 5,
        TWEEDERDE    = 6,
        KWART        = 7,
        EENDERDE     = 8,
        VIERVIJFDE   = 9,
        DRIEVIJFDE   = 11,
    }
}
