namespace com.briveria.FlashDisplayPanel
{
    partial class FlashControl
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
            this.pbFSPre = new System.Windows.Forms.PictureBox();
            this.pbFSPlay = new System.Windows.Forms.PictureBox();
            this.pbFSStop = new System.Windows.Forms.PictureBox();
            this.pbFSNext = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbFSPre)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFSPlay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFSStop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFSNext)).BeginInit();
            this.SuspendLayout();
            // 
            // pbFSPre
            // 
            this.pbFSPre.BackColor = System.Drawing.Color.Transparent;
            this.pbFSPre.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbFSPre.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbFSPre.Image = global::com.briveria.FlashDisplayPanel.Properties.Resources.FSCP_Btn_Pre_Normal;
            this.pbFSPre.Location = new System.Drawing.Point(2, 2);
            this.pbFSPre.Name = "pbFSPre";
            this.pbFSPre.Size = new System.Drawing.Size(144, 144);
            this.pbFSPre.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbFSPre.TabIndex = 0;
            this.pbFSPre.TabStop = false;
            this.pbFSPre.Click += new System.EventHandler(this.pbFSPre_Click);
            // 
            // pbFSPlay
            // 
            this.pbFSPlay.BackColor = System.Drawing.Color.Transparent;
            this.pbFSPlay.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbFSPlay.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbFSPlay.Image = global::com.briveria.FlashDisplayPanel.Properties.Resources.FSCP_Btn_Play_Normal;
            this.pbFSPlay.Location = new System.Drawing.Point(186, 2);
            this.pbFSPlay.Name = "pbFSPlay";
            this.pbFSPlay.Size = new System.Drawing.Size(144, 144);
            this.pbFSPlay.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbFSPlay.TabIndex = 1;
            this.pbFSPlay.TabStop = false;
            this.pbFSPlay.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pbFSPlay_MouseClick);
            // 
            // pbFSStop
            // 
            this.pbFSStop.BackColor = System.Drawing.Color.Transparent;
            this.pbFSStop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbFSStop.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbFSStop.Image = global::com.briveria.FlashDisplayPanel.Properties.Resources.FSCP_Btn_STOP_Normal;
            this.pbFSStop.Location = new System.Drawing.Point(370, 2);
            this.pbFSStop.Name = "pbFSStop";
            this.pbFSStop.Size = new System.Drawing.Size(144, 144);
            this.pbFSStop.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbFSStop.TabIndex = 2;
            this.pbFSStop.TabStop = false;
            this.pbFSStop.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pbFSStop_MouseClick);
            // 
            // pbFSNext
            // 
            this.pbFSNext.BackColor = System.Drawing.Color.Transparent;
            this.pbFSNext.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbFSNext.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbFSNext.Image = global::com.briveria.FlashDisplayPanel.Properties.Resources.FSCP_Btn_Next_Normal;
            this.pbFSNext.Location = new System.Drawing.Point(554, 2);
            this.pbFSNext.Name = "pbFSNext";
            this.pbFSNext.Size = new System.Drawing.Size(144, 144);
            this.pbFSNext.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbFSNext.TabIndex = 3;
            this.pbFSNext.TabStop = false;
            this.pbFSNext.Click += new System.EventHandler(this.pbFSNext_Click);
            // 
            // FlashControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gray;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(700, 148);
            this.Controls.Add(this.pbFSNext);
            this.Controls.Add(this.pbFSStop);
            this.Controls.Add(this.pbFSPlay);
            this.Controls.Add(this.pbFSPre);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FlashControl";
            this.Opacity = 0.5;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "FlashControl";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FlashControl_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.pbFSPre)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFSPlay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFSStop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFSNext)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.PictureBox pbFSPre;
        private System.Windows.Forms.PictureBox pbFSStop;
        private System.Windows.Forms.PictureBox pbFSNext;
        public System.Windows.Forms.PictureBox pbFSPlay;
    }
}
