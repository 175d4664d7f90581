/*
 * Drives the launcher's single shared Flash control the way the main window does, and checks what
 * the user would see. Setup docks the control's panel into a host form and gives it static finish
 * and log callbacks. Each test then plays a generated SWF and reads the control's private player,
 * toolbar, control bar and full-screen form through reflection. BackToMain counts finishes and
 * empties the media panel, and Log collects messages, so the tests assert on finished and logged.
 * The constructor builds a fresh host for each test, and Dispose stops any live player, releases
 * the host's owned forms and clears the panel's static callbacks so the next Setup can set its
 * own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using com.briveria.FlashDisplayPanel;
using Xunit;
using static Tests.UiThread;

namespace Tests
{
    /// <summary>
    /// The Flash panel driven as Mainform drives it: the launcher's shared control, its panel in a host form's
    /// MediaDisplayPanel, Play(path), then the Flashbar's buttons and the full-screen form's keys.
    /// </summary>
    public class FlashTests : IDisposable
    {
        #region Host and helpers

        /// <summary>
        /// Stands in for the main window: a form at a fixed place and size whose public
        /// MediaDisplayPanel fills its client area and receives the control's panel in Setup.
        /// </summary>
        class Host : Form
        {
            public Panel MediaDisplayPanel = new Panel();

            public Host()
            {
                // Manual placement makes the Location below take effect, so the screen positions
                // that ExpectedBarY derives from the host start from a known origin.
                StartPosition = FormStartPosition.Manual;
                Location = new System.Drawing.Point(20, 20);
                Size = new System.Drawing.Size(800, 600);
                MediaDisplayPanel.Dock = DockStyle.Fill;
                Controls.Add(MediaDisplayPanel);
            }
        }

        /// <summary>
        /// Static because BackToMain and Log are static methods handed to the control as callbacks;
        /// the constructor resets all three on the UI thread for each test.
        /// </summary>
        static Host host;
        /// <summary>
        /// Number of BackToMain calls, that is, how many times the control reported that play
        /// ended; tests compare it with 0, 1 or 3.
        /// </summary>
        static int finished;
        static readonly List<object> logged = new List<object>();

        // Mainform.BackToMain: clears the media panel.
        static void BackToMain()
        {
            finished++;
            // Leaves the host's media panel empty, which the Stop test checks with Assert.Empty
            // after a single finish.
            host.MediaDisplayPanel.Controls.Clear();
        }

        static void Log(object o)
        {
            logged.Add(o);
        }

        readonly string dir;

        public FlashTests()
        {
            // A fresh folder per test instance keeps each test's SWF files apart; Dispose deletes
            // it with everything inside.
            dir = Path.Combine(Path.GetTempPath(), "flashtests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            UiThread.Run(() =>
            {
                finished = 0;
                logged.Clear();
                host = new Host();
                host.Show();
                Pump(100);
            });
        }

        public void Dispose()
        {
            UiThread.Run(() =>
            {
                IDisplayControl c = FlashDisplayPanelLauncher.FlashDisplayControl;
                // Stop runs only while a player object exists and still sits in the panel; a test
                // that already stopped leaves it null or removed, and the null check also keeps
                // the cast and Contains away from a missing player.
                if (Field(c, "player") != null && c.FlashDisplayPanel.Controls.Contains((Control)Field(c, "player")))
                    c.Stop();
                Pump(300);
                // The shared panel is taken out and the owned bar forms are released before the
                // host is disposed, so the launcher's control and its forms live on for the next
                // test's host.
                host.MediaDisplayPanel.Controls.Clear();
                foreach (Form f in host.OwnedForms)
                    f.Owner = null;
                host.Dispose();
                // The callbacks are static in the panel: leave them unset for the next host.
                Type t = typeof(FlashDisplayPanelLauncher).Assembly.GetType("com.briveria.FlashDisplayPanel.displayPanelControl");
                t.GetField("playfinish").SetValue(null, null);
                t.GetField("log").SetValue(null, null);
            });
            // A file still in use leaves the folder behind rather than failing the test.
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        // Mainform.setupFlashComponent.
        static IDisplayControl Setup()
        {
            // The launcher hands back the same control on every call, so a second Setup, as in the
            // Play-after-Stop test, re-adds the panel that the first Stop's BackToMain removed
            // from the host.
            IDisplayControl c = FlashDisplayPanelLauncher.FlashDisplayControl;
            host.MediaDisplayPanel.Controls.Add(c.FlashDisplayPanel);
            c.FlashDisplayPanel.Dock = DockStyle.Fill;
            // Callbacks are attached only while unset, so repeated Setup calls within one test
            // never stack a second BackToMain; += on a null delegate yields just this one.
            if (c.PlayFinish == null)
                c.PlayFinish += new FlashDisplayPanelLauncher.PlayFinish(BackToMain);
            if (c.Log == null)
                c.Log = new FlashDisplayPanelLauncher.SimpleDelegate(Log);
            // The tests later expect the host as the Owner of the bar form.
            c.mainform = host;
            return c;
        }

        // A one-frame uncompressed SWF.
        string Swf(string name)
        {
            byte[] body = { 0x00, 0x00, 0x18, 0x01, 0x00, 0x40, 0x00, 0x00, 0x00 };
            // The 8-byte header plus the 9-byte body gives 17 bytes, and that total is written as
            // a 32-bit value at offset 4 in the machine's byte order.
            byte[] file = new byte[8 + body.Length];
            // Three signature letters, then the version byte, open the header in front of the body
            // copied at offset 8.
            file[0] = (byte)'F'; file[1] = (byte)'W'; file[2] = (byte)'S'; file[3] = 10;
            BitConverter.GetBytes(file.Length).CopyTo(file, 4);
            body.CopyTo(file, 8);
            string path = Path.Combine(dir, name);
            File.WriteAllBytes(path, file);
            return path;
        }

        static object Field(object o, string name)
        {
            // Finds public or non-public instance fields declared on the object's runtime type; a
            // name that is not there returns null from GetField, and calling GetValue on it
            // throws.
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        /// <summary>
        /// The control's private toolbar form, full-screen form and player, read fresh on each call
        /// because the control replaces them as playback starts, stops and switches screen.
        /// </summary>
        static Form Bar(IDisplayControl c) { return (Form)Field(c, "flashtoolbar"); }
        static Form FullForm(IDisplayControl c) { return (Form)Field(c, "flashForm"); }
        static Control Player(IDisplayControl c) { return (Control)Field(c, "player"); }

        static void ClickStop(IDisplayControl c)
        {
            // Find searches every descendant of the bar; indexing [0] throws when no control has
            // that name.
            Control stop = Bar(c).Controls.Find("Backbtn", true)[0];
            // The same left-button event at (5,5) goes down and then up, as a real click on the
            // stop button would arrive.
            Raise(stop, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Raise(stop, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
        }

        static void ClickFullScreen(IDisplayControl c)
        {
            // The full-screen button is triggered through OnClick alone, unlike the stop button.
            Raise(Bar(c).Controls.Find("fullScreen", true)[0], "OnClick", EventArgs.Empty);
        }

        static int ExpectedBarY(IDisplayControl c)
        {
            // The panel's top-left corner in screen coordinates; the expected top adds the host's
            // outer height and subtracts the control bar form's height and 3 px, so with start.Y
            // 51, host height 600 and bar height 40 it is 51 + 600 - 40 - 3 = 608.
            System.Drawing.Point start = host.PointToScreen(c.FlashDisplayPanel.Location);
            return start.Y + host.Height - ((Form)Field(c, "controlform")).Height - 3;
        }

        #endregion

        #region Jobs

        [Fact]
        public void Play_swf_puts_player_in_panel_and_shows_bar_after_delay()
        {
            string swf = Swf("a.swf");
            UiThread.Run(() =>
            {
                IDisplayControl c = Setup();
                // Hidden first, so the assertions below see the bar become visible through its own
                // delay rather than staying visible from an earlier test on the shared control.
                Bar(c).Visible = false;
                c.Play(swf);
                Control player = Player(c);
                // Play puts a new player straight into the panel, visible and docked to fill it,
                // before any message pumping.
                Assert.Contains(player, c.FlashDisplayPanel.Controls.List());
                Assert.True(player.Visible);
                Assert.Equal(DockStyle.Fill, player.Dock);
                Pump(1000);
                // After a second of pumping the bar is still hidden; WaitFor then allows up to
                // three more seconds for it to appear.
                Assert.False(Bar(c).Visible);
                Assert.True(WaitFor(() => Bar(c).Visible, 3000), "the Flashbar shows after its delay");
                Assert.Same(host, Bar(c).Owner);
                // The bar spans the host minus 18 px: 800 - 18 = 782 for this host.
                Assert.Equal(host.Width - 18, Bar(c).Width);
                Assert.Equal(ExpectedBarY(c), Bar(c).Top);
                Assert.Equal(0, finished);
            });
        }

        [Fact]
        public void Stop_button_stops_leaves_full_screen_and_returns_to_main()
        {
            string swf = Swf("b.swf");
            UiThread.Run(() =>
            {
                IDisplayControl c = Setup();
                c.Play(swf);
                Control player = Player(c);
                Assert.True(WaitFor(() => Bar(c).Visible, 3000));
                // Full screen is entered first so the test can show that Stop also leaves it.
                ClickFullScreen(c);
                Assert.True(FullForm(c).Visible);

                ClickStop(c);
                // The single finish comes from the control calling the BackToMain callback that
                // Setup gave it.
                Assert.Equal(1, finished);
                Assert.False(FullForm(c).Visible);
                Assert.True(host.Visible);
                Assert.False(Bar(c).Visible);
                Assert.False(player.Visible);
                Assert.DoesNotContain(player, c.FlashDisplayPanel.Controls.List());
                Assert.Empty(host.MediaDisplayPanel.Controls);
                // The stopped player is disposed shortly after, and the next Play makes a new one.
                Assert.True(WaitFor(() => player.IsDisposed, 2000));
                // Stop also clears the control's player field, so the Dispose check finds nothing
                // to stop.
                Assert.Null(Player(c));
                Assert.Empty(logged);
            });
        }

        [Fact]
        public void Full_screen_button_moves_player_to_FlashForm_and_Escape_brings_it_back()
        {
            string swf = Swf("c.swf");
            UiThread.Run(() =>
            {
                IDisplayControl c = Setup();
                c.Play(swf);
                Assert.True(WaitFor(() => Bar(c).Visible, 3000));

                ClickFullScreen(c);
                Form full = FullForm(c);
                Assert.True(full.Visible);
                Assert.Same(full, Player(c).Parent);
                // While full screen is up, both the main form and the docked panel are hidden.
                Assert.False(host.Visible);
                Assert.False(c.FlashDisplayPanel.Visible);
                // After its delay the bar sits along the full-screen form's bottom edge, above it and still
                // owned by the main form.
                Assert.True(WaitFor(() => Bar(c).TopMost && Bar(c).Visible, 3000));
                Assert.Same(host, Bar(c).Owner);
                // The bar's bottom edge meets the full-screen form's bottom: top = full.Height -
                // bar.Height, for example 1080 - 40 = 1040.
                Assert.Equal(full.Height - Bar(c).Height, Bar(c).Top);
                Assert.Equal(full.Width, Bar(c).Width);

                // PressKey is expected to report Escape as handled by the full-screen form, which
                // then hands the player back to the panel.
                Assert.True(PressKey(full, Keys.Escape));
                Assert.False(full.Visible);
                Assert.True(host.Visible);
                Assert.False(Bar(c).TopMost);
                Assert.True(c.FlashDisplayPanel.Visible);
                Assert.Same(c.FlashDisplayPanel, Player(c).Parent);
                Assert.Equal(0, finished);

                // A second entry builds a new full-screen form.
                ClickFullScreen(c);
                Assert.NotSame(full, FullForm(c));
                // The earlier full-screen form has been disposed by this point, and the player now
                // sits in the replacement.
                Assert.True(full.IsDisposed);
                Assert.Same(FullForm(c), Player(c).Parent);
                // A second click on the same button leaves full screen again, without any finish.
                ClickFullScreen(c);
                Assert.Same(c.FlashDisplayPanel, Player(c).Parent);
                Assert.Equal(0, finished);
            });
        }

        [Fact]
        public void Location_change_and_resize_move_the_bar_with_the_panel()
        {
            string swf = Swf("d.swf");
            UiThread.Run(() =>
            {
                IDisplayControl c = Setup();
                c.Play(swf);
                Assert.True(WaitFor(() => Bar(c).Visible, 3000));

                host.Location = new System.Drawing.Point(60, 45);
                Pump(200);
                // The test calls Flash_LocationChange itself after the move; the resize below is
                // followed without such a call.
                c.Flash_LocationChange();
                Assert.Equal(host.PointToScreen(c.FlashDisplayPanel.Location).X, Bar(c).Left);
                Assert.Equal(ExpectedBarY(c), Bar(c).Top);

                host.Size = new System.Drawing.Size(700, 500);
                Pump(200);
                // The width again follows the host minus 18 px: 700 - 18 = 682.
                Assert.Equal(700 - 18, Bar(c).Width);
                Assert.Equal(ExpectedBarY(c), Bar(c).Top);
                Assert.Equal(0, finished);
            });
        }

        [Fact]
        public void Refused_gfl_and_missing_file_end_without_a_crash()
        {
            // The same SWF bytes under a .gfl suffix are refused, so the bar never appears.
            string gfl = Swf("e.gfl");
            string missing = Path.Combine(dir, "missing.swf");
            UiThread.Run(() =>
            {
                IDisplayControl c = Setup();
                Bar(c).Visible = false;
                c.Play(gfl);
                Pump(2500);
                Assert.False(Bar(c).Visible);

                // A path with no file behind it is refused the same way, and neither refusal
                // counts as a finish.
                c.Play(missing);
                Pump(2500);
                Assert.False(Bar(c).Visible);
                Assert.Equal(0, finished);

                // The user still gets back to the main screen.
                c.Stop();
                // Stop after a refused play still calls BackToMain, so the user can leave.
                Assert.Equal(1, finished);
            });
        }

        #endregion

        #region Rules the jobs rest on

        [Fact]
        public void Bar_shows_its_buttons_on_entry_and_hides_them_only_when_the_pointer_leaves_the_panel()
        {
            string swf = Swf("h.swf");
            UiThread.Run(() =>
            {
                IDisplayControl c = Setup();
                c.Play(swf);
                Assert.True(WaitFor(() => Bar(c).Visible, 3000));
                // The bar's private button panel, shown when the pointer enters the bar.
                Control panel = (Control)Field(Bar(c), "controlpanel1");
                Raise(Bar(c), "OnMouseEnter", EventArgs.Empty);
                Assert.True(panel.Visible);
                // The leave Mono raises for a panel shown under the pointer: the pointer is still over it.
                Cursor.Position = panel.PointToScreen(new System.Drawing.Point(panel.Width / 2, panel.Height / 2));
                Raise(panel, "OnMouseLeave", EventArgs.Empty);
                Assert.True(panel.Visible);
                // A point 100 px above the panel's top lies outside it, so this leave does hide
                // the buttons.
                Cursor.Position = panel.PointToScreen(new System.Drawing.Point(panel.Width / 2, -100));
                Raise(panel, "OnMouseLeave", EventArgs.Empty);
                Assert.False(panel.Visible);
            });
        }

        [Fact]
        public void Gfl_suffix_in_any_case_goes_through_the_card_library()
        {
            // An upper-case suffix is refused like the lower-case one, so the check ignores case.
            string upper = Swf("f.GFL");
            string swf = Swf("g.swf");
            UiThread.Run(() =>
            {
                IDisplayControl c = Setup();
                Bar(c).Visible = false;
                c.Play(upper);
                Pump(2500);
                Assert.False(Bar(c).Visible);

                // The same bytes under a plain name play.
                c.Play(swf);
                Assert.True(WaitFor(() => Bar(c).Visible, 3000));
            });
        }

        [Fact]
        public void Ready_state_4_at_the_movie_end_stops_and_returns_to_main()
        {
            string swf = Swf("h.swf");
            UiThread.Run(() =>
            {
                IDisplayControl c = Setup();
                c.Play(swf);
                Control player = Player(c);
                // The ActiveX wrapper keeps its handler in a private field named after the event;
                // invoking it directly simulates ready-state changes without a real load.
                FieldInfo ev = player.GetType().GetField("OnReadyStateChange", BindingFlags.Instance | BindingFlags.NonPublic);
                Delegate handler = (Delegate)ev.GetValue(player);

                handler.DynamicInvoke(player, new AxShockwaveFlashObjects._IShockwaveFlashEvents_OnReadyStateChangeEvent(3));
                // State 3 neither finishes nor removes the player.
                Assert.Equal(0, finished);
                Assert.Contains(player, c.FlashDisplayPanel.Controls.List());

                // The plain player knows no frames, so state 4 finds the end reached.
                handler.DynamicInvoke(player, new AxShockwaveFlashObjects._IShockwaveFlashEvents_OnReadyStateChangeEvent(4));
                // State 4 at the end stops playback: one finish, and the player is gone from the
                // panel.
                Assert.Equal(1, finished);
                Assert.DoesNotContain(player, c.FlashDisplayPanel.Controls.List());
            });
        }

        [Fact]
        public void Control_bar_toggles_full_screen_ends_a_drag_and_lets_go_of_the_volume_while_playing()
        {
            string swf = Swf("i.swf");
            UiThread.Run(() =>
            {
                IDisplayControl c = Setup();
                c.Play(swf);
                // The control bar form is separate from the toolbar that the other tests read.
                Form bar = (Form)Field(c, "controlform");
                MouseEventArgs up = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
                // A release on pbFStoMain enters full screen; the release on the progress bar ends
                // a drag, and the second pbFStoMain release leaves full screen again.
                Raise(bar.Controls.Find("pbFStoMain", true)[0], "OnMouseUp", up);
                Assert.True(FullForm(c).Visible);
                Raise(bar.Controls.Find("tbFSProgress", true)[0], "OnMouseUp", up);
                Raise(bar.Controls.Find("pbFStoMain", true)[0], "OnMouseUp", up);
                Assert.False(FullForm(c).Visible);
                Raise(bar.Controls.Find("pbFSMute", true)[0], "OnMouseLeave", EventArgs.Empty);
                // After 1.2 s of pumping once the pointer has left mute, nothing has been logged
                // and nothing has finished.
                Pump(1200);
                Assert.Empty(logged);
                Assert.Equal(0, finished);
            });
        }

        [Fact]
        public void Play_right_after_Stop_keeps_its_new_player_and_a_later_second_Stop_ends_quietly()
        {
            string swf = Swf("j.swf");
            UiThread.Run(() =>
            {
                IDisplayControl c = Setup();
                c.Play(swf);
                Control first = Player(c);
                // First finish; Setup then re-adds the panel that BackToMain cleared, and Play
                // builds a second player.
                c.Stop();
                Setup().Play(swf);
                Control second = Player(c);
                Pump(500);
                // The earlier player is disposed later, while the new one survives and stays in
                // the panel.
                Assert.True(first.IsDisposed);
                Assert.False(second.IsDisposed);
                Assert.Contains(second, c.FlashDisplayPanel.Controls.List());

                c.Stop();
                Pump(500);
                // A Stop with no player still reports a finish: 1 from the first Stop plus 2 here
                // gives 3.
                c.Stop();
                Pump(500);
                Assert.True(second.IsDisposed);
                Assert.Equal(3, finished);
            });
        }

        [Fact]
        public void Pointer_over_a_panel_before_any_play_shows_its_bar_and_the_volume_popup_follows_the_pointer()
        {
            UiThread.Run(() =>
            {
                // A panel control as the launcher makes one, before any file has played.
                IDisplayControl c = (IDisplayControl)Activator.CreateInstance(typeof(FlashDisplayPanelLauncher).Assembly.GetType("com.briveria.FlashDisplayPanel.displayPanelControl"), true);
                host.MediaDisplayPanel.Controls.Add(c.FlashDisplayPanel);
                c.mainform = host;
                Form bar = (Form)Field(c, "controlform");
                Form vol = (Form)Field(c, "volform");
                MouseEventArgs move = new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0);
                try
                {
                    // The pointer is put inside the host before the bar receives its move, and the
                    // control panel then shows within three seconds.
                    Cursor.Position = host.PointToScreen(new System.Drawing.Point(300, 300));
                    Raise(bar, "OnMouseMove", move);
                    Assert.True(WaitFor(() => ((Control)Field(bar, "controlpanel")).Visible, 3000));

                    // The pop-up shows above the mute button; the pointer in its column above it keeps it, below it not.
                    bar.Location = new System.Drawing.Point(-450, 300);
                    Raise(bar.Controls.Find("pbFSMute", true)[0], "OnMouseHover", EventArgs.Empty);
                    // Five pixels above the volume pop-up, in its column, keeps it shown.
                    Cursor.Position = new System.Drawing.Point(vol.Left + vol.Width / 2, vol.Top - 5);
                    Raise(bar, "OnMouseMove", move);
                    Assert.True(vol.Visible);
                    // Twenty pixels below the pop-up's bottom hides it.
                    Cursor.Position = new System.Drawing.Point(vol.Left + vol.Width / 2, vol.Bottom + 20);
                    Raise(bar, "OnMouseMove", move);
                    Assert.False(vol.Visible);
                }
                finally
                {
                    host.MediaDisplayPanel.Controls.Clear();
                    // Every private form and control the created instance owns is disposed here,
                    // so nothing outlives the test.
                    foreach (string f in new[] { "volform", "controlform", "flashtoolbar", "flashForm", "flashDisplayPanel", "player" })
                        ((IDisposable)Field(c, f)).Dispose();
                }
            });
        }

        #endregion
    }

    static class FlashTestsControlExtensions
    {
        /// <summary>
        /// Turns the non-generic ControlCollection into IEnumerable&lt;Control&gt; so the xUnit
        /// Contains and DoesNotContain checks can take it; the loop runs lazily, at the moment the
        /// assertion enumerates it.
        /// </summary>
        public static IEnumerable<Control> List(this Control.ControlCollection controls)
        {
            foreach (Control c in controls)
                yield return c;
        }
    }
}
