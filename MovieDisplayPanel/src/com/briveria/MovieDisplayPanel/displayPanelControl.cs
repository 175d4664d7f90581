/*
 * Runs playback for an embedded video panel and three floating forms made in the constructor: a
 * control bar, a full-screen video form and a volume popup. Play hands FFQlay the file, the
 * picture box handle, a size and the volume, then starts timerProgress, whose 500 ms ticks read
 * state and position, update the bar's labels and slider, and reset everything through
 * setDefaultValue once the state is Stopped. Mouse moves show the bar, and delayTimer hides it at
 * a 3 s tick when the cursor is off it. Stop, seeking and the delay and volume timers expect the
 * first Play to have run SetTimer.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Windows;
using com.briveria.MovieDisplayPanel.Properties;

namespace com.briveria.MovieDisplayPanel
{
    class displayPanelControl :IDisplayControl,
          MovieDisplayPanelLauncher.ISDLControl, MovieDisplayPanelLauncher.IMovieControl
    {
        const int Defultvol = 50;
        /// <summary>
        /// Set to errDamaged when the player reports Error during a progress tick, and back to
        /// errNone by setDefaultValue after playfinish is raised.
        /// </summary>
        private MovieDisplayPanelLauncher.MovieErrorCode error;
        
        private readonly displayPanel movieDisplayPanel;
        
        private ControlForm controlform;
        /// <summary>
        /// Its Visible flag is what Resize, delayTimer_Tick and setFullScreen test to tell
        /// full-screen mode; setFullScreen disposes and recreates it each time full screen is
        /// entered.
        /// </summary>
        private VideoForm videoFrom;
        private volumeForm volform;
        /// <summary>
        /// Used for the screen lookup, the bar's owner, focus and windowed cursor coordinates, so
        /// it must be assigned before Play or any mouse handling.
        /// </summary>
        private Form _mainform;
        public Form mainform
        {
            get { return _mainform; }
            set { _mainform = value; }
        }
        #region MovieDisplayPanelLauncher.IDisplayControl 成员
        public MovieDisplayPanelLauncher.MovieErrorCode MovieError
        {
            get { return error; }
            set { error = value; }
        }
        
        public System.Windows.Forms.UserControl MovieDisplayPanel
        {
            get { return movieDisplayPanel; }
        }
        /// <summary>
        /// Writes go through vol_valueChange, so the player volume, the mute icon and isVolumeMute
        /// follow the new value.
        /// </summary>
        int IDisplayControl.MovieVolume
        {
            get { return volume; }
            set { volume = value; vol_valueChange(volume); }
        }
        #region event

        public static MovieDisplayPanelLauncher.PlayFinish playfinish;
        /// <summary>
        /// The setter combines with += so each assignment adds a handler; the field is static, so
        /// handlers added through one instance are raised by any instance's setDefaultValue.
        /// </summary>
        public MovieDisplayPanelLauncher.PlayFinish PlayFinish
        {
            get { return playfinish; }
            set { playfinish += value; }
        }
        public static MovieDisplayPanelLauncher.SimpleDelegate log;
        /// <summary>
        /// Every catch block in this class passes its exception here only when a delegate is set;
        /// otherwise the exception is dropped.
        /// </summary>
        public MovieDisplayPanelLauncher.SimpleDelegate Log
        {
            get { return log; }
            set { log = value; }
        }
        public static MovieDisplayPanelLauncher.SimpleDelegate updatePath;
        /// <summary>
        /// Play calls it with each new path before starting the player.
        /// </summary>
        public MovieDisplayPanelLauncher.SimpleDelegate UpdatePlayingPath
        {
            get { return updatePath; }
            set { updatePath = value; }
        }
        public static MovieDisplayPanelLauncher.GetUIString getUIString;
        public MovieDisplayPanelLauncher.GetUIString GetUIstring
        {
            get{return getUIString;}
            set{getUIString = value;}
        }
        #endregion
        #endregion

        #region MovieDisplayPanelLauncher.ISDLControl 成员

        /// <summary>
        /// Re-anchors the bar to the bottom edge of the windowed video area.
        /// </summary>
        public void Movie_LocationChange()
        {
            SetControlFormposition();
        }
        /// <summary>
        /// Created and started on the first mouse move; while it is enabled further moves are
        /// ignored, and its tick disables it and evaluates the bar once if playback is running.
        /// </summary>
        Timer ControlFormUITimer;
        /// <summary>
        /// One-shot 100 ms delay between showing the bar and revealing its controlpanel.
        /// </summary>
        Timer fristtimer;

        /// <summary>
        /// Toggles full screen only while the progress timer runs, so clicks before Play or after
        /// Stop do nothing.
        /// </summary>
        public void SDL_FullScreen_MouseClick()
        {
            if (timerProgress.Enabled)
            {
                setFullScreen();
            }
        }

        public void SDL_Mouse_Move()
        {
            SetControlFormstate();
        }

        #endregion
        /// <summary>
        /// Passes the new size to FFQLAY_resize and lays the bar along the bottom of the video
        /// area, at the screen's origin row in full screen or at the panel's screen position
        /// otherwise. For example, a panel at screen (100, 200) with height 364 and a 60 px bar
        /// puts the bar's top at 200 + 364 - 60 = 504. The guard returns early while any of the
        /// three objects is still unassigned, as during construction.
        /// </summary>
        internal void Resize(int width, int height)
        {
            if (videoFrom == null || movieDisplayPanel == null || controlform == null)
            {
                return;
            }
            try
            {
                FFQlay.FFQLAY_resize(width, height, 0);
                Point panelLocate;
                if (videoFrom.Visible)
                {
                    Screen screen = Screen.FromControl(mainform);
                    int _x = screen.Bounds.X;
                    panelLocate = new Point(_x, 0);
                }
                else
                {
                    panelLocate = movieDisplayPanel.Parent.Parent.PointToScreen(movieDisplayPanel.Location);
                }

                controlform.Width = width;
                controlform.Location = new Point(panelLocate.X, panelLocate.Y + height - controlform.Height);
                // delayTimer is null until SetTimer runs; enabling it starts the countdown that
                // hides the bar.
                if (delayTimer != null)
                {
                    delayTimer.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                if (log != null)
                {
                    log(ex);
                }
            }
        }
        /// <summary>
        /// Windowed-only placement that takes its size from resizePbVideoPanel instead of a caller,
        /// and leaves the player size unchanged.
        /// </summary>
        void SetControlFormposition()
        {

            Point panelLocate = movieDisplayPanel.Parent.Parent.PointToScreen(movieDisplayPanel.Location);

            int width = movieDisplayPanel.resizePbVideoPanel.Width;
            int height = movieDisplayPanel.resizePbVideoPanel.Height;

            controlform.Width = width;
            controlform.Location = new Point(panelLocate.X, panelLocate.Y + height - controlform.Height);
        }
        /// <summary>
        /// Decides on each mouse move whether to hide the volume popup and whether to show the bar
        /// or re-arm its hide timer.
        /// </summary>
        void SetControlFormstate()
        {
            if (ControlFormUITimer == null)
            {
                ControlFormUITimer = new Timer();
                ControlFormUITimer.Interval = 500;
                ControlFormUITimer.Tick += new EventHandler(ControlFormUITimer_Tick);
                ControlFormUITimer.Start();
            }
            if (ControlFormUITimer.Enabled)
            {
                return;
            }
            // In full screen the cursor is measured against the video form and the whole screen;
            // in a window, against the main form's client area and its outer size.
            Point mousePost = isFullScreen ? movieDisplayPanel.pbVideo.Parent.PointToClient(Cursor.Position)
                : mainform.PointToClient(Cursor.Position);
            int width = isFullScreen ? Screen.FromControl(mainform).Bounds.Width : mainform.Width;
            int height = isFullScreen ? Screen.FromControl(mainform).Bounds.Height : mainform.Height;
            // The popup stays while the cursor is within its horizontal span and above its top.
            // Anywhere else it is hidden. The popup is a form of its own, so it is compared on the
            // screen.
            if (Cursor.Position.X > volform.Left && Cursor.Position.X < volform.Right && Cursor.Position.Y < volform.Top)
            {
            }
            else
            {
                if (volform.Visible)
                {
                    volform.Visible = false;
                }
            }
            // The bar reacts only when the cursor is at least 50 px in from the left, right and
            // top edges; with an 800 px width, X must lie between 50 and 750.
            if ((mousePost.X >= mousebuffer && mousePost.X <= width - mousebuffer && mousePost.Y >= mousebuffer))
            {
                // Moves in the bottom 50 px band, where the bar sits, neither show the bar nor
                // re-arm its timer.
                if (mousePost.Y > (height - mousebuffer))
                {
                    return;
                }

                // On first show, focus moves to Timelb and, when controlpanel is hidden,
                // fristtimer reveals it 100 ms later; the early return skips arming delayTimer for
                // this move.
                if (!controlform.Visible)
                {
                    controlform.Visible = true;
                    controlform.Timelb.Focus();
                    if (!controlform.controlpanel.Visible)
                    {
                        if (fristtimer == null)
                        {
                            this.fristtimer = new Timer();
                            fristtimer.Interval = 100;
                            fristtimer.Tick += new EventHandler(fristtimer_Tick);
                        }
                        if (!fristtimer.Enabled)
                        {
                            fristtimer.Enabled = true;
                            return;
                        }
                    }
                }
                else
                {
                    // An already counting delayTimer is not restarted, so the bar can hide 3 s
                    // after it was first armed even while the mouse keeps moving.
                    if (!delayTimer.Enabled)
                    {
                        delayTimer.Enabled = true;
                    }
                }
            }
            
        }

        /// <summary>
        /// Disables itself before re-checking, so the call to SetControlFormstate gets past its
        /// enabled guard.
        /// </summary>
        void ControlFormUITimer_Tick(object sender, EventArgs e)
        {
            ControlFormUITimer.Enabled = false;
            if (timerProgress.Enabled)
            {
                SetControlFormstate();
            }
        }

        /// <summary>
        /// Disables itself first so the reveal happens once per start.
        /// </summary>
        void fristtimer_Tick(object sender, EventArgs e)
        {
            fristtimer.Enabled = false;
            controlform.controlpanel.Visible = true;
        }
        /// <summary>
        /// Toggles between windowed and full-screen mode by moving the picture box between
        /// resizePbVideoPanel and the video form, then calling Resize with the matching size so the
        /// player and the bar follow.
        /// </summary>
        public void setFullScreen()
        {
            if (videoFrom.Visible)
            {
                videoFrom.Visible = false;
                movieDisplayPanel.Visible = true;
                if (!isCursorShow)
                {
                    isCursorShow = true;
                    Cursor.Show();
                }
                mainform.Visible = true;
                // Adding a control to another Controls collection removes it from its old parent,
                // so this takes the picture box back from the video form.
                movieDisplayPanel.resizePbVideoPanel.Controls.Add(movieDisplayPanel.pbVideo);
                controlform.pbFStoMain.Image = Resources.Fullscreen_Normal;
                isFullScreen = false;
                // videoFrom is already hidden here, so Resize places the bar from the panel's
                // screen position.
                Resize(movieDisplayPanel.Width, movieDisplayPanel.Height);
                videoFrom.Owner = null;
                controlform.TopMost = false;
                mainform.Focus();
            }
            else
            {
                controlform.pbFStoMain.Image = Resources.NormalScreen_Normal;
                Screen screen = Screen.FromControl(mainform);
                int _x = screen.Bounds.X;
                videoFrom.Dispose();
                videoFrom = new VideoForm(this);
                // Owning the video form by the main form keeps it in front of that form.
                videoFrom.Owner = mainform;
                videoFrom.Location = new Point(_x, 0);
                videoFrom.Visible = true;
                videoFrom.Update();
                videoFrom.FormBorderStyle = FormBorderStyle.None;
                videoFrom.WindowState = FormWindowState.Maximized;
                isFullScreen = true;
                
                videoFrom.Controls.Add(movieDisplayPanel.pbVideo);
                movieDisplayPanel.Visible = false;
                movieDisplayPanel.pbVideo.Dock = DockStyle.Fill;
                int w = screen.Bounds.Width;
                int h = screen.Bounds.Height;
                // Runs after the video form is visible, so Resize places the bar at the screen's X
                // origin and y = h minus the bar height.
                Resize(w, h);
                // The bar keeps one owner, the main form (under Mono a bar whose owner changes
                // never shows again), and stays above the full-screen form as a topmost window.
                controlform.TopMost = true;
                if (controlform.Visible)
                {
                    if (timerProgress.Enabled)
                    {
                        controlform.Visible = false;
                        controlform.Visible = true;
                    }

                }
            }
            // The volume popup is closed after either switch.
            if (volform.Visible)
            {
                volform.Visible = false;
            }
        }
        /// <summary>
        /// Edge margin in pixels used by SetControlFormstate.
        /// </summary>
        private int mousebuffer = 50;
        string filepath = "";
        bool needcheckvol = true;
        /// <summary>
        /// Set by setDefaultValue; the first windowed progress tick after it calls Resize and
        /// clears it.
        /// </summary>
        bool refreashview = true;
        /// <summary>
        /// GetplayTime clears and refills this one list on each call and returns it, so a caller's
        /// result changes on the next call.
        /// </summary>
        ArrayList temparray = new ArrayList();
        /// <summary>
        /// Creates each form with this controller; controlform is made before volform because the
        /// popup is owned by the bar, which keeps it in front of the bar.
        /// </summary>
        internal displayPanelControl()
            : base()
        {
            //添加
            if (controlform == null)
            {
                controlform = new ControlForm(this);
            }
            if (videoFrom == null)
            {
                videoFrom = new VideoForm(this);
            }
            if (movieDisplayPanel == null)
            {
                movieDisplayPanel = new displayPanel(this);
            }
            if (volform == null)
            {
                volform = new volumeForm(this);
                volform.Owner = controlform;
            }
        }
        /// <summary>
        /// Playback starts before the list and index are stored. Next and Previous depend on both.
        /// </summary>
        public void Play(string _filepath, List<string> _MovieList, int _CurrentIndex)
        {
            Play(_filepath);
            MovieList = _MovieList;
            CurrentIndex = _CurrentIndex;
        }

        public void Play(string _filepath)
        {

            try
            {
                // Stored so playclick can restart the same file when the player is neither playing
                // nor paused.
                filepath = _filepath;
                if (UpdatePlayingPath != null)
                {
                    UpdatePlayingPath(filepath);
                }
                int width;
                int height;
                Point panelLocate;
                // Full screen starts the player at the screen size; a window, at
                // resizePbVideoPanel's size.
                if (isFullScreen)
                {
                    Screen screen = Screen.FromControl(mainform);
                    int _x = screen.Bounds.X;
                    width = screen.Bounds.Width;
                    height = screen.Bounds.Height;
                    panelLocate = new Point(_x, 0);
                }
                else
                {
                    width = movieDisplayPanel.resizePbVideoPanel.Width;
                    height = movieDisplayPanel.resizePbVideoPanel.Height;
                    panelLocate = movieDisplayPanel.Parent.Parent.PointToScreen(movieDisplayPanel.Location);
                }
                // The popup slider is synced first, since MuteClick restores volume from it.
                volform.tbFSVol.Value = volume;
                FFQlay.FFQLAY_start(filepath, movieDisplayPanel.pbVideo.Handle, width, height, volume);
                controlform.Playbtn.Image = Resources.FSCP_Btn_Pause_Normal;
                // Cached for the seek handlers, which read this field instead of asking the
                // player.
                state = (FFQlay.PlayState)FFQlay.FFQLAY_get_play_state();
                // Only the first Play creates the timers; later calls reuse them.
                if (timerProgress == null)
                {
                    SetTimer();
                }
                if (!controlform.Visible)
                {
                    controlform.Owner = mainform;
                    controlform.Width = width;
                    controlform.Location = new Point(panelLocate.X, panelLocate.Y + height - controlform.Height);
                    // The title is the text after the last backslash or slash. For example,
                    // "C:\v\a.mp4" or "/v/a.mp4" gives "a.mp4". With neither, LastIndexOfAny
                    // returns -1 and the whole path is used.
                    int lastSeparator = filepath.LastIndexOfAny(new char[] { '\\', '/' });
                    string name = filepath.Substring(lastSeparator + 1);
                    controlform.lbFSCurrentPlaying.Text = name;
                }
                timerProgress.Start();
            }
            catch (Exception ex)
            {
                if (log != null)
                {
                    log(ex);
                }
            }
        }
        /// <summary>
        /// Clears needcheckvol and, when muted, pushes volume 0 to the player and shows the mute
        /// icon.
        /// </summary>
        private void checkMute()
        {
            needcheckvol = false;
            try
            {
                if (isVolumeMute)
                {
                    volume = 0;
                    FFQlay.FFQLAY_set_volume(volume);
                    controlform.pbFSMute.Image = Resources.FSCP_Btn_Mute_Normal;
                }
            }
            catch (Exception ex)
            {
                if (log != null)
                {
                    log(ex);
                }
            }
        }
        /// <summary>
        /// Returns the raw integer state, not cast to PlayState.
        /// </summary>
        public int  GetplayerState()
        {
            return FFQlay.FFQLAY_get_play_state();
        }
        public bool GetIsfullScreen()
        {
            return isFullScreen;
        }

        Timer timerProgress;
        Timer delayTimer;
        Timer volTimer;

        /// <summary>
        /// Creates the three timers without starting them: Play starts timerProgress, Resize and
        /// mouse handling enable delayTimer, volFormhide starts volTimer.
        /// </summary>
        void SetTimer()
        {
            timerProgress = new Timer();
            timerProgress.Interval = 500;
            timerProgress.Tick += new EventHandler(timerProgress_Tick);
            delayTimer = new Timer();
            delayTimer.Interval = 3000;
            delayTimer.Tick += new EventHandler(delayTimer_Tick);

            volTimer = new Timer();
            volTimer.Interval = 1000;
            volTimer.Tick += new EventHandler(volTimer_Tick);
        }

        /// <summary>
        /// Keeps ticking each second while Setvolformvisbile is true and stops itself once it is
        /// false; it hides nothing.
        /// </summary>
        void volTimer_Tick(object sender, EventArgs e)
        {
            if (Setvolformvisbile == false)
            {
                volTimer.Enabled = false;
            }
        }

        /// <summary>
        /// Hides the bar and the popup and moves focus to the visible form, unless the cursor is
        /// strictly inside the bar's client area or is the hand cursor; in those cases the timer
        /// stays enabled and checks again 3 s later.
        /// </summary>
        void delayTimer_Tick(object sender, EventArgs e)
        {
            if (controlform.Visible)
            {
                Point mousePost = controlform.PointToClient(Cursor.Position);

                if (mousePost.X > 0 && mousePost.Y > 0 && mousePost.X < controlform.Width && mousePost.Y < controlform.Height)
                {
                }
                else
                {
                    if (Cursor.Current == Cursors.Hand)
                    {
                        return;
                    }
                    if (videoFrom.Visible)
                    {
                        videoFrom.Focus();
                    }
                    else
                    {
                        mainform.Focus();
                    }
                    delayTimer.Enabled = false;
                    controlform.Visible = false;
                    volform.Visible = false;
                }
            }
        }

        void timerProgress_Tick(object sender, EventArgs e)
        {
            // A tick is ignored once a seek or Stop has disabled the timer.
            if (!timerProgress.Enabled)
            {
                return;
            }
            if (refreashview)
            {
                if (!isFullScreen)
                {
                    Resize(movieDisplayPanel.resizePbVideoPanel.Width, movieDisplayPanel.resizePbVideoPanel.Height);
                    refreashview = false;
                }

            }
            // The list is empty unless the player is playing; index 0 holds the total time and
            // index 1 the current time.
            ArrayList result = GetplayTime();
            if (result.Count != 0)
            {
                controlform.lbFSProgressCurrent.Text = (string)result[1];
                controlform.lbFSProgressTotal.Text = (string)result[0];
                controlform.Timelb.Text = (string)result[1] + " / " + (string)result[0];
            }
        }
        /// <summary>
        /// Stops the timer before the player so no tick runs against the stopped state;
        /// setDefaultValue then resets the bar and raises playfinish unless a track change is under
        /// way.
        /// </summary>
        public void Stop()
        {
            try
            {
                timerProgress.Enabled = false;
                FFQlay.FFQLAY_stop();
                setDefaultValue();
            }
            catch (Exception ex)
            {
                if (log != null)
                {
                    log(ex);
                }
            }
        }
        /// <summary>
        /// The same call both pauses and resumes; playclick uses it in both directions.
        /// </summary>
        public void Pause()
        {
            try
            {
                FFQlay.FFQLAY_pause();
            }
            catch (Exception ex)
            {
                if (log != null)
                {
                    log(ex);
                }
            }
        }
        /// <summary>
        /// Snapshot of the player state, refreshed only by Play and playclick.
        /// </summary>
        FFQlay.PlayState state;
        bool isFullScreen;
        bool isVolumeMute;
        /// <summary>
        /// When false, leaving full screen calls Cursor.Show and sets it back to true.
        /// </summary>
        bool isCursorShow = true;
        int volume;
        int pending_count;

        /// <summary>
        /// Returns the icon for the play button: Playing pauses and shows the play icon; Paused
        /// resumes, applies a seek made while paused and restarts the progress timer; any other
        /// state restarts filepath from the beginning.
        /// </summary>
        private Bitmap playclick()
        {
            state = (FFQlay.PlayState)FFQlay.FFQLAY_get_play_state();
            Bitmap bimap = null;
            if (state == FFQlay.PlayState.Playing)
            {
                Pause();
                bimap = Resources.FSCP_Btn_Play_Normal;
            }
            else if (state == FFQlay.PlayState.Paused)
            {
                Pause();
                // Zero means no pending seek, so a seek to 0 made while paused is not applied on
                // resume.
                if (seekPausevalue > 0)
                {
                    FFQlay.FFQLAY_set_position(seekPausevalue);
                    seekPausevalue = 0;
                }

                timerProgress.Enabled = true;
                bimap = Resources.FSCP_Btn_Pause_Normal;
            }
            else
            {
                Play(filepath);
                bimap = Resources.FSCP_Btn_Pause_Normal;
            }
            state = (FFQlay.PlayState)FFQlay.FFQLAY_get_play_state();
            return bimap;
        }
        /// <summary>
        /// Unmuting restores the popup slider's value rather than the volume in use before muting.
        /// </summary>
        private Bitmap MuteClick()
        {
            Bitmap bimap = null;
            try
            {
                if (isVolumeMute)
                {
                    volume = volform.tbFSVol.Value;
                    FFQlay.FFQLAY_set_volume(volume);
                    isVolumeMute = false;
                    bimap = Resources.FSCP_Btn_Unmute_Normal;
                }
                else
                {
                    volume = 0;
                    FFQlay.FFQLAY_set_volume(volume);
                    isVolumeMute = true;
                    bimap = Resources.FSCP_Btn_Mute_Normal;
                }
            }
            catch (Exception ex)
            {
                if (log != null)
                {
                    log(ex);
                }
            }
            return bimap;
        }
        /// <summary>
        /// Per tick: Stopped resets the UI, Error marks the clip damaged and stops, and Playing
        /// fills the time strings and moves the bar's slider.
        /// </summary>
        public ArrayList GetplayTime()
        {
            temparray.Clear();
            FFQlay.PlayState state = (FFQlay.PlayState)FFQlay.FFQLAY_get_play_state();
            if (state == FFQlay.PlayState.Stopped)
            {
                setDefaultValue();
            }
            else if (state == FFQlay.PlayState.Error)
            {
                error = MovieDisplayPanelLauncher.MovieErrorCode.errDamaged;
                Stop();
            }
            else if (state == FFQlay.PlayState.Playing)
            {
                // Duration is asked for only while clipDuration is 0 or less, which
                // setDefaultValue restores per clip; a negative answer becomes 0 and is asked
                // again next tick.
                if (clipDuration <= 0)
                {
                    clipDuration = FFQlay.FFQLAY_get_duration();
                    if (clipDuration < 0)
                    {
                        clipDuration = 0.0;
                    }
                }
                double currentTime = FFQlay.FFQLAY_get_position();
                if (currentTime <= 0)
                {
                    currentTime = 0;
                    pending_count++;
                }
                else
                {
                    pending_count = 0;
                }
                // For example, 30 s into a 120 s clip gives 25.
                int currentPercent = (int)(currentTime * 100 / clipDuration);
                if (currentPercent < 0)
                {
                    currentPercent = 0;
                }
                if (currentPercent > 100)
                {
                    currentPercent = 100;
                }
                // When the position equals the duration exactly, this tick leaves the labels and
                // slider untouched and returns an empty list, and the flag is cleared before
                // returning.
                if (currentTime > 0)
                {
                    if (currentTime == clipDuration)
                    {
                        isTheSameTime = true;
                    }
                }
                if (!isTheSameTime)
                {
                    // While the slider is being dragged its Maximum is not rewritten; the time
                    // strings are built either way.
                    if (isMouseMoveDrag)
                    {
                        ArrayList strtemp = SetProgressString(currentTime, clipDuration);
                        temparray.Add(strtemp[0]);
                        temparray.Add(strtemp[1]);
                    }
                    else
                    {
                        // Maximum is an integer, so a fractional duration such as 120.4 never
                        // equals it and Maximum is rewritten to 120 on each tick.
                        if (controlform.tbFSProgress.Maximum != clipDuration)
                        {
                            controlform.tbFSProgress.Maximum = (int)clipDuration;
                        }
                        ArrayList strtemp = SetProgressString(currentTime, clipDuration);
                        temparray.Add(strtemp[0]);
                        temparray.Add(strtemp[1]);
                    }
                    // The slider moves in whole percents: in a 120 s clip, 31 s gives 25 percent
                    // and a value of 30.
                    int sliderValue = currentPercent * controlform.tbFSProgress.Maximum / 100;
                    if (sliderValue > controlform.tbFSProgress.Maximum)
                    {
                        controlform.tbFSProgress.Value = controlform.tbFSProgress.Maximum;
                    }
                    else
                    {
                        controlform.tbFSProgress.Value = sliderValue;
                    }
                }
                if (isTheSameTime)
                {
                    isTheSameTime = false;
                }
            }
            return temparray;
        }
        /// <summary>
        /// Returns [total, current] as strings; a negative progress or duration shows both as 0:00.
        /// </summary>
        public ArrayList SetProgressString(double progress, double duration)
        {
            if (progress < 0 || duration < 0)
            {
                progress = 0;
                duration = 0;
            }
            ArrayList sl = new ArrayList();
            sl.Add(ConvertDurationString(duration));
            // After a paused seek, the chosen time is shown while real progress lies within the 3
            // s below it; for PauseSeekSec 90, progress 88.5 shows 1:30. Outside that window the
            // real time shows and PauseSeekSec is cleared.
            if (PauseSeekSec != 0 && progress < PauseSeekSec && progress > PauseSeekSec - 3)
            {
                sl.Add(ConvertDurationString(PauseSeekSec));
            }
            else
            {
                sl.Add(ConvertDurationString(progress));
                PauseSeekSec = 0;
            }

            return sl;
        }
        /// <summary>
        /// Rounds to whole seconds; minutes are padded only when an hour part is shown. For
        /// example, 5 gives "0:05", 75 gives "1:15" and 3725 gives "1:02:05".
        /// </summary>
        private string ConvertDurationString(double time)
        {
            int all = (int)Math.Round(time);
            int hour = all / 3600;
            int minute = (all % 3600) / 60;
            int sec = (all % 3600) % 60;
            StringBuilder sb = new StringBuilder();
            if (hour < 10 && hour > 0)
            {
                sb.Append(hour);
                sb.Append(":");
            }
            if (hour > 0)
            {
                if (minute < 10)
                {
                    sb.Append("0");
                }
                sb.Append(minute);
                sb.Append(":");
            }
            else
            {
                sb.Append(minute);
                sb.Append(":");
            }
            if (sec < 10)
            {
                sb.Append("0");
            }
            sb.Append(sec);
            return sb.ToString();
        }
        /// <summary>
        /// Stops progress updates and puts the bar back to its idle state; clipDuration and
        /// refreashview are reset so the next clip fetches its duration and refits on its first
        /// tick.
        /// </summary>
        void setDefaultValue()
        {
            timerProgress.Enabled = false;
            volform.Visible = false;
            needcheckvol = true;
            refreashview = true;
            clipDuration = 0.0;
            controlform.tbFSProgress.Value = 0;
            controlform.lbFSProgressCurrent.Text = "00:00:00";
            controlform.Timelb.Text = "0:00:00 / 0:00:00";
            controlform.lbFSProgressTotal.Text = "00:00:00";
            controlform.lbFSCurrentPlaying.Text = "";
            controlform.tbFSProgress.Enabled = true;
            controlform.Refresh();
            controlform.Visible = false;
            // UserPress is true only in the gap between Next or Previous stopping the player and
            // the delayed Play. That keeps a track change from leaving fullscreen or raising
            // playfinish.
            if (!UserPress)
            {
                if (videoFrom.Visible)
                {
                    setFullScreen();
                }
                playfinish(volume);
                error = MovieDisplayPanelLauncher.MovieErrorCode.errNone;
            }
        }

        #region Load ui
        public Bitmap Btplayclick()
        {
            return playclick();
        }
        public Bitmap Mute()
        {
            return MuteClick();
        }
        /// <summary>
        /// A value of 0 counts as muted. Setvolformvisbile is set so volTimer keeps running while
        /// the volume changes.
        /// </summary>
        public void vol_valueChange(int value)
        {
            try
            {
                Setvolformvisbile = true;
                volume = value;
                FFQlay.FFQLAY_set_volume(volume);
                if (value == 0)
                {
                    controlform.pbFSMute.Image = Resources.FSCP_Btn_Mute_Normal;
                    isVolumeMute = true;
                }
                else
                {
                    controlform.pbFSMute.Image = Resources.FSCP_Btn_Unmute_Normal;
                    isVolumeMute = false;
                }
            }
            catch (Exception ex)
            {
                if (log != null)
                {
                    log(ex);
                }
            }

        }
        /// <summary>
        /// Slider value chosen while paused; playclick applies it on resume when it is above 0.
        /// </summary>
        int seekPausevalue = 0;
        /// <summary>
        /// Seconds shown by SetProgressString around a paused seek until real progress leaves its
        /// window.
        /// </summary>
        int PauseSeekSec = 0;
        /// <summary>
        /// Disables the progress timer so ticks do not move the slider during a seek;
        /// tbFSProgress_Stopdrag or playclick restarts it. A value at Maximum is pulled back by 2,
        /// so with Maximum 120 the seek goes to 118. While paused the value is only stored and
        /// shown; otherwise it is sent to the player.
        /// </summary>
        public void tbFSProgress_valueChange(int value)
        {
            try
            {
                int pullBack = 2;
                timerProgress.Enabled = false;
                if (value == controlform.tbFSProgress.Maximum)
                {
                    value = value - pullBack;
                }
                if (state == FFQlay.PlayState.Paused)
                {
                    seekPausevalue = value;
                    PauseSeektime(value);

                    return;
                }
                FFQlay.FFQLAY_set_position(value);
            }
            catch (Exception ex)
            {
                if (log != null)
                {
                    log(ex);
                }
            }
        }
        /// <summary>
        /// fraction times clipDuration returns value truncated to an integer, so 90 in a 120 s clip
        /// gives 0.75 and then 90, shown as "1:30 / 2:00".
        /// </summary>
        private void PauseSeektime(int value)
        {
            double fraction = (double)value / clipDuration;
            PauseSeekSec = (int)(fraction * clipDuration);
            string str = ConvertDurationString(PauseSeekSec);
            controlform.Timelb.Text = str + " / " + ConvertDurationString(clipDuration);
            Console.WriteLine(str);
        }

        /// <summary>
        /// Resumes progress updates only for Playing or None; a paused player stays frozen until
        /// playclick.
        /// </summary>
        public void tbFSProgress_Stopdrag()
        {
            if (state == FFQlay.PlayState.Playing || state == FFQlay.PlayState.None)
            {
                timerProgress.Enabled = true;

            }

        }
        #endregion
        /// <summary>
        /// Zero means the duration is not known yet for the current clip.
        /// </summary>
        public double clipDuration = 0.0;
        bool isTheSameTime;
        public bool isMouseMoveDrag = false;
        #region play next and previous
        /// <summary>
        /// Set by the three-argument Play; Next and Previous index into it.
        /// </summary>
        List<string> MovieList;
        int CurrentIndex;
        bool UserPress = false;
        /// <summary>
        /// At the last entry it stops, which raises playfinish. Otherwise it stops the player
        /// directly rather than through Stop and plays the next entry 500 ms later; a progress tick
        /// in between sees Stopped and resets the bar while UserPress is set.
        /// </summary>
        public void Next()
        {
            try
            {
                if (CurrentIndex == (MovieList.Count - 1))
                {
                    Stop();
                    return;
                }
                CurrentIndex = ++CurrentIndex;
                UserPress = true;
                FFQlay.FFQLAY_stop();
                if (Nexttimer == null)
                {
                    Nexttimer = new Timer();
                    Nexttimer.Interval = 500;
                    Nexttimer.Tick += new EventHandler(Nexttimer_Tick);
                }
                Nexttimer.Start();
            }
            catch (Exception ex)
            {
                if (log != null)
                {
                    log(ex);
                }
            }
        }
        Timer Nexttimer;
        /// <summary>
        /// Plays the chosen entry once, then disables itself and clears UserPress.
        /// </summary>
        private void Nexttimer_Tick(object sender, EventArgs e)
        {
            Play(MovieList[CurrentIndex]);
            Nexttimer.Enabled = false;
            UserPress = false;
        }
        Timer Pretimer;
        /// <summary>
        /// Mirrors Next: at index 0 it stops; otherwise it steps back and plays 500 ms later
        /// through Pretimer.
        /// </summary>
        public void Previous()
        {
            try
            {
                if (CurrentIndex == 0)
                {
                    Stop();
                    return;
                }
                CurrentIndex = --CurrentIndex;
                UserPress = true;
                FFQlay.FFQLAY_stop();
                if (Pretimer == null)
                {
                    Pretimer = new Timer();
                    Pretimer.Interval = 500;
                    Pretimer.Tick += new EventHandler(Pretimer_Tick);
                }
                Pretimer.Start();
            }
            catch (Exception ex)
            {
                if (log != null)
                {
                    log(ex);
                }
            }
        }

        private void Pretimer_Tick(object sender, EventArgs e)
        {
            Play(MovieList[CurrentIndex]);
            Pretimer.Enabled = false;
            UserPress = false;
        }
        #endregion
        /// <summary>
        /// True while the popup is shown or the volume is being changed; volTimer keeps ticking
        /// while it is true.
        /// </summary>
        bool Setvolformvisbile=false;

        /// <summary>
        /// Centers the popup over the mute button with its bottom on the button's top; a button at
        /// X 400 and 24 px wide with a 30 px popup gives X = 400 + (24 - 30) / 2 = 397. The
        /// location uses the popup's width from before it is set to 30.
        /// </summary>
        public void volFormvisable()
        {
            Point tempLocation = controlform.pbFSMute.PointToScreen(new Point(0, 0));
            volform.Owner = controlform;
            volform.Location = new Point((tempLocation.X + (controlform.pbFSMute.Width - volform.Width) / 2), tempLocation.Y - volform.Height);
            volform.Visible = true;
            volform.Width = 30;
            Setvolformvisbile = true;
        }
        /// <summary>
        /// Clears the flag and starts volTimer; the popup stays up until mouse handling or
        /// delayTimer hides it.
        /// </summary>
        public void volFormhide()
        {
            volTimer.Start();
            Point mousePost = Cursor.Position;
            Setvolformvisbile = false;
        }

        /// <summary>
        /// Only leaves full screen; it does nothing in windowed mode.
        /// </summary>
        public void Fillscreen()
        {
            if (isFullScreen)
            {
                setFullScreen();
            }
        }
    }
}
