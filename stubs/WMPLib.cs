// Stand-in for the Windows Media Player COM library (WMPLib), used by the utility library and the Music
// panel: only the members they call. It plays no sound; setting URL opens the file with TagLibSharp for
// its duration and tags, and the play states arrive later through the message loop as the player's
// events do (3 Playing once opened, 10 Ready when the file cannot be opened, 1 Stopped after stop).
using System;
using System.IO;
using System.Windows.Forms;

namespace WMPLib
{
    public delegate void _WMPOCXEvents_PlayStateChangeEventHandler(int NewState);

    public interface IWMPSettings
    {
        bool mute { get; set; }
    }

    public interface IWMPMedia
    {
        string durationString { get; }
        string getItemInfo(string bstrItemName);
    }

    public interface IWMPControls
    {
        IWMPMedia currentItem { get; }
        void stop();
    }

    public class WindowsMediaPlayer
    {
        private const int wmppsUndefined = 0;
        private const int wmppsStopped = 1;
        private const int wmppsPlaying = 3;
        private const int wmppsReady = 10;

        private string url = "";
        private int playState = wmppsUndefined;
        private Media media;
        private readonly Settings playerSettings = new Settings();
        private readonly Controls playerControls;
        // Mono's WindowsFormsSynchronizationContext posts through one control made on whichever thread
        // first used it; the player raises its events on its own thread, so each thread gets its own.
        [ThreadStatic]
        private static Control threadControl;
        private Control context;

        public event _WMPOCXEvents_PlayStateChangeEventHandler PlayStateChange;

        public WindowsMediaPlayer()
        {
            playerControls = new Controls(this);
            enabled = true;
        }

        public bool enabled { get; set; }

        public IWMPSettings settings
        {
            get { return playerSettings; }
        }

        public IWMPControls controls
        {
            get { return playerControls; }
        }

        public IWMPMedia currentMedia
        {
            get { return media; }
        }

        /// <summary>
        /// Opens the file and starts "playing" it: the new state is reported later on the thread
        /// that set the URL, once its message loop runs.
        /// </summary>
        public string URL
        {
            get { return url; }
            set
            {
                url = value ?? "";
                if (threadControl == null)
                {
                    threadControl = new Control();
                    threadControl.CreateControl();
                }
                context = threadControl;
                media = null;
                if (url.Length == 0)
                    return;
                try
                {
                    media = new Media(url);
                    SetState(wmppsPlaying);
                }
                catch (Exception)
                {
                    SetState(wmppsReady);
                }
            }
        }

        public void close()
        {
            media = null;
            url = "";
            playState = wmppsUndefined;
        }

        internal void Stop()
        {
            if (playState != wmppsStopped && playState != wmppsUndefined)
                SetState(wmppsStopped);
        }

        private void SetState(int state)
        {
            playState = state;
            context.BeginInvoke((MethodInvoker)delegate
            {
                _WMPOCXEvents_PlayStateChangeEventHandler handler = PlayStateChange;
                if (handler != null)
                    handler(state);
            });
        }

        private class Settings : IWMPSettings
        {
            public bool mute { get; set; }
        }

        private class Controls : IWMPControls
        {
            private readonly WindowsMediaPlayer player;

            public Controls(WindowsMediaPlayer player)
            {
                this.player = player;
            }

            public IWMPMedia currentItem
            {
                get { return player.media; }
            }

            public void stop()
            {
                player.Stop();
            }
        }

        private class Media : IWMPMedia
        {
            private readonly TimeSpan duration;
            private readonly string title;
            private readonly string author;
            private readonly string album;
            private readonly string genre;

            public Media(string path)
            {
                using (TagLib.File file = TagLib.File.Create(path))
                {
                    duration = file.Properties.Duration;
                    title = file.Tag.Title;
                    author = file.Tag.FirstPerformer;
                    album = file.Tag.Album;
                    genre = file.Tag.FirstGenre;
                }
                if (string.IsNullOrEmpty(title))
                    title = Path.GetFileNameWithoutExtension(path);
            }

            /// <summary>
            /// "mm:ss", e.g. "03:35".
            /// </summary>
            public string durationString
            {
                get { return string.Format("{0:00}:{1:00}", (int)duration.TotalMinutes, duration.Seconds); }
            }

            /// <summary>
            /// "Duration" is in seconds with a dot in any locale, e.g. "215.7"; an unknown or empty attribute gives "".
            /// </summary>
            public string getItemInfo(string bstrItemName)
            {
                switch (bstrItemName)
                {
                    case "Title": return title ?? "";
                    case "Duration": return duration.TotalSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    case "Author": return author ?? "";
                    case "WM/AlbumTitle": return album ?? "";
                    case "WM/Genre": return genre ?? "";
                }
                return "";
            }
        }
    }

    public class WindowsMediaPlayerClass : WindowsMediaPlayer
    {
    }
}
