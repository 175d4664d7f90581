/*
 * Two double-buffered controls. The grid paints its background as the matching slice of the
 * background image of the control three levels up, so it looks see-through over that image.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;

namespace com.briveria.MusicDisplayPanel
{
    class controlpanel : Panel
    {
        public controlpanel()
        {
            this.DoubleBuffered = true;
        }
    }
    class mydatagridview : DataGridView
    {
        Point bgOffset = new Point();
        
        public mydatagridview()
        {
            this.DoubleBuffered = true;
        }
       
        /// <summary>
        /// Repaints the whole grid on each scroll, so the background slice is drawn again in its
        /// fixed place instead of moving with the rows.
        /// </summary>
        protected override void OnScroll(ScrollEventArgs e)
        {            
            this.Refresh();
            base.OnScroll(e);                     
        }
        protected override void PaintBackground(Graphics graphics, Rectangle clipBounds, Rectangle gridBounds)
        {

            base.PaintBackground(graphics, clipBounds, gridBounds);
            // Computed on the first paint as the parent's location plus the grid's own: (10,20)
            // and (5,5) give (15,25). It stays fixed afterwards unless that sum is (0,0).
            if (bgOffset == new Point(0, 0))
            {
                bgOffset = new Point(this.Parent.Location.X + this.Location.X, this.Parent.Location.Y + this.Location.Y);
            }
            Rectangle bgRect = new Rectangle(bgOffset.X, bgOffset.Y, this.Width,this.Height );
            Rectangle destRect = new Rectangle(0, 0, bgRect.Width, bgRect.Height);
            Rectangle parentRect = ((this.Parent as Panel).Parent as Panel).Parent.ClientRectangle;
            // The ancestor's image is first stretched to that ancestor's client size, so the slice
            // is cut from the same pixels the ancestor shows.
            Bitmap parentImage = new Bitmap(parentRect.Width, ((this.Parent as Panel).Parent as Panel).Parent.ClientRectangle.Height);
            using (Graphics g = Graphics.FromImage(parentImage))
            {
                g.DrawImage(((this.Parent as Panel).Parent as Panel).Parent.BackgroundImage, ((this.Parent as Panel).Parent as Panel).Parent.ClientRectangle);
            }
            graphics.DrawImage(parentImage, destRect, bgRect, GraphicsUnit.Pixel);
            parentImage.Dispose();
            SetCellsTransparent();

        }
        public void SetCellsTransparent()
        {
            this.EnableHeadersVisualStyles = false;
            this.ColumnHeadersDefaultCellStyle.BackColor = Color.Transparent;
            this.RowHeadersDefaultCellStyle.BackColor = Color.Transparent;
            foreach (DataGridViewColumn c in this.Columns)
            {
                c.DefaultCellStyle.BackColor = Color.Transparent;
            }
        }

    }
}
