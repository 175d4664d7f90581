/*
 * Wraps a native EPUB reader (EPUBPLAYER), which draws into a picture box on a WinForms panel, and
 * adds a toolbar, a bookmark tab, notes, highlights, colour pickers, a full-screen form and sounds
 * around it. Play loads saved notes and highlights, starts a worker thread that runs
 * EPUBPLAYER.Start, and polls that thread; once the reader is up, a short timer applies font, size
 * and margins and installs the saved highlights. Each page turn calls the reader and then arms
 * one-shot timers that re-read the page string, count notes in the visible paragraph range and
 * play the flip sound. Notes live in NoteObjectTable keyed by paragraph index, highlights in
 * resultVertices with their texts in highlightObjectTable; on close both are flattened into
 * NoteTable and written by NoteSaver. Stop saves through SetEpubDefult, passes the settings back
 * through switchToMain, disposes the panel and waits briefly for the reader thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;

using Ionic.Zip;

using com.briveria.Utility;

using Timer = System.Windows.Forms.Timer;

namespace com.briveria.EpubDisplayPanel
{
    /// <summary>
    /// One object implements all five interfaces, so the toolbar, panel, note controls and reader
    /// callbacks all act on the same fields. The members are explicit implementations, which is why
    /// calls inside the class cast with "this as IEPUBControl" or "this as ISDLControl".
    /// </summary>
    internal class EPUBDisplayPanelControl : IEPUBControl, IEPUBDisplayControl, IEPUBGetUIString, ISDLControl, INoteControl
    {
        #region Data definitions
        /// <summary>
        /// Set true when Fillscreen moves the reader panel into epubform and false when it moves it
        /// back; SetEpubDefult reads it to leave full screen before tearing down.
        /// </summary>
        bool Isfullscreen = false;
        /// <summary>
        /// Play tests the path with EndsWith against this value; a match sets isSAFile, which makes
        /// epubStart read rights.xml from the zip and call SA.SAInitEPUB before the reader starts.
        /// </summary>
        private const string EPUB_EXT = "gep";

        /// <summary>
        /// Column order of a stored note record, index first and text second. SaveNTtoNotetable
        /// joins and LoadNotetable splits in this order, so reordering it would misread records
        /// already saved.
        /// </summary>
        enum NoteColumn { INDEX, TEXT };
        /// <summary>
        /// Column order of a stored highlight record. Content must stay last: LoadNotetable limits
        /// the split to the column count, so commas inside the highlighted text end up in the final
        /// column.
        /// </summary>
        enum HighlightColumn { Number, FristExits, FristParagraphIndex, FristElementIndex, FristCharIndex, SecExits, SecParagraphIndex, SecElementIndex, SecCharIndex, Content };

        /// <summary>
        /// Set by epubStart when SA initialisation returns nonzero; CheckEPUBthreadTimer_Tick and
        /// DelayTimer_Tick then close the book. Only RestSAErrorCode sets it back to zero, so a
        /// failure carries into later Play calls until the host resets it.
        /// </summary>
        private int SA_ERROR_CODE = 0;
        /// <summary>
        /// Reader window handle, fetched on first use by SetEPUBFocus or ScrollPageByKey; zero
        /// means it has not been fetched yet.
        /// </summary>
        IntPtr fbWindowID = IntPtr.Zero;
        
        /// <summary>
        /// One-shot 300 ms timer armed by waittocheckNote after a page change; its tick updates the
        /// page number and the note count.
        /// </summary>
        private System.Windows.Forms.Timer waittimer = null;
        /// <summary>
        /// Kept as text because it mirrors the tbfont box; every use parses it with Int32.Parse, so
        /// it must always hold a whole number.
        /// </summary>
        string CurrentFontSize = "26";
        /// <summary>
        /// True while the open book was initialised through SA, so Stop knows to call
        /// SA.SACloseEPUB.
        /// </summary>
        bool isSAFile = false;
        /// <summary>
        /// One-shot 400 ms timer that finishes entering full screen once the new form has been set
        /// up.
        /// </summary>
        System.Windows.Forms.Timer refreashtimer = null;
        /// <summary>
        /// One-shot 200 ms timer that brings the toolbar back after leaving full screen.
        /// </summary>
        System.Windows.Forms.Timer normaltimer = null;

        /// <summary>
        /// Runs epubStart. Stop joins it and CheckEPUBthreadTimer treats a finished thread as a
        /// closed book, so the code expects EPUBPLAYER.Start to return only when reading ends.
        /// </summary>
        Thread ePubThread = null;
        /// <summary>
        /// Modal list of notes and highlights; non-null only while it is being built or shown, and
        /// set back to null after ShowDialog returns.
        /// </summary>
        HighlightNoteView highlightnoteview = null;
        /// <summary>
        /// One-shot 400 ms timer armed by SetcheckNotetimer after changes that move text, such as
        /// font size or view switches.
        /// </summary>
        System.Windows.Forms.Timer checkNoteTimer = null;
        /// <summary>
        /// Keys of notes the user deleted in the list dialog; UpdateTable removes them from
        /// NoteObjectTable after the dialog closes and then clears this list.
        /// </summary>
        List<object> DeleteNoteList = new List<object>();
        /// <summary>
        /// Highlight indices deleted in the list dialog; UpdateTable removes each from the reader
        /// and the tables after the dialog closes.
        /// </summary>
        List<object> DeleteHtList = new List<object>();
        /// <summary>
        /// Paragraph ID of the contents page, read from the reader in DelayTimer_Tick once the book
        /// is open.
        /// </summary>
        int catalogId = -1;
        /// <summary>
        /// Font-colour mode. Highlight, font-colour and back-colour modes exclude each other:
        /// turning one on resets the others.
        /// </summary>
        bool FontColorChange = false;
        bool BackColorChange = false;
        /// <summary>
        /// Non-null only while a colour picker dialog is open, so a second click does not open
        /// another one.
        /// </summary>
        ColorPickerControl colorpicker = null;
        bool Ishighlight = false;
        /// <summary>
        /// Built once from notepen in Play and shared by all instances; shown while add-note mode
        /// is on.
        /// </summary>
        static Cursor notecursor = null;

        /// <summary>
        /// Add-note mode, copied from the toolbar; the next mouse-up on the reader places a note
        /// editor and turns the mode off.
        /// </summary>
        bool AddNote = false;

        /// <summary>
        /// Floating tab that shows how many notes fall in the visible paragraph range; a
        /// double-click opens the list on its second tab.
        /// </summary>
        Bookmark bk = null;
        /// <summary>
        /// Font menu filled by LoadFontsStyle on LoadfontsThread; created once by Setfontmenu.
        /// </summary>
        ContextMenuStrip FontsContextMenu;
        Thread LoadfontsThread = null;
        /// <summary>
        /// Font items collected instead of added to FontsContextMenu when the font menu was pressed
        /// while loading was still running; GetFontTypeMenu hands them to the toolbar.
        /// </summary>
        private List<ToolStripItem> mms;
        /// <summary>
        /// Set by FontMenuMouseDown and cleared when LoadFontsStyle finishes; while set, newly
        /// loaded font items go into mms.
        /// </summary>
        bool pressed = false;
        /// <summary>
        /// When non-null, BtnPageView_Click only resets the button image and does not open the list
        /// view.
        /// </summary>
        NoteList notelist = null;
        /// <summary>
        /// Font family name; sent to the reader as a BSTR and handed back to the host by Stop.
        /// </summary>
        string Currentfontstyle = "";
        string[] errorstyle = new string[] { "Bookshelf Symbol 7", "Marlett", "SWGamekeys MT", "Symbol", "Webding", "Wingdings", "Wingdings 2", "Wingdings 3" };
        /// <summary>
        /// Text and background colours; read from the reader before a picker opens and returned to
        /// the host by Stop.
        /// </summary>
        Color CurrentfontColor;
        Color CurrentfontbackColor;
        /// <summary>
        /// Polls the reader thread once a second; see CheckEPUBthreadTimer_Tick.
        /// </summary>
        System.Windows.Forms.Timer CheckEPUBthreadTimer = null;
        /// <summary>
        /// 100 ms one-shot armed by the worker thread just before EPUBPLAYER.Start. While it is
        /// still enabled, setup is pending, and SDL_Mouse_RightDown ignores clicks.
        /// </summary>
        System.Windows.Forms.Timer DelayTimer = null;
        Size OldformSize = new Size(-1, -1);

        #region PageSize

        /// <summary>
        /// Updated by SetPage from the reader's page string; PreviousPage and NextPage return early
        /// at either end of the book.
        /// </summary>
        private bool isfristpage = false;
        private bool isLastpage = false;
        /// <summary>
        /// True only after DelayTimer_Tick has finished setup; SetEpubDefult sets it back to false.
        /// </summary>
        private bool EpubtoolbarcanUsed = false;
        /// <summary>
        /// Page count and current page parsed by SetPage; PageKeyDown turns a percentage into a
        /// page using TotalPage.
        /// </summary>
        private int TotalPage = 0;
        private int Currentpage = 0;
        /// <summary>
        /// Last view mode reported by SDL_ViewChanged; -1 means no view has been reported since the
        /// book opened.
        /// </summary>
        private int CurrentViewMode = -1;
        /// <summary>
        /// 100 ms one-shot armed on right mouse-up before hit-testing highlights.
        /// </summary>
        private System.Windows.Forms.Timer DeleteTimer = null;

        /// <summary>
        /// Notes keyed by paragraph index as a string (from the reader or from a saved record); the
        /// value is the note text.
        /// </summary>
        private Hashtable NoteObjectTable = new Hashtable();
        /// <summary>
        /// Highlight texts keyed by the int highlight index used in resultVertices.
        /// </summary>
        private Hashtable highlightObjectTable = new Hashtable();
        #endregion

        #region Storeage Data

        /// <summary>
        /// Table read from and written by NoteSaver. Keys carry the NoteSaver.note or
        /// NoteSaver.hightlight prefix; each value is a List&lt;string&gt; holding one comma-joined
        /// record.
        /// </summary>
        private System.Collections.Hashtable NoteTable;
        /// <summary>
        /// Cleared by ConfirmBt_Click when a note is confirmed.
        /// </summary>
        private Note TempNote;
        /// <summary>
        /// Open note editor; when non-null, turning add-note off or starting a new note hides it
        /// first.
        /// </summary>
        private NoteControl NEC = null;
        /// <summary>
        /// Semi-transparent snapshot of a note, made by edit_end and shown by SwitchNote in place
        /// of the hidden note.
        /// </summary>
        private Bitmap TempPic;
        /// <summary>
        /// Mouse-down arguments for a note drag; NEC_MouseMove uses its X and Y as the grab offset.
        /// </summary>
        private MouseEventArgs pos;

        #endregion
        /// <summary>
        /// Chooser shown when a right-click hits more than one highlight; recreated each time
        /// because it is disposed after use.
        /// </summary>
        private com.briveria.Utility.Deletepopup popup;
        /// <summary>
        /// Highlight ranges with their indices. After loading or GetAllHighlights the list is
        /// sorted by index, largest first; null when no highlights were loaded or created.
        /// </summary>
        private List<EPUBPLAYER.RangeWithIndex> resultVertices;
        /// <summary>
        /// Positions in resultVertices whose range contains the last right-clicked point.
        /// </summary>
        List<int> deletearray = null;
        /// <summary>
        /// Position picked in the chooser popup; -1 when nothing is pending.
        /// </summary>
        int deleteidx = -1;
        System.Windows.Forms.Timer deletepoptimer = null;
        /// <summary>
        /// Confirmation dialog for deleting a highlight; created, shown and disposed per use.
        /// </summary>
        private MessageForm Messageform = null;

        /// <summary>
        /// Last colour returned by a picker; Color.Brown is treated as "cancel" in
        /// colorpicker_FormClosing.
        /// </summary>
        Color SelectColor;
        /// <summary>
        /// Pen image for the chosen highlight colour, turned into Pencursor.
        /// </summary>
        Bitmap highlightpen;
        Bitmap notepen = new Bitmap(global::com.briveria.EpubDisplayPanel.Properties.Resources.Noteicon);
        static Cursor Pencursor;
        /// <summary>
        /// Current selection background of the reader, passed to the font and back-colour pickers.
        /// </summary>
        Color highlightColor;
        /// <summary>
        /// True once a highlight colour has been picked; only then does SDL_Mouse_Move show the pen
        /// cursor.
        /// </summary>
        bool colorselected = false;

        /// <summary>
        /// Sound streams from SoundBookMetadata; SoundplayerStop disposes and nulls them, so the
        /// next Play runs initSound again.
        /// </summary>
        System.IO.Stream Bgstream = null;
        System.IO.Stream Flipstream = null;
        /// <summary>
        /// Plays the page-flip sound from delaypagetimer_Tick.
        /// </summary>
        System.Media.SoundPlayer flipplayer;
        /// <summary>
        /// Background music state; set by Play from the host, toggled by Setbgmusic and handed back
        /// to the host by Stop.
        /// </summary>
        bool bgmusicplaying = true;
        Backgroundplayer Bgplayer;
        string flipSoundFilePath = Path.Combine(dbpath, "pageFlip.mp3");
        string bgSoundFilePath = Path.Combine(dbpath, "bgSound.mp3");
        
        /// <summary>
        /// 50 ms one-shot created by initSound and armed after each page turn to play the flip
        /// sound; Play must have run initSound before any page turn.
        /// </summary>
        System.Windows.Forms.Timer delaypagetimer = null;
        #endregion

        #region Win32 API

        /// <summary>
        /// Used by ScrollPageByKey to post a key-down message to the reader window.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern bool PostMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);

        /// <summary>
        /// Used by refreashtimer_Tick to send a synthetic left click after entering full screen.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern void mouse_event(long dwFlags, long dx, long dy, long cButtons, long dwExtraInfo);

        /// <summary>
        /// Win32 key-down message number posted to the reader window.
        /// </summary>
        const int WM_KEYDOWN = 0x100;
        /// <summary>
        /// Font size limits, inclusive: ZoomIn, ZoomOut and RateKeyDown keep the size between 5 and
        /// 72.
        /// </summary>
        const int MAXFontSize = 72;
        const int MINFontSize = 5;

        /// <summary>
        /// Flags for mouse_event; left down and left up are combined into one call so a single
        /// click is sent.
        /// </summary>
        const int MOUSEEVENTF_LEFTDOWN = 0x0002;
        const int MOUSEEVENTF_LEFTUP = 0x0004;
        public const int MOUSEEVENTF_RIGHTDOWN = 0x0008;
        public const int MOUSEEVENTF_RIGHTUP = 0x0010;
        #endregion
       
        #region import from main
        /// <summary>
        /// Host form, set through the mainform property; used for BeginInvoke, for centring dialogs
        /// and as the owner of the toolbar, bookmark and pickers.
        /// </summary>
        System.Windows.Forms.Form _mainform;
        /// <summary>
        /// Panel holding the reader picture box; rebuilt by the EPUBDisplayPanel getter after Stop
        /// disposes it.
        /// </summary>
        EPUBDisplayPanel displayPanel;
        /// <summary>
        /// Full-screen form. Leaving full screen disposes it, so Fillscreen creates a new one each
        /// time full screen is entered.
        /// </summary>
        EPUBForm epubform;
        /// <summary>
        /// Host callback that Stop invokes with the final font size, style, colours and music
        /// state.
        /// </summary>
        EPUBDisplayControlLauncher.BackToMain switchToMain;

        /// <summary>
        /// Static, so every instance shares the host's log, error code and UI string lookup.
        /// </summary>
        public static EPUBDisplayControlLauncher.SimpleDelegate log;
        public static EPUBDisplayControlLauncher.eBookErrorCode error;
        public static EPUBDisplayControlLauncher.GetUIdstring getUIString;

        #endregion

        #region  ISDLControl Member

        /// <summary>
        /// Created by Play on first use; SetEpubDefult closes it and sets it to null, so each open
        /// builds a fresh toolbar.
        /// </summary>
        private EPUBDisplayToolBar epubtoolbar;

        
        #endregion

        /// <summary>
        /// Builds the panel and the full-screen form; the panel gets this object as its callback
        /// target and a PreviewKeyDown hook for PageUp and PageDown.
        /// </summary>
        public EPUBDisplayPanelControl()
        {
            if (displayPanel == null)
            {
                displayPanel = new EPUBDisplayPanel(this);
                displayPanel.EPUBpanel.isdlControl = this;
                displayPanel.EPUBpanel.PreviewKeyDown += new PreviewKeyDownEventHandler(EPUBpanel_PreviewKeyDown);
            }
            if (epubform == null)
            {
                epubform = new EPUBForm(this);
            }
        }

        /// <summary>
        /// Prior and Next are PageUp and PageDown. They are posted straight to the reader window
        /// rather than going through PreviousPage and NextPage, so these keys do not play the flip
        /// sound or arm the note check.
        /// </summary>
        private void EPUBpanel_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Prior)
            {
                (this as IEPUBControl).ScrollPageByKey(e.KeyCode);
            }
            else if (e.KeyCode == Keys.Next)
            {
                (this as IEPUBControl).ScrollPageByKey(e.KeyCode);
            }
        }

        #region IEPUBControl Member

        /// <summary>
        /// Fetches the window handle on first call and gives the reader focus; failures are only
        /// written to the console.
        /// </summary>
        void IEPUBControl.SetEPUBFocus()
        {
            try
            {
                if (fbWindowID == IntPtr.Zero)
                {
                    fbWindowID = (IntPtr)EPUBPLAYER.GetReaderWindowID();

                }
                EPUBPLAYER.SetReaderFocus((int)fbWindowID);

            }
            catch (Exception e)
            {
                System.Console.WriteLine("SetEPUBFocus fail " + e.Message);
            }
        }
        /// <summary>
        /// Posts the key code as wParam with lParam 0, then refocuses the reader so further keys
        /// reach it.
        /// </summary>
        void IEPUBControl.ScrollPageByKey(System.Windows.Forms.Keys key)
        {
            try
            {
                if (fbWindowID == IntPtr.Zero)
                {
                    fbWindowID = (IntPtr)EPUBPLAYER.GetReaderWindowID();
                }
                PostMessage(fbWindowID, WM_KEYDOWN, (int)key, 0);
                EPUBPLAYER.SetReaderFocus((int)fbWindowID);
            }
            catch (Exception e)
            {
                System.Console.WriteLine("GetReaderWindowID fail " + e.Message);
            }
        }
        /// <summary>
        /// Returns early on the first page. After the reader turns the page, the 300 ms note check
        /// and the 50 ms flip-sound timer run independently.
        /// </summary>
        void IEPUBControl.PreviousPage()
        {
            if (isfristpage)
            {
                return;
            }
            EPUBPLAYER.PageBackword();
            waittocheckNote();
            delaypagetimer.Enabled = true;
        }

        void IEPUBControl.NextPage()
        {
            if (isLastpage)
            {
                return;
            }
                    
            EPUBPLAYER.PageForward();
            waittocheckNote();
            delaypagetimer.Enabled = true;
        }

        /// <summary>
        /// Creates the timer on first use; enabling it schedules one CheckNote and SetPage pass 300
        /// ms later.
        /// </summary>
        private void waittocheckNote()
        {
            if (waittimer == null) {
                waittimer = new Timer();
                waittimer.Interval = 300;
                waittimer.Tick += new EventHandler(waittimer_Tick);
            }
            waittimer.Enabled = true;
        }

        /// <summary>
        /// Disabling first makes the timer one-shot. If CheckNote or SetPage throws, for example on
        /// a malformed page string, the error becomes errOpenFile and Stop is queued with
        /// BeginInvoke so it runs after this handler returns.
        /// </summary>
        private void waittimer_Tick(object sender, EventArgs e)
        {
            waittimer.Enabled = false;
            try
            {
                CheckNote();
                SetPage();
            }
            catch (Exception)
            {
                error = EPUBDisplayControlLauncher.eBookErrorCode.errOpenFile;
                MethodInvoker mi = new MethodInvoker((this as IEPUBControl).Stop);
                _mainform.BeginInvoke(mi);
            }
        }


        void IEPUBControl.Play(string filepath)
        {
        }

        /// <summary>
        /// Teardown order: SetEpubDefult saves notes and highlights and closes the UI, and any
        /// failure there goes to the log. The finally block still reports settings to the host,
        /// resets the error and releases the page image; then the panel is disposed, SA is closed
        /// and the thread is awaited.
        /// </summary>
        void IEPUBControl.Stop()
        {
            try
            {
                try
                {
                    SetEpubDefult();

                }
                catch (Exception ex)
                {
                    if (log != null)
                    {
                        log(ex);
                    }
                }
            }
            finally
            {
                if (switchToMain != null)
                {
                    // switchToMain runs before error is reset to errNone, so during the callback
                    // the host still sees an error set earlier, such as errOpenFile from
                    // waittimer_Tick.
                    switchToMain(Int32.Parse(CurrentFontSize), Currentfontstyle, CurrentfontColor, CurrentfontbackColor, bgmusicplaying);
                }
                error = EPUBDisplayControlLauncher.eBookErrorCode.errNone;
                if (displayPanel.DisplayImage != null)
                {
                    displayPanel.DisplayImage.Dispose();
                    displayPanel.DisplayImage = null;
                }

            }

            // The panel's child controls are disposed before the panel itself.
            foreach (Control ctl in displayPanel.Controls)
            {
                ctl.Dispose();
            }
            displayPanel.Dispose();

            // Only a book opened through SA is closed through SA; the flag is cleared first.
            if (isSAFile) {
                isSAFile = false;
                SA.SACloseEPUB();
            }

            // Waits a bounded time for the reader thread. Join(100) runs before the count test, so
            // with a thread that never ends the loop calls it six times, stopCount reaching 5,
            // about 600 ms in all. The reference is then dropped even if the thread is still
            // alive.
            if (ePubThread != null)
            {
                try
                {
                    if (ePubThread.IsAlive)
                    {
                        int stopCount = 0;
                        while (!ePubThread.Join(100) && stopCount < 5)
                        {
                            stopCount++;
                        }
                    }
                    ePubThread = null;
                }
                catch (ThreadAbortException)
                {
                    System.Console.WriteLine();
                }
            }
            // Polling and the startup timer are stopped and dropped, so the next Play creates them
            // again.
            if (CheckEPUBthreadTimer != null)
            {
                CheckEPUBthreadTimer.Enabled = false;
                CheckEPUBthreadTimer = null;
            }
            if (DelayTimer != null)
            {
                DelayTimer.Enabled = false;
                DelayTimer = null;
            }
        }


        /// <summary>
        /// Unlike NextPage there is no end-of-book check; the flip sound and the note check still
        /// run.
        /// </summary>
        void IEPUBControl.Lastpage()
        {
            EPUBPLAYER.GoToLastPage();
            delaypagetimer.Enabled = true;
            waittocheckNote();
        }

        /// <summary>
        /// The toolbar text is the source. If it does not parse, the box is set back to
        /// CurrentFontSize and nothing changes. Otherwise it is lowered by one unless already at
        /// the minimum: "6" becomes "5", "5" stays "5". The size is sent to the reader either way,
        /// and the contents page is re-laid out when shown.
        /// </summary>
        void IEPUBControl.ZoomOut()
        {
            int v;
            try
            {
                v = Int32.Parse(epubtoolbar.tbfont.Text);
            }
            catch (Exception)
            {
                epubtoolbar.tbfont.Text = CurrentFontSize;
                return;
            }
            if (v > MINFontSize)
            {
                epubtoolbar.tbfont.Text = (v - 1).ToString();
            }
            CurrentFontSize = epubtoolbar.tbfont.Text;
            SetFontSize(Int32.Parse(CurrentFontSize));
            SetcheckNotetimer();
            if (CheckCatalog())
            {
                CatologRefresh();
            }
        }

        /// <summary>
        /// Mirror of ZoomOut with the upper bound: "71" becomes "72", "72" stays "72", and text
        /// that does not parse is replaced by CurrentFontSize.
        /// </summary>
        void IEPUBControl.ZoomIn()
        {
            int v;
            try
            {
                v = Int32.Parse(epubtoolbar.tbfont.Text);
            }
            catch (Exception)
            {
                epubtoolbar.tbfont.Text = CurrentFontSize;
                return;
            }
            if (v < MAXFontSize)
            {
                epubtoolbar.tbfont.Text = (v + 1).ToString();
            }
            CurrentFontSize = epubtoolbar.tbfont.Text;
            SetFontSize(Int32.Parse(CurrentFontSize));
            SetcheckNotetimer();
            if (CheckCatalog())
            {
                CatologRefresh();
            }
        }
        /// <summary>
        /// Forces the reader to relayout the contents page at the same size by resizing twice.
        /// IEPUBControl.Resize subtracts 6 from the width, so 6 is added back first: a 800-pixel
        /// box gives NewWidth 806, Resize(807) makes the box 801, and Resize(806) returns it to
        /// 800.
        /// </summary>
        private void CatologRefresh()
        {
            displayPanel.SuspendLayout();
            //refresh catolog first 
            int NewWidth = displayPanel.pictureBox1.Width + 6;
            int Newheight = displayPanel.pictureBox1.Height;
            (this as IEPUBControl).Resize(NewWidth + 1, Newheight + 1);
            (this as IEPUBControl).Resize(NewWidth, Newheight);
            displayPanel.ResumeLayout();
        }

        /// <summary>
        /// Single place where a font size reaches the reader.
        /// </summary>
        private void SetFontSize(int newSize)
        {
            EPUBPLAYER.SetFontSize(newSize);
        }

        /// <summary>
        /// Toggles full screen by moving the reader panel between displayPanel and epubform.
        /// Leaving: the panel returns, the bookmark is re-owned by the main form, epubform is
        /// disposed and normaltimer restores the toolbar 200 ms later. Entering: a new form is
        /// placed at the left edge of the host's screen, the main form is hidden and refreashtimer
        /// shows the new form 400 ms later.
        /// </summary>
        void IEPUBControl.Fillscreen()
        {
            if (epubform.Visible)
            {
                Isfullscreen = false;
                displayPanel.Controls.Add(displayPanel.EPUBpanel);
                // The form is made transparent before it is hidden and disposed.
                epubform.Opacity = 0;
                bk.Visible = false;
                _mainform.Show();
                epubform.Visible = false;
                bk.Owner = _mainform;
                epubform.Dispose();
                if (normaltimer == null)
                {
                    normaltimer = new Timer();
                    normaltimer.Interval = 200;
                    normaltimer.Tick += new EventHandler(normaltimer_Tick);
                }
                normaltimer.Enabled = true;

            }
            else
            {
                Isfullscreen = true;
                // The toolbar is faded out while in full screen; normaltimer_Tick sets its opacity
                // back to 0.8 after leaving.
                epubtoolbar.Opacity = 0;
                epubform = new EPUBForm(this);
                Screen CurrScreen = Screen.FromControl(_mainform);

                int leftX = CurrScreen.Bounds.X;
                epubform.Location = new Point(leftX, 0);
                _mainform.Visible = false;
                epubform.Controls.Add(displayPanel.EPUBpanel);
                // The form stays hidden until refreashtimer_Tick, giving the moved panel time to
                // settle before it is shown.
                epubform.Visible = false;
                bk.Visible = false;
                bk.Owner = epubform;
                displayPanel.EPUBpanel.Focus();

                if (refreashtimer == null)
                {
                    refreashtimer = new Timer();
                    refreashtimer.Interval = 400;
                    refreashtimer.Tick += new EventHandler(refreashtimer_Tick);
                }
                refreashtimer.Enabled = true;
            }
        }

        /// <summary>
        /// Finishes leaving full screen: places and shows the toolbar and schedules a note check
        /// for the new layout.
        /// </summary>
        private void normaltimer_Tick(object sender, EventArgs e)
        {
            normaltimer.Enabled = false;
            SetToolBarPosition();
            epubtoolbar.Opacity = 0.8;
            epubtoolbar.Visible = true;
            SetcheckNotetimer();
        }

        /// <summary>
        /// Finishes entering full screen: focuses the reader, shows the form, moves the bookmark to
        /// the screen corner, hides the toolbar and sends a left click at 20 pixels in from the
        /// panel location.
        /// </summary>
        private void refreashtimer_Tick(object sender, EventArgs e)
        {
            refreashtimer.Enabled = false;
            (this as IEPUBControl).SetEPUBFocus();
            epubform.Visible = true;
            SetbookmarkLocation();
            epubtoolbar.Visible = false;
            SetcheckNotetimer();
            Point pt = displayPanel.Location;
            int x = pt.X + 20;
            int y = pt.Y + 20;
            
            System.Console.WriteLine("click on {0}  {1}",x,y);
            mouse_event(MOUSEEVENTF_LEFTDOWN | MOUSEEVENTF_LEFTUP, x, y, 0, 0);
        }

        /// <summary>
        /// On Enter, clamps the typed size to 5..72: "100" becomes "72", "3" becomes "5", and text
        /// that does not parse is replaced by CurrentFontSize. The size is then sent and the
        /// contents page re-laid out if shown.
        /// </summary>
        void IEPUBControl.RateKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                int v;
                try
                {
                    v = Int32.Parse(epubtoolbar.tbfont.Text);
                }
                catch (Exception)
                {
                    epubtoolbar.tbfont.Text = CurrentFontSize;
                    return;
                }
                if (v >= MINFontSize && v <= MAXFontSize)
                {
                    epubtoolbar.tbfont.Text = v.ToString();
                }
                else if (v > MAXFontSize)
                {
                    epubtoolbar.tbfont.Text = MAXFontSize.ToString();
                }
                else
                {
                    epubtoolbar.tbfont.Text = MINFontSize.ToString();
                }
                CurrentFontSize = epubtoolbar.tbfont.Text;
                SetFontSize(Int32.Parse(CurrentFontSize));
                SetcheckNotetimer();
                if (CheckCatalog())
                {
                    CatologRefresh();
                }
            }
        }

        /// <summary>
        /// True while the reader shows its contents page; font changes then re-lay it out and
        /// highlight mode is refused.
        /// </summary>
        private bool CheckCatalog()
        {
            return EPUBPLAYER.isInContentsMode();
        }

        /// <summary>
        /// On Enter, reads a percentage, with or without a trailing percent sign, and jumps to the
        /// matching page. Example with TotalPage 250: "40%" gives Ceiling(40 × 0.01 × 250) = 100
        /// and GoToParagraph(100); "33" gives Ceiling(82.5) = 83.
        /// </summary>
        void IEPUBControl.PageKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                int pagenum = 0;

                try
                {
                    int index = epubtoolbar.TBPageNumber.Text.LastIndexOf('%');
                    string pagestring = (index < 0) ? epubtoolbar.TBPageNumber.Text : epubtoolbar.TBPageNumber.Text.Substring(0, index);
                    // Negative input is raised to 0; if the text does not parse, the catch returns
                    // to the current page.
                    pagenum = (int)Math.Ceiling(int.Parse(pagestring) * 0.01 * TotalPage);
                    if (pagenum < 0) {
                        pagenum = 0;
                    }
                    // Already at the matching end of the book: only the box text is reset and no
                    // jump or note check happens.
                    if (pagenum == TotalPage && isLastpage) {
                        epubtoolbar.TBPageNumber.Text = "100％";
                        return;
                    }
                    if (pagenum == 0 && isfristpage)
                    {
                        epubtoolbar.TBPageNumber.Text = "0%";
                        return;
                    }
                    // 100 % or more goes to the last page, and 0 goes to page 1 instead of 0.
                    if (pagenum >= TotalPage)
                    {
                        EPUBPLAYER.GoToLastPage();
                    }
                    else if (pagenum == 0)
                    {
                        GoToParagraph(1);
                    }
                    else
                    {
                        GoToParagraph(pagenum);
                    }
                    
                }
                catch
                {
                    GoToParagraph(Currentpage);
                }
               waittocheckNote();

            }

        }

        /// <summary>
        /// Turns off note, highlight and colour modes before the contents page is shown; a failure
        /// to show it is ignored.
        /// </summary>
        void IEPUBControl.Openthumb()
        {
            ResetAddnote();
            Resethighlight();
            RestBackColor();
            RestFontColor();
            try
            {
                EPUBPLAYER.ShowContents();
            }
            catch (Exception)
            {
            }
            
        }
        
        void IEPUBControl.splitmove()
        {
        }

        /// <summary>
        /// Jumps to page 1 through GoToParagraph, then arms the flip sound and the note check.
        /// </summary>
        void IEPUBControl.FirstPage()
        {
            GoToParagraph(1);
            delaypagetimer.Enabled = true;
            waittocheckNote();
        }
        /// <summary>
        /// Thin wrapper passing the number to the reader's GoToParagraph; page jumps from the
        /// toolbar all go through here.
        /// </summary>
        private void GoToParagraph(int page) {
            EPUBPLAYER.GoToParagraph(page);
        }

        /// <summary>
        /// Opens the notes-and-highlights list. If reading the visible range fails, it waits 200 ms
        /// and tries once more, and a second failure propagates. After the modal dialog, Renew
        /// copies edits and jumps while the dialog is still readable; only then does UpdateTable
        /// apply and clear the delete lists, because Renew checks DeleteNoteList.
        /// </summary>
        void IEPUBControl.BtnPageView_Click(bool OnepageView)
        {
            ResetAddnote();
            Resethighlight();
            RestBackColor();
            RestFontColor();
            if (notelist != null) {
                epubtoolbar.BtnPageView.Image = global::com.briveria.EpubDisplayPanel.Properties.Resources.EDCOnePageNormal;
                return;
            }
            if (highlightnoteview == null)
            {
                string[] pararange;
                try
                {
                    pararange = EPUBPLAYER.getParagraphRange();
                }
                catch (Exception ee)
                {
                    Console.WriteLine(ee);
                    Thread.Sleep(200);
                    pararange = EPUBPLAYER.getParagraphRange();
                }
                highlightnoteview = new HighlightNoteView(highlightObjectTable, pararange, resultVertices, NoteObjectTable, getUIString("CONTENT"), getUIString("COLORPICKER_TITLE"), getUIString("NOTES"), getUIString("LIST"), getUIString("EDIT"), getUIString("DELETE"));
                highlightnoteview.Location = new Point((_mainform.Location.X + (_mainform.Width - highlightnoteview.Width) / 2), (_mainform.Location.Y + (_mainform.Height - highlightnoteview.Height) / 2));
                highlightnoteview.Deletebn.MouseClick += new MouseEventHandler(Deletebn_MouseClick);
                highlightnoteview.editbn.MouseClick += new MouseEventHandler(editbn_MouseClick);
            }
            highlightnoteview.ShowDialog();

            Renew();
            highlightnoteview.Dispose();
            highlightnoteview = null;
            UpdateTable();
        }

        /// <summary>
        /// Unlike waittimer_Tick, a CheckNote failure is ignored here and SetPage still runs.
        /// </summary>
        private void checkNote_Tick(object sender, EventArgs e)
        {
            checkNoteTimer.Enabled = false;
            try
            {
                CheckNote();
            }
            catch (Exception)
            {
            }
            SetPage();
        }


        /// <summary>
        /// Moves the reader to a position index taken from the list dialog's Goto_index.
        /// </summary>
        private void Gotopagebyindex(int index)
        {
            EPUBPLAYER.GotoPosition(index);
        }
        /// <summary>
        /// The toolbar flag decides the mode. Turning it on ends highlight and back-colour modes
        /// and opens a modal picker in mode 2 with the current selection and background colours;
        /// colorpicker_FormClosing applies the choice. Turning it off resets the mode.
        /// </summary>
        void IEPUBControl.BtnfontcolorClick()
        {
            FontColorChange = epubtoolbar.fontcolor;
            if (FontColorChange)
            {
                if (Ishighlight)
                {
                    Resethighlight();
                }

                if (BackColorChange)
                {
                    RestBackColor();
                }

                if (colorpicker == null)
                {
                    GetSelectColor();
                    GetBackgroundColor();
                    colorpicker = new ColorPickerControl(2, _mainform.Icon, highlightColor, CurrentfontbackColor);
                    FontColorChange = true;
                    colorpicker.Owner = _mainform;
                    colorpicker.Text = getUIString("COLORPICKER_FONTCOLOR");
                    colorpicker.FormClosing += new FormClosingEventHandler(colorpicker_FormClosing);
                    Point pt = displayPanel.PointToScreen(displayPanel.Location);
                    colorpicker.Location = new Point(pt.X + (displayPanel.Width - colorpicker.Width) / 2, pt.Y + (displayPanel.Height - colorpicker.Height) / 2);
                    _mainform.Focus();
                    colorpicker.ShowDialog();
                    colorpicker.Dispose();
                    colorpicker = null;
                    // Add-note mode is also cancelled once a picker has been shown.
                    if (AddNote)
                    {
                        ResetAddnote();
                    }
                }
            }
            else
            {
                RestFontColor();
            }

        }

        /// <summary>
        /// Same flow as BtnfontcolorClick for the page background, with picker mode 3 and the
        /// selection and text colours.
        /// </summary>
        void IEPUBControl.BtnbackcolorClick()
        {
            BackColorChange = epubtoolbar.backcolor;
            if (BackColorChange)
            {
                if (Ishighlight)
                {
                    Resethighlight();
                }

                if (FontColorChange)
                {
                    RestFontColor();
                }

                if (colorpicker == null)
                {
                    GetSelectColor();
                    GetfontColor();
                    colorpicker = new ColorPickerControl(3, _mainform.Icon, highlightColor, CurrentfontColor);
                    BackColorChange = true;
                    colorpicker.Owner = _mainform;
                    colorpicker.Text = getUIString("COLORPICKER_BACKCOLOR");
                    colorpicker.FormClosing += new FormClosingEventHandler(colorpicker_FormClosing);
                    Point pt = displayPanel.PointToScreen(displayPanel.Location);
                    colorpicker.Location = new Point(pt.X + (displayPanel.Width - colorpicker.Width) / 2, pt.Y + (displayPanel.Height - colorpicker.Height) / 2);
                    _mainform.Focus();
                    colorpicker.ShowDialog();
                    colorpicker.Dispose();
                    colorpicker = null;
                    if (AddNote)
                    {
                        ResetAddnote();
                    }
                }
            }
            else
            {
                RestBackColor();
            }

        }


        /// <summary>
        /// Highlight mode is refused on the contents page. When it is turned on, the font and
        /// back-colour modes end and a picker in mode 1 asks for the highlight colour;
        /// colorpicker_FormClosing turns highlighting on in the reader.
        /// </summary>
        void IEPUBControl.Highlight_Click()
        {
            if (CheckCatalog())
            {
                Resethighlight();
                return;
            }

            Ishighlight = epubtoolbar.Ishighlight;
            if (Ishighlight)
            {

                if (BackColorChange)
                {
                    RestBackColor();
                }

                if (FontColorChange)
                {
                    RestFontColor();
                }

                if (colorpicker == null)
                {
                    GetBackgroundColor();
                    GetfontColor();
                    colorpicker = new ColorPickerControl(1, _mainform.Icon, CurrentfontColor, CurrentfontbackColor);
                    colorpicker.Owner = _mainform;
                    colorpicker.Text = getUIString("COLORPICKER_TITLE");
                    colorpicker.FormClosing += new FormClosingEventHandler(colorpicker_FormClosing);
                    Point pt = displayPanel.PointToScreen(displayPanel.Location);
                    colorpicker.Location = new Point(pt.X + (displayPanel.Width - colorpicker.Width) / 2, pt.Y + (displayPanel.Height - colorpicker.Height) / 2);
                    _mainform.Focus();
                    colorpicker.ShowDialog();
                    colorpicker.Dispose();
                    colorpicker = null;
                    if (AddNote)
                    {
                        ResetAddnote();
                    }
                }
            }
            else
            {
                Resethighlight();
            }
        }


        /// <summary>
        /// The picture box is made 6 pixels narrower than the given width: Resize(1006, 700) gives
        /// a 1000 × 700 box. The reader itself is resized only while its thread is alive; the
        /// toolbar and bookmark follow the panel first.
        /// </summary>
        void IEPUBControl.Resize(int width, int height)
        {
            LogPrint.PrintLog("epubcontrol", "resize width: " + width + " height:" + height);
            if (epubtoolbar != null)
            {
                SetToolBarPosition();
            }
            if (bk != null)
            {
                SetbookmarkLocation();
            }
            if (displayPanel != null)
            {
                displayPanel.pictureBox1.Width = width - 6;
                displayPanel.pictureBox1.Height = height;

                if (ePubThread != null && ePubThread.IsAlive)
                {
                    EPUBPLAYER.Resize(width - 6, height);
                }
            }
        }

        void IEPUBControl.tabcontrol_SelectedChange()
        {
            
        }


        /// <summary>
        /// Same toggle as a right-click on the reader.
        /// </summary>
        void IEPUBControl.SwithToolbar()
        {
            (this as ISDLControl).SDL_Mouse_RightDown();
        }

        void IEPUBControl.Autozoom(Point CenterPoint, bool IsInHotzone, bool IsLeftzone)
        {
        }

        void IEPUBControl.ScrollPage(int offsetX, int offsetY)
        {
        }

        bool IEPUBControl.GetIsTwopage()
        {
            return false;
        }

        bool IEPUBControl.GetNeedfitwidth()
        {
            return false;
        }

        /// <summary>
        /// Music state as last set by Play or Setbgmusic.
        /// </summary>
        bool IEPUBControl.Getmusicplaying()
        {
            return bgmusicplaying;
        }

        bool IEPUBControl.toolbarCanUsed()
        {
            return EpubtoolbarcanUsed;
        }

        /// <summary>
        /// Toggles background music; Bgplayer is created by initSound, so Play must have run.
        /// </summary>
        void IEPUBControl.Setbgmusic()
        {
            if (bgmusicplaying)
            {
                Bgplayer.Stop();
                bgmusicplaying = false;
            }
            else
            {
                Bgplayer.Play(true);
                bgmusicplaying = true;
             }
        }


        /// <summary>
        /// Add-note mode follows the toolbar flag. Turning it on shows the note cursor; turning it
        /// off hides an open note editor. Either way, highlight and colour modes end.
        /// </summary>
        void IEPUBControl.addnote()
        {
            AddNote = epubtoolbar.Isaddnote;
            if (AddNote)
            {
                Cursor.Current = notecursor;
            }
            else
            {
                if (NEC != null)
                {
                    (this as INoteControl).CancelBt_Click(NEC.Exit);
                }

            }
            if (Ishighlight)
            {
                Resethighlight();
            }
            if (BackColorChange)
            {
                RestBackColor();
            }
            if (FontColorChange)
            {
                RestFontColor();
            }
        }
        /// <summary>
        /// In full screen the tab sits 6 pixels from the left edge of the host's screen and 6 from
        /// the top. Otherwise it sits 6 pixels inside the screen position of the client origin of
        /// displayPanel's parent; if the panel is null it is not moved.
        /// </summary>
        private void SetbookmarkLocation()
        {
            if (epubform.Visible)
            {
                Screen CurrScreen = Screen.FromControl(_mainform);
                int leftX = CurrScreen.Bounds.X;
                bk.Location = new Point(leftX + 6, 6);
            }
            else 
            {
                if (displayPanel == null)
                {
                    return;
                }
                Point pt = displayPanel.Parent.PointToScreen(new Point(0, 0));
                int Width = displayPanel.Width;
                bk.Location = new Point(pt.X + 6, pt.Y + 6);
                
            }
        }

        /// <summary>
        /// Counts note keys whose numeric value lies in the visible range [ranges[0], ranges[1]],
        /// ends included: with range 12..15 and keys 3, 12 and 14 the count is 2. A count above
        /// zero shows the tab at 0.8 opacity and 26 pixels wide. Zero hides it by opacity 0 and,
        /// with the toolbar hidden, gives focus back to the reader.
        /// </summary>
        private void CheckNote()
        {
            string[] ranges = EPUBPLAYER.getParagraphRange();
            int count = 0;
            foreach (object key in NoteObjectTable.Keys)
            {
                // Keys are parsed with int.Parse, so each note key must be numeric; a parse
                // failure propagates to the timer that called CheckNote.
                if (int.Parse(key.ToString()) >= int.Parse(ranges[0]) && int.Parse(key.ToString()) <= int.Parse(ranges[1]))
                {
                    count++;
                }
            }
            if (count > 0)
            {
                SetbookmarkLocation();
                bk.tab.count = count;
                bk.Opacity = 0.8;
                bk.Show();
                bk.Width = 26;
            }
            else
            {
                bk.Opacity = 0;
                if (epubtoolbar !=null && epubtoolbar.Visible == false)
                {
                    (this as IEPUBControl).SetEPUBFocus();
                }
             }
        }

        bool IEPUBControl.CheckCatalog()
        {
            return CheckCatalog();
        }

        ContextMenu IEPUBControl.GetNoteMenu()
        {
            return null;
        }

        /// <summary>
        /// Setting TopMost true and then false brings the toolbar in front without leaving it
        /// topmost. pressed makes a still-running LoadFontsStyle put the remaining items in mms.
        /// </summary>
        void IEPUBControl.FontMenuMouseDown()
        {
            pressed = true;
            epubtoolbar.TopMost = true;
            epubtoolbar.TopMost = false;
        }
        /// <summary>
        /// Items collected in mms while the menu was pressed are handed to the toolbar before the
        /// menu is returned.
        /// </summary>
        ContextMenuStrip IEPUBControl.GetFontTypeMenu()
        {
            if (mms.Count > 0)
            {
                epubtoolbar.Setfonts = mms;
            }
            return FontsContextMenu;
        }



        /// <summary>
        /// Runs on LoadfontsThread. For each family the reader reports, except "Cambria Math", it
        /// builds a menu item whose Tag holds the family name. A family whose Font constructor
        /// throws is skipped by the catch, so only constructible families are offered.
        /// </summary>
        private void LoadFontsStyle()
        {
            string[] families = EPUBPLAYER.getFontFamily();
            ContextMenuStrip menu = new ContextMenuStrip();
            
            mms = new List<ToolStripItem>();
            for (int i = 0; i < families.Length; i++)
            {
                try
                {
                    if (families[i].Equals("Cambria Math"))
                    {
                        continue;
                    }
                    
                    
                    ToolStripItem mm = new ToolStripMenuItem();

                    Font f = new Font(families[i], 11f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
                    mm.Text = families[i];
                    mm.Tag = families[i];
                    mm.Click += new EventHandler(fontMenuItem_Click);
                    
                    // While the menu was pressed the item is kept in mms for the toolbar instead
                    // of going straight into the menu.
                    if (pressed)
                    {
                        mms.Add(mm);
                    }
                    else
                    {
                        FontsContextMenu.Items.Add(mm);
                    }
                }
                catch (System.Exception){
                }
            }
            // Cleared at the end so a later load adds its items to the menu again.
            pressed = false;
        }

        /// <summary>
        /// Shows the chosen family in the toolbar, stores it, waits 200 ms and sends it to the
        /// reader; the contents page is re-laid out when shown.
        /// </summary>
        private void fontMenuItem_Click(object sender, EventArgs e)
        {
            epubtoolbar.fontselectbt.Image = global::com.briveria.EpubDisplayPanel.Properties.Resources.EDCComboboxBtnNormal;
            epubtoolbar.Fonttypetb.Text = (string)(sender as ToolStripItem).Tag;
            Currentfontstyle = epubtoolbar.Fonttypetb.Text;
            Thread.Sleep(200);
            EPUBPLAYER.SetFont(Marshal.StringToBSTR(Currentfontstyle));
            if (CheckCatalog())
            {
                CatologRefresh();
            }
        }


        #endregion

        #region IEPUBDisplayControl

        /// <summary>
        /// Stop disposes the panel, so the getter rebuilds it with the same callback target and key
        /// hook before returning it to the host.
        /// </summary>
        UserControl IEPUBDisplayControl.EPUBDisplayPanel
        {
            get
            {
                if (displayPanel.IsDisposed)
                {
                    displayPanel = null;
                    displayPanel = new EPUBDisplayPanel(this);
                    displayPanel.EPUBpanel.isdlControl = this;
                    displayPanel.EPUBpanel.PreviewKeyDown += new PreviewKeyDownEventHandler(EPUBpanel_PreviewKeyDown);
                }
                return displayPanel;
            }
        }

        /// <summary>
        /// Focuses the reader and asks it to repaint; failures are only logged.
        /// </summary>
        void IEPUBDisplayControl.Refresh()
        {
            try
            {
                LogPrint.PrintLog("epubcontrol","epub refresh");
                (this as IEPUBControl).SetEPUBFocus();
                EPUBPLAYER.RefreshWindow();
            }
            catch (Exception e)
            {
                LogPrint.PrintLog("epubcontrol", "epub refresh exception: " + e.Message);
            }
        }

        System.Windows.Forms.Form IEPUBDisplayControl.mainform
        {
            get
            {
                return _mainform;
            }
            set
            {
                _mainform = value;
            }
        }

        EPUBDisplayControlLauncher.eBookErrorCode IEPUBDisplayControl.EPUBError
        {
            get
            {
                return error;
            }
            set
            {
                error = value;
            }
        }

        EPUBDisplayControlLauncher.BackToMain IEPUBDisplayControl.SwitchToMain
        {
            get
            {
                return switchToMain;
            }
            set
            {
                switchToMain = value;
            }

        }

        EPUBDisplayControlLauncher.SimpleDelegate IEPUBDisplayControl.Log
        {
            get
            {
                return log;
            }
            set
            {
                log = value;
            }
        }

        EPUBDisplayControlLauncher.GetUIdstring IEPUBDisplayControl.GetUIstring
        {
            set
            {
                getUIString = value;
            }
            get
            {
                return getUIString;
            }
        }

        EPUBDisplayControlLauncher.FullScreen_MouseClick IEPUBDisplayControl.EPUBDisplayMouseClickCallback
        {
            get
            {
                return null;
            }
            set
            {
            }
        }


        /// <summary>
        /// The setter stores the number as text for the toolbar box; the getter parses it back.
        /// </summary>
        int IEPUBDisplayControl.EpubFontSize
        {
            get
            {
                return Int32.Parse(CurrentFontSize);
            }
            set
            {
                CurrentFontSize = value.ToString();
            }
        }

        string IEPUBDisplayControl.EpubFontStyle
        {
            get
            {
                return Currentfontstyle;
            }
            set
            {

                Currentfontstyle = value;
            }
        }
        Color IEPUBDisplayControl.EpubFontColor
        {
            get
            {
                return CurrentfontColor;
            }
            set
            {
                CurrentfontColor = value;

            }
        }
        Color IEPUBDisplayControl.EpubFontbackColor
        {
            get
            {
                return CurrentfontbackColor;
            }
            set
            {
                CurrentfontbackColor = value;

            }
        }
        void IEPUBDisplayControl.SetMinimizerefresh()
        {
            (this as IEPUBControl).SetEPUBFocus();
        }
        void IEPUBDisplayControl.EPUB_LocationChange()
        {
            SetToolBarPosition();
            if (bk != null)
            {
                SetbookmarkLocation();
            }

        }
        /// <summary>
        /// Opens a book. The toolbar and bookmark are built when missing (SetEpubDefult drops them
        /// on close). The wait cursor stays until DelayTimer_Tick. Saved notes and highlights are
        /// loaded, sounds and the font menu prepared, the reader thread started and the poll timer
        /// armed. Any exception is swallowed.
        /// </summary>
        void IEPUBDisplayControl.Play(string filepath, bool _bgmusicplaying)
        {
            bgmusicplaying = _bgmusicplaying;
            if (epubtoolbar == null)
            {
                epubtoolbar = new EPUBDisplayToolBar(this);
                epubtoolbar.Owner = _mainform;
                epubtoolbar.tbfont.Text = CurrentFontSize;
                epubtoolbar.Fonttypetb.Text = Currentfontstyle;
            }
            if (bk == null)
            {
                bk = new Bookmark();
                bk.Owner = _mainform;
                bk.tab.MouseDoubleClick += new MouseEventHandler(bk_MouseDoubleClick);
                bk.KeyDown += new KeyEventHandler(bk_KeyDown);
            }
            if (notecursor == null)
            {
                notecursor = new Cursor(notepen.GetHicon());
            }
            _mainform.Cursor = Cursors.WaitCursor;
           
            try
            {
                // NoteSaver.Load returns the table for this file; a clone is kept so edits do not
                // touch the loaded object.
                NoteTable = NoteSaver.Load(filepath).Clone() as System.Collections.Hashtable;
                // LoadNotetable runs only when the saved table has entries or the highlight text
                // table already holds more than one.
                if (NoteTable.Count > 0 || highlightObjectTable.Count > 1)
                {
                    LoadNotetable();
                }
                if (filepath.EndsWith(EPUB_EXT))
                 {
                    isSAFile = true;
                }
                else
                {
                    isSAFile = false;
                }
                
                // SoundplayerStop nulls both streams on close, so each open builds new players and
                // a new delaypagetimer.
                if (Bgstream == null || Flipstream == null)
                {
                    initSound();
                }
                Setfontmenu();
               
                Control.CheckForIllegalCrossThreadCalls = false;
                // A new thread is started only when there is none or the previous one has
                // finished; a thread still alive keeps running and this filepath is not opened.
                if (ePubThread == null)
                {
                    ePubThread = new Thread(new ParameterizedThreadStart(epubStart));
                    ePubThread.Start(filepath);
                }
                else
                {
                    if (!ePubThread.IsAlive)
                    {
                        ePubThread.Join();
                        ePubThread = new Thread(new ParameterizedThreadStart(epubStart));
                        ePubThread.Start(filepath);
                    }
                }
                // Polls the reader thread once a second; see CheckEPUBthreadTimer_Tick.
                if (CheckEPUBthreadTimer == null)
                {
                    CheckEPUBthreadTimer = new Timer();
                    CheckEPUBthreadTimer.Interval = 1000;
                    CheckEPUBthreadTimer.Tick += new EventHandler(CheckEPUBthreadTimer_Tick);
                }

                CheckEPUBthreadTimer.Enabled = true;
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// The bookmark form can hold focus in full screen, so it forwards PageUp, PageDown and
        /// Escape. Alt+F4 there ends the whole application.
        /// </summary>
        private void bk_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Alt && e.KeyCode == Keys.F4)
            {
                e.Handled = true;
                Application.Exit();
                return;
            }

            if (e.KeyCode == Keys.Prior)
            {
                (this as IEPUBControl).PreviousPage();
            }
            else if (e.KeyCode == Keys.Next)
            {
                (this as IEPUBControl).NextPage();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                (this as IEPUBControl).Fillscreen();
            }
        }

        /// <summary>
        /// Same flow as BtnPageView_Click, but the list opens on its second tab (index 1).
        /// </summary>
        private void bk_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (highlightnoteview == null)
            {
                string[] pararange;

                try
                {
                    pararange = EPUBPLAYER.getParagraphRange();
                }
                catch (Exception ee)
                {
                    Console.WriteLine(ee);
                    System.Threading.Thread.Sleep(200);
                    pararange = EPUBPLAYER.getParagraphRange();
                }
                highlightnoteview = new HighlightNoteView(highlightObjectTable, pararange, resultVertices, NoteObjectTable, getUIString("CONTENT"), getUIString("COLORPICKER_TITLE"), getUIString("NOTES"), getUIString("LIST"), getUIString("EDIT"), getUIString("DELETE"));
                highlightnoteview.Location = new Point((_mainform.Location.X + (_mainform.Width - highlightnoteview.Width) / 2), (_mainform.Location.Y + (_mainform.Height - highlightnoteview.Height) / 2));
                highlightnoteview.tabControl1.SelectedIndex = 1;
                highlightnoteview.Deletebn.MouseClick += new MouseEventHandler(Deletebn_MouseClick);
                highlightnoteview.editbn.MouseClick += new MouseEventHandler(editbn_MouseClick);
            }
            highlightnoteview.ShowDialog();
            Renew();

            highlightnoteview.Dispose();
            highlightnoteview = null;
            UpdateTable();
        }

        /// <summary>
        /// Applies deletions made in the list dialog. Notes are simply removed from
        /// NoteObjectTable. Each highlight is looked up by index in resultVertices and deleted in
        /// the reader, and it leaves the list and the text table only if the reader reports
        /// success. Both lists are cleared afterwards.
        /// </summary>
        private void UpdateTable()
        {
            if (DeleteNoteList.Count > 0)
            {
                foreach (object V in DeleteNoteList)
                {
                    if (NoteObjectTable.ContainsKey(V))
                    {
                        NoteObjectTable.Remove(V);
                    }
                }
                DeleteNoteList.Clear();
            }
            if (DeleteHtList.Count > 0)
            {
                foreach (object V in DeleteHtList)
                {
                    // The array copy is rebuilt for each deleted key, so positions still match
                    // resultVertices after an earlier RemoveAt.
                    EPUBPLAYER.RangeWithIndex[] ranges = resultVertices.ToArray();

                    if (highlightObjectTable.ContainsKey(V))
                    {
                        for (int i = 0; i < resultVertices.Count; i++)
                        {
                            if (resultVertices[i].index == Int32.Parse(V.ToString()))
                            {
                                bool delete = EPUBPLAYER.DeleteHighlight(ref ranges[i]);
                                if (delete)
                                {
                                    resultVertices.RemoveAt(i);
                                    highlightObjectTable.Remove(V);
                                }
                                break;
                            }
                        }
                    }
                }
                DeleteHtList.Clear();
            }
        }

        /// <summary>
        /// Copies edited note texts back, then, if the dialog chose a target or notes were deleted,
        /// jumps to Goto_index and schedules a note check. The 100 ms sleep lets the closed dialog
        /// go before the jump.
        /// </summary>
        private void Renew()
        {
            if (highlightnoteview.Notedata.Rows.Count > 0)
            {
                UpdateNoteContent();
            }
            if (highlightnoteview.Goto_index >= 0 || DeleteNoteList.Count > 0)
            {
                Thread.Sleep(100);
                Gotopagebyindex(highlightnoteview.Goto_index);
                SetcheckNotetimer();
            }


        }

        /// <summary>
        /// Creates the 400 ms timer on first use and arms it; its tick runs CheckNote and SetPage.
        /// </summary>
        private void SetcheckNotetimer()
        {
            if (checkNoteTimer == null)
            {
                checkNoteTimer = new Timer();
                checkNoteTimer.Interval = 400;
                checkNoteTimer.Tick += new EventHandler(checkNote_Tick);
            }
            checkNoteTimer.Enabled = true;
        }

        /// <summary>
        /// Each row of the dialog's note grid holds the note key in cell 2 and the edited text in
        /// cell 1; only keys already in the table are updated.
        /// </summary>
        private void UpdateNoteContent()
        {
            for (int i = 0; i < highlightnoteview.Notedata.Rows.Count; i++)
            {
                if (NoteObjectTable.ContainsKey(highlightnoteview.Notedata.Rows[i].Cells[2].Value))
                {
                    NoteObjectTable[highlightnoteview.Notedata.Rows[i].Cells[2].Value] = highlightnoteview.Notedata.Rows[i].Cells[1].Value;
                }
            }
        }

        /// <summary>
        /// Makes the text cell of the first checked note row editable and starts editing it.
        /// </summary>
        private void editbn_MouseClick(object sender, MouseEventArgs e)
        {
            highlightnoteview.deletedNoterows[0].Cells[1].ReadOnly = false;
            highlightnoteview.Notedata.CurrentCell = highlightnoteview.deletedNoterows[0].Cells[1];
            highlightnoteview.Notedata.BeginEdit(false);
        }

        /// <summary>
        /// Records the keys in cell 2 of the checked rows and removes the rows from the grid. The
        /// tables and the reader are changed only when UpdateTable runs after the dialog closes.
        /// </summary>
        private void Deletebn_MouseClick(object sender, MouseEventArgs e)
        {
            if (highlightnoteview.GetNotecheckCount() > 0)
            {
                foreach (DataGridViewRow dr in highlightnoteview.deletedNoterows)
                {
                    DeleteNoteList.Add(dr.Cells[2].Value);
                    highlightnoteview.Notedata.Rows.Remove(dr);
                }
            }

            if (highlightnoteview.GetHtcheckCount() > 0)
            {
                foreach (DataGridViewRow dr in highlightnoteview.deletedHtrows)
                {
                    DeleteHtList.Add(dr.Cells[2].Value);
                    highlightnoteview.Htdata.Rows.Remove(dr);
                }
            }
        }
        /// <summary>
        /// Re-arms itself each second while the thread is null or alive. Once the thread has ended,
        /// polling stops, and the book is closed only if SA initialisation failed.
        /// </summary>
        private void CheckEPUBthreadTimer_Tick(object sender, EventArgs e)
        {
            CheckEPUBthreadTimer.Enabled = false;
            if (ePubThread != null && !ePubThread.IsAlive)
            {
                if (SA_ERROR_CODE != 0)
                {
                    MethodInvoker mi = new MethodInvoker((this as IEPUBControl).Stop);
                    _mainform.BeginInvoke(mi);

                }
            }
            else
            {
                CheckEPUBthreadTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Thread body. args[1] holds the path as a BSTR for the reader and is freed after Start
        /// returns. For SA files, rights.xml is read from the zip into a pinned buffer and passed
        /// to SA.SAInitEPUB. The reader starts only while SA_ERROR_CODE is zero.
        /// </summary>
        private void epubStart(object filepath)
        {
            IntPtr[] args = new IntPtr[2];
            IntPtr pDate = IntPtr.Zero;

            args[1] = Marshal.StringToBSTR((string)filepath);       //file path

            int SAErrorCode = 0;

            if (isSAFile)
            {
                var bytes = new byte[0];
                int filesize = 0;
                using (ZipFile zipFile = ZipFile.Read((string)filepath))
                {
                    foreach (ZipEntry zEntry in zipFile)
                    {
                        // The last entry whose name ends with "rights.xml" wins; an entry of size
                        // 0 stops the scan with filesize 0.
                        if (zEntry.FileName.EndsWith("rights.xml"))
                        {
                            filesize = (int)zEntry.UncompressedSize;
                            if (filesize == 0)
                            {
                                break;
                            }
                            bytes = new byte[filesize];
                            System.IO.MemoryStream data = new System.IO.MemoryStream(filesize);

                            zEntry.Extract(data);
                            bytes = data.ToArray();
                            data.Close();
                        }
                    }
                }
                // The buffer is pinned so the native call gets a stable address; it is released
                // right after SAInitEPUB returns.
                GCHandle pin = GCHandle.Alloc(bytes, GCHandleType.Pinned);
                pDate = pin.AddrOfPinnedObject();

                if (filesize > 0)
                {
                    SAErrorCode = SA.SAInitEPUB(args[1], pDate, filesize);
                }
                else
                {
                    // With no usable rights.xml the reader is not initialised and a nonzero code
                    // is used instead.
                    SAErrorCode = 4;
                }

                pin.Free();
                

                // Only a failure is stored, so a nonzero code left from an earlier book is not
                // cleared here.
                if (SAErrorCode != 0)
                {
                    SA_ERROR_CODE = SAErrorCode;
                }

            }

            if (SA_ERROR_CODE==0)
            {
                if (DelayTimer == null)
                {
                    DelayTimer = new Timer();
                    DelayTimer.Interval = 100;
                    DelayTimer.Tick += new EventHandler(DelayTimer_Tick);
                }
                // The startup timer is armed before Start, because the rest of the setup must run
                // while the reader is open.
                DelayTimer.Enabled = true;
                EPUBPLAYER.Start(0, args, args[1], displayPanel.pictureBox1.Handle);
            }
            else
            {
                System.Console.WriteLine("open epub fail");
            }
                
            

            object path = args[1];
            Marshal.FreeBSTR(args[1]);
            LogPrint.PrintLog("epubcontrol", "epub thread end. ");
        }

        /// <summary>
        /// Runs once after the reader has started. Font, size and margins are applied first. With
        /// an SA error the book is closed instead. Otherwise it records the contents ID, turns
        /// highlight mode off, installs saved highlights, checks notes, restores focus and cursor,
        /// sets the music button and music, and shows the toolbar.
        /// </summary>
        private void DelayTimer_Tick(object sender, EventArgs e)
        {
            DelayTimer.Enabled = false;
            EPUBPLAYER.SetFont(Marshal.StringToBSTR(Currentfontstyle));
            SetFontSize(Int32.Parse(CurrentFontSize));
            EPUBPLAYER.SetEPUBMargin(30, 0, 30, 0);
            if (SA_ERROR_CODE != 0)
            {

                MethodInvoker mi = new MethodInvoker((this as IEPUBControl).Stop);
                _mainform.BeginInvoke(mi);
                return;
            }
            
            catalogId = EPUBPLAYER.GetContentsParagraphID();
            Resethighlight();

            InstallAllHighlights();
            
            waittocheckNote();
            displayPanel.EPUBpanel.Focus();
            _mainform.Cursor = Cursors.Default;
            
            if (bgmusicplaying)
            {
                epubtoolbar.Btnmusic.Image = com.briveria.EpubDisplayPanel.Properties.Resources.musicplay_normal;
            }
            else
            {
                epubtoolbar.Btnmusic.Image = com.briveria.EpubDisplayPanel.Properties.Resources.music_normal;
            }
            if (bgmusicplaying)
            {
                Bgplayer.Play(true);
            }
            // Queued with BeginInvoke; by then DelayTimer is disabled, which SDL_Mouse_RightDown
            // requires before it toggles the toolbar.
            MethodInvoker mi1 = new MethodInvoker((this as ISDLControl).SDL_Mouse_RightDown);
            _mainform.BeginInvoke(mi1);
            // Set last, so toolbarCanUsed reports true only after setup has finished.
            EpubtoolbarcanUsed = true;
            
        }

        /// <summary>
        /// Reads the page string "current/total/isFirst/isLast" from the reader. For
        /// "12/250/false/false" it sets Currentpage 12, TotalPage 250, both flags false and the box
        /// text "4 %". A zero pointer leaves everything unchanged.
        /// </summary>
        private void SetPage()
        {
            int pagelen = 0;
            IntPtr pagestring = EPUBPLAYER.GetPageString(ref pagelen);
            
            if (pagestring == IntPtr.Zero)
            {
                return;
            }
            // Two extra zero bytes terminate the copied text; they are removed again by TrimEnd
            // after UTF-8 decoding.
            byte[] pstr = new byte[pagelen + 2];
           
            Marshal.Copy(pagestring, pstr, 0, pagelen);
            pstr[pstr.Length - 1] = 0;
            pstr[pstr.Length - 2] = 0;
            string s = "";

            s = System.Text.Encoding.UTF8.GetString(pstr, 0, pstr.Length);               
            string result=s.TrimEnd('\0');
          
           
            string[] pagearr = result.Split(new char[] { '/' });
            Currentpage = int.Parse(pagearr[0]);
            TotalPage = Int32.Parse(pagearr[1]);
            isfristpage = Convert.ToBoolean(pagearr[2]);
            isLastpage = Convert.ToBoolean(pagearr[3]);
            // The last-page test for the display text is a case-sensitive compare with "true",
            // separate from the Convert.ToBoolean result stored in isLastpage.
            epubtoolbar.TBPageNumber.Text = convertEPUBPageNumbers(result, pagearr[3]=="true");


        }

        /// <summary>
        /// In the Both view mode the box is left empty. On the last page the text is always "100
        /// %". Otherwise integer division truncates: page 12 of 250 gives 1200 / 250 = 4, "4 %".
        /// </summary>
        private string convertEPUBPageNumbers(string pages, bool isLastPage)
        {
            if (CurrentViewMode == (int)EPUBDisplayToolBar.ViewMode.Both)
            {
                return "";
            }
            int index = pages.IndexOf('/');
            string number = pages.Substring(0, index);
            
            if (isLastPage)
            {
                return "100 %";
            }

            int currentpage = int.Parse(number);

            return ((currentpage * 100) / TotalPage).ToString() + " %";
        }

        void IEPUBDisplayControl.Stop()
        {
        }

        void IEPUBDisplayControl.ResizeEnd(Size formSize)
        {
        }

        /// <summary>
        /// Saves like SetEpubDefult but leaves the UI and the highlight texts in place. Notes and
        /// highlights are flattened into NoteTable and written; afterwards the note table is
        /// cleared and resultVertices set to null.
        /// </summary>
        void IEPUBDisplayControl.SaveFromMain()
        {
            if (NoteObjectTable.Count > 0)
            {
                SaveNTtoNotetable();

            }
            if (resultVertices != null)
            {
                SaveHTtoNotetable();
                resultVertices.Clear();
            }
            if (NoteObjectTable.Count > 0 || resultVertices != null)
            {
                NoteSaver.Write(NoteTable);
                NoteObjectTable.Clear();
                resultVertices = null;
            }
        }

        void IEPUBDisplayControl.SetToolbar(System.Drawing.Point pt, bool Isoutform)
        {
        }

        /// <summary>
        /// Nonzero after SA initialisation failed; stays so until RestSAErrorCode.
        /// </summary>
        int IEPUBDisplayControl.GetSAErrorCode()
        {
            return SA_ERROR_CODE;
        }
        void IEPUBDisplayControl.RestSAErrorCode()
        {
            SA_ERROR_CODE = 0;
        }
        #endregion

        #region IEPUBGetUIString Member

        /// <summary>
        /// Forwards to the host's UI string lookup.
        /// </summary>
        string IEPUBGetUIString.getString(string ID)
        {
            return getUIString(ID);
        }

        #endregion

        #region INoteControl Member

        void INoteControl.DisplayNote()
        {
        }

        void INoteControl.HideNote()
        {
        }

        void INoteControl.ManageNote()
        {
        }

        /// <summary>
        /// The note editor calls this when the user confirms; the work is done in the private
        /// ConfirmBt_Click.
        /// </summary>
        void INoteControl.ConfirmBt_Click(object Sender)
        {
            ConfirmBt_Click(Sender);
        }

        /// <summary>
        /// Only hides the editor control.
        /// </summary>
        void INoteControl.CancelBt_Click(object Sender)
        {
            (Sender as NoteControl).Visible = false;
            Sender = null;
        }

        /// <summary>
        /// Stores the note text under the key in the editor's Tag, or under the first visible
        /// paragraph when Tag is null, replacing any existing text. It then refreshes the bookmark
        /// count, ends add-note mode and disposes the editor.
        /// </summary>
        private void ConfirmBt_Click(object notecontrol)
        {
            NoteControl nc = notecontrol as NoteControl;
            TempNote = null;
            object index = nc.Tag;
            string[] pararange;
            if (index == null)
            {
                pararange = EPUBPLAYER.getParagraphRange();
            }
            else
            {
                pararange = new string[] { index.ToString() };
            }
            if (NoteObjectTable.ContainsKey(pararange[0]))
            {
                NoteObjectTable[pararange[0]] = nc.Notetb.Text;
            }
            else
            {
                NoteObjectTable.Add(pararange[0], nc.Notetb.Text);
            }
            CheckNote();
            ResetAddnote();
            nc.Visible = false;
            nc.Dispose();
        }

        #endregion
        #region ISDLControl Member

        void ISDLControl.SDL_ViewScrolled()
        {
        }

        void ISDLControl.SDL_Mouse_Down()
        {
        }

        /// <summary>
        /// Keeps the toolbar font box in sync and passes the view mode on. Going from Both to
        /// Single schedules a note check; going from Single to Both hides the bookmark. While
        /// CurrentViewMode is -1 or 0 the new view is only recorded.
        /// </summary>
        void ISDLControl.SDL_ViewChanged(int view)
        {
            if (!epubtoolbar.tbfont.Text.Equals(CurrentFontSize))
            {
                epubtoolbar.tbfont.Text = CurrentFontSize;
            }
            epubtoolbar.CurrentViewMode = (EPUBDisplayToolBar.ViewMode)view;
            if (CurrentViewMode > 0)
            {
                if (CurrentViewMode == (int)EPUBDisplayToolBar.ViewMode.Both && view == (int)EPUBDisplayToolBar.ViewMode.Single)
                {
                    SetcheckNotetimer();
                }
                else if (CurrentViewMode == (int)EPUBDisplayToolBar.ViewMode.Single && view == (int)EPUBDisplayToolBar.ViewMode.Both)
                {
                    bk.Visible = false;
                }
                CurrentViewMode = view;
            }
            else
            {
                CurrentViewMode = view;
            }
        }

        /// <summary>
        /// In add-note mode a mouse-up places one note editor and ends the mode. In highlight mode
        /// it ends the mode, reloads all highlights from the reader, attaches text to new indices
        /// and reinstalls the merged set, so each stroke needs the mode turned on again.
        /// </summary>
        void ISDLControl.SDL_Mosue_Up()
        {
            if (AddNote)
            {
                AddNewNote();
                ResetAddnote();
                return;
            }
            else if (Ishighlight)
            {
                Resethighlight();
                GetAllHighlights();
                GethighlightText();
                InstallAllHighlights();
            }
        }

        /// <summary>
        /// Note cursor in add-note mode; pen cursor in highlight mode once a colour has been
        /// picked; the default cursor otherwise.
        /// </summary>
        void ISDLControl.SDL_Mouse_Move()
        {
            if (AddNote)
            {
                Cursor.Current = notecursor;
                return;
            }
            if (Ishighlight)
            {
                if (colorselected & Pencursor != null)
                {
                    Cursor.Current = Pencursor;
                }
            }
            else
            {
                Cursor.Current = Cursors.Default;
            }
        }


        void ISDLControl.SDL_Mouse_RightDown()
        {
            // Ignored while startup is pending (DelayTimer still enabled) or in full screen.
            // Otherwise it toggles the toolbar; showing it also makes sure the font menu is
            // loading.
            if (DelayTimer.Enabled == false && epubform.Visible == false)
            {
                SetToolBarPosition();
                epubtoolbar.barbgpanel.Visible = true;

                if (epubtoolbar.Visible)
                {
                    epubtoolbar.Visible = false;
                    displayPanel.EPUBpanel.Focus();
                }
                else
                {
                    epubtoolbar.Visible = true;
                    Setfontmenu();
                }

            }
        }
        void ISDLControl.SDL_Page_Up()
        {
            (this as IEPUBControl).PreviousPage();
        }
        void ISDLControl.SDL_Page_Down()
        {
            (this as IEPUBControl).NextPage();

        }

        /// <summary>
        /// Builds the font menu only once per control; the menu exists before the thread starts, so
        /// LoadFontsStyle always has a target.
        /// </summary>
        private void Setfontmenu()
        {
            if (FontsContextMenu == null)
            {
                FontsContextMenu = new ContextMenuStrip();
                InstalledFontCollection fonts = new InstalledFontCollection();
                LoadfontsThread = new Thread(new ThreadStart(LoadFontsStyle));
                LoadfontsThread.Start();
            }
        }
        /// <summary>
        /// The highlight hit test is delayed by 100 ms after the right button is released.
        /// </summary>
        void ISDLControl.SDL_Mouse_RightUp()
        {
           
            if (DeleteTimer == null)
            {
                DeleteTimer = new Timer();
                DeleteTimer.Interval = 100;
                DeleteTimer.Tick += new EventHandler(DeleteTimer_Tick);
            }
            DeleteTimer.Enabled = true;
        }

        /// <summary>
        /// Hit-tests the cursor against highlights in the client coordinates of the picture box's
        /// parent. If no highlight was hit and the reader is in full screen, full screen is left,
        /// so a right-click outside highlights exits full screen.
        /// </summary>
        private void DeleteTimer_Tick(object sender, EventArgs e)
        {
            DeleteTimer.Enabled = false;
            if (resultVertices != null && resultVertices.Count > 0)
            {
                Point pt = displayPanel.pictureBox1.Parent.PointToClient(Cursor.Position);
                CheckIsHighlight(pt);
            }
            if (deletearray == null || deletearray.Count == 0)
            {
                if (epubform.Visible)
                {
                    (this as IEPUBControl).Fillscreen();
                }
            }
        }

        
        /// <summary>
        /// In full screen the toolbar spans the host screen's width with its bottom at that
        /// screen's height. Otherwise it spans displayPanel's width at the bottom of the area whose
        /// top-left is the parent's client origin on screen: origin (100, 50), panel height 600,
        /// toolbar height 40 give location (100, 610).
        /// </summary>
        private void SetToolBarPosition()
        {
            if (epubform.Visible)
            {
                Screen CurrScreen = Screen.FromControl(_mainform);
                Rectangle Rect = CurrScreen.Bounds;
                int leftX = CurrScreen.Bounds.X;
                epubtoolbar.Location = new Point(leftX, CurrScreen.Bounds.Height - epubtoolbar.Height);
                epubtoolbar.Width = CurrScreen.Bounds.Width;
            }
            else
            {
                if (displayPanel == null)
                {
                    return;
                }
                Point pt = displayPanel.Parent.PointToScreen(new Point(0, 0));
                int Width = displayPanel.Width;
                int Height = displayPanel.Height;
                epubtoolbar.Location = new Point(pt.X, pt.Y + Height - epubtoolbar.Height);
                epubtoolbar.Width = Width;
                epubtoolbar.Refresh();
            }
        }

        /// <summary>
        /// Only leaves full screen; entering is done through Fillscreen.
        /// </summary>
        void ISDLControl.SDL_FullScreen()
        {
            if (epubform.Visible)
            {
                (this as IEPUBControl).Fillscreen();
            }
        }

        /// <summary>
        /// Converts the cursor to client coordinates of the panel's parent, prepares a Note with an
        /// "HH:mm" title and a limit rectangle matching the picture box, hides any open editor and
        /// places a new editor at that point.
        /// </summary>
        private void AddNewNote()
        {
            Point pt = displayPanel.Parent.PointToClient(Cursor.Position);
            System.DateTime now = System.DateTime.Now;
            string timestamp = now.ToString("HH:mm");

            Note nt = new Note(string.Empty);
            nt.Anchor = AnchorStyles.Left | AnchorStyles.Top;
            nt.notelimit = new Rectangle(new Point(displayPanel.pictureBox1.Left, displayPanel.pictureBox1.Top), new Size(displayPanel.pictureBox1.Width, displayPanel.pictureBox1.Height));
            nt.title.Text = timestamp;
            if (NEC != null)
            {
                (this as INoteControl).CancelBt_Click(NEC.Exit);
            }
            nt.NoteContent.DataBindings.Clear();
            AddNoteDisplayControl(nt, pt);
        }
       

        /// <summary>
        /// Asks the reader what lies under a point. The text is copied with four zero bytes after
        /// it, decoded as UTF-8 and split on '|'. CheckIsHighlight reads the first three fields as
        /// paragraph, element and character index. Returns null when the reader returns no pointer.
        /// </summary>
        private string[] getInfo(Point pt)
        {
            int strlen = 0;
            IntPtr infoptr =EPUBPLAYER.GetCurrentCursorInfo(pt.X, pt.Y, ref strlen);

            if (infoptr == IntPtr.Zero) 
            {
                return null;
            }

            byte[] info = new byte[strlen + 4];

            Marshal.Copy(infoptr, info, 0, strlen);
            info[info.Length - 1] = 0;
            info[info.Length - 2] = 0;
            info[info.Length - 3] = 0;
            info[info.Length - 4] = 0;
            string s = "";

            s = System.Text.Encoding.UTF8.GetString(info, 0, info.Length);
            string result = s.TrimEnd('\0');
            return result.Split(new char[] { '|' });
        }

        /// <summary>
        /// Hiding a note replaces it with its faded snapshot: the snapshot is set on first hide or
        /// when updatepic asks for a new one, then placed at the note's location in front of the
        /// note icon's parent. Showing it again removes the snapshot.
        /// </summary>
        private void SwitchNote(bool Notehide, Note note, bool updatepic)
        {
            if (Notehide)
            {
                edit_end(note);
                note.Visible = false;
                if (note.Notebmp.Image == null)
                {
                    note.Notebmp.Image = TempPic;
                }
                else
                {
                    if (updatepic)
                    {
                        note.Notebmp.Image.Dispose();
                        note.Notebmp.Image = TempPic;
                    }
                }
                note.Notebmp.BackColor = Color.Transparent;
                note.Notebmp.Location = note.Location;
                note.NoteIcon.Parent.Controls.Add(note.Notebmp);
                note.Notebmp.Visible = true;
                note.Notebmp.BringToFront();
            }
            else
            {
                note.Notebmp.Visible = false;
                note.NoteIcon.Parent.Controls.Remove(note.Notebmp);
                note.NoteIcon.BringToFront();
            }
        }

        /// <summary>
        /// Draws the note into a new bitmap, keeps it as TempPic and sets every pixel's alpha to
        /// 200.
        /// </summary>
        private void edit_end(Note nt)
        {
            Graphics g = nt.CreateGraphics();
            Bitmap b = new Bitmap(nt.Width, nt.Height);
            nt.DrawToBitmap(b, new Rectangle(0, 0, nt.Width, nt.Height));
            TempPic = b;
            modifyImage(200);
        }

        /// <summary>
        /// Replaces the alpha of each pixel with opt and keeps its colour; opt must be 0 to 255 for
        /// Color.FromArgb. 200 gives roughly 78 % opacity.
        /// </summary>
        private void modifyImage(int opt)
        {
            for (int x = 0; x < TempPic.Width; x++)
            {
                for (int y = 0; y < TempPic.Height; y++)
                {
                    Color color = TempPic.GetPixel(x, y);
                    Color newcolor = Color.FromArgb(opt, color);
                    TempPic.SetPixel(x, y, newcolor);
                }
            }
        }

        /// <summary>
        /// Clamps a point so an icon keeps a 10-pixel margin inside the page. Page width 800, icon
        /// width 32: x 4 becomes 10, x 780 becomes 758 because 780 + 32 exceeds 790, and x 400
        /// stays.
        /// </summary>
        private Point Seticonposition(Point pt, Size pagesize, PictureBox icon)
        {
            Point icon_pos=new Point();
            if (pt.X < 10)
            {
                icon_pos.X = 10;
            }
            else if (pt.X + icon.Width > pagesize.Width - 10)
            {
                icon_pos.X = pagesize.Width - icon.Width - 10;
            }
            else
            {
                icon_pos.X = pt.X;
            }
            if (pt.Y < 10)
            {
                icon_pos.Y = 10;
            }
            else if (pt.Y + icon.Height > pagesize.Height - 10)
            {
                icon_pos.Y = pagesize.Height - icon.Height - 10;
            }
            else
            {
                icon_pos.Y = pt.Y;
            }

            return icon_pos;
        }

        /// <summary>
        /// The note key is the first field of the cursor info, or the first visible paragraph if
        /// the reader reports nothing there. An existing note's text is loaded into the editor,
        /// whose Tag holds the key for ConfirmBt_Click. An editor that would pass the panel's right
        /// edge opens to the left of the cursor.
        /// </summary>
        private void AddNoteDisplayControl(Note note, Point pt)
        {
            string[] indexs = getInfo(pt);
            string index=null;
            if (indexs != null)
            {
                index = indexs[0];
            }
            else
            {
                string[] pararange = EPUBPLAYER.getParagraphRange();
                index = pararange[0];
            }
            NoteControl nc;
            if (NoteObjectTable.ContainsKey(index))
            {
                nc = new NoteControl(this, NoteObjectTable[index].ToString(), NoteControl.PlayerType.EPUB);
            }
            else
            {
                nc = new NoteControl(this, NoteControl.PlayerType.EPUB);
            }
            nc.Tag = index;
            if (pt.X + nc.Width > displayPanel.Width)
            {
                nc.Location = new Point(pt.X - nc.Width, pt.Y);
            }
            else
            {
                nc.Location = pt;
            }
            displayPanel.EPUBpanel.Controls.Add(nc);
            nc.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            // Mouse-down and mouse-move handlers let the user drag the editor.
            nc.MouseDown += new MouseEventHandler(NEC_MouseDown);
            nc.MouseMove += new MouseEventHandler(NEC_MouseMove);
            nc.BringToFront();

        }
        /// <summary>
        /// Turns on the protected DoubleBuffered property through reflection; it is skipped in a
        /// Remote Desktop session, where buffering is left as it is.
        /// </summary>
        public static void SetDoubleBuffered(Control c)
        {
            if (System.Windows.Forms.SystemInformation.TerminalServerSession) return;
            System.Reflection.PropertyInfo aProp = typeof(System.Windows.Forms.Control).GetProperty("DoubleBuffered", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            aProp.SetValue(c, true, null);
        }
        #endregion

        #region Storaged and highlight feature
        /// <summary>
        /// Ends add-note mode and resets the toolbar state and button image.
        /// </summary>
        private void ResetAddnote()
        {
            AddNote = false;
            epubtoolbar.Isaddnote = false;
            epubtoolbar.BtnNote.Image = global::com.briveria.EpubDisplayPanel.Properties.Resources.EDCNoteBtnNormal;
        }

        /// <summary>
        /// Writes each note as one record "index,text" under NoteSaver.note plus the index,
        /// replacing an earlier record: key 12 with text "see map" is stored as "12,see map".
        /// </summary>
        private void SaveNTtoNotetable()
        {
            foreach (Object V in NoteObjectTable.Keys)
            {
                string data = string.Empty;
                string[] A = new string[Enum.GetValues(typeof(NoteColumn)).Length];

                A[(int)NoteColumn.INDEX] = V.ToString();
                A[(int)NoteColumn.TEXT] = NoteObjectTable[V].ToString();

                for (int i = 0; i < Enum.GetValues(typeof(NoteColumn)).Length; i++)
                {
                    if (i == 0)
                    {
                        data = A[i];
                    }
                    else
                    {
                        data = data + "," + A[i];
                    }
                }
                List<string> l = new List<string>();
                l.Add(data);
                if (!NoteTable.ContainsKey(NoteSaver.note + V.ToString()))
                {
                    NoteTable.Add(NoteSaver.note + V.ToString(), l);
                }
                else
                {
                    NoteTable[NoteSaver.note + V.ToString()] = l;
                }
            }
        }




        /// <summary>
        /// Remembers where inside the editor the left button went down.
        /// </summary>
        private void NEC_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                pos = e;
            }
        }

        /// <summary>
        /// Keeps the grab point under the cursor: new top = control Y + e.Y − grab Y. The left edge
        /// is not allowed to pass Displaypage1.Left; the top is not limited.
        /// </summary>
        private void NEC_MouseMove(object sender, MouseEventArgs e)
        {
            Control c = sender as Control;
            if (e.Button == MouseButtons.Left)
            {
                c.Top = (e.Y + c.Location.Y) - pos.Y;
                int left = (e.X + c.Location.X) - pos.X;
                if (left < displayPanel.Displaypage1.Left)
                {
                    c.Left = displayPanel.Displaypage1.Left;
                }
                else
                {
                    c.Left = left;
                }
            }
        }

        /// <summary>
        /// First reloads the reader's current highlights, so the saved set is the reader's merged
        /// and sorted list. Each becomes one record of ten comma-joined columns in HighlightColumn
        /// order, for example "7,True,12,0,5,True,12,3,40,text".
        /// </summary>
        private void SaveHTtoNotetable()
        {
            GetAllHighlights();
            if (resultVertices == null)
            {
                return;
            }
            for (int i = 0; i < resultVertices.Count; i++)
            {
                string data = string.Empty;
                string[] A = new string[Enum.GetValues(typeof(HighlightColumn)).Length];

                A[(int)HighlightColumn.Number] = resultVertices[i].index.ToString();
                A[(int)HighlightColumn.FristExits] = resultVertices[i].range.First.Exists.ToString();
                A[(int)HighlightColumn.FristParagraphIndex] = resultVertices[i].range.First.ParagraphIndex.ToString();
                A[(int)HighlightColumn.FristElementIndex] = resultVertices[i].range.First.ElementIndex.ToString();
                A[(int)HighlightColumn.FristCharIndex] = resultVertices[i].range.First.CharIndex.ToString();
                A[(int)HighlightColumn.SecExits] = resultVertices[i].range.Second.Exists.ToString();
                A[(int)HighlightColumn.SecParagraphIndex] = resultVertices[i].range.Second.ParagraphIndex.ToString();
                A[(int)HighlightColumn.SecElementIndex] = resultVertices[i].range.Second.ElementIndex.ToString();
                A[(int)HighlightColumn.SecCharIndex] = resultVertices[i].range.Second.CharIndex.ToString();
                A[(int)HighlightColumn.Content] = highlightObjectTable[resultVertices[i].index].ToString();

                for (int j = 0; j < Enum.GetValues(typeof(HighlightColumn)).Length; j++)
                {
                    if (j == 0)
                    {
                        data = A[j];
                    }
                    else
                    {
                        data = data + "," + A[j];
                    }
                }
                List<string> l = new List<string>();
                l.Add(data);
                
                // Keys are the prefix plus the loop position i, not the highlight index. A key from
                // an earlier save of this session (SaveFromMain, then SetEpubDefult) is replaced.
                NoteTable[NoteSaver.hightlight + i] = l;
            }
        }

        /// <summary>
        /// Rebuilds resultVertices, highlightObjectTable and NoteObjectTable from NoteTable, then
        /// clears NoteTable so a later save writes only what the live tables hold. Highlights end
        /// up sorted by index, largest first, the same order GetAllHighlights produces.
        /// </summary>
        private void LoadNotetable()
        {
            resultVertices = new List<EPUBPLAYER.RangeWithIndex>();
            highlightObjectTable.Clear();
            NoteObjectTable.Clear();
            int highlightnum = 0;
            foreach (object V in NoteTable.Keys)
            {
                if (V.ToString().StartsWith(NoteSaver.hightlight))
                {
                    List<string> l = NoteTable[V] as List<string>;
                    // A stored record is one comma-joined line. Content is the last column, so
                    // the split stops there and commas in the highlighted text are kept.
                    string[] A = l[0].ToString().Split(",".ToCharArray(), Enum.GetValues(typeof(HighlightColumn)).Length);
                    EPUBPLAYER.Pair p = new EPUBPLAYER.Pair();
                    p.First.Exists = bool.Parse(A[(int)HighlightColumn.FristExits]);
                    p.First.ParagraphIndex = int.Parse(A[(int)HighlightColumn.FristParagraphIndex]);
                    p.First.ElementIndex = int.Parse(A[(int)HighlightColumn.FristElementIndex]);
                    p.First.CharIndex = int.Parse(A[(int)HighlightColumn.FristCharIndex]);

                    p.Second.Exists = bool.Parse(A[(int)HighlightColumn.SecExits]);
                    p.Second.ParagraphIndex = int.Parse(A[(int)HighlightColumn.SecParagraphIndex]);
                    p.Second.ElementIndex = int.Parse(A[(int)HighlightColumn.SecElementIndex]);
                    p.Second.CharIndex = int.Parse(A[(int)HighlightColumn.SecCharIndex]);

                    EPUBPLAYER.RangeWithIndex rg = new EPUBPLAYER.RangeWithIndex();

                    rg.range = p;
                    rg.index = Int32.Parse(A[(int)HighlightColumn.Number]);
                    resultVertices.Add(rg);
                    // A record without a Content column gets a single space as its text.
                    if (A.Length > (int)HighlightColumn.Content)
                    {
                        highlightObjectTable.Add(rg.index, A[(int)HighlightColumn.Content]);
                    }
                    else
                    {
                        highlightObjectTable.Add(rg.index, " ");
                    }
                    highlightnum++;
                }

                if (V.ToString().StartsWith(NoteSaver.note))
                {
                    List<string> l = NoteTable[V] as List<string>;
                    string[] A = l[0].ToString().Split(",".ToCharArray(), Enum.GetValues(typeof(NoteColumn)).Length);
                    // The split is limited to two parts, so commas inside note text stay in the
                    // text.
                    NoteObjectTable.Add(A[(int)NoteColumn.INDEX], A[(int)NoteColumn.TEXT]);
                }
            }
            NoteTable.Clear();
           
            List<int> l2 = new List<int>();
            Dictionary<int, EPUBPLAYER.RangeWithIndex> ht = new Dictionary<int, EPUBPLAYER.RangeWithIndex>();
            foreach (EPUBPLAYER.RangeWithIndex rg in resultVertices)
            {
                l2.Add(rg.index);
                // Highlight indices must be unique here; Dictionary.Add rejects a repeat.
                ht.Add(rg.index, rg);
            }

            // Comparing p2 with p1 reverses the order: indices 3, 9, 5 become 9, 5, 3.
            l2.Sort(delegate(int p1, int p2) { return Comparer<int>.Default.Compare(p2, p1); });
            resultVertices.Clear();
            foreach (int s in l2)
            {
                resultVertices.Add(ht[s]);
            }
            
        }

        /// <summary>
        /// Takes the clipboard text, clears the clipboard and gives that text to every highlight
        /// index that has none yet.
        /// </summary>
        private void GethighlightText()
        {
            string cText = Clipboard.GetText();
            Clipboard.Clear();
            foreach (EPUBPLAYER.RangeWithIndex rg in resultVertices)
            {
                if (!highlightObjectTable.ContainsKey(rg.index))
                {
                    highlightObjectTable.Add(rg.index, cText);
                }
            }
        }

        /// <summary>
        /// Reads an array of RangeWithIndex structures from the reader, stepping the pointer by the
        /// structure size for each of num entries. If the call fails, the previous list is kept.
        /// The list is then merged by comparehighlight and sorted by index, largest first.
        /// </summary>
        private void GetAllHighlights()
        {
            IntPtr strptr = IntPtr.Zero;
            int num = 0;
            bool success = EPUBPLAYER.GetAllHighlights(out strptr, ref num);
            if (success)
            {
                if (resultVertices == null)
                {
                    resultVertices = new List<EPUBPLAYER.RangeWithIndex>();
                }
                else
                {
                    resultVertices.Clear();
                }

                for (int i = 0; i < num; i++)
                {
                    EPUBPLAYER.RangeWithIndex rg = (EPUBPLAYER.RangeWithIndex)Marshal.PtrToStructure(strptr, typeof(EPUBPLAYER.RangeWithIndex));
                    resultVertices.Add(rg);
                    strptr = (IntPtr)(strptr.ToInt64() + Marshal.SizeOf(typeof(EPUBPLAYER.RangeWithIndex)));
                }
            }
            strptr = IntPtr.Zero;
            List<int> l = new List<int>();
            Dictionary<int, EPUBPLAYER.RangeWithIndex> ht = new Dictionary<int, EPUBPLAYER.RangeWithIndex>();

            if (resultVertices == null)
            {
                return;
            }

            resultVertices = comparehighlight();
            foreach (EPUBPLAYER.RangeWithIndex rg in resultVertices)
            {
                l.Add(rg.index);
                ht.Add(rg.index, rg);
            }

            l.Sort(delegate(int p1, int p2) { return Comparer<int>.Default.Compare(p2, p1); });
            resultVertices.Clear();
            foreach (int s in l)
            {
                resultVertices.Add(ht[s]);
            }

        }

        /// <summary>
        /// Joins pieces that share an index where one ends exactly where the other starts (same
        /// paragraph, element and character). Example: index 4, 10:0:0–10:2:5 and index 4,
        /// 10:2:5–11:0:3 become 10:0:0–11:0:3. The backward scan stops at the first entry with
        /// another index and appends there, so only consecutive pieces are compared.
        /// </summary>
        private List<EPUBPLAYER.RangeWithIndex> comparehighlight()
        {
            List<EPUBPLAYER.RangeWithIndex> compareList = new List<EPUBPLAYER.RangeWithIndex>();
            foreach (EPUBPLAYER.RangeWithIndex rg in resultVertices)
            {
                EPUBPLAYER.RangeWithIndex n = rg;
                int count = compareList.Count;
                for (int i = count - 1; i >= 0; i--)
                {
                    if (compareList[i].index == n.index)
                    {
                        if (compareList[i].range.Second.ParagraphIndex == n.range.First.ParagraphIndex && compareList[i].range.Second.ElementIndex == n.range.First.ElementIndex && compareList[i].range.Second.CharIndex == n.range.First.CharIndex)
                        {
                            EPUBPLAYER.RangeWithIndex temp = new EPUBPLAYER.RangeWithIndex();
                            temp.index = compareList[i].index;
                            temp.range.First = compareList[i].range.First;
                            temp.range.Second = n.range.Second;
                            compareList.Remove(compareList[i]);
                            compareList.Add(temp);
                            break;
                        }
                        else if (n.range.Second.ParagraphIndex == compareList[i].range.First.ParagraphIndex && n.range.Second.ElementIndex == compareList[i].range.First.ElementIndex && n.range.Second.CharIndex == compareList[i].range.First.CharIndex)
                        {
                            EPUBPLAYER.RangeWithIndex temp = new EPUBPLAYER.RangeWithIndex();
                            temp.index = compareList[i].index;
                            temp.range.First = n.range.First;
                            temp.range.Second = compareList[i].range.Second;
                            compareList.Remove(compareList[i]);
                            compareList.Add(temp);
                            break;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        compareList.Add(n);
                        break;
                    }
                }
                // The first range seeds the empty list, since the loop above does not run then.
                if (compareList.Count == 0)
                {
                    compareList.Add(n);
                }
            }

            return compareList;
        }

        /// <summary>
        /// Sends the whole list to the reader; nothing is sent while it is null.
        /// </summary>
        private void InstallAllHighlights()
        {
            if (resultVertices != null)
            {
                EPUBPLAYER.InstallMyHighlights(resultVertices.ToArray(), resultVertices.Count);
            }
        }

        /// <summary>
        /// Finds every highlight containing the cursor by paragraph and element; the character
        /// index is read but not compared. For a range 10:3–12:1, a point in paragraph 11 hits,
        /// 10:2 misses and 12:1 hits. Several hits open a chooser, one hit opens the confirmation
        /// directly.
        /// </summary>
        private void CheckIsHighlight(Point p)
        {
            if (deletearray == null)
            {
                deletearray = new List<int>();
            }
            else
            {
                deletearray.Clear();
            }
            int strlen = 0;
            IntPtr infoptr = EPUBPLAYER.GetCurrentCursorInfo(p.X, p.Y, ref strlen);

            if (infoptr == IntPtr.Zero)
            {
                return;
            }

            byte[] info = new byte[strlen + 4];

            Marshal.Copy(infoptr, info, 0, strlen);
            info[info.Length - 1] = 0;
            info[info.Length - 2] = 0;
            info[info.Length - 3] = 0;
            info[info.Length - 4] = 0;
            string s = "";

            s = System.Text.Encoding.UTF8.GetString(info, 0, info.Length);
            string result = s.TrimEnd('\0');
            string[] indices = result.Split(new char[] { '|' });

            int paraindex = int.Parse(indices[0]);
            int ementindex = int.Parse(indices[1]);
            int charindex = int.Parse(indices[2]);
            for (int i = 0; i < resultVertices.Count; i++)
            {

                if (paraindex == resultVertices[i].range.First.ParagraphIndex && paraindex < resultVertices[i].range.Second.ParagraphIndex)
                {
                    if (ementindex >= resultVertices[i].range.First.ElementIndex)
                    {
                        deletearray.Add(i);
                    }
                }
                else if (paraindex > resultVertices[i].range.First.ParagraphIndex && paraindex == resultVertices[i].range.Second.ParagraphIndex)
                {
                    if (ementindex <= resultVertices[i].range.Second.ElementIndex)
                    {
                        deletearray.Add(i);
                    }
                }
                else if (paraindex == resultVertices[i].range.First.ParagraphIndex && paraindex == resultVertices[i].range.Second.ParagraphIndex)
                {
                    if (ementindex >= resultVertices[i].range.First.ElementIndex && ementindex <= resultVertices[i].range.Second.ElementIndex)
                    {
                        deletearray.Add(i);
                    }
                }
                else if (paraindex > resultVertices[i].range.First.ParagraphIndex && paraindex < resultVertices[i].range.Second.ParagraphIndex)
                {
                    deletearray.Add(i);
                }
            }

            // The chooser lists the texts of the hit highlights; if building it throws, the first
            // hit goes straight to confirmation.
            if (deletearray.Count > 1 && highlightObjectTable.Count > 0)
            {
                try
                {
                    List<string> highlightsstring = new List<string>();
                    EPUBPLAYER.RangeWithIndex[] rangearray = resultVertices.ToArray();
                    foreach (int num in deletearray)
                    {
                        highlightsstring.Add(highlightObjectTable[rangearray[num].index].ToString());
                    }
                    if (popup == null)
                    {
                        popup = new Deletepopup(highlightsstring, deletearray, getUIString("CONTENT"), _mainform.Icon);
                        popup.Text = getUIString("DELETE_HIGHLIGHT");
                        popup.label1.Text = getUIString("CHOOSE_HIGHLIGHT");
                    }

                    // The handler is attached to the freshly created popup each time it is shown.
                    popup.Confirmbtn.MouseUp += new MouseEventHandler(Confirmbtn_MouseUp);

                    popup.Location = new Point((_mainform.Location.X + (_mainform.Width - popup.Width) / 2), (_mainform.Location.Y + (_mainform.Height - popup.Height) / 2));
                    _mainform.Focus();
                    popup.ShowDialog(_mainform);
                    popup.Dispose();
                    popup = null;
                }
                catch (Exception) {
                    if (deletearray.Count > 0)
                    {
                        ShowDeletePopup(deletearray[0]);
                    }
                }
                
            }
            else if (deletearray.Count > 0)
            {
                ShowDeletePopup(deletearray[0]);
            }

        }

        /// <summary>
        /// Stores the choice, closes the chooser and opens the confirmation 100 ms later, after the
        /// chooser's ShowDialog has returned.
        /// </summary>
        private void Confirmbtn_MouseUp(object sender, MouseEventArgs e)
        {
            deleteidx = popup.Selectidx;
            popup.Close();
            if (deletepoptimer == null)
            {
                deletepoptimer = new Timer();
                deletepoptimer.Interval = 100;
                deletepoptimer.Tick += new EventHandler(deletepoptimer_Tick);
            }

            deletepoptimer.Enabled = true;
            

        }

        /// <summary>
        /// Opens the confirmation for the stored choice, then clears it.
        /// </summary>
        private void deletepoptimer_Tick(object sender, EventArgs e)
        {
            deletepoptimer.Enabled = false;
            if (deleteidx >= 0)
            {
                ShowDeletePopup(deleteidx);
            }
            deleteidx = -1;
        
        }

        /// <summary>
        /// Shows a modal confirmation; result starts false, so closing the dialog any other way
        /// keeps the highlight. index is a position in resultVertices.
        /// </summary>
        private void ShowDeletePopup(int index)
        {
            if (Messageform == null)
            {
                Messageform = new MessageForm(getUIString("DELETEHIGHLIGHT"), MessageForm.MessageIcon.CONFIRM, _mainform.Icon);
                Messageform.Owner = _mainform;
            }
            Messageform.Location = new Point((_mainform.Location.X + (_mainform.Width - Messageform.Width) / 2), (_mainform.Location.Y + (_mainform.Height - Messageform.Height) / 2));
            Messageform.result = false;
            displayPanel.EPUBpanel.Focus();
            Messageform.ShowDialog(_mainform);
            bool result = Messageform.result;
            Messageform.Dispose();
            Messageform = null;
            if (result)
            {
                resultVertices = DeleteHighlight(index);
            }
        }

        /// <summary>
        /// Deletes in the reader through an array copy. On success the list entry is removed; the
        /// text key is then read from the copy, which still holds the deleted entry after RemoveAt.
        /// </summary>
        private List<EPUBPLAYER.RangeWithIndex> DeleteHighlight(int index)
        {
            EPUBPLAYER.RangeWithIndex[] ranges = resultVertices.ToArray();
            bool delete = EPUBPLAYER.DeleteHighlight(ref ranges[index]);
            if (delete)
            {
                resultVertices.RemoveAt(index);
                highlightObjectTable.Remove(ranges[index].index);
            }
            return resultVertices;
        }

        /// <summary>
        /// Applies the picker's choice, with Color.Brown meaning cancel. Highlight mode turns on
        /// reader highlighting, builds the pen cursor for the colour tag, sets the selection
        /// background and tints Drawpanel at alpha 100. Font and background colours are applied
        /// once and the mode is reset.
        /// </summary>
        private void colorpicker_FormClosing(object sender, FormClosingEventArgs e)
        {
            SelectColor = (sender as ColorPickerControl).PickColor;
            if (Ishighlight)
            {
                if (SelectColor == Color.Brown)
                {
                    Resethighlight();
                    return;
                }
                colorselected = true;
                EPUBPLAYER.HighlightOnOff(true);

                int colortag = (sender as ColorPickerControl).Colortag;
                highlightpen = getcolorpen(colortag);
                Pencursor = new Cursor(highlightpen.GetHicon());
                EPUBPLAYER.SetSelectedBackground(SelectColor.R, SelectColor.G, SelectColor.B);
                displayPanel.Drawpanel.BackColor = Color.FromArgb(100, SelectColor);

            }
            else if (FontColorChange)
            {
                if (SelectColor == Color.Brown)
                {
                    RestFontColor();
                    return;
                }
                EPUBPLAYER.SetTextcolor(SelectColor.R, SelectColor.G, SelectColor.B);
                RestFontColor();
            }

            else if (BackColorChange)
            {
                if (SelectColor == Color.Brown)
                {
                    RestBackColor();
                    return;
                }
                EPUBPLAYER.SetBackground(SelectColor.R, SelectColor.G, SelectColor.B);
                RestBackColor();
            }


        }

        /// <summary>
        /// Maps colour tags 1 to 9 to pen images; any other tag gives the black pen.
        /// </summary>
        private Bitmap getcolorpen(int colortag)
        {
            Bitmap bmp = global::com.briveria.EpubDisplayPanel.Properties.Resources.penblack;
            switch (colortag)
            {
                case 1:
                    bmp = global::com.briveria.EpubDisplayPanel.Properties.Resources.penblack;
                    break;
                case 2:
                    bmp = global::com.briveria.EpubDisplayPanel.Properties.Resources.penred;
                    break;
                case 3:
                    bmp = global::com.briveria.EpubDisplayPanel.Properties.Resources.penblue;
                    break;
                case 4:
                    bmp = global::com.briveria.EpubDisplayPanel.Properties.Resources.penorange;
                    break;
                case 5:
                    bmp = global::com.briveria.EpubDisplayPanel.Properties.Resources.penyellow;
                    break;
                case 6:
                    bmp = global::com.briveria.EpubDisplayPanel.Properties.Resources.pensalmon;
                    break;
                case 7:
                    bmp = global::com.briveria.EpubDisplayPanel.Properties.Resources.pengreen;
                    break;
                case 8:
                    bmp = global::com.briveria.EpubDisplayPanel.Properties.Resources.penpink;
                    break;
                case 9:
                    bmp = global::com.briveria.EpubDisplayPanel.Properties.Resources.pengray;
                    break;
                default:
                    bmp = global::com.briveria.EpubDisplayPanel.Properties.Resources.penblack;
                    break;
            }

            return bmp;
        }

        /// <summary>
        /// Ends back-colour mode, resets the toolbar button and closes an open picker.
        /// </summary>
        private void RestBackColor()
        {
            this.BackColorChange = false;
            epubtoolbar.backcolor = false;
            epubtoolbar.Btnbackcolor.Image = global::com.briveria.EpubDisplayPanel.Properties.Resources.Btnbackcolor_normal;
            SetColorpickerDispose();
        }

        /// <summary>
        /// Ends font-colour mode, resets the toolbar button and closes an open picker.
        /// </summary>
        private void RestFontColor()
        {
            this.FontColorChange = false;
            epubtoolbar.fontcolor = false;
            epubtoolbar.Btnfontcolor.Image = global::com.briveria.EpubDisplayPanel.Properties.Resources.Btnfontcolor_normal;
            SetColorpickerDispose();
        }

        /// <summary>
        /// Turns reader highlighting off, clears highlight mode and its colour flag, resets the
        /// button and cursor and closes an open picker.
        /// </summary>
        private void Resethighlight()
        {
            EPUBPLAYER.HighlightOnOff(false);
            colorselected = false;
            Ishighlight = false;
            epubtoolbar.Ishighlight = false;
            epubtoolbar.BtnHighLight.Image = global::com.briveria.EpubDisplayPanel.Properties.Resources.EDCHighLightBtnNormal;
            displayPanel.Displaypage1.Cursor = Cursors.Default;
            SetColorpickerDispose();
        }

        /// <summary>
        /// Closes the picker only while it is shown.
        /// </summary>
        private void SetColorpickerDispose()
        {
            if (colorpicker != null && colorpicker.Visible)
            {
                colorpicker.Close();
            }

        }

        /// <summary>
        /// Stops and disposes both players and streams; the streams are set to null so the next
        /// Play runs initSound again.
        /// </summary>
        private void SoundplayerStop()
        {
            flipplayer.Stop();
            Bgplayer.Stop();
            flipplayer.Dispose();
            Bgplayer.Dispose();
            Bgstream.Dispose();
            Bgstream = null;
            Flipstream.Dispose();
            Flipstream = null;
        }

        #endregion
        #region Protect  methods
        /// <summary>
        /// Runs inside Stop. Notes and highlights are saved before the tables are cleared, and
        /// unlike SaveFromMain the highlight texts are cleared too. After full screen is left, the
        /// bookmark is dropped, all modes are reset and the toolbar is closed and set to null, so
        /// the next Play rebuilds them.
        /// </summary>
        private void SetEpubDefult()
        {
            _mainform.Cursor = Cursors.Default;
            SoundplayerStop();
            // The page check of a turn made just before closing must not run on a closed book.
            if (waittimer != null)
            {
                waittimer.Enabled = false;
            }
            epubtoolbar.Opacity = 0.8;
            if (NoteObjectTable.Count > 0)
            {
                SaveNTtoNotetable();

            }
            if (resultVertices != null)
            {
                SaveHTtoNotetable();
                resultVertices.Clear();
                highlightObjectTable.Clear();
            }
            if (NoteObjectTable.Count > 0 || resultVertices != null)
            {
                NoteSaver.Write(NoteTable);
                NoteObjectTable.Clear();
                resultVertices = null;
            }

            // Full screen is left before the bookmark and the toolbar go, because Fillscreen uses
            // epubtoolbar and bk; the toolbar is not shown again after it.
            if (Isfullscreen)
            {
                (this as IEPUBControl).Fillscreen();
                normaltimer.Enabled = false;
            }
            if (bk != null)
            {
                bk.Visible = false;
                bk = null;
            }
            ResetAddnote();
            Resethighlight();
            RestFontColor();
            RestBackColor();
            if (epubtoolbar != null)
            {
                epubtoolbar.TBPageNumber.Text = "";
            }
            EpubtoolbarcanUsed = false;
            if (epubtoolbar != null)
            {

                epubtoolbar.Visible = false;
                if (!epubtoolbar.toolbarclose)
                {
                    epubtoolbar.Close();
                }
                epubtoolbar = null;
            }
            CurrentViewMode = -1;
            epubState = (int)EPUBDisplayControlLauncher.EpubState.None;
        }

        /// <summary>
        /// The reader reports the colour as strings for red, green and blue; alpha is fixed at 100.
        /// </summary>
        private void GetBackgroundColor()
        {
            string[] colorA = EPUBPLAYER.getBackgroundColor();
            CurrentfontbackColor = Color.FromArgb(100, Int32.Parse(colorA[0]), Int32.Parse(colorA[1]), Int32.Parse(colorA[2]));
        }

        private void GetSelectColor()
        {
            string[] colorA = EPUBPLAYER.getSelectedBackgroundColor();
            highlightColor = Color.FromArgb(100, Int32.Parse(colorA[0]), Int32.Parse(colorA[1]), Int32.Parse(colorA[2]));
        }

        private void GetfontColor()
        {
            string[] colorA = EPUBPLAYER.getTextColor();
            CurrentfontColor = Color.FromArgb(100, Int32.Parse(colorA[0]), Int32.Parse(colorA[1]), Int32.Parse(colorA[2]));
        }

        /// <summary>
        /// Builds the flip and music players from SoundBookMetadata streams and a new 50 ms
        /// delaypagetimer; runs on each Play after SoundplayerStop has cleared the streams.
        /// </summary>
        private void initSound()
        {
            Bgstream = SoundBookMetadata.GetBgSound();

            Flipstream = SoundBookMetadata.GetFlipSound();

            flipplayer = new System.Media.SoundPlayer(Flipstream);
            Bgplayer = new Backgroundplayer(Bgstream, _mainform);
            delaypagetimer = new Timer();
            delaypagetimer.Interval = 50;
            delaypagetimer.Tick += new EventHandler(delaypagetimer_Tick);
        }


        /// <summary>
        /// One state value behind both the public property and the ISDLControl property;
        /// SetEpubDefult sets it back to None.
        /// </summary>
        private int epubState = (int)EPUBDisplayControlLauncher.EpubState.None;
        public int EpubState
        {
            get { return epubState; }
            set { epubState = value; }
        }
        int ISDLControl.EpubState
        {
            get { return epubState; }
            set { epubState = value; }
        }

        /// <summary>
        /// Restarts the flip sound from the beginning, but only while its stream can still be read.
        /// </summary>
        private void delaypagetimer_Tick(object sender, EventArgs e)
        {
            delaypagetimer.Enabled = false;
            if (flipplayer != null && flipplayer.Stream.CanRead)
            {
                flipplayer.Stop();
                flipplayer.Play();
            }
        }
        #endregion

        /// <summary>
        /// Takes LocalUserAppDataPath up to where CompanyName first appears and appends ProductName
        /// and a backslash: for a path X\Company\Product\Version the result is X\Product\.
        /// </summary>
        private static string dbpath = Application.LocalUserAppDataPath.Substring(0, (Application.LocalUserAppDataPath.IndexOf(Application.CompanyName))) + Application.ProductName + @"\";

        /// <summary>
        /// Static timing helper shared by the whole application; calls with the same text pair up.
        /// </summary>
        public class TimeStamp
        {
            static string name = "";
            static Hashtable TimeList = new Hashtable();
            public static void Stamp(string text)
            {
                if (String.IsNullOrEmpty(text))
                {
                    return;
                }
                name = text + "_start";
                // The first call with a text records the start time; the second prints the elapsed
                // seconds and removes the entry, so a third call starts over.
                if (!TimeList.ContainsKey(name))
                {
                    TimeList.Add(name, DateTime.UtcNow);
                }
                else
                {
                    System.Console.WriteLine(text +
                                  "time cost " +
                                  (DateTime.UtcNow - (DateTime)TimeList[name]).TotalSeconds);
                    TimeList.Remove(name);
                }
            }
        }
    }
}
