/*
 * Hosts the video surface, a black docked panel holding a picture box, and forwards every size
 * change of the control to the owning controller's Resize. The controller is stored first, and the
 * panel's isdlControl can only be set from it once InitializeComponent has created the panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace com.briveria.MovieDisplayPanel
{
    class displayPanel : UserControl
    {
        displayPanelControl control;
        private System.ComponentModel.IContainer components = null;
        public myPanel resizePbVideoPanel;
        public PictureBox pbVideo;

        public displayPanel(displayPanelControl _control)
        {
            control = _control;
            InitializeComponent();
            resizePbVideoPanel.isdlControl = control;
        }

        /// <summary>
        /// The controller returns early from Resize until its bar, video form and panel all exist.
        /// </summary>
        private void displayPanel_Resize(object sender, EventArgs e)
        {
            control.Resize(this.Width, this.Height);
        }

        private void displayPanel_LocationChanged(object sender, EventArgs e)
        {
            Point panelLocate = this.Location;
        }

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
            this.resizePbVideoPanel = new myPanel();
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
            this.resizePbVideoPanel.Size = new System.Drawing.Size(559, 364);
            this.resizePbVideoPanel.TabIndex = 0;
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
            this.pbVideo.Size = new System.Drawing.Size(559, 364);
            this.pbVideo.TabIndex = 0;
            this.pbVideo.TabStop = false;
            // 
            // displayPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.resizePbVideoPanel);
            this.Name = "displayPanel";
            this.Size = new System.Drawing.Size(559, 364);
            this.LocationChanged += new System.EventHandler(this.displayPanel_LocationChanged);
            this.Resize += new System.EventHandler(this.displayPanel_Resize);
            this.resizePbVideoPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbVideo)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
