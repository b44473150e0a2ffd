using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace be.cyladex.prosoft.classes
{
    /// <summary>
    /// Makes a mouse cursor from an image file, with its hot spot at the given pixel.
    /// </summary>
    public static class CursorBuilder
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct IconInfo
        {
            public bool fIcon;
            public int xHotspot;
            public int yHotspot;
            public IntPtr hbmMask;
            public IntPtr hbmColor;
        }

        [DllImport("user32.dll")]
        private static extern bool GetIconInfo(IntPtr hIcon, ref IconInfo pIconInfo);

        [DllImport("user32.dll")]
        private static extern IntPtr CreateIconIndirect(ref IconInfo icon);

        public static Cursor GetCursor(string path, int xHotSpot, int yHotSpot)
        {
            using (Bitmap bitmap = new Bitmap(path))
            {
                IconInfo info = new IconInfo();
                try
                {
                    GetIconInfo(bitmap.GetHicon(), ref info);
                }
                catch (TypeLoadException)
                {
                    // Mono has no user32 icon calls (EntryPointNotFoundException or DllNotFoundException):
                    // a stock cursor stands in for the image.
                    return Cursors.Hand;
                }
                info.fIcon = false;
                info.xHotspot = xHotSpot;
                info.yHotspot = yHotSpot;
                return new Cursor(CreateIconIndirect(ref info));
            }
        }
    }
}
