/*
 * Like CheckedEventHandler, but pairs the bool with an int adres.
 */
namespace be.cyladex.prosoft.forms
{
	public delegate void CheckedEventHandler1(int adres, bool check);
}
