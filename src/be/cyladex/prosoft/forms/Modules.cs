/*
 * Numbers each module explicitly, with None = 0 as the default value.
 */
namespace be.cyladex.prosoft.forms
{
	public enum Modules
	{
		None = 0,
		ProSoft = 1,
		TimeSoft = 2,
		GuiSoft = 3,
		CardSoft = 4,
		AvSoft = 5,
		DaliSoft = 6,
		VoiceSoft = 7
	}
}
