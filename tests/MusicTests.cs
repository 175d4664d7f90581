/*
 * Drives the music panel as the host does. Open copies the saved settings, and the cached lists
 * when their count matches, into the shared MusicDisplayControl; the tests expect the first song
 * to be playing once it returns. User input comes from mouse events raised on the floating bar,
 * the volume form and the playlist grid, all found by name through reflection. Leaving, by btnExit
 * or Stop, comes back through MusicBackToMain, which stores the settings and lists in static
 * fields that the next Open reads, so state carries from one Open to the next. Mp3 and Album write
 * silent, TagLib-tagged files, and Metadata calls the panel's Tools metadata reader directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using com.briveria.MusicDisplayPanel;
using Xunit;
using static Tests.UiThread;

namespace Tests
{
    /// <summary>
    /// The Music panel driven as Mainform drives it (setupMusicComponent, then the album's lists and settings,
    /// Mainform.cs:1024-1040), then through the floating bar's buttons, the volume pop-up and the playlist.
    /// </summary>
    public class MusicTests : IDisposable
    {
        #region Host and helpers

        /// <summary>
        /// Host window at (20, 20), 800 by 600, whose filled MediaDisplayPanel receives the music
        /// panel.
        /// </summary>
        class Host : Form
        {
            public Panel MediaDisplayPanel = new Panel();

            public Host()
            {
                StartPosition = FormStartPosition.Manual;
                Location = new System.Drawing.Point(20, 20);
                Size = new System.Drawing.Size(800, 600);
                MediaDisplayPanel.Dock = DockStyle.Fill;
                Controls.Add(MediaDisplayPanel);
            }
        }

        // Mainform's saved settings and the album's cached lists (Mylistfile), as MusicBackToMain keeps them.
        static Host host;
        /// <summary>
        /// The constructor resets these to false, -1 and -1; from those values the Leave test
        /// expects the panel to hand back false, 1 and 60.
        /// </summary>
        static bool isRandom;
        static int loopmode;
        static int volume;
        static List<string> namelist, timelist, albumlist;
        /// <summary>
        /// Counts PlayFinish calls; a second handler would make it 2.
        /// </summary>
        static int finished;
        /// <summary>
        /// Read inside the callback because the control's musicError is back at errNone once the
        /// host has left, as the damaged-song test checks.
        /// </summary>
        static MusicDisplayPanelLauncher.MusicErrorCode errorOnFinish;
        /// <summary>
        /// Paths the panel reports through UpdatePlayingPath, in order. It is static because the
        /// delegate's target method is static.
        /// </summary>
        static readonly List<string> playing = new List<string>();

        static void MusicBackToMain(bool _isRandom, int _Loopmode, List<string> nameList, List<string> timeList, List<string> albumList, int _Volume)
        {
            finished++;
            errorOnFinish = MusicDisplayPanelLauncher.MusicDisplayControl.musicError;
            isRandom = _isRandom;
            loopmode = _Loopmode;
            volume = _Volume;
            namelist = nameList;
            timelist = timeList;
            albumlist = albumList;
            // Emptying MediaDisplayPanel here is what the Leave test checks.
            host.MediaDisplayPanel.Controls.Clear();
        }

        static void Log(object o) { }
        /// <summary>
        /// Returns the id unchanged, so any UI text the panel asks for equals its key.
        /// </summary>
        static string GetString(string id) { return id; }
        /// <summary>
        /// The panel hands over the path as an object; each call appends, so playing.Last() is the
        /// latest song started.
        /// </summary>
        static void Playing(object path) { playing.Add((string)path); }

        readonly string dir;

        public MusicTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "musictests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            UiThread.Run(() =>
            {
                isRandom = false;
                loopmode = -1;
                volume = -1;
                namelist = timelist = albumlist = null;
                finished = 0;
                // Each test starts with no cached lists, the -1 settings and an empty play log,
                // since all of them are static and would otherwise carry over from the previous
                // test.
                playing.Clear();
                host = new Host();
                host.Show();
                Pump(100);
            });
        }

        public void Dispose()
        {
            UiThread.Run(() =>
            {
                IMusicControl c = MusicDisplayPanelLauncher.MusicDisplayControl;
                // Stop is called only when the bar is showing, as a sign that an album is still
                // open; Stop itself comes back through MusicBackToMain.
                if (Bar(c).Visible)
                    c.Stop();
                // Metadata still queued for this album would open files that are about to go.
                WaitFor(() => ((ICollection)ToolsType.GetField("waitingForMP3Metadata", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Count == 0, 5000);
                host.MediaDisplayPanel.Controls.Clear();
                // Form.Dispose would take owned forms with it; detaching them keeps the shared
                // control's bar and volume form for the next test.
                foreach (Form f in host.OwnedForms)
                    f.Owner = null;
                host.Dispose();
                Pump(50);
            });
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        // Mainform.setupMusicComponent, then Mainform.cs:1024-1040 for an album cover.
        static IMusicControl Open(List<string> songs)
        {
            // The static MusicDisplayControl is one control for every test, so each delegate below
            // is wired only while it is still null.
            IMusicControl c = MusicDisplayPanelLauncher.MusicDisplayControl;
            host.MediaDisplayPanel.Controls.Add(c.MusicDisplayPanel);
            c.MusicDisplayPanel.Dock = DockStyle.Fill;
            if (c.PlayFinish == null)
                c.PlayFinish += new MusicDisplayPanelLauncher.PlayFinish(MusicBackToMain);
            if (c.Log == null)
                c.Log += new MusicDisplayPanelLauncher.SimpleDelegate(Log);
            if (c.GetUIstring == null)
                c.GetUIstring += new MusicDisplayPanelLauncher.GetUIString(GetString);
            c.mainform = host;
            // Cached lists are reused only when non-empty and exactly as long as the album;
            // otherwise the names come from the files, as CachedLists checks.
            if (namelist != null && namelist.Count != 0 && namelist.Count == songs.Count)
            {
                c.NameList = namelist;
                c.TimeList = timelist;
                c.AlbumList = albumlist;
            }
            // albumList, with a lower-case a, holds the song paths; AlbumList above holds the
            // album name of each song.
            c.albumList = songs;
            c.albumpic = null;
            c.AlbumName = "Album";
            c.isRandom = isRandom;
            c.Loopmode = loopmode;
            // These are the settings from the last MusicBackToMain, or the constructor's -1
            // values.
            c.Volume = volume;
            host.MediaDisplayPanel.Visible = true;
            return c;
        }

        // Silent MPEG-1 Layer III frames (32 kbit/s, 44.1 kHz: 104 bytes each, a little over the seconds asked), tagged through TagLib when a title is given.
        string Mp3(string name, double seconds, string title = null, string lyrics = null)
        {
            // 32 kbit/s is 4000 bytes a second. For 10 seconds, ceil(40000 / 104) = 385 frames,
            // plus one makes 386: 40144 bytes, about 10.04 s, which the player shows as 0:10.
            int frames = (int)Math.Ceiling(seconds * 4000 / 104) + 1;
            byte[] data = new byte[frames * 104];
            for (int i = 0; i < frames; i++)
            {
                // Only the 4-byte frame header is set; the rest of each 104-byte frame stays zero.
                data[i * 104] = 0xFF; data[i * 104 + 1] = 0xFB; data[i * 104 + 2] = 0x10; data[i * 104 + 3] = 0x64;
            }
            string path = Path.Combine(dir, name);
            File.WriteAllBytes(path, data);
            if (title != null)
            {
                // TagLib writes the tags into the file; the tests expect title, performer, album
                // and genre back from the metadata, and the lyrics under lyricbtn.
                using (TagLib.File f = TagLib.File.Create(path))
                {
                    f.Tag.Title = title;
                    f.Tag.Performers = new[] { "Artist " + title };
                    f.Tag.Album = "Album " + title;
                    f.Tag.Genres = new[] { "Test Genre" };
                    f.Tag.Lyrics = lyrics;
                    f.Save();
                }
            }
            return path;
        }

        List<string> Album(double seconds, int count)
        {
            List<string> songs = new List<string>();
            for (int i = 0; i < count; i++)
                songs.Add(Mp3("s" + i + ".mp3", seconds, "Song " + (char)('A' + i), "lyrics of " + i));
            return songs;
        }

        /// <summary>
        /// Looked up by full name in the panel's assembly, for the metadata wait in Dispose and for
        /// Metadata. GetType returns null if the name is absent.
        /// </summary>
        static readonly Type ToolsType = typeof(MusicDisplayPanelLauncher).Assembly.GetType("com.briveria.MusicDisplayPanel.Tools");

        static object Field(object o, string name)
        {
            // Finds instance fields declared on the runtime type only; a missing name gives null,
            // and GetValue then throws.
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        static Form Bar(IMusicControl c) { return (Form)Field(c, "musiccontrol"); }
        static Form VolForm(IMusicControl c) { return (Form)Field(c, "volform"); }
        /// <summary>
        /// Find searches the bar form's nested controls; the [0] index throws if no control has
        /// that name.
        /// </summary>
        static Control BarItem(IMusicControl c, string name) { return Bar(c).Controls.Find(name, true)[0]; }
        static Control PanelItem(IMusicControl c, string name) { return c.MusicDisplayPanel.Controls.Find(name, true)[0]; }
        static DataGridView Grid(IMusicControl c) { return (DataGridView)PanelItem(c, "Mylist"); }
        /// <summary>
        /// Casts the player's raw int state to the enum, so the asserts compare enum values.
        /// </summary>
        static FFQlay.PlayState State() { return (FFQlay.PlayState)FFQlay.FFQLAY_get_play_state(); }
        static string SongName(IMusicControl c) { return BarItem(c, "songName").Text; }

        // A left click at (x, y): the previous/next buttons swallow a press within 800 ms of the last one, so wait that out.
        static void Click(Control c, int x = 5, int y = 5)
        {
            if (c.Name == "Musicnext" || c.Name == "Musicpre")
                Pump(850);
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
            Raise(c, "OnMouseDown", e);
            Raise(c, "OnMouseUp", e);
            // All three events are raised, so a handler on any of them sees the click.
            Raise(c, "OnMouseClick", e);
        }

        static bool NamesShown(IMusicControl c, params string[] names)
        {
            DataGridView g = Grid(c);
            // An exact match: the row count must equal the number of names, and column 1 of each
            // row must hold its name in order. Column 0 is the track number and column 2 the time.
            return g.Rows.Count == names.Length && Enumerable.Range(0, names.Length).All(i => (string)g.Rows[i].Cells[1].Value == names[i]);
        }

        #endregion

        #region Jobs

        /// <summary>
        /// Row numbers are the strings "1" to "3", and every time reads 0:10 for the roughly
        /// 10.04-second files. The bar's time label has no spaces round the slash, unlike the movie
        /// panel.
        /// </summary>
        [Fact]
        public void OpenAlbum_FillsThePlaylist_PlaysTheFirstSong_AndTheBarShowsIt()
        {
            List<string> songs = Album(10, 3);
            UiThread.Run(() =>
            {
                IMusicControl c = Open(songs);
                Assert.True(WaitFor(() => NamesShown(c, "Song A", "Song B", "Song C"), 5000));
                DataGridView g = Grid(c);
                Assert.Equal(new[] { "1", "2", "3" }, g.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value));
                Assert.All(g.Rows.Cast<DataGridViewRow>(), r => Assert.Equal("0:10", r.Cells[2].Value));
                Assert.Equal(FFQlay.PlayState.Playing, State());
                Assert.True(Bar(c).Visible);
                Assert.Equal("Song A", SongName(c));
                Assert.True(WaitFor(() => BarItem(c, "timelb").Text == "0:01/0:10", 3000));
                Assert.True(((com.briveria.MACTrackBarLib.MACTrackBar)BarItem(c, "tbprogressBar")).Value > 0);
                Assert.Equal("Album", PanelItem(c, "Albumname").Text);
            });
        }

        /// <summary>
        /// The play log is attached after Open, so the first song's start is not in it: next logs
        /// songs[1] and previous logs songs[0]. Detaching it at the end leaves the shared control
        /// without the callback.
        /// </summary>
        [Fact]
        public void PlayPause_Next_Previous()
        {
            List<string> songs = Album(10, 3);
            UiThread.Run(() =>
            {
                IMusicControl c = Open(songs);
                c.UpdatePlayingPath = new MusicDisplayPanelLauncher.SimpleDelegate(Playing);
                Click(BarItem(c, "Musicplay"));
                Assert.Equal(FFQlay.PlayState.Paused, State());
                Click(BarItem(c, "Musicplay"));
                Assert.Equal(FFQlay.PlayState.Playing, State());
                Click(BarItem(c, "Musicnext"));
                Assert.Equal(songs[1], playing.Last());
                Assert.True(WaitFor(() => SongName(c) == "Song B", 3000));
                Click(BarItem(c, "Musicpre"));
                Assert.Equal(songs[0], playing.Last());
                Assert.Equal(FFQlay.PlayState.Playing, State());
                c.UpdatePlayingPath = null;
            });
        }

        /// <summary>
        /// A click at half the bar's width on a 10-second song sends the player to between 4 and 7
        /// seconds; the label then shows 0:05 or 0:06.
        /// </summary>
        [Fact]
        public void Seek_MovesThePlayerToThePlaceClickedOnTheBar()
        {
            List<string> songs = Album(10, 2);
            UiThread.Run(() =>
            {
                IMusicControl c = Open(songs);
                Control bar = BarItem(c, "tbprogressBar");
                Click(bar, bar.Width / 2, bar.Height / 2);
                Assert.InRange(FFQlay.FFQLAY_get_position(), 4.0, 7.0);
                Assert.True(WaitFor(() => BarItem(c, "timelb").Text.StartsWith("0:05/") || BarItem(c, "timelb").Text.StartsWith("0:06/"), 2000));
            });
        }

        /// <summary>
        /// PlayerVolume reads the player's own static field, so this checks what reached the
        /// player: 30, then 0 after mute, 30 after unmute, and 30 handed to the host on exit.
        /// </summary>
        [Fact]
        public void Volume_AndMute_ReachThePlayer_AndGoBackToTheHost()
        {
            List<string> songs = Album(10, 2);
            UiThread.Run(() =>
            {
                IMusicControl c = Open(songs);
                Control mute = BarItem(c, "MusicMute");
                Raise(mute, "OnMouseHover", EventArgs.Empty);
                Assert.True(VolForm(c).Visible);
                ((com.briveria.MACTrackBarLib.MACTrackBar)VolForm(c).Controls.Find("volprogressbar", true)[0]).Value = 30;
                Assert.Equal(30, PlayerVolume());
                Click(mute);
                Assert.Equal(0, PlayerVolume());
                Click(mute);
                Assert.Equal(30, PlayerVolume());
                Click(BarItem(c, "btnExit"));
                Assert.Equal(30, volume);
            });
        }

        /// <summary>
        /// With four songs and the first already playing, three random nexts must log the other
        /// three, each once; sorting both sequences sets the random order aside.
        /// </summary>
        [Fact]
        public void RandomAndTheThreeLoopModes_GoBackToTheHost()
        {
            List<string> songs = Album(10, 4);
            UiThread.Run(() =>
            {
                IMusicControl c = Open(songs);
                Click(BarItem(c, "Randombtn"));
                Assert.True(c.isRandom);
                // Random: next walks through every song once before one comes round again.
                c.UpdatePlayingPath = new MusicDisplayPanelLauncher.SimpleDelegate(Playing);
                for (int i = 0; i < 3; i++)
                    Click(BarItem(c, "Musicnext"));
                c.UpdatePlayingPath = null;
                Assert.Equal(songs.Skip(1).OrderBy(s => s), playing.OrderBy(s => s));
                // Loop mode cycles 1, 2, 3 and back to 1. The last step runs on a new Open that
                // received isRandom true and loop mode 3 from the host.
                Assert.Equal(1, c.Loopmode);
                Click(BarItem(c, "Loopbtn"));
                Assert.Equal(2, c.Loopmode);
                Click(BarItem(c, "Loopbtn"));
                Assert.Equal(3, c.Loopmode);
                Click(BarItem(c, "btnExit"));
                Assert.True(isRandom);
                Assert.Equal(3, loopmode);
                c = Open(songs);
                Assert.True(c.isRandom);
                Click(BarItem(c, "Loopbtn"));
                Assert.Equal(1, c.Loopmode);
            });
        }

        /// <summary>
        /// lyricbtn swaps the playlist grid for borderpanel. Its LB label follows the song, so next
        /// shows the second song's lyrics.
        /// </summary>
        [Fact]
        public void Lyrics_OpenOverThePlaylist_AndClose()
        {
            List<string> songs = Album(10, 2);
            UiThread.Run(() =>
            {
                IMusicControl c = Open(songs);
                Click(BarItem(c, "lyricbtn"));
                Assert.True(PanelItem(c, "borderpanel").Visible);
                Assert.False(Grid(c).Visible);
                Assert.Equal("lyrics of 0", PanelItem(c, "LB").Text);
                Click(BarItem(c, "Musicnext"));
                Assert.Equal("lyrics of 1", PanelItem(c, "LB").Text);
                Click(BarItem(c, "lyricbtn"));
                Assert.False(PanelItem(c, "borderpanel").Visible);
                Assert.True(Grid(c).Visible);
            });
        }

        [Fact]
        public void DoubleClickARow_PlaysThatSong()
        {
            List<string> songs = Album(10, 3);
            UiThread.Run(() =>
            {
                IMusicControl c = Open(songs);
                Assert.True(WaitFor(() => NamesShown(c, "Song A", "Song B", "Song C"), 5000));
                DataGridView g = Grid(c);
                // Column 1, row 2 is the third song's name cell; the press is raised 5 pixels
                // inside it with a click count of 2.
                System.Drawing.Rectangle cell = g.GetCellDisplayRectangle(1, 2, false);
                MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 2, cell.X + 5, cell.Y + 5, 0);
                Raise(g, "OnMouseDown", e);
                Raise(g, "OnMouseUp", e);
                Raise(g, "OnMouseDoubleClick", e);
                Assert.Equal("Song C", SongName(c));
                Assert.Equal(FFQlay.PlayState.Playing, State());
            });
        }

        /// <summary>
        /// Started from the constructor's false, -1 and -1, the panel hands back false, loop mode
        /// 1, volume 60, and the lists read from the tags.
        /// </summary>
        [Fact]
        public void Leave_PlayFinishHandsBackTheSettingsAndTheLists()
        {
            List<string> songs = Album(10, 2);
            UiThread.Run(() =>
            {
                IMusicControl c = Open(songs);
                Assert.True(WaitFor(() => NamesShown(c, "Song A", "Song B"), 5000));
                Click(BarItem(c, "btnExit"));
                Assert.Equal(1, finished);
                Assert.Empty(host.MediaDisplayPanel.Controls);
                Assert.False(Bar(c).Visible);
                Assert.Equal(FFQlay.PlayState.Stopped, State());
                Assert.False(isRandom);
                Assert.Equal(1, loopmode);
                Assert.Equal(60, volume);
                Assert.Equal(new[] { "Song A", "Song B" }, namelist);
                Assert.Equal(new[] { "0:10", "0:10" }, timelist);
                Assert.Equal(new[] { "Album Song A", "Album Song B" }, albumlist);
            });
        }

        /// <summary>
        /// Each answer lists the title, whole seconds, performer, album and genre, with the path
        /// last. An untagged file falls back to its file name and UNKNOWN; a broken one also gets
        /// UNKNOWN for the time.
        /// </summary>
        [Fact]
        public void Metadata_OfATaggedAnUntaggedAndABrokenMp3_InAnyLocale()
        {
            string tagged = Mp3("tagged.mp3", 3, "Title");
            string untagged = Mp3("untagged.mp3", 3);
            string broken = Path.Combine(dir, "broken.mp3");
            File.WriteAllText(broken, "not an mp3 at all");
            Dictionary<string, Collection<string>> got = Metadata(tagged, untagged, broken);
            Assert.Equal(new[] { "Title", "3", "Artist Title", "Album Title", "Test Genre", tagged }, got[tagged]);
            Assert.Equal(new[] { "untagged.mp3", "3", "UNKNOWN", "UNKNOWN", "UNKNOWN", untagged }, got[untagged]);
            Assert.Equal(new[] { "broken.mp3", "UNKNOWN", "UNKNOWN", "UNKNOWN", "UNKNOWN", broken }, got[broken]);

            // Where a comma is the decimal separator the player's "3.068" is still about 3 seconds.
            CultureInfo culture = null;
            // The culture is switched on the UI thread because Metadata runs its calls there; the
            // finally block puts the old culture back even when the assert fails.
            UiThread.Run(() => { culture = Thread.CurrentThread.CurrentCulture; Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE"); });
            try
            {
                Assert.Equal("3", Metadata(tagged)[tagged][1]);
            }
            finally
            {
                UiThread.Run(() => Thread.CurrentThread.CurrentCulture = culture);
            }
        }

        #endregion

        #region Rules the jobs rest on

        /// <summary>
        /// Two cached names for two songs are shown as given, the bar's song name included. The
        /// second Open gets three names for two songs, so it reads the tags instead.
        /// </summary>
        [Fact]
        public void CachedLists_AreShownWhenTheirCountMatches_AndReadAgainWhenNot()
        {
            List<string> songs = Album(10, 2);
            UiThread.Run(() =>
            {
                namelist = new List<string> { "Cached A", "Cached B" };
                timelist = new List<string> { "9:99", "9:98" };
                albumlist = new List<string> { "X", "Y" };
                IMusicControl c = Open(songs);
                Pump(500);
                Assert.True(NamesShown(c, "Cached A", "Cached B"));
                Assert.Equal("9:99", Grid(c).Rows[0].Cells[2].Value);
                Assert.Equal("Cached A", SongName(c));
                // Stop passes through MusicBackToMain, which overwrites namelist; that is why the
                // three-name list is set after it.
                c.Stop();
                // The host keeps only lists as long as the album: three names for two songs are read again.
                namelist = new List<string> { "Cached A", "Cached B", "Cached C" };
                c = Open(songs);
                Assert.True(WaitFor(() => NamesShown(c, "Song A", "Song B"), 5000));
            });
        }

        /// <summary>
        /// One-second songs are 40 frames each, 4160 bytes or 1.04 s, so every loop case comes
        /// round quickly.
        /// </summary>
        [Fact]
        public void SongEnd_FollowsTheLoopMode()
        {
            List<string> songs = Album(1, 2);
            UiThread.Run(() =>
            {
                // None: the album plays through once and the first song waits for the play button.
                IMusicControl c = Open(songs);
                c.UpdatePlayingPath = new MusicDisplayPanelLauncher.SimpleDelegate(Playing);
                // With loop mode none, the log gets only songs[1], the song after the first; then
                // the player stops and timerProgress is disabled.
                Assert.True(WaitFor(() => playing.Count == 1 && State() == FFQlay.PlayState.Stopped && !((System.Windows.Forms.Timer)Field(c, "timerProgress")).Enabled, 5000));
                Assert.Equal(songs[1], playing[0]);
                Click(BarItem(c, "Musicplay"));
                Assert.Equal(songs[0], playing.Last());
                Assert.Equal(FFQlay.PlayState.Playing, State());
                c.UpdatePlayingPath = null;
                c.Stop();

                // All: after the last song the first comes round again.
                loopmode = 2;
                playing.Clear();
                c = Open(songs);
                c.UpdatePlayingPath = new MusicDisplayPanelLauncher.SimpleDelegate(Playing);
                Assert.True(WaitFor(() => playing.Count >= 2, 6000));
                Assert.Equal(new[] { songs[1], songs[0] }, playing.Take(2));
                c.UpdatePlayingPath = null;
                c.Stop();

                // One: the same song again.
                loopmode = 3;
                playing.Clear();
                c = Open(songs);
                c.UpdatePlayingPath = new MusicDisplayPanelLauncher.SimpleDelegate(Playing);
                Assert.True(WaitFor(() => playing.Count >= 1, 4000));
                // Loop mode 3 replays songs[0], so the first logged start is the first song again.
                Assert.Equal(songs[0], playing[0]);
                c.UpdatePlayingPath = null;
            });
        }

        /// <summary>
        /// Previous on the first song wraps to songs[2], and next on the last wraps to songs[0]. A
        /// raw press and release right after, without Click's 850 ms pause, leaves the log at two.
        /// </summary>
        [Fact]
        public void NextAndPrevious_WrapRoundTheAlbum_AndASecondClickWithin800msIsSwallowed()
        {
            List<string> songs = Album(10, 3);
            UiThread.Run(() =>
            {
                IMusicControl c = Open(songs);
                c.UpdatePlayingPath = new MusicDisplayPanelLauncher.SimpleDelegate(Playing);
                Click(BarItem(c, "Musicpre"));
                Assert.Equal(songs[2], playing.Last());
                Click(BarItem(c, "Musicnext"));
                Assert.Equal(songs[0], playing.Last());
                MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
                Raise(BarItem(c, "Musicnext"), "OnMouseDown", e);
                Raise(BarItem(c, "Musicnext"), "OnMouseUp", e);
                Assert.Equal(2, playing.Count);
                c.UpdatePlayingPath = null;
            });
        }

        /// <summary>
        /// The unreadable first song sets errDamaged and leaves the player in Error right after
        /// Open, and Play on a good path recovers. Stop then reports errDamaged to the host, and
        /// the control is back at errNone.
        /// </summary>
        [Fact]
        public void ASongThePlayerCannotOpen_SetsErrDamagedUntilTheHostReadsIt()
        {
            string good = Mp3("good.mp3", 10, "Good");
            string bad = Path.Combine(dir, "bad.mp3");
            File.WriteAllText(bad, "not an mp3 at all");
            UiThread.Run(() =>
            {
                IMusicControl c = Open(new List<string> { bad, good });
                Assert.Equal(MusicDisplayPanelLauncher.MusicErrorCode.errDamaged, c.musicError);
                Assert.Equal(FFQlay.PlayState.Error, State());
                c.Play(good);
                Assert.Equal(FFQlay.PlayState.Playing, State());

                // Leaving the album: the host's way back reads the error, then the next album starts clean.
                c.Stop();
                Assert.Equal(MusicDisplayPanelLauncher.MusicErrorCode.errDamaged, errorOnFinish);
                Assert.Equal(MusicDisplayPanelLauncher.MusicErrorCode.errNone, c.musicError);
            });
        }

        #endregion

        // What the panel last gave the player.
        static int PlayerVolume()
        {
            return (int)typeof(FFQlay).GetField("volume", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        }

        /// <summary>
        /// Collects metadata answers keyed by path, which each answer carries as its last item; a
        /// repeated path overwrites the earlier answer, leaving fewer keys than paths.
        /// </summary>
        class MetadataSink
        {
            public readonly Dictionary<string, Collection<string>> Got = new Dictionary<string, Collection<string>>();
            public void Callback(object o)
            {
                Collection<string> list = (Collection<string>)o;
                Got[list[list.Count - 1]] = list;
            }
        }

        // Tools.LaunchMP3Metadata for each path, as the panel calls it, waiting for every answer.
        static Dictionary<string, Collection<string>> Metadata(params string[] paths)
        {
            MetadataSink sink = new MetadataSink();
            UiThread.Run(() =>
            {
                ToolsType.GetMethod("TerminateMetadataCallback").Invoke(null, null);
                MethodInfo launch = ToolsType.GetMethod("LaunchMP3Metadata");
                // The delegate type is taken from the launch method's second parameter and bound
                // to this sink's Callback, so Callback's single object parameter must fit that
                // delegate's signature.
                Delegate cb = Delegate.CreateDelegate(launch.GetParameters()[1].ParameterType, sink, typeof(MetadataSink).GetMethod("Callback"));
                foreach (string p in paths)
                    launch.Invoke(null, new object[] { p, cb });
                // The condition holds only once every path has answered; since Got is keyed by
                // path, duplicate paths can never reach the count.
                WaitFor(() => sink.Got.Count == paths.Length, 5000);
                ToolsType.GetMethod("TerminateMetadataCallback").Invoke(null, null);
            });
            return sink.Got;
        }
    }
}
