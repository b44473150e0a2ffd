/*
 * Mirrors the Win32 ICONINFO field order, so it can be marshalled to native icon calls.
 */
using System;

namespace be.cyladex.prosoft.oled
{
	public struct IconInfo
	{
		public bool fIcon;
		public int xHotspot;
		public int yHotspot;
		public IntPtr hbmMask;
		public IntPtr hbmColor;
	}
}
