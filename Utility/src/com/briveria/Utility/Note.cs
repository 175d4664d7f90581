/*
 * A small user control that shows read-only note text under a title label with a close picture.
 * The constructor fills the text and sets the Notepic picture's Tag to the note itself, so code
 * holding only that picture can reach its note. The rectangle, the four percentages, the
 * visibility flag and the two pictures are stored for callers; this class only keeps them.
 */
#region using 
using System.ComponentModel;
using System.Drawing;
using com.briveria.Utility;
using System.Windows.Forms;
using System.Security.Permissions;

#endregion

namespace com.briveria.Utility
{
    public class Note : UserControl
    {
       private IContainer components;
        public TextBox NoteContent;
        public Label title;
        public PictureBox Exit;
        public Note(string displayText)
        {
            InitializeComponent();
            // Set after InitializeComponent so the designer setup cannot overwrite it; ReadOnly
            // stops the user editing the note.
            this.NoteContent.Text = displayText;
            this.NoteContent.ReadOnly = true;
            // Notepic comes from its field initializer, which runs before this constructor body,
            // so it is already non-null here.
            Notepic.Tag = this;
           
            
        }

        #region declared variables

        private Rectangle Rec;
        private double XPercentage;
        private double YPercentage;
        private double WidthPercentage;
        private double HeighPercentage;

        #endregion

        #region Publish Variables

        public string NoteTitle
        {
            // Write-only; the title label is AutoSize, so it widens to fit the text.
            set { title.Text = value; }
        }
       
        public Rectangle notelimit
        {
            get { return Rec; }
            set { Rec = value; }
        }

        public double XP
        {
            get { return XPercentage; }
            set { XPercentage = value; }
        }

        public double YP
        {
            get { return YPercentage; }
            set { YPercentage = value; }
        }

        public double WP
        {
            get { return WidthPercentage; }
            set { WidthPercentage = value; }
        }

        public double HP
        {
            get { return HeighPercentage; }
            set { HeighPercentage = value; }
        }

        /// <summary>
        /// Defaults to true; read and written only through TempVisable.
        /// </summary>
        private bool NeedVisable = true;
        public bool TempVisable
        {
            get { return NeedVisable; }
            set { NeedVisable = value; }
        }

        private PictureBox Notepic = new PictureBox { SizeMode = PictureBoxSizeMode.AutoSize };
        public PictureBox Notebmp
        {
            get { return Notepic; }
            // Assigning a new picture box here does not carry over the Tag set in the constructor,
            // so the new box does not lead back to the note.
            set { Notepic = value; }
        }

        private PictureBox _NoteIcon;
        public PictureBox NoteIcon
        {
            get { return _NoteIcon; }
            set { _NoteIcon = value; }
        }
        #endregion       

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
            this.NoteContent = new System.Windows.Forms.TextBox();
            this.title = new System.Windows.Forms.Label();
            this.Exit = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.Exit)).BeginInit();
            this.SuspendLayout();
            // 
            // NoteContent
            // 
            this.NoteContent.BackColor = System.Drawing.Color.White;
            this.NoteContent.Location = new System.Drawing.Point(0, 37);
            this.NoteContent.Multiline = true;
            this.NoteContent.Name = "NoteContent";
            this.NoteContent.Size = new System.Drawing.Size(190, 153);
            this.NoteContent.TabIndex = 0;
            // 
            // title
            // 
            this.title.AutoSize = true;
            this.title.Font = new System.Drawing.Font("微軟正黑體", 9F);
            this.title.ForeColor = System.Drawing.Color.White;
            this.title.Location = new System.Drawing.Point(3, 9);
            this.title.Name = "title";
            this.title.Size = new System.Drawing.Size(0, 16);
            this.title.TabIndex = 1;
            // 
            // Exit
            // 
            this.Exit.Image = global::com.briveria.Utility.Properties.Resources.CancelNormal;
            this.Exit.Location = new System.Drawing.Point(160, 5);
            this.Exit.Name = "Exit";
            this.Exit.Size = new System.Drawing.Size(27, 27);
            this.Exit.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Exit.TabIndex = 2;
            this.Exit.TabStop = false;
            // 
            // Note
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(78)))), ((int)(((byte)(112)))), ((int)(((byte)(144)))));
            this.Controls.Add(this.Exit);
            this.Controls.Add(this.title);
            this.Controls.Add(this.NoteContent);
            this.Name = "Note";
            this.Size = new System.Drawing.Size(190, 190);
            ((System.ComponentModel.ISupportInitialize)(this.Exit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion
         

    }
}
