/*
 * Callback whose only argument is the OLEDPanel passed as sender.
 */
namespace be.cyladex.prosoft.oled
{
	public delegate void OLEDPanelButtonChanged(OLEDPanel sender);
}
