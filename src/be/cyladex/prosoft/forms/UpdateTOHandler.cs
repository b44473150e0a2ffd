/*
 * Callback passing a visibility flag plus two ints, fnc and key.
 */
namespace be.cyladex.prosoft.forms
{
	public delegate void UpdateTOHandler(bool visible, int fnc, int key);
}
