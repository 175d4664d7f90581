/*
 * Plays a file through the same FFQlay player at a fixed volume of 60, and reports or sets the
 * position as a fraction of the duration. The duration is read once per clip and cached until
 * Stop.
 */
using System.Drawing;
using System.Windows.Forms;
using com.briveria.MusicDisplayPanel;
namespace com.briveria.MusicDisplayPanel
{
    public class SoundbookLauncher
    {    
        private static double Duration = 0;
        public static void Play(string filepath, Control panel, Size size)
        {                       
            FFQlay.FFQLAY_start(filepath, panel.Handle, size.Width, size.Height, 60);            
        }        
        public static void Stop()
        {
            FFQlay.FFQLAY_stop();
            Duration = 0;
        }
        public static void Pause()
        {
            FFQlay.FFQLAY_pause();
        }
        public static int GetplayerState()
        {
            return FFQlay.FFQLAY_get_play_state();  
        }
        /// <summary>
        /// Returns the position divided by the duration: 30 s into a 120 s clip gives 0.25. Returns
        /// -1 when the player reports a negative duration or position.
        /// </summary>
        public static double GetPosition()
        {
            if (Duration <= 0)
            {
                Duration = FFQlay.FFQLAY_get_duration();
            }
            double position = FFQlay.FFQLAY_get_position();
            if (Duration < 0 || position < 0)
            {
                return -1;
            }
            else
            {
                return (FFQlay.FFQLAY_get_position() / Duration);
            }
        }
        
        /// <summary>
        /// Takes a fraction: 0.5 of a 200 s clip seeks to 100 s.
        /// </summary>
        public static void SetPosition(double _position)
        {
            if (Duration == 0)
            {
                Duration = FFQlay.FFQLAY_get_duration();
            }
            FFQlay.FFQLAY_set_position(Duration * _position);
        }
    }
}
