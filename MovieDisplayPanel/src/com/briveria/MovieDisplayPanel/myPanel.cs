using System.Windows.Forms;

namespace com.briveria.MovieDisplayPanel
{
    /// <summary>
    /// Parent of the player's window: receives the messages the player posts for the mouse over
    /// the video and hands them to the control.
    /// </summary>
    class myPanel : Panel
    {
        public const int WM_USER_MOUSE_DOWN = 0x0400 + 64;
        public const int WM_USER_MOUSE_MOVE = 0x0400 + 65;
        MovieDisplayPanelLauncher.ISDLControl control;

        public MovieDisplayPanelLauncher.ISDLControl isdlControl
        {
            set
            {
                control = value;
            }
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_USER_MOUSE_DOWN:
                    this.control.SDL_FullScreen_MouseClick();
                    break;
                case WM_USER_MOUSE_MOVE:
                    this.control.SDL_Mouse_Move();
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }
    }
}
