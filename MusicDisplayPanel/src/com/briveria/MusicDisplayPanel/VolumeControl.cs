/*
 * A pop-up form holding the volume slider. It passes the slider's value, and the pointer's hover
 * and leave, on to the shared control, which positions and hides the form.
 */
using System;
using System.Windows.Forms;
namespace com.briveria.MusicDisplayPanel
{
    internal partial class VolumeControl : Form
    {
        private IInternalControl control;

        public VolumeControl(IInternalControl _control)
        {
            InitializeComponent();
            control = _control;
        }

        private void volprogressbar_ValueChanged(object sender, decimal value)
        {
            // The slider's decimal value is truncated to an int, within its 0-100 range.
            control.vol_valueChange((int)value);
        }

        private void volprogressbar_MouseHover(object sender, EventArgs e)
        {
            control.volFormvisable();
        }

        private void volprogressbar_MouseLeave(object sender, EventArgs e)
        {
            control.volFormhide();
        }

        /// <summary>
        /// Closing this form ends the whole application; the control hides it instead.
        /// </summary>
        private void VolumeControl_FormClosed(object sender, FormClosedEventArgs e)
        {
            Application.Exit();
        }
    }
}
