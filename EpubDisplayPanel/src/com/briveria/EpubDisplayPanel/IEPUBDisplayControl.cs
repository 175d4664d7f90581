/*
 * Contract for a reader panel that a host embeds: it exposes the UserControl and host form,
 * callback delegates the host supplies, font colour, size and style settings, an integer state,
 * and play, stop, resize, toolbar and save calls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace com.briveria.EpubDisplayPanel
{
    public interface IEPUBDisplayControl
    {
        UserControl EPUBDisplayPanel { get; }
        Form mainform { get; set; }//EPUB Main Form Panel
        EPUBDisplayControlLauncher.eBookErrorCode EPUBError { get; set; }
        EPUBDisplayControlLauncher.BackToMain SwitchToMain { get; set; }
        EPUBDisplayControlLauncher.SimpleDelegate Log { get; set; }
        EPUBDisplayControlLauncher.GetUIdstring GetUIstring { get; set; }
        EPUBDisplayControlLauncher.FullScreen_MouseClick EPUBDisplayMouseClickCallback { get; set; }
        int EpubFontSize { get; set; }
        String EpubFontStyle { get; set; }  
        Color EpubFontColor { get; set; } 
        Color EpubFontbackColor { get; set; } 
        int EpubState { get; set; }
          void EPUB_LocationChange();
          void Play(String filepath, bool bgmusicplaying); //播放指定EPUB (displayfilepath/filename.epub)
          void Stop();//停止播放current epub
           void ResizeEnd(Size formSize);
           void Refresh();
           void SetToolbar(Point pt, bool Isoutform);
           void SaveFromMain();
           /// <summary>
           /// Reads the stored error code from the native layer; RestSAErrorCode resets it.
           /// </summary>
           int GetSAErrorCode();
           void RestSAErrorCode();
           void SetMinimizerefresh();
    }
}
