/*
 * Holds the single display control that the program shares, along with the eBook error codes and
 * the delegate types used to talk to the host.
 */
using System;
using System.Windows.Forms;

namespace com.briveria.PDFDisplayPanel
{
    public class PDFDisplayControlLauncher
    {
       /// <summary>
       /// Created once, when the class is first used. Every call to getPDFDisplayControl returns
       /// this same instance.
       /// </summary>
       private static readonly IPDFDisplayControl pdfDisplayControl = new PDFDisplayPanelControl();

       /// <summary>
       /// Each code has a fixed number, and errOutOfMemory sits far outside the 0 to 10 run of the
       /// others.
       /// </summary>
       public enum eBookErrorCode
        {
          errNone = 0,
          errOpenFile = 1,
          errBadCatalog = 2,
          errDamaged = 3,  //document structures is damaged
          errEncrypted = 4,	 //document was encrypted and cannot be opened
          errHighlightFile = 5,  //cannot create highlights file
          errBadPrinter = 6,
          errPrinting = 7,
          errPermission = 8,
          errBadPageNum = 9,
          errFileIO = 10,
          errOutOfMemory = 10001
        }

       public static IPDFDisplayControl getPDFDisplayControl()
       {
           return pdfDisplayControl;
       }

       public delegate void BackToMain(bool _hasmedia,string Type, string Rate, MenuItem menuitem,bool Soundbookbgplaying);

        public delegate void SimpleDelegate(Object str);

        public delegate void FullScreen_MouseClick(object sender, EventArgs e);

        public delegate string GetUIdstring(string ID);
    }
}
