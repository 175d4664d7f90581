using System;
using WMPLib;

namespace com.briveria.MusicDisplayPanel
{
    partial class Tools
    {
        /// <summary>
        /// Opens the file in a muted player; player_PlayStateChange reads the details and the timer
        /// hands them to ProcessMP3Metadata. Without a player, TagLib gives the duration at once.
        /// </summary>
        private static void StartGetMP3Metadata(string filepath)
        {
            currentFilepath = filepath;
            if (launchCallbackTimer == null)
            {
                launchCallbackTimer = new System.Windows.Forms.Timer();
                launchCallbackTimer.Interval = 10;
                launchCallbackTimer.Tick += new EventHandler(launchCallbackTimer_Tick);
            }
            try
            {
                player = new WindowsMediaPlayer();
            }
            catch (Exception e)
            {
                Console.WriteLine(" StartGetMP3Metadata new WindowsMediaPlayer fail, " + e.Message);
                player = null;
                getDurationFromTagLib(filepath);
                return;
            }
            player.PlayStateChange += new _WMPOCXEvents_PlayStateChangeEventHandler(player_PlayStateChange);
            player.settings.mute = true;
            player.URL = filepath;
        }
    }
}
