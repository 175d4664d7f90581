using System;
using System.Windows.Forms;

namespace com.briveria.player
{
    /// <summary>
    /// A label whose text scrolls to the left: every Interval milliseconds after Start() the first
    /// character moves to the end, until Stop().
    /// </summary>
    public class ScrollingTextControl : Label
    {
        private Timer scrollTimer = new Timer();

        public ScrollingTextControl()
        {
            scrollTimer.Tick += new EventHandler(scrollTimer_Tick);
        }

        public int Interval
        {
            get { return scrollTimer.Interval; }
            set { scrollTimer.Interval = value; }
        }

        public void Start()
        {
            scrollTimer.Start();
        }

        public void Stop()
        {
            scrollTimer.Stop();
        }

        private void scrollTimer_Tick(object sender, EventArgs e)
        {
            if (Text.Length > 1)
            {
                Text = Text.Substring(1) + Text[0];
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                scrollTimer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
