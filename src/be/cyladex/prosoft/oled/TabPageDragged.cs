/*
 * Callback passing two indices, oldIndex then newIndex, to its handlers.
 */
namespace be.cyladex.prosoft.oled
{
	public delegate void TabPageDragged(int oldIndex, int newIndex);
}
