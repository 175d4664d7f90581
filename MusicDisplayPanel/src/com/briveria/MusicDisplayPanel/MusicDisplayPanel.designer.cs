namespace com.briveria.MusicDisplayPanel
{
    partial class MusicDisplayPanel
    {
        /// <summary> 
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        internal controlpanel panel1;
        internal System.Windows.Forms.Panel panel2;
        internal System.Windows.Forms.PictureBox AlbumPic;
        internal System.Windows.Forms.Label Albumname;
        internal mydatagridview Mylist;
        internal controlpanel borderpanel;
        internal System.Windows.Forms.Label LB;
        internal controlpanel Listpanel;
        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置受控資源則為 true，否則為 false。</param>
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
        /// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1 = new com.briveria.MusicDisplayPanel.controlpanel();
            this.Listpanel = new com.briveria.MusicDisplayPanel.controlpanel();
            this.borderpanel = new com.briveria.MusicDisplayPanel.controlpanel();
            this.LB = new System.Windows.Forms.Label();
            this.AlbumPic = new System.Windows.Forms.PictureBox();
            this.Albumname = new System.Windows.Forms.Label();
            this.Mylist = new com.briveria.MusicDisplayPanel.mydatagridview();
            this.panel1.SuspendLayout();
            this.Listpanel.SuspendLayout();
            this.borderpanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AlbumPic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Mylist)).BeginInit();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Location = new System.Drawing.Point(223, 125);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(200, 100);
            this.panel2.TabIndex = 26;
            this.panel2.Visible = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.Controls.Add(this.Listpanel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(800, 600);
            this.panel1.TabIndex = 4;
            // 
            // Listpanel
            // 
            this.Listpanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Listpanel.BackColor = System.Drawing.Color.Transparent;
            this.Listpanel.Controls.Add(this.borderpanel);
            this.Listpanel.Controls.Add(this.AlbumPic);
            this.Listpanel.Controls.Add(this.Albumname);
            this.Listpanel.Controls.Add(this.Mylist);
            this.Listpanel.Location = new System.Drawing.Point(57, 153);
            this.Listpanel.Name = "Listpanel";
            this.Listpanel.Size = new System.Drawing.Size(695, 385);
            this.Listpanel.TabIndex = 29;
            // 
            // borderpanel
            // 
            this.borderpanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.borderpanel.AutoScroll = true;
            this.borderpanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.borderpanel.Controls.Add(this.LB);
            this.borderpanel.Location = new System.Drawing.Point(190, 0);
            this.borderpanel.Name = "borderpanel";
            this.borderpanel.Size = new System.Drawing.Size(500, 385);
            this.borderpanel.TabIndex = 29;
            this.borderpanel.Visible = false;
            this.borderpanel.MouseCaptureChanged += new System.EventHandler(this.LB_MouseCaptureChanged);
            // 
            // LB
            // 
            this.LB.AutoSize = true;
            this.LB.BackColor = System.Drawing.Color.Transparent;
            this.LB.Font = new System.Drawing.Font("微軟正黑體", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LB.ForeColor = System.Drawing.Color.White;
            this.LB.Location = new System.Drawing.Point(1, 1);
            this.LB.MaximumSize = new System.Drawing.Size(494, 0);
            this.LB.Name = "LB";
            this.LB.Size = new System.Drawing.Size(0, 19);
            this.LB.TabIndex = 29;
            this.LB.MouseCaptureChanged += new System.EventHandler(this.LB_MouseCaptureChanged);
            // 
            // AlbumPic
            // 
            this.AlbumPic.BackColor = System.Drawing.Color.Transparent;
            this.AlbumPic.Location = new System.Drawing.Point(3, 0);
            this.AlbumPic.Name = "AlbumPic";
            this.AlbumPic.Size = new System.Drawing.Size(165, 165);
            this.AlbumPic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.AlbumPic.TabIndex = 4;
            this.AlbumPic.TabStop = false;
            // 
            // Albumname
            // 
            this.Albumname.AutoSize = true;
            this.Albumname.BackColor = System.Drawing.Color.Transparent;
            this.Albumname.Font = new System.Drawing.Font("微軟正黑體", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.Albumname.ForeColor = System.Drawing.Color.White;
            this.Albumname.Location = new System.Drawing.Point(3, 190);
            this.Albumname.MaximumSize = new System.Drawing.Size(170, 0);
            this.Albumname.Name = "Albumname";
            this.Albumname.Size = new System.Drawing.Size(0, 19);
            this.Albumname.TabIndex = 5;
            this.Albumname.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Mylist
            // 
            this.Mylist.AllowUserToAddRows = false;
            this.Mylist.AllowUserToDeleteRows = false;
            this.Mylist.AllowUserToResizeColumns = false;
            this.Mylist.AllowUserToResizeRows = false;
            this.Mylist.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Mylist.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.Mylist.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(76)))), ((int)(((byte)(116)))));
            this.Mylist.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.Mylist.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微軟正黑體", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.Fuchsia;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.Mylist.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.Mylist.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微軟正黑體", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.Mylist.DefaultCellStyle = dataGridViewCellStyle2;
            this.Mylist.EnableHeadersVisualStyles = false;
            this.Mylist.GridColor = System.Drawing.Color.DimGray;
            this.Mylist.Location = new System.Drawing.Point(190, 0);
            this.Mylist.MultiSelect = false;
            this.Mylist.Name = "Mylist";
            this.Mylist.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.Mylist.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.Mylist.RowHeadersVisible = false;
            this.Mylist.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.Mylist.Size = new System.Drawing.Size(500, 385);
            this.Mylist.TabIndex = 27;
            this.Mylist.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.Mylist_CellMouseClick);
            this.Mylist.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.Mylist_CellMouseDoubleClick);
            this.Mylist.Resize += new System.EventHandler(this.Mylist_Resize);
            // 
            // MusicDisplayPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(76)))), ((int)(((byte)(116)))));
            this.BackgroundImage = global::com.briveria.MusicDisplayPanel.Properties.Resources.bluebg;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.DoubleBuffered = true;
            this.Name = "MusicDisplayPanel";
            this.Size = new System.Drawing.Size(800, 600);
            this.SizeChanged += new System.EventHandler(this.MusicDisplayPanel_SizeChanged);
            this.panel1.ResumeLayout(false);
            this.Listpanel.ResumeLayout(false);
            this.Listpanel.PerformLayout();
            this.borderpanel.ResumeLayout(false);
            this.borderpanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AlbumPic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Mylist)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

      

      

    }
}
