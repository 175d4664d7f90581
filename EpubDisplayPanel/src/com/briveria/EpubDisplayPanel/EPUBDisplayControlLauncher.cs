using System;
using System.Drawing;

namespace com.briveria.EpubDisplayPanel
{
    public class EPUBDisplayControlLauncher
    {
        /// <summary>
        /// One control is built when the class is first used and every caller gets that same
        /// instance.
        /// </summary>
        private static readonly IEPUBDisplayControl epubDisplayControl = new EPUBDisplayPanelControl();

        public static IEPUBDisplayControl getEPUBDisplayControl()
        {
            return epubDisplayControl;
        }

        /// <summary>
        /// Errors
        /// </summary>
        public enum eBookErrorCode
        {
            errNone = 0,
            errOpenFile = 1,
            errBadCatalog = 2,
            errDamaged = 3,
            errEncrypted = 4,
            errHighlightFile = 5,
            errBadPrinter = 6,
            errPrinting = 7,
            errPermission = 8,
            errBadPageNum = 9,
            errFileIO = 10,
            /// <summary>
            /// Out of memory sits apart from the sequential file and page codes at 10001.
            /// </summary>
            errOutOfMemory = 10001
        };

        /// <summary>
        /// //跳到主界面
        /// </summary>
        public delegate void BackToMain(int FontsSize, string FontsStyle, Color FontColor, Color FontbackColor, bool Epubmusicplaying);
        public delegate void SimpleDelegate(object str);
        //全屏
        public delegate void FullScreen_MouseClick(object sender, EventArgs e);

        /// <summary>
        /// 根据之前的 Uid 查找当前电子书目录所在的 Uid 来构建字符串
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public delegate string GetUIdstring(string ID);    

        /// <summary>
        /// Reader state: Mainform writes 1 when it opens a book, the panel writes 2 when the reader
        /// window takes the focus.
        /// </summary>
        public enum EpubState
        {
            None = 0
        }
    }
}
