/*
 * Win32 CreateFile interop, with the access, share and creation constants callers pass to it.
 */
namespace be.cyladex.dalitable.prototcol.Discoverer.Usb
{
    using Microsoft.Win32.SafeHandles;
    using System;
    using System.Runtime.InteropServices;

    internal sealed class FileIO
    {
        internal const int FILE_SHARE_READ = 1;
        internal const int FILE_SHARE_WRITE = 2;
        /// <summary>
        /// Declared as uint because 0x80000000 is outside the int range.
        /// </summary>
        internal const uint GENERIC_READ = 0x80000000;
        internal const int GENERIC_WRITE = 0x40000000;
        internal const int INVALID_HANDLE_VALUE = -1;
        internal const int OPEN_EXISTING = 3;

        /// <summary>
        /// SetLastError lets callers read the Win32 error through Marshal.GetLastWin32Error when
        /// the returned handle is invalid.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint="CreateFile", CharSet=CharSet.Auto, SetLastError=true)]
        internal static extern SafeFileHandle CreateFile(string lpFileName, uint dwDesiredAccess, int dwShareMode, IntPtr lpSecurityAttributes, int dwCreationDisposition, int dwFlagsAndAttributes, int hTemplateFile);
    }
}
