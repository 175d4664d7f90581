namespace com.briveria.Utility
{
    partial class NoteControl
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
            this.Notetb = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.BtGroup = new System.Windows.Forms.Panel();
            this.ConfirmBt = new System.Windows.Forms.Button();
            this.Displaylb = new System.Windows.Forms.Label();
            this.Hidelb = new System.Windows.Forms.Label();
            this.ManageBt = new System.Windows.Forms.Button();
            this.HideBt = new System.Windows.Forms.PictureBox();
            this.DisplayBt = new System.Windows.Forms.PictureBox();
            this.Exit = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            this.BtGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HideBt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DisplayBt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Exit)).BeginInit();
            this.SuspendLayout();
            // 
            // Notetb
            // 
            this.Notetb.Location = new System.Drawing.Point(4, 40);
            this.Notetb.Multiline = true;
            this.Notetb.Name = "Notetb";
            this.Notetb.Size = new System.Drawing.Size(296, 123);
            this.Notetb.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(78, 112, 144);
            this.panel1.Controls.Add(this.BtGroup);
            this.panel1.Location = new System.Drawing.Point(0, 163);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(305, 76);
            this.panel1.TabIndex = 2;
            // 
            // BtGroup
            // 
            this.BtGroup.Controls.Add(this.ConfirmBt);
            this.BtGroup.Location = new System.Drawing.Point(0, 8);
            this.BtGroup.Name = "BtGroup";
            this.BtGroup.Size = new System.Drawing.Size(305, 60);
            this.BtGroup.TabIndex = 4;
            // 
            // ConfirmBt
            // 
            this.ConfirmBt.BackgroundImage = global::com.briveria.Utility.Properties.Resources.ConfirmNormal;
            this.ConfirmBt.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ConfirmBt.Cursor = System.Windows.Forms.Cursors.Default;
            this.ConfirmBt.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(78, 112, 144);
            this.ConfirmBt.FlatAppearance.BorderSize = 0;
            this.ConfirmBt.FlatAppearance.CheckedBackColor = System.Drawing.Color.Transparent;
            this.ConfirmBt.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.ConfirmBt.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.ConfirmBt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ConfirmBt.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ConfirmBt.Location = new System.Drawing.Point(247, 8);
            this.ConfirmBt.Name = "ConfirmBt";
            this.ConfirmBt.Size = new System.Drawing.Size(40, 43);
            this.ConfirmBt.TabIndex = 3;
            this.ConfirmBt.TabStop = false;
            this.ConfirmBt.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ConfirmBt_MouseDown);
            this.ConfirmBt.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ConfirmBt_MouseUp);
            // 
            // Displaylb
            // 
            this.Displaylb.AutoSize = true;
            this.Displaylb.BackColor = System.Drawing.Color.White;
            this.Displaylb.Font = new System.Drawing.Font("微軟正黑體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Displaylb.Location = new System.Drawing.Point(23, 17);
            this.Displaylb.Name = "Displaylb";
            this.Displaylb.Size = new System.Drawing.Size(32, 16);
            this.Displaylb.TabIndex = 5;
            this.Displaylb.Text = "顯示";
            this.Displaylb.Visible = false;
            this.Displaylb.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Displaylb_MouseDown);
            this.Displaylb.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Displaylb_MouseUp);
            // 
            // Hidelb
            // 
            this.Hidelb.AutoSize = true;
            this.Hidelb.BackColor = System.Drawing.Color.White;
            this.Hidelb.Font = new System.Drawing.Font("微軟正黑體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Hidelb.Location = new System.Drawing.Point(85, 17);
            this.Hidelb.Name = "Hidelb";
            this.Hidelb.Size = new System.Drawing.Size(32, 16);
            this.Hidelb.TabIndex = 6;
            this.Hidelb.Text = "隱藏";
            this.Hidelb.Visible = false;
            this.Hidelb.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Hidelb_MouseDown);
            this.Hidelb.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Hidelb_MouseUp);
            // 
            // ManageBt
            // 
            this.ManageBt.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ManageBt.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(78, 112, 144);
            this.ManageBt.FlatAppearance.BorderSize = 0;
            this.ManageBt.FlatAppearance.CheckedBackColor = System.Drawing.Color.Transparent;
            this.ManageBt.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.ManageBt.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.ManageBt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ManageBt.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ManageBt.Location = new System.Drawing.Point(35, 0);
            this.ManageBt.Name = "ManageBt";
            this.ManageBt.Size = new System.Drawing.Size(65, 55);
            this.ManageBt.TabIndex = 2;
            this.ManageBt.TabStop = false;
            this.ManageBt.Visible = false;
            this.ManageBt.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ManageBt_MouseDown);
            this.ManageBt.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ManageBt_MouseUp);
            // 
            // HideBt
            // 
            this.HideBt.Location = new System.Drawing.Point(79, 4);
            this.HideBt.Name = "HideBt";
            this.HideBt.Size = new System.Drawing.Size(43, 42);
            this.HideBt.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.HideBt.TabIndex = 1;
            this.HideBt.TabStop = false;
            this.HideBt.Text = "隱藏";
            this.HideBt.Visible = false;
            this.HideBt.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HideBt_MouseDown);
            this.HideBt.MouseUp += new System.Windows.Forms.MouseEventHandler(this.HideBt_MouseUp);
            // 
            // DisplayBt
            // 
            this.DisplayBt.Location = new System.Drawing.Point(17, 4);
            this.DisplayBt.Name = "DisplayBt";
            this.DisplayBt.Size = new System.Drawing.Size(43, 42);
            this.DisplayBt.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.DisplayBt.TabIndex = 0;
            this.DisplayBt.TabStop = false;
            this.DisplayBt.Text = "顯示";
            this.DisplayBt.Visible = false;
            this.DisplayBt.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DisplayBt_MouseDown);
            this.DisplayBt.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DisplayBt_MouseUp);
            // 
            // Exit
            // 
            this.Exit.Image = global::com.briveria.Utility.Properties.Resources.CancelNormal;
            this.Exit.Location = new System.Drawing.Point(274, 5);
            this.Exit.Name = "Exit";
            this.Exit.Size = new System.Drawing.Size(27, 27);
            this.Exit.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Exit.TabIndex = 0;
            this.Exit.TabStop = false;
            this.Exit.Click += new System.EventHandler(this.Exit_Click);
            // 
            // NoteControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(78, 112, 144);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.Notetb);
            this.Controls.Add(this.Exit);
            this.Name = "NoteControl";
            this.Size = new System.Drawing.Size(305, 241);
            this.panel1.ResumeLayout(false);
            this.BtGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HideBt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DisplayBt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Exit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.Panel BtGroup;
        public System.Windows.Forms.PictureBox Exit;
        public System.Windows.Forms.TextBox Notetb;
        public System.Windows.Forms.Button ConfirmBt;
        public System.Windows.Forms.Button ManageBt;
        public System.Windows.Forms.PictureBox HideBt;
        public System.Windows.Forms.PictureBox DisplayBt;
        private System.Windows.Forms.Label Displaylb;
        private System.Windows.Forms.Label Hidelb;
    }
}
