namespace com.briveria.EpubDisplayPanel
{
    partial class HighlightNoteView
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
            System.Windows.Forms.DataGridViewCellStyle htHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle htContentStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle noteAlternatingStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle noteHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle noteContentStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HighlightNoteView));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.highlighttab = new System.Windows.Forms.TabPage();
            this.Htdata = new System.Windows.Forms.DataGridView();
            this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.htindex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.notetab = new System.Windows.Forms.TabPage();
            this.Notedata = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.editbn = new System.Windows.Forms.Button();
            this.Deletebn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.PictureBox();
            this.tabControl1.SuspendLayout();
            this.highlighttab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Htdata)).BeginInit();
            this.notetab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Notedata)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CancelBtn)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.highlighttab);
            this.tabControl1.Controls.Add(this.notetab);
            this.tabControl1.Font = new System.Drawing.Font("微軟正黑體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.tabControl1.Location = new System.Drawing.Point(13, 72);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(273, 292);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // highlighttab
            // 
            this.highlighttab.Controls.Add(this.Htdata);
            this.highlighttab.Location = new System.Drawing.Point(4, 25);
            this.highlighttab.Name = "highlighttab";
            this.highlighttab.Padding = new System.Windows.Forms.Padding(3);
            this.highlighttab.Size = new System.Drawing.Size(265, 263);
            this.highlighttab.TabIndex = 0;
            this.highlighttab.Text = "螢光筆";
            this.highlighttab.UseVisualStyleBackColor = true;
            // 
            // Htdata
            // 
            this.Htdata.AllowUserToAddRows = false;
            this.Htdata.AllowUserToDeleteRows = false;
            this.Htdata.AllowUserToResizeColumns = false;
            this.Htdata.BackgroundColor = System.Drawing.Color.White;
            htHeaderStyle.BackColor = System.Drawing.SystemColors.Control;
            htHeaderStyle.Font = new System.Drawing.Font("微軟正黑體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            htHeaderStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            htHeaderStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            htHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            htHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.Htdata.ColumnHeadersDefaultCellStyle = htHeaderStyle;
            this.Htdata.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.Htdata.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewCheckBoxColumn1,
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.htindex});
            this.Htdata.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Htdata.Location = new System.Drawing.Point(3, 3);
            this.Htdata.Name = "Htdata";
            this.Htdata.RowHeadersVisible = false;
            this.Htdata.RowTemplate.Height = 24;
            this.Htdata.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.Htdata.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.Htdata.Size = new System.Drawing.Size(259, 257);
            this.Htdata.TabIndex = 6;
            this.Htdata.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.htdata_CellContentDoubleClick);
            this.Htdata.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.htdata_CellContentDoubleClick);
            // 
            // dataGridViewCheckBoxColumn1
            // 
            this.dataGridViewCheckBoxColumn1.HeaderText = "";
            this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            // 
            // dataGridViewTextBoxColumn1
            // 
            htContentStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = htContentStyle;
            this.dataGridViewTextBoxColumn1.HeaderText = "內容";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "index";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn2.Visible = false;
            // 
            // htindex
            // 
            this.htindex.HeaderText = "htindex";
            this.htindex.Name = "htindex";
            this.htindex.ReadOnly = true;
            this.htindex.Visible = false;
            // 
            // notetab
            // 
            this.notetab.Controls.Add(this.Notedata);
            this.notetab.Location = new System.Drawing.Point(4, 25);
            this.notetab.Name = "notetab";
            this.notetab.Padding = new System.Windows.Forms.Padding(3);
            this.notetab.Size = new System.Drawing.Size(265, 263);
            this.notetab.TabIndex = 1;
            this.notetab.Text = "註記";
            this.notetab.UseVisualStyleBackColor = true;
            // 
            // Notedata
            // 
            this.Notedata.AllowUserToAddRows = false;
            this.Notedata.AllowUserToDeleteRows = false;
            this.Notedata.AllowUserToResizeColumns = false;
            this.Notedata.AllowUserToResizeRows = false;
            noteAlternatingStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.Notedata.AlternatingRowsDefaultCellStyle = noteAlternatingStyle;
            this.Notedata.BackgroundColor = System.Drawing.Color.White;
            noteHeaderStyle.BackColor = System.Drawing.SystemColors.Control;
            noteHeaderStyle.Font = new System.Drawing.Font("微軟正黑體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            noteHeaderStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            noteHeaderStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            noteHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            noteHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.Notedata.ColumnHeadersDefaultCellStyle = noteHeaderStyle;
            this.Notedata.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.Notedata.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3});
            this.Notedata.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Notedata.Location = new System.Drawing.Point(3, 3);
            this.Notedata.Name = "Notedata";
            this.Notedata.RowHeadersVisible = false;
            this.Notedata.RowTemplate.Height = 24;
            this.Notedata.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.Notedata.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.Notedata.Size = new System.Drawing.Size(259, 257);
            this.Notedata.TabIndex = 5;
            this.Notedata.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.Notedata_CellContentClick);
            this.Notedata.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.Notedata_CellContentDoubleClick);
            this.Notedata.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.Notedata_CellContentDoubleClick);
            this.Notedata.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.Notedata_CellEndEdit);
            // 
            // Column1
            // 
            this.Column1.HeaderText = "";
            this.Column1.Name = "Column1";
            // 
            // Column2
            // 
            noteContentStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.Column2.DefaultCellStyle = noteContentStyle;
            this.Column2.HeaderText = "Content";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column3
            // 
            this.Column3.HeaderText = "index";
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            this.Column3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column3.Visible = false;
            // 
            // editbn
            // 
            this.editbn.Enabled = false;
            this.editbn.Location = new System.Drawing.Point(123, 43);
            this.editbn.Name = "editbn";
            this.editbn.Size = new System.Drawing.Size(75, 23);
            this.editbn.TabIndex = 5;
            this.editbn.Text = "編輯";
            this.editbn.UseVisualStyleBackColor = true;
            // 
            // Deletebn
            // 
            this.Deletebn.Location = new System.Drawing.Point(204, 43);
            this.Deletebn.Name = "Deletebn";
            this.Deletebn.Size = new System.Drawing.Size(75, 23);
            this.Deletebn.TabIndex = 4;
            this.Deletebn.Text = "刪除";
            this.Deletebn.UseVisualStyleBackColor = true;
            // 
            // CancelBtn
            // 
            this.CancelBtn.Image = global::com.briveria.EpubDisplayPanel.Properties.Resources.CancelNormal;
            this.CancelBtn.Location = new System.Drawing.Point(268, 5);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(27, 27);
            this.CancelBtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.CancelBtn.TabIndex = 9;
            this.CancelBtn.TabStop = false;
            this.CancelBtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CancelBtn_MouseDown);
            this.CancelBtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CancelBtn_MouseUp);
            // 
            // HighlightNoteView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(78)))), ((int)(((byte)(112)))), ((int)(((byte)(144)))));
            this.ClientSize = new System.Drawing.Size(299, 376);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.editbn);
            this.Controls.Add(this.Deletebn);
            this.Controls.Add(this.tabControl1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "HighlightNoteView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "列表";
            this.tabControl1.ResumeLayout(false);
            this.highlighttab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Htdata)).EndInit();
            this.notetab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Notedata)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CancelBtn)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TabPage highlighttab;
        internal System.Windows.Forms.DataGridView Notedata;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        internal System.Windows.Forms.Button editbn;
        internal System.Windows.Forms.Button Deletebn;
        internal System.Windows.Forms.DataGridView Htdata;
        internal System.Windows.Forms.TabPage notetab;
        internal System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn htindex;
        internal System.Windows.Forms.PictureBox CancelBtn;
    }
}
