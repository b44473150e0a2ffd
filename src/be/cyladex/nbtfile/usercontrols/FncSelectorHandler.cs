/*
 * Delegate for callbacks that take the FncSelector raising them as their only argument.
 */
namespace be.cyladex.nbtfile.usercontrols
{
    public delegate void FncSelectorHandler( FncSelector sender );
}
