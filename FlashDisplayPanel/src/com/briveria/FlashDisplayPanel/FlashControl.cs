/*
 * A small borderless, half-transparent form of four picture-box buttons (previous, play, stop,
 * next) that passes each click and the Escape key to an IFlashControl. Only the play button's
 * picture is changed here: the play handler takes whatever image the controller returns, and the
 * stop handler puts the normal play picture back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace com.briveria.FlashDisplayPanel
{
    partial class FlashControl : Form
    {
        private IFlashControl control;
        public FlashControl(IFlashControl _control)
        {
            InitializeComponent();
            // Gray matches the form's BackColor, so the background is see-through and only the
            // buttons show.
            this.TransparencyKey = Color.Gray;
            this.control = _control;
        }

        private void pbFSPlay_MouseClick(object sender, MouseEventArgs e)
        {
            // Right and middle clicks are ignored; only the other buttons reach the controller.
            if (e.Button == MouseButtons.Right || e.Button == MouseButtons.Middle)
            {
                return;
            }
            Image img = this.control.Btplayclick();
            // A null image leaves the current play picture in place.
            if (img != null)
            {
                pbFSPlay.Image = img;
            }

        }

        private void pbFSStop_MouseClick(object sender, MouseEventArgs e)
        {
            // The play picture is reset before Stop is called, so the button shows the normal play
            // state after stopping.
            pbFSPlay.Image = global::com.briveria.FlashDisplayPanel.Properties.Resources.FSCP_Btn_Play_Normal;
            this.control.Stop();
        }

        private void pbFSNext_Click(object sender, EventArgs e)
        {
            this.control.Next();
        }

        private void pbFSPre_Click(object sender, EventArgs e)
        {
            this.control.Previous();
        }

        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Escape:
                    this.control.Fillscreen();
                    // Returning true marks Escape as handled, so it goes no further.
                    return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }



        private void FlashControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Alt && e.KeyCode == Keys.F4)
            {
                e.Handled = true;
                // Alt+F4 ends the whole application, not just this form.
                Application.Exit();
            }
        }
    }
}
