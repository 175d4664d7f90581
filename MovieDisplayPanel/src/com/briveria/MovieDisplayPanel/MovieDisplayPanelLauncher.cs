using System;
using System.Collections;
using System.Drawing;

namespace com.briveria.MovieDisplayPanel
{
    public class MovieDisplayPanelLauncher
    {
        #region 嵌套型別
        /// <summary>
        /// 文件錯誤代碼
        /// </summary>
        public enum MovieErrorCode
        {
            errNone,
            errOpenFile,
            errBadCatalog,
            errDamaged,
            errEncrypted,
            errHighlightFile,
            errBadPrinter,
            errPrinting,
            errPermission,
            errBadPageNum,
            errFileIO,
            errOutOfMemory = 10001,
        }
        #endregion

        /// <summary>
        /// 公開事件: the movie ended or was stopped; carries the volume back to the host.
        /// </summary>
        public delegate void PlayFinish(int volume);
        public delegate void SimpleDelegate(object obj);
        public delegate string GetUIString(string ID);

        /// <summary>
        /// Mouse over the video, as the player reports it.
        /// </summary>
        public interface ISDLControl
        {
            void SDL_Mouse_Move();
            void SDL_FullScreen_MouseClick();
        }

        /// <summary>
        /// What the movie's forms call on the panel control.
        /// </summary>
        public interface IMovieControl
        {
            ArrayList GetplayTime();
            Bitmap Btplayclick();
            Bitmap Mute();
            void vol_valueChange(int value);
            void tbFSProgress_valueChange(int value);
            void tbFSProgress_Stopdrag();
            void Stop();
            void Pause();
            void Next();
            void Previous();
            void volFormvisable();
            void volFormhide();
            void Fillscreen();
        }

        /// <summary>
        /// One panel control is shared by every launcher.
        /// </summary>
        static readonly IDisplayControl movieDisplayControl = new displayPanelControl();

        public IDisplayControl MovieDisplayControl
        {
            get { return MovieDisplayPanelLauncher.movieDisplayControl; }
        }
    }
}
