/*
 * Two interfaces describe a Flash playback panel. IDisplayControl is the public surface a host
 * form uses to embed the panel, attach callbacks for errors, finished playback, path updates,
 * logging and UI text, and drive playback by file path. IFlashControl is an internal set of
 * player-control operations.
 */
using System.Drawing;
using System.Windows.Forms;

namespace com.briveria.FlashDisplayPanel
{
     public interface IDisplayControl
    {
        UserControl FlashDisplayPanel { get; }

        Form mainform { get; set; }

        FlashDisplayPanelLauncher.FlashErrorCode FlashError { get; set; }

        FlashDisplayPanelLauncher.PlayFinish PlayFinish { get; set; }

        FlashDisplayPanelLauncher.SimpleDelegate UpdatePlayingPath { get; set; }

        FlashDisplayPanelLauncher.SimpleDelegate Log { get; set; }

        FlashDisplayPanelLauncher.GetUIString GetUIstring { get; set; }

        int FlashVolume { get; set; }

        void Flash_LocationChange();

        void Play(string filepath);
        void Stop();
        void Pause();

    }

    internal interface IFlashControl
    {
        /// <summary>
        /// The result is a non-generic ArrayList, so callers must cast each element.
        /// </summary>
        System.Collections.ArrayList GetplayTime();

        Bitmap Btplayclick();

        Bitmap Mute();

        void vol_valueChange(int value);

        void tbFSProgress_valueChange(int value);

        void tbFSProgress_Stopdrag();

        void Stop();

        void Pause();

        void Next();

        void Previous();

        void volFormvisable();

        void volFormhide();

        void Fillscreen();

    }

}
