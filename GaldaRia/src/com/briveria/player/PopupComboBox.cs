/*
 * Replaces a combo box's built-in list with a Popup that hosts any control. The constructor
 * shrinks the native list to 1 by 1 pixel and turns off integral height. Setting DropDownControl
 * wraps the control in a Popup 90 pixels high. WndProc takes over the drop-down notification and
 * calls ShowDropDown instead of passing it to the base class, and it ignores requests made within
 * 500 ms of the popup's LastClosedTimeStamp.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms;
using Support.UI;

namespace com.briveria.player
{
    [ToolboxBitmap(typeof(ComboBox))]
    [ToolboxItem(true)]
    [ToolboxItemFilter("System.Windows.Forms")]
    [Description("Displays an editable text box with a drop-down list of permitted values.")]
    public class PopupComboBox : ComboBox
    {
        private const int WM_REFLECT_COMMAND = 0x2111;
        private System.ComponentModel.IContainer components;
        protected Popup dropDown;
        private Control dropDownControl;
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (dropDown != null)
                {
                    dropDown.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PopupComboBox
            // 
            this.ResumeLayout(false);
        }

        public PopupComboBox()
        {
            InitializeComponent();
            // The chained assignment sets both the list height and width to 1, so the native list
            // has almost no visible area.
            DropDownHeight =
            DropDownWidth = 1;
            IntegralHeight = false;
        }
        #region Public Properties
        public Control DropDownControl
        {
            get { return dropDownControl; }
            set
            {
                // Assigning the same control again returns here, so no second Popup is built.
                if (dropDownControl == value)
                    return;

                dropDownControl = value;
                dropDown = new Popup(value);
                // The width stays whatever Popup chose, and only the height is fixed at 90.
                dropDown.Size = new Size(dropDown.Width, 90);
            }
        }
        #endregion

        #region Public Methods
        public void ShowDropDown()
        {
            if (dropDown != null)
                dropDown.Show(this);
        }
        #endregion

        #region Protected Methods
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            // A reflected command whose high word is 7 is taken over, and all other messages go to
            // the base class. Before DropDownControl is set there is no popup to show.
            if (m.Msg == WM_REFLECT_COMMAND && NativeMethods.HIWORD(m.WParam) == 7)
            {
                if (dropDown == null)
                    return;
                // For example, a request 300 ms after LastClosedTimeStamp gives TotalMilliseconds
                // of 300 and is dropped, while one at 600 ms opens the popup.
                TimeSpan sp = DateTime.Now.Subtract(dropDown.LastClosedTimeStamp);
                if (sp.TotalMilliseconds > 500)
                    ShowDropDown();
            }
            else
                base.WndProc(ref m);
        }
        #endregion
    }
}
