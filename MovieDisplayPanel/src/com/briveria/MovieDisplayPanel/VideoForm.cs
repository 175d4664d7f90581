using System.Windows.Forms;

namespace com.briveria.MovieDisplayPanel
{
    /// <summary>
    /// Borderless full-screen form that takes pbVideo while the movie is in full screen.
    /// </summary>
    partial class VideoForm : Form
    {
        /// <summary>
        /// 0x0400 is WM_USER: the player posts these for the mouse over the video.
        /// </summary>
        public const int WM_USER_MOUSE_DOWN = 0x0400 + 64;
        public const int WM_USER_MOUSE_MOVE = 0x0400 + 65;

        private MovieDisplayPanelLauncher.IMovieControl movieControl = null;
        private MovieDisplayPanelLauncher.ISDLControl sdlControl = null;

        public VideoForm(displayPanelControl _control)
        {
            this.movieControl = _control;
            this.sdlControl = _control;
            InitializeComponent();
        }

        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
        {
            switch (keyData)
            {
                // Alt+F4 and Escape leave full screen instead of closing the form.
                case Keys.Alt | Keys.F4:
                case Keys.Escape:
                    this.movieControl.Fillscreen();
                    return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case VideoForm.WM_USER_MOUSE_DOWN:
                    this.sdlControl.SDL_FullScreen_MouseClick();
                    break;
                case VideoForm.WM_USER_MOUSE_MOVE:
                    this.sdlControl.SDL_Mouse_Move();
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }
    }
}
