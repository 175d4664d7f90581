using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace com.briveria.FlashDisplayPanel
{
    partial class displayPanel
    {
        private System.ComponentModel.IContainer components = null;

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
            this.resizePbVideoPanel = new System.Windows.Forms.Panel();
            this.pbVideo = new System.Windows.Forms.PictureBox();
            this.resizePbVideoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbVideo)).BeginInit();
            this.SuspendLayout();
            // 
            // resizePbVideoPanel
            // 
            this.resizePbVideoPanel.BackColor = System.Drawing.Color.Black;
            this.resizePbVideoPanel.Controls.Add(this.pbVideo);
            this.resizePbVideoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.resizePbVideoPanel.Location = new System.Drawing.Point(0, 0);
            this.resizePbVideoPanel.Margin = new System.Windows.Forms.Padding(0);
            this.resizePbVideoPanel.Name = "resizePbVideoPanel";
            this.resizePbVideoPanel.Size = new System.Drawing.Size(559, 336);
            this.resizePbVideoPanel.TabIndex = 0;
            this.resizePbVideoPanel.Visible = false;
            // 
            // pbVideo
            // 
            this.pbVideo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pbVideo.BackColor = System.Drawing.Color.Black;
            this.pbVideo.Location = new System.Drawing.Point(0, 0);
            this.pbVideo.Margin = new System.Windows.Forms.Padding(0);
            this.pbVideo.Name = "pbVideo";
            this.pbVideo.Size = new System.Drawing.Size(559, 336);
            this.pbVideo.TabIndex = 0;
            this.pbVideo.TabStop = false;
            this.pbVideo.Visible = false;
            // 
            // displayPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.resizePbVideoPanel);
            this.Name = "displayPanel";
            this.Size = new System.Drawing.Size(559, 336);
            this.LocationChanged += new System.EventHandler(this.displayPanel_LocationChanged);
            this.Resize += new System.EventHandler(this.displayPanel_Resize);
            this.resizePbVideoPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbVideo)).EndInit();
            this.ResumeLayout(false);

        }

        public Panel resizePbVideoPanel;
        public PictureBox pbVideo;
    }
}
