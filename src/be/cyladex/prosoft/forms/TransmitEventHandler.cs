/*
 * Parameterless callback with no return value and no sender argument.
 */
namespace be.cyladex.prosoft.forms
{
	public delegate void TransmitEventHandler();
}
