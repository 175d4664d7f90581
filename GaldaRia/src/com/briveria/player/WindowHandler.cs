using System;
using System.Runtime.InteropServices;

namespace com.briveria.player
{
    class WindowHandler
    {
        public const int WM_USER = 0x0400;

        public const int WM_APP = 0x8000;

        /// <summary>
        /// Message id posted to the running copy to tell it a file path is waiting in shared
        /// memory. Both copies must use the same value. It lies in the WM_APP range, because
        /// Mono's Windows Forms sends WM_USER + 1 to its windows as its own mouse-enter message.
        /// </summary>
        public const int WM_MYDATA = WM_APP + 1;

        public const int SW_SHOW = 5;

        public const int SW_HIDE = 0;

        /// <summary>
        /// The window handle is passed as an int, so it has to fit in 32 bits.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "PostMessage", CharSet = CharSet.Unicode)]
        public static extern IntPtr PostMessage(int hWnd, int wMsg, int wParam, string lParam);

        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        public static extern int FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        public static extern bool ShowWindow(int hWnd, int nCmdShow);
    }
}
