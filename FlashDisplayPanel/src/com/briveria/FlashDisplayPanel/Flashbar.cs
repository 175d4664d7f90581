/*
 * Provides a borderless floating toolbar for the Flash player, plus a launcher that exposes one
 * shared player controller. The toolbar idles at 1% opacity with its button panel hidden. When the
 * pointer enters the form, the toolbar turns 80% opaque and shows the panel. When the pointer
 * truly leaves the panel, the toolbar returns to idle. The stop button calls Stop on the owning
 * displayPanelControl, and the full-screen button calls Fillscreen on it. That controller also
 * positions, resizes and hides this toolbar.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace com.briveria.FlashDisplayPanel
{
    class Flashbar : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private PictureBox Backbtn;
        /// <summary>
        /// Receives Stop and Fillscreen from the buttons; it must be non-null before any button is
        /// used.
        /// </summary>
        private displayPanelControl control; 
       
        /// <summary>
        /// Internal so the controller can swap its image between the full-screen and normal-screen
        /// bitmaps when the mode changes.
        /// </summary>
        internal PictureBox fullScreen;

        /// <summary>
        /// Internal so the controller can collapse the panel whenever it re-places the toolbar in
        /// Setbar or delayTimer_Tick.
        /// </summary>
        internal controlpanel controlpanel1;
        /// <summary> 
        /// 清理所有正在使用的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置受控資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼

        /// <summary>
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.controlpanel1 = new controlpanel();
            this.Backbtn = new System.Windows.Forms.PictureBox();
            this.fullScreen = new System.Windows.Forms.PictureBox();
            this.controlpanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Backbtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fullScreen)).BeginInit();
            this.SuspendLayout();
            // 
            // controlpanel1
            // 
            this.controlpanel1.Controls.Add(this.Backbtn);
            this.controlpanel1.Controls.Add(this.fullScreen);
            this.controlpanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.controlpanel1.Location = new System.Drawing.Point(0, 0);
            this.controlpanel1.Name = "controlpanel1";
            this.controlpanel1.Size = new System.Drawing.Size(800, 61);
            this.controlpanel1.TabIndex = 2;
            this.controlpanel1.Visible = false;
            this.controlpanel1.MouseLeave += new System.EventHandler(this.controlpanel1_MouseLeave);
            // 
            // Backbtn
            // 
            this.Backbtn.Image = global::com.briveria.FlashDisplayPanel.Properties.Resources.FSCP_Btn_STOP_Normal;
            this.Backbtn.Location = new System.Drawing.Point(23, 1);
            this.Backbtn.Name = "Backbtn";
            this.Backbtn.Size = new System.Drawing.Size(59, 59);
            this.Backbtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Backbtn.TabIndex = 0;
            this.Backbtn.TabStop = false;
            this.Backbtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Backbtn_MouseDown);
            this.Backbtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Backbtn_MouseUp);
            // 
            // fullScreen
            // 
            this.fullScreen.Image = global::com.briveria.FlashDisplayPanel.Properties.Resources.Fullscreen_Normal;
            this.fullScreen.Location = new System.Drawing.Point(99, 1);
            this.fullScreen.Name = "fullScreen";
            this.fullScreen.Size = new System.Drawing.Size(59, 59);
            this.fullScreen.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.fullScreen.TabIndex = 1;
            this.fullScreen.TabStop = false;
            this.fullScreen.Click += new System.EventHandler(this.fullScreen_Click);
            // 
            // Flashbar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(110)))), ((int)(((byte)(142)))));
            this.ClientSize = new System.Drawing.Size(800, 61);
            this.Controls.Add(this.controlpanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Flashbar";
            this.Opacity = 0.01;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Flashbar";
            this.TransparencyKey = System.Drawing.Color.Black;
            this.MouseEnter += new System.EventHandler(this.Flashbar_MouseEnter);
            this.controlpanel1.ResumeLayout(false);
            this.controlpanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Backbtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fullScreen)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// 讀取 Flash Toolbar 
        /// </summary>
        /// <param name="_control">讀取Flash 控制項元件</param>
        public Flashbar(displayPanelControl _control)
        {
            // Stored before InitializeComponent, so the handlers wired there always find the
            // controller set.
            control = _control;
            InitializeComponent();
        }

        private void Backbtn_MouseDown(object sender, MouseEventArgs e)
        {
            Backbtn.Image = FlashDisplayPanel.Properties.Resources.FSCP_Btn_STOP_Pressed;
        }

        private void Backbtn_MouseUp(object sender, MouseEventArgs e)
        {
            Backbtn.Image = FlashDisplayPanel.Properties.Resources.FSCP_Btn_STOP_Normal;
            // The pressed image is restored before Stop runs, because Stop ends in
            // setDefaultValue, which hides this toolbar.
            control.Stop();
        }

        private void Flashbar_MouseEnter(object sender, EventArgs e)
        {
            // Idle opacity is 0.01 (set in the designer, Setbar and delayTimer_Tick); entering
            // raises it to 0.80 and reveals the buttons.
            Opacity = 0.80;
            controlpanel1.Visible = true;
        }

        /// <summary>
        /// Leaving the button panel, not the form, returns the bar to its idle state. A leave
        /// while the pointer is still over the panel (onto a button, or the one Mono raises for a
        /// panel shown under the pointer, which would show and hide it without end) is not one.
        /// </summary>
        private void controlpanel1_MouseLeave(object sender, EventArgs e)
        {
            if (controlpanel1.ClientRectangle.Contains(controlpanel1.PointToClient(Cursor.Position)))
            {
                return;
            }
            Opacity = 0.01;
            controlpanel1.Visible = false;
        }

        private void fullScreen_Click(object sender, EventArgs e)
        {
            // setFullScreen toggles, so the same button both enters and leaves full screen.
            control.Fillscreen();
        }
    }

    /// <summary>
    /// Holds the one static controller instance that every caller shares, along with the error
    /// codes and delegate types used by the controller's callbacks.
    /// </summary>
    public class FlashDisplayPanelLauncher
    {

        #region 嵌套型別
        /// <summary>
        /// 文件錯誤代碼
        /// </summary>
        public enum FlashErrorCode
        {
            errNone,
            errOpenFile,
            errBadCatalog,
            errDamaged,
            errEncrypted,
            errHighlightFile,
            errBadPrinter,
            errPrinting,
            errPermission,
            errBadPageNum,
            errFileIO,
            /// <summary>
            /// The codes above run 0 through 10 in declaration order; only this one is given an
            /// explicit value.
            /// </summary>
            errOutOfMemory = 10001,
        }
        #endregion

        /// <summary>
        /// 公開事件
        /// </summary>
        public delegate void PlayFinish();
        /// <summary>
        /// 公開類別
        /// </summary>
        public delegate void SimpleDelegate(object obj);
        /// <summary>
        /// 公開事件統合控制器
        /// </summary>
        public delegate void FullScreen_MouseClick(Object sender, EventArgs e);
        /// <summary>
        /// 公開事件將字串輸出
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public delegate string GetUIString(string ID);

        /// <summary>
        /// Created once, when the type is first initialized; its constructor builds every window
        /// and timer the player uses.
        /// </summary>
        static readonly IDisplayControl flashDisplayControl = new displayPanelControl();
        
        public static IDisplayControl FlashDisplayControl
        {
            get { return FlashDisplayPanelLauncher.flashDisplayControl; }
        }

    }
}
