/*
 * Drives the movie panel through the same calls a host form makes, then checks the player state,
 * the bar's labels and the PlayFinish callback. Each test gets its own temporary folder and a
 * newly shown Host. The control from MovieDisplayPanelLauncher is shared across tests, so Play
 * wires PlayFinish only once, and Dispose stops playback and detaches owned forms before the host
 * goes. Avi writes a header-only AVI of a chosen length through SelectBytes, and Play mounts the
 * panel and starts it. Field and the Bar and BarPart helpers reach private forms and controls by
 * reflection, and Click, Seek and raised mouse events supply the user's input.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using com.briveria.MovieDisplayPanel;
using Xunit;
using static Tests.UiThread;

namespace Tests
{
    /// <summary>
    /// The Movie panel driven as Mainform drives it: the launcher's shared control, its panel in a host form's
    /// MediaDisplayPanel, Play(path, list, index), then the bar's buttons, the player's mouse reports over the
    /// video and the full-screen form's keys.
    /// </summary>
    public class MovieTests : IDisposable
    {
        #region Host and helpers

        /// <summary>
        /// Plays the main form's part: an 800 by 600 window whose MediaDisplayPanel fills the
        /// client area and receives the movie panel.
        /// </summary>
        class Host : Form
        {
            public Panel MediaDisplayPanel = new Panel();

            public Host()
            {
                // A Manual start position is what lets the Location below take effect; with the
                // default start position the window system picks the place.
                StartPosition = FormStartPosition.Manual;
                Location = new System.Drawing.Point(0, 0);
                Size = new System.Drawing.Size(800, 600);
                MediaDisplayPanel.Dock = DockStyle.Fill;
                Controls.Add(MediaDisplayPanel);
            }
        }

        /// <summary>
        /// Static so that the static MovieBackToMain callback reaches the current test's host; the
        /// constructor replaces it for every test.
        /// </summary>
        static Host host;
        /// <summary>
        /// Counts PlayFinish calls, so a handler wired twice would show up as 2 where the tests
        /// expect 1.
        /// </summary>
        static int finished;
        /// <summary>
        /// Set to -99 by the constructor, a value no test passes to Play, so it cannot match a
        /// volume the test asked for unless the callback really ran.
        /// </summary>
        static int finishVolume;
        static MovieDisplayPanelLauncher.MovieErrorCode finishError;

        // Mainform.MovieBackToMain: keeps the volume, then BackToMain clears the media panel.
        static void MovieBackToMain(int volume)
        {
            finished++;
            finishVolume = volume;
            // The launcher hands back the shared control, so this reads the error of the panel
            // that just finished, while the host's callback runs. FileThatCannotBeOpened expects
            // errDamaged here but errNone once the callback has returned.
            finishError = new MovieDisplayPanelLauncher().MovieDisplayControl.MovieError;
            // Removing the panel here is what StopButton_ReturnsToMainWithTheVolume checks when it
            // finds MediaDisplayPanel empty.
            host.MediaDisplayPanel.Controls.Clear();
        }

        readonly string dir;

        public MovieTests()
        {
            // A GUID in the "N" format (32 hex digits, no hyphens) gives each test its own folder,
            // so files written by one test never meet another's.
            dir = Path.Combine(Path.GetTempPath(), "movietests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            UiThread.Run(() =>
            {
                finished = 0;
                finishVolume = -99;
                host = new Host();
                host.Show();
                Pump(100);
            });
        }

        public void Dispose()
        {
            UiThread.Run(() =>
            {
                IDisplayControl c = new MovieDisplayPanelLauncher().MovieDisplayControl;
                int state = FFQlay.FFQLAY_get_play_state();
                // Stop is called only while the player reports Playing or Paused; a clip that
                // already ended or never opened is left alone.
                if (state == (int)FFQlay.PlayState.Playing || state == (int)FFQlay.PlayState.Paused)
                    c.Stop();
                Pump(200);
                host.MediaDisplayPanel.Controls.Clear();
                // Form.Dispose also disposes the forms a form owns. Clearing Owner first keeps the
                // shared control's bar and pop-up forms alive for the next test's host.
                foreach (Form f in host.OwnedForms)
                    f.Owner = null;
                host.Dispose();
            });
            // Files still held open make Delete throw IOException, which is ignored so that
            // cleanup never fails a test.
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        // Mainform.setupMovieComponent, then the Play call of its movie branch.
        static IDisplayControl Play(string path, int volume = 50)
        {
            IDisplayControl c = new MovieDisplayPanelLauncher().MovieDisplayControl;
            // The volume is set before Play, and StopButton and EndOfTheClip read this same number
            // back through PlayFinish.
            c.MovieVolume = volume;
            host.MediaDisplayPanel.Controls.Add(c.MovieDisplayPanel);
            c.MovieDisplayPanel.Dock = DockStyle.Fill;
            // The control outlives each test, so the handler is added only on the first Play.
            // Adding it every time would run MovieBackToMain once per earlier test and push
            // finished past 1.
            if (c.PlayFinish == null)
                c.PlayFinish += new MovieDisplayPanelLauncher.PlayFinish(MovieBackToMain);
            c.mainform = host;
            Pump(50);
            // A one-item list with index 0 makes the clip both the current item and the whole
            // playlist.
            c.Play(path, new List<string> { path }, 0);
            return c;
        }

        // An AVI whose header holds `seconds` one-second frames (no frame data: the stand-in player only reads
        // the header).
        string Avi(string name, int seconds)
        {
            // strh is built first because its length feeds the strl size and the chunk sizes
            // written ahead of it: 8 bytes of text plus 12 ints make 56 bytes.
            MemoryStream strh = new MemoryStream();
            BinaryWriter h = new BinaryWriter(strh);
            h.Write(Encoding.ASCII.GetBytes("vidsDIB "));
            h.Write(new int[] { 0, 0, 0, 1, 1, 0, seconds, 0, -1, 0, 0, 0 }.SelectBytes());
            MemoryStream file = new MemoryStream();
            BinaryWriter w = new BinaryWriter(file);
            // Writes a four-character id and then its size as a 4-byte int, the 8-byte chunk
            // header that each size sum below counts.
            Action<string, int> chunk = (id, size) => { w.Write(Encoding.ASCII.GetBytes(id)); w.Write(size); };
            // The strl list body is 4 for the "strl" id, 8 + 56 for strh and 8 + 40 for strf, so
            // 116.
            int strl = 4 + 8 + (int)strh.Length + 8 + 40;
            // RIFF sizes leave out their own 8-byte header. "AVI " 4, the hdrl list header 8,
            // "hdrl" 4, avih 8 + 56, the strl list header 8, strl 116 and the empty movi list 12
            // add up to 216, which makes a 224-byte file.
            chunk("RIFF", 4 + 8 + 4 + 8 + 56 + 8 + strl + 12);
            w.Write(Encoding.ASCII.GetBytes("AVI "));
            // The hdrl body is "hdrl" 4, avih 8 + 56, the strl header 8 and strl 116, so 192.
            chunk("LIST", 4 + 8 + 56 + 8 + strl);
            w.Write(Encoding.ASCII.GetBytes("hdrl"));
            chunk("avih", 56);
            // `seconds` goes into this header and into the strh ints alike; the 14 ints fill the
            // 56 bytes announced just above.
            w.Write(new int[] { 1000000, 0, 0, 0x10, seconds, 0, 1, 0, 16, 16, 0, 0, 0, 0 }.SelectBytes());
            chunk("LIST", strl);
            w.Write(Encoding.ASCII.GetBytes("strl"));
            chunk("strh", (int)strh.Length);
            w.Write(strh.ToArray());
            chunk("strf", 40);
            // Ten ints make 40 bytes, matching the strf size.
            w.Write(new int[] { 40, 16, 16, 0x180001, 0, 768, 0, 0, 0, 0 }.SelectBytes());
            // An empty movi list of size 4 holds only its id, so the file ends right after the
            // headers.
            chunk("LIST", 4);
            w.Write(Encoding.ASCII.GetBytes("movi"));
            string path = Path.Combine(dir, name);
            File.WriteAllBytes(path, file.ToArray());
            return path;
        }

        static object Field(object o, string name)
        {
            // GetField sees only fields declared on the object's runtime type, not private ones of
            // its base classes; a missing name yields null, and GetValue then throws.
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        static Form Bar(IDisplayControl c) { return (Form)Field(c, "controlform"); }
        static Form VolumeForm(IDisplayControl c) { return (Form)Field(c, "volform"); }
        static Form FullForm(IDisplayControl c) { return (Form)Field(c, "videoFrom"); }
        static Control Video(IDisplayControl c) { return (Control)Field(c.MovieDisplayPanel, "pbVideo"); }
        /// <summary>
        /// Find searches the bar's whole control tree; the [0] index throws when no control has
        /// that name, which fails the test at the lookup.
        /// </summary>
        static Control BarPart(IDisplayControl c, string name) { return Bar(c).Controls.Find(name, true)[0]; }
        static string TimeText(IDisplayControl c) { return BarPart(c, "Timelb").Text; }
        static com.briveria.MACTrackBarLib.MACTrackBar Progress(IDisplayControl c)
        {
            return (com.briveria.MACTrackBarLib.MACTrackBar)BarPart(c, "tbFSProgress");
        }

        static MouseEventArgs Left() { return new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0); }

        /// <summary>
        /// Raises a press and a release on the named bar button; only the mute button also gets
        /// OnMouseClick.
        /// </summary>
        static void Click(IDisplayControl c, string button)
        {
            Control b = BarPart(c, button);
            Raise(b, "OnMouseDown", Left());
            Raise(b, "OnMouseUp", Left());
            if (button == "pbFSMute")
                Raise(b, "OnMouseClick", Left());
        }

        // The user clicks the progress bar at `fraction` of its width and lets go; returns the value it took.
        static int Seek(IDisplayControl c, double fraction)
        {
            Control bar = Progress(c);
            // x is the fraction of the bar's width, truncated: on a 200-pixel bar, 0.6 gives 120.
            // y is the middle row.
            MouseEventArgs at = new MouseEventArgs(MouseButtons.Left, 1, (int)(bar.Width * fraction), bar.Height / 2, 0);
            Raise(bar, "OnMouseDown", at);
            Raise(bar, "OnMouseUp", at);
            // The bar is read again after the release, and the value it holds then is what the
            // tests compare with the player's position.
            return Progress(c).Value;
        }

        static int State() { return FFQlay.FFQLAY_get_play_state(); }

        #endregion

        #region the jobs

        /// <summary>
        /// The time label reads m:ss / m:ss with spaces round the slash, and the progress bar's
        /// Maximum equals the clip's length in seconds, 10 here.
        /// </summary>
        [Fact]
        public void PlayAvi_ShowsNameTimeAndMovesTheProgressBar()
        {
            string avi = Avi("clip.avi", 10);
            UiThread.Run(() =>
            {
                IDisplayControl c = Play(avi);
                Assert.Equal((int)FFQlay.PlayState.Playing, State());
                Assert.True(WaitFor(() => TimeText(c).StartsWith("0:01 "), 2500), TimeText(c));
                Assert.Equal("0:01 / 0:10", TimeText(c));
                Assert.Equal("clip.avi", BarPart(c, "lbFSCurrentPlaying").Text);
                Assert.Equal(10, Progress(c).Maximum);
                Assert.True(WaitFor(() => Progress(c).Value >= 1, 1500));
            });
        }

        /// <summary>
        /// While paused, the position must not move across 400 ms of pumping; after the second
        /// click it must be past the paused spot.
        /// </summary>
        [Fact]
        public void PlayButton_PausesAndResumes()
        {
            string avi = Avi("clip.avi", 10);
            UiThread.Run(() =>
            {
                IDisplayControl c = Play(avi);
                Pump(300);
                Click(c, "Playbtn");
                Assert.Equal((int)FFQlay.PlayState.Paused, State());
                double at = FFQlay.FFQLAY_get_position();
                Pump(400);
                Assert.Equal(at, FFQlay.FFQLAY_get_position());
                Click(c, "Playbtn");
                Assert.Equal((int)FFQlay.PlayState.Playing, State());
                Pump(300);
                Assert.True(FFQlay.FFQLAY_get_position() > at);
            });
        }

        /// <summary>
        /// ExitBtn leaves through PlayFinish. The test expects one call, the volume given to Play
        /// handed back, the player stopped and the panel removed by MovieBackToMain.
        /// </summary>
        [Fact]
        public void StopButton_ReturnsToMainWithTheVolume()
        {
            string avi = Avi("clip.avi", 10);
            UiThread.Run(() =>
            {
                IDisplayControl c = Play(avi, 35);
                Pump(300);
                Click(c, "ExitBtn");
                Assert.Equal(1, finished);
                Assert.Equal(35, finishVolume);
                Assert.Equal((int)FFQlay.PlayState.Stopped, State());
                Assert.Empty(host.MediaDisplayPanel.Controls);
            });
        }

        /// <summary>
        /// On a 10-second bar, a click at 0.6 lands between 4 and 8, and the player then sits
        /// within half a second after that value.
        /// </summary>
        [Fact]
        public void ProgressBar_Seeks()
        {
            string avi = Avi("clip.avi", 10);
            UiThread.Run(() =>
            {
                IDisplayControl c = Play(avi);
                Assert.True(WaitFor(() => TimeText(c).EndsWith(" / 0:10"), 2000));
                int to = Seek(c, 0.6);
                Assert.InRange(to, 4, 8);
                Assert.InRange(FFQlay.FFQLAY_get_position(), to, to + 0.5);
                // Building "0:0" + n only works for one-digit seconds. With to at most 8, to + 1
                // is at most 9, so both texts stay valid.
                Assert.True(WaitFor(() => TimeText(c).StartsWith("0:0" + to + " ") || TimeText(c).StartsWith("0:0" + (to + 1) + " "), 1500), TimeText(c));
            });
        }

        /// <summary>
        /// Hovering over the mute button opens the volume form. Setting its trackbar to 30 reaches
        /// MovieVolume, mute drops it to 0 and a second mute restores 30.
        /// </summary>
        [Fact]
        public void VolumePopup_SetsTheVolume_AndMuteToggles()
        {
            string avi = Avi("clip.avi", 10);
            UiThread.Run(() =>
            {
                IDisplayControl c = Play(avi, 50);
                Raise(BarPart(c, "pbFSMute"), "OnMouseHover", EventArgs.Empty);
                Assert.True(VolumeForm(c).Visible);
                ((com.briveria.MACTrackBarLib.MACTrackBar)VolumeForm(c).Controls.Find("tbFSVol", true)[0]).Value = 30;
                Assert.Equal(30, c.MovieVolume);
                Click(c, "pbFSMute");
                Assert.Equal(0, c.MovieVolume);
                Click(c, "pbFSMute");
                Assert.Equal(30, c.MovieVolume);
            });
        }

        /// <summary>
        /// pbFStoMain moves the video control into the full-screen form and hides the panel. The
        /// bar stays owned by the host and is TopMost only while full screen lasts.
        /// </summary>
        [Fact]
        public void FullScreenButton_EntersFullScreen_AndEscapeComesBack()
        {
            string avi = Avi("clip.avi", 10);
            UiThread.Run(() =>
            {
                IDisplayControl c = Play(avi);
                Pump(100);
                // The bar keeps the main form as its one owner and stays above the full-screen form.
                Assert.Same(host, Bar(c).Owner);
                Click(c, "pbFStoMain");
                Assert.True(FullForm(c).Visible);
                Assert.Same(FullForm(c), Video(c).Parent);
                Assert.False(c.MovieDisplayPanel.Visible);
                Assert.Same(host, Bar(c).Owner);
                Assert.True(Bar(c).TopMost);
                Assert.True(PressKey(FullForm(c), Keys.Escape));
                Assert.False(FullForm(c).Visible);
                Assert.Same(host, Bar(c).Owner);
                Assert.False(Bar(c).TopMost);
                Assert.True(c.MovieDisplayPanel.Visible);
                // After Escape the video goes back into the panel's resizePbVideoPanel, not into
                // the panel itself.
                Assert.Same(Field(c.MovieDisplayPanel, "resizePbVideoPanel"), Video(c).Parent);
            });
        }

        /// <summary>
        /// A 20-second clip, so playback is still running when the bar has hidden again and State
        /// is checked.
        /// </summary>
        [Fact]
        public void MouseOverTheVideo_ShowsTheBar_WhichHidesAfterItsDelay()
        {
            string avi = Avi("clip.avi", 20);
            UiThread.Run(() =>
            {
                IDisplayControl c = Play(avi);
                Pump(100);
                // The real cursor is placed on the same point the raised event reports, so the
                // cursor position and the event agree.
                Cursor.Position = Video(c).PointToScreen(new System.Drawing.Point(400, 200));
                // The player reports the move to the video's parent.
                Raise(Video(c), "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 400, 200, 0));
                Assert.True(WaitFor(() => Bar(c).Visible && ((Control)Field(Bar(c), "controlpanel")).Visible, 2000));
                Assert.True(WaitFor(() => !Bar(c).Visible, 4500));
                Assert.Equal((int)FFQlay.PlayState.Playing, State());
            });
        }

        /// <summary>
        /// A one-second clip runs out by itself; PlayFinish must arrive with the volume 45 and
        /// errNone.
        /// </summary>
        [Fact]
        public void EndOfTheClip_ReturnsToMain()
        {
            string avi = Avi("short.avi", 1);
            UiThread.Run(() =>
            {
                IDisplayControl c = Play(avi, 45);
                Assert.True(WaitFor(() => finished == 1, 3000));
                Assert.Equal(45, finishVolume);
                Assert.Equal(MovieDisplayPanelLauncher.MovieErrorCode.errNone, finishError);
                Assert.Equal((int)FFQlay.PlayState.Stopped, State());
            });
        }

        /// <summary>
        /// Plain text the player cannot open. The panel returns through PlayFinish with errDamaged
        /// read inside the callback, while the control shows errNone afterwards.
        /// </summary>
        [Fact]
        public void FileThatCannotBeOpened_SetsMovieError_AndReturns()
        {
            string bad = Path.Combine(dir, "bad.avi");
            File.WriteAllText(bad, "not a movie");
            UiThread.Run(() =>
            {
                IDisplayControl c = Play(bad);
                Assert.True(WaitFor(() => finished == 1, 2000));
                Assert.Equal(MovieDisplayPanelLauncher.MovieErrorCode.errDamaged, finishError);
                Assert.Equal(MovieDisplayPanelLauncher.MovieErrorCode.errNone, c.MovieError);
            });
        }

        #endregion

        #region rules the jobs rest on

        /// <summary>
        /// A seek while paused changes the label to the target at once but leaves the player's
        /// position where the pause left it; the second Playbtn click starts from the target.
        /// </summary>
        [Fact]
        public void SeekWhilePaused_ShowsTheTarget_AndMovesOnlyOnResume()
        {
            string avi = Avi("clip.avi", 10);
            UiThread.Run(() =>
            {
                IDisplayControl c = Play(avi);
                Assert.True(WaitFor(() => TimeText(c).EndsWith(" / 0:10"), 2000));
                Click(c, "Playbtn");
                double at = FFQlay.FFQLAY_get_position();
                int to = Seek(c, 0.7);
                Assert.InRange(to, 4, 8);
                Assert.StartsWith("0:0" + to + " / 0:10", TimeText(c));
                Assert.Equal(at, FFQlay.FFQLAY_get_position());
                Click(c, "Playbtn");
                Assert.InRange(FFQlay.FFQLAY_get_position(), to, to + 0.5);
            });
        }

        /// <summary>
        /// Seek(c, 1.0) puts the bar at its Maximum of 10, yet the player lands between 8 and 8.5
        /// and keeps playing.
        /// </summary>
        [Fact]
        public void SeekToTheEnd_IsPulledBackTwoSeconds()
        {
            string avi = Avi("clip.avi", 10);
            UiThread.Run(() =>
            {
                IDisplayControl c = Play(avi);
                Assert.True(WaitFor(() => TimeText(c).EndsWith(" / 0:10"), 2000));
                Assert.Equal(10, Seek(c, 1.0));
                Assert.InRange(FFQlay.FFQLAY_get_position(), 8, 8.5);
                Assert.Equal((int)FFQlay.PlayState.Playing, State());
            });
        }

        /// <summary>
        /// 3725 seconds is 1 hour, 2 minutes and 5 seconds, shown as 1:02:05, with minutes padded
        /// to two digits once hours appear.
        /// </summary>
        [Fact]
        public void HourLongClip_ShowsHoursInTheTime()
        {
            string avi = Avi("long.avi", 3725);
            UiThread.Run(() =>
            {
                IDisplayControl c = Play(avi);
                Assert.True(WaitFor(() => TimeText(c).EndsWith(" / 1:02:05"), 2000), TimeText(c));
            });
        }

        /// <summary>
        /// Two presses over the video. The first, with the panel as parent, enters full screen; the
        /// second, with the full-screen form as parent, leaves it and the panel shows again.
        /// </summary>
        [Fact]
        public void PlayerClickOverTheVideo_TogglesFullScreen_InBothWindows()
        {
            string avi = Avi("clip.avi", 10);
            UiThread.Run(() =>
            {
                IDisplayControl c = Play(avi);
                Pump(100);
                // The player reports the click to the video's parent: the panel, then the full-screen form.
                Raise(Video(c), "OnMouseDown", Left());
                Assert.True(WaitFor(() => FullForm(c).Visible, 1000));
                Raise(Video(c), "OnMouseDown", Left());
                Assert.True(WaitFor(() => !FullForm(c).Visible, 1000));
                Assert.True(c.MovieDisplayPanel.Visible);
            });
        }

        #endregion
    }

    /// <summary>
    /// Holds the extension Avi uses to lay int arrays out as raw bytes.
    /// </summary>
    static class MovieTestBytes
    {
        public static byte[] SelectBytes(this int[] values)
        {
            // Each int takes 4 bytes at offset i * 4, in BitConverter's machine byte order
            // (little-endian on x86 and x64). {1, 2} gives 01 00 00 00 02 00 00 00, and an empty
            // array gives an empty one.
            byte[] b = new byte[values.Length * 4];
            for (int i = 0; i < values.Length; i++)
                BitConverter.GetBytes(values[i]).CopyTo(b, i * 4);
            return b;
        }
    }
}
