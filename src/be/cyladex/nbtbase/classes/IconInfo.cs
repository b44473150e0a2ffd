/*
 * Field order must not change, since sequential layout maps it onto the Win32 ICONINFO structure.
 */
using System;
using System.Runtime.InteropServices;

namespace be.cyladex.nbtbase.classes
{
    [StructLayout(LayoutKind.Sequential)]
    public struct IconInfo
    {
        public bool fIcon;
        public Int32 xHotspot;
        public Int32 yHotspot;
        public IntPtr hbmMask;
        public IntPtr hbmColor;
    }
}
