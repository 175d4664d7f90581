/*
 * A progress bar that paints itself; UserPaint makes OnPaint run instead of the native drawing.
 */
using System.Drawing;
using System.Windows.Forms;

namespace com.briveria.player
{
    public class NewProgressBar : ProgressBar
    {
        public NewProgressBar()
        {
            this.SetStyle(ControlStyles.UserPaint, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle rec = e.ClipRectangle;

            // The fill is scaled by Value/Maximum; with a clip width of 200 and Value at half of
            // Maximum, the fill is 98 pixels wide. It is then inset 2 pixels from the top and
            // left.
            rec.Width = (int)(rec.Width * ((double)Value / Maximum)) - 2;
            if (ProgressBarRenderer.IsSupported)
                ProgressBarRenderer.DrawHorizontalBar(e.Graphics, e.ClipRectangle);
            rec.Height = rec.Height - 4;
            e.Graphics.FillRectangle(Brushes.Orange, 2, 2, rec.Width, rec.Height);
        }
    }
}
