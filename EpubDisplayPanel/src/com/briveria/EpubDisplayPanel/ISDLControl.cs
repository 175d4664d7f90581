/*
 * Mouse, full-screen, view and paging entry points, plus a readable and writable integer
 * EpubState.
 */
namespace com.briveria.EpubDisplayPanel
{
    interface ISDLControl
    {
        //滑鼠動作，目前開放給SDL使用
        void SDL_Mouse_Down();
        void SDL_Mosue_Up();
        void SDL_Mouse_Move();
        void SDL_Mouse_RightDown();
        void SDL_Mouse_RightUp();
        void SDL_FullScreen();
        int EpubState
        {
            get;
            set;
        }
        void SDL_ViewChanged(int view);
        void SDL_ViewScrolled();
        //頁翻動作
        void SDL_Page_Up();
        void SDL_Page_Down();
    }
}
