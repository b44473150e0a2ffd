/*
 * Callback passing x and y coordinates plus an int onColor.
 */
namespace be.cyladex.prosoft.oled
{
	public delegate void ImageChanged(int x, int y, int onColor);
}
