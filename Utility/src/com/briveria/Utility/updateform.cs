/*
 * A borderless dialog that asks whether to update, with picture boxes acting as confirm and cancel
 * buttons that swap to a pressed image on mouse down and back on mouse up. One constructor shows
 * only the warning; the other also shows a word-wrapped hint and makes OnPaint draw a hint icon
 * beside the hint's first double quote. Confirm sets Isupdate to true before closing, cancel
 * closes without it. WordWrap and BreakLine split text at whitespace into CRLF-ended lines of at
 * most a given number of characters.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

using com.briveria.Utility;

namespace com.briveria.Utility
{
    public class updateform : Form
    {
        #region component-related class members

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lbwarning;
        private System.Windows.Forms.TextBox temptb;
        private System.Windows.Forms.Label hintlb;
        internal System.Windows.Forms.PictureBox CancelBtn;
        internal System.Windows.Forms.PictureBox Confirmbtn;

        #endregion

        #region constructor

        public updateform()
        {
            InitializeComponent();
        }

        #endregion

        #region class members

        private Form mainform;
        private bool _isupdate;
        /// <summary>
        /// Position of the first double quote inside temptb, relative to that box; OnPaint adds the
        /// box's location to place the icon on the form.
        /// </summary>
        private System.Drawing.Point pt;
        /// <summary>
        /// Chosen before InitializeComponent in each constructor; only the hint constructor sets it
        /// true, and the parameterless one leaves it false.
        /// </summary>
        private bool paintHintIcon;

        #endregion

        #region component code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(updateform));
            this.lbwarning = new System.Windows.Forms.Label();
            this.temptb = new System.Windows.Forms.TextBox();
            this.hintlb = new System.Windows.Forms.Label();
            this.CancelBtn = new System.Windows.Forms.PictureBox();
            this.Confirmbtn = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.CancelBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Confirmbtn)).BeginInit();
            this.SuspendLayout();
            // 
            // lbwarning
            // 
            this.lbwarning.AutoSize = true;
            this.lbwarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lbwarning.ForeColor = System.Drawing.Color.White;
            this.lbwarning.Location = new System.Drawing.Point(54, 61);
            this.lbwarning.MaximumSize = new System.Drawing.Size(180, 0);
            this.lbwarning.Name = "lbwarning";
            this.lbwarning.Size = new System.Drawing.Size(154, 15);
            this.lbwarning.TabIndex = 2;
            this.lbwarning.Text = "找不到檔案!是否更新資料？";
            this.lbwarning.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // temptb
            // 
            this.temptb.ForeColor = System.Drawing.Color.White;
            this.temptb.Location = new System.Drawing.Point(54, 86);
            this.temptb.Multiline = true;
            this.temptb.Name = "temptb";
            this.temptb.Size = new System.Drawing.Size(180, 37);
            this.temptb.TabIndex = 3;
            // 
            // hintlb
            // 
            this.hintlb.AutoSize = true;
            this.hintlb.BackColor = System.Drawing.Color.Transparent;
            this.hintlb.ForeColor = System.Drawing.Color.White;
            this.hintlb.Location = new System.Drawing.Point(54, 89);
            this.hintlb.MaximumSize = new System.Drawing.Size(180, 0);
            this.hintlb.Name = "hintlb";
            this.hintlb.Size = new System.Drawing.Size(33, 12);
            this.hintlb.TabIndex = 4;
            this.hintlb.Text = "label1";
            // 
            // CancelBtn
            // 
            this.CancelBtn.Image = global::com.briveria.Utility.Properties.Resources.CancelNormal;
            this.CancelBtn.Location = new System.Drawing.Point(274, 5);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(27, 27);
            this.CancelBtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.CancelBtn.TabIndex = 5;
            this.CancelBtn.TabStop = false;
            this.CancelBtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CancelBtn_MouseDown);
            this.CancelBtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CancelBtn_MouseUp);
            // 
            // Confirmbtn
            // 
            this.Confirmbtn.Image = global::com.briveria.Utility.Properties.Resources.ConfirmNormal;
            this.Confirmbtn.Location = new System.Drawing.Point(247, 164);
            this.Confirmbtn.Name = "Confirmbtn";
            this.Confirmbtn.Size = new System.Drawing.Size(40, 40);
            this.Confirmbtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Confirmbtn.TabIndex = 6;
            this.Confirmbtn.TabStop = false;
            this.Confirmbtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Confirmbtn_MouseDown);
            this.Confirmbtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Confirmbtn_MouseUp);
            // 
            // updateform
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(78)))), ((int)(((byte)(112)))), ((int)(((byte)(144)))));
            this.ClientSize = new System.Drawing.Size(305, 222);
            this.Controls.Add(this.Confirmbtn);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.hintlb);
            this.Controls.Add(this.temptb);
            this.Controls.Add(this.lbwarning);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "updateform";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "GaldaRia";
            ((System.ComponentModel.ISupportInitialize)(this.CancelBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Confirmbtn)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion 

        #region ctor

        public updateform(Form _mainform, string warning, string title)
        {
            paintHintIcon = false;

            InitializeComponent();
           
            // _mainform is read at once, so it must not be null; its icon replaces the one loaded
            // from resources, and its text is overwritten by title just below.
            this.Icon = _mainform.Icon;
            this.Text = _mainform.Text;
            this.mainform = _mainform;

            this.Text = title;
            this.lbwarning.Text = warning;
            hintlb.Visible = false;
            temptb.Visible = false;
        }

        public updateform(Form _mainform, string warning,string Hint1, string title)
        {
            paintHintIcon = true;

            InitializeComponent();
            
            this.Icon = _mainform.Icon;
            this.Text = _mainform.Text;
            this.mainform = _mainform;
            
            this.Text = title;
            this.lbwarning.Text = warning;
            // The text box width, 180 pixels from the designer, is passed as WordWrap's width,
            // which counts characters, so a line breaks only past 180 characters.
            string ss = WordWrap(Hint1, temptb.Width);
            temptb.Text = ss;

            // The hidden text box is used only to find where the first double quote falls; quoteIndex is
            // -1 when there is none, and pt then stays empty.
            int quoteIndex = temptb.Text.IndexOf('"');
            if (quoteIndex >= 0)
                pt = temptb.GetPositionFromCharIndex(quoteIndex);
            
            // The label sits at (54, 89) and the hidden box at (54, 86), so the quote position
            // measured in the box falls near the same text in the label.
            this.hintlb.Text = ss;
            temptb.Visible = false;
        }
        #endregion

        #region publish field

        public bool Isupdate
        {
            get { return _isupdate; }
            set { _isupdate = value; }
        }

        #endregion

        #region Override Methods

        protected override void OnPaint(PaintEventArgs e)
        {
            if (paintHintIcon)
            {
                Image img = Properties.Resources.hinticon;
                // The icon is 14 by 17 pixels, shifted 9 right of the quote: a quote at (30, 0) in
                // the box draws at (93, 86) on the form.
                e.Graphics.DrawImage(img, new Rectangle(pt.X + temptb.Left + 9, pt.Y + temptb.Top, 14, 17));
                img.Dispose();
            }
            base.OnPaint(e);
        }

        #endregion

        #region method

        protected const string _newline = "\r\n";

        /// <summary>
        /// Splits only on CRLF, and every output line ends with CRLF, the last included; empty text
        /// returns empty. With width 4, "ab cd ef" becomes "ab", "cd" and "ef", each followed by
        /// CRLF.
        /// </summary>
        public static string WordWrap(string text, int width)
        {
            int pos, next;
            StringBuilder sb = new StringBuilder();

            // Lucidity check
            if (width < 1)
                return text;

            // Parse each line of text
            for (pos = 0; pos < text.Length; pos = next)
            {
                // Find end of line
                int eol = text.IndexOf(_newline, pos);

                if (eol == -1)
                    next = eol = text.Length;
                else
                    next = eol + _newline.Length;

                // Copy this line of text, breaking into smaller lines as needed

                if (eol > pos)
                {
                    do
                    {
                        int len = eol - pos;

                        if (len > width)
                        {
                            len = BreakLine(text, pos, width);
                        }

                        sb.Append(text, pos, len);
                        sb.Append(_newline);

                        // Trim whitespace following break
                        pos += len;

                        // Skipping the spaces at the break keeps the next line from starting with
                        // them; eol bounds the skip so the following line is untouched.
                        while (pos < eol && Char.IsWhiteSpace(text[pos]))
                            pos++;

                    } while (eol > pos);
                }
                else sb.Append(_newline); // Empty line
            }

            return sb.ToString();
        }

        /// <summary>
        /// WordWrap calls this only when more than max characters remain before the line end, so
        /// pos + max - 1 is in range. For "ab cd ef" at pos 0 with max 4, i stops at the space at
        /// 2, backs to 1, and 2 is returned. A window whose only whitespace is at its start gives
        /// 0, and WordWrap then writes an empty line before skipping the spaces.
        /// </summary>
        public static int BreakLine(string text, int pos, int max)
        {
            // Find last whitespace in line
            int i = max - 1;

            while (i >= 0 && !Char.IsWhiteSpace(text[pos + i]))
                i--;

            if (i < 0)
                return max; // No whitespace found; break at maximum length

            // Find start of whitespace
            while (i >= 0 && Char.IsWhiteSpace(text[pos + i]))
                i--;

            // Return length of text before whitespace
            return i + 1;
        }

        #endregion

        #region event callback

        private void Confirmbtn_MouseDown(object sender, MouseEventArgs e)
        {
            Confirmbtn.Image = Properties.Resources.confirmPress;
        }

        private void Confirmbtn_MouseUp(object sender, MouseEventArgs e)
        {
            Confirmbtn.Image = Properties.Resources.ConfirmNormal;
            // The flag is set before the form closes so the caller can read Isupdate after the form
            // is gone. Close ends the modal loop first, which enables the other forms again.
            _isupdate = true;
            Close();
            // Isupdate is a plain field, so the caller can still read it after Dispose.
            Dispose();
        }
        private void CancelBtn_MouseDown(object sender, MouseEventArgs e)
        {
            CancelBtn.Image = Properties.Resources.CancelPress;
        }

        private void CancelBtn_MouseUp(object sender, MouseEventArgs e)
        {
            CancelBtn.Image = Properties.Resources.CancelNormal;
            // Cancel closes without touching _isupdate, so Isupdate stays false unless set through
            // its setter.
            Close();
            Dispose();
        }
#endregion
    }
}
