/*
 * A user control that shows video in a picture box inside a docked panel and reports each change
 * of its size to its displayPanelControl.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace com.briveria.FlashDisplayPanel
{
    partial class displayPanel : UserControl
    {
        private displayPanelControl control;

        public displayPanel(displayPanelControl _control)
        {
            this.control = _control;
            InitializeComponent();
        }

        private void displayPanel_Resize(object sender, EventArgs e)
        {
            // The controller gets the new width and height on every resize.
            this.control.Resize(this.Width, this.Height);
        }

        private void displayPanel_LocationChanged(object sender, EventArgs e)
        {
            Point point = this.Location;
        }
    }
}
