/*
 * Drives a page viewer for an e-book document inside a host form. It opens a file through
 * EBookPlayer, renders one or two pages into picture boxes, and moves between pages, zoom steps
 * and a separate full-screen window. The host first wires itself in through the IPDFDisplayControl
 * members (main form, callbacks, log, error and UI-string delegates) and then calls Play. That
 * Play overload creates the toolbar, the sound players and the page-flip timer when they are still
 * missing, and the navigation methods use them. CurrentPage, totalPage and the zoom string
 * DefaultRate are the shared state. Each page move updates CurrentPage, asks CheckRate and the
 * display helpers to redraw, and starts delaypagetimer to play the flip sound. Stop reports the
 * final state back through switchToMain and releases the page images.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Xml.XPath;
using com.briveria.Utility;

namespace com.briveria.PDFDisplayPanel
{
    partial class PDFDisplayPanelControl : IPDFDisplayControl, IPDFControl, INoteControl, IPDFGetUIString
    {
        /// <summary>
        /// Host window: initSound hands it to the background player, the soundbook tag uses it as
        /// owner outside full screen, and Play records its size for ResizeEnd.
        /// </summary>
        private Form _mainform;

        System.Windows.Forms.Form IPDFDisplayControl.mainform
        {
            get { return _mainform; }
            set { _mainform = value; }
        }

        /// <summary>
        /// Window used for full-screen viewing. Fillscreen disposes and rebuilds it each time full
        /// screen is entered, so its handlers are attached again there as well as in the
        /// constructor.
        /// </summary>
        PDFForm pdfform;
        NoteManageControl noteManageControl;
        /// <summary>
        /// Sound streams read from SoundBookMetadata in initSound. Play calls initSound only while
        /// either stream is still null, so the players are built once per control.
        /// </summary>
        Stream Bgstream;
        Stream Flipstream;
        System.Media.SoundPlayer flipplayer;
        private Backgroundplayer Bgplayer;
        private string tempRate = "";
        /// <summary>
        /// Starts at (-1,-1) so the first ResizeEnd with a real size never equals it and always
        /// recomputes the rate and toolbar position.
        /// </summary>
        private Size OldformSize = new Size(-1, -1);
        /// <summary>
        /// Whether background music should play. Setbgmusic toggles it and Stop passes it back to
        /// the host.
        /// </summary>
        private bool Soundbookbgplaying = true;
        private string flipSoundFilePath = System.IO.Path.Combine(dbpath, @"pageFlip.mp3");
        private string bgSoundFilePath = System.IO.Path.Combine(dbpath, @"bgSound.mp3");

        System.Windows.Forms.UserControl IPDFDisplayControl.PDFDisplayPanel
        {
            get { return displayPanel; }
        }

        private void initSound()
        {
            Bgstream = SoundBookMetadata.GetBgSound();
            Flipstream = SoundBookMetadata.GetFlipSound();
            flipplayer = new System.Media.SoundPlayer(Flipstream);
            Bgplayer = new Backgroundplayer(Bgstream, _mainform);

            delaypagetimer = new Timer();
            delaypagetimer.Interval = loadrange;
            delaypagetimer.Tick += new EventHandler(delaypagetimer_Tick);
        }

        private PDFDisplayToolBar pdftoolbar;

        SoundBookTag SoundBookTag;
        bool IsSoundBook = false;
        Dictionary<string, SoundBookMetadata> soundBookMeta;
        private MenuItem rateitem;
        /// <summary>
        /// Zoom steps used by ZoomIn and ZoomOut, indexed 0 to 4. From index 1 upward an index
        /// equals rate / 50 (50% is 1, 200% is 4), which is why those methods divide the rate by
        /// loadrange.
        /// </summary>
        private string[] RateMenuItem = new string[] { "25%" , "50%", "100%", "150%", "200%" };
        private System.Windows.Forms.Timer SoundBookTagTimer;
        private System.Windows.Forms.Timer SoundBookTagvisableTimer;
        private Hashtable Bookmark1 = new Hashtable();
        private Hashtable Bookmark2 = new Hashtable();
        private int thumboffset = THUMB_OFFSET;
        private const int THUMB_OFFSET = 170;
        /// <summary>
        /// Win32 scroll-bar selectors for the horizontal and vertical bars, as taken by
        /// GetScrollPos and SetScrollPos.
        /// </summary>
        private const int SB_HORZ = 0;
        private const int SB_VERT = 1;
        private const int ScrollBar_width = 18;
        private bool firstSettoolbar = true;
        private bool setbar = false;
        private string Selectedpanelidx = "";
        private string playing_filepath;
        private Timer delaypagetimer;
        private bool isSetmenuIten = false;
        private bool checktempVisable = false;
        private bool Isfullscreen = false;
        private bool NeedfitPageWidth = true;
        private ColorPickerControl colorpicker;
        private bool Ishighlight = false;
        private string fullscreenRate = "100%";
        private Bitmap notepen = new Bitmap(Properties.Resources.Noteicon);
        private bool notselectpercent = true;
        private int thumbCurrentIndex = 1;
        private const int THUMB_WIDTH = 98;
        private const int THUMB_HEIGHT = 98;
        private Image defultpic = Properties.Resources.defultpic;
        private List<ImageViewer> Thumblist = new List<ImageViewer>();
        private Cursor highlightcursor;
        private Color SelectColor;
        private Point MouseStartPoint;
        private Point MouseEndPoint;
        private int highlightnumber;
        private int MouseStartLineNumber;
        private int MouseEndLineNumber;
        private int limit = -1;
        /// <summary>
        /// Serves two uses: the flip timer interval in milliseconds set in initSound, and the
        /// divisor that maps a zoom rate to a RateMenuItem index.
        /// </summary>
        private const int loadrange = 50;
        private int start = 1;
        private bool IsThumbInitial = false;
        private int Selectedindex = -1;
        private bool IsBookmarkInital = false;
        private List<string> Outlines = new List<string>();
        private bool updatepage = true;
        private Hashtable HighlightObjectTable = new Hashtable();
        private bool IsthumbOpen = false;
        private int WritingMode = -1;
        private Hashtable HightLightTable = new Hashtable();
        private Hashtable HightLightTable2 = new Hashtable();
        private Hashtable NoteObjectTable = new Hashtable();
        private TreeNode node1;
        private List<string> eBookLastPage = new List<string>();
        private List<Size> eBookLastPageSize = new List<Size>();
        private bool _autozoom = false;
        private bool NoteVisible = true;
        private Point changeViewPoint;
        private System.Windows.Forms.Timer toolbarUItimer;
        private System.Windows.Forms.Timer SplitResizeTimer;
        private string Mediatype = "";
        private int StartPage = 1;
        /// <summary>
        /// Current zoom as a number string such as "100.0". It is parsed with float.Parse wherever
        /// it is used, and Stop sets it to "0" after reporting it to the host.
        /// </summary>
        private string DefaultRate = "100.0";
        private string autozoomfullscreenRate;
         private int CurrentPage = 1;
         private bool ThumbIniting = false;
         private bool NeedfitPage = true;
         private string twopageRRate;
         private string twopageLRate;
         private int TotalOutlineNumber = -1;

        private int Allpages;

        private float _FitOnePageRate = 0f;

        private float _FitOnePageRate2 = 0f;

        private float _FitOnePageWidthRate = 0f;

        private float _FitOnePageWidthRate2 = 0f;
        private Cursor notecursor;
        private ContextMenu notemenu;
        private bool AddNote;
        private ContextMenu objContextMenu;
        private MenuItem RateSelected;
        private bool _pauseThumb = false;
        private int LockCount = 0;
        private int page1;
        private int page2;
        /// <summary>
        /// When set, pages are shown in pairs: navigation goes through GetNextDisplayPageNumber and
        /// the left and right rates in twopageLRate and twopageRRate.
        /// </summary>
        private bool IsTwoPage;
        private bool hasMoreinfo;
        
        private float LRate;
        private float RRate;
        private Timer getPageTimer;
        private Timer thumbDelayTimer;
        private ImageViewer target;
        private System.Windows.Forms.Timer thumbtimer;
        private int rangetop = 0;
        private int thumbcount = 0;
        private int[] range;
        private BackgroundWorker FBW;
        private BackgroundWorker BBW;
        private System.Windows.Forms.Timer focusthumbtimer; 
        private bool FrontDone = false;
        private TreeView treeView1;
        private TreeNode oldnode;
        private bool IsDeleteHighlight = false;
        private MessageForm Messageform;
        private Hashtable NoteTable;
        private Note TempNote;
        private NoteControl NEC;
        private MouseEventArgs pos;
        private string iconMovepage;
        private bool notemoved = false;
        private int iconmove_X = 0;
        private int iconmove_Y = 0;
        private Bitmap TempPic;
        private string TempTextContent;
        private bool hasmedia = false;
        private PDFDisplayPanel displayPanel;

        private int totalPage;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetScrollPos(int hWnd, int nBar);

        [DllImport("user32.dll")]
        private static extern int SetScrollPos(IntPtr hWnd, int nBar, int nPos, bool bRedraw);

        /// <summary>
        /// Builds the display panel and the full-screen form. Both page boxes share the same mouse
        /// and paint handlers, so those handlers tell the pages apart by their sender, as
        /// Displaypage1_Paint does with the box's Tag.
        /// </summary>
        public PDFDisplayPanelControl()
        {
            if (displayPanel == null)
            {
                displayPanel = new PDFDisplayPanel(this);
                displayPanel.splitContainer1.Panel2.SizeChanged += new EventHandler(Panel2_SizeChanged);
                displayPanel.PDFpanel.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.PDFpanel_PreviewKeyDown);
                displayPanel.Displaypage1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Displaypage1_MouseMove);
                displayPanel.Displaypage2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Displaypage1_MouseMove);
                displayPanel.Displaypage1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Displaypage1_MouseDown);
                displayPanel.Displaypage2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Displaypage1_MouseDown);
                displayPanel.Displaypage1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Displaypage1_MouseUp);
                displayPanel.Displaypage2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Displaypage1_MouseUp);
                displayPanel.Displaypage1.Paint += new System.Windows.Forms.PaintEventHandler(this.Displaypage1_Paint);
                displayPanel.Displaypage2.Paint += new System.Windows.Forms.PaintEventHandler(this.Displaypage1_Paint);
            }

            if (pdfform == null)
            {
                pdfform = new PDFForm(this);
                pdfform.MouseClick += new MouseEventHandler(pictureBox1_MouseClick);
                pdfform.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.pdfform_PreviewKeyDown);
            }
        }

        /// <summary>
        /// While a note is being dragged, draws the note icon at the drag position only on the page
        /// box whose Tag matches iconMovepage. The check is needed because both boxes raise this
        /// same handler.
        /// </summary>
        private void Displaypage1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (notemoved)
            {
                if (iconMovepage.Equals((sender as PictureBox).Tag.ToString()))
                {
                    e.Graphics.DrawImage(Properties.Resources.Noteicon, new System.Drawing.Point(iconmove_X, iconmove_Y));
                }
            }
        }

        /// <summary>
        /// In full screen the paging keys go to the full-screen paging methods rather than to
        /// NextPage and PreviousPage.
        /// </summary>
        private void pdfform_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.PageUp)
            {
                this.FullScreenpageup();
            }
            else if (e.KeyCode == Keys.PageDown)
            {
                this.FullScreenpagedown();
            }
        }

        /// <summary>
        /// In the normal view PageUp and PageDown call the same interface methods as the toolbar,
        /// so the key path and the button path behave alike.
        /// </summary>
        private void PDFpanel_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.PageUp)
            {
                ((IPDFControl)this).PreviousPage();
            }
            else if (e.KeyCode == Keys.PageDown)
            {
                ((IPDFControl)this).NextPage();
            }
        }

        /// <summary>
        /// Re-places the current page's notes whenever the right split panel changes size, but only
        /// while the first page box is visible.
        /// </summary>
        private void Panel2_SizeChanged(object sender, EventArgs e)
        {
            if(displayPanel.Displaypage1.Visible)
                this.LoadNoteToPage(CurrentPage.ToString());
        }



        /// <summary>
        /// Forwards to the static getUIString delegate, so the host must set GetUIstring before any
        /// string is requested; invoking an unset delegate throws a NullReferenceException.
        /// </summary>
        string IPDFGetUIString.getString(string ID)
        {
            return getUIString(ID);
        }
        //to mainform
        private PDFDisplayControlLauncher.BackToMain switchToMain;
        //to mainform
        public static PDFDisplayControlLauncher.SimpleDelegate log;
        //to mainform
        public static PDFDisplayControlLauncher.eBookErrorCode error;
        //to mainform
        public static PDFDisplayControlLauncher.GetUIdstring getUIString;


        /// <summary>
        /// Plain storage for the host's full-screen click callback; nothing here invokes it.
        /// </summary>
        PDFDisplayControlLauncher.FullScreen_MouseClick IPDFDisplayControl.PDFDisplayMouseClickCallback
        {
            get;
            set;
        }

        PDFDisplayControlLauncher.BackToMain IPDFDisplayControl.SwitchToMain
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

        /// <summary>
        /// log, error and getUIString are static, so setting them through any instance changes them
        /// for every instance of this control.
        /// </summary>
        PDFDisplayControlLauncher.SimpleDelegate IPDFDisplayControl.Log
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

        PDFDisplayControlLauncher.eBookErrorCode IPDFDisplayControl.PDFError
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

        PDFDisplayControlLauncher.GetUIdstring IPDFDisplayControl.GetUIstring
        {
            get
            {
                return getUIString;
            }
            set
            {
                getUIString = value;
            }
        }

        //to mainform
        void IPDFDisplayControl.PDF_LocationChange()
        {
            SetToolBarPosition();
        }

        /// <summary>
        /// Records the soundbook data before delegating. The shared Play overload reads IsSoundBook
        /// to create the soundbook tag and to choose the soundbook menu setup over fit-to-page.
        /// </summary>
        void IPDFDisplayControl.Play(String filepath, String dbpath, Dictionary<string, SoundBookMetadata> _soundBookMeta, String Rate, MenuItem _Rateitem, bool _SoundbookBgplaying)
        {
            this.rateitem = _Rateitem;
            tempRate = Rate;
            IsSoundBook = true;
            soundBookMeta = _soundBookMeta;
            ((IPDFDisplayControl)this).Play(filepath, dbpath, _SoundbookBgplaying);
            
        }

        //to mainform
        void IPDFDisplayControl.Play(String filepath, String dbpath, bool _SoundbookBgplaying)
        {
            // The panel stays hidden while loading and is shown again only after the page and zoom
            // are set. If LoadPDF fails and Play returns early, the panel remains hidden.
            displayPanel.PDFpanel.Visible = false;
            //開啟檔案
            try
            {
                // The toolbar is built once per control and takes the IsTwoPage setting only when
                // first created.
                if (this.pdftoolbar == null)
                {
                    this.pdftoolbar = new PDFDisplayToolBar(this);
                    if (IsTwoPage)
                    {
                        this.pdftoolbar.BtnPageView.Image = Properties.Resources.EDCOnePageNormal;
                    }

                    pdftoolbar.TwopageView = IsTwoPage;
                }

                if (Bgstream == null || Flipstream == null)
                {
                    initSound();
                }

                Soundbookbgplaying = _SoundbookBgplaying;
                if (Soundbookbgplaying)
                {
                    pdftoolbar.Btnmusic.Image = Properties.Resources.musicplay_normal;

                }
                else
                {
                    pdftoolbar.Btnmusic.Image = Properties.Resources.music_normal;

                }

                // The soundbook tag and its two timers (5000 ms and 100 ms) are created once, and
                // only for soundbooks. Later calls reuse them.
                if (IsSoundBook && this.SoundBookTag == null)
                {
                    this.SoundBookTag = new SoundBookTag();
                    this.SoundBookTag.MoreBt.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MoreBt_MouseDown);
                    this.SoundBookTag.MoreBt.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MoreBt_MouseUp);

                    this.SoundBookTagvisableTimer = new System.Windows.Forms.Timer();
                    this.SoundBookTagvisableTimer.Interval = 5000;
                    this.SoundBookTagvisableTimer.Tick += new System.EventHandler(this.SoundBookTagvisableTimer_Tick);

                    this.SoundBookTagTimer = new System.Windows.Forms.Timer();
                    this.SoundBookTagTimer.Interval = 100;
                    this.SoundBookTagTimer.Tick += new System.EventHandler(this.SoundBookTagTimer_Tick);
                }

                // The database path goes to the native player as a BSTR, together with its length
                // in characters. The BSTR is freed right after the call, so the pointer is valid
                // only during that call.
                IntPtr bstr = Marshal.StringToBSTR(dbpath);
                EBookPlayer.SetDBPath(bstr, dbpath.Length);
                Marshal.FreeBSTR(bstr);
                PDFDisplayControlLauncher.eBookErrorCode PErr = PDFDisplayControlLauncher.eBookErrorCode.errNone;

                PErr = this.LoadPDF(filepath, this.StartPage);
                if (PErr != PDFDisplayControlLauncher.eBookErrorCode.errNone)
                {
                    return;
                }

                // Hashtable.Clone gives a shallow copy. Entries added or removed here do not
                // change the table NoteSaver.Load returned, but the values themselves are shared.
                this.NoteTable = (Hashtable)NoteSaver.Load(filepath).Clone();
                //取得總頁數
                totalPage = (int)EBookPlayer.GetTotalPageNumber();

                // A stored resume page is used only when it is not past the last page; for
                // example, a stored 40 in a 30-page book leaves StartPage unchanged. A non-numeric
                // value makes int.Parse throw, and the catch below logs it.
                if (NoteTable[NoteSaver.resumePage] != null)
                {
                    string tempNumber = NoteTable[NoteSaver.resumePage].ToString();
                    if (int.Parse(tempNumber) <= totalPage)
                    {
                        this.StartPage = int.Parse(tempNumber);
                    }
                }

                CurrentPage = StartPage;
                SetDisplayPage(StartPage.ToString(), totalPage.ToString());

                ListAllLinesPosition();
                // Soundbooks get their own menu setup. Other books fit the page once here and
                // clear NeedfitPage, and in two-page mode the left and right rates are also
                // computed for the current pair.
                if (IsSoundBook)
                {
                    SoundBookmenuinit();
                    
                }
                else
                {
                    SetFitPage(true);
                    NeedfitPage = false;
                    if (IsTwoPage)
                    {
                        TwopageRateDisplay(CurrentPage);
                    }
                }



                //畫出顯示頁面
                displayPanel.PDFpanel.Visible = true;

                LoadNoteToPage(CurrentPage.ToString());
                LoadHighlightToPage(CurrentPage.ToString());
                // Remembered so that ResizeEnd can skip a resize that leaves the form size
                // unchanged.
                OldformSize = _mainform.Size;

                if (Bgplayer != null && Soundbookbgplaying)
                {
                    Bgplayer.Play(true);
                }

                ((IPDFControl)this).SwithToolbar();
            }
            catch (Exception ex)
            {
                // Any failure while opening is only logged, and only when the host has set log.
                if (log != null)
                    log(ex);
            }
        }

        /// <summary>
        /// Stretches the toolbar over the panel width and pins its bottom edge to the panel bottom
        /// in screen coordinates. With the parent's origin on screen at (100, 200), a panel height
        /// of 600 and a toolbar height of 40, the toolbar top is 200 + 600 - 40 = 760.
        /// </summary>
        private void SetToolBarPosition()
        {
            var pos = displayPanel.Parent.PointToScreen(new System.Drawing.Point(0, 0));
            var pheight = displayPanel.Height;
            var pwidth = displayPanel.Width;

            this.pdftoolbar.Width = pwidth;
            this.pdftoolbar.Location = new System.Drawing.Point(pos.X, (pos.Y + pheight) - this.pdftoolbar.Height);
            // An owned form stays in front of its owner, so making the main form the owner keeps
            // the soundbook tag above it.
            if (IsSoundBook)
            {
                this.SetSoundtagPosition(Isfullscreen);
                this.SoundBookTag.Owner = _mainform;
                this.SoundBookTag.BringToFront();
            }
        }

        void IPDFDisplayControl.Stop()
        {
            ((IPDFControl)this).Stop();
        }



        /// <summary>
        /// A (0,0) size is recorded without any relayout and sets setbar. Because OldformSize then
        /// differs from the next real size, that next resize runs in full and repositions the
        /// toolbar even if it is hidden.
        /// </summary>
        void IPDFDisplayControl.ResizeEnd(Size newformSize)
        {
            if (newformSize == new Size(0, 0))
            {
                this.OldformSize = newformSize;
                this.setbar = true;
                return;
            }
            if (OldformSize.Equals(newformSize))
            {
                return;
            }
            else
            {
                SetRateAfterResize();

                OldformSize = newformSize;
                // A visible toolbar is returned to its background panel, with the switch panel
                // hidden, before it is moved.
                if (pdftoolbar != null && pdftoolbar.Visible)
                {
                    pdftoolbar.barswitchpanel.Visible = false;
                    pdftoolbar.barbgpanel.Visible = true;
                    this.SetToolBarPosition();
                }
                if (setbar)
                {
                    this.SetToolBarPosition();
                    setbar = false;
                }
            }
        }

        /// <summary>
        /// A shorter open path: it loads the file and renders the start page at 100 into
        /// DisplayImage. Toolbar, sound, notes and the resume page are not handled here.
        /// </summary>
        void IPDFControl.Play(string filepath)
        {
            //開啟檔案
            try
            {
                playing_filepath = filepath;
                this.LoadPDF(filepath, this.StartPage);
                CurrentPage = StartPage;
                totalPage = (int)EBookPlayer.GetTotalPageNumber();
                SetDisplayPage(StartPage.ToString(), totalPage.ToString());
                // The old page image, if any (none after Stop or at the first open), is disposed
                // before it is replaced.
                if (this.displayPanel.DisplayImage != null)
                    this.displayPanel.DisplayImage.Dispose();
                this.displayPanel.DisplayImage = GetPage(CurrentPage, 100);
            }
            catch (Exception ex)
            {
                if (log != null)
                {
                    log(ex);
                }
            }
        }

        /// <summary>
        /// The checked rate item is found before SetPDFDefult resets the view, so the host can be
        /// told which one was selected. When several items are checked, the last one in menu order
        /// is reported.
        /// </summary>
        void IPDFControl.Stop()
        {
            MenuItem temp = null;
            try
            {
                if (IsSoundBook && objContextMenu != null)
                {
                    foreach (MenuItem item in objContextMenu.MenuItems)
                    {
                        if (item != null && item.Checked)
                        {
                            temp = item;
                        }
                    }
                }
                this.SetPDFDefult();
            }
            catch (Exception ex)
            {
                if (log != null)
                {
                    log(ex);
                }
            }
            finally
            {
                // The host gets the media flag, media type, zoom, checked item and music flag
                // before those fields are cleared. The fields are cleared only when a callback is
                // set, so without one they carry over to the next open.
                if (switchToMain != null)
                {
                    switchToMain(this.hasmedia, Mediatype, DefaultRate, temp, Soundbookbgplaying);
                    this.hasmedia = false;
                    Mediatype = "";
                    DefaultRate = "0";
                }
                error = PDFDisplayControlLauncher.eBookErrorCode.errNone;

                // Both page images are disposed and set to null, so a later Play finds nothing to
                // dispose.
                if (this.displayPanel.DisplayImage != null)
                {
                    this.displayPanel.DisplayImage.Dispose();
                    this.displayPanel.DisplayImage = null;
                }
                if(this.displayPanel.DisplayImage2 != null)
                {
                    this.displayPanel.DisplayImage2.Dispose();
                    this.displayPanel.DisplayImage2 = null;
                }
            }
        }

        void IPDFControl.PreviousPage()
        {
            // On page 1 only the clamp happens: nothing is redrawn and no sound plays.
            if (CurrentPage - 1 < 1)
            {
                CurrentPage = 1;
                return;
            }

            // Going back from page 2 in two-page mode only sets CurrentPage to 1 and rewrites the
            // page number and rate text. The rate text is twopageLRate with its last character
            // replaced by '%'; there is no redraw and no flip sound.
            if (IsTwoPage && CurrentPage == 2)
            {
                CurrentPage = 1;
                this.pdftoolbar.TBPageNumber.Text = 1 + " / " + totalPage;
                pdftoolbar.tbRate.Text = twopageLRate.Substring(0, twopageLRate.Length - 1) + "%";
                return;
            }

            if (IsTwoPage)
            {
                // CheckRate reads CurrentPage, so it is moved two pages back for the call and then
                // restored before GetNextDisplayPageNumber steps from the original page. From page
                // 5, for example, CheckRate sees page 3; from page 2 or below the shift is
                // skipped.
                if (CurrentPage - 2 > 0)
                {
                    CurrentPage -= 2;
                    this.CheckRate();
                    CurrentPage += 2;
                }
                CurrentPage = this.GetNextDisplayPageNumber(false);

                if (NeedfitPageWidth || NeedfitPage)
                {
                    TwopageRateDisplay(CurrentPage);
                }
            }
            else
            {
                CurrentPage = CurrentPage - 1;
                CheckRate();

                DisplayPage(CurrentPage, float.Parse(DefaultRate));
                if (IsSoundBook)
                {
                    CheckSoundBookMeta(CurrentPage);
                }
            }

            // The one-shot timer plays the flip sound on its first tick, after the page has
            // changed.
            delaypagetimer.Enabled = true;

            PDFDisplayPage(CurrentPage);
            if (IsthumbOpen)
            {
                SynTab();
            }
            // Each page change scrolls the panel back to its top-left corner.
            displayPanel.PDFpanel.AutoScrollPosition = new Point(0, 0);
        }

        void IPDFControl.NextPage()
        {
            // On the last page only the clamp happens: nothing is redrawn and no sound plays.
            if (CurrentPage + 1 > totalPage)
            {
                CurrentPage = totalPage;
                return;
            }

            // With an even total, an odd page just before the end moves to the last page by text
            // only, as in the first-pair case of PreviousPage. For example, page 9 of 10 becomes
            // 10 with no redraw.
            if (IsTwoPage && CurrentPage % 2 > 0 && CurrentPage == totalPage - 1)
            {
                this.pdftoolbar.TBPageNumber.Text = totalPage + " / " + totalPage;
                CurrentPage = totalPage;
                pdftoolbar.tbRate.Text = twopageLRate.Substring(0, twopageLRate.Length - 1) + "%";
                return;
            }

            if (IsTwoPage)
            {
                // CheckRate runs for the page shown next: the last page when only one page is
                // left, otherwise the page two ahead. Page 8 of 9 checks page 9, and page 8 of 12
                // checks page 10. CurrentPage is restored before stepping.
                if (CurrentPage + 1 == totalPage)
                {
                    CurrentPage = CurrentPage + 1;
                    this.CheckRate();
                    CurrentPage = CurrentPage - 1;
                }
                else
                {
                    CurrentPage += 2;
                    this.CheckRate();
                    CurrentPage -= 2;
                }

                CurrentPage = this.GetNextDisplayPageNumber(true);

                // The pair's rates are recomputed only while NeedfitPageWidth or NeedfitPage is
                // set. ZoomIn and ZoomOut clear NeedfitPageWidth, so after a manual zoom the rates
                // stay as they are unless NeedfitPage is set.
                if (NeedfitPageWidth || NeedfitPage)
                {
                    TwopageRateDisplay(CurrentPage);
                }
            }
            else
            {
                CurrentPage = CurrentPage + 1;
                CheckRate();

                DisplayPage(CurrentPage, float.Parse(DefaultRate));
            }

            delaypagetimer.Enabled = true;

            PDFDisplayPage(CurrentPage);
            if (IsthumbOpen)
            {
                SynTab();
            }
            displayPanel.PDFpanel.AutoScrollPosition = new Point(0, 0);
        }

        /// <summary>
        /// Creates the flip timer with a 100 ms interval, but only when initSound has not already
        /// created it with loadrange.
        /// </summary>
        private void initpagetimer()
        {
            if (delaypagetimer == null)
            {

                delaypagetimer = new Timer();
                delaypagetimer.Interval = 100;
                delaypagetimer.Tick += new EventHandler(delaypagetimer_Tick);
            }
        }

        /// <summary>
        /// Disables itself first, so each Enabled = true gives exactly one flip sound. The sound
        /// plays only when a flip player exists and its stream can be read.
        /// </summary>
        private void delaypagetimer_Tick(object sender, EventArgs e)
        {
            delaypagetimer.Enabled = false;
            if (flipplayer != null && flipplayer.Stream.CanRead)
                flipplayer.Play();
        }

        bool IPDFControl.Getmusicplaying()
        {
            return Soundbookbgplaying;
        }

        /// <summary>
        /// Toggles background music. Bgplayer must already exist; initSound creates it.
        /// </summary>
        void IPDFControl.Setbgmusic()
        {
            if (Soundbookbgplaying)
            {
                Bgplayer.Stop();
                Soundbookbgplaying = false;
            }
            else
            {
                Bgplayer.Play(true);
                Soundbookbgplaying = true;
            }
        }

        /// <summary>
        /// On page 1 this returns at once, and from page 2 in two-page mode only the text changes.
        /// Otherwise the scroll position is reset before PDFDisplayPage draws page 1, and the
        /// two-page rates are refitted when a fit mode is on.
        /// </summary>
        void IPDFControl.FirstPage()
        {
            if (CurrentPage == 1)
            {
                return;
            }

            if (IsTwoPage && CurrentPage == 2)
            {
                CurrentPage = 1;
                this.pdftoolbar.TBPageNumber.Text = 1 + " / " + totalPage;
                pdftoolbar.tbRate.Text = twopageLRate.Substring(0, twopageLRate.Length - 1) + "%";
                return;
            }

            CurrentPage = 1;
            CheckRate();
            delaypagetimer.Enabled = true;
            displayPanel.PDFpanel.AutoScrollPosition = new Point(0, 0);
            PDFDisplayPage(1);
            if (IsTwoPage)
            {
                if (NeedfitPageWidth || NeedfitPage)
                {
                    TwopageRateDisplay(CurrentPage);
                }
            }
            if(IsthumbOpen)
            {
                SynTab();
            }
        }

        /// <summary>
        /// Mirrors FirstPage at the other end. The text-only jump covers an odd page just before an
        /// even total, as in NextPage.
        /// </summary>
        void IPDFControl.Lastpage()
        {
            if (CurrentPage == totalPage)
            {
                return;
            }

            if (IsTwoPage && CurrentPage % 2 > 0 && CurrentPage == totalPage - 1)
            {
                this.pdftoolbar.TBPageNumber.Text = totalPage + " / " + totalPage;
                CurrentPage = totalPage;
                
                pdftoolbar.tbRate.Text = twopageLRate.Substring(0, twopageLRate.Length - 1) + "%";
                return;
            }

            CurrentPage = totalPage;
            CheckRate();
            delaypagetimer.Enabled = true;
            displayPanel.PDFpanel.AutoScrollPosition = new Point(0, 0);
            PDFDisplayPage(totalPage);
            if (IsTwoPage)
            {
                if (NeedfitPageWidth || NeedfitPage)
                {
                    TwopageRateDisplay(CurrentPage);
                }
            }
            if (IsthumbOpen)
            {
                SynTab();
            }
        }

        /// <summary>
        /// Steps the zoom down one RateMenuItem entry, with i = rate / 50 and j = rate % 50. At
        /// 100, i is 2 and j is 0, so i drops to 1 and the zoom becomes 50%. At 225, i is 4 and j
        /// is 25, so it stays at 200%. At 300, i is 6 and is clamped to 200%. At 40 the zoom goes
        /// to 25%, and at 25 or below nothing changes.
        /// </summary>
        void IPDFControl.ZoomOut()
        {
            notselectpercent = false;
            NeedfitPageWidth = false;
            // The cast truncates the parsed rate, so 74.9 gives i 1 and j 24.
            int i = (int)float.Parse(DefaultRate) / loadrange;         //0, 1, 2, 3, 4
            int j = (int)float.Parse(DefaultRate) % loadrange;
            if (i == 0)
            {
                if (j <= 25)
                {
                    return;
                }
            }
            else if (i == 4)
            {
                if (j > 0)
                {
                    i = 4;
                }
                else
                {
                    i--;
                }
            }
            else if (i > 4)
            {
                i = 4;
            }
            else if (j == 0)
            {
                // Only a rate on a step goes down an index; one between two steps (75%, 125%,
                // 175%) keeps i, which is already the step below it.
                i--;
            }

            // RateMenuItem entries carry no decimal point, so ".0" is appended and DefaultRate
            // keeps the "50.0" form.
            string temp = RateMenuItem[i];
            if (temp.Contains("."))
            {
                DefaultRate = temp.TrimEnd('%');
            }
            else
            {
                DefaultRate = temp.TrimEnd('%') + ".0";
            }
            this.pdftoolbar.tbRate.Text = DefaultRate + "%";
            this.RateChanged(float.Parse(DefaultRate));
            // Context-menu entries 6 to 8 are unchecked after a step zoom. When no menu exists
            // yet, only isSetmenuIten is raised.
            if (objContextMenu != null)
            {
                for (int a = 6; a < 9; a++)
                {
                    objContextMenu.MenuItems[a].Checked = false;
                }
            }
            else
            {
                isSetmenuIten = true;
            }
        }

        /// <summary>
        /// Steps the zoom up one RateMenuItem entry. At 100, i is 2 and moves to 3 (150%). Rates
        /// below 25 go to 25%, rates from 25 to 49 go to 50%, and 175 goes to 200%. At 200 or above
        /// (i over 3) nothing changes.
        /// </summary>
        void IPDFControl.ZoomIn()
        {
            notselectpercent = false;
            NeedfitPageWidth = false;
            int i = (int)float.Parse(DefaultRate) / loadrange;
            int j = (int)float.Parse(DefaultRate) % loadrange;
            if (i == 0)
            {
                if (j < 25)
                {
                    i = 0;
                }
                else
                {
                    i = 1;
                }
            }
            else
            {
                if (i > 3)
                {
                    return;
                }
                i++;
            }

            // As in ZoomOut, the step string always becomes a rate string ending in ".0", such as
            // "150.0".
            string temp = RateMenuItem[i];
            if (temp.Contains("."))
            {
                DefaultRate = temp.TrimEnd('%');
            }
            else
            {
                DefaultRate = temp.TrimEnd('%') + ".0";
            }
            this.pdftoolbar.tbRate.Text = DefaultRate + "%";
            this.RateChanged(float.Parse(DefaultRate));
            if (objContextMenu != null)
            {
                for (int a = 6; a < 9; a++)
                {
                    objContextMenu.MenuItems[a].Checked = false;
                }
            }
            else
            {
                isSetmenuIten = true;
            }
        }

        /// <summary>
        /// Redraws the current page at the new rate first, then updates the page percentage through
        /// SetPagePersentage.
        /// </summary>
        private void RateChanged(float _percentage)
        {
            DisplayPage(CurrentPage, _percentage);
            SetPagePersentage(_percentage);
            

        }

        /// <summary>
        /// Toggles full screen. When pdfform is showing, the page boxes move back into the panel
        /// and the main form returns. Otherwise a new pdfform receives the boxes and replaces the
        /// main form on screen. ResetAutozoom runs in both directions.
        /// </summary>
        void IPDFControl.Fillscreen()
        {
            if (pdfform.Visible)
            {
                Isfullscreen = false;
                #region pdfform->formnal form
                if (IsTwoPage)
                {
                    // Adding a control to another Controls collection removes it from its old
                    // parent, so these calls take the boxes out of pdfform. The click handlers
                    // added on entry are removed so that clicks in the normal view no longer reach
                    // pictureBox1_MouseClick.
                    displayPanel.PDFpanel.Controls.Add(this.displayPanel.Displaypage1);
                    displayPanel.PDFpanel.Controls.Add(this.displayPanel.Displaygap);
                    displayPanel.PDFpanel.Controls.Add(this.displayPanel.Displaypage2);
                    displayPanel.Displaypage1.MouseClick -= pictureBox1_MouseClick;
                    displayPanel.Displaypage2.MouseClick -= pictureBox1_MouseClick;
                }
                else
                {
                    displayPanel.PDFpanel.Controls.Add(this.displayPanel.Displaypage1);
                    this.displayPanel.pictureBox1.MouseClick -= pictureBox1_MouseClick;
                }

                CheckRate();

                displayPanel.Visible = true;
                _mainform.Visible = true;

                if (IsSoundBook && SoundBookTag != null)
                {
                    this.SetSoundtagPosition(Isfullscreen);
                    this.SoundBookTag.Owner = _mainform;
                    this.SoundBookTag.BringToFront();
                }
                pdfform.Visible = false;
                #endregion
                if(IsthumbOpen)
                {
                    SynTab();
                }
            }
            else
            {
                Isfullscreen = true;
                #region formnal form->pdfform
                // The previous pdfform no longer holds the page boxes, because leaving full screen
                // moved them out, so disposing it leaves the boxes intact. The new form needs its
                // click and key handlers attached again.
                pdfform.Dispose();
                pdfform = new PDFForm(this);
                pdfform.MouseClick += new MouseEventHandler(pictureBox1_MouseClick);
                pdfform.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.pdfform_PreviewKeyDown);
                NeedfitPage = true;
                if (IsTwoPage)
                    {
                        pdfform.Controls.Add(this.displayPanel.Displaypage1);
                        pdfform.Controls.Add(this.displayPanel.Displaygap);
                        pdfform.Controls.Add(this.displayPanel.Displaypage2);
                        displayPanel.Displaypage1.MouseClick += pictureBox1_MouseClick;
                        displayPanel.Displaypage2.MouseClick += pictureBox1_MouseClick;
                        SetFitPage(false);
                        this.SetPageLocation(true);
                    }
                    else
                    {
                       // AutoSize sizes the box to its page image before it is placed on the
                       // full-screen form.
                       displayPanel.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
                       displayPanel.pictureBox1.MouseClick += pictureBox1_MouseClick;
                        pdfform.Controls.Add(this.displayPanel.pictureBox1);
                        SetFitPage(false);
                        this.SetPageLocation(false);
                    }
                    
                    this.Switchbar(false);
                    displayPanel.Visible = false;
                    pdftoolbar.Visible = false;

                    // The full-screen form goes to the left edge of the screen that holds the main
                    // form, at y 0.
                    Screen screen = Screen.FromControl(_mainform);
                    pdfform.Location = new System.Drawing.Point(screen.Bounds.X, 0);
                    if (IsSoundBook && SoundBookTag != null)
                    {
                        this.SetSoundtagPosition(Isfullscreen);
                        this.SoundBookTag.Owner = pdfform;
                        this.SoundBookTag.BringToFront();
                    }
                    pdfform.Visible = true;
                    _mainform.Visible = false;
                    #endregion
                    // Note-adding and highlight modes are cancelled on entering full screen.
                    if (AddNote)
                    {
                        ResetAddnote();
                    }
                    if (Ishighlight)
                    {
                        this.Resethighlight();
                    }
                }
            this.ResetAutozoom();
        }
    }
}
