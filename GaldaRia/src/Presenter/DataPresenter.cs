/*
 * Builds the media list a view shows from files found on selected removable drives, and saves,
 * restores, compares and edits that list. GetSDRoot fills SDdrivers, and Getmatchfiles then walks
 * each drive with Getpaths into one filesInfo array and starts the LoadingPic worker. On that
 * worker, startgetPic turns each file into a Mylistfile entry (a single file, a numbered part of a
 * series, or a song merged into an album), adds it to matchFiles and reports it to the view. When
 * the pass ends, an ALL Media entry is added if there is music, and FolderFileAlphaSorting
 * reorders matchFiles before it goes to the view's Datalist. matchFiles, filesInfo, allfilespath
 * and musicarray are shared by the scan, the workers and the edit methods, and entries are built
 * from filesInfo by index, so every drive must be listed before covers load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Collections.ObjectModel;
using System.Drawing;
using com.briveria.player;

namespace Presenter
{
    /// <summary>
    /// 物件化畫面可呈現列表的資料.
    /// -------------------------AlbumFolder-------------------------
    /// Movie     {FolderName:test    SONGLIST[]:movie01.gvi,movie02.gvi,movie03.gvi}
    /// PDF       {FolderName:test    SONGLIST[]:PDF01.pdf,PDF02.pdf,PDF03.pdf}
    /// Music     {FolderName:test    SONGLIST[]:music01.gau,music02.gau,music03.gau}
    /// Mix       {FolderName:test    SONGLIST[]:movie01.gvi,PDF02.pdf,music03.gau}
    /// 根據檔案類型, 物件ALBUM.NAME為檔名之專輯.
    /// -------------------------FILE-------------------------
    /// Movie     {NAME:movie01.gvi,FILEPATH:XXXXXX,PIC_FILEPATH:XXXXX}
    /// PDF       {NAME:PDF001.pdf,FILEPATH:XXXXXX,PIC_FILEPATH:XXXXX}
    /// Music     {NAME:music01.gau,FILEPATH:XXXXXX,PIC_FILEPATH:XXXXX}
    /// </summary>
    public class DataPresenter
    {
        /// <summary>
        /// File extensions with their leading dot, compared with the lowercased FileInfo.Extension
        /// of each scanned file.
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
        /// Type tags without the dot, stored in each entry's type and passed to the cover and
        /// metadata helpers. temprarray matches them against selection strings with the first
        /// character dropped, so ".pdf" matches "pdf".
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
        /// Album name of the combined entry built by SetAllmedia. The path collection, comparison
        /// and deletion code skips any entry with this name, because its songs repeat those of the
        /// real albums.
        /// </summary>
        private const string ALLMedia = "ALL Media";
        /// <summary>
        /// Album name given to a song when the album lookup returns null.
        /// </summary>
        private const string UNKNOWN = "Unknown";

        /// <summary>
        /// View that receives the whole list (Datalist), single loaded entries (Loadfiles,
        /// LoadSubfiles) and the end of series loading (SubLoading).
        /// </summary>
        private IData ViewList;
        /// <summary>
        /// Store for the saved list, the user settings and file or folder removal.
        /// </summary>
        private Data.Datainfo myData;

        private List<Data.Mylistfile> currentfileList;
        /// <summary>
        /// Holds a copy of matchFiles only while SaveData writes it.
        /// </summary>
        private List<Data.Mylistfile> currentlist;

        private BackgroundWorker BW;
        /// <summary>
        /// Files of every scanned drive in scan order. startgetPic, CreateMylistfile and
        /// delaminateFiles read it by index, so it must not change while the cover worker runs.
        /// </summary>
        private FileInfo[] filesInfo;
        /// <summary>
        /// Full paths found on the drives now, filled by GetCompareList for compareSDfile.
        /// </summary>
        List<string> CompareList = new List<string>();
        /// <summary>
        /// Paths the list expects to find, taken either from the saved list (SetfristmatchFiles) or
        /// from the last scan (GetAllfilepath).
        /// </summary>
        List<string> allfilespath = new List<string>();

        bool UpdateUI = true;
        /// <summary>
        /// File index at which a cancelled cover run stopped. resumeLoadingPic restarts from that
        /// index.
        /// </summary>
        int Loadindex;

        #region var
        /// <summary>
        /// Cover worker. It is created on first use and reused for later scans and resumes.
        /// </summary>
        public BackgroundWorker LoadingPic;

        /// <summary>
        /// Music files held back during a folder walk. The caller of Getpaths appends them and then
        /// clears this list, so they do not carry over into the next drive.
        /// </summary>
        private ArrayList tempmusic = new ArrayList();
        private ArrayList moviearray = new ArrayList();
        private ArrayList pdfarray = new ArrayList();
        private ArrayList epubarray = new ArrayList();
        /// <summary>
        /// One entry per music album built in the current scan. Later songs of an album are merged
        /// into it, and SetAllmedia collects its songs.
        /// </summary>
        private ArrayList musicarray = new ArrayList();
        private ArrayList flasharray = new ArrayList();
        /// <summary>
        /// Entries with default covers built by GettempFiles, filtered by type in temprarray.
        /// </summary>
        private ArrayList Tempmatch = new ArrayList();
        /// <summary>
        /// Master list of entries in display order. It is filled by a scan or by Updatedata,
        /// reordered by FolderFileAlphaSorting and InsertMatchFiles, trimmed by the delete methods
        /// and written by SaveData.
        /// </summary>
        private ArrayList matchFiles = new ArrayList();
        /// <summary>
        /// Root names of the drives kept by GetSDRoot. It is rebuilt on each call.
        /// </summary>
        public ArrayList SDdrivers = new ArrayList();

        /// <summary>
        /// Search patterns passed to GetFiles. Their order sets the order of non-music files within
        /// one folder; Getpaths skips some of them according to the Program flags.
        /// </summary>
        private string[] fileExtensions = { "*.gvi", "*.avi", "*.pdf", "*.geb", "*.epub", "*.gep", "*.swf", "*.gfl", "*.gau", "*.mp3" };

        #endregion

        #region Initialization

        /// <summary>
        /// Uses a fresh Datainfo as the store.
        /// </summary>
        public DataPresenter(IData view)
            : this(view, new Data.Datainfo())
        { }

        public DataPresenter(IData _ViewList, Data.Datainfo _myData)
        {
            ViewList = _ViewList;
            myData = _myData;
        }
        #endregion

        #region Feature
        /// <summary>
        /// Reads the saved list and returns 1 if one was read, or 0 if the read gave null. A read
        /// list is appended to matchFiles and its paths to allfilespath, which comparefiles later
        /// checks against the drives. The view's Datalist is set even when the result is null.
        /// </summary>
        public int Updatedata(ArrayList selectarray)
        {
            List<Data.Mylistfile> datalist = myData.readfile();
            int returnValue = -1;
            if (datalist != null)
            {
                SetfristmatchFiles(datalist);
                returnValue = 1;
            }
            else
                returnValue = 0;

            ViewList.Datalist = datalist;
            return returnValue;
        }

        /// <summary>
        /// The order matters: the drives are refreshed, then the paths on them are collected, and
        /// only then compared with allfilespath. The result is true only when both sets have the
        /// same count and every expected path is found.
        /// </summary>
        public bool comparefiles()
        {
            GetSDRoot();
            GetCompareList();

            return compareSDfile();
        }

        private void GetCompareList()
        {
            // Cleared first so that paths from an earlier comparison do not count again.
            CompareList.Clear();
            if (SDdrivers.Count > 0)
            {
                foreach (string driver in SDdrivers)
                {
                    Getfile(driver);
                }
            }
        }

        /// <summary>
        /// Adds the full path of every matching file on one drive to CompareList. Music files come
        /// after the other files because Getpaths holds them back in tempmusic. An exception clears
        /// all of CompareList, including paths from earlier drives, so compareSDfile then returns
        /// false.
        /// </summary>
        private void Getfile(string divice)
        {
            try
            {
                System.IO.DirectoryInfo _dic = new System.IO.DirectoryInfo(divice);
                ArrayList temparray = Getpaths(_dic);
                // Appends the music that Getpaths held back, then empties tempmusic so the next
                // drive starts without it.
                temparray.AddRange(tempmusic);
                tempmusic.Clear();

                FileInfo[] filesInfo = (FileInfo[])temparray.ToArray(typeof(FileInfo));
                foreach (FileInfo item in filesInfo)
                {
                    CompareList.Add(item.FullName);
                }
            }
            catch (Exception)
            {
                CompareList.Clear();
            }
        }

        /// <summary>
        /// Drops the given positions from a copy of the paths. It walks errorid from its end, so
        /// with ascending indices each removal leaves the lower indices valid. For example,
        /// removing {1, 3} from five paths removes index 3 first, then index 1.
        /// </summary>
        private string[] Removeerrorpath(string[] FilePaths, List<int> errorid)
        {
            List<string> outList = new List<string>(FilePaths);

            for (int i = errorid.Count - 1; i >= 0; i--)
            {
                outList.RemoveAt(errorid[i]);
            }

            return outList.ToArray();
        }

        /// <summary>
        /// Tells whether the drives hold exactly the expected paths. It needs CompareList and
        /// allfilespath to be filled first, which comparefiles does.
        /// </summary>
        private bool compareSDfile()
        {
            int matchcount = 0;

            foreach (Data.Mylistfile item in matchFiles)
            {
                if (item.albumname != null && item.albumname.Equals(DataPresenter.ALLMedia))
                    continue;

                if (item.songlist == null)
                {
                    matchcount++;
                }
                else
                {
                    matchcount += item.songlist.Count;
                }
            }

            // An empty CompareList always fails, even when nothing is expected. Equal counts are
            // required before the membership check, so expected {a, b} against found {a, c} passes
            // the count test but fails on b.
            if (CompareList.Count == 0 || CompareList.Count != allfilespath.Count)
                return false;

            try
            {
                for (int i = 0; i < allfilespath.Count; i++)
                {
                    if (!CompareList.Contains(allfilespath[i]))
                    {
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds the paths of one entry to allfilespath according to its shape. A single file with a
        /// path and no lists adds that path. A series with a fileslist adds the path of each part
        /// that is present. An album with a songlist adds every song. ALL Media is skipped.
        /// </summary>
        private void addallpath(Data.Mylistfile myfile)
        {
            if (myfile.albumname != null && myfile.albumname.Equals(ALLMedia))
                return;

            // A series entry has an empty filepath, so it fails this test and is handled by the
            // fileslist branch.
            if (myfile.filepath != null && !myfile.filepath.Equals("")
                && myfile.songlist == null && myfile.fileslist == null)
            {
                allfilespath.Add(myfile.filepath);
            }
            else if (myfile.fileslist != null && myfile.fileslist.Length > 0)
            {
                foreach (Data.Mylistfile filelist in myfile.fileslist)
                {
                    if (filelist != null)
                        allfilespath.Add(filelist.filepath);
                }
            }
            else if (myfile.songlist != null && myfile.songlist.Count > 0)
            {
                allfilespath.AddRange(myfile.songlist);
            }
        }

        /// <summary>
        /// Appends the entries as they are; neither matchFiles nor allfilespath is cleared here.
        /// </summary>
        private void SetfristmatchFiles(List<Data.Mylistfile> myfile)
        {
            matchFiles.AddRange(myfile);

            foreach (Data.Mylistfile item in myfile)
            {
                addallpath(item);
            }
        }

        /// <summary>
        /// 排序清單
        /// </summary>
        /// <param name="targetindex"></param>
        /// <param name="sourceindex"></param>
        /// <returns></returns>
        public List<Data.Mylistfile> SortcurrentfileList(int targetindex, int sourceindex)
        {
            // Moves one item by inserting a copy first and then deleting the original, whose index
            // depends on the direction. For [A, B, C, D], source 0 and target 2 give [A, B, A, C,
            // D], then removing index 0 gives [B, A, C, D]. Source 3 and target 1 give [A, D, B,
            // C, D], then removing index 4 gives [A, D, B, C].
            currentfileList.Insert(targetindex, currentfileList[sourceindex]);
            if (targetindex > sourceindex)
            {
                currentfileList.RemoveAt(sourceindex);
            }
            else
            {
                currentfileList.RemoveAt(sourceindex + 1);
            }

            return currentfileList;
        }

        /// <summary>
        /// The getters from here to GetEpubBgplaying each pass the call straight to myData.
        /// </summary>
        public ArrayList Getselesctarray()
        {
            return myData.GetSelectarray();
        }

        public Size GetFormsize()
        {
            return myData.GetFormsize();
        }

        public Size GetformbeforeLarge()
        {
            return myData.GetformbeforeLarge();
        }

        public System.Drawing.Point GetFormPoistion()
        {
            return myData.GetFormPosition();
        }

        public bool GetMusicRandom()
        {
            return myData.GetMusicRandom();
        }

        public int GetMusicLoopmode()
        {
            return myData.GetMusicLoopmode();
        }

        public int GetMusicVolume()
        {
            return myData.GetMusicVolume();
        }

        public int GetFontsSize()
        {
            return myData.GetFontsSize();
        }

        public string GetFontsStyle()
        {
            return myData.GetFontsStyle();
        }

        public Color GetFontColor()
        {
            return myData.GetFontColor();
        }

        public Color GetFontbackcolor()
        {
            return myData.GetFontbackColor();
        }

        public int GetMovieVolume()
        {
            return myData.GetMovieVolume();
        }

        public bool GetPdfBgplaying()
        {
            return myData.GetPdfBgplaying();
        }

        public bool GetEpubBgplaying()
        {
            return myData.GetEpubBgplaying();
        }

        /// <summary>
        /// The form size passed to the store is the formsize field last set by SetViewinfo, not a
        /// parameter. The list is written only when matchFiles has entries, and it is copied into a
        /// typed list first because matchFiles is an ArrayList.
        /// </summary>
        public void SaveData(ArrayList selectarray, Point formposition, bool isRandom, int Loopmode, int Volume, Size formbeforeLarge, int FontsSize, string FontsStyle, System.Drawing.Color FontColor, System.Drawing.Color FontbackColor, int MovieVolume, bool Soundbookbgplaying, bool Epubbgplaying)
        {
            myData.SaveUserinfo(selectarray, formsize, formposition, isRandom, Loopmode, Volume, formbeforeLarge, FontsSize, FontsStyle, FontColor, FontbackColor, MovieVolume, Soundbookbgplaying, Epubbgplaying);

            currentlist = new List<Data.Mylistfile>();
            if (matchFiles != null && matchFiles.Count != 0)
            {
                foreach (Data.Mylistfile item in matchFiles)
                {
                    currentlist.Add(item);
                }

                myData.writetofile(currentlist);
            }

            // The copy is dropped once it has been written.
            currentlist.Clear();
            currentlist = null;
        }

        /// <summary>
        /// Only refreshes SDdrivers. It must run before GetSDfile, which scans the drives in that
        /// list.
        /// </summary>
        public void GetTempfile()
        {
            this.GetSDRoot();
        }

        public BackgroundWorker GetLoadingBW()
        {
            return this.BW;
        }

        /// <summary>
        /// Does nothing without drives except clear matchFiles; with drives it lists them all and
        /// starts the cover worker.
        /// </summary>
        public void GetSDfile()
        {
            this.Getmatchfiles();
        }

        #region ------ Get Files Path ------
        /// <summary>
        /// Lists the files of one drive and appends them to filesInfo. The per-type arrays are
        /// cleared on each call, but the cover worker fills them only after every drive is listed,
        /// so they end up holding data from all drives. allfilespath is rebuilt from the whole of
        /// filesInfo, so after the last drive it holds the paths of every drive.
        /// </summary>
        private void GetAllfilepath(string driverName)
        {
            DirectoryInfo _dic = new DirectoryInfo(driverName);

            moviearray.Clear();
            pdfarray.Clear();
            epubarray.Clear();
            musicarray.Clear();
            flasharray.Clear();
            // Getpaths returns the non-music files and leaves the music in tempmusic, which is
            // appended and cleared next.
            ArrayList temparray = Getpaths(_dic);
            temparray.AddRange(tempmusic);
            tempmusic.Clear();

            // This card's files follow those of the cards listed before it. Getmatchfiles starts
            // the cover worker once, after every card is listed, because startgetPic reads
            // filesInfo by index.
            temparray.InsertRange(0, filesInfo);
            filesInfo = (FileInfo[])temparray.ToArray(typeof(FileInfo));

            // Rebuilt rather than extended, because filesInfo already contains the files of the
            // earlier drives.
            if (allfilespath == null)
            {
                allfilespath = new List<string>();
            }
            else
            {
                allfilespath.Clear();
            }

            foreach (FileInfo item in filesInfo)
            {
                allfilespath.Add(item.FullName);
            }


        }

        /// <summary>
        /// The handlers are attached only when the worker is created, so they do not fire twice on
        /// later scans. RunWorkerAsync(0) starts from the first file; starting it while a run is
        /// still busy throws InvalidOperationException.
        /// </summary>
        private void LoadingPicBW()
        {
            if (LoadingPic == null)
            {
                LoadingPic = new BackgroundWorker();
                LoadingPic.WorkerSupportsCancellation = true;
                LoadingPic.WorkerReportsProgress = true;
                LoadingPic.DoWork += new DoWorkEventHandler(LoadingPic_DoWork);
                LoadingPic.ProgressChanged += new ProgressChangedEventHandler(LoadingPic_ProgressChanged);
                LoadingPic.RunWorkerCompleted += new RunWorkerCompletedEventHandler(LoadingPic_RunWorkerCompleted);
            }

            LoadingPic.RunWorkerAsync(0);
        }

        /// <summary>
        /// A cancelled run returns here without touching the list, so resumeLoadingPic can continue
        /// it. ALL Media is built only after a full pass, because musicarray is complete only then.
        /// The sorted list then replaces the view's Datalist.
        /// </summary>
        private void LoadingPic_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
                return;

            if (musicarray.Count != 0)
            {
                SetAllmedia(musicarray);
            }

            ViewList.Datalist = this.FolderFileAlphaSorting();
        }

        /// <summary>
        /// Hands each entry the worker reports to the view one at a time, so the view can show
        /// covers as they load.
        /// </summary>
        private void LoadingPic_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ViewList.Loadfiles = (Data.Mylistfile)e.UserState;
        }

        private void LoadingPic_DoWork(object sender, DoWorkEventArgs e)
        {
            startgetPic((BackgroundWorker)sender, e);
        }

        /// <summary>
        /// Restarts at the file where the cancelled run stopped. That file was not yet handled when
        /// the run stopped, and the entries built before it stay in matchFiles, so nothing is lost
        /// or repeated. It needs a LoadingPic created by an earlier scan.
        /// </summary>
        public void resumeLoadingPic()
        {
            UpdateUI = true;
            LoadingPic.RunWorkerAsync(Loadindex);
        }

        /// <summary>
        /// 開啟新的子執行緒執行讀取列表封面動作
        /// </summary>
        private void startgetPic(BackgroundWorker PicBW, DoWorkEventArgs e)
        {
            // The start index: 0 for a new scan, or Loadindex when resuming.
            int Startindex = (int)e.Argument;

            for (int i = Startindex; i < filesInfo.Length; i++)
            {
                try
                {
                    // Cancellation is checked once per file, so a run stops between files, never
                    // in the middle of one.
                    if (PicBW.CancellationPending)  // 動作被取消
                    {
                        Loadindex = i;
                        e.Cancel = true;
                        break;
                    }

                    // A file with series metadata becomes a part of a series; any other file
                    // becomes a single entry. When Metadata is null, totalstring stays "", so
                    // int.Parse throws and the catch below lists the file alone with empty names.
                    // A total of 0 also lists it alone.
                    if (filesInfo[i].Extension.ToLower().Equals(gvi))
                    {
                        Collection<string> Metadata = GetFileMetaData(filesInfo[i].FullName, MovieType);
                        string FileName = "";
                        string albumname = "";
                        string indecestring = "";
                        string totalstring = "";
                        try
                        {
                            if (Metadata != null)
                            {
                                FileName = Metadata[(int)SA.METADATA.GVI_TITLE];
                                albumname = Metadata[(int)SA.METADATA.GVI_ALBUM];
                                indecestring = Metadata[(int)SA.METADATA.GVI_INDEX];
                                totalstring = Metadata[(int)SA.METADATA.GVI_TOTAL];
                            }

                            if (int.Parse(totalstring) == 0)
                            {
                                CreateMylistfile(i, FileName, albumname, MovieType);
                            }
                            else
                            {
                                // The part number from the metadata is 1-based and chooses a slot
                                // in the series' fileslist.
                                delaminateFiles(FileName, MovieType, i, int.Parse(totalstring), int.Parse(indecestring), albumname);
                            }
                        }
                        catch (Exception)
                        {
                            // Any parse or grouping failure falls back to listing the file on its
                            // own.
                            CreateMylistfile(i, FileName, albumname, MovieType);
                        }
                    }
                    else if (filesInfo[i].Extension.ToLower().Equals(avi))
                    {
                        // The cover is copied into a new Bitmap and its Tag is carried over,
                        // because the list entry keeps the copy. getCoverPic may return the shared
                        // default cover, which must not end up owned by an entry.
                        System.Drawing.Image img = getCoverPic(filesInfo[i].FullName, AviType, SA.COVER_TYPE.TRACK_COVER);
                        Data.Mylistfile myfile = new Data.Mylistfile(filesInfo[i].FullName, new Bitmap(img) { Tag = img.Tag }, filesInfo[i].Name, AviType, (string)img.Tag);
                        matchFiles.Add(myfile);
                        LoadingPicBW(i, myfile);
                    }
                    else if (filesInfo[i].Extension.ToLower().Equals(gfl))
                    {
                        // Same flow as the gvi branch, but the title, album, part number and total
                        // are read from fixed positions 0, 3, 6 and 7 of the metadata.
                        Collection<string> Metadata = GetFileMetaData(filesInfo[i].FullName, GflType);
                        string FileName = "";
                        string albumname = "";
                        string indecestring = "";
                        string totalstring = "";
                        try
                        {
                            if (Metadata != null)
                            {
                                FileName = Metadata[0];
                                albumname = Metadata[3];
                                indecestring = Metadata[6];
                                totalstring = Metadata[7];
                            }

                            if (int.Parse(totalstring) == 0)
                            {
                                CreateMylistfile(i, FileName, albumname, GflType);
                            }
                            else
                            {
                                delaminateFiles(FileName, GflType, i, int.Parse(totalstring), int.Parse(indecestring), albumname);
                            }
                        }
                        catch (Exception)
                        {
                            CreateMylistfile(i, FileName, albumname, GflType);
                        }
                    }
                    else if (filesInfo[i].Extension.ToLower().Equals(swf))
                    {
                        // A flash file is always listed alone with its track cover.
                        System.Drawing.Image img = getCoverPic(filesInfo[i].FullName, SwfType, SA.COVER_TYPE.TRACK_COVER);
                        Data.Mylistfile myfile = new Data.Mylistfile(filesInfo[i].FullName, new Bitmap(img) { Tag = img.Tag }, filesInfo[i].Name, SwfType, (string)img.Tag);
                        matchFiles.Add(myfile);
                        LoadingPicBW(i, myfile);
                    }
                    else if (filesInfo[i].Extension.ToLower().Equals(pdf))
                    {
                        // A PDF is always listed alone with its track cover.
                        System.Drawing.Image img = getCoverPic(filesInfo[i].FullName, PdfType, SA.COVER_TYPE.TRACK_COVER);
                        Data.Mylistfile myfile = new Data.Mylistfile(filesInfo[i].FullName, new Bitmap(img) { Tag = img.Tag }, filesInfo[i].Name, PdfType, (string)img.Tag);
                        matchFiles.Add(myfile);
                        LoadingPicBW(i, myfile);
                    }
                    else if (filesInfo[i].Extension.ToLower().Equals(geb))//geb
                    {
                        // Same flow as the gvi branch, using the named geb metadata positions.
                        Collection<string> Metadata = GetFileMetaData(filesInfo[i].FullName, GebType);
                        string FileName = "";
                        string albumname = "";
                        string indecestring = "";
                        string totalstring = "";
                        try
                        {
                            if (Metadata != null)
                            {
                                FileName = Metadata[(int)SA.METADATA.GEB_TITLE];
                                albumname = Metadata[(int)SA.METADATA.GEB_ALBUM];
                                indecestring = Metadata[(int)SA.METADATA.GEB_INDEX];
                                totalstring = Metadata[(int)SA.METADATA.GEB_TOTAL];
                            }

                            if (int.Parse(totalstring) == 0)
                            {
                                CreateMylistfile(i, FileName, albumname, GebType);
                            }
                            else
                            {
                                delaminateFiles(FileName, GebType, i, int.Parse(totalstring), int.Parse(indecestring), albumname);
                            }
                        }
                        catch (Exception)
                        {
                            CreateMylistfile(i, FileName, albumname, GebType);
                        }
                    }
                    else if (filesInfo[i].Extension.ToLower().Equals(epub))
                    {
                        // An epub file is always listed alone with its track cover.
                        System.Drawing.Image img = getCoverPic(filesInfo[i].FullName, EpubType, SA.COVER_TYPE.TRACK_COVER);
                        Data.Mylistfile myfile = new Data.Mylistfile(filesInfo[i].FullName, new Bitmap(img) { Tag = img.Tag }, filesInfo[i].Name, EpubType, (string)img.Tag);
                        matchFiles.Add(myfile);
                        LoadingPicBW(i, myfile);
                    }
                    else if (filesInfo[i].Extension.ToLower().Equals(gep))
                    {
                        // GetFileMetaData reduces gep metadata to a single title item, so position
                        // 0 is the title. A gep file is never grouped and is given an empty album
                        // name.
                        Collection<string> Metadata = GetFileMetaData(filesInfo[i].FullName, GepType);
                        string FileName = "";
                        string albumname = "";

                        if (Metadata != null)
                        {
                            FileName = Metadata[0];
                        }
                        CreateMylistfile(i, FileName, albumname, GepType);
                    }
                    else if (filesInfo[i].Extension.ToLower().Equals(gau))
                    {
                        // A song joins the first album in musicarray with the same name. When
                        // metaData is null the name stays "", which is not null and so does not
                        // become Unknown; such songs share an album whose name is empty.
                        Collection<string> metaData = GetFileMetaData(filesInfo[i].FullName, GauType);
                        string albumname = "";
                        if (metaData != null)
                        {
                            albumname = metaData[(int)SA.METADATA.GAU_ALBUM];
                        }
                        if (albumname == null)
                        {
                            albumname = UNKNOWN;
                        }

                        bool isNewAlbum = true;

                        // Linear search over the albums found so far. A later song only adds its
                        // path to the existing album's songlist and is not reported to the view.
                        foreach (Data.Mylistfile item in musicarray)
                        {
                            if (item.albumname.Equals(albumname))
                            {
                                isNewAlbum = false;
                                item.songlist.Add(filesInfo[i].FullName);
                                break;
                            }
                        }

                        if (isNewAlbum)
                        {
                            // Only the first song of an album is asked for a cover, and the album
                            // entry takes that song's path and name.
                            System.Drawing.Image cover = getCoverPic(filesInfo[i].FullName, GauType, SA.COVER_TYPE.ALBUM_COVER);
                            Data.Mylistfile myfile = new Data.Mylistfile(albumname, filesInfo[i].FullName, new Bitmap(cover) { Tag = cover.Tag }, filesInfo[i].Name, GauType, (string)cover.Tag);
                            matchFiles.Add(myfile);
                            musicarray.Add(myfile);
                            LoadingPicBW(i, myfile);
                        }
                    }
                    else if (filesInfo[i].Extension.ToLower().Equals(mp3))
                    {
                        string albumname = "";

                        // mp3 album names come from the mp3 tag reader rather than the metadata
                        // call used for the other types; a null name becomes Unknown.
                        albumname = com.briveria.player.Tools.ProcessMP3Metadata(filesInfo[i].FullName, Tools.MP3METADATA_FIELD.ALBUM);

                        if (albumname == null)
                        {
                            albumname = UNKNOWN;
                        }

                        bool isNewAlbum = true;

                        foreach (Data.Mylistfile item in musicarray)
                        {
                            if (item.albumname.Equals(albumname))
                            {
                                isNewAlbum = false;
                                item.songlist.Add(filesInfo[i].FullName);
                                break;
                            }
                        }

                        if (isNewAlbum)
                        {
                            // A missing embedded cover falls back to the shared default image,
                            // which is copied into a new Bitmap for the entry just below.
                            var cover = com.briveria.player.Tools.GetMP3Cover(filesInfo[i].FullName);

                            if (cover == null)
                            {
                                cover = getdefaultcover(Mp3Type);
                            }

                            Data.Mylistfile myfile = new Data.Mylistfile(albumname, filesInfo[i].FullName, new Bitmap(cover) { Tag = cover.Tag }, filesInfo[i].Name, Mp3Type, (string)cover.Tag);
                            matchFiles.Add(myfile);
                            musicarray.Add(myfile);
                            LoadingPicBW(i, myfile);
                        }
                    }
                }
                catch (Exception e1)
                {
                    // A file whose cover or metadata cannot be read is skipped; the scan goes on
                    // with the next file.
                    Console.WriteLine(e1);
                }
            }
        }

        /// <summary>
        /// Builds the single entry for filesInfo[i], adds it to matchFiles and reports it with i as
        /// the progress value. Only the movie type asks for the pin flag; the other types do not.
        /// </summary>
        private void CreateMylistfile(int i, string filename, string albumname, string Type)
        {
            Data.Mylistfile myfile = null;

            if (Type.Equals(DataPresenter.MovieType))
            {
                bool isNeedPin = false;
                System.Drawing.Image img = getCoverPic(filesInfo[i].FullName, Type, ref isNeedPin, SA.COVER_TYPE.ALBUM_COVER);

                myfile = new Data.Mylistfile(filesInfo[i].FullName, new Bitmap(img) { Tag = img.Tag }, filesInfo[i].Name, Type, (string)img.Tag, filename, isNeedPin, albumname);
            }
            else
            {
                System.Drawing.Image img = getCoverPic(filesInfo[i].FullName, Type, SA.COVER_TYPE.ALBUM_COVER);
                myfile = new Data.Mylistfile(filesInfo[i].FullName, new Bitmap(img) { Tag = img.Tag }, filesInfo[i].Name, Type, (string)img.Tag, filename);
            }

            matchFiles.Add(myfile);

            LoadingPicBW(i, myfile);
        }

        /// <summary>
        /// Places one numbered part into the series entry for albumname, creating that entry if
        /// needed. Parts get no bitmap here; SubBW loads their covers when the series is opened.
        /// For example, with total 3, part 2 creates a holder with three slots and fills slot 1,
        /// and part 1 later fills slot 0.
        /// </summary>
        private void delaminateFiles(string _filename, string type, int _i, int total, int index, string albumname)
        {
            bool isNew = true;

            foreach (Data.Mylistfile item in matchFiles)
            {
                // A series is matched by album name alone, whatever its type.
                if (item.albumname != null
                    && item.albumname.Equals(albumname))
                {
                    bool IsNeedPin = false;

                    // Slot index - 1 holds part index. If the slot is already taken, the file is
                    // listed as a single entry instead.
                    if (item.fileslist[index - 1] == null)
                    {
                        if (type.Equals(DataPresenter.MovieType))
                        { 
                            item.fileslist[index - 1] = new Data.Mylistfile(filesInfo[_i].FullName, null, filesInfo[_i].Name, type, null, _filename, IsNeedPin, albumname);
                        }
                        else if (type.Equals(DataPresenter.GebType) || type.Equals(DataPresenter.GflType))
                        {
                            item.fileslist[index - 1] = new Data.Mylistfile(filesInfo[_i].FullName, null, filesInfo[_i].Name, type, null, _filename, albumname);
                        }
                    }
                    else
                    {
                        CreateMylistfile(_i, _filename, albumname, type);
                    }
                    
                    // The search stops at the first entry with that album name.
                    isNew = false;
                    break;
                }
            }

            if (isNew)
            {
                bool IsNeedPin = false;
                System.Drawing.Image img = getCoverPic(filesInfo[_i].FullName, DataPresenter.MovieType, ref IsNeedPin, SA.COVER_TYPE.ALBUM_COVER);
                // The new holder has an empty path, and that is how FolderFileAlphaSorting,
                // DeleteSDFolder and DeleteSDFile recognise it as a series. Its cover comes from
                // the part that created it.
                Data.Mylistfile myfile = new Data.Mylistfile("", new Bitmap(img), filesInfo[_i].Name, type, (string)img.Tag, albumname, total);

                if (type.Equals(DataPresenter.MovieType))
                { 
                    myfile.fileslist[index - 1] = new Data.Mylistfile(filesInfo[_i].FullName, null, filesInfo[_i].Name, type, null, _filename, IsNeedPin, albumname);
                }
                else if (type.Equals(DataPresenter.GebType) || type.Equals(DataPresenter.GepType) || type.Equals(DataPresenter.GflType))
                {
                    myfile.fileslist[index - 1] = new Data.Mylistfile(filesInfo[_i].FullName, null, filesInfo[_i].Name, type, null, _filename, albumname);
                }
                
                matchFiles.Add(myfile);
                // The holder is reported to the view once, when it is created; parts added later
                // are not reported.
                LoadingPicBW(_i, myfile);
            }
        }

        /// <summary>
        /// Worker that loads the part covers of one series, set by SetSubpic.
        /// </summary>
        public BackgroundWorker SubBW;
        /// <summary>
        /// Series whose parts SubBW is loading. A cancelled run keeps it for resumeSubBW; a
        /// completed run clears it.
        /// </summary>
        Data.Mylistfile Subfolder;
        /// <summary>
        /// Slot at which a cancelled SubBW run stopped, or -1 when nothing is pending.
        /// </summary>
        int ResumeSubindex = -1;

        /// <summary>
        /// Continues the series held in Subfolder from the slot where the cancelled run stopped. It
        /// needs SubBW to have been started by SetSubpic before.
        /// </summary>
        public void resumeSubBW()
        {
            UpdateUI = true;
            SubBW.RunWorkerAsync(ResumeSubindex);
        }
        /// <summary>
        /// Starts loading the parts of one series from slot 0, creating SubBW and attaching its
        /// handlers on first use.
        /// </summary>
        public void SetSubpic(Data.Mylistfile file)
        {
            if (SubBW == null)
            {
                SubBW = new BackgroundWorker();
                SubBW.WorkerSupportsCancellation = true;
                SubBW.WorkerReportsProgress = true;
                SubBW.DoWork += new DoWorkEventHandler(SubBW_DoWork);
                SubBW.ProgressChanged += new ProgressChangedEventHandler(SubBW_ProgressChanged);
                SubBW.RunWorkerCompleted += new RunWorkerCompletedEventHandler(SubBW_RunWorkerCompleted);
            }

            Subfolder = file;
            SubBW.RunWorkerAsync(0);
        }

        /// <summary>
        /// After a cancelled run the state is left in place for resumeSubBW; after a full run it is
        /// reset and the view is told that loading is done.
        /// </summary>
        private void SubBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
                return;

            Subfolder = null;
            ResumeSubindex = -1;
            ViewList.SubLoading = false;
        }

        private void SubBW_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ViewList.LoadSubfiles = (Data.Mylistfile)e.UserState;
        }

        private void SubBW_DoWork(object sender, DoWorkEventArgs e)
        {
            int Startindex = (int)e.Argument;

            // Slots are visited in part order. Empty slots, meaning parts that were not found, are
            // skipped and not reported.
            for (int i = Startindex; i < Subfolder.fileslist.Length; i++)
            {
                if (SubBW.CancellationPending)   // 動作被取消
                {
                    ResumeSubindex = i;
                    e.Cancel = true;
                    break;
                }

                if (Subfolder.fileslist[i] != null)
                {
                    // A part that already has a bitmap is not read again, so reopening a series
                    // only reports its parts.
                    if (Subfolder.fileslist[i].bitmap == null)
                    {
                        bool IsNeedPin = false;

                        System.Drawing.Image img = getCoverPic(Subfolder.fileslist[i].filepath, Subfolder.fileslist[i].type, ref IsNeedPin, SA.COVER_TYPE.TRACK_COVER);
                        // The image is stored without a copy, so every part that falls back to the
                        // default shares the one cached default image.
                        Subfolder.fileslist[i].bitmap = (Bitmap)img;
                        Subfolder.fileslist[i].NeedPin = IsNeedPin;
                    }

                    SubBW.ReportProgress(0, Subfolder.fileslist[i]);
                }

            }
        }


        /// <summary>
        /// 判斷獲取到的圖片，顯示在畫面上階層及計算讀取進度的處理
        /// </summary>
        /// <param name="index">讀取檔案進度累計數</param>
        /// <param name="myfile">讀取的檔案資料</param>
        private void LoadingPicBW(int index, Data.Mylistfile myfile)
        {
                // Runs on the cover worker thread. The file index is passed as the progress value
                // and the entry as the user state, which LoadingPic_ProgressChanged passes to the
                // view.
                LoadingPic.ReportProgress(index, myfile);
        }

        /// <summary>
        /// Music files are held back in tempmusic while the tree is walked. Callers append them
        /// after all other files of the card, so its music files follow its other files in scan
        /// order.
        /// </summary>
        private ArrayList distributemusic(FileInfo[] filesInfo)
        {
            // Returns the non-music files and moves the gau and mp3 files into tempmusic.
            ArrayList returnfile = new ArrayList();
            foreach (FileInfo item in filesInfo)
            {
                if (item.Extension.ToLower().Equals(DataPresenter.gau) || item.Extension.ToLower().Equals(DataPresenter.mp3))
                {
                    tempmusic.Add(item);
                }
                else
                    returnfile.Add(item);
            }
            return returnfile;
        }

        /// <summary>
        /// Walks a folder depth first: the files of this folder come before those of its
        /// subfolders, and music is held in tempmusic. For a root holding a.pdf and song.mp3, with
        /// b.gvi in a subfolder, the walk returns [a.pdf, b.gvi] and leaves [song.mp3] in
        /// tempmusic, so the caller ends with [a.pdf, b.gvi, song.mp3].
        /// </summary>
        private ArrayList Getpaths(System.IO.DirectoryInfo di)
        {
            ArrayList list = new ArrayList();
            ArrayList tempfiles = new ArrayList();

            // epub and gep are not checked against any flag, so they are always listed.
            foreach (string item in fileExtensions)
            {
                if (item.CompareTo("*.gvi") == 0 && !com.briveria.player.Program.MOVIE)
                    continue;
                if (item.CompareTo("*.avi") == 0 && !com.briveria.player.Program.MOVIE)
                    continue;
                if (item.CompareTo("*.pdf") == 0 && !com.briveria.player.Program.PDF)
                    continue;
                if (item.CompareTo("*.geb") == 0 && !com.briveria.player.Program.PDF)
                    continue;
                if (item.CompareTo("*.gau") == 0 && !com.briveria.player.Program.MUSIC)
                    continue;
                if (item.CompareTo("*.mp3") == 0 && !com.briveria.player.Program.MUSIC)
                    continue;
                if (item.CompareTo("*.swf") == 0 && !com.briveria.player.Program.FLASH)
                    continue;
                if (item.CompareTo("*.gfl") == 0 && !com.briveria.player.Program.FLASH)
                    continue;

                // GetFiles is outside the try, so an unreadable folder here throws to the caller,
                // which drops this folder alone.
                FileInfo[] files = di.GetFiles(item);
                list.AddRange(distributemusic(files));
            }

            DirectoryInfo[] dirs;

            try
            {
                dirs = di.GetDirectories();

                foreach (DirectoryInfo d in dirs)
                {
                    try
                    {
                        // A subfolder whose own file listing throws is skipped, and the walk goes
                        // on with the next subfolder.
                        tempfiles = Getpaths(d);
                    }
                    catch (Exception)
                    {
                        Console.WriteLine("ERROR2! ==> BAD file! directory = " + d.FullName);
                        continue;
                    }
                    if (tempfiles.Count > 0)
                    {
                        list.AddRange(tempfiles);
                    }
                }
                Console.WriteLine();
            }
            catch (Exception)
            {
                // When the subfolders cannot be listed, the files already found in this folder are
                // still returned.
                Console.WriteLine("ERROR2! ==> BAD file! directory = " + di.FullName);
            }

            return list;
        }

        /// <summary>
        /// Clears SDdrivers and refills it with the root names of the drives that pass the test
        /// below, so a removed card drops out on the next call.
        /// </summary>
        private void GetSDRoot()
        {
            DriveInfo[] allDrives = DriveInfo.GetDrives();
            this.SDdrivers.Clear();

            foreach (DriveInfo item in allDrives)
            {
                // Only ready removable drives accepted by SA.IsGSICard are treated as cards.
                if (item.IsReady && item.DriveType == DriveType.Removable && SA.IsGSICard(item.Name.ToString()))
                {
                    SDdrivers.Add(item.Name);
                }
            }
        }
        #endregion


        /// <summary>
        /// Fills Tempmatch from each drive with default covers only, without the metadata and cover
        /// reads of the full scan.
        /// </summary>
        private void GetTempfiles()
        {
            if (SDdrivers.Count > 0)
            {
                if (matchFiles.Count != 0)
                {
                    matchFiles.Clear();

                }
                foreach (string root in SDdrivers)
                {
                    this.getSDtemp(root);
                }
            }
            else
            {
                Tempmatch.Clear();
            }
        }


        /// <summary>
        /// GettempFiles fills Tempmatch as it walks, so that list is the result; the returned files
        /// are only converted.
        /// </summary>
        private void getSDtemp(string driverName)
        {
            System.IO.DirectoryInfo _dic = new System.IO.DirectoryInfo(driverName);
            Tempmatch.Clear();

            ArrayList temparray = GettempFiles(_dic);
            FileInfo[] filesInfo = (FileInfo[])temparray.ToArray(typeof(FileInfo));
            int count = Tempmatch.Count;
        }

        /// <summary>
        /// Builds default-cover entries for movie, PDF, epub and gep files in one folder tree.
        /// Music and flash patterns are still listed but get no entry, because no branch below
        /// covers them. The order of files is the same as in Getpaths, but music is not held back.
        /// </summary>
        private ArrayList GettempFiles(System.IO.DirectoryInfo di)
        {
            ArrayList list = new ArrayList();
            ArrayList tempfiles = new ArrayList();

            foreach (string item in fileExtensions)
            {
                if (item.CompareTo("*.gvi") == 0 && !com.briveria.player.Program.MOVIE)
                    continue;
                if (item.CompareTo("*.avi") == 0 && !com.briveria.player.Program.MOVIE)
                    continue;
                if (item.CompareTo("*.pdf") == 0 && !com.briveria.player.Program.PDF)
                    continue;
                if (item.CompareTo("*.geb") == 0 && !com.briveria.player.Program.PDF)
                    continue;

                // This call sits outside the try, so an unreadable folder throws to the caller,
                // which skips it.
                FileInfo[] files = di.GetFiles(item);

                try
                {
                    foreach (FileInfo file in files)
                    {
                        list.Add(file);

                        string filepath = file.FullName;

                        if (file.Extension.ToLower().Equals(DataPresenter.gvi))
                        {
                            System.Drawing.Image img = getdefaultcover(MovieType);
                            Data.Mylistfile temp1 = new Data.Mylistfile(filepath, new Bitmap(img) { Tag = img.Tag }, file.Name, MovieType, (string)img.Tag);
                            Tempmatch.Add(temp1);
                        }
                        else if (file.Extension.ToLower().Equals(DataPresenter.avi))
                        {
                            System.Drawing.Image img = getdefaultcover(AviType);
                            Data.Mylistfile temp1 = new Data.Mylistfile(filepath, new Bitmap(img) { Tag = img.Tag }, file.Name, AviType, (string)img.Tag);
                            Tempmatch.Add(temp1);
                        }
                        else if (file.Extension.ToLower().Equals(DataPresenter.pdf))
                        {
                            System.Drawing.Image img = getdefaultcover(PdfType);
                            Data.Mylistfile temp1 = new Data.Mylistfile(filepath, new Bitmap(img) { Tag = img.Tag }, file.Name, PdfType, (string)img.Tag);
                            Tempmatch.Add(temp1);
                        }
                        else if (file.Extension.ToLower().Equals(DataPresenter.geb))
                        {
                            System.Drawing.Image img = getdefaultcover(GebType);
                            Data.Mylistfile temp1 = new Data.Mylistfile(filepath, new Bitmap(img) { Tag = img.Tag }, file.Name, GebType, (string)img.Tag);
                            Tempmatch.Add(temp1);
                        }
                        else if (file.Extension.ToLower().Equals(DataPresenter.epub))
                        {
                            System.Drawing.Image img = getdefaultcover(EpubType);
                            Data.Mylistfile temp1 = new Data.Mylistfile(filepath, new Bitmap(img) { Tag = img.Tag }, file.Name, EpubType, (string)img.Tag);
                            Tempmatch.Add(temp1);
                        }
                        else if (file.Extension.ToLower().Equals(DataPresenter.gep))
                        {
                            System.Drawing.Image img = getdefaultcover(GepType);
                            Data.Mylistfile temp1 = new Data.Mylistfile(filepath, new Bitmap(img) { Tag = img.Tag }, file.Name, GepType, (string)img.Tag);
                            Tempmatch.Add(temp1);
                        }

                    }
                }
                catch (Exception e1)
                {
                    Console.WriteLine("ERROR ==> BAD file! directory = " + di.FullName);
                    Console.WriteLine(e1);
                }
            }

            DirectoryInfo[] dirs;

            try
            {
                dirs = di.GetDirectories();

                foreach (DirectoryInfo d in dirs)
                {
                    try
                    {
                        tempfiles = GettempFiles(d);
                    }
                    catch (Exception)
                    {
                        Console.WriteLine("ERROR2! ==> BAD file! directory = " + d.FullName);
                        continue;
                    }
                    if (tempfiles.Count > 0)
                    {
                        list.AddRange(tempfiles);
                    }
                }
            }
            catch (Exception)
            {
                Console.WriteLine("ERROR2! ==> BAD file! directory = " + di.FullName);
            }

            return list;
        }

        /// <summary>
        /// Collects the Tempmatch entries of each selected type, grouped in selection order and
        /// then in scan order. A type selected twice adds its entries twice.
        /// </summary>
        public List<Data.Mylistfile> temprarray(ArrayList selectarray)
        {
            List<Data.Mylistfile> list = new List<Data.Mylistfile>();
            foreach (string item in selectarray)
            {
                foreach (Data.Mylistfile file in Tempmatch)
                {
                    if (file.type.Equals(item.Substring(1)))
                    {
                        list.Add(file);
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// The order matters: the list is cleared, filesInfo is reset to an empty array, each drive
        /// is appended, and the cover worker starts once at the end. Without drives the list is
        /// only cleared, and nothing is sent to the view.
        /// </summary>
        private void Getmatchfiles()
        {
            if (SDdrivers.Count > 0)
            {
                if (matchFiles.Count != 0)
                {
                    matchFiles.Clear();
                }

                // Must be non-null before the first GetAllfilepath call, because InsertRange
                // throws on a null collection.
                filesInfo = new FileInfo[0];
                foreach (string root in SDdrivers)
                {
                    this.GetAllfilepath(root);
                }
                this.LoadingPicBW();
            }
            else
            {
                matchFiles.Clear();
            }
        }

        private void sortmediaArray()
        {
            // Sorts the movie, PDF, epub and flash arrays with myReverserClass; musicarray is left
            // in scan order.
            IComparer comper = new myReverserClass();
            moviearray.Sort(comper);
            pdfarray.Sort(comper);
            epubarray.Sort(comper);
            flasharray.Sort(comper);
        }

        private void reportBW(Data.Mylistfile myfile)
        {
            BW.ReportProgress(0, myfile);
        }

        /// <summary>
        /// 取得檔案的 metadata
        /// </summary>
        /// <param name="filepath">檔名</param>
        /// <param name="type">類型</param>
        /// <returns>metadata 集合</returns>
        private Collection<string> GetFileMetaData(string filepath, string type)
        {
            // For gep files the metadata item containing "title" is split on '|' and ';' and its
            // third piece becomes the only item. For example, "a|title;Name" gives "Name". If
            // several items match, the last one wins, because foreach keeps enumerating the
            // original collection. An item with fewer than three pieces throws, and startgetPic
            // then skips the file.
            Collection<string> metaData = null;

            metaData = SA.GetMetaData(filepath);

            if (metaData != null && metaData.Count > 0 && type.Equals(GepType))
            {
                foreach (string item in metaData)
                {
                    if (item.Contains("title"))
                    {
                        string[] tempStr = item.Split(new char[] { '|', ';' });
                        metaData = new Collection<string>();
                        metaData.Add(tempStr[2]);
                    }
                }
            }

            return metaData;
        }

        /// <summary>
        /// Builds or extends the ALL Media entry from the albums in media. If it is already in
        /// matchFiles, the songs of each album are appended to it. Otherwise a new entry is made
        /// with a resource image, all songs are gathered, its path and name are set to the first
        /// song, and it is added to matchFiles. Callers pass only a non-empty musicarray, which
        /// leaves songlist[0] with a song to read.
        /// </summary>
        private void SetAllmedia(ArrayList media)
        {
            bool isContain = false;

            if (allmediaarray == null)
            {
                allmediaarray = new ArrayList();
            }

            if (matchFiles.Contains(Allmedia))
            {
                isContain = true;
            }

            if (isContain)
            {
                foreach (Data.Mylistfile file in media)
                {
                    if (file.songlist != null)
                    {
                        Allmedia.songlist.AddRange(file.songlist);
                    }
                }
            }
            else
            {
                Bitmap tempbitmap = com.briveria.player.Properties.Resources.allmedia;
                Allmedia = new Data.Mylistfile(ALLMedia, new Bitmap(tempbitmap) { Tag = tempbitmap.Tag }, DataPresenter.GauType, (string)tempbitmap.Tag);

                foreach (Data.Mylistfile file in media)
                {
                    Allmedia.songlist.AddRange(file.songlist);
                }
                Allmedia.filepath = Allmedia.songlist[0];
                Allmedia.name = Allmedia.songlist[0];
                matchFiles.Add(Allmedia);
            }
        }

        /// <summary>
        /// Reorders matchFiles as ALL Media first, then series and music albums by album name, then
        /// single files by name, and returns the new order. Series and albums are recognised by an
        /// empty path or a songlist. The keys are sorted by the default string comparer, and
        /// matchFiles is rebuilt in this order so later index-based edits match what the view
        /// shows.
        /// </summary>
        public List<Data.Mylistfile> FolderFileAlphaSorting()
        {
            List<Data.Mylistfile> FolderList = new List<Data.Mylistfile>();
            if (matchFiles.Count == 0)
                return FolderList;
            List<Data.Mylistfile> AlbumList = new List<Data.Mylistfile>();
            List<Data.Mylistfile> movieList = new List<Data.Mylistfile>();

            SortedDictionary<string, int> AlbumDic = new SortedDictionary<string, int>();
            SortedDictionary<string, int> MovieDic = new SortedDictionary<string, int>();

            for (int i = 0; i < matchFiles.Count; i++)
            {
                Data.Mylistfile matchFilesInfo = (Data.Mylistfile)matchFiles[i];
                if (matchFilesInfo.albumname != null && matchFilesInfo.albumname.CompareTo(ALLMedia) == 0)
                {
                    FolderList.Add(matchFilesInfo);
                }
                else if (string.IsNullOrEmpty(matchFilesInfo.filepath) || matchFilesInfo.songlist != null)
                {
                    string tempname = (string)matchFilesInfo.albumname.Clone();
                    if (AlbumDic.ContainsKey(matchFilesInfo.albumname))
                    {
                        // A repeated name gets a suffix from the shared counter so that both
                        // entries are kept. For example, a second "a.pdf" becomes the key
                        // "a.pdf_1", which sorts right after "a.pdf".
                        tempname += "_" + ++name_count;
                    }
                    AlbumDic.Add(tempname, i);
                }
                else
                {
                    string tempname = (string)matchFilesInfo.name.Clone();
                    if (MovieDic.ContainsKey(matchFilesInfo.name))
                    {
                        tempname += "_" + ++name_count;
                    }
                    MovieDic.Add(tempname, i);
                }
            }

            foreach (KeyValuePair<string, int> item in AlbumDic)
            {
                AlbumList.Add((Data.Mylistfile)matchFiles[item.Value]);
            }

            foreach (KeyValuePair<string, int> item in MovieDic)
            {
                movieList.Add((Data.Mylistfile)matchFiles[item.Value]);
            }

            FolderList.AddRange(AlbumList);
            FolderList.AddRange(movieList);

            matchFiles.Clear();
            matchFiles.AddRange(FolderList);

            return FolderList;
        }

        /// <summary>
        /// Static, so it is shared by every instance and never reset; suffixes keep growing across
        /// sorts.
        /// </summary>
        static int name_count = 0;

        /// <summary>
        /// Refreshes SDdrivers as a side effect, then counts the files on each drive with an
        /// explicit stack of folders instead of recursion.
        /// </summary>
        public int getProgressbarvalue()
        {
            this.GetSDRoot();
            int fileCount = 0;
            for (int i = 0; i < SDdrivers.Count; i++)
            {
                // Counts every file on every card, not only the media types scanned. A folder that
                // cannot be read, such as a system folder, is left out, as the scan leaves it out.
                Stack<string> folders = new Stack<string>();
                folders.Push(SDdrivers[i].ToString());
                while (folders.Count > 0)
                {
                    string folder = folders.Pop();
                    try
                    {
                        fileCount += Directory.GetFiles(folder).Length;
                        foreach (string sub in Directory.GetDirectories(folder))
                        {
                            folders.Push(sub);
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                }
            }
            return fileCount;
        }

        /// <summary>
        /// Form size last given to SetViewinfo. SaveData passes it to the store, and it is an empty
        /// Size if SetViewinfo was never called.
        /// </summary>
        Size formsize = new Size();

        public void SetViewinfo(Size _formsize)
        {
            formsize = _formsize;
        }



        /// <summary>
        /// Default cover, built once by getdefaultcover and then shared. getCoverPic sets its Tag,
        /// and one SubBW path stores it without copying.
        /// </summary>
        Image defultImg;
        /// <summary>
        /// Box that fitsize scales covers to.
        /// </summary>
        int parentWidth = 148;
        int parentHeight = 152;

        /// <summary>
        /// 取得封面圖Bitmap
        /// </summary>
        /// <param name="path">檔名</param>
        /// <param name="type">類型</param>
        /// <returns>封面圖Bitmap</returns>
        private Image getCoverPic(string path, string type, SA.COVER_TYPE coverType)
        {
            bool IsNeedPin = false;

            return getCoverPic(path, type, ref IsNeedPin, coverType);
        }

        /// <summary>
        /// Returns the cover from the metadata call, or the default cover when that call gives
        /// null; the default is then tagged "defaultcover" so callers copy the tag into the entry.
        /// A FileNotFoundException also gives the default, but without setting the tag here. Other
        /// exceptions go to the caller, which in startgetPic skips the file.
        /// </summary>
        private Image getCoverPic(string path, string type, ref bool isNeedPin, SA.COVER_TYPE coverType)
        {
            Image result;

            try
            {
                result = SA.GetPicMetaData(path, ref isNeedPin, coverType);

                if (result == null)
                {
                    result = this.getdefaultcover(type);
                    result.Tag = "defaultcover";
                }
            }
            catch (FileNotFoundException)
            {
                result = this.getdefaultcover(type);
            }

            return result;
        }

        /// <summary>
        /// The type does not affect the result; every type gets the same cached image. The resource
        /// image is disposed once fitsize has drawn a separate bitmap from it.
        /// </summary>
        private Image getdefaultcover(string type)
        {
            if (defultImg == null)
            {
                Image img = com.briveria.player.Properties.Resources.defaultPic;
                defultImg = fitsize(img);
                img.Dispose();
            }
            return defultImg;
        }

        /// <summary>
        /// Scales by the smaller of the width and height ratios to the box, so one side matches the
        /// box and the other is at least as large. A 296x456 image gives 29600 / 148 = 200, so 2.0,
        /// and 45600 / 152 = 300, so 3.0; the ratio 2.0 yields 148x228. Integer division truncates
        /// the ratios to hundredths: a width of 300 gives 2.02, and 300 / 2.02 = 148.5 becomes 148.
        /// </summary>
        private Bitmap fitsize(Image img)
        {
            double ratio_width = img.Width * 100 / parentWidth * 0.01;
            double ratio_height = img.Height * 100 / parentHeight * 0.01;
            double ratio = Math.Min(ratio_width, ratio_height);
            Bitmap returnimg = new Bitmap((int)(img.Width / ratio), (int)(img.Height / ratio));

            // The Graphics object is disposed once the image is drawn; the bitmap itself is
            // returned to the caller.
            Graphics g = Graphics.FromImage(returnimg);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.DrawImage(img, new Rectangle(0, 0, returnimg.Width, returnimg.Height));
            g.Dispose();
            return returnimg;

        }

        /// <summary>
        /// Starts deleting the series from storage on a separate worker and does not wait for it.
        /// It then removes the first matchFiles entry with that album name and an empty path (a
        /// series holder) and returns a copy of the list. Music albums have a path, so this search
        /// never removes them.
        /// </summary>
        public List<Data.Mylistfile> DeleteSDFolder(string album_name, Data.Mylistfile dfolder)
        {
            // BW 刪除存在SD卡檔案
            BackgroundWorker deleteWorker = new BackgroundWorker();
            deleteWorker.DoWork += new DoWorkEventHandler(deleteWorker_DoWork);
            deleteWorker.RunWorkerAsync(dfolder);
            for (int i = 0; i < matchFiles.Count; i++)
            {
                if (album_name.Equals((matchFiles[i] as Data.Mylistfile).albumname) && string.IsNullOrEmpty((matchFiles[i] as Data.Mylistfile).filepath))
                {
                    int index = matchFiles.IndexOf(matchFiles[i]);
                    matchFiles.RemoveAt(index);
                    break;
                }
            }

            return GetMatchFiles();
        }

        /// <summary>
        /// Copies the references into a typed list; the entries themselves are shared with
        /// matchFiles.
        /// </summary>
        public List<Data.Mylistfile> GetMatchFiles()
        {
            List<Data.Mylistfile> dataList = new List<Data.Mylistfile>();
            for (int i = 0; i < matchFiles.Count; i++)
            {
                dataList.Add((Data.Mylistfile)matchFiles[i]);
            }
            return dataList;
        }

        /// <summary>
        /// newIndex counts positions after the removal. For [A, B, C, D], oldIndex 0 and newIndex 2
        /// give [B, C, D] and then [B, C, A, D].
        /// </summary>
        public List<Data.Mylistfile> InsertMatchFiles(int oldIndex, int newIndex)
        {
            object data = matchFiles[oldIndex];
            matchFiles.RemoveAt(oldIndex);
            matchFiles.Insert(newIndex, data);
            return GetMatchFiles();
        }

        /// <summary>
        /// Runs on the delete worker thread, so the removal in storage can finish after
        /// DeleteSDFolder has already returned.
        /// </summary>
        private void deleteWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            myData.removeFolders(e.Argument as Data.Mylistfile);

        }

        /// <summary>
        /// The series whose part DeleteSDFile last cleared, or null if no part has been cleared
        /// yet.
        /// </summary>
        public Data.Mylistfile Getfolerfile
        {
            get { return folderfile; }
        }

        public List<Data.Mylistfile> DeleteSDFile(string filepath)
        {
            // The file is removed from storage first; the list is then updated and a copy
            // returned.
            myData.removeFile(filepath);

            for (int i = 0; i < matchFiles.Count; i++)
            {
                // For a series only the matching part slot is cleared, and the series is kept in
                // folderfile for Getfolerfile. A single file or album whose path matches is removed
                // from the list; ALL Media, whose path is its first song's, is not that entry.
                if ((matchFiles[i] as Data.Mylistfile).filepath != null && (matchFiles[i] as Data.Mylistfile).filepath.Equals("") && (matchFiles[i] as Data.Mylistfile).fileslist.Length > 0)
                {
                    // Only the first slot with this path is cleared in each series, but the outer
                    // loop goes on checking the other entries.
                    for (int j = 0; j < (matchFiles[i] as Data.Mylistfile).fileslist.Length; j++)
                    {
                        if ((matchFiles[i] as Data.Mylistfile).fileslist[j] != null
                            && (matchFiles[i] as Data.Mylistfile).fileslist[j].filepath != null)
                        {
                            if ((matchFiles[i] as Data.Mylistfile).fileslist[j].filepath.Equals(filepath))
                            {
                                (matchFiles[i] as Data.Mylistfile).fileslist[j] = null;
                                folderfile = matchFiles[i] as Data.Mylistfile;
                                break;
                            }
                        }
                    }
                }
                else if (!ALLMedia.Equals((matchFiles[i] as Data.Mylistfile).albumname) && (matchFiles[i] as Data.Mylistfile).filepath.Equals(filepath))
                {
                    int index = matchFiles.IndexOf(matchFiles[i]);
                    matchFiles.RemoveAt(index);
                    break;
                }
            }



            return GetMatchFiles();
        }

        /// <summary>
        /// Removing the old entry first makes SetAllmedia create a fresh one from the current
        /// musicarray instead of appending songs to the old entry again.
        /// </summary>
        public void UpdateAllmedia()
        {
            if (matchFiles.Contains(Allmedia))
            {
                matchFiles.Remove(Allmedia);
            }

            // SetAllmedia adds the rebuilt entry to the list itself.
            if (musicarray.Count > 0)
            {
                SetAllmedia(musicarray);
            }
        }

        Data.Mylistfile folderfile;

        /// <summary>
        /// Removes the first album in musicarray whose own path equals filepath; an album's path is
        /// that of the song that created it. A path matching another song of the album leaves
        /// musicarray unchanged. UpdateAllmedia rebuilds ALL Media from what remains.
        /// </summary>
        public void removefilemusicarray(string filepath)
        {
            if (musicarray.Contains(Allmedia))
            {
                musicarray.Remove(Allmedia);
            }

            for (int i = 0; i < musicarray.Count; i++)
            {
                if ((musicarray[i] as Data.Mylistfile).filepath.Equals(filepath))
                {
                    int index = musicarray.IndexOf(musicarray[i]);
                    musicarray.RemoveAt(index);
                    break;
                }
            }
        }

        ArrayList allmediaarray;
        /// <summary>
        /// The one ALL Media entry. It is null until SetAllmedia first creates it and is replaced
        /// whenever UpdateAllmedia rebuilds it.
        /// </summary>
        Data.Mylistfile Allmedia;

        public ArrayList Seletedtype;
        #endregion
    }
}
