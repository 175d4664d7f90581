namespace com.briveria.MusicDisplayPanel
{
    partial class VolumeControl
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
            this.volprogressbar = new com.briveria.MACTrackBarLib.MACTrackBar();
            this.Vol2 = new System.Windows.Forms.PictureBox();
            this.Vol1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.Vol2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Vol1)).BeginInit();
            this.SuspendLayout();
            // 
            // volprogressbar
            // 
            this.volprogressbar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.volprogressbar.BackColor = System.Drawing.Color.Transparent;
            this.volprogressbar.BorderColor = System.Drawing.SystemColors.ButtonHighlight;
            this.volprogressbar.DuringColor = System.Drawing.Color.Orange;
            this.volprogressbar.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.volprogressbar.ForeColor = System.Drawing.Color.White;
            this.volprogressbar.IndentHeight = 6;
            this.volprogressbar.Location = new System.Drawing.Point(0, 10);
            this.volprogressbar.Margin = new System.Windows.Forms.Padding(0);
            this.volprogressbar.Maximum = 100;
            this.volprogressbar.Minimum = 0;
            this.volprogressbar.Name = "volprogressbar";
            this.volprogressbar.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.volprogressbar.Size = new System.Drawing.Size(25, 90);
            this.volprogressbar.TabIndex = 62;
            this.volprogressbar.TextTickStyle = System.Windows.Forms.TickStyle.None;
            this.volprogressbar.TickColor = System.Drawing.Color.Gray;
            this.volprogressbar.TickHeight = 4;
            this.volprogressbar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.volprogressbar.TrackerColor = System.Drawing.Color.Yellow;
            this.volprogressbar.TrackerSize = new System.Drawing.Size(13, 13);
            this.volprogressbar.TrackLineColor = System.Drawing.Color.White;
            this.volprogressbar.TrackLineHeight = 3;
            this.volprogressbar.Value = 60;
            this.volprogressbar.ValueChanged += new com.briveria.MACTrackBarLib.ValueChangedHandler(this.volprogressbar_ValueChanged);
            this.volprogressbar.MouseLeave += new System.EventHandler(this.volprogressbar_MouseLeave);
            this.volprogressbar.MouseHover += new System.EventHandler(this.volprogressbar_MouseHover);
            // 
            // Vol2
            // 
            this.Vol2.BackColor = System.Drawing.Color.Transparent;
            this.Vol2.Image = global::com.briveria.MusicDisplayPanel.Properties.Resources.Vol2;
            this.Vol2.Location = new System.Drawing.Point(8, 100);
            this.Vol2.Name = "Vol2";
            this.Vol2.Size = new System.Drawing.Size(9, 3);
            this.Vol2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Vol2.TabIndex = 63;
            this.Vol2.TabStop = false;
            // 
            // Vol1
            // 
            this.Vol1.BackColor = System.Drawing.Color.Transparent;
            this.Vol1.Image = global::com.briveria.MusicDisplayPanel.Properties.Resources.Vol1;
            this.Vol1.Location = new System.Drawing.Point(8, 3);
            this.Vol1.Name = "Vol1";
            this.Vol1.Size = new System.Drawing.Size(9, 10);
            this.Vol1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Vol1.TabIndex = 64;
            this.Vol1.TabStop = false;
            // 
            // VolumeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = global::com.briveria.MusicDisplayPanel.Properties.Resources.ControlBg;
            this.ClientSize = new System.Drawing.Size(25, 110);
            this.Controls.Add(this.Vol1);
            this.Controls.Add(this.Vol2);
            this.Controls.Add(this.volprogressbar);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximumSize = new System.Drawing.Size(25, 110);
            this.Name = "VolumeControl";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "VolumeControl";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.VolumeControl_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.Vol2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Vol1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal com.briveria.MACTrackBarLib.MACTrackBar volprogressbar;
        private System.Windows.Forms.PictureBox Vol2;
        private System.Windows.Forms.PictureBox Vol1;
    }
}
