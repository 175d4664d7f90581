/*
 * A Panel that draws double-buffered, which reduces flicker on redraw.
 */
using System.Windows.Forms;

namespace com.briveria.EpubDisplayPanel
{
    public class barpanel : Panel
    {
        public barpanel()
        {
            this.DoubleBuffered = true;
        }
    }
}
