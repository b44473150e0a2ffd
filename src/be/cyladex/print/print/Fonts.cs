/*
 * Internal font style codes 1 to 6, with explicit values not in declaration order.
 */
namespace be.cyladex.print.print
{
    internal enum Fonts
    {
        HEADER        = 1,
        TITLE         = 2,
        UNDERLINE     = 4,
        NORMAL        = 3,
        SMALL         = 5, 
        TINY          = 6
    }
}
