/*
 * A single debug window shared through a static field. Print creates it on first use or after it
 * was closed, shows it, filters by the four type constants and appends timestamped string messages
 * to the text box. The Freeze toggle diverts accepted messages into a static buffer, and releasing
 * it replays them into the text box. Closing the form clears the static reference, so the next
 * Print builds a new window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Policy;

namespace com.briveria.Utility
{
    /// <summary>
    /// 呼叫印出紀錄時 Log.Print(Log.DEBUG_TYPE_*,"this is bla bla bla...");
    /// </summary>
    class Log : Form
    {
        /// <summary>
        /// The one window all Print calls write to; null until the first Print and again once the
        /// form closes.
        /// </summary>
        private static Log log = null;

        /// <summary>
        /// Static, so held messages outlive the window; emptied when freezing starts and replayed
        /// when it ends.
        /// </summary>
        private static List<string> bufferLog = new System.Collections.Generic.List<String>();
        private static Boolean isFreezed = false;

        /// <summary>
        /// Print lowercases the incoming type before comparing, so these values only match while
        /// they stay lowercase; "MainForm" matches, but an uppercase constant would match nothing.
        /// </summary>
        public static String DEBUG_TYPE_EPUB_CONTROL = "epubcontrol";
        public static String DEBUG_TYPE_MAINFORM = "mainform";
        public static String DEBUG_TYPE_MOVIE_CONTROL = "moviecontrol";
        public static String DEBUG_TYPE_PDF_CONTROL = "pdfcontrol";

        public Log()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every call shows the window. The type is matched case-insensitively against the four
        /// constants, and an unknown type returns before anything is stored. A null or empty type
        /// gets through but is never written, frozen or not.
        /// </summary>
        public static void Print(String debug_type, Object obj)
        {
            if (log == null)
            {
                log = new Log();
            }
            log.Visible = true;
            Boolean isAllow = false;
            if (String.IsNullOrEmpty(debug_type) == false)
            {
                if (debug_type.ToLower().CompareTo(Log.DEBUG_TYPE_EPUB_CONTROL) == 0)
                {
                    isAllow = true;
                }
                else if (debug_type.ToLower().CompareTo(Log.DEBUG_TYPE_MAINFORM) == 0)
                {
                    isAllow = true;
                }
                else if (debug_type.ToLower().CompareTo(Log.DEBUG_TYPE_MOVIE_CONTROL) == 0)
                {
                    isAllow = true;
                }
                else if (debug_type.ToLower().CompareTo(Log.DEBUG_TYPE_PDF_CONTROL) == 0)
                {
                    isAllow = true;
                }
                else
                {
                    return;
                }
            }
            // While frozen, only the entries that would be written now are kept.
            if (isFreezed == true && isAllow && obj is String)
            {
                bufferLog.Add(obj as String);
                return;//若已凍結，則將資訊存入緩衝區，直到取消凍結為止.
            }
            if (obj is String)
            {
                if (isAllow)
                {
                    // Each line reads time, four spaces, message; HH is the 24-hour clock and tt
                    // adds the culture's AM/PM designator.
                    log.textBox1.Text += DateTime.Now.ToString("HH:mm:ss tt") + "    " + obj + Environment.NewLine;
                    // Putting the caret at the end and scrolling to it keeps the newest line in
                    // view.
                    log.textBox1.SelectionStart = log.textBox1.Text.Length;
                    log.textBox1.ScrollToCaret();
                }
            }
        }
        private void FreezeBTN_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as CheckBox).Checked)
            {
                (sender as CheckBox).Text = "Freeze";
                // The buffer is not emptied after a replay, so clearing it here keeps an earlier
                // batch from being written twice.
                bufferLog.Clear();
                isFreezed = true;
            }
            else
            {
                (sender as CheckBox).Text = "Scroll";
                isFreezed = false;
                foreach (String item in bufferLog)
                {
                    // Replayed lines carry the time of unfreezing, not of the Print call: a
                    // message held at 10:00:01 and released at 10:00:30 shows 10:00:30.
                    textBox1.Text += DateTime.Now.ToString("HH:mm:ss tt") + "    " + item + Environment.NewLine;
                }
                textBox1.SelectionStart = textBox1.Text.Length;
                textBox1.ScrollToCaret();
            }
        }

        private void CleanBTN_Click(object sender, EventArgs e)
        {
            // Only the display is cleared; the frozen buffer is left as it is.
            textBox1.Text = "";
        }

        private void Log_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Dropping the reference makes the next Print build a new window instead of using this
            // closed one.
            log = null;
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.FreezeBTN = new System.Windows.Forms.CheckBox();
            this.CleanBTN = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // FreezeBTN
            // 
            this.FreezeBTN.Appearance = System.Windows.Forms.Appearance.Button;
            this.FreezeBTN.AutoSize = true;
            this.FreezeBTN.Location = new System.Drawing.Point(12, 12);
            this.FreezeBTN.Name = "FreezeBTN";
            this.FreezeBTN.Size = new System.Drawing.Size(42, 22);
            this.FreezeBTN.TabIndex = 1;
            this.FreezeBTN.Text = "Scroll";
            this.FreezeBTN.UseVisualStyleBackColor = true;
            this.FreezeBTN.CheckedChanged += new System.EventHandler(this.FreezeBTN_CheckedChanged);
            // 
            // CleanBTN
            // 
            this.CleanBTN.Location = new System.Drawing.Point(64, 13);
            this.CleanBTN.Name = "CleanBTN";
            this.CleanBTN.Size = new System.Drawing.Size(45, 22);
            this.CleanBTN.TabIndex = 2;
            this.CleanBTN.Text = "Clean";
            this.CleanBTN.UseVisualStyleBackColor = true;
            this.CleanBTN.Click += new System.EventHandler(this.CleanBTN_Click);
            // 
            // textBox1
            // 
            this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox1.Location = new System.Drawing.Point(13, 41);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox1.Size = new System.Drawing.Size(259, 209);
            this.textBox1.TabIndex = 3;
            // 
            // Log
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.CleanBTN);
            this.Controls.Add(this.FreezeBTN);
            this.Name = "Log";
            this.Text = "Log";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Log_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private IContainer components;
        private CheckBox FreezeBTN;
        private Button CleanBTN;
        private TextBox textBox1;
        #endregion
    }
}
