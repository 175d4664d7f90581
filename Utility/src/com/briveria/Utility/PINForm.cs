/*
 * Runs a PIN prompt whose check is done by whoever subscribes to CheckPin, which is passed path
 * and the typed text. The confirm picture is enabled only while the masked box, limited to 16
 * characters, holds text, and its MouseUp handler checks that again before calling out. Each show
 * resets the box, the hint and focus, while PINCheck keeps whatever the last confirm or cancel
 * set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace com.briveria.Utility
{
    /// <summary>
    /// Asks for the PIN of path. Confirm hands the typed PIN to CheckPin: a right PIN sets
    /// PINCheck and closes the form, a wrong one clears the box and shows the hint. Cancel closes
    /// it with PINCheck false. The form can be shown again; it starts empty each time.
    /// </summary>
    public class PINForm : Form
    {
        #region component-related class members

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox Pinpic;
        private System.Windows.Forms.Label lbpin;
        private System.Windows.Forms.Label hintlb;
        internal System.Windows.Forms.TextBox pintb;
        internal System.Windows.Forms.PictureBox CancelBtn;
        internal System.Windows.Forms.PictureBox Confirmbtn;

        #endregion

        /// <summary>
        /// With no subscriber the check counts as failed; if several handlers are attached, only
        /// the last one's return value decides.
        /// </summary>
        public event PinCodeLuncher.CheckPinfromSA CheckPin;
        public string path;
        public bool PINCheck;

        #region ctor

        public PINForm(Icon icon)
        {
            InitializeComponent();
            this.Icon = icon;
            // Starts disabled because the box starts empty, and TextChanged fires only when the
            // text actually changes.
            BtnEnable = false;
        }

        #endregion

        #region publish field

        /// <summary>
        /// Whether the confirm button can be pressed; typing turns it on, an empty box off.
        /// </summary>
        public bool BtnEnable
        {
            get { return Confirmbtn.Enabled; }
            set { Confirmbtn.Enabled = value; }
        }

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
            this.Pinpic = new System.Windows.Forms.PictureBox();
            this.lbpin = new System.Windows.Forms.Label();
            this.hintlb = new System.Windows.Forms.Label();
            this.pintb = new System.Windows.Forms.TextBox();
            this.CancelBtn = new System.Windows.Forms.PictureBox();
            this.Confirmbtn = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.Pinpic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CancelBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Confirmbtn)).BeginInit();
            this.SuspendLayout();
            // 
            // Pinpic
            // 
            this.Pinpic.Image = global::com.briveria.Utility.Properties.Resources.Pin;
            this.Pinpic.Location = new System.Drawing.Point(20, 50);
            this.Pinpic.Name = "Pinpic";
            this.Pinpic.Size = new System.Drawing.Size(48, 48);
            this.Pinpic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.Pinpic.TabIndex = 0;
            this.Pinpic.TabStop = false;
            // 
            // lbpin
            // 
            this.lbpin.AutoSize = true;
            this.lbpin.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lbpin.ForeColor = System.Drawing.Color.White;
            this.lbpin.Location = new System.Drawing.Point(80, 50);
            this.lbpin.Name = "lbpin";
            this.lbpin.Size = new System.Drawing.Size(80, 15);
            this.lbpin.TabIndex = 1;
            this.lbpin.Text = "請輸入PIN碼";
            // 
            // pintb
            // 
            this.pintb.Location = new System.Drawing.Point(80, 75);
            this.pintb.MaxLength = 16;
            this.pintb.Name = "pintb";
            this.pintb.PasswordChar = '*';
            this.pintb.Size = new System.Drawing.Size(180, 22);
            this.pintb.TabIndex = 2;
            this.pintb.TextChanged += new System.EventHandler(this.pintb_TextChanged);
            // 
            // hintlb
            // 
            this.hintlb.AutoSize = true;
            this.hintlb.ForeColor = System.Drawing.Color.Yellow;
            this.hintlb.Location = new System.Drawing.Point(80, 105);
            this.hintlb.Name = "hintlb";
            this.hintlb.Size = new System.Drawing.Size(60, 12);
            this.hintlb.TabIndex = 3;
            this.hintlb.Text = "PIN碼錯誤";
            this.hintlb.Visible = false;
            // 
            // CancelBtn
            // 
            this.CancelBtn.Image = global::com.briveria.Utility.Properties.Resources.CancelNormal;
            this.CancelBtn.Location = new System.Drawing.Point(274, 5);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(27, 27);
            this.CancelBtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.CancelBtn.TabIndex = 4;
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
            this.Confirmbtn.TabIndex = 5;
            this.Confirmbtn.TabStop = false;
            this.Confirmbtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Confirmbtn_MouseDown);
            this.Confirmbtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Confirmbtn_MouseUp);
            // 
            // PINForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(78)))), ((int)(((byte)(112)))), ((int)(((byte)(144)))));
            this.ClientSize = new System.Drawing.Size(305, 222);
            this.Controls.Add(this.Confirmbtn);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.hintlb);
            this.Controls.Add(this.pintb);
            this.Controls.Add(this.lbpin);
            this.Controls.Add(this.Pinpic);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PINForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "PIN";
            this.VisibleChanged += new System.EventHandler(this.PINForm_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.Pinpic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CancelBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Confirmbtn)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region event callback

        private void PINForm_VisibleChanged(object sender, EventArgs e)
        {
            // VisibleChanged also fires when the form is hidden; only the show case resets the
            // state.
            if (Visible)
            {
                pintb.Text = "";
                hintlb.Visible = false;
                pintb.Focus();
            }
        }

        private void pintb_TextChanged(object sender, EventArgs e)
        {
            BtnEnable = pintb.Text.Length > 0;
        }

        private void Confirmbtn_MouseDown(object sender, MouseEventArgs e)
        {
            Confirmbtn.Image = Properties.Resources.confirmPress;
        }

        private void Confirmbtn_MouseUp(object sender, MouseEventArgs e)
        {
            Confirmbtn.Image = Properties.Resources.ConfirmNormal;
            // Keeps an empty PIN from ever reaching CheckPin.
            if (!BtnEnable)
                return;
            PINCheck = CheckPin != null && CheckPin(path, pintb.Text);
            if (PINCheck)
            {
                Close();
            }
            else
            {
                // Clearing the box fires TextChanged, which disables confirm until the next
                // keystroke.
                pintb.Text = "";
                hintlb.Visible = true;
                pintb.Focus();
            }
        }

        private void CancelBtn_MouseDown(object sender, MouseEventArgs e)
        {
            CancelBtn.Image = Properties.Resources.CancelPress;
        }

        private void CancelBtn_MouseUp(object sender, MouseEventArgs e)
        {
            CancelBtn.Image = Properties.Resources.CancelNormal;
            PINCheck = false;
            Close();
        }

        #endregion
    }
}
