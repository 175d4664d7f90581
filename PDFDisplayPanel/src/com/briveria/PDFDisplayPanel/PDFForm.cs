/*
 * Borderless, maximized black form for full-screen display that passes keys and clicks back to the
 * IPDFControl it was built with. Win keys bring the taskbar back while maximized, and Escape or
 * Alt+F4 call Fillscreen instead of closing the form. ShowTaskbar finds the shell tray window
 * through user32 and shows or hides it. A left click in the outer fifth of either side calls
 * Autozoom for that side, and a right click switches the toolbar.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace com.briveria.PDFDisplayPanel
{
    /// <summary>
    /// 要全螢幕開啟時展現的Form
    /// </summary>
    public class PDFForm : Form
    {
        public const int SW_SHOW = 5;
        public const int SW_HIDE = 0;
        
        [DllImport("User32.dll")]
        private static extern int FindWindow(string lpClassName, string lpWindowName);
        [DllImport("user32.dll")]
        private static extern bool ShowWindow(int hWnd, int nCmdShow);

        private IPDFControl control = null;
        public PDFForm(IPDFControl _control)
        {
            control = _control;
            InitializeComponent();
        }

        public bool isWinKeyPressed = false;

        /// <summary>
        /// Returning true marks the key as handled, so the default Alt+F4 close never runs;
        /// isWinKeyPressed records whether a Win key was the last of these keys seen.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.LWin:
                case Keys.RWin:
                    if(this.WindowState == FormWindowState.Maximized)
                      ShowTaskbar(true);
                    isWinKeyPressed = true;
                    return true;
                case Keys.Escape:
                case Keys.F4 | Keys.Alt:
                    isWinKeyPressed = false;
                    control.Fillscreen();
                    return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// open the taskbar
        /// </summary>
        /// <param name="visible">true for visible;false for invisible</param>
        public void ShowTaskbar(bool visible)
        {
            // FindWindow returns 0 when no tray window exists, and then nothing is changed.
            int hWnd = FindWindow("Shell_TrayWnd", null);
            if (hWnd != 0)
            {
                if (visible)
                    ShowWindow(hWnd, SW_SHOW);
                else
                    ShowWindow(hWnd, SW_HIDE);
            }
        }

        private void PDFForm_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                control.SwithToolbar();
            }
            else if (e.Button == MouseButtons.Left)
            {
                bool bIsAutoZoomLeft = false;
                // Only the outer fifths react: on a 1000 pixel wide form, x below 200 zooms left
                // and x above 800 zooms right, while clicks in between do nothing.
                if (this.Width / 5 > e.X)
                {
                    bIsAutoZoomLeft = true;
                    Point oPoint = new Point();
                    oPoint.X = 0;
                    oPoint.Y = 0;
                    control.Autozoom(oPoint, true, bIsAutoZoomLeft);
                }
                else if (e.X > this.Width - this.Width / 5)
                {
                    bIsAutoZoomLeft = false;
                    Point oPoint = new Point();
                    oPoint.X = 0;
                    oPoint.Y = 0;
                    control.Autozoom(oPoint, true, bIsAutoZoomLeft);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form

        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 設計工具支援所需的方法 - 請勿使用程式碼編輯器
        /// 修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PDFForm));
          this.SuspendLayout();
          // 
          // PDFForm
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.BackColor = System.Drawing.Color.Black;
          this.ClientSize = new System.Drawing.Size(284, 242);
          this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
          this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
          this.Name = "PDFForm";
          this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
          this.Text = "GaldaRia";
          this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
          this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.PDFForm_MouseClick);
          this.ResumeLayout(false);

        }
        #endregion
    }
}
