/*
 * A panel whose only change is double buffering, to reduce flicker.
 */
using System.Windows.Forms;
using ID3;

namespace com.briveria.player
{
    public class btpanel:Panel
    {
        public btpanel()
        {
            DoubleBuffered = true;
        }
    }
}
