/*
 * Borderless 194x62 form showing two picture boxes, placed wherever its Location points.
 */
using System.Windows.Forms;

namespace com.briveria.PDFDisplayPanel
{
    public partial class SoundBookTag : Form
    {
        public SoundBookTag()
        {
            InitializeComponent();
        }
    }
}
