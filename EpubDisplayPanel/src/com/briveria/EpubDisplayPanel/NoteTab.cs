using System.Drawing;
using System.Windows.Forms;

namespace com.briveria.EpubDisplayPanel
{
    /// <summary>
    /// The bookmark's tab: shows how many notes lie on the page in view.
    /// </summary>
    public class NoteTab : PictureBox
    {
        /// <summary>
        /// Number of notes on the page shown; -1 until the first check.
        /// </summary>
        public int count;

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            if (count > 0)
            {
                TextRenderer.DrawText(pe.Graphics, count.ToString(), this.Font, this.ClientRectangle, Color.Black, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }
    }
}
