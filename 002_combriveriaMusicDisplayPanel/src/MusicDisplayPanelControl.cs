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
        bool GetLyricState();
        /// <summary>
        /// Receives the VolumeControl slider value, 0–100.
        /// </summary>
        void vol_valueChange(int value);        
        void tbFSProgress_valueChange(int value);
        void tbFSProgress_Stopdrag();
        void Stop();        
        void Pause();
        void Next();
        void Preview();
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
