/*
 * Lays out a split view with thumbnail and contents tabs on the left and one or two page images,
 * separated by a gap box, on the right, and hands every page, zoom, scroll and toolbar request to
 * the IPDFControl it is built with. When the right pane resizes, the page boxes are centred, or
 * pinned to the scrolled edge when they don't fit. Presses on a page box are counted by a 300 ms
 * timer, and the click action runs only if exactly one press fell in that window. A drag that
 * leaves a 10-pixel box sends scroll offsets and sets a flag that swallows the next deferred
 * click.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace com.briveria.PDFDisplayPanel
{
    internal partial class PDFDisplayPanel : UserControl
    {
        /// <summary>
        /// Spare width at or below this pins the pages to the left edge; above it, a fit-width
        /// layout subtracts it before halving, e.g. spare 40 gives Left 11 instead of 20.
        /// </summary>
        private const int bar_width = 18;    // contribute to picturebox.width + displaygap.width + picturebox2.width + displaygap.width

        /// <summary>
        /// Called without null checks by almost every handler, so it must be set.
        /// </summary>
        private IPDFControl control;

        /* double click */
        private Timer ClickTimer;
        /// <summary>
        /// Presses on either page box since the timer last fired.
        /// </summary>
        private int ClickCount;
        /// <summary>
        /// Last press, replayed by the timer tick as the click.
        /// </summary>
        private MouseEventArgs ClickBtn;
        private Object ClickSender;
        /// <summary>
        /// True only while the mouse is over the split container, so splitmove is not requested
        /// otherwise.
        /// </summary>
        private Boolean needinitThunb = false;

        /* move picturebox */
        private Boolean isDragging = false;
        /// <summary>
        /// Converted through this control, not the picture box; ScrollPage converts the same way,
        /// so the difference is just the mouse movement.
        /// </summary>
        private System.Drawing.Point mouseDownLoc;
        /// <summary>
        /// Press position in picture box coordinates, the centre of the 10-pixel dead zone.
        /// </summary>
        private System.Drawing.Point oldpoint = new System.Drawing.Point();
        private System.Drawing.Point scrollpoint;


        /// <summary>
        /// The control is stored before InitializeComponent, so any handler raised while the
        /// designer code sets sizes finds it set.
        /// </summary>
        public PDFDisplayPanel(IPDFControl _control)
        {
            control = _control;

            InitializeComponent();

            // Created once; presses within 300 ms of each other keep restarting it.
            if(ClickTimer == null)
            {
                ClickTimer = new Timer();
                ClickTimer.Interval = 300;
                ClickTimer.Tick += new EventHandler(ClickTimer_Tick);
            }

            tabControl1.GotFocus += tabControl1_GotFocus;
        }

        private void tabControl1_GotFocus(object sender, EventArgs e)
        {
            splitContainer1.Panel1.Focus();
        }

        /// <summary>
        /// Example, single page 500x700 in an 800x600 pane: dif_width 300, dif_height -100, so the
        /// page is pinned to the top, and its Left is 150, or 141 with fit width.
        /// </summary>
        public void splitContainer1_Panel2_SizeChanged(object sender, EventArgs e)
        {
            Boolean istwopage = control.GetIsTwopage();
            Control panel = (Control)sender;
            int dif_width, dif_height;
            Boolean needfitWidth = false;

            if (istwopage)
            {
                // Two-page spare width subtracts both pages and the gap.
                dif_width = panel.Width - pictureBox1.Width - pictureBox2.Width - DisplayGap.Width;
                // The taller page decides whether the pair fits vertically.
                int temp = pictureBox1.Height > pictureBox2.Height ? pictureBox1.Height : pictureBox2.Height;
                dif_height = panel.Height - temp;
            }
            else
            {
                dif_width = panel.Width - pictureBox1.Width;
                dif_height = panel.Height - pictureBox1.Height;
            }

            if (dif_height > 0)
            {
                pictureBox1.Top = (panel.Height - pictureBox1.Height) / 2;
                DisplayGap.Top = dif_height / 2;
                pictureBox2.Top = (panel.Height - pictureBox2.Height) / 2;
            }
            else
            {
                // Fit width is only consulted when the content is taller than the pane.
                if (control.GetNeedfitwidth())
                    needfitWidth = true;

                // Each page is tested on its own, so a shorter page can still be centred while the
                // taller one is pinned.
                if (panel.Height - pictureBox1.Height > 0)
                {
                    pictureBox1.Top = (panel.Height - pictureBox1.Height) / 2;
                    DisplayGap.Top = dif_height / 2;
                }
                else
                    pictureBox1.Top = DisplayGap.Top = PDFpanel.DisplayRectangle.Y + 3;

                if (panel.Height - pictureBox2.Height > 0)
                {
                    pictureBox2.Top = (panel.Height - pictureBox2.Height) / 2;
                    DisplayGap.Top = dif_height / 2;
                }
                else
                    DisplayGap.Top = pictureBox2.Top = PDFpanel.DisplayRectangle.Y + 3;
            }

            if (dif_width > bar_width) // dif_width > width of pictureBox1 + pictureBox2 + displaygap + displaygap(3.)
            {
                if (needfitWidth)
                {
                    pictureBox1.Left = (dif_width - bar_width) / 2;
                    needfitWidth = false;                    
                }
                else
                    pictureBox1.Left = dif_width / 2;

                // The gap and second page are placed 2 pixels apart in single-page mode too.
                DisplayGap.Left = pictureBox1.Right + 2;
                pictureBox2.Left = DisplayGap.Right + 2;
            }
            else
            {
                pictureBox1.Left = PDFpanel.DisplayRectangle.X + 3;
                DisplayGap.Left = pictureBox1.Right + 2;
                pictureBox2.Left = DisplayGap.Right + 2;
            }
        }

        public System.Drawing.Image DisplayImage
        {
            get { return pictureBox1.Image; }
            set { pictureBox1.Image = value; }
        }
        public System.Drawing.Image DisplayImage2
        {
            get { return pictureBox2.Image; }
            set { pictureBox2.Image = value; }
        }

        public System.Windows.Forms.FlowLayoutPanel Thumbpanel
        {
            get { return thumbPanel; }
            // Setting appends the given panel as a child of the thumbnail panel; it does not
            // replace it.
            set { thumbPanel.Controls.Add(value); }
        }

        public System.Windows.Forms.TreeView ContentTreeView
        {
            get { return contentsView; }
        }

        public PictureBox Displaygap
        {
            get { return DisplayGap; }
        }

        public PictureBox Displaypage1
        {
            get { return pictureBox1; }
        }
        public PictureBox Displaypage2
        {
            get { return pictureBox2; }
        }

        private void contentsView_MouseEnter(object sender, EventArgs e)
        {
        }

        private void thumbPanel_MouseEnter(object sender, EventArgs e)
        {
            thumbPanel.Focus();
        }

        private void splitContainer1_MouseEnter(object sender, EventArgs e)
        {
            needinitThunb = true;
        }

        private void splitContainer1_MouseLeave(object sender, EventArgs e)
        {
            needinitThunb = false;
        }

        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Only forwarded while the mouse is over the split container.
            if (needinitThunb) // when tab == thumb and left side scrolling
                control.splitmove();
        }

        private void PDFpanel_MouseEnter(object sender, EventArgs e)
        {
            PDFpanel.Focus();
        }

        private void splitContainer1_Resize(object sender, EventArgs e)
        {
            // Passes this control's size, not the split container's.
            control.Resize(this.Width, this.Height);
            
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            control.tabcontrol_SelectedChange();
        }

        private void thumbPanel_Scroll(object sender, ScrollEventArgs e)
        {
            // Re-runs the flow layout after every scroll step.
            thumbPanel.PerformLayout();
        }

        /// <summary>
        /// Handles clicks on the grey area around the pages: with width 500, X below 100 goes back,
        /// X above 400 goes forward, the middle does nothing.
        /// </summary>
        private void PDFpanel_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                control.SwithToolbar();
            }
            else if (e.Button == MouseButtons.Left)
            {
                if (PDFpanel.Width / 5 > e.X)
                {
                    control.PreviousPage();
                }
                else if (e.X > PDFpanel.Width - PDFpanel.Width / 5)
                {
                    control.NextPage();
                }
            }
        }

        /// <summary>
        /// Disabling and re-enabling the timer restarts its 300 ms countdown, so a second press
        /// within the window raises ClickCount to 2 and the tick then drops the click.
        /// </summary>
        private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            /* dragging */
            mouseDownLoc = this.PointToScreen(e.Location);
            oldpoint = e.Location;
            // Cleared on each press; only a drag after this press will suppress its click.
            isDragging = false;

            ClickBtn = e;
            ClickSender = sender;
            ClickTimer.Enabled = false;
            ClickCount++;
            ClickTimer.Enabled = true;
        }

        private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                scrollpoint = e.Location;
                // The dead zone is exclusive: moving 10 pixels on either axis starts scrolling.
                if (!(scrollpoint.X < (oldpoint.X + 10) &&
                       scrollpoint.X > (oldpoint.X - 10) &&
                       scrollpoint.Y < (oldpoint.Y + 10) &&
                       scrollpoint.Y > (oldpoint.Y - 10)))
                {
                    ScrollPage(sender, e);
                }
            }
        }

        private void pictureBox2_MouseDown(object sender, MouseEventArgs e)
        {
            mouseDownLoc = this.PointToScreen(e.Location);
            oldpoint = e.Location;
            isDragging = false;

            ClickBtn = e;
            ClickSender = sender;
            ClickTimer.Enabled = false;
            ClickCount++;
            ClickTimer.Enabled = true;
        }

        private void pictureBox2_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                scrollpoint = e.Location;
                if (!(scrollpoint.X < (oldpoint.X + 10) &&
                       scrollpoint.X > (oldpoint.X - 10) &&
                       scrollpoint.Y < (oldpoint.Y + 10) &&
                       scrollpoint.Y > (oldpoint.Y - 10)))
                {
                    ScrollPage(sender, e);
                }
            }
        }

        /// <summary>
        /// dx and dy are the total offset since the press, not per move; moving the mouse left or
        /// up gives positive values.
        /// </summary>
        private void ScrollPage(object sender, MouseEventArgs e)
        {
            isDragging = true;

            System.Drawing.Point panelLocation = this.PointToScreen(e.Location);

            int dx = mouseDownLoc.X - panelLocation.X;
            int dy = mouseDownLoc.Y - panelLocation.Y;

            control.ScrollPage(dx, dy);
        }

        /// <summary>
        /// Fires 300 ms after the last press; counts of two or more are discarded without action.
        /// </summary>
        private void ClickTimer_Tick(System.Object sender, System.EventArgs e)
        {
            ClickTimer.Enabled = false;
            if (ClickCount <= 1)
            {
                // Tag "1" is pictureBox1; any other tag goes to the second page handler.
                if ((ClickSender as Control).Tag.ToString().Equals("1"))
                    pictureBox1_MouseClick(ClickSender, ClickBtn);
                else
                    pictureBox2_MouseClick(ClickSender, ClickBtn);
            }

            ClickBtn = null;
            ClickCount = 0;
        }

        private void pictureBox1_MouseClick(object sender, MouseEventArgs e)
        {
            // A drag since the press consumes this click and clears the flag.
            if (isDragging)
            {
                isDragging = false;
                return;
            }

            if (e.Button == MouseButtons.Right)
            {
                control.SwithToolbar();
            }
            else if (e.Button == MouseButtons.Left)
            {
                Boolean istwopage = control.GetIsTwopage();
                int parentWidth = (sender as Control).Parent.Width;
                // Adding the box's Left gives the X position within PDFpanel.
                int clickX = e.X + (sender as Control).Left;

                // Outside fullscreen, clicks in the pane's outer fifths turn the page and skip
                // zooming.
                if (!control.GetIsFullscreen())
                {

                    if (PDFpanel.Width / 5 > clickX)
                    {
                        control.PreviousPage();
                        return;
                    }
                    else if (clickX > PDFpanel.Width - PDFpanel.Width / 5)
                    {
                        control.NextPage();
                        return;
                    }
                }

                // isLeftzone is true for a click in the parent's left fifth.
                System.Boolean isLeftzone = clickX <= parentWidth * 0.2;
                Boolean isInHotzone = false;

                // Example, parent width 500: two-page mode counts X up to 100 as hot; single page
                // also counts X from 400.
                if (istwopage)
                    isInHotzone = clickX <= parentWidth * 0.2;
                else
                    isInHotzone = (clickX <= parentWidth * 0.2 || clickX >= parentWidth * 0.80);

                // The location passed is relative to the picture box, unlike the second page
                // handler.
                control.Autozoom(e.Location, isInHotzone, isLeftzone);
            }
        }

        private void pictureBox2_MouseClick(object sender, MouseEventArgs e)
        {
            if (isDragging)
            {
                isDragging = false;
                return;
            }

            if (e.Button == MouseButtons.Right)
            {
                control.SwithToolbar();
            }
            else if (e.Button == MouseButtons.Left)
            {
                Boolean istwopage = control.GetIsTwopage();
                int parentWidth = (sender as Control).Parent.Width;
                int clickX = e.X + (sender as Control).Left;

                if (!control.GetIsFullscreen())
                {

                    if (PDFpanel.Width / 5 > clickX)
                    {
                        control.PreviousPage();
                        return;
                    }
                    else if (clickX > PDFpanel.Width - PDFpanel.Width / 5)
                    {
                        control.NextPage();
                        return;
                    }
                }

                // In single-page mode isInHotzone stays false; in two-page mode only the right
                // fifth counts.
                System.Boolean isLeftzone = clickX <= parentWidth * 0.2;
                Boolean isInHotzone = false;

                if (istwopage)
                    isInHotzone = (clickX >= parentWidth * 0.80);

                System.Drawing.Point pointPDFpanel;

                Point tempPoint = (sender as Control).Location;
                // X is moved into PDFpanel coordinates while Y stays relative to the box.
                pointPDFpanel = new Point(tempPoint.X + e.Location.X, e.Location.Y);


                control.Autozoom(pointPDFpanel, isInHotzone, isLeftzone);
            }
        }

        // A FlowLayoutPanel without the default scrolling to the control that gets the focus
        private class MyPanel : System.Windows.Forms.FlowLayoutPanel
        {
            /// <summary>
            /// Double buffering cuts flicker when thumbnails redraw during scrolling.
            /// </summary>
            public MyPanel()
            {
                this.DoubleBuffered = true;
            }

            // Keeps the scroll position as it is instead of scrolling the control into view
            protected override Point ScrollToControl(Control activeControl)
            {
                // 傳回捲軸左上角座標
                return this.AutoScrollPosition;
            }
        }
        /// <summary>
        /// Double-buffered panel; the designer gives it a yellow back colour with alpha 100 and
        /// hides it.
        /// </summary>
        public class Highlightpanel: System.Windows.Forms.Panel
        {
            public Highlightpanel()
            {
                this.DoubleBuffered = true;
            }
        }
    }
}
