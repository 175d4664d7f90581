using System;
using System.Drawing;
using System.Windows.Forms;


namespace com.briveria.PDFDisplayPanel
{
    /// <summary>
    /// Defines the viewer operations a host form forwards to a PDF control: loading and stopping,
    /// page navigation, zoom and fullscreen, view and toolbar toggles, notes, and state queries.
    /// </summary>
    public interface IPDFControl
    {
        void Play(String filepath);
        void Stop();
        void PreviousPage();
        void NextPage();
        void FirstPage();
        void Lastpage();
        void ZoomOut();
        void ZoomIn();
        void Fillscreen();
        /// <summary>
        /// The host passes its own KeyEventArgs, so an implementation can set Handled to stop
        /// further processing of the key.
        /// </summary>
        void RateKeyDown(KeyEventArgs e);
        void PageKeyDown(KeyEventArgs e);
        void Openthumb();
        void splitmove();
        void BtnPageView_Click(Boolean TwopageView);
        void Highlight_Click();
        void Resize(int width, int height);
        void tabcontrol_SelectedChange();
        void SwithToolbar();
        void Autozoom(Point CenterPoint, Boolean IsInHotzone, Boolean IsLeftzone);
        void ScrollPage(int offsetX, int offsetY);
        bool GetIsTwopage();
        bool GetIsFullscreen();
        bool GetNeedfitwidth();
        bool Getmusicplaying();
        void Setbgmusic();
        void addnote();
        /// <summary>
        /// Returns ContextMenu objects the host can attach to its own controls.
        /// </summary>
        ContextMenu GetNoteMenu();
        ContextMenu GetRateMenu();

    }
}
