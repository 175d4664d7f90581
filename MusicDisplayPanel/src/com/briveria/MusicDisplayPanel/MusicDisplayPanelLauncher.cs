/*
 * Holds the types shared with the host: the error codes, the callback delegates, and one music
 * control that is created when the class is first used and shared by every caller of
 * MusicDisplayControl.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace com.briveria.MusicDisplayPanel
{
    public class MusicDisplayPanelLauncher
    {
        #region IMusicControl
        public enum MusicErrorCode
        {
            errNone = 0,
            errOpenFile = 1,
            errBadCatalog = 2,
            errDamaged = 3,
            errEncrypted = 4,
            errHighlightFile = 5,
            errBadPrinter = 6,
            errPrinting = 7,
            errPermission = 8,
            errBadPageNum = 9,
            errFileIO = 10,
            errOutOfMemory = 10001
        }
        /// <summary>
        /// Receives the random flag, loop mode, lists and volume when playback of an album ends.
        /// </summary>
        public delegate void PlayFinish(bool Random, int Loopmade, List<string> nameList, List<string> timeList,List<string> AlbumList ,int Volume);
        public delegate void SimpleDelegate(object obj);
        public delegate string GetUIString(string ID);
        public delegate void FullScreen_MouseClick(object sender, EventArgs e);
        /// <summary>
        /// Static and readonly, so every host drives the same player and forms.
        /// </summary>
        private static readonly IMusicControl musicDisplayPanelControl = new MusicDisplayPanelControl();
        public static IMusicControl MusicDisplayControl
        {
            get { return musicDisplayPanelControl; }
        }
        #endregion
    }
}
