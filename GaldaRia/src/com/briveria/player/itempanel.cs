/*
 * Builds one thumbnail tile for a Data.Mylistfile. The constructor only sizes and places this
 * panel. getpanel fills it with the cover picture box, hangs an index icon and a type strip on
 * that cover, and returns a new outer panel that holds this tile, a name box and a type label.
 * OnPaint loads the file's bitmap into the cover the first time a visible area is painted while
 * the cover has no image, and it falls back to a built-in picture when that assignment throws.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace com.briveria.player
{
    class itempanel : Panel
    {
        private const string MovieType = "gvi";
        private const string AviType = "avi";
        private const string PdfType = "pdf";
        private const string EpubType = "epub";
        private const string GebType = "geb";
        Data.Mylistfile myfile;
        TextBox albumname;
        public itempanel(Data.Mylistfile _f)
        {
            this.myfile = _f;
            this.DoubleBuffered = true;
            this.Size = new System.Drawing.Size(154, 159);
            this.Margin = new System.Windows.Forms.Padding(0,0,0,0);
            this.Location = new System.Drawing.Point(13, 0);
            this.BackColor = System.Drawing.Color.Transparent;
        }
        /// <summary>
        /// Returns the name box made by the latest getpanel call, which replaces this field each
        /// time, so it is null until getpanel has run.
        /// </summary>
        public TextBox getxbox()
        {
            return albumname;
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // Controls[0] is the cover picture box only after getpanel has moved iconpic onto it,
            // so getpanel must run before the first paint. The image is assigned once, and later
            // paints skip this block because Image is then non-null.
            if (!e.ClipRectangle.IsEmpty && ((this.Controls[0] as PictureBox).Image == null))
            {
                // A bitmap no larger than the box in both dimensions gets a white backdrop. For
                // example, a 100x120 bitmap in the 148x152 box qualifies, and a 200x120 one does
                // not.
                SizeF originalsize = this.myfile.bitmap.PhysicalDimension;
                if (!(originalsize.Width > (this.Controls[0] as PictureBox).Width) && !(originalsize.Height > (this.Controls[0] as PictureBox).Height))
                {
                    (this.Controls[0] as PictureBox).BackColor = System.Drawing.Color.White;
                }
                try
                {
                    (this.Controls[0] as PictureBox).Image = this.myfile.bitmap;
                }
                catch (Exception)
                {
                   // The fallback reads the cover's Tag, which getpanel does not set, so the
                   // caller must store a Mylistfile there. gvi and avi get the movie picture, pdf
                   // and geb get the PDF picture, and any other type gets the EPUB picture.
                   if (((this.Controls[0] as PictureBox).Tag as Data.Mylistfile).type.Equals(MovieType) || ((this.Controls[0] as PictureBox).Tag as Data.Mylistfile).type.Equals(AviType))
                   {
                       (this.Controls[0] as PictureBox).Image = Properties.Resources.MovieType;
                   }
                   else if (((this.Controls[0] as PictureBox).Tag as Data.Mylistfile).type.Equals(PdfType) || ((this.Controls[0] as PictureBox).Tag as Data.Mylistfile).type.Equals(GebType))
                   {
                       (this.Controls[0] as PictureBox).Image = Properties.Resources.PDFType;
                   }
                   else
                   {
                       (this.Controls[0] as PictureBox).Image = Properties.Resources.EpubType;
                   }
                }
            }
            base.OnPaint(e);
        }
        public Panel getpanel(Data.Mylistfile f, PictureBox  albumpic,int index)
        {
            Panel mypanel = new Panel();
            albumname = new System.Windows.Forms.TextBox();
            PictureBox iconpic = new System.Windows.Forms.PictureBox();
            PictureBox Typepic = new System.Windows.Forms.PictureBox();
            Label Indexlabel = new System.Windows.Forms.Label();
            Label Typelabel = new System.Windows.Forms.Label();
            this.Controls.Add(iconpic);
            this.Controls.Add(albumpic);
            mypanel.Controls.Add(Indexlabel);
            mypanel.Controls.Add(Typepic);
            mypanel.Controls.Add(Typelabel);
            // This tile becomes a child of the outer panel, at the location (13, 0) set in the
            // constructor.
            mypanel.Controls.Add(this);
            mypanel.Controls.Add(albumname);
            mypanel.Size = new System.Drawing.Size(167, 195);
            mypanel.Margin = new System.Windows.Forms.Padding(0, 15, 0, 5);
            Bitmap background = new Bitmap(Properties.Resources.btype, 150, 30);

            this.BackColor = System.Drawing.Color.White;
            albumpic.Parent = this;

            albumpic.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            albumpic.Margin = new System.Windows.Forms.Padding(2, 0, 5, 5);
            albumpic.AllowDrop = true;
            albumpic.Location = new System.Drawing.Point(4, 4);
            albumpic.Name = "albumpic";
            albumpic.Size = new System.Drawing.Size(148, 152);
            albumpic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            albumpic.TabStop = false;
            albumpic.Cursor = Cursors.Hand;

            albumname.BackColor =Color.FromArgb(0,160,233);
            albumname.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left| AnchorStyles.Right)));
            albumname.AutoSize = true;
            albumname.Font =new Font("微軟正黑體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            albumname.BorderStyle = BorderStyle.None;
            albumname.Cursor = Cursors.Hand;
            albumname.AllowDrop = true;
            albumname.Location = new System.Drawing.Point(13, 162);
            albumname.Name = "albumname";
            albumname.Size = new System.Drawing.Size(152, 25);
            albumname.ForeColor = Color.White;
            albumname.TextAlign = HorizontalAlignment.Center;
            Graphics graphics = albumname.CreateGraphics();
            int strwidth = (int)graphics.MeasureString(f.name, albumname.Font).Width;
            graphics.Dispose();
            // When the full name is too wide, the loop measures prefixes with i trailing
            // characters removed, starting from one. At the first prefix narrower than the box,
            // one more character is dropped and ".." is appended. For example, if the 15-character
            // prefix of a 20-character name fits (i = 5), the text is the first 14 characters plus
            // "..". If no prefix fits, Text stays empty.
            if (strwidth > albumname.Width)
            {
                int originlength = f.name.Length;
                for (int i = 1; i < originlength; i++)
                {
                    Graphics g = albumname.CreateGraphics();
                    int subwidth = ((int)g.MeasureString((f.name.Substring(0,f.name.Length-i)), albumname.Font).Width);
                    if (subwidth < albumname.Width)
                    {
                        albumname.Text = f.name.Substring(0, f.name.Length - i-1)+"..";
                        g.Dispose();
                        break;
                    }
                    g.Dispose();
                }
            }
            else
            {
                albumname.Text = f.name;
            }
            albumname.Tag = f;
            albumname.ReadOnly = true;
            albumname.TabStop = false;
            
            // Reparenting moves iconpic out of this panel's controls onto the cover, which leaves
            // the cover as Controls[0]. Typepic and Indexlabel are nested the same way, inside the
            // cover and the icon.
            iconpic.Parent = albumpic;
            iconpic.Location = new System.Drawing.Point(2, 2);
            iconpic.Name = "iconpic";
            iconpic.BackColor = System.Drawing.Color.Transparent;
            iconpic.Size = new System.Drawing.Size(34, 34);
            iconpic.SizeMode = PictureBoxSizeMode.StretchImage;
            iconpic.TabStop = false;
            iconpic.BackgroundImage = Properties.Resources.audio;
            // The extension runs from the last dot and includes it. A name without a dot makes
            // LastIndexOf return -1, and Substring then throws.
            string type = f.name.Substring(f.name.LastIndexOf('.'));

            Typelabel.BackColor = System.Drawing.Color.FromArgb(115, 163, 38);
            Typelabel.AutoSize = true;
            Typelabel.Location = new System.Drawing.Point(68, 130);
            Typelabel.Name = "typelabel";
            Typelabel.Font = new Font("微軟正黑體", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            Typelabel.Size = new System.Drawing.Size(35, 13);
            Typelabel.ForeColor = System.Drawing.Color.Cornsilk;
            // The comparison is case-sensitive, so an extension such as ".PDF", or any extension
            // not listed, leaves the label without text.
            if (type.Equals(".pdf"))
            {
                Typelabel.Text = "PDF";
            }
            else if (type.Equals(".epub"))
            {
                Typelabel.Text = "EPUB";
            }
            else if (type.Equals(".gvi"))
            {
                Typelabel.Text = "GVI";
            }
            else if (type.Equals(".geb"))
            {
                Typelabel.Text = "GEB";
            }
            else if (type.Equals(".avi"))
            {
                Typelabel.Text = "AVI";
            }       
            Typepic.Parent = albumpic;
            Typepic.Location = new System.Drawing.Point(0, 126);
            Typepic.Name = "Typepic";
            Typepic.BackColor = System.Drawing.Color.Transparent;
            Typepic.Size = new System.Drawing.Size(163, 30);
            Typepic.TabStop = false;
            Typepic.Image = Properties.Resources.btype;

            Indexlabel.Parent = iconpic;
            Indexlabel.AutoSize = true;
            Indexlabel.Location = new System.Drawing.Point(8, 8);
            Indexlabel.Name = "indexlabel";
            Indexlabel.Font = new Font("微軟正黑體", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));                                            
            Indexlabel.Size = new System.Drawing.Size(35, 13);
            Indexlabel.ForeColor = System.Drawing.Color.White;
            Indexlabel.Text = index.ToString();
            return mypanel;
        }
    }
}
