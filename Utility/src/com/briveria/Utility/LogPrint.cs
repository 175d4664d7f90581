namespace com.briveria.Utility
{
    /// <summary>
    /// The public entry to the internal Log window: PrintLog("epubcontrol", "...") is Log.Print,
    /// only when the program was started with "userdebug" (Program.Main sets USERDEBUG).
    /// </summary>
    public class LogPrint
    {
        public static bool USERDEBUG = false;

        public static void PrintLog(string type, string message)
        {
            if (USERDEBUG)
            {
                Log.Print(type, message);
            }
        }
    }
}
