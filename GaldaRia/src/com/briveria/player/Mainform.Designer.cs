using System.Drawing;
using System.Windows.Forms;
using com.briveria.MACTrackBarLib;


namespace com.briveria.player
{
    partial class Mainform
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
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
        /// 
        public class flowPanel : FlowLayoutPanel
        {
            public flowPanel()
            {
                this.DoubleBuffered = true;
            }
        }
        private void InitializeComponent()
        {
            CheckBoxProperties checkBoxProperties1 = new CheckBoxProperties();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Mainform));
            this.ControlPanel = new System.Windows.Forms.Panel();
            this.TitleLable = new com.briveria.player.ScrollingTextControl();
            this.ListPanel = new System.Windows.Forms.Panel();
            this.fileFlowlayout = new flowPanel();
            this.TitlePanel = new System.Windows.Forms.Panel();
            this.ReNew = new System.Windows.Forms.PictureBox();
            this.Back = new System.Windows.Forms.PictureBox();
            this.Delete = new System.Windows.Forms.PictureBox();
            this.Updatelb = new System.Windows.Forms.Label();
            this.combopanel = new com.briveria.player.btpanel();
            this.SelectdLb = new System.Windows.Forms.Label();
            this.filtericom = new System.Windows.Forms.PictureBox();
            this.btupdate = new System.Windows.Forms.PictureBox();
            this.progressBar1 = new com.briveria.player.NewProgressBar();
            this.comboBox1 = new CheckBoxComboBox();
            this.MediaDisplayPanel = new System.Windows.Forms.Panel();
            this.bluepanel = new com.briveria.player.btpanel();
            this.MusicBar = new com.briveria.MACTrackBarLib.MACTrackBar();
            this.handlepanel = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.Blueback = new System.Windows.Forms.PictureBox();
            this.audiolabel = new System.Windows.Forms.Label();
            this.Videolabel = new System.Windows.Forms.Label();
            this.Textlabel = new System.Windows.Forms.Label();
            this.musicbt = new System.Windows.Forms.PictureBox();
            this.moviebt = new System.Windows.Forms.PictureBox();
            this.textbt = new System.Windows.Forms.PictureBox();
            this.ControlPanel.SuspendLayout();
            this.ListPanel.SuspendLayout();
            this.TitlePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ReNew)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Back)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Delete)).BeginInit();
            this.combopanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.filtericom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btupdate)).BeginInit();
            this.bluepanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Blueback)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.musicbt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.moviebt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textbt)).BeginInit();
            this.SuspendLayout();
            // 
            // ControlPanel
            // 
            this.ControlPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(76)))), ((int)(((byte)(116)))));
            this.ControlPanel.Controls.Add(this.TitleLable);
            this.ControlPanel.Controls.Add(this.ListPanel);
            this.ControlPanel.Controls.Add(this.TitlePanel);
            this.ControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ControlPanel.Location = new System.Drawing.Point(0, 0);
            this.ControlPanel.Name = "ControlPanel";
            this.ControlPanel.Size = new System.Drawing.Size(1008, 687);
            this.ControlPanel.TabIndex = 0;
            // 
            // TitleLable
            // 
            this.TitleLable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TitleLable.AutoSize = true;
            this.TitleLable.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(76)))), ((int)(((byte)(116)))));
            this.TitleLable.Font = new System.Drawing.Font("微軟正黑體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.TitleLable.ForeColor = System.Drawing.Color.White;
            this.TitleLable.Interval = 150;
            this.TitleLable.Location = new System.Drawing.Point(354, 42);
            this.TitleLable.Margin = new System.Windows.Forms.Padding(5);
            this.TitleLable.MinimumSize = new System.Drawing.Size(460, 0);
            this.TitleLable.Name = "TitleLable";
            this.TitleLable.Size = new System.Drawing.Size(460, 20);
            this.TitleLable.TabIndex = 10;
            this.TitleLable.Visible = false;
            // 
            // ListPanel
            // 
            this.ListPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ListPanel.Controls.Add(this.fileFlowlayout);
            this.ListPanel.Location = new System.Drawing.Point(41, 80);
            this.ListPanel.Name = "ListPanel";
            this.ListPanel.Size = new System.Drawing.Size(926, 604);
            this.ListPanel.TabIndex = 1;
            // 
            // fileFlowlayout
            // 
            this.fileFlowlayout.AllowDrop = true;
            this.fileFlowlayout.AutoScroll = true;
            this.fileFlowlayout.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(145)))), ((int)(((byte)(201)))), ((int)(((byte)(232)))));
            this.fileFlowlayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fileFlowlayout.Location = new System.Drawing.Point(0, 0);
            this.fileFlowlayout.Name = "fileFlowlayout";
            this.fileFlowlayout.Size = new System.Drawing.Size(926, 604);
            this.fileFlowlayout.TabIndex = 0;
            this.fileFlowlayout.MouseClick += new System.Windows.Forms.MouseEventHandler(this.fileFlowlayout_MouseClick);
            this.fileFlowlayout.MouseEnter += new System.EventHandler(this.fileFlowlayout_MouseEnter);
            // 
            // TitlePanel
            // 
            this.TitlePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TitlePanel.BackColor = System.Drawing.Color.Transparent;
            this.TitlePanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.TitlePanel.Controls.Add(this.ReNew);
            this.TitlePanel.Controls.Add(this.Back);
            this.TitlePanel.Controls.Add(this.Delete);
            this.TitlePanel.Controls.Add(this.Updatelb);
            this.TitlePanel.Controls.Add(this.combopanel);
            this.TitlePanel.Controls.Add(this.btupdate);
            this.TitlePanel.Controls.Add(this.progressBar1);
            this.TitlePanel.Controls.Add(this.comboBox1);
            this.TitlePanel.Location = new System.Drawing.Point(274, 34);
            this.TitlePanel.Name = "TitlePanel";
            this.TitlePanel.Size = new System.Drawing.Size(720, 41);
            this.TitlePanel.TabIndex = 0;
            // 
            // ReNew
            // 
            this.ReNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ReNew.Image = global::com.briveria.player.Properties.Resources.renew;
            this.ReNew.Location = new System.Drawing.Point(665, 2);
            this.ReNew.Name = "ReNew";
            this.ReNew.Size = new System.Drawing.Size(28, 34);
            this.ReNew.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.ReNew.TabIndex = 5;
            this.ReNew.TabStop = false;
            this.ReNew.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ReNew_MouseDown);
            this.ReNew.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ReNew_MouseUp);
            // 
            // Back
            // 
            this.Back.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Back.Image = global::com.briveria.player.Properties.Resources.BackBt_Normal;
            this.Back.Location = new System.Drawing.Point(559, 2);
            this.Back.Name = "Back";
            this.Back.Size = new System.Drawing.Size(28, 34);
            this.Back.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Back.TabIndex = 9;
            this.Back.TabStop = false;
            this.Back.Visible = false;
            this.Back.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Back_MouseDown);
            this.Back.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Back_MouseUp);
            // 
            // Delete
            // 
            this.Delete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Delete.Image = global::com.briveria.player.Properties.Resources.DeleteNormal;
            this.Delete.Location = new System.Drawing.Point(612, 2);
            this.Delete.Name = "Delete";
            this.Delete.Size = new System.Drawing.Size(28, 34);
            this.Delete.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Delete.TabIndex = 2;
            this.Delete.TabStop = false;
            this.Delete.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Delete_MouseDown);
            this.Delete.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Delete_MouseUp);
            // 
            // Updatelb
            // 
            this.Updatelb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Updatelb.AutoSize = true;
            this.Updatelb.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(160)))), ((int)(((byte)(233)))));
            this.Updatelb.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.Updatelb.ForeColor = System.Drawing.Color.White;
            this.Updatelb.Location = new System.Drawing.Point(453, 13);
            this.Updatelb.Name = "Updatelb";
            this.Updatelb.Size = new System.Drawing.Size(53, 16);
            this.Updatelb.TabIndex = 8;
            this.Updatelb.Text = "Update";
            this.Updatelb.Visible = false;
            // 
            // combopanel
            // 
            this.combopanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.combopanel.BackColor = System.Drawing.Color.Transparent;
            this.combopanel.BackgroundImage = global::com.briveria.player.Properties.Resources.buttonbg;
            this.combopanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.combopanel.Controls.Add(this.SelectdLb);
            this.combopanel.Controls.Add(this.filtericom);
            this.combopanel.Location = new System.Drawing.Point(533, 3);
            this.combopanel.Name = "combopanel";
            this.combopanel.Size = new System.Drawing.Size(165, 37);
            this.combopanel.TabIndex = 3;
            this.combopanel.Visible = false;
            this.combopanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.combopanel_MouseClick);
            // 
            // SelectdLb
            // 
            this.SelectdLb.AutoSize = true;
            this.SelectdLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SelectdLb.ForeColor = System.Drawing.Color.White;
            this.SelectdLb.Location = new System.Drawing.Point(46, 10);
            this.SelectdLb.Name = "SelectdLb";
            this.SelectdLb.Size = new System.Drawing.Size(0, 16);
            this.SelectdLb.TabIndex = 4;
            this.SelectdLb.MouseClick += new System.Windows.Forms.MouseEventHandler(this.combopanel_MouseClick);
            // 
            // filtericom
            // 
            this.filtericom.Image = global::com.briveria.player.Properties.Resources.comboboxicon;
            this.filtericom.Location = new System.Drawing.Point(7, 2);
            this.filtericom.Name = "filtericom";
            this.filtericom.Size = new System.Drawing.Size(33, 32);
            this.filtericom.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.filtericom.TabIndex = 4;
            this.filtericom.TabStop = false;
            this.filtericom.MouseClick += new System.Windows.Forms.MouseEventHandler(this.combopanel_MouseClick);
            // 
            // btupdate
            // 
            this.btupdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btupdate.Image = global::com.briveria.player.Properties.Resources.update;
            this.btupdate.Location = new System.Drawing.Point(402, 3);
            this.btupdate.Name = "btupdate";
            this.btupdate.Size = new System.Drawing.Size(123, 37);
            this.btupdate.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.btupdate.TabIndex = 6;
            this.btupdate.TabStop = false;
            this.btupdate.Visible = false;
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.progressBar1.ForeColor = System.Drawing.Color.Red;
            this.progressBar1.Location = new System.Drawing.Point(3, 8);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(393, 21);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar1.TabIndex = 5;
            this.progressBar1.Visible = false;
            // 
            // comboBox1
            // 
            this.comboBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            checkBoxProperties1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.comboBox1.CheckBoxProperties = checkBoxProperties1;
            this.comboBox1.DisplayMemberSingleItem = "";
            this.comboBox1.DropDownHeight = 1;
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.DropDownWidth = 1;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.IntegralHeight = false;
            this.comboBox1.Location = new System.Drawing.Point(562, 17);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(136, 20);
            this.comboBox1.TabIndex = 7;
            this.comboBox1.Visible = false;
            // 
            // MediaDisplayPanel
            // 
            this.MediaDisplayPanel.BackColor = System.Drawing.Color.Gray;
            this.MediaDisplayPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MediaDisplayPanel.Location = new System.Drawing.Point(0, 0);
            this.MediaDisplayPanel.Name = "MediaDisplayPanel";
            this.MediaDisplayPanel.Size = new System.Drawing.Size(1008, 687);
            this.MediaDisplayPanel.TabIndex = 0;
            this.MediaDisplayPanel.Visible = false;
            // 
            // bluepanel
            // 
            this.bluepanel.BackColor = System.Drawing.Color.Black;
            this.bluepanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bluepanel.BackgroundImage")));
            this.bluepanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.bluepanel.Controls.Add(this.MusicBar);
            this.bluepanel.Controls.Add(this.handlepanel);
            this.bluepanel.Controls.Add(this.label4);
            this.bluepanel.Controls.Add(this.Blueback);
            this.bluepanel.Controls.Add(this.audiolabel);
            this.bluepanel.Controls.Add(this.Videolabel);
            this.bluepanel.Controls.Add(this.Textlabel);
            this.bluepanel.Controls.Add(this.musicbt);
            this.bluepanel.Controls.Add(this.moviebt);
            this.bluepanel.Controls.Add(this.textbt);
            this.bluepanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bluepanel.Location = new System.Drawing.Point(0, 0);
            this.bluepanel.Name = "bluepanel";
            this.bluepanel.Size = new System.Drawing.Size(1008, 687);
            this.bluepanel.TabIndex = 11;
            this.bluepanel.Visible = false;
            // 
            // MusicBar
            // 
            this.MusicBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.MusicBar.BackColor = System.Drawing.Color.Transparent;
            this.MusicBar.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.MusicBar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.MusicBar.DuringColor = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(73)))), ((int)(((byte)(63)))));
            this.MusicBar.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MusicBar.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(125)))), ((int)(((byte)(123)))));
            this.MusicBar.IndentHeight = 0;
            this.MusicBar.IndentWidth = 0;
            this.MusicBar.Location = new System.Drawing.Point(631, 442);
            this.MusicBar.Margin = new System.Windows.Forms.Padding(0);
            this.MusicBar.Maximum = 0;
            this.MusicBar.Minimum = 0;
            this.MusicBar.Name = "MusicBar";
            this.MusicBar.Size = new System.Drawing.Size(168, 15);
            this.MusicBar.TabIndex = 19;
            this.MusicBar.TextTickStyle = System.Windows.Forms.TickStyle.None;
            this.MusicBar.TickColor = System.Drawing.Color.FromArgb(((int)(((byte)(148)))), ((int)(((byte)(146)))), ((int)(((byte)(148)))));
            this.MusicBar.TickHeight = 4;
            this.MusicBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.MusicBar.TrackerColor = System.Drawing.Color.FromArgb(((int)(((byte)(145)))), ((int)(((byte)(201)))), ((int)(((byte)(232)))));
            this.MusicBar.TrackerSize = new System.Drawing.Size(15, 15);
            this.MusicBar.TrackLineColor = System.Drawing.Color.White;
            this.MusicBar.TrackLineHeight = 5;
            this.MusicBar.Value = 0;
            this.MusicBar.Visible = false;
            this.MusicBar.Scroll += new System.EventHandler(this.MusicBar_Scroll);
            this.MusicBar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MusicBar_MouseUp);
            // 
            // handlepanel
            // 
            this.handlepanel.BackColor = System.Drawing.Color.Transparent;
            this.handlepanel.Location = new System.Drawing.Point(163, 274);
            this.handlepanel.Name = "handlepanel";
            this.handlepanel.Size = new System.Drawing.Size(200, 100);
            this.handlepanel.TabIndex = 18;
            this.handlepanel.Visible = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label4.Font = new System.Drawing.Font("微軟正黑體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label4.ForeColor = System.Drawing.Color.White;
            this.label4.Location = new System.Drawing.Point(78, 37);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(57, 20);
            this.label4.TabIndex = 17;
            this.label4.Text = "回上層";
            this.label4.Click += new System.EventHandler(this.Blueback_Click);
            // 
            // Blueback
            // 
            this.Blueback.BackColor = System.Drawing.Color.Transparent;
            this.Blueback.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Blueback.Image = global::com.briveria.player.Properties.Resources.BackBt_Normal;
            this.Blueback.Location = new System.Drawing.Point(32, 28);
            this.Blueback.Name = "Blueback";
            this.Blueback.Size = new System.Drawing.Size(28, 34);
            this.Blueback.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Blueback.TabIndex = 16;
            this.Blueback.TabStop = false;
            this.Blueback.Click += new System.EventHandler(this.Blueback_Click);
            // 
            // audiolabel
            // 
            this.audiolabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.audiolabel.AutoSize = true;
            this.audiolabel.BackColor = System.Drawing.Color.Transparent;
            this.audiolabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.audiolabel.Font = new System.Drawing.Font("微軟正黑體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.audiolabel.ForeColor = System.Drawing.Color.White;
            this.audiolabel.Location = new System.Drawing.Point(713, 403);
            this.audiolabel.Name = "audiolabel";
            this.audiolabel.Size = new System.Drawing.Size(89, 20);
            this.audiolabel.TabIndex = 15;
            this.audiolabel.Text = "藍蝶聲音篇";
            this.audiolabel.Click += new System.EventHandler(this.audiolabel_Click);
            // 
            // Videolabel
            // 
            this.Videolabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Videolabel.AutoSize = true;
            this.Videolabel.BackColor = System.Drawing.Color.Transparent;
            this.Videolabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Videolabel.Font = new System.Drawing.Font("微軟正黑體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.Videolabel.ForeColor = System.Drawing.Color.White;
            this.Videolabel.Location = new System.Drawing.Point(713, 333);
            this.Videolabel.Name = "Videolabel";
            this.Videolabel.Size = new System.Drawing.Size(89, 20);
            this.Videolabel.TabIndex = 14;
            this.Videolabel.Text = "藍蝶影像篇";
            this.Videolabel.Click += new System.EventHandler(this.Videolabel_Click);
            // 
            // Textlabel
            // 
            this.Textlabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Textlabel.AutoSize = true;
            this.Textlabel.BackColor = System.Drawing.Color.Transparent;
            this.Textlabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Textlabel.Font = new System.Drawing.Font("微軟正黑體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.Textlabel.ForeColor = System.Drawing.Color.White;
            this.Textlabel.Location = new System.Drawing.Point(713, 267);
            this.Textlabel.Name = "Textlabel";
            this.Textlabel.Size = new System.Drawing.Size(89, 20);
            this.Textlabel.TabIndex = 13;
            this.Textlabel.Text = "藍蝶文字篇";
            this.Textlabel.Click += new System.EventHandler(this.Textlabel_Click);
            // 
            // musicbt
            // 
            this.musicbt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.musicbt.BackColor = System.Drawing.Color.Transparent;
            this.musicbt.Cursor = System.Windows.Forms.Cursors.Hand;
            this.musicbt.Image = global::com.briveria.player.Properties.Resources.bookcover_music_play_ico;
            this.musicbt.Location = new System.Drawing.Point(631, 385);
            this.musicbt.Name = "musicbt";
            this.musicbt.Size = new System.Drawing.Size(63, 50);
            this.musicbt.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.musicbt.TabIndex = 2;
            this.musicbt.TabStop = false;
            // 
            // moviebt
            // 
            this.moviebt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.moviebt.BackColor = System.Drawing.Color.Transparent;
            this.moviebt.Cursor = System.Windows.Forms.Cursors.Hand;
            this.moviebt.Image = global::com.briveria.player.Properties.Resources.bookcover_movie_ico;
            this.moviebt.Location = new System.Drawing.Point(631, 317);
            this.moviebt.Name = "moviebt";
            this.moviebt.Size = new System.Drawing.Size(63, 50);
            this.moviebt.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.moviebt.TabIndex = 1;
            this.moviebt.TabStop = false;
            // 
            // textbt
            // 
            this.textbt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.textbt.BackColor = System.Drawing.Color.Transparent;
            this.textbt.Cursor = System.Windows.Forms.Cursors.Hand;
            this.textbt.Image = global::com.briveria.player.Properties.Resources.bookcover_book_ico;
            this.textbt.Location = new System.Drawing.Point(631, 252);
            this.textbt.Name = "textbt";
            this.textbt.Size = new System.Drawing.Size(63, 50);
            this.textbt.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.textbt.TabIndex = 0;
            this.textbt.TabStop = false;
            // 
            // Mainform
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 687);
            this.Controls.Add(this.bluepanel);
            this.Controls.Add(this.ControlPanel);
            this.Controls.Add(this.MediaDisplayPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(1024, 725);
            this.Name = "Mainform";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "GaldaRia";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Mainform_FormClosing);
            this.Load += new System.EventHandler(this.Mainform_Load);
            this.Shown += new System.EventHandler(this.Mainform_Shown);
            this.ResizeEnd += new System.EventHandler(this.Mainform_ResizeEnd);
            this.LocationChanged += new System.EventHandler(this.Mainform_LocationChanged);
            this.SizeChanged += new System.EventHandler(this.Mainform_SizeChanged);
            this.ControlPanel.ResumeLayout(false);
            this.ControlPanel.PerformLayout();
            this.ListPanel.ResumeLayout(false);
            this.TitlePanel.ResumeLayout(false);
            this.TitlePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ReNew)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Back)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Delete)).EndInit();
            this.combopanel.ResumeLayout(false);
            this.combopanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.filtericom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btupdate)).EndInit();
            this.bluepanel.ResumeLayout(false);
            this.bluepanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Blueback)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.musicbt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.moviebt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textbt)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Panel ControlPanel;
        private Panel ListPanel;
        private Panel TitlePanel;
        private Panel MediaDisplayPanel;
        private flowPanel fileFlowlayout;
        private btpanel combopanel;
        private PictureBox filtericom;
        private Label SelectdLb;
        private btpanel bluepanel;
        private PictureBox textbt;
        private PictureBox moviebt;
        private PictureBox musicbt;
        private Label audiolabel;
        private Label Videolabel;
        private Label Textlabel;
        private Label label4;
        private PictureBox Blueback;
        private CheckBoxComboBox comboBox1;
        private NewProgressBar progressBar1;
        private PictureBox btupdate;
        private PictureBox ReNew;
        private PictureBox Delete;
        private Label Updatelb;
        private PictureBox Back;
        private ScrollingTextControl TitleLable;
        private Panel handlepanel;
        private MACTrackBar MusicBar;
    }
}
