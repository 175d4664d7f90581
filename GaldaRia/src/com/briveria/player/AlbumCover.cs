/*
 * A fixed-size tile that shows one list entry as a small badge for its file type, the entry's
 * cover image and a bottom strip. The entry object is kept from the constructor and read again on
 * every paint. The constructor sets the cursor and a tooltip text chosen from the entry's fields.
 * OnPaint picks the badge from the file extension and scales the cover to fit the album area.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using com.briveria.player.Properties;

namespace com.briveria.player
{
    public class AlbumCover : UserControl
    {
        private const String GauType = "gau";
        private const String Mp3Type = "mp3";

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Sits at the top-right corner and starts hidden, so it is not shown until other code sets
        /// Visible.
        /// </summary>
        internal System.Windows.Forms.PictureBox DeleteBtn;

        private Data.Mylistfile myfile;
        /// <summary>
        /// The box the cover is scaled into; OnPaint places it 20 pixels from the left with its
        /// bottom edge at y 152.
        /// </summary>
        private const int Album_width = 111;
        private const int Album_height = 134;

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
            this.DeleteBtn = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.DeleteBtn)).BeginInit();
            this.SuspendLayout();
            // 
            // DeleteBtn
            // 
            this.DeleteBtn.BackColor = System.Drawing.Color.Transparent;
            this.DeleteBtn.Image = global::com.briveria.player.Properties.Resources.DeleteBt_Normal;
            this.DeleteBtn.Location = new System.Drawing.Point(115, 0);
            this.DeleteBtn.Name = "DeleteBtn";
            this.DeleteBtn.Size = new System.Drawing.Size(16, 16);
            this.DeleteBtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.DeleteBtn.TabIndex = 0;
            this.DeleteBtn.TabStop = false;
            this.DeleteBtn.Visible = false;
            // 
            // AlbumCover
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.DeleteBtn);
            this.Margin = new System.Windows.Forms.Padding(5, 2, 5, 7);
            this.Name = "AlbumCover";
            this.Size = new System.Drawing.Size(160, 177);
            ((System.ComponentModel.ISupportInitialize)(this.DeleteBtn)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// A true SetCursor shows a hand cursor; false shows the wait cursor for the whole tile.
        /// </summary>
        public AlbumCover(Data.Mylistfile _myfile, Boolean SetCursor)
        {
            myfile = _myfile;
            InitializeComponent();
            if (SetCursor)
            {
                this.Cursor = System.Windows.Forms.Cursors.Hand;
            }
            else
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            }

            // Held in components, so the tile's Dispose releases it.
            components = new System.ComponentModel.Container();
            ToolTip toolTip = new ToolTip(components);
            // MP3 and gau entries always use the album name. Other types use filenameM when it has
            // text. Otherwise, with an empty filepath, they use the album name and also copy it
            // into filenameM. Otherwise they use the name without its last extension, so
            // "book.pdf" shows "book".
            if (myfile.type.Equals(Mp3Type) || myfile.type.Equals(GauType))
            {
                toolTip.SetToolTip(this, myfile.albumname);
            }
            else
            {

                if (myfile.filenameM != null && !myfile.filenameM.Equals(""))
                {
                    toolTip.SetToolTip(this, myfile.filenameM);
                }
                else if (myfile.filepath.Equals(""))
                {
                    toolTip.SetToolTip(this, myfile.albumname);
                    myfile.filenameM = myfile.albumname;
                }
                else
                {
                    int dot = myfile.name.LastIndexOf('.');
                    toolTip.SetToolTip(this, dot < 0 ? myfile.name : myfile.name.Substring(0, dot));
                }

            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            String ext="";
            // A name with no dot takes its extension from the type field, so "song" with type
            // "mp3" gives ".mp3".
            if (myfile.name.LastIndexOf('.') < 0)
            {
                ext = "." + myfile.type;
            }
            else
            {
                ext = myfile.name.Substring(myfile.name.LastIndexOf('.'));
            }
            // Each resource property returns a new image, so the two drawn here are disposed after
            // drawing.
            Image typeImage = null;
            Rectangle typeRect = new Rectangle(20, 0, 33, 16);

            // The comparisons are case-sensitive, so ".PDF" and any unlisted extension fall
            // through to the pdf badge.
            if(ext.Equals(".pdf")||ext.Equals(".geb"))
            {
                typeImage = Resources.pdf;
            }
            else if( ext.Equals(".gvi")||ext.Equals(".avi"))
            {
                typeImage = Resources.movie;
            }
            else if(ext.Equals(".epub")||ext.Equals(".gep"))
            {
                typeImage = Resources.epub;
            }
            else if(ext.Equals(".gau")|| ext.Equals(".mp3"))
            {
                typeImage = Resources.music;
            }
            else if(ext.Equals(".swf")||ext.Equals(".gfl"))
            {
                typeImage = Resources.flash;
            }
            else
            {
                typeImage = Resources.pdf;
            }

            Image albumimage = myfile.bitmap;
            int cutrate = 10000;

            // The integer division keeps four decimals of each ratio. For a 400x200 cover,
            // 200*10000/134 gives 14925, so 1.4925, and 400*10000/111 gives 36036, so 3.6036.
            double heightRatio = albumimage.Height * cutrate / Album_height * 0.0001;
            double widthRatio = albumimage.Width * cutrate / Album_width * 0.0001;
            double ratio;
            // The larger ratio wins so that both sides fit. The 400x200 cover becomes 111x55,
            // placed at x 20 and y 97.
            if (heightRatio > widthRatio)
            {
                ratio = heightRatio;
            }
            else
            {
                ratio = widthRatio;
            }
            double albumimage_width = albumimage.Width / ratio;
            double albumimage_height = albumimage.Height / ratio;
            Rectangle albumRec = new Rectangle((20 + (Album_width - (int)albumimage_width) / 2), (152 - (int)albumimage_height), (int)albumimage_width, (int)albumimage_height);
            Image btype = Resources.btype;
            Rectangle btyperec = new Rectangle(0, 137, 150, 30);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.DrawImage(typeImage, typeRect);
            e.Graphics.DrawImage(albumimage, albumRec);
            e.Graphics.DrawImage(btype, btyperec);
            typeImage.Dispose();
            btype.Dispose();

        }

        /// <summary>
        /// Only writes a trace line to the console.
        /// </summary>
        private void albumpanel_DragDrop(object sender, DragEventArgs e)
        {
            Console.WriteLine("albumpanel_DragDrop");
        }
    }
}
