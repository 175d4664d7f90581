/*
 * Displays a rendered page in a picture box inside a gray docked panel, with hidden highlight and
 * auto-zoom overlays placed above it. Left-button drags on the picture box become total offsets
 * sent to IEPUBControl.ScrollPage, and size changes of the panel are sent to IEPUBControl.Resize.
 * The inner displaypanel turns window messages from the renderer into ISDLControl calls. Two hosts
 * are involved: the IEPUBControl passed to the constructor, and an ISDLControl that must be
 * assigned to displaypanel separately before messages arrive.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace com.briveria.EpubDisplayPanel
{
    class EPUBDisplayPanel : UserControl
    {
        class MyPanel : FlowLayoutPanel
        {
            public MyPanel()
            {
                this.DoubleBuffered = true;
            }
        }
        /// <summary>
        /// Double buffering lets the semi-transparent yellow overlay repaint without flicker over
        /// the page image.
        /// </summary>
        public class Highlightpanel : Panel
        {
            public Highlightpanel()
            {
                this.DoubleBuffered = true;
            }
        }

        private const int bar_width = 18;
        private IEPUBControl control;
        /// <summary>
        /// Written only by the splitter MouseEnter and MouseLeave handlers and read only by
        /// splitContainer1_SplitterMoved.
        /// </summary>
        private bool needinitThunb;

        /// <summary>
        /// Holds the screen position of the last left press. It is not updated during a drag,
        /// because every move is measured against this same point.
        /// </summary>
        Point mouseDownLoc;

        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.PictureBox pictureBox1;
        public displaypanel EPUBpanel;
        public Highlightpanel Drawpanel;
        public System.Windows.Forms.Panel autozoom;

        /// <summary>
        /// The host is stored before InitializeComponent because that method wires SizeChanged to a
        /// handler that calls control.Resize, and docking during setup can already raise it.
        /// </summary>
        public EPUBDisplayPanel(IEPUBControl _control)
        {
            control = _control;
            InitializeComponent();
        }

        /// <summary>
        /// With the AutoSize mode set in InitializeComponent, assigning an image resizes the
        /// picture box to the image, which is what makes dragging to scroll meaningful.
        /// </summary>
        public System.Drawing.Image DisplayImage
        {
            get
            {
                return pictureBox1.Image;
            }
            set
            {
                this.pictureBox1.Image = value;
            }
        }
        public PictureBox Displaypage1
        {
            get
            {
                return this.pictureBox1;
            }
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
            // The flag is set only while the pointer is over the splitter area, so only moves made
            // by the user reach the host, not moves caused by layout.
            if (needinitThunb == true)
            {
                control.splitmove();
            }

        }
        private void splitContainer1_Resize(object sender, EventArgs e)
        {
            
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            control.tabcontrol_SelectedChange();
        }

        private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Stored in screen coordinates so the drag offset stays correct even if the
                // picture box moves while scrolling.
                mouseDownLoc = pictureBox1.PointToScreen(e.Location);
            }
        }

        private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            
            // Moves with no left button held are ignored, so plain hovering never scrolls and
            // ScrollPage only runs after a press has set mouseDownLoc.
            if (e.Button == MouseButtons.Left)
            {
                ScrollPage(sender, e);
            }
        }

        private void ScrollPage(object sender, MouseEventArgs e)
        {
            Point mouseMoveLoc = pictureBox1.PointToScreen(e.Location);

            // Offsets are measured from the press point, not the previous move, so each call
            // passes the total drag so far. Dragging right by 20 pixels gives offsetX = -20.
            int offsetX = mouseDownLoc.X - mouseMoveLoc.X;
            int offsetY = mouseDownLoc.Y - mouseMoveLoc.Y;


            control.ScrollPage(offsetX, offsetY);
        }

        private void EPUBpanel_SizeChanged(object sender, EventArgs e)
        {
            // Relies on the sender being a control; the handler is wired only to EPUBpanel.
            Control ctr = sender as Control;
            // Passes the panel's outer size. At design size that is 432 by 195, because the panel
            // fills the user control.
            control.Resize(ctr.Width, ctr.Height);
            // Forces an immediate repaint after the host has resized the page.
            EPUBpanel.Update();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Overlays are added before pictureBox1, and WinForms keeps the first-added child on top,
        /// so autozoom and Drawpanel paint over the page once made visible.
        /// </summary>
        private void InitializeComponent()
        {
            this.EPUBpanel = new displaypanel();
            this.autozoom = new System.Windows.Forms.Panel();
            this.Drawpanel = new Highlightpanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.EPUBpanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // EPUBpanel
            // 
            this.EPUBpanel.BackColor = System.Drawing.Color.Gray;
            this.EPUBpanel.Controls.Add(this.autozoom);
            this.EPUBpanel.Controls.Add(this.Drawpanel);
            this.EPUBpanel.Controls.Add(this.pictureBox1);
            this.EPUBpanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EPUBpanel.Location = new System.Drawing.Point(0, 0);
            this.EPUBpanel.Name = "EPUBpanel";
            this.EPUBpanel.Size = new System.Drawing.Size(432, 195);
            this.EPUBpanel.TabIndex = 3;
            this.EPUBpanel.SizeChanged += new System.EventHandler(this.EPUBpanel_SizeChanged);
            // 
            // autozoom
            // 
            this.autozoom.BackColor = System.Drawing.Color.Transparent;
            this.autozoom.Location = new System.Drawing.Point(38, 34);
            this.autozoom.Name = "autozoom";
            this.autozoom.Size = new System.Drawing.Size(25, 24);
            this.autozoom.TabIndex = 4;
            this.autozoom.Visible = false;
            // 
            // Drawpanel
            // 
            this.Drawpanel.BackColor = System.Drawing.Color.FromArgb(100, 255, 255, 0);
            this.Drawpanel.Location = new System.Drawing.Point(96, 59);
            this.Drawpanel.Name = "Drawpanel";
            this.Drawpanel.Size = new System.Drawing.Size(200, 100);
            this.Drawpanel.TabIndex = 3;
            this.Drawpanel.Visible = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(3, 3);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(1024, 768);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Tag = "1";
            this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
            this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
            // 
            // EPUBDisplayPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.EPUBpanel);
            this.Name = "EPUBDisplayPanel";
            this.Size = new System.Drawing.Size(432, 195);
            this.EPUBpanel.ResumeLayout(false);
            this.EPUBpanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Receives custom messages posted by the native renderer and forwards them to the host
    /// interface; anything unhandled goes to the normal window procedure.
    /// </summary>
    internal class displaypanel : System.Windows.Forms.Panel
    {
        /// <summary>
        /// Dispatch in WndProc depends only on these numeric ids, so they must stay equal to the
        /// values the renderer posts. WM_SETFOCUS uses the standard Win32 value.
        /// </summary>
        public const int WM_USER_MOUSE_DOWN = 1088;
        public const int WM_USER_MOUSE_MOVE = 1089;
        public const int WM_USER_MOUSE_UP = 1090;
        public const int WM_USER_RIGHT_MOUSE_DOWN = 1091;
        public const int WM_USER_RIGHT_MOUSE_UP = 1092;
        public const int WM_USER_KEY_ESC_DOWN = 1093;
        public const int WM_USER_KEY_ESC_UP = 1094;
        public const int WM_USER_KEY_PAGEUP = 1105;
        public const int WM_USER_KEY_PAGEDOWN = 1106;
        public const int WM_USER_VIEW_CHANGED = 1120;
        public const int WM_USER_VIEW_SCROLLED = 1136;
        public const int WM_SETFOCUS = 7;
        /// <summary>
        /// Stays null until isdlControl is assigned.
        /// </summary>
        ISDLControl control;


        protected override void WndProc(ref Message msg)
        {
            int pagenum;
            switch (msg.Msg)
            {
                case WM_USER_MOUSE_DOWN:
                    this.control.SDL_Mouse_Down();
                    break;
                case WM_USER_MOUSE_UP:
                    this.control.SDL_Mosue_Up();
                    break;
                case WM_USER_MOUSE_MOVE:
                    this.control.SDL_Mouse_Move();
                    break;
                case WM_USER_RIGHT_MOUSE_DOWN:
                    this.control.SDL_Mouse_RightDown();
                    break;
                case WM_USER_RIGHT_MOUSE_UP:
                    this.control.SDL_Mouse_RightUp();
                    break;
                case WM_USER_KEY_ESC_DOWN:
                    // Only the key-down message acts, so one Escape press produces exactly one
                    // SDL_FullScreen call.
                    this.control.SDL_FullScreen();
                    break;
                case WM_USER_KEY_ESC_UP:
                    // Swallowed on purpose so the key release does not reach the default
                    // procedure.
                    break;
                case WM_SETFOCUS:
                    // Focus messages are consumed here and do not reach base.WndProc, so default
                    // focus handling is skipped for this panel.
                    this.control.EpubState = 2;
                    break;
                case WM_USER_KEY_PAGEUP:
                    this.control.SDL_Page_Up();
                    break;
                case WM_USER_KEY_PAGEDOWN:
                    this.control.SDL_Page_Down();
                    break;
                case WM_USER_VIEW_CHANGED:
                    // Only the low 16 bits of WParam carry the page number, so values above 65535
                    // wrap.
                    pagenum =(int) (msg.WParam.ToInt64() & 0xFFFF);
                    this.control.SDL_ViewChanged(pagenum);
                    break;
                case WM_USER_VIEW_SCROLLED:
                    this.control.SDL_ViewScrolled();
                    break;
                default:
                    base.WndProc(ref msg);
                    break;
            }
        }

        /// <summary>
        /// Must be set before the renderer posts any message; WndProc calls the control without a
        /// null check.
        /// </summary>
        public ISDLControl isdlControl
        {
            set 
            {
                control = value;
            }
        }
    }

}
