#pragma warning disable 1591

namespace com.briveria.PDFDisplayPanel
{
    partial class SoundBookTag
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.MoreBt = new System.Windows.Forms.PictureBox();
            this.MoreIcon = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.MoreBt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MoreIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // MoreBt
            // 
            this.MoreBt.Image = global::com.briveria.PDFDisplayPanel.Properties.Resources.gsi_button_more_movie;
            this.MoreBt.Location = new System.Drawing.Point(98, 0);
            this.MoreBt.Name = "MoreBt";
            this.MoreBt.Size = new System.Drawing.Size(91, 62);
            this.MoreBt.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.MoreBt.TabIndex = 1;
            this.MoreBt.TabStop = false;
            // 
            // MoreIcon
            // 
            this.MoreIcon.Image = global::com.briveria.PDFDisplayPanel.Properties.Resources.gsi_button_more;
            this.MoreIcon.Location = new System.Drawing.Point(0, 0);
            this.MoreIcon.Name = "MoreIcon";
            this.MoreIcon.Size = new System.Drawing.Size(98, 62);
            this.MoreIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.MoreIcon.TabIndex = 0;
            this.MoreIcon.TabStop = false;
            // 
            // SoundBookTag
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(33)))), ((int)(((byte)(137)))));
            this.ClientSize = new System.Drawing.Size(194, 62);
            this.Controls.Add(this.MoreBt);
            this.Controls.Add(this.MoreIcon);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SoundBookTag";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "SoundBookTag";
            ((System.ComponentModel.ISupportInitialize)(this.MoreBt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MoreIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox MoreIcon;
        internal System.Windows.Forms.PictureBox MoreBt;

    }
}
