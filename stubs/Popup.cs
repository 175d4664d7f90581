// Stand-in for the Popup control (namespace Support.UI) that the CheckBoxComboBox drop-down of the
// main program uses: a ToolStripDropDown hosting one control, and NativeMethods.HIWORD.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Support.UI
{
    public class Popup : ToolStripDropDown
    {
        private Control content;
        private ToolStripControlHost host;
        private DateTime lastClosedTimeStamp = DateTime.MinValue;

        public Popup(Control content)
        {
            this.content = content;
            AutoSize = false;
            Padding = Padding.Empty;
            host = new ToolStripControlHost(content);
            host.AutoSize = false;
            host.Margin = Padding.Empty;
            host.Padding = Padding.Empty;
            Items.Add(host);
            Size = content.Size;
        }

        /// <summary>When the popup last closed; a click that closed it should not reopen it.</summary>
        public DateTime LastClosedTimeStamp
        {
            get { return lastClosedTimeStamp; }
        }

        /// <summary>Shows the popup under the control, as wide as it.</summary>
        public void Show(Control control)
        {
            Width = control.Width;
            Show(control, 0, control.Height);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (host != null)
            {
                host.Size = new Size(Width - Padding.Horizontal, Height - Padding.Vertical);
            }
        }

        protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
        {
            lastClosedTimeStamp = DateTime.Now;
            base.OnClosed(e);
        }
    }

    public static class NativeMethods
    {
        /// <summary>The high 16 bits of a message parameter.</summary>
        public static int HIWORD(IntPtr n)
        {
            return (int)(((long)n >> 16) & 0xFFFF);
        }
    }
}
