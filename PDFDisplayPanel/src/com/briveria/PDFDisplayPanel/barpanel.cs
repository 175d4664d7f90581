/*
 * A panel with double buffering enabled to reduce flicker during repaints.
 */
using System.Windows.Forms;

namespace com.briveria.PDFDisplayPanel
{
    public class barpanel : System.Windows.Forms.Panel
    {
        public barpanel()
        {
            this.DoubleBuffered = true;
        }
    }
}
