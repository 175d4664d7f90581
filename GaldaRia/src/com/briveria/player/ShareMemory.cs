using System;
using System.Runtime.InteropServices;

namespace com.briveria.player
{
    /// <summary>
    /// The 1024-byte named mapping through which a second copy hands its file path to the running
    /// copy (see Program.Main and Mainform.WndProc).
    /// </summary>
    class ShareMemory
    {
        public static IntPtr mapHandle = IntPtr.Zero;

        public static IntPtr mapAddress = IntPtr.Zero;

        public static readonly IntPtr InvalidHandleValue = new IntPtr(-1);

        public const uint FILE_MAP_ALL_ACCESS = 0xF001F;

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr CreateFileMapping(IntPtr hFile, IntPtr lpAttributes, uint flProtect, uint dwMaximumSizeHigh, uint dwMaximumSizeLow, string lpName);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr MapViewOfFile(IntPtr hFileMappingObject, uint dwDesiredAccess, uint dwFileOffsetHigh, uint dwFileOffsetLow, IntPtr dwNumberOfBytesToMap);
    }
}
