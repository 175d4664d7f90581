/*
 * Holds four string values describing a media item. It also offers static helpers for the
 * assembly's embedded sound streams and for a shared Windows Media Player created on demand.
 */
using System;
using System.Reflection;

namespace com.briveria.Utility
{
    public class SoundBookMetadata
    {
        public string mediaID;
        public string mediaType;
        public string pageNumber;
        public string containerIndex;
        /// <summary>
        /// Shared by every instance; null until EnableSound creates it.
        /// </summary>
        static WMPLib.WindowsMediaPlayer player;

        public SoundBookMetadata(string _mediaID, string _mediaType, string _pageNumber, string _containerIndex)
        {
            mediaID = _mediaID;
            mediaType = _mediaType;
            pageNumber = _pageNumber;
            containerIndex = _containerIndex;
        }
        public static System.IO.Stream GetBgSound()
        {
            // GetManifestResourceStream returns null when the named resource is not embedded; the
            // caller owns the returned stream and should dispose it.
            return Assembly.GetExecutingAssembly().GetManifestResourceStream("com.briveria.Utility.Provence - Rosee Du Matin.wav");
        }
        public static System.IO.Stream GetFlipSound()
        {
            return Assembly.GetExecutingAssembly().GetManifestResourceStream("com.briveria.Utility.page_flip_1.wav");
        }
        public static void EnableSound()
        {
            try
            {
                // Created on the first call only; later calls just clear mute.
                if (player == null)
                {
                    player = new WMPLib.WindowsMediaPlayerClass();
                }
                player.settings.mute = false;
            }
            catch (Exception errmsg)
            {
                // If creation throws, player stays null, so the next call tries again.
                LogPrint.PrintLog("Utility", "new WindowsMediaPlayer fail " + errmsg.Message);
            }

        }
    }
}
