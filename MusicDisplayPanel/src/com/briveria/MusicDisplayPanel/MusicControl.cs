/*
 * 此類別為即時影音面板程式的播放控制區表單
 */

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;


namespace com.briveria.MusicDisplayPanel
{
    /// <summary>
    /// A borderless, 80%-opaque bar that turns each button press into a call on the host and swaps
    /// the button's pressed and normal images; apart from the loop, random and lyric flags, the
    /// host owns all playback state.
    /// </summary>
    class MusicControl : Form
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.Label songName;
        internal System.Windows.Forms.PictureBox Randombtn;
        internal System.Windows.Forms.PictureBox Loopbtn;
        /// <summary>
        /// Previous and next use mypic rather than a plain PictureBox, so a quick run of presses
        /// reaches these handlers only once.
        /// </summary>
        private MusicControl.mypic Musicnext;
        public System.Windows.Forms.PictureBox Musicplay;
        private MusicControl.mypic Musicpre;
        internal System.Windows.Forms.PictureBox MusicMute;
        internal System.Windows.Forms.Label timelb;
        internal com.briveria.MACTrackBarLib.MACTrackBar tbprogressBar;
        internal System.Windows.Forms.PictureBox lyricbtn;
        /// <summary>
        /// Holds the playback buttons, labels and progress bar; it starts hidden, as do lyricbtn
        /// and btnExit, and this class never changes their Visible.
        /// </summary>
        internal controlpanel controlpanel;
        internal System.Windows.Forms.PictureBox btnExit;

        /// <summary>
        /// Set once in the constructor; every handler except FormClosed calls it without a null
        /// check.
        /// </summary>
        private IInternalControl control;
        private bool isRandom;      //隨機播放狀態
        /// <summary>
        /// Holds 1, 2 or 3 as returned by the host; MouseDown writes it and MouseUp reads it, and
        /// any other value leaves the loop image unchanged.
        /// </summary>
        private int LoopState;      //重複播放狀態
        /// <summary>
        /// Mirrors the host's answer only to pick the lyric button image; it is never read
        /// elsewhere.
        /// </summary>
        private bool isLyricOpen;   //歌詞狀態


        /// Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when it was created and only on an explicit Dispose, not
            // from the finalizer path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The BeginInit and SuspendLayout calls at the top pair with the EndInit and ResumeLayout
        /// calls at the end, so properties set in between are applied in one layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.lyricbtn = new System.Windows.Forms.PictureBox();
            this.btnExit = new System.Windows.Forms.PictureBox();
            this.controlpanel = new com.briveria.MusicDisplayPanel.controlpanel();
            this.MusicMute = new System.Windows.Forms.PictureBox();
            this.Musicnext = new com.briveria.MusicDisplayPanel.MusicControl.mypic();
            this.Musicplay = new System.Windows.Forms.PictureBox();
            this.Musicpre = new com.briveria.MusicDisplayPanel.MusicControl.mypic();
            this.Randombtn = new System.Windows.Forms.PictureBox();
            this.Loopbtn = new System.Windows.Forms.PictureBox();
            this.songName = new System.Windows.Forms.Label();
            this.timelb = new System.Windows.Forms.Label();
            this.tbprogressBar = new com.briveria.MACTrackBarLib.MACTrackBar();
            ((System.ComponentModel.ISupportInitialize)(this.lyricbtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnExit)).BeginInit();
            this.controlpanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MusicMute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Musicnext)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Musicplay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Musicpre)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Randombtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Loopbtn)).BeginInit();
            this.SuspendLayout();
            // 
            // lyricbtn
            // 
            this.lyricbtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lyricbtn.BackColor = System.Drawing.Color.Transparent;
            this.lyricbtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.lyricbtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lyricbtn.Image = global::com.briveria.MusicDisplayPanel.Properties.Resources.Lryic_Btn_Normal;
            this.lyricbtn.Location = new System.Drawing.Point(729, 20);
            this.lyricbtn.Margin = new System.Windows.Forms.Padding(0);
            this.lyricbtn.Name = "lyricbtn";
            this.lyricbtn.Padding = new System.Windows.Forms.Padding(1);
            this.lyricbtn.Size = new System.Drawing.Size(61, 61);
            this.lyricbtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.lyricbtn.TabIndex = 48;
            this.lyricbtn.TabStop = false;
            this.lyricbtn.Visible = false;
            this.lyricbtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lyricbtn_MouseDown);
            // 
            // btnExit
            // 
            this.btnExit.BackColor = System.Drawing.Color.Transparent;
            this.btnExit.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnExit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnExit.Image = global::com.briveria.MusicDisplayPanel.Properties.Resources.FSCP_Btn_STOP_Normal;
            this.btnExit.Location = new System.Drawing.Point(20, 20);
            this.btnExit.Margin = new System.Windows.Forms.Padding(0);
            this.btnExit.Name = "btnExit";
            this.btnExit.Padding = new System.Windows.Forms.Padding(1);
            this.btnExit.Size = new System.Drawing.Size(61, 61);
            this.btnExit.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.btnExit.TabIndex = 54;
            this.btnExit.TabStop = false;
            this.btnExit.Visible = false;
            this.btnExit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnExit_MouseDown);
            this.btnExit.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnExit_MouseUp);
            // 
            // controlpanel
            // 
            this.controlpanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.controlpanel.BackColor = System.Drawing.Color.Transparent;
            this.controlpanel.Controls.Add(this.MusicMute);
            this.controlpanel.Controls.Add(this.Musicnext);
            this.controlpanel.Controls.Add(this.Musicplay);
            this.controlpanel.Controls.Add(this.Musicpre);
            this.controlpanel.Controls.Add(this.Randombtn);
            this.controlpanel.Controls.Add(this.Loopbtn);
            this.controlpanel.Controls.Add(this.songName);
            this.controlpanel.Controls.Add(this.timelb);
            this.controlpanel.Controls.Add(this.tbprogressBar);
            this.controlpanel.Location = new System.Drawing.Point(90, 0);
            this.controlpanel.Name = "controlpanel";
            this.controlpanel.Size = new System.Drawing.Size(620, 97);
            this.controlpanel.TabIndex = 55;
            this.controlpanel.Visible = false;
            // 
            // MusicMute
            // 
            this.MusicMute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.MusicMute.BackColor = System.Drawing.Color.Transparent;
            this.MusicMute.Image = global::com.briveria.MusicDisplayPanel.Properties.Resources.FSCP_Btn_Unmute_Normal;
            this.MusicMute.Location = new System.Drawing.Point(343, 21);
            this.MusicMute.Name = "MusicMute";
            this.MusicMute.Size = new System.Drawing.Size(59, 59);
            this.MusicMute.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.MusicMute.TabIndex = 60;
            this.MusicMute.TabStop = false;
            this.MusicMute.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MusicMute_MouseClick);
            this.MusicMute.MouseLeave += new System.EventHandler(this.MusicMute_MouseLeave);
            this.MusicMute.MouseHover += new System.EventHandler(this.MusicMute_MouseHover);
            // 
            // Musicnext
            // 
            this.Musicnext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Musicnext.BackColor = System.Drawing.Color.Transparent;
            this.Musicnext.Image = global::com.briveria.MusicDisplayPanel.Properties.Resources.FSCP_Btn_Next_Normal;
            this.Musicnext.Location = new System.Drawing.Point(550, 21);
            this.Musicnext.Name = "Musicnext";
            this.Musicnext.Size = new System.Drawing.Size(59, 59);
            this.Musicnext.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Musicnext.TabIndex = 59;
            this.Musicnext.TabStop = false;
            this.Musicnext.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Musicnext_MouseDown);
            this.Musicnext.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Musicnext_MouseUp);
            // 
            // Musicplay
            // 
            this.Musicplay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Musicplay.BackColor = System.Drawing.Color.Transparent;
            this.Musicplay.Image = global::com.briveria.MusicDisplayPanel.Properties.Resources.FSCP_Btn_Play_Normal;
            this.Musicplay.Location = new System.Drawing.Point(482, 21);
            this.Musicplay.Name = "Musicplay";
            this.Musicplay.Size = new System.Drawing.Size(59, 59);
            this.Musicplay.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Musicplay.TabIndex = 58;
            this.Musicplay.TabStop = false;
            this.Musicplay.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Musicplay_MouseDown);
            this.Musicplay.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Musicplay_MouseUp);
            // 
            // Musicpre
            // 
            this.Musicpre.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Musicpre.BackColor = System.Drawing.Color.Transparent;
            this.Musicpre.Image = global::com.briveria.MusicDisplayPanel.Properties.Resources.FSCP_Btn_Pre_Normal;
            this.Musicpre.Location = new System.Drawing.Point(412, 21);
            this.Musicpre.Name = "Musicpre";
            this.Musicpre.Size = new System.Drawing.Size(59, 59);
            this.Musicpre.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Musicpre.TabIndex = 57;
            this.Musicpre.TabStop = false;
            this.Musicpre.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Musicpre_MouseDown);
            this.Musicpre.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Musicpre_MouseUp);
            // 
            // Randombtn
            // 
            this.Randombtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Randombtn.BackColor = System.Drawing.Color.Transparent;
            this.Randombtn.Image = global::com.briveria.MusicDisplayPanel.Properties.Resources.Random_btn_Normal;
            this.Randombtn.Location = new System.Drawing.Point(234, 58);
            this.Randombtn.Name = "Randombtn";
            this.Randombtn.Size = new System.Drawing.Size(33, 34);
            this.Randombtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Randombtn.TabIndex = 56;
            this.Randombtn.TabStop = false;
            this.Randombtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Randombtn_MouseDown);
            this.Randombtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Randombtn_MouseUp);
            // 
            // Loopbtn
            // 
            this.Loopbtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Loopbtn.BackColor = System.Drawing.Color.Transparent;
            this.Loopbtn.Image = global::com.briveria.MusicDisplayPanel.Properties.Resources.LoopNone_btn_Normal;
            this.Loopbtn.Location = new System.Drawing.Point(280, 58);
            this.Loopbtn.Name = "Loopbtn";
            this.Loopbtn.Size = new System.Drawing.Size(33, 34);
            this.Loopbtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Loopbtn.TabIndex = 55;
            this.Loopbtn.TabStop = false;
            this.Loopbtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Loopbtn_MouseDown);
            this.Loopbtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Loopbtn_MouseUp);
            // 
            // songName
            // 
            this.songName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.songName.AutoSize = true;
            this.songName.BackColor = System.Drawing.Color.Transparent;
            this.songName.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.songName.ForeColor = System.Drawing.Color.White;
            this.songName.Location = new System.Drawing.Point(42, 20);
            this.songName.MaximumSize = new System.Drawing.Size(270, 0);
            this.songName.Name = "songName";
            this.songName.Size = new System.Drawing.Size(0, 17);
            this.songName.TabIndex = 54;
            this.songName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.songName.Visible = false;
            // 
            // timelb
            // 
            this.timelb.AutoSize = true;
            this.timelb.Font = new System.Drawing.Font("微軟正黑體", 12F);
            this.timelb.ForeColor = System.Drawing.Color.White;
            this.timelb.Location = new System.Drawing.Point(29, 70);
            this.timelb.Name = "timelb";
            this.timelb.Size = new System.Drawing.Size(78, 20);
            this.timelb.TabIndex = 53;
            this.timelb.Text = "0:00/0:00";
            // 
            // tbprogressBar
            // 
            this.tbprogressBar.BackColor = System.Drawing.Color.Transparent;
            this.tbprogressBar.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.tbprogressBar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tbprogressBar.DuringColor = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(73)))), ((int)(((byte)(63)))));
            this.tbprogressBar.Enabled = false;
            this.tbprogressBar.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbprogressBar.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(125)))), ((int)(((byte)(123)))));
            this.tbprogressBar.IndentHeight = 0;
            this.tbprogressBar.IndentWidth = 0;
            this.tbprogressBar.Location = new System.Drawing.Point(33, 42);
            this.tbprogressBar.Margin = new System.Windows.Forms.Padding(0);
            this.tbprogressBar.Maximum = 280;
            this.tbprogressBar.Minimum = 0;
            this.tbprogressBar.Name = "tbprogressBar";
            this.tbprogressBar.Size = new System.Drawing.Size(280, 15);
            this.tbprogressBar.TabIndex = 45;
            this.tbprogressBar.TextTickStyle = System.Windows.Forms.TickStyle.None;
            this.tbprogressBar.TickColor = System.Drawing.Color.FromArgb(((int)(((byte)(148)))), ((int)(((byte)(146)))), ((int)(((byte)(148)))));
            this.tbprogressBar.TickHeight = 4;
            this.tbprogressBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tbprogressBar.TrackerColor = System.Drawing.Color.FromArgb(((int)(((byte)(145)))), ((int)(((byte)(201)))), ((int)(((byte)(232)))));
            this.tbprogressBar.TrackerSize = new System.Drawing.Size(15, 15);
            this.tbprogressBar.TrackLineColor = System.Drawing.Color.White;
            this.tbprogressBar.TrackLineHeight = 5;
            this.tbprogressBar.Value = 0;
            this.tbprogressBar.Scroll += new System.EventHandler(this.tbprogressBar_Scroll);
            this.tbprogressBar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tbprogressBar_MouseUp);
            // 
            // MusicControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.BackgroundImage = global::com.briveria.MusicDisplayPanel.Properties.Resources.ControlBg;
            this.ClientSize = new System.Drawing.Size(800, 97);
            this.Controls.Add(this.controlpanel);
            this.Controls.Add(this.lyricbtn);
            this.Controls.Add(this.btnExit);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimumSize = new System.Drawing.Size(711, 97);
            this.Name = "MusicControl";
            this.Opacity = 0.8;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "MusicControl";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MusicControl_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.lyricbtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnExit)).EndInit();
            this.controlpanel.ResumeLayout(false);
            this.controlpanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MusicMute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Musicnext)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Musicplay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Musicpre)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Randombtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Loopbtn)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        /// <summary>
        /// The host player receives every button action; it must be non-null because no handler
        /// checks it.
        /// </summary>
        public MusicControl(IInternalControl _control)
        {
            // Controls and event hooks are built before control is stored; this works because no
            // handler can fire before the form receives input.
            InitializeComponent();
            control = _control;
            // WhiteSmoke matches BackColor, so uncovered parts of the form become see-through and
            // only the background image and controls are drawn.
            TransparencyKey = Color.WhiteSmoke;
        }


        //滑鼠按下播放按鍵
        private void Musicplay_MouseDown(object sender, MouseEventArgs e)
        {
            // 若按下右鍵或中鍵，則不換圖
            if (e.Button == MouseButtons.Right || e.Button == MouseButtons.Middle)
                return;

            // Playing shows the pause image while pressed and Error leaves the image unchanged;
            // any other state shows the play image.
            if (control.GetplayerState() == (int)FFQlay.PlayState.Playing)
                Musicplay.Image = Properties.Resources.FSCP_Btn_Pause_Pressed;
            else if (control.GetplayerState() == (int)FFQlay.PlayState.Error)
                return;
            else
                Musicplay.Image = Properties.Resources.FSCP_Btn_Play_Pressed;
        }


        //滑鼠放開播放按鍵
        private void Musicplay_MouseUp(object sender, MouseEventArgs e)
        {
            // 若按下右鍵或中鍵，則不換圖
            if (e.Button == MouseButtons.Right || e.Button == MouseButtons.Middle)
                return;

            // The host decides the new play/pause image; a null result keeps the current image.
            Image temp = control.Btplayclick();
            if (temp != null)
                Musicplay.Image = temp;
        }


        //頻道時間bar Scroll事件
        private void tbprogressBar_Scroll(object sender, EventArgs e)
        {
            // Forwards every value while dragging; the host is told the drag ended only on
            // MouseUp.
            control.tbFSProgress_valueChange(((MACTrackBarLib.MACTrackBar )sender).Value );
        }


        // 頻道時間bar MouseUp事件
        private void tbprogressBar_MouseUp(object sender, MouseEventArgs e)
        {
            // Fires for any mouse button, so the host is told the drag stopped even after a
            // right-button release.
            control.tbFSProgress_Stopdrag();
        }


        // 靜音按鍵
        private void MusicMute_MouseClick(object sender, MouseEventArgs e)
        {
            // 若按下右鍵或中鍵，則不換圖
            if (e.Button == MouseButtons.Right || e.Button == MouseButtons.Middle)
                return;

            // The mute image is not changed here, so any image switch is left to the host.
            control.Mute();
        }


        // 音量bar
        private void volprogressbar_ValueChanged(object sender, decimal value)
        {
            // The decimal volume is cut to an int, dropping any fraction.
            control.vol_valueChange((int)value);
        }


        // 上一首 按下
        private void Musicpre_MouseDown(object sender, MouseEventArgs e)
        {
            // 若按下右鍵或中鍵，則不換圖
            if (e.Button == MouseButtons.Right || e.Button == MouseButtons.Middle)
                return;

            // 正在播放歌時
            if (control.GetplayerState() == (int)FFQlay.PlayState.Playing || control.GetplayerState() == (int)FFQlay.PlayState.Paused)
                Musicpre.Image = Properties.Resources.FSCP_Btn_Pre_Pressed;
        }


        // 上一首 放開
        private void Musicpre_MouseUp(object sender, MouseEventArgs e)
        {
            // 若按下右鍵或中鍵，則不換圖
            if (e.Button == MouseButtons.Right || e.Button == MouseButtons.Middle)
                return;

            // 正在播放歌時
            if (control.GetplayerState() == (int)FFQlay.PlayState.Playing || control.GetplayerState() == (int)FFQlay.PlayState.Paused)
            {
                // The image resets and the host is called only while playing or paused, matching
                // MouseDown, so no pressed image is left behind in other states.
                Musicpre.Image = Properties.Resources.FSCP_Btn_Pre_Normal;
                // The image is restored before the host call, so the button already looks released
                // while the host switches tracks.
                control.Previous();
            }
        }


        // 下一首 按下
        private void Musicnext_MouseDown(object sender, MouseEventArgs e)
        {
            // 若按下右鍵或中鍵，則不換圖
            if (e.Button == MouseButtons.Right || e.Button == MouseButtons.Middle)
                return;

            // 正在播放歌時
            if (control.GetplayerState() == (int)FFQlay.PlayState.Playing || control.GetplayerState() == (int)FFQlay.PlayState.Paused)
                Musicnext.Image = Properties.Resources.FSCP_Btn_Next_Pressed;
        }


        // 下一首 放開
        private void Musicnext_MouseUp(object sender, MouseEventArgs e)
        {
            // 若按下右鍵或中鍵，則不換圖
            if (e.Button == MouseButtons.Right || e.Button == MouseButtons.Middle)
                return;

            // 正在播放歌時
            if (control.GetplayerState() == (int)FFQlay.PlayState.Playing || control.GetplayerState() == (int)FFQlay.PlayState.Paused)
            {
                // Same state check as MouseDown so the pressed image is always cleared when it was
                // set.
                Musicnext.Image = Properties.Resources.FSCP_Btn_Next_Normal;
                control.Next();
            }
        }


        // 隨機播放按鈕 壓下
        private void Randombtn_MouseDown(object sender, MouseEventArgs e)
        {
            // The random flag comes back from the host, which owns it; this form only mirrors it
            // in the button image.
            isRandom = control.UpdateRandomState();
            // Runs on every press, whether the flag just turned on or off, so the host rebuilds
            // its list both ways.
            control.SetRandomList();
            if (isRandom)
                Randombtn.Image = Properties.Resources.Random_btn_Pressed;
            else
                Randombtn.Image = Properties.Resources.Random_btn_Normal;
        }


        // 隨機播放按鈕 放開
        private void Randombtn_MouseUp(object sender, MouseEventArgs e)
        {
        }


        // 重複播放
        private void Loopbtn_MouseDown(object sender, MouseEventArgs e)
        {
            // The state is read before SetLoopmode changes it; MouseUp depends on this pre-toggle
            // value to pick the following image.
            LoopState = control.GetLoopState();
            control.SetLoopmode();
            // For example, a host state of 2 shows the all-loop pressed image now, and MouseUp
            // then shows the one-loop normal image.
            switch (LoopState)
            {
                case 1:
                    Loopbtn.Image = Properties.Resources.LoopNone_btn_Pressed;
                    break;
                case 2:
                    Loopbtn.Image = Properties.Resources.LoopAll_btn_Pressed;
                    break;
                case 3:
                    Loopbtn.Image = Properties.Resources.LoopOne_btn_Pressed;
                    break;
            }
        }

        /// <summary>
        /// Unlike MouseDown, this handler does not call the host, so it only changes the image.
        /// </summary>
        private void Loopbtn_MouseUp(object sender, MouseEventArgs e)
        {
            // Uses the loop state read at MouseDown, before SetLoopmode ran, so each case shows
            // the next mode in the cycle: none to all, all to one, one to none.
            switch (LoopState)
            {
                case 1:
                    Loopbtn.Image = Properties.Resources.LoopAll_btn_Normal;
                    break;
                case 2:
                    Loopbtn.Image = Properties.Resources.LoopOne_btn_Normal;
                    break;
                case 3:
                    Loopbtn.Image = Properties.Resources.LoopNone_btn_Normal;
                    break;
            }
        }


        // 歌詞開啟按鈕
        private void lyricbtn_MouseDown(object sender, MouseEventArgs e)
        {
            // The host toggles the lyric view on each press and returns whether it is now open.
            isLyricOpen = control.ToggleLyricState();
            // Unlike play, this press has no right- or middle-button check, so any mouse button
            // toggles the lyric view.
            if (isLyricOpen)
                lyricbtn.Image = Properties.Resources.Lryic_Btn_Pressed;
            else
                lyricbtn.Image = Properties.Resources.Lryic_Btn_Normal;

        }

        // 停止鍵(面板模式)
        private void btnExit_MouseDown(object sender, MouseEventArgs e)
        {
            // Unlike previous and next, stop has no player-state check, so the pressed image shows
            // in every state.
            btnExit.Image = Properties.Resources.FSCP_Btn_STOP_Pressed;
        }

        // 停止鍵(面板模式)
        private void btnExit_MouseUp(object sender, MouseEventArgs e)
        {
            btnExit.Image = Properties.Resources.FSCP_Btn_STOP_Normal;
            // Stop is sent on every release, with no button or state filter.
            control.Stop();
        }

        /// <summary>
        /// Application.Exit closes all open forms and ends the message loops.
        /// </summary>
        private void MusicControl_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing this bar ends the whole application, not just this form.
            Application.Exit();
        }


        //滑鼠Enter靜音按鍵
        private void MusicMute_MouseHover(object sender, EventArgs e)
        {
            // Hover shows the volume popup and leave hides it, so the popup stays open only while
            // the pointer is on the mute button.
            control.volFormvisable();
        }


        //滑鼠Leave靜音按鍵
        private void MusicMute_MouseLeave(object sender, EventArgs e)
        {
            // Leave can fire without a matching hover when the pointer passes through quickly, so
            // the host may be asked to hide a popup it never showed.
            control.volFormhide();
        }

 


        /// <summary>
        /// A PictureBox that swallows a press made within 800 ms of the previous press, together
        /// with its release.
        /// </summary>
        internal class mypic : PictureBox
        {
            /// <summary>
            /// Created on the first press and reused for every press after it; the Windows Forms
            /// timer ticks on the UI thread, so pass is read and written without locking.
            /// </summary>
            Timer ClickTimer = null;
            /// <summary>
            /// True lets mouse events reach the base class and the form's handlers; a press made
            /// while the timer runs sets it to false until the next tick.
            /// </summary>
            bool pass = true;

            public mypic()
            {
                this.DoubleBuffered = true;
            }
            /// <summary>
            /// Debounce for previous/next: a press within 800 ms of the last one restarts the timer
            /// and is swallowed, so base.OnMouseDown never runs and the MouseDown handler does not
            /// fire, nor does the MouseUp handler on its release; only a press after a quiet 800 ms
            /// gets through.
            /// </summary>
            protected override void OnMouseDown(MouseEventArgs e)
            {
                // Example: a press at 0 ms creates the timer and gets through; a press at 300 ms
                // finds it running, restarts it and is swallowed; the tick at 1100 ms reopens the
                // gate.
                if (ClickTimer != null)
                {
                    if (ClickTimer.Enabled)
                    {
                        // Toggling Enabled off and on restarts the interval, so a rapid run of
                        // presses keeps extending the block until 800 ms pass with no press.
                        ClickTimer.Enabled = false;
                        ClickTimer.Enabled = true;
                        pass = false;
                    }
                }
                // Only the first press reaches this branch, so the Tick handler is attached once.
                if (ClickTimer == null)
                {
                    ClickTimer = new Timer();
                    ClickTimer.Interval = 800;
                    ClickTimer.Tick += new EventHandler(ClickTimer_Tick);
                }
                // Every press, passed or blocked, starts the 800 ms wait again.
                ClickTimer.Enabled = true;

                // Skipping the base call is what keeps the form's MouseDown handler from running.
                if (pass)
                    base.OnMouseDown(e);
            }

            /// <summary>
            /// Reads the same flag as OnMouseDown, so a swallowed press is followed by a swallowed
            /// release.
            /// </summary>
            protected override void OnMouseUp(MouseEventArgs e)
            {
                if (pass)
                    base.OnMouseUp(e);
            }

            /// <summary>
            /// Runs 800 ms after the last press and reopens the gate for the next press.
            /// </summary>
            void ClickTimer_Tick(object sender, EventArgs e)
            {
                // Stopping here makes the timer fire once per quiet period instead of every 800
                // ms.
                ClickTimer.Enabled = false;
                pass = true;
            }
        }
    }
}
