// Stand-in for FFQlay, the wrapper of the native ffqlay video/audio player (used by the Movie and Music panels).
// It draws nothing: it opens the file (TagLibSharp reads its duration) or reports Error, keeps the play state and
// the position by the clock, reaches Stopped at the end, and, like the player, posts the mouse moves and clicks
// over the window it plays in to that window's parent as WM_USER messages.
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;

public class FFQlay
{
    public enum PlayState
    {
        None = 0,
        Playing = 1,
        Paused = 2,
        Abort = 3,
        Stopped = 4,
        Error = 5,
    };

    public const int WM_USER_MOUSE_DOWN = 0x0400 + 64;
    public const int WM_USER_MOUSE_MOVE = 0x0400 + 65;

    // Before any start the player reports Stopped, so a first start is allowed (Mainform's music button).
    private static PlayState state = PlayState.Stopped;
    private static double duration = -1;
    private static double basePosition = 0;
    private static readonly Stopwatch clock = new Stopwatch();
    private static int volume;
    private static Control window;

    public static void FFQLAY_start(string file, IntPtr hwnd, int width, int height, int _volume)
    {
        FFQLAY_stop();
        volume = _volume;
        basePosition = 0;
        try
        {
            using (TagLib.File media = TagLib.File.Create(file))
            {
                duration = media.Properties.Duration.TotalSeconds;
            }
        }
        catch (Exception)
        {
            duration = -1;
            state = PlayState.Error;
            return;
        }
        window = Control.FromHandle(hwnd);
        if (window != null)
        {
            window.MouseMove += window_MouseMove;
            window.MouseDown += window_MouseDown;
        }
        state = PlayState.Playing;
        clock.Restart();
    }

    public static void FFQLAY_pause()
    {
        if (FFQLAY_get_play_state() == (int)PlayState.Playing)
        {
            basePosition += clock.Elapsed.TotalSeconds;
            clock.Reset();
            state = PlayState.Paused;
        }
        else if (state == PlayState.Paused)
        {
            state = PlayState.Playing;
            clock.Restart();
        }
    }

    public static void FFQLAY_stop()
    {
        if (window != null)
        {
            window.MouseMove -= window_MouseMove;
            window.MouseDown -= window_MouseDown;
            window = null;
        }
        clock.Reset();
        basePosition = 0;
        if (state == PlayState.Playing || state == PlayState.Paused)
        {
            state = PlayState.Stopped;
        }
    }

    public static int FFQLAY_get_play_state()
    {
        if (state == PlayState.Playing && basePosition + clock.Elapsed.TotalSeconds >= duration)
        {
            FFQLAY_stop();
        }
        return (int)state;
    }

    public static double FFQLAY_get_duration()
    {
        return duration;
    }

    /// <summary>
    /// Seconds from the start while playing or paused; -1 otherwise.
    /// </summary>
    public static double FFQLAY_get_position()
    {
        FFQLAY_get_play_state();
        if (state != PlayState.Playing && state != PlayState.Paused)
        {
            return -1;
        }
        return Math.Min(basePosition + clock.Elapsed.TotalSeconds, duration);
    }

    public static void FFQLAY_set_position(double position)
    {
        if (state != PlayState.Playing && state != PlayState.Paused)
        {
            return;
        }
        basePosition = Math.Max(0, Math.Min(position, duration));
        if (state == PlayState.Playing)
        {
            clock.Restart();
        }
    }

    public static void FFQLAY_set_volume(int _volume)
    {
        volume = _volume;
    }

    public static void FFQLAY_resize(int width, int height, int flag)
    {
    }

    private static void window_MouseMove(object sender, MouseEventArgs e)
    {
        Post((Control)sender, WM_USER_MOUSE_MOVE);
    }

    private static void window_MouseDown(object sender, MouseEventArgs e)
    {
        Post((Control)sender, WM_USER_MOUSE_DOWN);
    }

    /// <summary>
    /// Queues the message to the window procedure of the control's current parent.
    /// </summary>
    private static void Post(Control control, int msg)
    {
        Control parent = control.Parent;
        if (parent == null || !parent.IsHandleCreated)
        {
            return;
        }
        parent.BeginInvoke((MethodInvoker)delegate
        {
            if (parent.IsDisposed)
            {
                return;
            }
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            wndProc.Invoke(parent, new object[] { Message.Create(parent.Handle, msg, IntPtr.Zero, IntPtr.Zero) });
        });
    }
}
