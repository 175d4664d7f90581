/*
 * Hosts a Shockwave Flash ActiveX player inside a displayPanel user control and coordinates the
 * windows around it: a control form, the Flashbar toolbar, a FlashForm used for full screen, and a
 * volume popup. Play reads the movie bytes (through SA for .gfl files, otherwise from disk), loads
 * them into the player's OcxState, and starts playback along with the timers. Stop reverses this:
 * it leaves full screen, detaches the player, hands it to a timer that disposes it 200 ms later,
 * resets the windows, and raises playfinish unless UserPress is set. delayTimer places the toolbar
 * two seconds after each show or mode change. The host must set mainform before placement,
 * full-screen or pointer-tracking calls are made. The delegate callbacks live in static fields, so
 * every instance shares them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using com.briveria.FlashDisplayPanel.Properties;


namespace com.briveria.FlashDisplayPanel
{
    class displayPanelControl :   IDisplayControl, IFlashControl
    {
        private const int Defultvol = 50;
        /// <summary>
        /// Margin in pixels: the control form is only shown when the pointer is at least this far
        /// from every edge. For an 800 x 600 area, that means X from 50 to 750 and Y from 50 to
        /// 550.
        /// </summary>
        private int mousebuffer = 50;
        private string filepath = "";


        /// <summary>
        /// Set by the host. Setbar, SetControlFormposition, SetControlFormstate and setFullScreen
        /// dereference it without a check; only Flash_LocationChange and Resize test it for null.
        /// </summary>
        public Form mainform { get; set; }

        private FlashDisplayPanelLauncher.FlashErrorCode error = FlashDisplayPanelLauncher.FlashErrorCode.errNone;
        /// <summary>
        /// Reset to errNone in setDefaultValue when playback ends without UserPress set.
        /// </summary>
        public FlashDisplayPanelLauncher.FlashErrorCode FlashError
        {
            get { return this.error; }
            set { this.error = value; }
        }




        public UserControl FlashDisplayPanel
        {
            get { return this.flashDisplayPanel; }
        }

        /// <summary>
        /// The setter stores the value and then passes it on to vol_valueChange.
        /// </summary>
        int IDisplayControl.FlashVolume
        {
            get
            {
                return volume;
            }
            set
            {
                 volume = value;
                 vol_valueChange(volume);
            }
        }

        /// <summary>
        /// Assigned once in the constructor; the player is added to it and removed from it as modes
        /// change.
        /// </summary>
        readonly displayPanel flashDisplayPanel;


        /// <summary>
        /// Set to null at each Stop, which leaves the stopped one to be disposed a short time
        /// after. Play creates a new instance when it is null.
        /// </summary>
        private AxShockwaveFlashObjects.AxShockwaveFlash player = new AxShockwaveFlashObjects.AxShockwaveFlash();

        /// <summary>
        /// Each window receives this controller so it can call back into it. The timers are made
        /// last.
        /// </summary>
        internal displayPanelControl()
        {
            if (this.controlform == null)
                controlform = new ControlForm(this);

            if (this.flashtoolbar == null)
                this.flashtoolbar = new Flashbar(this);

            if (this.flashForm == null)
                this.flashForm = new FlashForm(this);

            if (this.flashDisplayPanel == null)
                this.flashDisplayPanel = new displayPanel(this);

            if (this.volform == null)
            {
                this.volform = new volumeForm(this);
                // Owning the popup by the control form keeps the popup above that form.
                this.volform.Owner = this.controlform;
            }

            // The timers are made once, with the panel, so the pointer over the panel finds them
            // before any file has played.
            SetTimer();
        }


        private ControlForm controlform;
        private Flashbar flashtoolbar;
        private FlashForm flashForm;
        private volumeForm volform;
        internal volumeForm VolumeForm
        {
            get { return volform; }
        }

        internal FlashForm FlashForm
        { get { return flashForm; } }

        /// <summary>
        /// 進行撥放動作
        /// </summary>
        /// <param name="_filepath">檔案路徑名稱</param>
        public void Play(string _filepath, List<string> _FlashList, int _CurrentIndex)
        {
            // Play runs first; the list and index are stored afterwards for Nexttimer_Tick and
            // Pretimer_Tick, which read FlashList[CurrentIndex].
            Play(_filepath);
            FlashList = _FlashList;
            CurrentIndex = _CurrentIndex;
        }

        /// <summary>
        /// 進行撥放動作
        /// </summary>
        /// <param name="_filepath"></param>
        public void Play(string _filepath)
        {
            displayPanel displaypanel = this.flashDisplayPanel;

            // Stop leaves the field null, so each Play after a Stop gets a fresh player.
            if (this.player == null)
                player = new AxShockwaveFlashObjects.AxShockwaveFlash();

            // The player is attached and subscribed only when it is not already in the panel, so a
            // player that stays in the panel is not subscribed twice.
            if (!displaypanel.Controls.Contains(player))
            {
                displaypanel.Controls.Add(player);
                player.Dock = DockStyle.Fill;
                player.OnReadyStateChange += new AxShockwaveFlashObjects._IShockwaveFlashEvents_OnReadyStateChangeEventHandler(player_OnReadyStateChange);
            }

            try
            {
                // The case-insensitive check sends .gfl files through the SA wrapper. That wrapper
                // returns null on failure, which makes initialFlash throw at swfFile.Length.
                if (_filepath.ToLower().EndsWith(".gfl"))
                {
                    initialFlash(player, SA.GetSAFileAllBytes(_filepath));

                }
                else
                {
                    // A missing or unreadable file throws here. Like the null above, the exception
                    // lands in the catch, and the timers are not started.
                    initialFlash(player, File.ReadAllBytes(_filepath));
                }

                player.Visible = true;
                player.Play();
                // delayTimer places the toolbar 2 seconds after playback starts; timerProgress
                // runs while the movie plays.
                delayTimer.Enabled = true;
                // timerProgress being enabled is what lets SDL_FullScreen_MouseClick toggle full
                // screen.
                timerProgress.Enabled = true;
            }
            catch (Exception ex)
            {
                // A failed load is only written to the console. The player remains added to the
                // panel but is never made visible.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Stops the movie automatically near its end. For example, at ready state 4 with
        /// TotalFrames 100 and FrameNum 97, 100 - 97 = 3 &lt; 5, so Stop is called.
        /// </summary>
        void player_OnReadyStateChange(object sender, AxShockwaveFlashObjects._IShockwaveFlashEvents_OnReadyStateChangeEvent e)
        {
            if (e.newState == 4)
            {
                if (this.player.TotalFrames - this.player.FrameNum < 5)
                {
                    this.Stop();
                }
            }
        }

        /// <summary>
        /// Shared by all instances. The PlayFinish setter uses +=, so each assignment adds a
        /// handler; the three properties below replace theirs instead.
        /// </summary>
        public static FlashDisplayPanelLauncher.PlayFinish playfinish;
        public FlashDisplayPanelLauncher.PlayFinish PlayFinish
        {
            get { return playfinish; }
            set { playfinish += value; }
        }

        public static FlashDisplayPanelLauncher.SimpleDelegate log;
        public FlashDisplayPanelLauncher.SimpleDelegate Log
        {
            get { return log; }
            set { log = value; }
        }

        public static FlashDisplayPanelLauncher.SimpleDelegate updatePath;
        public FlashDisplayPanelLauncher.SimpleDelegate UpdatePlayingPath
        {
            get { return updatePath; }
            set { updatePath = value; }
        }

        public static FlashDisplayPanelLauncher.GetUIString getUIString;
        public FlashDisplayPanelLauncher.GetUIString GetUIstring
        {
            get { return getUIString; }
            set { getUIString = value; }
        }

        #region 連動元件外觀與位置

        /// <summary>
        /// Places the control form along the bottom of the panel, 18 px narrower than the main
        /// form. For example, a panel at screen (100,200), main form height 600 and control form
        /// height 60 give Y = 200 + 600 - 60 - 40 = 700.
        /// </summary>
        private void SetControlFormposition()
        {
            Point startpoint = flashDisplayPanel.Parent.Parent.PointToScreen(flashDisplayPanel.Location);

            int mainformwidth = this.mainform.Width - 18;
            int mainformheight = this.mainform.Height;

            controlform.Width = mainformwidth;
            controlform.Location = new Point(startpoint.X, startpoint.Y + mainformheight - controlform.Height - 40);
        }

        #endregion 

        /// <summary>
        /// 設定控制元件狀態
        /// </summary>
        public void SetControlFormstate()
        {
            // The first call creates and starts a 500 ms timer and then returns at the Enabled
            // check. The tick turns the timer off and calls back in to do the work. Nothing shown
            // re-enables it, so later calls run straight through.
            if (this.ControlFormUITimer == null)
            {
                this.ControlFormUITimer = new Timer();
                this.ControlFormUITimer.Interval = 500;
                this.ControlFormUITimer.Tick +=new EventHandler(ControlFormUITimer_Tick);
                this.ControlFormUITimer.Start();
            }

            if (ControlFormUITimer.Enabled)
                return;

            // In full screen, coordinates are taken relative to the video's parent and measured
            // against the screen bounds; otherwise they are relative to the main form and measured
            // against its size.
            Point position = isFullScreen ? flashDisplayPanel.pbVideo.Parent.PointToClient(Cursor.Position) : this.mainform.PointToClient(Cursor.Position);
            int mainformwidth = isFullScreen ? Screen.FromControl(mainform).Bounds.Width : this.mainform.Width;
            int mainformheight = isFullScreen ? Screen.FromControl(mainform).Bounds.Height : this.mainform.Height;
            
            // The volume popup closes once the cursor leaves its horizontal span or moves to or
            // below its top edge. The popup is a form of its own, so it is compared on the screen.
            if (Cursor.Position.X <= this.volform.Left || Cursor.Position.X >= this.volform.Right || Cursor.Position.Y >= this.volform.Top)
                if (volform.Visible)
                    volform.Visible = false;

            // The four checks below drop any pointer inside the mousebuffer margin. The popup
            // check above runs before them, so it still applies there.
            if (position.X < this.mousebuffer)
            { return; }
            if (position.X > mainformwidth - this.mousebuffer) { return; }
            if (position.Y < this.mousebuffer) { return; }
            if (position.Y > mainformheight - this.mousebuffer) { return; }
            
            // Showing the form restarts the two-second delayTimer and gives the owner to whichever
            // window is in front. If the inner panel is still hidden, a 100 ms one-shot reveals
            // it.
            if (!controlform.Visible)
            {
                this.controlform.Visible = true;
                this.delayTimer.Enabled = true;
                this.controlform.Timelb.Focus();

                if (flashForm.Visible)
                    this.controlform.Owner = flashForm;
                else
                    this.controlform.Owner = this.mainform;

                if (!controlform.controlpanel.Visible)
                {
                    if (fristtimer == null)
                    {
                        this.fristtimer = new Timer();
                        this.fristtimer.Interval = 100;
                        this.fristtimer.Tick += new EventHandler(fristtimer_Tick);
                    }
                    if (fristtimer.Enabled == false)
                    {
                        fristtimer.Enabled = true;
                        return;
                    }                    
                }
            }
            else
            {
                // Enabling only when stopped leaves an already running two-second countdown as it
                // is, rather than restarting it.
                if (!delayTimer.Enabled)
                {
                    delayTimer.Enabled = true;
                }
            }
        }

        /// <summary>
        /// 阻隔控制元件事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ControlFormUITimer_Tick(Object sender,EventArgs e)
        {
            // Disabled first, so the re-entered SetControlFormstate passes its Enabled check and
            // does the work.
            ControlFormUITimer.Enabled = false;
            SetControlFormstate();
        }

        /// <summary>
        /// 觸發控制項第一次顯示的延遲緇
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fristtimer_Tick(object sender, EventArgs e)
        {
            // One-shot: it disables itself, then reveals the control form's panel.
            fristtimer.Enabled = false;
            controlform.controlpanel.Visible = true;
        }

        /// <summary>
        /// 當主畫面位置改變時，控制列元件也會跟著移動
        /// </summary>
        public void Flash_LocationChange()
        {
            if (mainform != null)
            {
                Setbar();
            }
        }

        /// <summary>
        /// 撥放中點擊畫面時切換全螢幕
        /// </summary>
        public void SDL_FullScreen_MouseClick()
        {
            // Clicks toggle full screen only while timerProgress runs, that is, after a successful
            // Play and before Stop, or after tbFSProgress_Stopdrag.
            if (timerProgress.Enabled)
            {
                setFullScreen();
            }
        }

        /// <summary>
        /// 滑鼠移動時更新控制元件狀態
        /// </summary>
        public void SDL_Mouse_Move()
        {
            SetControlFormstate();
        }

        /// <summary>
        /// 當主畫面大小改變時，控制列元件也會跟著變化
        /// </summary>
        internal void Resize(int width, int height)
        {
            // The sizes are ignored; Setbar recomputes everything from mainform.
            if (mainform != null)
            {
                Setbar();
            }

        }

        #region Full Screen
        
        /// <summary>
        /// 將檔案以FULL_SCRENN撥放
        /// </summary>
        public void setFullScreen()
        {
            // A visible flashForm means full screen is on. This branch returns to the panel.
            if (flashForm.Visible)
            {
                // Leaving full screen: the toolbar goes back over the panel and the main form is
                // shown again.
                Setbar();
                flashForm.Visible = false;
                FlashDisplayPanel.Visible = true;
                if (!isCursorShow)
                {
                    isCursorShow = true;
                    Cursor.Show();
                }

                mainform.Visible = true;
                // Out of the topmost layer, the bar is raised again above the main form shown again.
                flashtoolbar.TopMost = false;
                flashtoolbar.BringToFront();
                // Adding the player to the panel takes it out of flashForm. This keeps it alive
                // when flashForm is disposed on the next entry, since disposing a form disposes
                // its child controls.
                flashDisplayPanel.Controls.Add(this.player);
                flashtoolbar.fullScreen.Image = Resources.Fullscreen_Normal;
                isFullScreen = false;

            }
            else
            {
                flashtoolbar.fullScreen.Image = Resources.NormalScreen_Normal;
                Screen myScreen = Screen.FromControl(mainform);
                int screenX;
                screenX = myScreen.Bounds.X;
                // Each entry replaces flashForm with a fresh borderless, maximized form, placed at
                // the left edge of the main form's screen.
                flashForm.Dispose();
                flashForm = new FlashForm(this);
                flashForm.Location = new Point(screenX, 0);
                flashForm.Visible = true;
                flashForm.Update();
                flashForm.FormBorderStyle = FormBorderStyle.None;
                flashForm.WindowState = FormWindowState.Maximized;
                isFullScreen = true;
                // Moving the player here removes it from the hidden panel.
                flashForm.Controls.Add(this.player);
                flashDisplayPanel.Visible = false;
                player.Dock = DockStyle.Fill;
                int width, height;
                width = myScreen.Bounds.Width;
                height = myScreen.Bounds.Height;
                // Resize runs Setbar for the panel; delayTimer then re-places the toolbar two
                // seconds later along the bottom of flashForm.
                this.Resize(width, height);
                this.mainform.Visible = false;
                delayTimer.Enabled = true;

            }
        }

        /// <summary>
        /// Mirrors whether flashForm is showing. It picks the coordinate frame in
        /// SetControlFormstate and is returned by GetIsfullScreen.
        /// </summary>
        private bool isFullScreen;

        #endregion

        #region 初始化
        
        /// <summary>
        /// 初始化相關參數
        /// </summary>
        /// <param name="flashObj">Flash 撥放元件物件</param>
        /// <param name="swfFile">Flash 檔案</param>
        private void initialFlash(AxShockwaveFlashObjects.AxShockwaveFlash flashObj, byte[] swfFile)
        {
            // Builds the OcxState stream with BinaryWriter's little-endian ints: the count of
            // bytes after the first int (8 + length), the marker, the length, then the movie. A
            // 1000-byte movie gives 1008, the marker, 1000 and the data, 1012 bytes in all.
            using (MemoryStream stream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write((8 + swfFile.Length));
                    writer.Write(0x55665566);
                    writer.Write(swfFile.Length);
                    writer.Write(swfFile);
                    // Rewound so AxHost.State reads the stream from its first byte.
                    stream.Seek(0, SeekOrigin.Begin);
                    flashObj.OcxState = new AxHost.State(stream, 1, false, null);
                    writer.Close();
                }
                stream.Close();
            }
        }

        /// <summary>
        /// 檢查靜音狀態
        /// </summary>
        private void checkMute()
        {
        }
        
        #endregion


        #region FlashDisplayPanel 功能實作
        /// <summary>
        /// Cursor.Show is called only while this is false, keeping the show and hide calls paired.
        /// </summary>
        private bool isCursorShow = true;
        /// <summary>
        /// Flash 狀態
        /// </summary>
        /// <returns>狀態</returns>
        public int GetplayerState() { return 0; }



        /// <summary>
        /// 取得最完整畫面
        /// </summary>
        /// <returns>最大化畫面</returns>
        public bool GetIsfullScreen()
        {
            return isFullScreen;
        }


        #endregion

        #region Timer 控制項

        private Timer ControlFormUITimer;
        private Timer fristtimer;
        /// <summary>
        /// Set by the three-argument Play; the replay ticks read FlashList[CurrentIndex].
        /// </summary>
        private List<string> FlashList;
        private int CurrentIndex = 0;

        private Timer timerProgress;
        private Timer delayTimer;
        private Timer volTimer;
        /// <summary>
        /// True while the volume popup is opened by volFormvisable; volFormhide clears it.
        /// </summary>
        private bool Setvolformvisbile;

        private Timer playerDisposeTimer;

        /// <summary>
        /// 設定計時器相關數值
        /// </summary>
        private void SetTimer()
        {
            // All three timers are created stopped: delayTimer at 2 s, timerProgress at 0.5 s,
            // volTimer at 1 s.
            this.delayTimer = new Timer();
            this.delayTimer.Interval = 2000;
            this.delayTimer.Tick += new EventHandler(this.delayTimer_Tick);
            this.timerProgress = new Timer();
            this.timerProgress.Interval = 500;
            this.timerProgress.Tick += new EventHandler(this.timerProgress_Tick);
            this.volTimer = new Timer();
            this.volTimer.Interval = 1000;
            this.volTimer.Tick += new EventHandler(this.volTimer_Tick);
        }
        
        /// <summary>
        /// 音量調整值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void volTimer_Tick(object sender, EventArgs e)
        {
            // Keeps ticking each second until volFormhide clears the flag, then stops itself.
            if (!Setvolformvisbile)
            {
                volTimer.Enabled = false;
            }
        }

        /// <summary>
        /// 顯示延遲的時間值
        /// </summary>
        /// <param name="sender">物件</param>
        /// <param name="e">事件</param>
        private void delayTimer_Tick(object sender, EventArgs e)
        {
            // One-shot: each enable gives one placement two seconds later.
            this.delayTimer.Enabled = false;

            // In full screen, the toolbar is hidden, collapsed and set to idle opacity, then
            // spread across the bottom of flashForm. For example, a flashForm 1080 high gives Y =
            // 1080 - 61 = 1019.
            if (this.flashForm.Visible)
            {
                this.flashtoolbar.Visible = false;
                this.flashtoolbar.controlpanel1.Visible = false;
                this.flashtoolbar.Opacity = 0.01;

                this.flashtoolbar.Location = new Point(this.flashForm.Location.X, flashForm.Height - this.flashtoolbar.Height);
                this.flashtoolbar.Size = new Size(this.flashForm.Width, this.flashtoolbar.Height);
                // The bar keeps one owner, the main form (under Mono a bar whose owner changes
                // never shows again), and stays above the full-screen form as a topmost window.
                this.flashtoolbar.TopMost = true;
                this.flashtoolbar.Visible = true;
            }
            else
            {
                // Otherwise, the toolbar is placed back over the panel in the main form.
                Setbar();
            }
        }

        /// <summary>
        /// 計時元件出發撥放
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timerProgress_Tick(object sender, EventArgs e)
        {
            if (!this.timerProgress.Enabled)
                return;
            
        }

        #endregion

        /// <summary>
        /// 設定Flash Toolbar 大小與位置
        /// </summary>
        private void Setbar()
        {
            
            // Returns while the panel is not yet parented. Its grandparent must exist too, since
            // it converts the panel location to screen coordinates.
            if (flashDisplayPanel.Parent == null) return;
            Point startpoint = flashDisplayPanel.Parent.Parent.PointToScreen(flashDisplayPanel.Location);

            int mainformheight = mainform.Height;
            // Anchored near the bottom of the main form using the control form's height. For
            // example, start Y 200, main form height 600 and control form height 60 give 200 + 600
            // - 60 - 3 = 737.
            flashtoolbar.Location = new Point(startpoint.X, startpoint.Y + mainformheight - controlform.Height - 3);

            flashtoolbar.Owner = mainform;
            // The control form keeps the same one owner, so the main form disposes it (and lets go
            // of the volume pop-up it owns) when it closes.
            controlform.Owner = mainform;
            flashtoolbar.controlpanel1.Visible = false;
            flashtoolbar.Opacity = 0.01;


            flashtoolbar.Visible = true;

            // The height of 61 matches the designer size; the width follows the main form less 18,
            // so a 1000-wide form gives 982.
            flashtoolbar.Size = new Size(mainform.Width - 18, 61);
        }


        #region 功能按鈕事件

        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            try
            {
                // The timers stop first, so no delayed placement or full-screen click acts on a
                // stopped player. A null player makes the next line throw; the catch logs this
                // through Log only if it is set.
                delayTimer.Enabled = false;
                timerProgress.Enabled = false;
                this.player.Stop();
                this.player.Visible = false;
            }
            catch (Exception ex)
            {
                if (Log != null)
                    Log(ex);
            }
            finally
            {

                // Full screen is left first because that moves the player back into the panel,
                // where the next lines remove it.
                if (this.flashForm.Visible)
                    this.setFullScreen();
                if (flashDisplayPanel.Controls.Contains(player))
                    flashDisplayPanel.Controls.Remove(player);

                if (playerDisposeTimer == null)
                {
                    playerDisposeTimer = new Timer();
                    playerDisposeTimer.Interval = 200;
                    playerDisposeTimer.Tick += new EventHandler(playerDisposeTimer_Tick);
                }

                // The timer takes the stopped player and the field is cleared now, so a Play within
                // the 200 ms makes a new player rather than taking up the one to be disposed.
                if (player != null)
                    playerDisposeTimer.Tag = player;
                player = null;
                playerDisposeTimer.Enabled = true;
                // Hides the windows and, unless UserPress is set, raises playfinish.
                setDefaultValue();
            }
        }

        /// <summary>
        /// Runs on the UI thread 200 ms after Stop and disposes the player held in Tag.
        /// </summary>
        void playerDisposeTimer_Tick(object sender, EventArgs e)
        {
            // Stop has cleared the field already, so the next Play creates a new player.
            playerDisposeTimer.Enabled = false;
            ((Control)playerDisposeTimer.Tag).Dispose();
        }

        /// <summary>
        /// 暫停
        /// </summary>
        public void Pause()
        {

        }

        /// <summary>
        /// Flash 撥放鍵
        /// </summary>
        /// <returns></returns>
        Bitmap playclick()
        {
            // Always returns the pause image.
            return Resources.FSCP_Btn_Pause_Normal;
        }

        /// <summary>
        /// FLASH 靜音狀態
        /// </summary>
        /// <returns></returns>
        Bitmap MuteClick()
        {
            return null;
        }

        #endregion 



        #region Flash 狀態參數
        bool isVolumeMute = false;
        int volume;
        private int pending_count;
     
        /// <summary>
        /// 取得Flash 影片時間
        /// </summary>
        /// <returns></returns>
        public ArrayList GetplayTime()
        {
            return null;
        }

        /// <summary>
        /// 將數字轉換為文字輸出
        /// </summary>
        /// <param name="progress">進度條</param>
        /// <param name="duration">影片長度</param>
        /// <returns></returns>
        public ArrayList SetProgressString(double progress, double duration)  // in seconds
        {
            // A negative value in either argument zeroes both; for example, (-1, 30) gives "0:00"
            // and "0:00".
            if (progress < 0 || duration < 0)
            {
                progress = 0;
                duration = 0;
            }

            ArrayList arrayList = new ArrayList();
            // The duration goes first, then the progress.
            arrayList.Add(ConvertDurationString(duration));
            arrayList.Add(ConvertDurationString(progress));

            return arrayList;
        }

        /// <summary>
        /// 設定顯示剩餘時間文字
        /// </summary>
        /// <param name="time">時間</param>
        /// <returns></returns>
        private String ConvertDurationString(double time)
        {
            // Rounds with Math.Round's default to-even rule, so 2.5 becomes 2, then splits into
            // hours, minutes and seconds. For example, 3725.4 becomes 3725, giving h=1, m=2, s=5
            // and "1:02:05"; 125 gives "2:05".
            int itime = (int)(Math.Round(time));
            int h = itime / 3600;
            int m = (itime % 3600) / 60;
            int s = (itime % 3600) % 60;
            StringBuilder sb = new StringBuilder();
            if (h < 10 && h > 0)
            {
                sb.Append(h);
                sb.Append(":");
            }
            if (h > 0)
            {
                if (m < 10)
                {
                    sb.Append("0");
                }
                sb.Append(m);
                sb.Append(":");
            }
            else
            {
                sb.Append(m);
                sb.Append(":");
            }
            if (s < 10)
            {
                sb.Append("0");
            }
            sb.Append(s);

            return sb.ToString();
        }
        
        /// <summary>
        /// 清除所有Flash 的參數值
        /// </summary>
        private void setDefaultValue()
        {
            // Hides the toolbar, volume popup and full-screen form and clears clipDuration.
            this.flashtoolbar.Visible = false;
            this.volform.Visible = false;
            needcheckvol = true;
            this.flashForm.Visible = false;
            this.clipDuration = 0;

            if (UserPress == false)
            {
                // Invoked with no null check, so a handler must have been added through PlayFinish
                // before a Stop with UserPress false.
                playfinish();
                this.error = FlashDisplayPanelLauncher.FlashErrorCode.errNone;

            }

        }

        #endregion


        #region UI 控制項

        public Bitmap Btplayclick()
        {
            return this.playclick();
        }
        public Bitmap Mute() {
            return this.MuteClick();
        }


        #region Flash Volume

        public void vol_valueChange(int value) {}

        private bool needcheckvol = true;

        ArrayList temparray = new ArrayList();
        public double clipDuration = 0;
        bool isTheSameTime = false;
        public bool isMouseMoveDrag = false;

        public void tbFSProgress_valueChange(int value) 
        {
        }
        
        public void tbFSProgress_Stopdrag()
        {
            // Re-enabling timerProgress also makes full-screen clicks work again in
            // SDL_FullScreen_MouseClick.
            timerProgress.Enabled = true;
        }

        #endregion

        #endregion 


        #region Next_Previous


        /// <summary>
        /// 下一個影片
        /// </summary>
        public void Next()
        {
        }


        /// <summary>
        /// 延遲播放創建，避免播放出現問題
        /// </summary>
        Timer Nexttimer;


        void Nexttimer_Tick(object sender, EventArgs e)
        {
            // The one-argument Play is used, so FlashList and CurrentIndex keep their values;
            // UserPress is cleared only after the replay.
            Play(FlashList[CurrentIndex]);
            Nexttimer.Enabled = false;
            UserPress = false;

        }


        public void Previous()
        {
        }


        Timer Pretimer;
        void Pretimer_Tick(object sender, EventArgs e)
        {
            // Same as Nexttimer_Tick: replays FlashList[CurrentIndex], stops itself and clears
            // UserPress.
            Play(FlashList[CurrentIndex]);
            Pretimer.Enabled = false;
            UserPress = false;
        }


        /// <summary>
        /// While true, setDefaultValue skips playfinish and the error reset; the replay ticks set
        /// it back to false.
        /// </summary>
        private bool UserPress = false; 

        #endregion



        /// <summary>
        /// 控制表格VolFormVisable
        /// </summary>
        public void volFormvisable()
        {
            Point temppoint = controlform.pbFSMute.PointToScreen(new Point(0, 0));

            this.volform.Owner = this.controlform;
            // Centers the popup over the mute button and places it just above. For example, a
            // button at (500,900) that is 40 wide, with a popup 30 wide and 120 high, gives
            // (505,780).
            this.volform.Location = new Point(temppoint.X + ((controlform.pbFSMute.Width - volform.Width) / 2), temppoint.Y - volform.Height);
            this.volform.Visible = true;
            this.volform.Width = 30;
            this.Setvolformvisbile = true;
        }
        /// <summary>
        /// 控制表格VolFormhide
        /// </summary>
        public void volFormhide()
        {
            // Clearing the flag lets volTimer's next tick, at most a second later, stop the timer.
            volTimer.Start();
            Point temppoint = Cursor.Position;
            Setvolformvisbile = false;
        }
        /// <summary>
        /// 繼承ControlPanel Fillscreen控制項
        /// </summary>
        public void Fillscreen()
        {
            // Called by the toolbar's full-screen button; it toggles the mode either way.
            setFullScreen();
        }
    }
}
