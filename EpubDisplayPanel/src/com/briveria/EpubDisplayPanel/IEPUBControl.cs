using System;
using System.Windows.Forms;
using System.Drawing;

namespace com.briveria.EpubDisplayPanel
{
    /// <summary>
    /// Reader commands: the toolbar, the full-screen form and the page panel forward their clicks and
    /// keys to the reader control through these.
    /// </summary>
    public interface IEPUBControl
    {
       void Play(String filepath); //播放指定EPUB (filepath/filename.epub)
       void Stop();//停止播放current epub

       void BtnbackcolorClick();
       void BtnfontcolorClick();
       void PreviousPage();
       void NextPage();
       void FirstPage();
       void Lastpage();
       void ZoomOut();
       void ZoomIn();
       void Fillscreen();
       void RateKeyDown(KeyEventArgs e);
       void PageKeyDown(KeyEventArgs e);
       void Openthumb();
       void splitmove();
       void BtnPageView_Click(bool OnepageView);
       void Highlight_Click();
       /// <summary>
       /// This hides Control.Resize in any class that also derives from Control.
       /// </summary>
       void Resize(int width, int height);
       void tabcontrol_SelectedChange();
       void SwithToolbar();
       void Autozoom(Point CenterPoint, bool IsInHotzone, bool IsLeftzone);
       void ScrollPage(int offsetX, int offsetY);
       bool GetIsTwopage();
       bool GetNeedfitwidth();
       void addnote();
       bool CheckCatalog();
       void FontMenuMouseDown();
       bool Getmusicplaying();
       void Setbgmusic();
       bool toolbarCanUsed();
       void ScrollPageByKey(Keys key);
       void SetEPUBFocus();
       ContextMenu GetNoteMenu();
       ContextMenuStrip GetFontTypeMenu();
    }
}
