/*
 * Three edge values: Undifined (the default, 0), LeadingEdge and TrailingEdg.
 */
namespace be.cyladex.nbtfile.doip
{
	public enum EdgeType
	{
		Undifined,
		LeadingEdge,
		TrailingEdg,
	}
}
