/*
 * A child control painted as a see-through yellow box. It can be created at a given point and
 * size, or left for the caller to place. Besides its bounds it carries four fractional position
 * and size values and two integers. These are only stored, and nothing in the class uses them to
 * change its Location or Size. Its window style is altered so that its painting is not clipped
 * around child windows.
 */
using System.Drawing;    
using System.Windows.Forms; 
         
namespace com.briveria.PDFDisplayPanel
{
    public class UserRectangle:UserControl
    {
        /// <summary>
        /// These are stored values only; setting them does not move or resize the control.
        /// </summary>
        private double XPercentage;
        private double YPercentage;
        private double WidthPercentage;
        private double HeighPercentage;
        private int penNumber;
        private int _indexinpage;
        private System.ComponentModel.IContainer components;

        public UserRectangle(Point pt, Size size)
        {
            InitializeComponent();
            this.Location = pt;
            this.Size = size;
            // Alpha 100 out of 255 makes the box about 39% opaque. This line must come after
            // InitializeComponent, which sets solid yellow.
            this.BackColor = Color.FromArgb(100, Color.Yellow);
        }

        public UserRectangle()
        {
            InitializeComponent();
            // This gives the same see-through yellow as the other constructor. The position and
            // size are left at their defaults until a caller sets them.
            this.BackColor = Color.FromArgb(100, Color.Yellow);
        }

        #region property

        public double XP
        {
            get
            {
                return XPercentage;
            }
            set
            {
                XPercentage = value;
            }
        }

        public double YP
        {
            get
            {
                return YPercentage;
            }
            set
            {
                YPercentage = value;
            }
        }

        public double WP
        {
            get
            {
                return WidthPercentage;
            }
            set
            {
                WidthPercentage = value;
            }
        }

        public double HP
        {
            get
            {
                return HeighPercentage;
            }
            set
            {
                HeighPercentage = value;
            }
        }

        public int number
        {
            get
            {
                return penNumber;
            }
            set
            {
                penNumber = value;
            }
        }

        public int indexinPage
        {
            get
            {
                return _indexinpage;
            }
            set
            {
                _indexinpage = value;
            }
        }

      
      
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// CreateParams is read when the window handle is created, so a change here only takes
        /// effect on a new handle.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.Style &= ~0x02000000;  // Turn off WS_CLIPCHILDREN
                return cp;
            }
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
		/// The solid yellow set here is always replaced by each constructor once this method
		/// returns.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// UserRectangle
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Yellow;
			this.DoubleBuffered = true;
			this.Name = "UserRectangle";
			this.ResumeLayout(false);

		}
		#endregion

		

		
    }
}
