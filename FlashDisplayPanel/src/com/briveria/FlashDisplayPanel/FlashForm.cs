/*
 * A borderless, maximized form that hosts the video picture box and handles keys for the
 * IFlashControl it is given. Escape and Alt+F4 are passed to the controller's Fillscreen, and
 * Windows keys show the taskbar again while the form is maximized. Window messages in the WM_USER
 * range (0x0400) are filtered in WndProc, and ShowTaskbar finds the taskbar window by its class
 * name to show or hide it.
 */
using System.Windows.Forms;

namespace com.briveria.FlashDisplayPanel
{
    partial class FlashForm : Form
    {
        /// <summary>
        /// WM_USER (0x0400) plus offsets, so 0x0400 + 64 is 1088.
        /// </summary>
        public const int WM_USER_MOUSE_DOWN = 0x0400 + 64;
        public const int WM_USER_MOUSE_MOVE = 0x0400 + 65;
        public const int WM_USER_KEY_ESCAPE = 0x0400 + 80;

        public bool isFSControlFormOpening = false;
        public bool isWinKeyPressed = false;
        public bool alreadyWindowsSticked = false;

        public int distance_X = 0;
        public int distance_Y = 0;
        public bool isLeftSticked = false;
        public bool isRightSticked = false;
        public bool isTopSticked = false;
        public bool isDownSticked = false;

        public bool isCursorShow = true;

        /// <summary>
        /// ShowWindow command values: 5 shows the window, 0 hides it.
        /// </summary>
        public const int SW_SHOW = 5;
        public const int SW_HIDE = 0;

        [System.Runtime.InteropServices.DllImportAttribute("User32.dll", EntryPoint = "FindWindow")]
        private static extern int FindWindow(string lpClassName, string lpWindowName);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "ShowWindow")]
        private static extern bool ShowWindow(int hWnd, int nCmdShow);

        public void ShowTaskbar(bool visible)
        {

            // Get the taskbar handle
            int taskBarWindow = FindWindow("Shell_TrayWnd", null);
            // FindWindow returns 0 when no taskbar window exists; nothing is done then.
            if (taskBarWindow != 0)
            {
                if (visible)
                    ShowWindow(taskBarWindow, SW_SHOW);
                else
                    ShowWindow(taskBarWindow, SW_HIDE);
            }

        }

        private IFlashControl flashControl = null;
        public FlashForm(IFlashControl _flashControl)
        {
            // The controller is stored before InitializeComponent runs.
            this.flashControl = _flashControl;
            InitializeComponent();
        }

        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.LWin:
                case Keys.RWin:
                    // The taskbar is shown only while maximized. Either way the flag is set and
                    // the key is consumed, so Windows keys are not processed further here.
                    if (this.WindowState == FormWindowState.Maximized)
                    {
                        ShowTaskbar(true);
                    }
                    this.isWinKeyPressed = true;
                    return true;
                // Alt+F4 is caught here and sent to Fillscreen. Returning true stops the default
                // handling from closing the form.
                case Keys.Alt | Keys.F4:
                case Keys.Escape:
                    this.isWinKeyPressed = false;
                    this.flashControl.Fillscreen();
                    return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // The mouse-down and mouse-move messages are swallowed: base.WndProc never sees
                // them.
                case FlashForm.WM_USER_MOUSE_DOWN:
                    {
                        break;
                    }
                case FlashForm.WM_USER_MOUSE_MOVE:
                    {
                        break;
                    }
                case FlashForm.WM_USER_KEY_ESCAPE:
                    {
                        // The flag is cleared only while maximized; in any other state this
                        // message is dropped with no effect.
                        if (this.WindowState == FormWindowState.Maximized)
                        {
                            this.isWinKeyPressed = false;
                        }
                        break;
                    }
                default:
                    {
                        // Every message not listed above gets normal handling.
                        base.WndProc(ref m);
                        break;
                    }
            }
        }
    }
}
