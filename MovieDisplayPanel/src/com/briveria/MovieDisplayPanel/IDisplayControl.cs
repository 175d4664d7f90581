using System.Collections.Generic;
using System.Windows.Forms;

namespace com.briveria.MovieDisplayPanel
{
    /// <summary>
    /// Host-facing contract: the host sets mainform and the callback delegates, then drives
    /// playback through Play and Stop.
    /// </summary>
    public interface IDisplayControl
    {
        UserControl MovieDisplayPanel { get; }

        Form mainform { get; set; }

        MovieDisplayPanelLauncher.MovieErrorCode MovieError { get; set; }

        MovieDisplayPanelLauncher.PlayFinish PlayFinish { get; set; }

        MovieDisplayPanelLauncher.SimpleDelegate UpdatePlayingPath { get; set; }

        MovieDisplayPanelLauncher.SimpleDelegate Log { get; set; }

        MovieDisplayPanelLauncher.GetUIString GetUIstring { get; set; }

        int MovieVolume { get; set; }

        void Movie_LocationChange();

        void Play(string filepath, List<string> MovieList, int CurrentIndex);
        void Stop();
    }
}
