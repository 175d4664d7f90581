namespace com.briveria.PDFDisplayPanel
{
    partial class PDFDisplayPanel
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

        #region 元件設計工具產生的程式碼

        /// <summary> 
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.thumbPanel = new PDFDisplayPanel.MyPanel();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.contentsView = new System.Windows.Forms.TreeView();
            this.PDFpanel = new System.Windows.Forms.Panel();
            this.autozoom = new System.Windows.Forms.Panel();
            this.Drawpanel = new PDFDisplayPanel.Highlightpanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.DisplayGap = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.PDFpanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DisplayGap)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tabControl1);
            this.splitContainer1.Panel1MinSize = 0;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.AutoScroll = true;
            this.splitContainer1.Panel2.BackColor = System.Drawing.Color.Gray;
            this.splitContainer1.Panel2.Controls.Add(this.PDFpanel);
            this.splitContainer1.Panel2.SizeChanged += new System.EventHandler(this.splitContainer1_Panel2_SizeChanged);
            this.splitContainer1.Size = new System.Drawing.Size(432, 195);
            this.splitContainer1.SplitterDistance = 0;
            this.splitContainer1.TabIndex = 0;
            this.splitContainer1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer1_SplitterMoved);
            this.splitContainer1.MouseEnter += new System.EventHandler(this.splitContainer1_MouseEnter);
            this.splitContainer1.MouseLeave += new System.EventHandler(this.splitContainer1_MouseLeave);
            this.splitContainer1.Resize += new System.EventHandler(this.splitContainer1_Resize);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(0, 195);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.thumbPanel);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(0, 169);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "縮圖";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // thumbPanel
            // 
            this.thumbPanel.AutoScroll = true;
            this.thumbPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.thumbPanel.Location = new System.Drawing.Point(3, 3);
            this.thumbPanel.Name = "thumbPanel";
            this.thumbPanel.Size = new System.Drawing.Size(0, 163);
            this.thumbPanel.TabIndex = 0;
            this.thumbPanel.Scroll += new System.Windows.Forms.ScrollEventHandler(this.thumbPanel_Scroll);
            this.thumbPanel.MouseEnter += new System.EventHandler(this.thumbPanel_MouseEnter);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.contentsView);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(0, 169);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "目錄";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // contentsView
            // 
            this.contentsView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contentsView.Location = new System.Drawing.Point(3, 3);
            this.contentsView.Name = "contentsView";
            this.contentsView.Size = new System.Drawing.Size(0, 163);
            this.contentsView.TabIndex = 0;
            // 
            // PDFpanel
            // 
            this.PDFpanel.AutoScroll = true;
            this.PDFpanel.BackColor = System.Drawing.Color.Gray;
            this.PDFpanel.Controls.Add(this.autozoom);
            this.PDFpanel.Controls.Add(this.Drawpanel);
            this.PDFpanel.Controls.Add(this.pictureBox1);
            this.PDFpanel.Controls.Add(this.DisplayGap);
            this.PDFpanel.Controls.Add(this.pictureBox2);
            this.PDFpanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PDFpanel.Location = new System.Drawing.Point(0, 0);
            this.PDFpanel.Name = "PDFpanel";
            this.PDFpanel.Size = new System.Drawing.Size(428, 195);
            this.PDFpanel.TabIndex = 3;
            this.PDFpanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.PDFpanel_MouseClick);
            this.PDFpanel.MouseEnter += new System.EventHandler(this.PDFpanel_MouseEnter);
            // 
            // autozoom
            // 
            this.autozoom.BackColor = System.Drawing.Color.Transparent;
            this.autozoom.Location = new System.Drawing.Point(38, 34);
            this.autozoom.Name = "autozoom";
            this.autozoom.Size = new System.Drawing.Size(25, 24);
            this.autozoom.TabIndex = 4;
            this.autozoom.Visible = false;
            // 
            // Drawpanel
            // 
            this.Drawpanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.Drawpanel.Location = new System.Drawing.Point(96, 59);
            this.Drawpanel.Name = "Drawpanel";
            this.Drawpanel.Size = new System.Drawing.Size(200, 100);
            this.Drawpanel.TabIndex = 3;
            this.Drawpanel.Visible = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Gray;
            this.pictureBox1.Location = new System.Drawing.Point(3, 3);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(200, 200);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Tag = "1";
            this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
            this.pictureBox1.MouseEnter += new System.EventHandler(this.PDFpanel_MouseEnter);
            this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
            // 
            // DisplayGap
            // 
            this.DisplayGap.BackColor = System.Drawing.Color.Transparent;
            this.DisplayGap.Location = new System.Drawing.Point(3, 3);
            this.DisplayGap.Margin = new System.Windows.Forms.Padding(0);
            this.DisplayGap.Name = "DisplayGap";
            this.DisplayGap.Size = new System.Drawing.Size(3, 709);
            this.DisplayGap.TabIndex = 1;
            this.DisplayGap.TabStop = false;
            this.DisplayGap.Visible = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Location = new System.Drawing.Point(3, 3);
            this.pictureBox2.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(200, 200);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 2;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Tag = "2";
            this.pictureBox2.Visible = false;
            this.pictureBox2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox2_MouseDown);
            this.pictureBox2.MouseEnter += new System.EventHandler(this.PDFpanel_MouseEnter);
            this.pictureBox2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox2_MouseMove);
            // 
            // PDFDisplayPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "PDFDisplayPanel";
            this.Size = new System.Drawing.Size(432, 195);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.PDFpanel.ResumeLayout(false);
            this.PDFpanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DisplayGap)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private PDFDisplayPanel.MyPanel thumbPanel;
        private System.Windows.Forms.TreeView contentsView;
        public System.Windows.Forms.PictureBox pictureBox1;
        public System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.PictureBox DisplayGap;
        public System.Windows.Forms.PictureBox pictureBox2;
        public System.Windows.Forms.Panel PDFpanel;
        public PDFDisplayPanel.Highlightpanel Drawpanel;
        public System.Windows.Forms.TabPage tabPage1;
        public System.Windows.Forms.TabPage tabPage2;
        public System.Windows.Forms.Panel autozoom;
    }
}
