using System;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using com.briveria.MACTrackBarLib;
using com.briveria.MusicDisplayPanel.Properties;
namespace com.briveria.MusicDisplayPanel
{
    #region Internal Control Content
    /// <summary>
    /// Callbacks the panel's own pop-ups use to reach it. VolumeControl calls vol_valueChange,
    /// volFormvisable and volFormhide.
    /// </summary>
    internal interface IInternalControl
    {
        System.Collections.ArrayList GetplayTime();
        Bitmap Btplayclick();
        void Mute();
        bool UpdateRandomState();
        int GetLoopState();
        bool ToggleLyricState();
        /// <summary>
        /// Receives the VolumeControl slider value, 0–100.
        /// </summary>
        void vol_valueChange(int value);        
        void tbFSProgress_valueChange(int value);
        void tbFSProgress_Stopdrag();
        void Stop();        
        void Pause();
        void Next();
        void Previous();
        /// <summary>
        /// Called on slider hover; volFormhide is called on mouse leave.
        /// </summary>
        void volFormvisable();
        void volFormhide();     
        void Fillscreen();
        int GetplayerState();        
        void PlayFinish();
        void Play(string filepath);        
        void SetRandomList();
        void SetLoopmode();
        void gridselectchange(object sender);
        void griddoubleclick(object sender);
        void Resize(int Width,int Height);       
    }
    #endregion
    #region IMusicControl
    /// <summary>
    /// Public contract for the host. The playlist lists, album picture and album name are set-only,
    /// so the host pushes them and cannot read them back.
    /// </summary>
    public interface IMusicControl
    {
        MusicDisplayPanelLauncher.MusicErrorCode musicError { get; set; }
        UserControl MusicDisplayPanel { get; }
        Form mainform { get; set; }
        List<string> albumList { set; }
        List<string> NameList { set; }
        List<string> TimeList { set; }
        List<string> AlbumList { set; }
        Bitmap albumpic { set; }
        string AlbumName { set; }
        int Volume { get; set; }
        bool isRandom { get; set; }
        int Loopmode { get; set; }
       /// <summary>
       /// Invoked with the random flag, loop mode, the name, time and album lists, and the volume.
       /// </summary>
       MusicDisplayPanelLauncher.PlayFinish PlayFinish { get; set; }
       MusicDisplayPanelLauncher.SimpleDelegate UpdatePlayingPath { get; set; }
       MusicDisplayPanelLauncher.SimpleDelegate Log { get; set; }
        MusicDisplayPanelLauncher.GetUIString GetUIstring { get; set; }
        void Music_LocationChange();
        void Play(string filepath);
        void Stop();
        void Pause();        
    }
  
    #endregion
}
namespace com.briveria.MusicDisplayPanel
{
    #region MusicDisplayPanelControl
    /// <summary>
    /// Plays the songs of an album through FFQlay and keeps three views in step with it: the
    /// playlist panel, the floating control bar and the volume pop-up. The forms are only hidden,
    /// never closed, because closing either of them exits the application.
    /// </summary>
    class MusicDisplayPanelControl : IMusicControl, IInternalControl
    {
        const int Defultvol = 60;
        private MusicDisplayPanelLauncher.MusicErrorCode error = MusicDisplayPanelLauncher.MusicErrorCode.errNone;
        private readonly MusicDisplayPanel musicDisplayPanel;
        private readonly MusicControl musiccontrol;
        private readonly VolumeControl volform;
        private Form _mainform;

        private List<string> songList = new List<string>();
        private List<string> nameList;
        private List<string> timeList;
        private List<string> albumNameList;
        private List<int> randomList;
        private int CurrentIndex;
        private string filepath = "";
        private int volume = Defultvol;
        private bool isVolumeMute;
        private bool random;
        private int loopmode = 1;
        private bool isLyricOpen;
        private double clipDuration;
        private bool isDrag;
        private int seekValue;
        private Timer timerProgress;
        private Timer volTimer;
        private ArrayList temparray = new ArrayList();

        internal MusicDisplayPanelControl()
        {
            musicDisplayPanel = new MusicDisplayPanel(this);
            musiccontrol = new MusicControl(this);
            volform = new VolumeControl(this);
            volform.Owner = musiccontrol;
            timerProgress = new Timer();
            timerProgress.Interval = 500;
            timerProgress.Tick += new EventHandler(timerProgress_Tick);
            volTimer = new Timer();
            volTimer.Interval = 800;
            volTimer.Tick += new EventHandler(volTimer_Tick);
        }

        #region IMusicControl
        public MusicDisplayPanelLauncher.MusicErrorCode musicError
        {
            get { return error; }
            set { error = value; }
        }

        public UserControl MusicDisplayPanel
        {
            get { return musicDisplayPanel; }
        }

        public Form mainform
        {
            get { return _mainform; }
            set { _mainform = value; }
        }

        /// <summary>
        /// The song paths of the album. Setting them fills the playlist, from the cached lists when
        /// the host gave them for as many songs, otherwise from Tools.LaunchMP3Metadata, and starts
        /// the first song.
        /// </summary>
        public List<string> albumList
        {
            set
            {
                songList = value ?? new List<string>();
                error = MusicDisplayPanelLauncher.MusicErrorCode.errNone;
                bool cached = nameList != null && timeList != null && albumNameList != null
                    && nameList.Count == songList.Count && timeList.Count == songList.Count && albumNameList.Count == songList.Count;
                if (!cached)
                {
                    nameList = new List<string>();
                    timeList = new List<string>();
                    albumNameList = new List<string>();
                    foreach (string song in songList)
                    {
                        nameList.Add(System.IO.Path.GetFileNameWithoutExtension(song));
                        timeList.Add("");
                        albumNameList.Add("");
                    }
                }
                FillList();
                if (!cached)
                {
                    foreach (string song in songList)
                    {
                        Tools.LaunchMP3Metadata(song, new Tools.SimpleDelegate(MetadataCallback));
                    }
                }
                randomList = null;
                if (songList.Count > 0)
                {
                    Play(songList[0]);
                }
            }
        }

        public List<string> NameList
        {
            set { nameList = value; }
        }

        public List<string> TimeList
        {
            set { timeList = value; }
        }

        public List<string> AlbumList
        {
            set { albumNameList = value; }
        }

        public Bitmap albumpic
        {
            set { musicDisplayPanel.AlbumPic.Image = value ?? Resources.defultplayicon; }
        }

        public string AlbumName
        {
            set { musicDisplayPanel.Albumname.Text = value; }
        }

        /// <summary>
        /// A negative volume (nothing saved yet) gives the default.
        /// </summary>
        public int Volume
        {
            get { return volume; }
            set
            {
                volform.volprogressbar.Value = value < 0 ? Defultvol : value;
                vol_valueChange(volform.volprogressbar.Value);
            }
        }

        public bool isRandom
        {
            get { return random; }
            set
            {
                random = value;
                SetRandomList();
                musiccontrol.Randombtn.Image = random ? Resources.Random_btn_Pressed : Resources.Random_btn_Normal;
            }
        }

        /// <summary>
        /// 1 none, 2 all, 3 one; anything else (nothing saved yet) is none.
        /// </summary>
        public int Loopmode
        {
            get { return loopmode; }
            set
            {
                loopmode = (value == 2 || value == 3) ? value : 1;
                switch (loopmode)
                {
                    case 1:
                        musiccontrol.Loopbtn.Image = Resources.LoopNone_btn_Normal;
                        break;
                    case 2:
                        musiccontrol.Loopbtn.Image = Resources.LoopAll_btn_Normal;
                        break;
                    case 3:
                        musiccontrol.Loopbtn.Image = Resources.LoopOne_btn_Normal;
                        break;
                }
            }
        }

        public static MusicDisplayPanelLauncher.PlayFinish playfinish;
        public MusicDisplayPanelLauncher.PlayFinish PlayFinish
        {
            get { return playfinish; }
            set { playfinish = value; }
        }
        public static MusicDisplayPanelLauncher.SimpleDelegate updatePath;
        public MusicDisplayPanelLauncher.SimpleDelegate UpdatePlayingPath
        {
            get { return updatePath; }
            set { updatePath = value; }
        }
        public static MusicDisplayPanelLauncher.SimpleDelegate log;
        public MusicDisplayPanelLauncher.SimpleDelegate Log
        {
            get { return log; }
            set { log = value; }
        }
        public static MusicDisplayPanelLauncher.GetUIString getUIString;
        public MusicDisplayPanelLauncher.GetUIString GetUIstring
        {
            get { return getUIString; }
            set { getUIString = value; }
        }

        public void Music_LocationChange()
        {
            Resize(musicDisplayPanel.Width, musicDisplayPanel.Height);
        }

        /// <summary>
        /// Plays one song of the album at the current volume and shows the bar at the bottom of
        /// the panel. A song the player cannot open sets errDamaged.
        /// </summary>
        public void Play(string _filepath)
        {
            try
            {
                filepath = _filepath;
                CurrentIndex = songList.IndexOf(filepath);
                if (UpdatePlayingPath != null)
                {
                    UpdatePlayingPath(filepath);
                }
                FFQlay.FFQLAY_start(filepath, musicDisplayPanel.Handle, musicDisplayPanel.Width, musicDisplayPanel.Height, isVolumeMute ? 0 : volume);
                clipDuration = 0;
                if (FFQlay.FFQLAY_get_play_state() == (int)FFQlay.PlayState.Error)
                {
                    error = MusicDisplayPanelLauncher.MusicErrorCode.errDamaged;
                }
                if (CurrentIndex >= 0 && CurrentIndex < musicDisplayPanel.Mylist.Rows.Count)
                {
                    musicDisplayPanel.Mylist.Rows[CurrentIndex].Selected = true;
                }
                musiccontrol.songName.Text = nameList != null && CurrentIndex >= 0 && CurrentIndex < nameList.Count ? nameList[CurrentIndex] : System.IO.Path.GetFileNameWithoutExtension(filepath);
                musiccontrol.timelb.Text = "0:00/0:00";
                musiccontrol.tbprogressBar.Value = 0;
                musiccontrol.tbprogressBar.Enabled = true;
                musiccontrol.Musicplay.Image = Resources.FSCP_Btn_Pause_Normal;
                if (isLyricOpen)
                {
                    musicDisplayPanel.LB.Text = SA.GetLyric(filepath);
                }
                if (!musiccontrol.Visible)
                {
                    musiccontrol.Owner = mainform;
                    musiccontrol.Visible = true;
                    musiccontrol.controlpanel.Visible = true;
                    musiccontrol.songName.Visible = true;
                    musiccontrol.lyricbtn.Visible = true;
                    musiccontrol.btnExit.Visible = true;
                }
                Resize(musicDisplayPanel.Width, musicDisplayPanel.Height);
                timerProgress.Enabled = true;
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
        /// Leaves the album: stops the song, hides the bar and hands the settings and lists back.
        /// </summary>
        public void Stop()
        {
            try
            {
                timerProgress.Enabled = false;
                FFQlay.FFQLAY_stop();
                volform.Visible = false;
                musiccontrol.Visible = false;
                if (isLyricOpen)
                {
                    ToggleLyricState();
                }
            }
            catch (Exception ex)
            {
                if (log != null)
                {
                    log(ex);
                }
            }
            ((IInternalControl)this).PlayFinish();
        }

        /// <summary>
        /// FFQLAY_pause both pauses and resumes.
        /// </summary>
        public void Pause()
        {
            FFQlay.FFQLAY_pause();
        }
        #endregion

        #region IInternalControl
        /// <summary>
        /// Hands the random flag, loop mode, lists and volume to the host. The lists are given
        /// away, so the next album starts new ones. The error is reset only after the handler
        /// runs, so the host reports errDamaged once and then opens covers again.
        /// </summary>
        void IInternalControl.PlayFinish()
        {
            List<string> names = nameList;
            List<string> times = timeList;
            List<string> albums = albumNameList;
            nameList = null;
            timeList = null;
            albumNameList = null;
            if (playfinish != null)
            {
                playfinish(random, loopmode, names, times, albums, volume);
            }
            error = MusicDisplayPanelLauncher.MusicErrorCode.errNone;
        }

        public int GetplayerState()
        {
            return FFQlay.FFQLAY_get_play_state();
        }

        /// <summary>
        /// Returns the image of the action now available: play while paused, pause while playing.
        /// A stopped player starts the current song again.
        /// </summary>
        public Bitmap Btplayclick()
        {
            FFQlay.PlayState state = (FFQlay.PlayState)FFQlay.FFQLAY_get_play_state();
            if (state == FFQlay.PlayState.Playing)
            {
                Pause();
                return Resources.FSCP_Btn_Play_Normal;
            }
            if (state == FFQlay.PlayState.Paused)
            {
                Pause();
                return Resources.FSCP_Btn_Pause_Normal;
            }
            if (songList.Count > 0)
            {
                Play(songList[CurrentIndex < 0 ? 0 : CurrentIndex]);
            }
            return Resources.FSCP_Btn_Pause_Normal;
        }

        /// <summary>
        /// Unmuting gives back the slider's volume.
        /// </summary>
        public void Mute()
        {
            isVolumeMute = !isVolumeMute;
            FFQlay.FFQLAY_set_volume(isVolumeMute ? 0 : volume);
            musiccontrol.MusicMute.Image = isVolumeMute ? Resources.FSCP_Btn_Mute_Normal : Resources.FSCP_Btn_Unmute_Normal;
        }

        /// <summary>
        /// The slider value, 0-100. 0 counts as muted.
        /// </summary>
        public void vol_valueChange(int value)
        {
            volume = value;
            isVolumeMute = value == 0;
            FFQlay.FFQLAY_set_volume(volume);
            musiccontrol.MusicMute.Image = isVolumeMute ? Resources.FSCP_Btn_Mute_Normal : Resources.FSCP_Btn_Unmute_Normal;
        }

        /// <summary>
        /// While the slider is dragged the bar stops following the song and shows the time
        /// dragged to; the seek happens when the drag ends.
        /// </summary>
        public void tbFSProgress_valueChange(int value)
        {
            isDrag = true;
            seekValue = value;
            if (clipDuration <= 0)
            {
                clipDuration = FFQlay.FFQLAY_get_duration();
            }
            if (clipDuration > 0)
            {
                musiccontrol.timelb.Text = ConvertDurationString(value * clipDuration / musiccontrol.tbprogressBar.Maximum) + "/" + ConvertDurationString(clipDuration);
            }
        }

        public void tbFSProgress_Stopdrag()
        {
            if (isDrag && clipDuration > 0)
            {
                FFQlay.FFQLAY_set_position(seekValue * clipDuration / musiccontrol.tbprogressBar.Maximum);
            }
            isDrag = false;
        }

        /// <summary>
        /// The next song in the playing order (the random list when random is on), wrapping at the
        /// end.
        /// </summary>
        public void Next()
        {
            if (songList.Count > 0)
            {
                Play(songList[GetOrderIndex(1)]);
            }
        }

        public void Previous()
        {
            if (songList.Count > 0)
            {
                Play(songList[GetOrderIndex(-1)]);
            }
        }

        /// <summary>
        /// Toggles random and returns the new state.
        /// </summary>
        public bool UpdateRandomState()
        {
            random = !random;
            return random;
        }

        /// <summary>
        /// With random on, a shuffled order of the songs that starts with the current one.
        /// </summary>
        public void SetRandomList()
        {
            if (!random)
            {
                randomList = null;
                return;
            }
            Random rnd = new Random();
            randomList = new List<int>();
            for (int i = 0; i < songList.Count; i++)
            {
                if (i != CurrentIndex)
                {
                    randomList.Insert(rnd.Next(randomList.Count + 1), i);
                }
            }
            if (CurrentIndex >= 0 && CurrentIndex < songList.Count)
            {
                randomList.Insert(0, CurrentIndex);
            }
        }

        public int GetLoopState()
        {
            return loopmode;
        }

        /// <summary>
        /// none, all, one, none...
        /// </summary>
        public void SetLoopmode()
        {
            loopmode = loopmode % 3 + 1;
        }

        /// <summary>
        /// Toggles the lyric view over the playlist, filled from the playing song's lyrics, and
        /// returns whether it is open.
        /// </summary>
        public bool ToggleLyricState()
        {
            isLyricOpen = !isLyricOpen;
            if (isLyricOpen)
            {
                musicDisplayPanel.LB.Text = SA.GetLyric(filepath);
            }
            musicDisplayPanel.borderpanel.Visible = isLyricOpen;
            musicDisplayPanel.Mylist.Visible = !isLyricOpen;
            return isLyricOpen;
        }

        /// <summary>
        /// Shows the pop-up above the mute button.
        /// </summary>
        public void volFormvisable()
        {
            volTimer.Enabled = false;
            Point tempLocation = musiccontrol.MusicMute.PointToScreen(new Point(0, 0));
            volform.Location = new Point(tempLocation.X + (musiccontrol.MusicMute.Width - volform.Width) / 2, tempLocation.Y - volform.Height);
            volform.Visible = true;
        }

        /// <summary>
        /// Hides the pop-up a moment later, so the pointer can move from the button onto it.
        /// </summary>
        public void volFormhide()
        {
            volTimer.Enabled = true;
        }

        /// <summary>
        /// The music panel has no full screen.
        /// </summary>
        public void Fillscreen()
        {
        }

        /// <summary>
        /// A click only selects the row.
        /// </summary>
        public void gridselectchange(object sender)
        {
        }

        /// <summary>
        /// Plays the song of the double-clicked row.
        /// </summary>
        public void griddoubleclick(object sender)
        {
            DataGridView grid = sender as DataGridView;
            if (grid != null && grid.CurrentRow != null && grid.CurrentRow.Index < songList.Count)
            {
                Play(songList[grid.CurrentRow.Index]);
            }
        }

        /// <summary>
        /// Pins the bar to the bottom edge of the panel, as wide as the panel.
        /// </summary>
        public void Resize(int Width, int Height)
        {
            if (musiccontrol == null || volform == null || !musicDisplayPanel.IsHandleCreated)
            {
                return;
            }
            Point panelLocate = musicDisplayPanel.PointToScreen(new Point(0, 0));
            musiccontrol.Width = Width;
            musiccontrol.Location = new Point(panelLocate.X, panelLocate.Y + Height - musiccontrol.Height);
            volform.Visible = false;
        }

        /// <summary>
        /// Returns [progress, duration] as "m:ss" and moves the bar's slider, unless it is being
        /// dragged.
        /// </summary>
        public ArrayList GetplayTime()
        {
            temparray.Clear();
            if (clipDuration <= 0)
            {
                clipDuration = FFQlay.FFQLAY_get_duration();
            }
            double position = FFQlay.FFQLAY_get_position();
            if (clipDuration <= 0 || position < 0)
            {
                temparray.Add(ConvertDurationString(0));
                temparray.Add(ConvertDurationString(0));
                return temparray;
            }
            temparray.Add(ConvertDurationString(position));
            temparray.Add(ConvertDurationString(clipDuration));
            if (!isDrag)
            {
                int value = (int)(position * musiccontrol.tbprogressBar.Maximum / clipDuration);
                musiccontrol.tbprogressBar.Value = Math.Min(value, musiccontrol.tbprogressBar.Maximum);
            }
            return temparray;
        }
        #endregion

        /// <summary>
        /// The row of the playlist: index, name and time.
        /// </summary>
        private void FillList()
        {
            DataGridView grid = musicDisplayPanel.Mylist;
            if (grid.Columns.Count == 0)
            {
                grid.Columns.Add("index", "");
                grid.Columns.Add("name", getUIString != null ? getUIString("NAME") : "");
                grid.Columns.Add("time", getUIString != null ? getUIString("TOTALTIME") : "");
                grid.Columns[0].Width = 50;
                grid.Columns[2].Width = 100;
            }
            grid.Rows.Clear();
            for (int i = 0; i < songList.Count; i++)
            {
                grid.Rows.Add((i + 1).ToString(), nameList[i], timeList[i]);
            }
        }

        /// <summary>
        /// [title, duration in seconds, artist, album, genre, path] of one song.
        /// </summary>
        private void MetadataCallback(object obj)
        {
            System.Collections.ObjectModel.Collection<string> metadata = obj as System.Collections.ObjectModel.Collection<string>;
            if (metadata == null || nameList == null)
            {
                return;
            }
            int index = songList.IndexOf(metadata[(int)Tools.MP3METADATA_FIELD.FILEPATH]);
            if (index < 0 || index >= nameList.Count)
            {
                return;
            }
            int seconds;
            nameList[index] = metadata[(int)Tools.MP3METADATA_FIELD.TITLE];
            timeList[index] = ConvertDurationString(int.TryParse(metadata[(int)Tools.MP3METADATA_FIELD.DURATION], out seconds) ? seconds : 0);
            albumNameList[index] = metadata[(int)Tools.MP3METADATA_FIELD.ALBUM];
            if (index < musicDisplayPanel.Mylist.Rows.Count)
            {
                musicDisplayPanel.Mylist.Rows[index].Cells[1].Value = nameList[index];
                musicDisplayPanel.Mylist.Rows[index].Cells[2].Value = timeList[index];
            }
            if (index == CurrentIndex)
            {
                musiccontrol.songName.Text = nameList[index];
            }
        }

        /// <summary>
        /// Where the current song stands in the playing order: the random list when random is on.
        /// </summary>
        private int GetOrderPosition()
        {
            return (random && randomList != null && randomList.Count == songList.Count) ? randomList.IndexOf(CurrentIndex) : CurrentIndex;
        }

        /// <summary>
        /// The song step places away in the playing order, wrapping around.
        /// </summary>
        private int GetOrderIndex(int step)
        {
            int count = songList.Count;
            int pos = ((GetOrderPosition() + step) % count + count) % count;
            return (random && randomList != null && randomList.Count == count) ? randomList[pos] : pos;
        }

        /// <summary>
        /// Follows the song on the bar; at its end the loop mode picks what plays next: the same
        /// song (one), the next wrapping round (all), or the next until the album ends (none).
        /// </summary>
        private void timerProgress_Tick(object sender, EventArgs e)
        {
            try
            {
                FFQlay.PlayState state = (FFQlay.PlayState)FFQlay.FFQLAY_get_play_state();
                if (state == FFQlay.PlayState.Stopped)
                {
                    if (loopmode == 3)
                    {
                        Play(filepath);
                    }
                    else if (loopmode == 2 || GetOrderPosition() < songList.Count - 1)
                    {
                        Next();
                    }
                    else
                    {
                        // The album is over: the first song waits for the play button.
                        timerProgress.Enabled = false;
                        CurrentIndex = GetOrderIndex(1);
                        filepath = songList[CurrentIndex];
                        musiccontrol.Musicplay.Image = Resources.FSCP_Btn_Play_Normal;
                        musiccontrol.timelb.Text = "0:00/0:00";
                        musiccontrol.tbprogressBar.Value = 0;
                    }
                    return;
                }
                if (state == FFQlay.PlayState.Error)
                {
                    timerProgress.Enabled = false;
                    return;
                }
                ArrayList times = GetplayTime();
                if (!isDrag)
                {
                    musiccontrol.timelb.Text = times[0] + "/" + times[1];
                }
            }
            catch (Exception ex)
            {
                if (log != null)
                {
                    log(ex);
                }
            }
        }

        void volTimer_Tick(object sender, EventArgs e)
        {
            volTimer.Enabled = false;
            if (!volform.Bounds.Contains(Cursor.Position))
            {
                volform.Visible = false;
            }
        }

        /// <summary>
        /// Whole seconds as "m:ss", or "h:mm:ss" from an hour on: 75 gives "1:15".
        /// </summary>
        private static string ConvertDurationString(double time)
        {
            int all = (int)Math.Round(time);
            if (all >= 3600)
            {
                return string.Format("{0}:{1:00}:{2:00}", all / 3600, all % 3600 / 60, all % 60);
            }
            return string.Format("{0}:{1:00}", all / 60, all % 60);
        }
    }
    #endregion
}
