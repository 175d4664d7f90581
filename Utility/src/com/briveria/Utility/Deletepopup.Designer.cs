namespace com.briveria.Utility
{
    partial class Deletepopup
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
            this.label1 = new System.Windows.Forms.Label();
            this.Confirmbtn = new System.Windows.Forms.PictureBox();
            this.CancelBtn = new System.Windows.Forms.PictureBox();
            this.Deletegrid = new System.Windows.Forms.DataGridView();
            this.column = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.Confirmbtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CancelBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Deletegrid)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(20, 41);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(138, 17);
            this.label1.TabIndex = 2;
            this.label1.Text = "請選擇要刪掉的螢光筆";
            // 
            // Confirmbtn
            // 
            this.Confirmbtn.Image = global::com.briveria.Utility.Properties.Resources.ConfirmNormal;
            this.Confirmbtn.Location = new System.Drawing.Point(241, 318);
            this.Confirmbtn.Name = "Confirmbtn";
            this.Confirmbtn.Size = new System.Drawing.Size(40, 40);
            this.Confirmbtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Confirmbtn.TabIndex = 8;
            this.Confirmbtn.TabStop = false;
            this.Confirmbtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Confirmbtn_MouseDown);
            this.Confirmbtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Confirmbtn_MouseUp);
            // 
            // CancelBtn
            // 
            this.CancelBtn.Image = global::com.briveria.Utility.Properties.Resources.CancelNormal;
            this.CancelBtn.Location = new System.Drawing.Point(268, 5);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(27, 27);
            this.CancelBtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.CancelBtn.TabIndex = 7;
            this.CancelBtn.TabStop = false;
            this.CancelBtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CancelBtn_MouseDown);
            this.CancelBtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CancelBtn_MouseUp);
            // 
            // Deletegrid
            // 
            this.Deletegrid.AllowUserToAddRows = false;
            this.Deletegrid.AllowUserToDeleteRows = false;
            this.Deletegrid.BackgroundColor = System.Drawing.Color.White;
            this.Deletegrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.Deletegrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.column});
            this.Deletegrid.EnableHeadersVisualStyles = false;
            this.Deletegrid.Location = new System.Drawing.Point(20, 72);
            this.Deletegrid.MultiSelect = false;
            this.Deletegrid.Name = "Deletegrid";
            this.Deletegrid.ReadOnly = true;
            this.Deletegrid.RowHeadersVisible = false;
            this.Deletegrid.RowTemplate.Height = 24;
            this.Deletegrid.Size = new System.Drawing.Size(259, 230);
            this.Deletegrid.TabIndex = 9;
            this.Deletegrid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.Deletegrid_CellContentClick);
            // 
            // column
            // 
            this.column.HeaderText = "Column1";
            this.column.Name = "column";
            this.column.ReadOnly = true;
            // 
            // Deletepopup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(78, 112, 144);
            this.ClientSize = new System.Drawing.Size(299, 376);
            this.Controls.Add(this.Deletegrid);
            this.Controls.Add(this.Confirmbtn);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("微軟正黑體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "Deletepopup";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Deletepopup";
            ((System.ComponentModel.ISupportInitialize)(this.Confirmbtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CancelBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Deletegrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public System.Windows.Forms.Label label1;
        internal System.Windows.Forms.PictureBox CancelBtn;
        public System.Windows.Forms.PictureBox Confirmbtn;
        private System.Windows.Forms.DataGridViewTextBoxColumn column;
        public System.Windows.Forms.DataGridView Deletegrid;
    }
}
