using System;

using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using com.briveria.FlashDisplayPanel;
using com.briveria.PDFDisplayPanel;
using com.briveria.EpubDisplayPanel;
using com.briveria.MovieDisplayPanel;
using com.briveria.MusicDisplayPanel;
using com.briveria.Utility;
using Data;
using Presenter;
using com.briveria.player;


namespace com.briveria.player
{
    public partial class Mainform : Form, IData, IGetUIString
    {
        /// <summary>
        /// File extensions, with the dot, that checkcombobox stores in selectarray as the filter;
        /// each media kind contributes one plain and one protected extension.
        /// </summary>
        private const string gvi = ".gvi";
        private const string avi = ".avi";
        private const string pdf = ".pdf";
        private const string epub = ".epub";
        private const string gep = ".gep";
        private const string geb = ".geb";
        private const string gau = ".gau";
        private const string mp3 = ".mp3";
        private const string swf = ".swf";
        private const string gfl = ".gfl";

        /// <summary>
        /// Type names without the dot, compared with Mylistfile.type to choose a player;
        /// tootherplayer and ShowBluePanel also swap them inside a book's path and name, such as
        /// the book type for the movie type.
        /// </summary>
        private const string MovieType = "gvi";
        private const string AviType = "avi";
        private const string PdfType = "pdf";
        private const string EpubType = "epub";
        private const string GepType = "gep";
        private const string GebType = "geb";
        private const string GauType = "gau";
        private const string Mp3Type = "mp3";
        private const string SwfType = "swf";
        private const string GflType = "gfl";
        /// <summary>
        /// Texts of the filter drop-down items, also used as player type names; ALLMedia is the
        /// album name of the cover that CheckAllMedia keeps first and that never shows a delete
        /// button.
        /// </summary>
        private const string MOVIE = "VIDEO";
        private const string PDF = "PDF";
        private const string EPUB = "EPUB";
        private const string MUSIC = "MUSIC";
        private const string FLASH = "FLASH";
        private const string ALLMedia = "ALL Media";
        /// <summary>
        /// Passed to SetErrorMode in the constructor, so that Windows hands critical errors, such
        /// as a drive without media, to the process instead of showing its own message box.
        /// </summary>
        private const int SEM_FAILCRITICALERRORS = 0x001;

        /// <summary>
        /// Font size and family given to EPUB reading when Load finds no stored rows.
        /// </summary>
        private const int DefultfontSize = 37;
        private const string DefultFontStyle = "新細明體";


        /// <summary>
        /// The Win32 system-command message with its restore, maximize and minimize codes, and the
        /// message for a double click in the non-client area such as the title bar; WndProc handles
        /// all of them.
        /// </summary>
        private const int SYSCOMMAND = 0x0112;
        private const int SC_RESTORE = 0xF120;
        private const int SC_MAXIMIZE = 0xF030;
        private const int SC_MINIMIZE = 0xF020;
        private const int WM_NCLBUTTONDBLCLK = 0xA3;

        /// <summary>
        /// Sets the process error mode; called once, with SEM_FAILCRITICALERRORS.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern uint SetErrorMode(uint hHandle);

        /// <summary>
        /// Created in the constructor with this form, which it calls back through the IData members
        /// such as Datalist and Loadfiles.
        /// </summary>
        private DataPresenter presenter;
        /// <summary>
        /// Player controls kept as object and cast to each module's interface where used; each is
        /// created at most once by its setup method and stays null while its module is off.
        /// </summary>
        private object movieControl;
        public object pdfControl;
        public object epubControl;
        private object flashControl;
        private object musicControl;
        /// <summary>
        /// Filter extensions built by checkcombobox, read by checkFilterName and saved in
        /// FormClosing.
        /// </summary>
        private ArrayList selectarray = new ArrayList();
        /// <summary>
        /// Index in currentfileList of the cover being dragged; -1 when no drag is in progress.
        /// </summary>
        private int sourceidx = -1;
        /// <summary>
        /// Set when a file is opened from the root view, so that BackToMain moves that file's cover
        /// once the player returns; UpdateFilePositionOnMainScreen clears it.
        /// </summary>
        private bool isRootFilePlaying = false;
        //to record current playing file path
        private string currentPlayingFilePath = null;
        /// <summary>
        /// Sound-book item last shown on the blue panel; the *BackToMain methods check that its
        /// file still exists, and Blueback_Click and tootherplayer read its path.
        /// </summary>
        private Data.Mylistfile catchMedia = null;
        private List<Data.Mylistfile> currentfileList = new List<Data.Mylistfile>();
        /// <summary>
        /// Font rate and menu item handed back by the PDF player and passed to the next sound-book
        /// PDF play; both are cleared when no other media follows.
        /// </summary>
        private string _Pdfrate = "";
        /// <summary>
        /// True while a returning player has asked to open the book's other media, such as its PDF
        /// after its video.
        /// </summary>
        private bool hasmedia = false;
        private MenuItem PdfMenuitem = null;
        /// <summary>
        /// Whether background sound plays in the PDF player; it is loaded in Load, updated as the
        /// PDF player returns and saved on close.
        /// </summary>
        private bool SoundbookBgplaying = true;
        /// <summary>
        /// EPUB font settings. FontsSize -1 together with FontsStyle " " marks that the open EPUB
        /// player holds them, so FormClosing reads them back from it.
        /// </summary>
        private string FontsStyle = null;
        private int FontsSize = -1;
        private Color FontColor;
        private Color FontbackColor;
        private bool epubmusicplaying = true;
        /// <summary>
        /// Player settings restored in Load and -1 before then; Loopmade falls back to 1 when the
        /// stored value is negative.
        /// </summary>
        private int MovieVolume = -1;
        private bool isRandom = false;
        private int Loopmade = -1;
        private int Volume = -1;
        /// <summary>
        /// Cover of the album handed to the music player; MusicBackToMain writes the song lists
        /// back into its Mylistfile.
        /// </summary>
        private AlbumCover CurrentCover = null;
        /// <summary>
        /// Result of the last PIN dialog, written by that dialog's FormClosing handler.
        /// </summary>
        private bool PinResult = false;
        private PINForm pinform;
        /// <summary>
        /// Scroll position of the grid when a cover was clicked, stored as AutoScrollPosition
        /// reports it (negative) and restored after a player returns.
        /// </summary>
        private Point currentpoint = new Point(0, 0);
        public bool EPUBPlaying = false;
        public bool PDFPlaying = false;
        /// <summary>
        /// Buffer reused by CheckAllMedia; what that method returns is this same list object.
        /// </summary>
        private List<Data.Mylistfile> templist = new List<Data.Mylistfile>();
        private AlbumCover tempCover = null;
        private ToolTip albumTitleTooltip;
        /// <summary>
        /// True while a sound book is open; set from the book's metadata in albumpic_Click and
        /// cleared by Blueback_Click.
        /// </summary>
        private bool IsSoundBook = false;
        private Dictionary<string, SoundBookMetadata> soundBookMeta = null;
        private Color DefultfontColor = Color.Black;
        private Color DefultbackColor = Color.White;
        private updateform UpdateForm;
        /// <summary>
        /// Set in FormClosing so that player callbacks arriving during close skip the view work in
        /// BackToMain and MusicBackToMain.
        /// </summary>
        private bool ISClosing = false;
        /// <summary>
        /// Set when a null Datalist arrives; Shown then starts a rescan through delaytimer.
        /// </summary>
        private bool Isneedupdate = false;
        private AlbumCover newcover;
        private System.Windows.Forms.Timer delaytimer;
        /// <summary>
        /// True when the form was maximized as it was first shown; WndProc then recenters it on the
        /// first restore.
        /// </summary>
        private bool startstateMax = false;
        private PictureBox bg;
        /// <summary>
        /// Instance initializers may use dbpath, because static fields are set before any instance
        /// is built.
        /// </summary>
        private string flipSoundFilePath = Path.Combine(dbpath, "pageFlip.mp3");
        private string bgSoundFilePath = Path.Combine(dbpath, "bgSound.mp3");
        private System.Windows.Forms.Timer BGtimer;
        /// <summary>
        /// Cleared by maximize, minimize and a title-bar double click on a normal window; until
        /// then a restore also recenters the window.
        /// </summary>
        private bool needResetWindowPosition = true;
        private Point Formpoint = new Point(0, 0);
        private ResourceManager StringManager;
        /// <summary>
        /// Data folder built from the per-user application data path, cut just before the company
        /// name, with the product name appended. Example: "…\Local\Co\Prod\1.0" with company "Co"
        /// and product "Prod" gives "…\Local\Prod\". The company name must occur in that path, or
        /// IndexOf returns -1 and Substring throws.
        /// </summary>
        private static string dbpath = System.Windows.Forms.Application.LocalUserAppDataPath.Substring(0, System.Windows.Forms.Application.LocalUserAppDataPath.IndexOf(System.Windows.Forms.Application.CompanyName)) + System.Windows.Forms.Application.ProductName + "\\";
        /// <summary>
        /// Window state seen on the last client-size change; OnClientSizeChanged compares against
        /// it to detect state changes.
        /// </summary>
        private FormWindowState mLastState;
        private Size formbeforeLarge;
        /// <summary>
        /// True while the root grid loads in the background; updatefile sets it and a non-null
        /// Datalist clears it. subLoading plays the same part for a folder's covers.
        /// </summary>
        private bool mainLoding;
        private bool subLoading;
        private Thread Loadingthread;
        private MessageForm Messageform;
        private bool IsDelete = false;
        /// <summary>
        /// True while the sound-book panel is the active view instead of the grid.
        /// </summary>
        private bool inblue;
        /// <summary>
        /// Container indexes of the book's page-0 video and MP3 entries; ShowBluePanel sets them,
        /// and they go to SA.SetContainerIndex before playback.
        /// </summary>
        private int Videocontainerindex = -1;
        private int Mp3containerindex = -1;
        /// <summary>
        /// Sound-book playback state polled by MusicPlayingTimer_Tick. Isplayed turns true after
        /// the first valid position, errorcount counts negative readings in a row, and Seektime
        /// holds the last requested seek as a fraction.
        /// </summary>
        private bool Isplayed = false;
        private int errorcount = 0;
        private System.Windows.Forms.Timer MusicPlayingTimer;
        private double Seektime = 0;

        /// <summary>
        /// InitializeComponent must run first, since every later step uses its controls. The string
        /// manager is set up before SetUIlanguage, which reads a string from it. The blue-panel
        /// button clicks are wired here rather than in the designer.
        /// </summary>
        public Mainform()
        {
            InitializeComponent();
            presenter = new DataPresenter(this);
            this.fileFlowlayout.DragEnter += new DragEventHandler(albumpic_DragEnter);
            setUpStringManager();
            SetUIlanguage();
            mLastState = WindowState;
            initbluePanel();
            SetErrorMode(SEM_FAILCRITICALERRORS);

        }

        

        /// <summary>
        /// Creates the movie control lazily, attaches its panel to the media panel and hooks its
        /// callbacks. The panel is added again on every call because BackToMain clears
        /// MediaDisplayPanel.Controls. Each delegate is set only while it is null, so repeated
        /// calls do not stack handlers.
        /// </summary>
        private void setupMovieComponent()
        {
            #region setup Movie

            if (Program.MOVIE)
            {
                if (movieControl == null)
                {
                    movieControl = new MovieDisplayPanelLauncher().MovieDisplayControl;
                }
                com.briveria.MovieDisplayPanel.IDisplayControl displayControl = (com.briveria.MovieDisplayPanel.IDisplayControl)movieControl;
                displayControl.MovieVolume = MovieVolume;
                // Controls.Clear in BackToMain detaches this panel without disposing it, so the
                // same instance can be added again here.
                this.MediaDisplayPanel.Controls.Add(displayControl.MovieDisplayPanel);
                displayControl.MovieDisplayPanel.Dock = DockStyle.Fill;

                if (displayControl.PlayFinish == null)
                {
                    // When the movie ends, MovieBackToMain receives the player's volume.
                    displayControl.PlayFinish += new
                        MovieDisplayPanelLauncher.PlayFinish(this.MovieBackToMain);
                }

                if (displayControl.Log == null)
                {
                    displayControl.Log = new
                        MovieDisplayPanelLauncher.SimpleDelegate(this.Log);
                }

                if (displayControl.UpdatePlayingPath == null)
                {
                    displayControl.UpdatePlayingPath = new
                        MovieDisplayPanelLauncher.SimpleDelegate(this.UpdatePlayingFilePath);
                }
                if (displayControl.GetUIstring == null)
                {
                    displayControl.GetUIstring = new
                        MovieDisplayPanelLauncher.GetUIString(this.getString);
                }
                
                // Gives the player a reference back to this form.
                displayControl.mainform = this;
            }
            #endregion
        }

        /// <summary>
        /// Same pattern as setupMovieComponent for the Flash control; its finish callback goes
        /// straight to BackToMain, since Flash hands back no settings.
        /// </summary>
        private void setupFlashComponent()
        {
            #region setup Flash

            if (Program.FLASH)
            {
                if (flashControl == null)
                {
                    flashControl = FlashDisplayPanelLauncher.FlashDisplayControl;
                }
                com.briveria.FlashDisplayPanel.IDisplayControl displayControl = (com.briveria.FlashDisplayPanel.IDisplayControl)flashControl;
                this.MediaDisplayPanel.Controls.Add(displayControl.FlashDisplayPanel);
                displayControl.FlashDisplayPanel.Dock = DockStyle.Fill;

                if (displayControl.PlayFinish == null)
                {
                    displayControl.PlayFinish += new
                        FlashDisplayPanelLauncher.PlayFinish(this.BackToMain);
                }

                if (displayControl.Log == null)
                {
                    displayControl.Log = new
                        FlashDisplayPanelLauncher.SimpleDelegate(this.Log);
                }

                if (displayControl.UpdatePlayingPath == null)
                {
                    displayControl.UpdatePlayingPath = new
                        FlashDisplayPanelLauncher.SimpleDelegate(this.UpdatePlayingFilePath);
                }
                if (displayControl.GetUIstring == null)
                {
                    displayControl.GetUIstring = new
                        FlashDisplayPanelLauncher.GetUIString(this.getString);
                }
                
                displayControl.mainform = this;
            }
            #endregion
        }

        /// <summary>
        /// Same pattern for PDF, but only the string callback is set here; albumpic_Click sets
        /// SwitchToMain and Log just before play.
        /// </summary>
        private void setupPDFComponent()
        {
            #region setup pdf

            if (Program.PDF)
            {
                if (pdfControl == null)
                {
                    pdfControl = PDFDisplayControlLauncher.getPDFDisplayControl();
                }
                IPDFDisplayControl pdfcontrol = (IPDFDisplayControl)pdfControl;
                this.MediaDisplayPanel.Controls.Add(pdfcontrol.PDFDisplayPanel);
                pdfcontrol.PDFDisplayPanel.Dock = DockStyle.Fill;

                if (pdfcontrol.GetUIstring == null)
                {
                    pdfcontrol.GetUIstring = new
                        PDFDisplayControlLauncher.GetUIdstring(getString);
                }
                pdfcontrol.mainform = this;
            }
            #endregion
        }
        /// <summary>
        /// Same pattern for EPUB; albumpic_Click likewise sets its SwitchToMain and Log just before
        /// play.
        /// </summary>
        private void setupEpubComponent()
        {
            #region setup Epub

            if (Program.EPUB)
            {
                if (epubControl == null)
                {
                    epubControl = EPUBDisplayControlLauncher.getEPUBDisplayControl();
                }
                IEPUBDisplayControl epubcontrol = (IEPUBDisplayControl)epubControl;
                this.MediaDisplayPanel.Controls.Add(epubcontrol.EPUBDisplayPanel);
                epubcontrol.EPUBDisplayPanel.Dock = DockStyle.Fill;

                if (epubcontrol.GetUIstring == null)
                {
                    epubcontrol.GetUIstring = new
                        EPUBDisplayControlLauncher.GetUIdstring(getString);
                }
                epubcontrol.mainform = this;
            }
            #endregion
        }
        /// <summary>
        /// Same pattern for music; MusicBackToMain receives the playlist settings and song lists
        /// when the player closes.
        /// </summary>
        private void setupMusicComponent()
        {
            #region setup Music

            if (Program.MUSIC)
            {
                if (musicControl == null)
                {
                    musicControl = MusicDisplayPanelLauncher.MusicDisplayControl;
                }
                IMusicControl displayControl = (IMusicControl)musicControl;
                this.MediaDisplayPanel.Controls.Add(displayControl.MusicDisplayPanel);
                displayControl.MusicDisplayPanel.Dock = DockStyle.Fill;

                if (displayControl.PlayFinish == null)
                {
                    displayControl.PlayFinish += new
                        MusicDisplayPanelLauncher.PlayFinish(this.MusicBackToMain);
                }

                if (displayControl.Log == null)
                {
                    displayControl.Log += new
                            MusicDisplayPanelLauncher.SimpleDelegate(this.Log);
                }

                if (displayControl.GetUIstring == null)
                {
                    displayControl.GetUIstring += new
                        MusicDisplayPanelLauncher.GetUIString(this.getString);
                }
                displayControl.mainform = this;
            }
            #endregion
        }

        /// <summary>
        /// Scans currentfileList for two indexes. newIndex is the first item that has a path and no
        /// song list; oldIndex is the item whose path equals currentPlayingFilePath. Zero stands
        /// for not found, so a match at index 0 does not end the search. Example: item 0 a folder
        /// with no path, item 1 a file and item 3 the played file give newIndex 1 and oldIndex 3.
        /// </summary>
        private FileMovingInfo GetPlayingFilePositionInfo()
        {
            FileMovingInfo result = new FileMovingInfo();

            for (int i = 0; i < currentfileList.Count; ++i)
            {
                if (result.newIndex == 0)
                {
                    if (!String.IsNullOrEmpty(currentfileList[i].filepath) &&
                        currentfileList[i].songlist == null)
                    {
                        result.newIndex = i;
                    }
                }

                if (result.oldIndex == 0)
                {
                    if (!String.IsNullOrEmpty(currentfileList[i].filepath) &&
                        currentfileList[i].filepath.CompareTo(currentPlayingFilePath) == 0)
                    {
                        result.oldIndex = i;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns when the played file already sits at the first file position; otherwise it asks
        /// the presenter for the reordered list, moves the existing covers to match and adopts that
        /// list.
        /// </summary>
        private void MoveFilePositionOnMain(FileMovingInfo info){
            if (info.oldIndex == info.newIndex)
            {
                return;
            }
            List<Mylistfile> tempFileList = presenter.InsertMatchFiles(info.oldIndex, info.newIndex);                                       
            // reOrderItems does nothing unless the list has exactly as many items as the grid has
            // covers.
            reOrderItems(tempFileList);
            currentfileList = tempFileList;
        }

        /// <summary>
        /// Runs once per root-level play: the flag is cleared before the scan, so a second return
        /// does not move the cover again.
        /// </summary>
        private void UpdateFilePositionOnMainScreen()
        {
            if (isRootFilePlaying == true)
            {
                isRootFilePlaying = false;

                FileMovingInfo info = GetPlayingFilePositionInfo();
                // A product of zero means at least one index was not found, so nothing moves.
                if (info.oldIndex * info.newIndex == 0)
                {
                    return;
                }
                MoveFilePositionOnMain(info);
             }
        }
        /// <summary>
        /// Tells whether the book file behind a media path exists while a sound book is open, by
        /// replacing the last three characters with the book type. Example: "story.gau" is checked
        /// as "story.geb". Outside a sound book the answer is false.
        /// </summary>
        private bool checkSoundBookExist(string _path)
        {
            if (!IsSoundBook) return false;
            string temp = _path.Substring(0, _path.Length - 3);
            temp += GebType;           
            if (System.IO.File.Exists(temp))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shared return path after a player closes. It restores the grid or the sound-book view,
        /// puts back the scroll position, reports errors for the played file and resumes any
        /// loading that albumpic_Click stopped.
        /// </summary>
        private void BackToMain()
        {
            
            // During close the form is being torn down, so no view is restored.
            if (ISClosing) return;
            // Removes the player's panel; the next setup call adds it again.
            MediaDisplayPanel.Controls.Clear();
            if (inblue == true)
            {
                string bookPath = currentPlayingFilePath;
                // Finds the book behind a played file by cutting at the last dot: "a.gvi" becomes
                // "a.geb".
                if (currentPlayingFilePath != null && !currentPlayingFilePath.EndsWith(geb)) {
                    bookPath = currentPlayingFilePath.Substring(0, currentPlayingFilePath.LastIndexOf(".")) + geb;
                }
                // With the book gone, Blueback_Click leaves the blue panel for the grid. When
                // another media of the book is about to open (hasmedia), the blue panel stays
                // hidden.
                if (bookPath != null &&!System.IO.File.Exists(bookPath)) {
                    Blueback_Click(null, null);
                }else if (!hasmedia)
                {
                    bluepanel.Visible = true;
                }
            }
            else
            {
                // The played cover moves only in root view and when no load is running; BGtimer
                // shows the background picture 50 ms later.
                if (!Back.Visible && !mainLoding) UpdateFilePositionOnMainScreen();
                BGtimer.Enabled = true;
                ControlPanel.Visible = true;
                calculateLabel();
            }
            PDFPlaying = false;
            EPUBPlaying = false;
            MediaDisplayPanel.Visible = false;
            // AutoScrollPosition reads back negative offsets but is set with positive ones, so the
            // stored Y is negated. Example: scrolled down 300 pixels, currentpoint.Y is -300 and
            // the setter gets 300.
            fileFlowlayout.AutoScrollPosition = new Point(0, -currentpoint.Y);
            // Delete mode turned on while a player was open ends here, and DeleteFile hides the
            // delete buttons again.
            if (IsDelete)
            {
                IsDelete=false;
                DeleteFile();
            }


            // The checks run in order, each only when the one before passed: the file exists, the
            // cover is usable, then the PDF, movie and EPUB players report no error. Each failure
            // shows its own message, and sound books skip all of them.
            bool isok = true;
            if (currentPlayingFilePath != null && !IsSoundBook)
            {
                bool isFileExists = CheckError.CheckFileExist(currentPlayingFilePath, this, this);
                isok = isFileExists;
                if (isFileExists==true)
                {
                    isok = CheckIsGSICover(currentPlayingFilePath);
                }
                if (isok == true)
                {
                    isok = CheckIsPDFerror();
                }
                if (isok == true)
                {
                    isok = CheckIsMovieerror();
                }
                if (isok == true)
                {
                    isok = CheckIsEPUBerror();
                }
            }
            // After an error dialog the scroll position is set once more.
            if (!isok)
                fileFlowlayout.AutoScrollPosition = new Point(0, -currentpoint.Y);
            // The played path and the SA error state are cleared, so the next open starts without
            // them.
            currentPlayingFilePath = null;
            SA.ResetSAError();


            fileFlowlayout.Focus();
            // Root loading that the click interrupted resumes with the presenter's picture loader;
            // folder loading resumes with its sub worker.
            if (Back.Visible == false && mainLoding == true)
            {
                presenter.resumeLoadingPic();
                this.Cursor = Cursors.WaitCursor;


            }
            else if (Back.Visible == true && subLoading == true)
            {
                presenter.resumeSubBW();
                this.Cursor = Cursors.WaitCursor;
            }
        }
        /// <summary>
        /// PDF return. It stores the background-sound choice. If the player asks for the book's
        /// other media but the book file has vanished, it offers a rescan and drops the request.
        /// After BackToMain it keeps the font rate and menu item and opens the other player.
        /// </summary>
        private void PdfBackToMain(bool _hasmedia, string Type, string fontRate, MenuItem menuitem, bool _SoundbookBgplaying)
        {
            this.SoundbookBgplaying = _SoundbookBgplaying;
            hasmedia = _hasmedia;
            if (hasmedia && catchMedia != null && !System.IO.File.Exists(catchMedia.filepath)) {
                if (UpdateForm == null)
                {
                    UpdateForm = new updateform(this, getString("POPUP_FILE_UPDATE"), getString("UPDATE"));
                    UpdateForm.Owner = this;
                }
                       
                UpdateForm.Isupdate = false;
                // Blocks until the user answers; UpdateForm is set to null afterwards, so the next
                // prompt builds a new one.
                UpdateForm.ShowDialog();
                if (UpdateForm.Isupdate)
                    updatefile();
                UpdateForm = null;
                hasmedia = false;
            }
            BackToMain();
            if (hasmedia)
            {
                this.PdfMenuitem = menuitem;
                this._Pdfrate = fontRate;
                tootherplayer(Type);
            }
            else
            {
                this.PdfMenuitem = null;
                this._Pdfrate = string.Empty;
            }

        }
        /// <summary>
        /// Opens the book's other media by calling albumpic_Click with a throwaway button whose Tag
        /// is a new list item. "AVI" builds a movie item by swapping the book type for the movie
        /// type in path and name; PDF builds an item for the book file itself.
        /// </summary>
        private void tootherplayer(string Type)
        {
            Button btn = new Button();
            Data.Mylistfile file = null;
            if (hasmedia == true)
            {
                if (Type.Equals("AVI"))
                {
                    string path = catchMedia.filepath.Replace(GebType, MovieType);
                    string name = catchMedia.name.Replace(GebType, MovieType);
                    string namem = catchMedia.filenameM;
                    file = new Data.Mylistfile(path, null, name, MovieType, null, namem, false, namem);
                }
                else if (Type.Equals(PDF))
                {
                    file = new Data.Mylistfile(catchMedia.filepath,null, catchMedia.name, GebType, null, catchMedia.filenameM);
                }
            }
            btn.Tag = file;
            albumpic_Click(btn, null);
        }
        /// <summary>
        /// EPUB return: zero size, null style and transparent colors mean the player reports no
        /// change, so the stored values stay.
        /// </summary>
        private void ePubBacktoMain(int _FontsSize, string _FontsStyle, Color _FontColor, Color _FontbackColor, bool _epubmusicplaying)
        {
            if (_FontsSize != 0) FontsSize = _FontsSize;
            if (_FontsStyle != null) FontsStyle = _FontsStyle;
            if (_FontColor != Color.Transparent) FontColor = _FontColor;
            if (_FontbackColor != Color.Transparent) FontbackColor = _FontbackColor;
            epubmusicplaying = _epubmusicplaying;
            BackToMain();
        }

        /// <summary>
        /// Movie return: stores the volume and clears the SA PIN state, offers a rescan when the
        /// book file is gone, then opens the book's PDF if the player asked for it.
        /// </summary>
        private void MovieBackToMain(int volume)
        {
            MovieVolume = volume;
            SA.ClearPin();
            if (hasmedia && catchMedia != null && !System.IO.File.Exists(catchMedia.filepath)) {
                if (UpdateForm == null)
                {
                   UpdateForm = new updateform(this, getString("POPUP_FILE_UPDATE"), getString("UPDATE"));
                   UpdateForm.Owner = this;
                }           
                UpdateForm.Isupdate = false;
                UpdateForm.ShowDialog();
                if (UpdateForm.Isupdate)
                    updatefile();
                UpdateForm = null;
                hasmedia = false ;
            }
            BackToMain();
            if (hasmedia)
            {
                tootherplayer(PDF);
            }
        }
        /// <summary>
        /// Music return: stores loop mode, shuffle and volume, and writes the song name, time and
        /// album lists back into the cover's item. The next open hands them to the player again,
        /// but only when their count matches the song list.
        /// </summary>
        private void MusicBackToMain(bool _isRandom, int _Loopmode, List<string> nameList, List<string> timeList, List<string> albumList, int _Volume)
        {
            Loopmade = _Loopmode;
            isRandom = _isRandom;
            Volume = _Volume;
            if (CurrentCover != null)
            {
                ((CurrentCover.Tag as Data.Mylistfile)).namelist = nameList;
                ((CurrentCover.Tag as Data.Mylistfile)).timelist = timeList;
                ((CurrentCover.Tag as Data.Mylistfile)).AlbumList = albumList;
            }
            // The settings above are kept even during close; only the view work is skipped.
            if (ISClosing) return;
            MediaDisplayPanel.Controls.Clear();
            if (inblue == true)
            {
                if (!hasmedia)
                {
                    bluepanel.Visible = true;
                }
            }
            else
            {
                ControlPanel.Visible = true;
                BGtimer.Enabled = true;
            }
            PDFPlaying = false;
            MediaDisplayPanel.Visible = false;
            fileFlowlayout.AutoScrollPosition = new Point(0, -currentpoint.Y);

            if (IsDelete){
                IsDelete=false;
                DeleteFile();
            }


            // For music, an SA content error is checked first and shown as its own message; only
            // without one does the cover check run.
            bool isok = true;
            if (currentPlayingFilePath != null)
            {
                bool isFileExists = CheckError.CheckFileExist(currentPlayingFilePath, this, this);
                if (isFileExists == true)
                {
                    string error = CheckIsContenterror();
                    if (!string.IsNullOrEmpty(error))
                    {
                        CheckError.ShowError(error, this);
                        isok = false;
                    }
                    else
                    {
                        isok = CheckIsGSICover(currentPlayingFilePath);
                    }
                }
            }
            if (!isok)
                fileFlowlayout.AutoScrollPosition = new Point(0, -currentpoint.Y);
            currentPlayingFilePath = null;
            SA.ResetSAError();
            fileFlowlayout.Focus();
            // Waits for the picture loader to finish cancelling: 300 ms, then up to ten more waits
            // of 300 ms while it stays busy, at most 3.3 s in all, before resuming it.
            if (presenter.LoadingPic != null && presenter.LoadingPic.IsBusy==true)
            {
              int i=0;
              Thread.Sleep(300);
              while (presenter.LoadingPic.IsBusy==true&&i<10)
              {
                 Thread.Sleep(300);
                 i++;
              }
            }
            if (mainLoding == true)
            {
                presenter.resumeLoadingPic();
                this.Cursor = Cursors.WaitCursor;
            }
        }
        /// <summary>
        /// Takes a string, or an exception whose stack trace is logged, and writes it to the
        /// console and the file only when Program.USERDEBUG is set; any other object, or empty
        /// text, is dropped.
        /// </summary>
        private void Log(object _str)
        {
            string str = null;
            if (_str is string)
            {
                str = (string)_str;
            }
            else if (_str is System.Exception)
            {
                Exception ex = (System.Exception)_str;
                StackTrace e = new StackTrace(ex, true);
                str = ex.StackTrace;
            }
            if (Program.USERDEBUG && (String.IsNullOrEmpty(str) == false))
            {
                Console.WriteLine(str);

                LogToFile(str);
            }
        }

        /// <summary>
        /// Appends a timestamped entry and a blank line to a file named LOG in the current working
        /// directory, creating the file on first use.
        /// </summary>
        private void LogToFile(string _str)
        {
            string result = string.Empty;
            string logPath = @"LOG";
            result = string.Format("{0}: {1}", DateTime.Now, _str);
            StreamWriter output;
            if (File.Exists(logPath) == false)
            {
                output = new StreamWriter(logPath);
            }
            else
            {
                output = File.AppendText(logPath);
            }
            output.WriteLine(result);
            output.WriteLine();
            output.Close();
        }
        /// <summary>
        /// Shows the PIN dialog centered on this form and blocks until it closes. The dialog is
        /// built once and reused, and its FormClosing handler sets PinResult before ShowDialog
        /// returns.
        /// </summary>
        private void CheckPin(string path)
        {
            if (pinform == null)
            {
                pinform = new PINForm(this.Icon);
                pinform.Owner = this;
                pinform.FormClosing += new FormClosingEventHandler(pinform_FormClosing);

                pinform.CheckPin += new PinCodeLuncher.CheckPinfromSA(this.PinfromSA);
            }
            pinform.path = path;
            pinform.BtnEnable = false;
            // Example: a form at X 100 that is 1008 wide, with a dialog 300 wide, gives X = 100 +
            // 354 = 454.
            pinform.Location = new Point(this.Location.X + ((this.Width - (pinform).Width) / 2), this.Location.Y + (this.Height - (pinform).Height) / 2);
            pinform.ShowDialog();
        }

        /// <summary>
        /// Copies the dialog's result, then clears it on the dialog, so the reused form starts the
        /// next check as failed.
        /// </summary>
        private void pinform_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.PinResult = pinform.PINCheck;
            if (this.PinResult == true)
            {
                pinform.PINCheck = false;
            }
        }

        /// <summary>
        /// Verifies the PIN through SA; result starts true and SA sets it by reference.
        /// </summary>
        private bool PinfromSA(string _path, string _password)
        {
            bool result = true;
            SA.VerifyPin(_path, _password, ref result);
            return result;
        }

        /// <summary>
        /// One ToolTip serves every control: it waits 1 s before showing, stays 5 s and shows even
        /// when the form is inactive.
        /// </summary>
        private void createTooltip(Control control, string tooltip)
        {
            if (albumTitleTooltip == null)
            {
                albumTitleTooltip = new ToolTip();
                albumTitleTooltip.AutoPopDelay = 5000;
                albumTitleTooltip.InitialDelay = 1000;
                albumTitleTooltip.ReshowDelay = 500;
                albumTitleTooltip.ShowAlways = true;
            }
            albumTitleTooltip.SetToolTip(control, tooltip);
        }

        /// <summary>
        /// Shortens text to fit the control, estimating one character's width from the first three.
        /// Example: three characters 31 px wide give 10 px each by integer division; a 103 px
        /// control fits (103 - 3) / 10 = 10, so a 15-character text becomes its first 10 plus
        /// "...". The text needs at least three characters.
        /// </summary>
        private string replaseDisplayText(Control control, string originalText)
        {
            Graphics g = control.CreateGraphics();
            int titleWidth = (int)g.MeasureString(originalText.Substring(0, 3), control.Font).Width;
            float widthPerChar = titleWidth / 3;
            int displayCharCount = (int)((control.Width - 3) / widthPerChar);
            if (originalText.Length > displayCharCount)
            {
                return originalText.Substring(0, displayCharCount) + "...";
            }
            else
                return originalText;
        }

        /// <summary>
        /// Opens what a cover stands for. An item with no path is a folder, whose covers load in
        /// the background. A sound book shows the blue panel, an existing file goes to the player
        /// for its type, and a missing file offers a rescan. Background loaders are cancelled
        /// first, and BackToMain resumes them.
        /// </summary>
        private void albumpic_Click(object sender, EventArgs e)
        {
            // Clicks are ignored while the loading thread runs.
            if (Loadingthread != null && Loadingthread.IsAlive)
                return;
            if (presenter.LoadingPic != null && presenter.LoadingPic.IsBusy == true)
            {
                presenter.LoadingPic.CancelAsync();
                // The 300 ms pause gives the cancelled worker time to stop before the grid
                // changes.
                Thread.Sleep(300);
            }
            if (presenter.SubBW != null && presenter.SubBW.IsBusy == true)
            {
                presenter.SubBW.CancelAsync();
                Thread.Sleep(300);
            }
            string filepath = "";
            string type = "";
            tempCover = sender as AlbumCover;
            // Saved so that BackToMain can restore the scroll position.
            currentpoint = this.fileFlowlayout.AutoScrollPosition;
            filepath = ((sender as Control).Tag as Mylistfile).filepath;
            type = ((sender as Control).Tag as Mylistfile).type;
            #region SubFolder
            if (string.IsNullOrEmpty(filepath))
            {
                this.fileFlowlayout.Controls.Clear();
                string namem = ((sender as Control).Tag as Mylistfile).filenameM;
                // The trailing spaces keep the end of the name apart from its start as the title
                // scrolls.
                this.TitleLable.Text = namem + "    ";
                this.TitleLable.Visible = true;
                this.TitleLable.Start();

                this.ReNew.Enabled = false;
                this.ReNew.Image = Properties.Resources.renewPress;
                this.calculateLabel();
                // Mono moves no hidden anchored control when the window is resized: Back is put
                // beside Delete, as the designer has it, and the panel takes that as its anchor.
                this.Back.Visible = true;
                // Example: Delete at 612 and ReNew at 665 put Back at 2 × 612 - 665 = 559, one
                // button step to the left of Delete.
                this.Back.Left = 2 * this.Delete.Left - this.ReNew.Left;
                this.TitlePanel.SuspendLayout();
                this.TitlePanel.ResumeLayout(false);
                // Datalist, Loadfiles and LoadSubfiles route by Back.Visible, so the folder's
                // covers now arrive through LoadSubfiles.
                subLoading = true;
                presenter.SetSubpic((sender as Control).Tag as Mylistfile);
            }
            #endregion
            else
            {
                // Only plays started from the root grid move their cover afterwards.
                if (Back.Visible == false)
                {
                    isRootFilePlaying = true;
                }
                SA.ResetSA(filepath);
                SA.SetDBPath(dbpath);
                SoundBookMetadata.EnableSound();
                // A sound book stays open across its three media, so its metadata is read only
                // while none is open.
                if (!IsSoundBook)
                {
                    soundBookMeta = SA.GetSoundBookMetadata(filepath);
                    IsSoundBook = (soundBookMeta != null && soundBookMeta.Count > 0);
                }
                if (IsSoundBook && inblue == false)
                {
                    // The blue panel is shown instead of playing; a click on one of its buttons
                    // later comes back here with inblue set.
                    Image image = SA.GetPicMetaDataWithContainerIndex(filepath, 9);
                    ShowBluePanel((sender as Control).Tag as Mylistfile, image, soundBookMeta);
                    this.Cursor = Cursors.Default;
                }
                else if ((File.Exists(filepath) || checkSoundBookExist(filepath)))
                {
                    currentPlayingFilePath = filepath;
                    // Each type test is a separate if; a type string can match at most one of
                    // them.
                    if ((type.Equals(MovieType)||type.Equals(AviType)) && Program.MOVIE)
                    {
                        // A failed check or PIN ends the click with the grid left in place.
                        if (CheckIsGSICover(filepath) != true)
                            return;
                        if (((sender as Control).Tag as Mylistfile).NeedPin)
                        {
                            CheckPin(filepath);
                            if (!PinResult)
                            {
                                return;
                            }
                        }
                        setupMovieComponent();
                        // The movie player gets every movie path in the current list and a start
                        // index.
                        List<string> listtypelist = GettypeList(MOVIE);
                        int playindex = Getplayindex(MOVIE, filepath);

                        this.bg.Visible = false;
                        this.MediaDisplayPanel.Visible = true;
                        this.MediaDisplayPanel.BringToFront();
                        this.bluepanel.Visible = false;
                        this.Cursor = Cursors.Default;
                        if (IsSoundBook)
                        {
                            // Directs SA to the book's page-0 video entry.
                            SA.SetContainerIndex(Videocontainerindex);
                        }
                        com.briveria.MovieDisplayPanel.IDisplayControl displayControl = (com.briveria.MovieDisplayPanel.IDisplayControl)movieControl;
                        displayControl.Play(filepath, listtypelist, playindex);
                    }
                    if ((type.Equals(SwfType)||type.Equals(GflType)) && Program.FLASH)
                    {
                        if (CheckIsGSICover(filepath) != true)
                            return;
                        setupFlashComponent();
                        this.bg.Visible = false;
                        this.MediaDisplayPanel.Visible = true;
                        this.MediaDisplayPanel.BringToFront();
                        this.Cursor = Cursors.Default;
                        com.briveria.FlashDisplayPanel.IDisplayControl displayControl = (com.briveria.FlashDisplayPanel.IDisplayControl)flashControl;
                        displayControl.Play(filepath);
                    }
                    if ((type.Equals(PdfType)||type.Equals(GebType)) && Program.PDF)
                    {
                        if (CheckIsGSICover(filepath) != true)
                            return;
                        setupPDFComponent();
                        IPDFDisplayControl pdfcontrol = (IPDFDisplayControl)pdfControl;
                        if (pdfcontrol.SwitchToMain == null)
                        {
                            pdfcontrol.SwitchToMain = new PDFDisplayControlLauncher.BackToMain(this.PdfBackToMain);
                        }
                        if (pdfcontrol.Log == null)
                        {
                            pdfcontrol.Log = new
                                  PDFDisplayControlLauncher.SimpleDelegate(this.Log);
                        }
                        this.bg.Visible = false;
                        this.MediaDisplayPanel.Visible = true;
                        this.MediaDisplayPanel.BringToFront();
                        this.bluepanel.Visible = false;
                        this.PDFPlaying = true;
                        this.Cursor = Cursors.Default;
                        if (IsSoundBook)
                        {
                            // The second argument is the same data folder as dbpath, built the
                            // same way.
                            pdfcontrol.Play(filepath, (System.Windows.Forms.Application.LocalUserAppDataPath.Substring(0,
                           System.Windows.Forms.Application.LocalUserAppDataPath.IndexOf(System.Windows.Forms.Application.CompanyName))
                            + System.Windows.Forms.Application.ProductName + "\\"), soundBookMeta, _Pdfrate, PdfMenuitem, SoundbookBgplaying);
                        }
                        else
                        {
                            pdfcontrol.Play(filepath, System.Windows.Forms.Application.LocalUserAppDataPath.Substring(0, System.Windows.Forms.Application.LocalUserAppDataPath.IndexOf(System.Windows.Forms.Application.CompanyName))
                            + System.Windows.Forms.Application.ProductName + "\\", this.SoundbookBgplaying);
                        }
                    }
                    if ((type.Equals(EpubType)||type.Equals(GepType)) && Program.EPUB)
                    {
                        if (CheckIsGSICover(filepath) != true)
                            return;
                        // The EPUB format is checked before the player is set up.
                        if (Tools.CheckISEPUB(filepath) == false)
                        {
                            CheckError.ShowError(getString("POPUP_FILE_FORMAT_ERROR"), this);
                            return;
                        }
                        setupEpubComponent();
                        IEPUBDisplayControl epubcontrol = (IEPUBDisplayControl)epubControl;
                        epubcontrol.EpubFontSize = FontsSize;
                        epubcontrol.EpubFontStyle = FontsStyle;
                        epubcontrol.EpubFontColor = FontColor;
                        epubcontrol.EpubFontbackColor = FontbackColor;
                        // WndProc swallows minimize while the EPUB player is in state 1.
                        epubcontrol.EpubState = 1;
                        // The font settings now belong to the player; these sentinel values make
                        // FormClosing read them back from it.
                        FontsSize = -1;
                        FontsStyle = " ";


                        if (epubcontrol.SwitchToMain == null)
                        {
                            epubcontrol.SwitchToMain = new EPUBDisplayControlLauncher.BackToMain(this.ePubBacktoMain);
                        }
                        if (epubcontrol.Log == null)
                        {
                            epubcontrol.Log = new
                                  EPUBDisplayControlLauncher.SimpleDelegate(this.Log);
                        }
                        // bg is null until Shown creates it.
                        if (bg != null)
                        {
                            bg.Visible = false;
                        }
                        this.MediaDisplayPanel.Visible = true;
                        this.MediaDisplayPanel.BringToFront();
                        this.EPUBPlaying = true;
                        this.Cursor = Cursors.Default;
                        LogPrint.PrintLog("epubcontrol", "EPUBSTART");
                        epubcontrol.Play(filepath, this.epubmusicplaying);
                    }
                    if ((type.Equals(GauType)||type.Equals(Mp3Type)) && Program.MUSIC)
                    {
                        if (CheckIsGSICover(filepath) != true)
                            return;
                        setupMusicComponent();
                        IMusicControl displayControl = (IMusicControl)musicControl;
                        CurrentCover = sender as AlbumCover;
                        var file=((sender as Control).Tag as Mylistfile);
                        // Song lists saved from an earlier play are handed over only when
                        // complete, one name per song.
                        if (file.namelist!=null&&file.namelist.Count!=0&&file.namelist.Count==file.songlist.Count)
                        {
                            displayControl.NameList = file.namelist;
                            displayControl.TimeList = file.timelist;
                            displayControl.AlbumList = file.AlbumList;
                        }
                        displayControl.albumList = file.songlist;
                        displayControl.albumpic = file.bitmap;
                        displayControl.AlbumName = file.albumname;
                        displayControl.isRandom = isRandom;
                        displayControl.Loopmode = Loopmade;
                        displayControl.Volume = Volume;
                        this.bg.Visible = false;
                        this.MediaDisplayPanel.Visible = true;
                        this.MediaDisplayPanel.BringToFront();
                        this.Cursor = Cursors.Default;
                        CurrentCover = sender as AlbumCover;
                        
                    }
                }
                else
                {
                    // Missing file: a rescan is offered, and a sound book then closes its blue
                    // panel.
                    if (UpdateForm == null)
                    {
                        UpdateForm = new updateform(this, getString("POPUP_FILE_UPDATE"), getString("UPDATE"));
                        UpdateForm.Owner = this;
                    }
                    UpdateForm.Isupdate = false;
                    UpdateForm.ShowDialog();
                    if (UpdateForm.Isupdate)
                        updatefile();
                    UpdateForm = null;
                    if (IsSoundBook&&inblue)
                    {
                        Blueback_Click(null,null);
                    }
                }
            }
           
        }
        /// <summary>
        /// True unless the PDF player reports an error. On an error it shows the SA content
        /// message, or a format message when the SA code maps to none, and resets the player's code
        /// so the error is shown once.
        /// </summary>
        private bool CheckIsPDFerror()
        {
            bool result = true;
            IPDFDisplayControl pdfcontrol = (IPDFDisplayControl)pdfControl;
            if (pdfcontrol != null)
            {
                if (pdfcontrol.PDFError != PDFDisplayControlLauncher.eBookErrorCode.errNone)
                {
                    string error = CheckIsContenterror(pdfcontrol.GetSAErrorCode());
                    if (!string.IsNullOrEmpty(error))
                    {
                        CheckError.ShowError(error, this);
                    }
                    else
                    {
                        CheckError.ShowError(getString("POPUP_FILE_FORMAT_ERROR"), this);
                    }
                    result = false;
                    pdfcontrol.ResetSAErrorcode();
                }
            }
            return result;
        }

        /// <summary>
        /// Like CheckIsPDFerror, but a non-zero SA code alone also counts as an error.
        /// </summary>
        private bool CheckIsEPUBerror()
        {
            bool result = true;
            IEPUBDisplayControl epubcontrol = (IEPUBDisplayControl)epubControl;
            if (epubcontrol != null)
            {
                if (epubcontrol.EPUBError != EPUBDisplayControlLauncher.eBookErrorCode.errNone || epubcontrol.GetSAErrorCode()!=0)
                {
                    string error = CheckIsContenterror(epubcontrol.GetSAErrorCode());
                    if (!string.IsNullOrEmpty(error))
                    {
                        CheckError.ShowError(error, this);
                    }
                    else
                    {
                        CheckError.ShowError(getString("POPUP_FILE_FORMAT_ERROR"), this);
                    }
                    result = false;
                    epubcontrol.RestSAErrorCode();
                }
            }
            return result;
        }

        /// <summary>
        /// Checks the global SA error first; only without one does the movie player's own error
        /// show, as a format error.
        /// </summary>
        private bool CheckIsMovieerror()
        {
            bool result = true;
            com.briveria.MovieDisplayPanel.IDisplayControl moviecontrol = (com.briveria.MovieDisplayPanel.IDisplayControl)movieControl;
            string error = CheckIsContenterror();
            if (!string.IsNullOrEmpty(error))
            {
                CheckError.ShowError(error, this);
                result = false;
            }
            else
            {
                if (moviecontrol != null)
                {
                    if (moviecontrol.MovieError != MovieDisplayPanelLauncher.MovieErrorCode.errNone)
                    {
                        CheckError.ShowError(getString("POPUP_FILE_FORMAT_ERROR"), this);
                        result = false;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Maps an SA error code to a message for network, date-time and limit failures; any other
        /// code gives "", which callers treat as no content error.
        /// </summary>
        private string CheckIsContenterror(int error)
        {
            string result = "";
            SA.ERRORS e = (SA.ERRORS)error;
            switch (e)
            {
                case (SA.ERRORS.illegal_network):
                    result = getString("POPUP_ILL_NETWORK");
                    break;
                case SA.ERRORS.verify_date_time_failed:
                    result = getString("POPUP_DATE_TIME_FAIL");
                    break;
                case SA.ERRORS.overLimitation:
                    result = getString("POPUP_OVER_LIMITATION");
                    break;
                default:
                    break;
            }
            return result;
        }
        /// <summary>
        /// Same mapping, applied to the code from SA.GetSAError.
        /// </summary>
        private string CheckIsContenterror()
        {
            string result = "";
            SA.ERRORS e = (SA.ERRORS)(SA.GetSAError());
            switch (e)
            {
                case (SA.ERRORS.illegal_network):
                    result = getString("POPUP_ILL_NETWORK");
                    break;
                case SA.ERRORS.verify_date_time_failed:
                    result = getString("POPUP_DATE_TIME_FAIL");
                    break;
                case SA.ERRORS.overLimitation:
                    result = getString("POPUP_OVER_LIMITATION");
                    break;
                default:
                    break;
            }
            return result;
        }
        /// <summary>
        /// Fails with a format message in two cases: when the cover for the path (compared without
        /// case) has the default cover and is a movie or a book, or when the music player reports
        /// an error, whatever the type. With several covers for one path the last one decides; with
        /// none, only the music check applies.
        /// </summary>
        private bool CheckIsGSICover(string filepath)
        {
            string covertype = null;
            bool result = true;
            string filetype = null;
            foreach (var control in fileFlowlayout.Controls)
            {
                var tag =((control as Control).Tag as Data.Mylistfile);
                if (string.Compare(tag.filepath, filepath, true) == 0)
                {
                    covertype = tag.coverType;
                    filetype = tag.type;
                }
            }

            if ((covertype != null && string.Compare(covertype, "defaultcover", true) == 0 && (filetype.Equals(MovieType) || filetype.Equals(GebType))) || CheckIsMusicerror())
            {
                result = false;
                CheckError.ShowError(getString("POPUP_FILE_FORMAT_ERROR"), this);
            }
            return result;
        }

        private bool CheckIsMusicerror()
        {
            bool result = false;
            IMusicControl musiccontrol = (IMusicControl)musicControl;
            if (musiccontrol != null)
            {
                if (musiccontrol.musicError != MusicDisplayPanelLauncher.MusicErrorCode.errNone)
                {
                    result = true;
                }
            }
            return result;
        }
        /// <summary>
        /// Players report the path they switch to, so the later checks in BackToMain look at the
        /// right file.
        /// </summary>
        private void UpdatePlayingFilePath(object _path)
        {
            currentPlayingFilePath = (string)_path;
        }


        /// <summary>
        /// Drags over the grid show the move effect.
        /// </summary>
        private void albumpic_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// A left-button drag records the source item's index, then DoDragDrop blocks until the
        /// drop.
        /// </summary>
        private void txbox_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                TextBox textbox = (TextBox)sender;
                sourceidx = currentfileList.IndexOf((sender as TextBox).Tag as Data.Mylistfile); ;
                DoDragDrop(textbox.Tag, DragDropEffects.Move);
            }
        }
        private void albumpic_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Control control = (Control)sender;
                sourceidx = currentfileList.IndexOf((sender as Control).Tag as Data.Mylistfile); ;
                DoDragDrop(control.Tag, DragDropEffects.Move);
            }
        }

        private void listpanel_DragDrop(object sender, DragEventArgs e)
        {
            albumpic_DragDrop(sender, null);
        }

        private void txbox_DragDrop(object sender, DragEventArgs e)
        {
            albumpic_DragDrop(sender, null);
        }
        /// <summary>
        /// Moves the dragged item to the target's place through the presenter and redraws; a drop
        /// onto the item itself does nothing. The DragEventArgs are never read, so the forwarders
        /// pass null.
        /// </summary>
        private void albumpic_DragDrop(object sender, DragEventArgs e)
        {
            int targetidx = -1;
            targetidx = currentfileList.IndexOf((sender as Control).Tag as Data.Mylistfile);
            if (targetidx != sourceidx)
            {
                Setcontent(presenter.SortcurrentfileList(targetidx, sourceidx), true);
                sourceidx = -1;
            }
        }
        /// <summary>
        /// Adds one filter item per enabled module, in the order video, PDF, EPUB, music, Flash,
        /// then checks items from the saved selection. With nothing saved, every item but the first
        /// is checked.
        /// </summary>
        private void Setcombobox()
        {
            if (Program.MOVIE)
            {
                comboBox1.Items.Add(MOVIE);
            }
            if (Program.PDF)
            {
                comboBox1.Items.Add(PDF);
            }
            if (Program.EPUB)
            {
                comboBox1.Items.Add(EPUB);
            }
            if (Program.MUSIC)
            {
                comboBox1.Items.Add(MUSIC);
            }
            if (Program.FLASH)
            {
                comboBox1.Items.Add(FLASH);
            }

            // Example: a saved {".pdf", ".geb"} checks only PDF, since checkFilterName looks for
            // ".geb".
            if (selectarray.Count > 0)
            {
                foreach (CheckBoxComboBoxItem item in comboBox1.CheckBoxItems)
                {
                    string name = item.Text;

                    if (!string.IsNullOrEmpty(name))
                    {
                        item.Checked = checkFilterName(name);
                    }
                }
            }
            else
            {
                for (int i = 1; i < comboBox1.CheckBoxItems.Count; ++i)
                    comboBox1.CheckBoxItems[i].Checked = true;
            }
        }

        /// <summary>
        /// True when the saved selection holds the media name's extensions. checkcombobox saves
        /// both of a name's extensions; the protected one is looked for, because the saved ".epub"
        /// is not read back.
        /// </summary>
        private bool checkFilterName(string nameOnUI)
        {
            bool result = false;
            if (nameOnUI.CompareTo(MOVIE) == 0)
            {
                result = selectarray.Contains(gvi);
            }
            else if (nameOnUI.CompareTo(PDF) == 0)
            {
                result = selectarray.Contains(geb);
            }
            else if (nameOnUI.CompareTo(MUSIC) == 0)
            {
                result = selectarray.Contains(gau);
            }
            else if (nameOnUI.CompareTo(EPUB) == 0)
            {
                result = selectarray.Contains(gep);
            }
            else if (nameOnUI.CompareTo(FLASH) == 0)
            {
                result = selectarray.Contains(gfl);
            }

            return result;
        }

        /// <summary>
        /// Rebuilds selectarray with both extensions of each checked kind and sets the label text.
        /// VIDEO replaces the text and the others append to it, which works because VIDEO is always
        /// the first item. Example: VIDEO and PDF give "VIDEO PDF"; PDF alone gives "  PDF".
        /// </summary>
        private ArrayList checkcombobox()
        {
            // selectarray is cleared and returned, so callers get back the same list object.
            selectarray.Clear();
            string showfilter = " ";
            foreach (CheckBoxComboBoxItem item in comboBox1.CheckBoxItems)
            {
                if (item == null) continue;
                if (item.Checked == true)
                {
                    if (item.Text.Equals(MOVIE))
                    {
                        showfilter = MOVIE;
                        selectarray.Add(gvi);
                        selectarray.Add(avi);
                    }
                    else if (item.Text.Equals(PDF))
                    {
                        showfilter += " " + PDF;
                        selectarray.Add(pdf);
                        selectarray.Add(geb);
                    }
                    else if (item.Text.Equals(EPUB))
                    {
                        showfilter += " " + EPUB;
                        selectarray.Add(epub);
                        selectarray.Add(gep);
                    }
                    else if (item.Text.Equals(FLASH))
                    {
                        showfilter += " " + FLASH;
                        selectarray.Add(swf);
                        selectarray.Add(gfl);
                    }
                    else if (item.Text.Equals(MUSIC))
                    {
                        showfilter += " " + MUSIC;
                        selectarray.Add(gau);
                        selectarray.Add(mp3);
                    }
                }
            }
            SelectdLb.Text = showfilter;
            return selectarray;
        }

        /// <summary>
        /// Draws the covers for a list. When the list has exactly one more item than the grid has
        /// covers, only its front item is added and then every cover is reordered; any other
        /// difference rebuilds the grid. Delete buttons follow IsDelete, except on ALL Media.
        /// </summary>
        private void Setcontent(List<Data.Mylistfile> contentList,bool SetCursor)
        {
            if (contentList.Count == 0)
            {               
                fileFlowlayout.Controls.Clear();
                fileFlowlayout.Update();
            }
            else
            {
                // ALL Media moves to the front before the counts are compared.
                contentList = CheckAllMedia(contentList);
                // Example: five covers and a six-item list give 1, so contentList[0] is added and
                // reOrderItems puts it first.
                int count = contentList.Count-fileFlowlayout.Controls.Count;
                if (count == 1)
                {
                    Data.Mylistfile item = contentList[0];
                    AlbumCover albumpic = new AlbumCover(item,false);
                    albumpic.Click += new EventHandler(albumpic_Click);
                    albumpic.DeleteBtn.MouseDown += new MouseEventHandler(DeleteBtn_MouseDown);
                    albumpic.DeleteBtn.MouseUp += new MouseEventHandler(DeleteBtn_MouseUp);
                    albumpic.Tag = item;
                    if (IsDelete)
                    {
                        if (item.albumname != null && item.albumname.Equals(ALLMedia))
                        {
                            albumpic.DeleteBtn.Visible = false;
                        }
                        else
                        {
                            albumpic.DeleteBtn.Visible = true;
                        }
                    }
                    fileFlowlayout.Controls.Add(albumpic);
                    reOrderItems(contentList);
                }
                else
                {
                    this.fileFlowlayout.Controls.Clear();
                    foreach (Mylistfile item in contentList)
                    {
                        AlbumCover albumpic = new AlbumCover(item, SetCursor);
                        albumpic.Click += new EventHandler(albumpic_Click);
                        albumpic.DeleteBtn.MouseDown += new MouseEventHandler(DeleteBtn_MouseDown);
                        albumpic.DeleteBtn.MouseUp += new MouseEventHandler(DeleteBtn_MouseUp);
                        albumpic.Tag = item;
                        if (IsDelete)
                        {
                            if (item.albumname != null && item.albumname.Equals(ALLMedia))
                            {
                                albumpic.DeleteBtn.Visible = false;
                            }
                            else
                            {
                                albumpic.DeleteBtn.Visible = true;
                            }
                        }
                        fileFlowlayout.Controls.Add(albumpic);
                    }
                }
                
            }
            
            // The progress bar is hidden and the list adopted in every case, the empty one
            // included.
            progressBar1.Visible = false;
            currentfileList = contentList;
        }

        /// <summary>
        /// Gives each cover the position of its item in files. It runs only when the counts match,
        /// and each item must be the Tag of exactly one cover, or the dictionary throws on a
        /// duplicate or a missing key. Layout is suspended so the moves redraw once.
        /// </summary>
        private void reOrderItems(List<Data.Mylistfile> files)
        {
            if (fileFlowlayout == null || fileFlowlayout.Controls.Count == 0
                || files == null || files.Count == 0)
            {
                return;
            }
            if (files.Count != fileFlowlayout.Controls.Count)
            {
                return;
            }

            this.SuspendLayout();

            Dictionary<Data.Mylistfile, AlbumCover> savedMappings = new Dictionary<Data.Mylistfile, AlbumCover>();
            foreach (AlbumCover cover in fileFlowlayout.Controls)
            {
                savedMappings.Add(cover.Tag as Data.Mylistfile, cover);
            }

            for (int i = 0; i < files.Count; i++)
            {             
                    savedMappings[files[i]].Cursor = Cursors.Hand;
                    fileFlowlayout.Controls.SetChildIndex(savedMappings[files[i]], i);
                 
            }

            this.ResumeLayout();
        }

        /// <summary>
        /// Returns the list with every ALL Media item in front and the rest in their order.
        /// Example: [A, ALL, B] gives [ALL, A, B]. Several ALL Media items end up in reverse order.
        /// </summary>
        private List<Data.Mylistfile> CheckAllMedia(List<Mylistfile> contentList)
        {
            templist.Clear();
            for (int i = 0; i < contentList.Count; i++)
            {
                if (contentList[i].albumname != null && contentList[i].albumname.Equals(ALLMedia))
                {
                    templist.Insert(0, contentList[i]);
                }
                else
                {
                    templist.Add(contentList[i]);
                }
            }

            return templist;
        }

        /// <summary>
        /// Paths of all video items of both movie types, in list order; empty for any Type other
        /// than MOVIE.
        /// </summary>
        private List<string> GettypeList(string Type)
        {
            List<string> list = new List<string>();
            if (Type.Equals(MOVIE))
            {
                foreach (Mylistfile file in currentfileList)
                {
                    if (file.type.Equals(MovieType) || file.type.Equals(AviType))
                    {
                        list.Add(file.filepath);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Index of the path in currentfileList, counting every item, with the last match kept; -1
        /// when there is none or Type is not MOVIE.
        /// </summary>
        private int Getplayindex(string Type, string filepath)
        {
            int index = -1;
            if (Type.Equals(MOVIE))
            {
                for (int i = 0; i < currentfileList.Count; i++)
                {
                    if (currentfileList[i].filepath.Equals(filepath))
                    {
                        index = i;
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// Focus on the grid lets mouse-wheel input scroll it.
        /// </summary>
        private void fileFlowlayout_MouseEnter(object sender, EventArgs e)
        {
            fileFlowlayout.Focus();
        }

        private void fileFlowlayout_MouseClick(object sender, MouseEventArgs e)
        {
            fileFlowlayout.Focus();
        }
        /// <summary>
        /// Restores saved settings, builds the filter and asks the presenter for the stored rows.
        /// It offers a rescan when comparefiles reports a difference and rows exist. With no rows,
        /// the EPUB defaults and a centered 727 × 570 window are used.
        /// </summary>
        private void Mainform_Load(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            selectarray.Clear();
            selectarray = presenter.Getselesctarray();
            formbeforeLarge = presenter.GetformbeforeLarge();
            isRandom = presenter.GetMusicRandom();
            Loopmade = presenter.GetMusicLoopmode();
            Volume = presenter.GetMusicVolume();
            FontsSize = presenter.GetFontsSize();
            FontsStyle = presenter.GetFontsStyle();
            FontColor = presenter.GetFontColor();
            FontbackColor = presenter.GetFontbackcolor();
            MovieVolume = presenter.GetMovieVolume();
            this.SoundbookBgplaying = presenter.GetPdfBgplaying();
            epubmusicplaying = presenter.GetEpubBgplaying();
            int w = SystemInformation.VerticalScrollBarWidth;
            // Right padding of one scroll-bar width keeps covers clear of the vertical scroll bar.
            fileFlowlayout.Padding = new System.Windows.Forms.Padding(0, 0, w, 0);

            if (Loopmade < 0)
            {
                Loopmade = 1;
            }
            if (progressBar1.Maximum == 0)
            {
                progressBar1.Visible = false;
            }

            Setcombobox();
            selectarray = checkcombobox();
            
            int row = presenter.Updatedata(selectarray);
            if (!presenter.comparefiles() && row > 0)
            {
                if (UpdateForm == null)
                {
                     UpdateForm = new updateform(this, getString("CONTENT_CHANGE"), getString("HINT_1"), getString("UPDATE"));
                     UpdateForm.Owner = this;
                }                    
                UpdateForm.Isupdate = false;
                UpdateForm.ShowDialog();
                if (UpdateForm.Isupdate)
                    updatefile();
                UpdateForm = null;
            }
            SetMainform();
            this.Cursor = Cursors.Default;
            if (row < 1)
            {
                FontsSize = DefultfontSize;
                FontsStyle = DefultFontStyle;
                FontColor = DefultfontColor;
                FontbackColor = DefultbackColor;
                Size = new Size(727, 570);
                Screen display = Screen.FromControl(this);
                // Example: on a 1920 × 1080 display at X 0, X = (1920 - 727) / 2 = 596 and Y =
                // (1080 - 570) / 2 = 255; Y ignores the display's top edge.
                Location = new Point(display.Bounds.X + (display.Bounds.Width - Width) / 2, (display.Bounds.Height - Height) / 2);
            }
        }
        /// <summary>
        /// Places the window on the first screen whose working area holds the saved position plus
        /// 800 × 600. A saved size larger than that area maximizes, a position with both
        /// coordinates negative centers, and otherwise size and position are restored. With no
        /// fitting screen nothing changes.
        /// </summary>
        private void SetMainform()
        {
            Point point = presenter.GetFormPoistion();
            int screenCount = SystemInformation.MonitorCount;
            Rectangle bounds;
            for (int i = 0; i < screenCount; ++i)
            {
                bounds = Screen.AllScreens[i].WorkingArea;
                if (point.X + 800 < bounds.X + bounds.Width && point.Y + 600 < bounds.Y + bounds.Height)
                {
                    // The saved place is kept: Mono applies CenterScreen after Load, not before.
                    this.StartPosition = FormStartPosition.Manual;
                    Size size = presenter.GetFormsize();
                    if (size.Width > bounds.Width || size.Height > bounds.Height)
                    {
                        // Example: a saved point of (100, 50) gives a location of (900, 650)
                        // before maximizing.
                        this.Location = new Point(point.X + 800, point.Y + 600);
                        this.WindowState = FormWindowState.Maximized;
                    }
                    else
                    {
                        this.Size = presenter.GetFormsize();
                        if (point.X<0&&point.Y<0)
                        {
                            // Centers within the area's size, not its offset: a 1920 × 1040 area
                            // and a 1024 × 725 window give (448, 157).
                            this.Location=new Point((bounds.Width-this.Width)/2,(bounds.Height-this.Height)/2);
                        }
                        else
                        {
                           this.Location = point;
                        }
                     
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Saves settings, marks the form as closing, stops players and deletes the temporary sound
        /// files. When the EPUB player is open and the fonts hold the sentinel values, its current
        /// fonts are read back first and it saves its own state.
        /// </summary>
        private void Mainform_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (epubControl != null && Program.EPUB && MediaDisplayPanel.Controls.Count > 0 && MediaDisplayPanel.Controls.Contains(((IEPUBDisplayControl)epubControl).EPUBDisplayPanel))
            {
                if (FontsSize < 0 || FontsStyle.Equals(" "))
                {
                    IEPUBDisplayControl epubcontrol = (IEPUBDisplayControl)epubControl;
                    FontsSize = epubcontrol.EpubFontSize;
                    FontsStyle = epubcontrol.EpubFontStyle;
                    FontColor = epubcontrol.EpubFontColor;
                    FontbackColor = epubcontrol.EpubFontbackColor;
                    epubcontrol.SaveFromMain();
                }
            }
            presenter.SaveData(selectarray, this.Location, isRandom, Loopmade, Volume, formbeforeLarge, FontsSize, FontsStyle, FontColor, FontbackColor, MovieVolume, SoundbookBgplaying, epubmusicplaying);
            if (mainLoding == true)
            {
                if (presenter.LoadingPic != null && presenter.LoadingPic.IsBusy == true)
                {
                    presenter.LoadingPic.CancelAsync();
                }

                // ISClosing is set in both branches; the loader is cancelled only while it is
                // busy.
                ISClosing = true;
            }
            else
            {
                ISClosing = true;
            }
            CloseAllPlayer();
            deleteSoundFile();
            // The players' bars, and the pop-ups they own, go with the window: Mono finalizes the
            // forms left at exit and lays out their owner, whose images are freed by then.
            foreach (Form form in OwnedForms)
            {
                form.Dispose();
            }
        }

        /// <summary>
        /// Each file is deleted in its own try block, so a failure on the first does not skip the
        /// second.
        /// </summary>
        private void deleteSoundFile()
        {
            try
            {
                if (System.IO.File.Exists(flipSoundFilePath))
                {
                    System.IO.File.Delete(flipSoundFilePath);
                }
            }
            catch (System.Exception ex)
            {
                LogPrint.PrintLog("mainform", "delete flipSoundFilePath fail" + ex.Message);;
            }
            try
            {
                if (System.IO.File.Exists(bgSoundFilePath))
                {
                    System.IO.File.Delete(bgSoundFilePath);
                }
            }
            catch (System.Exception ex)
            {
                LogPrint.PrintLog("mainform", "delete bgSoundFilePath fail" + ex.Message); ;
            }
        }
        /// <summary>
        /// Stops only the movie and PDF players.
        /// </summary>
        private void CloseAllPlayer()
        {
            if (movieControl != null)
            {
                ((com.briveria.MovieDisplayPanel.IDisplayControl)movieControl).Stop();
            }
            if (pdfControl != null)
            {
                ((IPDFDisplayControl)pdfControl).Stop();
            }
        }

        /// <summary>
        /// Root list delivered through IData. A null list marks that a rescan is needed. A list
        /// ends root loading and is drawn only in root view. The getter returns null.
        /// </summary>
        public List<Data.Mylistfile> Datalist
        {
            get
            {
                return null;
            }
            set
            {
                if (value != null)
                {
                    mainLoding = false;
                    if (Back.Visible == false)
                    {
                        Setcontent(value, true);
                        this.Cursor = Cursors.Default;
                        if (value.Count == 0)
                        {
                            progressBar1.Visible = false;
                        }
                    }
                 }
                else
                {
                    Isneedupdate = true;
                } 
            }
        }

        /// <summary>
        /// Accepted and ignored; the getter returns null.
        /// </summary>
        public List<Data.Mylistfile> CurrentList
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
        /// One root cover from the background loader, ignored while a folder is open.
        /// </summary>
        public Data.Mylistfile Loadfiles
        {
            get
            {
                return null;
            }
            set
            {
                if (this.Back.Visible == true)
                {
                    return;
                }
                SetFile(value,false);
            }
        }
        /// <summary>
        /// One folder cover, ignored in root view.
        /// </summary>
        public Data.Mylistfile LoadSubfiles
        {
            get
            {
                return null;
            }
            set
            {
                if (this.Back.Visible == false)
                {
                    return;
                }
                SetFile(value, true);
            }
        }
        /// <summary>
        /// Sets subLoading from outside; any set also resets the cursor.
        /// </summary>
        public bool SubLoading
        {
            set
            {
                subLoading = value;
                this.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Builds a cover for one item, with the click and delete handlers and delete visibility.
        /// showfile adds it only while a load is running, so a cover arriving after loading ends is
        /// dropped.
        /// </summary>
        private void SetFile(Data.Mylistfile filelist ,bool SetCursor)
        {
            AlbumCover albumpic = new AlbumCover(filelist, SetCursor);
            albumpic.Click += new EventHandler(albumpic_Click);
            albumpic.DeleteBtn.MouseDown += new MouseEventHandler(DeleteBtn_MouseDown);
            albumpic.DeleteBtn.MouseUp += new MouseEventHandler(DeleteBtn_MouseUp);
            albumpic.Tag = filelist;
            if (IsDelete)
            {
                if (filelist.albumname != null && filelist.albumname.Equals(ALLMedia))
                {
                    albumpic.DeleteBtn.Visible = false;
                }
                else
                {
                    albumpic.DeleteBtn.Visible = true;
                }
            }
            this.newcover = albumpic;
            showfile();
        }
        private void showfile()
        {
            if (mainLoding == true || subLoading==true)
            {
                fileFlowlayout.Controls.Add(newcover);
            }
        }
        public int progressbarvalue
        {
            get
            {
                return this.progressBar1.Value;
            }
            set
            {
                this.progressBar1.Value = value; ;
            }
        }

        /// <summary>
        /// presenter is assigned after InitializeComponent, and the check lets this handler run
        /// while it is still null.
        /// </summary>
        private void Mainform_SizeChanged(object sender, EventArgs e)
        {
            if(presenter!=null)
            presenter.SetViewinfo(this.Size);
            calculateLabel();
            
        }

        /// <summary>
        /// Tells whichever player's panel is on the media panel that the window has moved.
        /// </summary>
        private void Mainform_LocationChanged(object sender, EventArgs e)
        {
            if (movieControl != null && MediaDisplayPanel.Controls.Count > 0 && MediaDisplayPanel.Controls.Contains(((com.briveria.MovieDisplayPanel.IDisplayControl)movieControl).MovieDisplayPanel))
            {
                ((com.briveria.MovieDisplayPanel.IDisplayControl)movieControl).Movie_LocationChange();
            }
            if (pdfControl != null && MediaDisplayPanel.Controls.Count > 0 && MediaDisplayPanel.Controls.Contains(((IPDFDisplayControl)pdfControl).PDFDisplayPanel))
            {
                ((IPDFDisplayControl)pdfControl).PDF_LocationChange();
            }
            if (epubControl != null && MediaDisplayPanel.Controls.Count > 0 && MediaDisplayPanel.Controls.Contains(((IEPUBDisplayControl)epubControl).EPUBDisplayPanel))
            {
                ((IEPUBDisplayControl)epubControl).EPUB_LocationChange();
            }
            if (musicControl != null && MediaDisplayPanel.Controls.Count > 0 && MediaDisplayPanel.Controls.Contains(((IMusicControl)musicControl).MusicDisplayPanel))
            {
                ((IMusicControl)musicControl).Music_LocationChange();
            }
            if (flashControl != null && MediaDisplayPanel.Controls.Count > 0 && MediaDisplayPanel.Controls.Contains(((com.briveria.FlashDisplayPanel.IDisplayControl)flashControl).FlashDisplayPanel))
            {
                ((com.briveria.FlashDisplayPanel.IDisplayControl)flashControl).Flash_LocationChange();
            }
        }

        /// <summary>
        /// A rescan requested during Load waits on a 10 ms timer, so it runs after the window
        /// appears. The background picture is created here, so bg is null until now.
        /// </summary>
        private void Mainform_Shown(object sender, EventArgs e)
        {
            if (Isneedupdate)
            {
                if (this.delaytimer == null)
                {
                    this.delaytimer = new System.Windows.Forms.Timer();
                    this.delaytimer.Interval = 10;
                    this.delaytimer.Tick += new System.EventHandler(this.delaytimer_Tick);
                }
                this.delaytimer.Enabled = true;
            }
            SetBgPic();
            fileFlowlayout.Focus();
            if (this.WindowState == FormWindowState.Maximized)
            {
                startstateMax = true;
            }
        }

        /// <summary>
        /// Adds the background picture to ControlPanel below the list and creates the one-shot
        /// BGtimer that later shows it.
        /// </summary>
        private void SetBgPic()
        {
            bg = new PictureBox();
            bg.Image = Properties.Resources.Mainbg;
            this.ControlPanel.Controls.Add(bg);
            // bg is brought forward and then ListPanel above it, so the list stays on top.
            bg.BringToFront();
            ListPanel.BringToFront();
            bg.Location = new System.Drawing.Point(0, 0);
            bg.Margin = new System.Windows.Forms.Padding(0);
            bg.Name = "bg";
            bg.Size = new System.Drawing.Size(430, 241);
            bg.SizeMode = PictureBoxSizeMode.AutoSize;
            bg.TabStop = false;
            BGtimer = new System.Windows.Forms.Timer();
            BGtimer.Interval = 50;
            BGtimer.Tick += new System.EventHandler(this.BGtimer_Tick);
        }

        /// <summary>
        /// One-shot: shows the background 50 ms after it is enabled.
        /// </summary>
        private void BGtimer_Tick(object sender, EventArgs e)
        {
            BGtimer.Enabled = false;
            bg.Visible = true;
        }

        /// <summary>
        /// One-shot: disables itself, then runs the rescan.
        /// </summary>
        void delaytimer_Tick(object sender, EventArgs e)
        {
            delaytimer.Enabled = false;
            updatefile();
        }
        /// <summary>
        /// After a resize drag, hands the new size to the PDF player when its panel is visible.
        /// </summary>
        private void Mainform_ResizeEnd(object sender, EventArgs e)
        {
            if (Program.PDF)
            {
                IPDFDisplayControl pdfcontrol = (IPDFDisplayControl)pdfControl;
                if (pdfcontrol != null && pdfcontrol.PDFDisplayPanel.Visible)
                {
                    pdfcontrol.ResizeEnd(this.Size);
                }
            }
        }

        /// <summary>
        /// The real combo box stays hidden; clicks on this panel, its icon or its label open its
        /// list.
        /// </summary>
        private void combopanel_MouseClick(object sender, MouseEventArgs e)
        {
            comboBox1.ShowDropDown();
        }
        /// <summary>
        /// Picks the string table by culture name. "zh-CN" exactly gives simplified Chinese, any
        /// other "zh-" name such as "zh-HK" gives traditional Chinese, "ja-" gives Japanese and
        /// anything else gives English.
        /// </summary>
        private void setUpStringManager()
        {
            string str = CultureInfo.CurrentCulture.ToString();
            if (String.Compare("zh-CN", str) == 0)
            {
                StringManager = String_zh_cn.ResourceManager;
            }
            else if (str.StartsWith("zh-"))
            {
                StringManager = String_zh_tw.ResourceManager;
            }
            else if (str.StartsWith("ja-"))
            {
                StringManager = String_ja_jp.ResourceManager;
            }
            else
            {
                StringManager = String_en_us.ResourceManager;
            }
        }

        /// <summary>
        /// ResourceManager.GetString returns null for an unknown ID.
        /// </summary>
        public string getString(string ID)
        {
            return StringManager.GetString(ID);
        }


        /// <summary>
        /// Handles paths sent by a second copy, title-bar double clicks and the restore, maximize
        /// and minimize commands. A restore from maximized recenters the window while it is still
        /// flagged for a reset.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (m.Msg == WindowHandler.WM_MYDATA)
            {
                // A second copy has written "path##BriveRia&&" over the start of the shared
                // mapping. The handle is written back for the next copy, and the item of the
                // current list with that path is opened as a click on its cover does.
                string data = Marshal.PtrToStringUni(ShareMemory.mapAddress, 1024);
                // The marker must be present; without it IndexOf returns -1 and Substring throws.
                // Example: "D:\x.geb" followed by the marker gives "D:\x.geb".
                string path = data.Substring(0, data.IndexOf("##BriveRia&&"));
                WriteHandleToShareMemory();
                // Only a cover in the current view can be opened; an unknown path does nothing.
                foreach (Control cover in fileFlowlayout.Controls)
                {
                    if (string.Compare((cover.Tag as Data.Mylistfile).filepath, path, true) == 0)
                    {
                        albumpic_Click(cover, null);
                        break;
                    }
                }
                // The message is consumed without reaching the base class.
                return;
            }
            if (m.Msg == WM_NCLBUTTONDBLCLK)
            {
                if (this.WindowState == FormWindowState.Maximized)
                {
                    if (needResetWindowPosition || startstateMax)
                    {
                        // Opacity 0 hides the window while it changes state and moves, so the jump
                        // is not seen.
                        this.Opacity = 0;
                        this.WindowState = FormWindowState.Normal;
                        needResetWindowPosition = false;
                        startstateMax = false;
                        Rectangle wk = Screen.GetWorkingArea(this);
                        // Example: a 1920 × 1040 working area at X 0 and a preferred size of 1024
                        // × 725 give (448, 157); Y does not add the area's top.
                        Location = new Point((wk.Width - this.PreferredSize.Width) / 2 + wk.X, (wk.Height - this.PreferredSize.Height) / 2);
                        this.Opacity = 1;
                        // Returning skips the default handling, which would toggle the window
                        // state again.
                        return;
                    }
                }
                else if (this.WindowState == FormWindowState.Normal)
                {
                    // A double click on a normal window maximizes it as usual; after that,
                    // restores keep their place.
                    needResetWindowPosition = false;
                }
            }
            else if (m.Msg == SYSCOMMAND)
            {
                if (m.WParam == new System.IntPtr(SC_RESTORE))
                {
                    if (needResetWindowPosition || ((this.WindowState == FormWindowState.Maximized) && (startstateMax == true)))
                    {
                        this.Opacity = 0;
                        this.WindowState = FormWindowState.Normal;
                        needResetWindowPosition = false;
                        startstateMax = false;
                        Rectangle wk = Screen.GetWorkingArea(this);
                        Location = new Point((wk.Width - this.PreferredSize.Width) / 2 + wk.X, (wk.Height - this.PreferredSize.Height) / 2);
                        this.Opacity = 1;
                    }
                    if (Program.EPUB && MediaDisplayPanel.Controls.Count > 0 && epubControl != null && MediaDisplayPanel.Controls.Contains(((IEPUBDisplayControl)epubControl).EPUBDisplayPanel))
                    {
                        ((IEPUBDisplayControl)epubControl).Refresh();
                    }
                    // The restore runs first, so the grid can then be fitted to its parent's new
                    // size.
                    base.WndProc(ref m);
                    if (fileFlowlayout != null && fileFlowlayout.Parent != null)
                    {
                        var size = fileFlowlayout.GetPreferredSize(fileFlowlayout.Parent.Size);
                        fileFlowlayout.Size = size;
                    }
                    return;
                }
                else if (m.WParam == new System.IntPtr(SC_MAXIMIZE))
                {
                    needResetWindowPosition = false;
                }
                else if (m.WParam == new System.IntPtr(SC_MINIMIZE))
                {
                    needResetWindowPosition = false;

                    if (Program.EPUB && epubControl != null)
                    {
                        ((IEPUBDisplayControl)epubControl).SetMinimizerefresh();
                        // While the EPUB player is in state 1 the minimize command is swallowed.
                        if (((IEPUBDisplayControl)epubControl).EpubState == 1)
                        {
                            return;
                        }
                    }
                }
            }
            // All other messages, and those not returned above, get the default handling.
            base.WndProc(ref m);
        }
        /// <summary>
        /// Writes this window's handle and the "##BriveRiaHandle&&" marker at the start of the
        /// shared mapping, where a second copy reads it before posting WM_MYDATA.
        /// </summary>
        public void WriteHandleToShareMemory()
        {
            // The handle's decimal text plus the marker, copied as UTF-16 characters of two bytes
            // each, with no terminator.
            string handle = this.Handle.ToString() + "##BriveRiaHandle&&";
            Marshal.Copy(handle.ToCharArray(), 0, ShareMemory.mapAddress, handle.Length);
        }
        /// <summary>
        /// Forms have no window-state event, so a change of WindowState is detected on the size
        /// change that comes with it; the location is recorded first.
        /// </summary>
        protected override void OnClientSizeChanged(EventArgs e)
        {
            if (WindowState != mLastState)
            {
                Formpoint = Location;
                mLastState = WindowState;
                OnWindowStateChanged(e);
            }
            base.OnClientSizeChanged(e);
        }
        /// <summary>
        /// Gives the PDF player the form size when maximized or normal, and a zero size when
        /// minimized.
        /// </summary>
        protected void OnWindowStateChanged(EventArgs e)
        {
            if (MediaDisplayPanel.Controls.Count > 0)
            {
                if (pdfControl != null && MediaDisplayPanel.Controls.Contains(((IPDFDisplayControl)pdfControl).PDFDisplayPanel))
                {
                    if (this.WindowState == FormWindowState.Maximized || this.WindowState == FormWindowState.Normal)
                    {
                        ((IPDFDisplayControl)pdfControl).ResizeEnd(this.Size);
                    }
                    else
                    {
                        ((IPDFDisplayControl)pdfControl).ResizeEnd(new Size(0, 0));
                    }
                }
            }
        }
        private void SetUIlanguage()
        {
            Updatelb.Text = getString("UPDATE");
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            
        }
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }
        /// <summary>
        /// Converts a screen point to this form's client coordinates for the PDF toolbar;
        /// pdfControl must already exist.
        /// </summary>
        public void SetPdfToolbar(Point pt, bool Isoutform)
        {
            Point pT=this.PointToClient(pt);
            ((IPDFDisplayControl)pdfControl).SetToolbar(pT, Isoutform);
        }

        /// <summary>
        /// Press image while the button is held down.
        /// </summary>
        private void ReNew_MouseDown(object sender, MouseEventArgs e)
        {
            ReNew.Image = Properties.Resources.renewPress;
        }

        /// <summary>
        /// Ignored while the root grid loads; otherwise the rescan runs on the 10 ms timer, after
        /// this mouse-up handler returns.
        /// </summary>
        private void ReNew_MouseUp(object sender, MouseEventArgs e)
        {
            ReNew.Image = Properties.Resources.renew;
            if (mainLoding)
            {
                return;
            }
            if (this.delaytimer == null)
            {
                this.delaytimer = new System.Windows.Forms.Timer();
                this.delaytimer.Interval = 10;
                this.delaytimer.Tick += new System.EventHandler(this.delaytimer_Tick);
            }
            this.delaytimer.Enabled = true;

        }
        /// <summary>
        /// Starts the card scan through the presenter and, unless closing began in the meantime,
        /// hands it the filter.
        /// </summary>
        private void Loadcontent()
        {
                presenter.GetSDfile();
                
                if (ISClosing==true) 
                    return;
          
            presenter.Seletedtype = selectarray;
            
        }
        /// <summary>
        /// The card list is refreshed first. If no SD card is found, the user is told and loading
        /// ends without a scan, with the grid as it was; otherwise the grid is cleared.
        /// </summary>
        public void updatefile()
        {
            this.Cursor = Cursors.WaitCursor;
            // mainLoding is set early so that showfile adds covers delivered during the scan.
            mainLoding = true;
            presenter.GetTempfile();

            

            if (presenter.SDdrivers.Count == 0)
            {
                if (Messageform == null)
                {
                    Messageform = new MessageForm(getString("POPUP_SDCARD_NOT_FOUND"), MessageForm.MessageIcon.Eror, this.Icon);
                    Messageform.Owner = this;
                }             
                Messageform.Location = new Point(this.Location.X + ((this.Width - (Messageform).Width) / 2), this.Location.Y + (this.Height - (Messageform).Height) / 2);
                Messageform.ShowDialog();
                Messageform = null;
                this.Cursor = Cursors.Default;
                mainLoding = false;
                return;
            }
            fileFlowlayout.Controls.Clear();
            // The filter is read again from the drop-down, so a changed selection applies to this
            // scan.
            selectarray = checkcombobox();
            fileFlowlayout.Refresh();
            Control.CheckForIllegalCrossThreadCalls = false;
            Loadcontent();
        }

        /// <summary>
        /// Delete mode cannot be toggled while the current view is loading; mouse-up still applies
        /// the unchanged mode.
        /// </summary>
        private void Delete_MouseDown(object sender, MouseEventArgs e)
        {
            if (mainLoding == true && Back.Visible == false)
                return;
            if (subLoading == true && Back.Visible == true)
                return;
            this.Delete.Image = Properties.Resources.DeletePress;
            this.IsDelete = !IsDelete;
        }

        private void Delete_MouseUp(object sender, MouseEventArgs e)
        {
            this.Delete.Image = Properties.Resources.DeleteNormal;
            DeleteFile();
        }
        /// <summary>
        /// Shows or hides every cover's delete button according to IsDelete, leaving the ALL Media
        /// button hidden.
        /// </summary>
        private void DeleteFile()
        {
            foreach (AlbumCover control in fileFlowlayout.Controls)
            {
                if (((Data.Mylistfile)control.Tag).albumname == null || !((Data.Mylistfile)control.Tag).albumname.Equals(ALLMedia))
                    control.DeleteBtn.Visible = IsDelete;
            }
        }

        private void DeleteBtn_MouseDown(object sender, MouseEventArgs e)
        {
            (sender as PictureBox).Image = Properties.Resources.DeleteBt_Press;

        }

        /// <summary>
        /// Asks before deleting the cover's item. The name shown is the album name for music and
        /// folders, otherwise the file name without its extension, such as "story" for "story.geb";
        /// that needs a dot in the name.
        /// </summary>
        private void DeleteBtn_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as PictureBox).Image = Properties.Resources.DeleteBt_Normal;

            var file = (Mylistfile)((sender as Control).Parent.Tag);
            string displayName = " ";
            if (file.type.Equals(Mp3Type) || file.type.Equals(GauType))
            {
                displayName = file.albumname;
            }
            else if (string.IsNullOrEmpty(file.filepath)) {
                displayName = file.albumname;
            }
            else 
            {
                displayName = file.name.Substring(0, file.name.LastIndexOf('.'));     
            }
            if (Messageform == null)
            {
                Messageform = new MessageForm(string.Format(getString("POPUP_DELETE_FILE"), displayName), MessageForm.MessageIcon.Delete, this.Icon);
                Messageform.Owner = this;
            }
            Messageform.Location = new Point(this.Location.X + ((this.Width - (Messageform).Width) / 2), this.Location.Y + (this.Height - (Messageform).Height) / 2);
            Messageform.result = false;
            Messageform.ShowDialog();
            bool result = Messageform.result;
            Messageform=null;
            if (result)
            {
                if (file.type.Equals(GauType) || file.type.Equals(Mp3Type))
                {
                    // Deleting an album deletes each of its songs from the card, then rebuilds ALL
                    // Media and redraws the covers.
                    foreach (var path in file.songlist)
                    {
                        presenter.removefilemusicarray(path);
                        presenter.DeleteSDFile(path);
                    }
                    presenter.UpdateAllmedia();
                    Setcontent(presenter.GetMatchFiles(), true);
                }
                else
                {
                    // A folder is deleted only when one of its items has a path.
                    if (string.IsNullOrEmpty(file.filepath))
                    {
                        string withfileroot = findFirstFilePath(file.fileslist);
                        if (!string.IsNullOrEmpty(withfileroot))
                        {
                           List<Mylistfile> fileList= presenter.DeleteSDFolder(file.albumname, file);
                           Setcontent(fileList, true);
                        }
                    }
                    else
                    {
                        // In folder view the folder is reloaded from the presenter instead of
                        // being drawn from the returned list.
                        List<Mylistfile> fileList = presenter.DeleteSDFile(file.filepath);
                        fileFlowlayout.Controls.Clear();
                        if (Back.Visible == true)
                        {
                            subLoading = true;
                            presenter.SetSubpic(presenter.Getfolerfile);
                        }
                        else
                        {
                            Setcontent(fileList, true);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Path of the first non-null item that has one, or null.
        /// </summary>
        private string findFirstFilePath(Mylistfile[] fileslist)
        {
            string result = null;
            foreach (Mylistfile file in fileslist)
            {
                if (file != null&&!string.IsNullOrEmpty(file.filepath))
                {
                    result= file.filepath;
                    break;
                }
            }
            return result;
        }
        private void Back_MouseDown(object sender, MouseEventArgs e)
        {
            Back.Image = Properties.Resources.BackBt_Press;
            
        }

        /// <summary>
        /// Cancels folder loading, rebuilds the root grid, restores the title-bar buttons, stops
        /// the scrolling title and resumes root loading if the folder click interrupted it.
        /// </summary>
        private void Back_MouseUp(object sender, MouseEventArgs e)
        {
            Back.Image = Properties.Resources.BackBt_Normal;
            if (presenter.SubBW != null && presenter.SubBW.IsBusy == true)
            {
                presenter.SubBW.CancelAsync();
                Thread.Sleep(300);
            }
            // The folder's covers go first, so the library is built anew whatever the counts.
            this.fileFlowlayout.Controls.Clear();
            Setcontent(presenter.GetMatchFiles(), true);
            this.Back.Visible = false;
            this.ReNew.Enabled = true;
            this.ReNew.Image = Properties.Resources.renew;
            this.TitleLable.Stop();
            this.TitleLable.Visible = false;
            this.TitleLable.Text = "";
            if (mainLoding == true)
            {
                presenter.resumeLoadingPic();
                this.Cursor = Cursors.WaitCursor;
            }
        }

        /// <summary>
        /// Centers the title horizontally on the form unless it is wider than the form. Example:
        /// form 1024 wide, label 460 wide gives X = 512 - 230 = 282.
        /// </summary>
        private void calculateLabel()
        {
            if(TitleLable.Width>this.Width)
                return;
            TitleLable.Location = new System.Drawing.Point(Width / 2 - TitleLable.Width / 2, TitleLable.Location.Y);
            TitleLable.BringToFront();
            TitleLable.Invalidate();
        }

        /// <summary>
        /// The three blue-panel buttons; their labels forward to these handlers.
        /// </summary>
        private void initbluePanel()
        {
            this.textbt.Click += new EventHandler(textbt_Click);
            this.moviebt.Click += new EventHandler(moviebt_Click);
            this.musicbt.Click += new EventHandler(musicbt_Click);
        }

        /// <summary>
        /// Stopped and Error start playback. Playing stops it. Any other state is ignored.
        /// </summary>
        private void musicbt_Click(object sender, EventArgs e)
        {
            // The Tag is the music item that ShowBluePanel built; checkSoundBookExist maps its
            // path to the book file, as "x.gau" to "x.geb".
            string bookpath = ((sender as Control).Tag as Data.Mylistfile).filepath;
            if (checkSoundBookExist(bookpath))
            {
                int state = SoundbookLauncher.GetplayerState();
                if (state == (int)PlayState.Stopped || state == (int)PlayState.Error)
                {
                    SA.SetContainerIndex(Mp3containerindex);
                    SoundbookLauncher.Play(bookpath, handlepanel, this.Size);
                    musicbt.Image = Properties.Resources.bookcover_music_play_ico_2;
                    StartMusicUI();
                }
                else if (state == (int)PlayState.Playing)
                {
                    MusicStop();
                }
            }
            else
            {
                if (UpdateForm == null)
                {
                    UpdateForm = new updateform(this, getString("POPUP_FILE_UPDATE"), getString("UPDATE"));
                    UpdateForm.Owner = this;
                }         
                UpdateForm.Isupdate = false;
                UpdateForm.ShowDialog();
                if (UpdateForm.Isupdate)
                    updatefile();
                UpdateForm = null;
                if (IsSoundBook && inblue)
                {
                    Blueback_Click(null, null);
                }
            }
        }

        /// <summary>
        /// Prepares the sound-book panel. It records the book and takes the video and MP3 container
        /// indexes from the page-0 metadata. It tags the three buttons with items for the book, its
        /// video and its music, made by swapping the book type in path and name.
        /// </summary>
        private void ShowBluePanel(Data.Mylistfile file, Image image, Dictionary<string, SoundBookMetadata> soundBookMeta)
        {
            catchMedia = file;
            inblue = true;
            this.bg.Visible = false;
            textbt.Tag = file;
            foreach (var data in soundBookMeta.Values)
            {
                if (data.pageNumber.Equals("0"))
                {
                    if (data.mediaType.Equals("AVI"))
                    {
                        // int.Parse throws on a non-numeric index.
                        Videocontainerindex = int.Parse(data.containerIndex);
                    }
                    else if (data.mediaType.Equals("MP3"))
                    {
                        Mp3containerindex = int.Parse(data.containerIndex);
                    }
                }
            }
            string moviepath = file.filepath.Replace(GebType, MovieType);
            string moviename = file.name.Replace(GebType, MovieType);
            string movienamem = file.filenameM;
            Mylistfile moviedata = new Data.Mylistfile(moviepath, null, moviename, MovieType, null, movienamem, false, movienamem);
            moviebt.Tag = moviedata;
            string musicpath = file.filepath.Replace(GebType, GauType);
            string musicnamem = file.filenameM;
            string musicname = file.name.Replace(GebType, GauType);
            Mylistfile musicdata = new Data.Mylistfile(musicnamem, musicpath, null, musicname, GauType, null);
            musicbt.Tag = musicdata;
            this.bluepanel.BackgroundImage = image;
            this.bluepanel.Visible = true;
            this.bluepanel.BringToFront();
        }

        /// <summary>
        /// Leaves the sound-book panel for the grid. It clears the sound-book state, stops any
        /// playing audio, and either resumes root loading or moves the book's cover. catchMedia
        /// must already be set, as ShowBluePanel does.
        /// </summary>
        private void Blueback_Click(object sender, EventArgs e)
        {
            string playedPath = currentPlayingFilePath;
            currentPlayingFilePath = catchMedia.filepath;
            inblue = false;
            this.bluepanel.Visible = false;
            this.ControlPanel.Visible = true;
            BGtimer.Enabled = true;
            SA.ResetSoundBook();
            IsSoundBook = false;
            int state = SoundbookLauncher.GetplayerState();
            if (state == (int)PlayState.Playing)
            {
                MusicStop();
            }            
            if (mainLoding == true)
            {
                presenter.resumeLoadingPic();
                this.Cursor = Cursors.WaitCursor;
            }
            else
            {
                UpdateFilePositionOnMainScreen();
            }
            // The book's path finds the book among the covers; the played item's path is put back
            // for the checks that follow in BackToMain.
            currentPlayingFilePath = playedPath;
            if (MusicPlayingTimer != null)
                MusicPlayingTimer.Enabled = false;
        }
        /// <summary>
        /// Stops playing or paused audio and waits 700 ms before another player opens.
        /// </summary>
        private void Checkmusicstate()
        {
            int state = SoundbookLauncher.GetplayerState();
            if (state == (int)PlayState.Playing || state == (int)PlayState.Paused)
            {
                MusicStop();
                Thread.Sleep(700);
            }
        }
        /// <summary>
        /// Text and video open through albumpic_Click with the button itself as sender, whose Tag
        /// holds the item.
        /// </summary>
        private void textbt_Click(object sender, EventArgs e)
        {
            Checkmusicstate();
            albumpic_Click(textbt,null);
        }

        private void moviebt_Click(object sender, EventArgs e)
        {
            Checkmusicstate();
            albumpic_Click(moviebt, null);
        }
        private void Videolabel_Click(object sender, EventArgs e)
        {
            moviebt_Click(moviebt,null);
        }

        private void Textlabel_Click(object sender, EventArgs e)
        {
            textbt_Click(textbt,null);
        }

        private void audiolabel_Click(object sender, EventArgs e)
        {
            musicbt_Click(musicbt, null);
        }
        /// <summary>
        /// Stops audio, restores the play icon and resets the bar and counters.
        /// </summary>
        private void MusicStop()
        {
            SoundbookLauncher.Stop();
            musicbt.Image = Properties.Resources.bookcover_music_play_ico;
            errorcount = 0;
            Isplayed = false;
            EndMusicUI();
        }

        /// <summary>
        /// Shows the bar with a range of 0 to 100 and polls the position every 500 ms.
        /// </summary>
        private void StartMusicUI()
        {
            this.MusicBar.Visible = true;
            MusicBar.Maximum = 100;
            if (MusicPlayingTimer == null)
            {
                MusicPlayingTimer = new System.Windows.Forms.Timer();
                MusicPlayingTimer.Interval = 500;
                MusicPlayingTimer.Tick += new System.EventHandler(this.MusicPlayingTimer_Tick);
            }
            MusicPlayingTimer.Enabled = true;
        }
        private void EndMusicUI()
        {
            this.MusicBar.Visible = false;
            if (MusicPlayingTimer != null)
                MusicPlayingTimer.Enabled = false;
            MusicBar.Value = 0;
            Seektime = 0;
            Isplayed = false;
        }

        /// <summary>
        /// Moves the bar from the player position, a fraction from 0 to 1. A negative reading
        /// counts as an error: playback stops on the first one after playing began, or on the fifth
        /// in a row before that, about 2.5 s. After a seek, a reading within 0.002 of the target
        /// ends the seek watch, and one below the target is pushed back to it.
        /// </summary>
        void MusicPlayingTimer_Tick(object sender, EventArgs e)
        {
            if (!MusicPlayingTimer.Enabled)
                return;
            double value = SoundbookLauncher.GetPosition();
            if (value < 0)
            {
                if (Isplayed||errorcount>3)
                    MusicStop();
                errorcount++;
                Seektime = 0;
                value = 0;
            }
            else
            {
                Isplayed = true;
                errorcount = 0;
                // Example: after a seek to 0.40, a reading of 0.401 clears Seektime, while a
                // reading of 0.10 sets the position to 0.40 again and the bar shows 40.
                if (Seektime > 0 && (((Seektime - 0.002) < value) && (value < (Seektime + 0.002))))
                {
                    Seektime = 0;
                }
                else if (Seektime > 0 && value < Seektime - 0.0002)
                {
                    value = Seektime;
                    SoundbookLauncher.SetPosition(value);
                }
            }
            if (!Isplayed)
                value = 0;
            this.MusicBar.Value = (int)(value * 100);
        
        }

        private void MusicBar_MouseUp(object sender, MouseEventArgs e)
        {
            if (MusicPlayingTimer != null)
                MusicPlayingTimer.Enabled = true;
        }
        /// <summary>
        /// Polling pauses while the thumb is dragged, so the timer does not pull it back, and
        /// MouseUp resumes it. Example: a value of 25 seeks to 0.25.
        /// </summary>
        private void MusicBar_Scroll(object sender, EventArgs e)
        {
            if (MusicPlayingTimer != null)
                MusicPlayingTimer.Enabled = false;
            SoundbookLauncher.SetPosition(MusicBar.Value * 0.01);
            Seektime = MusicBar.Value * 0.01;
        }

        /// <summary>
        /// The two indexes from GetPlayingFilePositionInfo; zero means not found.
        /// </summary>
        private struct FileMovingInfo
        {
            public int oldIndex;
            public int newIndex;
        }
        /// <summary>
        /// Player states, compared with the integer from SoundbookLauncher.GetplayerState.
        /// </summary>
        public enum PlayState
        {
            None = 0,
            Playing = 1,
            Paused = 2,
            Abort = 3,
            Stopped = 4,
            Error = 5,
        };
    }
}
