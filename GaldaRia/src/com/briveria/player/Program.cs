using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace com.briveria.player
{
    static class Program
    {
        public static Boolean USERDEBUG = false;

        public static Boolean MOVIE = false;

        public static Boolean PDF = false;

        public static Boolean MUSIC = false;

        public static Boolean EPUB = false;

        public static Boolean FLASH = true;

        const String LIBRARY_FORDER = @"\library";

        /// <summary>
        /// Waits until the window has handled the message, unlike WindowHandler.PostMessage.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Unicode)]
        static extern IntPtr SendMessage(int hWnd, int wMsg, int wParam, string lParam);

        /// <summary>
        /// 應用程式的主要進入點。
        /// </summary>
        /// 
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            AppDomain currentDomain = AppDomain.CurrentDomain;
            currentDomain.AppendPrivatePath("library");//增加目錄到dll搜尋路徑
            String execDir = Path.GetDirectoryName(new Uri(
            Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
            if (new FileInfo(execDir + LIBRARY_FORDER + @"\MovieDisplayPanel.dll").Exists)
                MOVIE = true;
            if (new FileInfo(execDir + LIBRARY_FORDER + @"\PDFDisplayPanel.dll").Exists)
                PDF = true;
            if (new FileInfo(execDir + LIBRARY_FORDER + @"\MusicDisplayPanel.dll").Exists)
                MUSIC = true;
            if (new FileInfo(execDir + LIBRARY_FORDER + @"\EpubDisplayPanel.dll").Exists)
                EPUB = true;

            /* 判斷是否參數帶入的需要播放的檔案 */
            String[] arguments = Environment.GetCommandLineArgs();
            foreach (String arg in arguments)
            {
                if (String.Compare(arg, "userdebug", true) == 0)
                {
                    USERDEBUG = true;
                    com.briveria.Utility.LogPrint.USERDEBUG = true;
                }
            }

            // Only the first running copy, or the debug host, creates the 1024-byte named mapping
            // and opens the main form. A later copy skips this step and only forwards its
            // arguments. Mono names its own process after the exe (GaldaRia, the product name)
            // but lists other Mono processes as "mono-sgen", so there every copy counts itself
            // alone and opens its window.
            if (Process.GetProcessesByName(Application.ProductName).Length == 1 ||
                Process.GetProcessesByName(Application.ProductName + ".vshost").Length == 1)
            {
                
                ShareMemory.mapHandle = ShareMemory.CreateFileMapping(ShareMemory.InvalidHandleValue, IntPtr.Zero, 0x04, 0, 1024, Application.ProductName.ToString());
                ShareMemory.mapAddress = ShareMemory.MapViewOfFile(ShareMemory.mapHandle, ShareMemory.FILE_MAP_ALL_ACCESS, 0, 0, IntPtr.Zero);

                Mainform mainform = new Mainform();
                mainform.WriteHandleToShareMemory();
                Application.Run(mainform);
             
            }

            // These forwarding steps also run after the first copy's main form closes.
            try
            {
                for (int i = 0; i < arguments.Length; i++)
                {
                    // Skips the executable's own path, which is argument zero.
                    if (arguments[i].EndsWith("GaldaRia.exe", StringComparison.InvariantCultureIgnoreCase) || arguments[i].EndsWith("GaldaRia", StringComparison.InvariantCultureIgnoreCase) || arguments[i].EndsWith("GaldaRia.vshost.exe", StringComparison.InvariantCultureIgnoreCase))
                    {
                        continue;
                    }
                    ShareMemory.mapHandle = ShareMemory.CreateFileMapping(ShareMemory.InvalidHandleValue, IntPtr.Zero, 0x04, 0, 1024, Application.ProductName.ToString());
                    ShareMemory.mapAddress = ShareMemory.MapViewOfFile(ShareMemory.mapHandle, ShareMemory.FILE_MAP_ALL_ACCESS, 0, 0, IntPtr.Zero);
                    // The mapping holds UTF-16 text on both hosts (Auto would read UTF-8 under Mono).
                    string GetData = Marshal.PtrToStringUni(ShareMemory.mapAddress, 1024);
                    // The running copy is expected to have written its window handle before the
                    // "##BriveRiaHandle&&" marker. If the marker is missing, IndexOf returns -1
                    // and Substring throws, which ends the forwarding quietly.
                    string handle = GetData.Substring(0, GetData.IndexOf("##BriveRiaHandle&&"));
                    string message = arguments[i]+"##BriveRia&&";
                    // Overwrites the start of the mapping with the path and a "##BriveRia&&"
                    // terminator. Copying counts UTF-16 characters, and the mapping holds 1024
                    // bytes, so a longer path overruns it.
                    Marshal.Copy(message.ToCharArray(), 0, ShareMemory.mapAddress, message.Length);
                    // Sent, not posted: the running copy reads the path and writes its handle back
                    // before the next argument rewrites the same memory.
                    SendMessage(int.Parse(handle), WindowHandler.WM_MYDATA, 0, null);
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Exception e : " + e.ToString());
            }
        }
    }
}
