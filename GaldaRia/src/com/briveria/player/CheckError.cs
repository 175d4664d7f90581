using System.IO;
using System.Windows.Forms;

using Data;

namespace com.briveria.player
{
    /// <summary>
    /// Shows error pop-ups centred on the main form. Every call builds a fresh dialog with the
    /// current message and disposes it once it closes, so an error reported while another's dialog
    /// is open is shown over it.
    /// </summary>
    class CheckError
    {
        /// <summary>
        /// 檢查檔案是否存在
        /// </summary>
        public static bool CheckFileExist(string filepath, IGetUIString UIString, Mainform _mainform)
        {
            bool IsExist = true;
            //File does not exist
            FileInfo fi = new FileInfo(filepath);
            // Returns false only after the user has closed the modal message.
            if (!fi.Exists)
            {
                Utility.MessageForm Messageform = new Utility.MessageForm(UIString.getString("POPUP_FILE_NOT_FOUND"), Utility.MessageForm.MessageIcon.error, _mainform.Icon);
                Messageform.Owner = _mainform;
                // Centres the pop-up on the main form. For example, a form at X=100 and 800 wide
                // with a pop-up 300 wide gives X = 100 + 250 = 350.
                Messageform.Location = new System.Drawing.Point(_mainform.Location.X + (_mainform.Width - Messageform.Width) / 2, _mainform.Location.Y + (_mainform.Height - Messageform.Height) / 2);
                Messageform.ShowDialog();
                Messageform.Dispose();
                IsExist = false;
            }
            return IsExist;
        }

        /// <summary>
        /// 秀出錯誤視窗
        /// </summary>
        public static void ShowError(string errorMsg, Mainform _mainform)
        {
            // While the main form is minimized the message is dropped, not queued.
            if (_mainform.WindowState == FormWindowState.Minimized)
                return;
                
            Utility.MessageForm Messageform = new Utility.MessageForm(errorMsg, Utility.MessageForm.MessageIcon.error, _mainform.Icon);
            Messageform.Owner = _mainform;
            Messageform.Location = new System.Drawing.Point(_mainform.Location.X + (_mainform.Width - Messageform.Width) / 2, _mainform.Location.Y + (_mainform.Height - Messageform.Height) / 2);
            Messageform.ShowDialog();
            Messageform.Dispose();
        }
    }
}
