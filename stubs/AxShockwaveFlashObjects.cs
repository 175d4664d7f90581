// Stand-in for the Shockwave Flash ActiveX control (AxShockwaveFlashObjects.AxShockwaveFlash), which cannot be
// had here. A plain control: Mono's AxHost.State keeps none of the bytes it is given, so the movie cannot be read;
// it shows nothing, knows no frames and raises no ready-state change, so a movie runs until the user stops it.
using System;
using System.Windows.Forms;

namespace AxShockwaveFlashObjects
{
    public class _IShockwaveFlashEvents_OnReadyStateChangeEvent
    {
        public int newState;

        public _IShockwaveFlashEvents_OnReadyStateChangeEvent(int newState)
        {
            this.newState = newState;
        }
    }

    public delegate void _IShockwaveFlashEvents_OnReadyStateChangeEventHandler(object sender, _IShockwaveFlashEvents_OnReadyStateChangeEvent e);

    public class AxShockwaveFlash : Control
    {
        public event _IShockwaveFlashEvents_OnReadyStateChangeEventHandler OnReadyStateChange;

        public AxHost.State OcxState { get; set; }

        public int TotalFrames
        {
            get { return 0; }
        }

        public int FrameNum
        {
            get { return 0; }
        }

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
