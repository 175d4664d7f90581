namespace com.briveria.Utility
{
    /// <summary>
    /// The public entry to the internal Log window: PrintLog("epubcontrol", "...") is Log.Print.
    /// </summary>
    public class LogPrint
    {
        public static void PrintLog(string type, string message)
        {
            Log.Print(type, message);
        }
    }
}
