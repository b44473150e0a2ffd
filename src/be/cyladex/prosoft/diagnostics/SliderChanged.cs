/*
 * Parameterless internal callback; handlers receive neither a sender nor a value.
 */
namespace be.cyladex.prosoft.diagnostics
{
	internal delegate void SliderChanged();
}
