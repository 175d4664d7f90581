/*
 * Shows a message beside one of three pictures chosen by a MessageIcon, on a fixed-layout
 * borderless form whose position the caller sets, since StartPosition is Manual. Confirm and
 * cancel are pictures that swap to a pressed image on MouseDown and back on MouseUp. The caller
 * reads result once the form has closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace com.briveria.Utility
{
    /// <summary>
    /// A borderless message box. The confirm button sets result to true and closes it; the cancel
    /// button closes it and leaves result as it was.
    /// </summary>
    public class MessageForm : Form
    {
        public enum MessageIcon
        {
            /// <summary>
            /// Eror and error are separate members that pick different error pictures; they are not
            /// aliases.
            /// </summary>
            Eror,
            error,
            Warning,
            Delete,
            YESNO,
            CONFIRM
        };

        #region component-related class members

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox iconpic;
        private System.Windows.Forms.Label lbmessage;
        internal System.Windows.Forms.PictureBox CancelBtn;
        internal System.Windows.Forms.PictureBox Confirmbtn;

        #endregion

        /// <summary>
        /// Starts false and is never reset here, so a reused form that was once confirmed still
        /// reads true after a later cancel.
        /// </summary>
        public bool result;

        #region ctor

        /// <summary>
        /// Eror and error show the error picture; the others ask a question and show the reminder.
        /// </summary>
        public MessageForm(string message, MessageIcon icon, Icon formIcon)
        {
            InitializeComponent();
            this.Icon = formIcon;
            this.lbmessage.Text = message;
            switch (icon)
            {
                case MessageIcon.Eror: iconpic.Image = Properties.Resources.Error; break;
                case MessageIcon.error: iconpic.Image = Properties.Resources.Erroricon; break;
                default: iconpic.Image = Properties.Resources.Remind; break;
            }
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
            this.iconpic = new System.Windows.Forms.PictureBox();
            this.lbmessage = new System.Windows.Forms.Label();
            this.CancelBtn = new System.Windows.Forms.PictureBox();
            this.Confirmbtn = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.iconpic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CancelBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Confirmbtn)).BeginInit();
            this.SuspendLayout();
            // 
            // iconpic
            // 
            this.iconpic.Location = new System.Drawing.Point(20, 50);
            this.iconpic.Name = "iconpic";
            this.iconpic.Size = new System.Drawing.Size(48, 48);
            this.iconpic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.iconpic.TabIndex = 0;
            this.iconpic.TabStop = false;
            // 
            // lbmessage
            // 
            this.lbmessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lbmessage.ForeColor = System.Drawing.Color.White;
            this.lbmessage.Location = new System.Drawing.Point(80, 45);
            this.lbmessage.Name = "lbmessage";
            this.lbmessage.Size = new System.Drawing.Size(205, 110);
            this.lbmessage.TabIndex = 1;
            this.lbmessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CancelBtn
            // 
            this.CancelBtn.Image = global::com.briveria.Utility.Properties.Resources.CancelNormal;
            this.CancelBtn.Location = new System.Drawing.Point(274, 5);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(27, 27);
            this.CancelBtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.CancelBtn.TabIndex = 2;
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
            this.Confirmbtn.TabIndex = 3;
            this.Confirmbtn.TabStop = false;
            this.Confirmbtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Confirmbtn_MouseDown);
            this.Confirmbtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Confirmbtn_MouseUp);
            // 
            // MessageForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(78)))), ((int)(((byte)(112)))), ((int)(((byte)(144)))));
            this.ClientSize = new System.Drawing.Size(305, 222);
            this.Controls.Add(this.Confirmbtn);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.lbmessage);
            this.Controls.Add(this.iconpic);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MessageForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "";
            ((System.ComponentModel.ISupportInitialize)(this.iconpic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CancelBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Confirmbtn)).EndInit();
            this.ResumeLayout(false);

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
            result = true;
            // result is set before Close, so it is already true when closing handlers and the code
            // after ShowDialog read it.
            Close();
        }

        private void CancelBtn_MouseDown(object sender, MouseEventArgs e)
        {
            CancelBtn.Image = Properties.Resources.CancelPress;
        }

        private void CancelBtn_MouseUp(object sender, MouseEventArgs e)
        {
            CancelBtn.Image = Properties.Resources.CancelNormal;
            Close();
        }

        #endregion
    }
}
