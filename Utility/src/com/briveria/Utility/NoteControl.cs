/*
 * Hosts a note text box with confirm, exit and show/hide/manage buttons, and forwards each button
 * release to the INoteControl given at construction. For PDF players the callbacks receive the
 * clicked control as sender; for EPUB players they receive this NoteControl. CheckText turns
 * percentage text into the Opacity value read through transparency, falling back to text recorded
 * by transparentTb_MouseUp.
 */
using System;
using System.Xml.XPath;
using System.Windows.Forms;
using System.Drawing;
using com.briveria.Utility.Properties;

namespace com.briveria.Utility
{
    public partial class NoteControl : UserControl
    {
        public enum PlayerType
        {
            PDF,
            EPUB
        };

        /// <summary>
        /// Receives every button callback; both constructors set it.
        /// </summary>
        INoteControl control;
        /// <summary>
        /// Decides which object the confirm and cancel callbacks are given.
        /// </summary>
        PlayerType playertype;
        public bool Openslider=true;
        int Opacity;
        string OldOpacity;
        public NoteControl(INoteControl _control, PlayerType type)
        {
            InitializeComponent();
            playertype = type;
            control = _control;
        }
        /// <summary>
        /// Same as the other constructor, but also fills the note text box with content.
        /// </summary>
        public NoteControl(INoteControl _control, string content, PlayerType type)
        {
            InitializeComponent();
            control = _control;
            playertype = type;
            Notetb.Text = content;
        }
        private void Exit_Click(object sender, EventArgs e)
        {
            switch (playertype)
            {
                // For PDF the sender is the Exit picture box; for EPUB this control is passed
                // instead.
                case PlayerType.PDF: control.CancelBt_Click(sender); break;
                case PlayerType.EPUB:control.CancelBt_Click(this);break; 
            }
        }
        public int transparency
        { get { return Opacity; } }

        /// <summary>
        /// Drops everything from the last '%' on, parses the rest and caps values above 100 at 100:
        /// "75%" gives 75, and "150" gives 100. If parsing fails, OldOpacity is used when it
        /// parses; otherwise Opacity keeps its previous value. For example, "abc" with OldOpacity
        /// "40" gives 40. The result is stored in Opacity as well as returned.
        /// </summary>
        int CheckText(string tbcontent)
        {
            string Checkcontent;

            int pidx = tbcontent.LastIndexOf('%');
            if (pidx < 0) Checkcontent = tbcontent;
            else
                Checkcontent = tbcontent.Substring(0, pidx);

            try
            {
                Opacity = int.Parse(Checkcontent);
                if (Opacity > 100)
                {
                    Opacity = 100;
                }
            }
            catch
            {
                int old;
                if (int.TryParse(OldOpacity, out old))
                    Opacity = old;
            }

            return Opacity;
        }
        /// <summary>
        /// Stores the box text without its last '%' part as the fallback CheckText uses; "60%"
        /// stores "60".
        /// </summary>
        private void transparentTb_MouseUp(object sender, MouseEventArgs e)
        {
            int pidx = (sender as TextBox).Text.LastIndexOf('%');
            if (pidx < 0)
                OldOpacity = (sender as TextBox).Text;
            else
                OldOpacity = (sender as TextBox).Text.Substring(0, pidx);
        }
        private void DisplayBt_MouseDown(object sender, MouseEventArgs e)
        {
            Displaylb.BackColor = Color.FromArgb(160, 160, 160);
        }
        private void DisplayBt_MouseUp(object sender, MouseEventArgs e)
        {
            Displaylb.BackColor = Color.White;
            control.DisplayNote();
        }
        /// <summary>
        /// Pressing the label also runs the picture-box handler, passing null event args, which
        /// that handler does not read.
        /// </summary>
        private void Displaylb_MouseDown(object sender, MouseEventArgs e)
        {
            (sender as Label).BackColor = Color.FromArgb(160, 160, 160);
            DisplayBt_MouseDown(DisplayBt, null);
        }
        private void Displaylb_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as Label).BackColor = Color.White;
            DisplayBt_MouseUp(DisplayBt, null);
        }
        private void HideBt_MouseDown(object sender, MouseEventArgs e)
        {
            Hidelb.BackColor = Color.FromArgb(160, 160, 160);
        }
        private void HideBt_MouseUp(object sender, MouseEventArgs e)
        {
            Hidelb.BackColor = Color.White;
            control.HideNote();
        }
        private void Hidelb_MouseDown(object sender, MouseEventArgs e)
        {
            (sender as Label).BackColor = Color.FromArgb(160, 160, 160);
            HideBt_MouseDown(HideBt, null);
        }
        private void Hidelb_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as Label).BackColor = Color.White;
            HideBt_MouseUp(HideBt, null);
        }
        private void ManageBt_MouseDown(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// Disabling the button first stops further releases from calling ManageNote until other
        /// code enables it again.
        /// </summary>
        private void ManageBt_MouseUp(object sender, MouseEventArgs e)
        {
            ManageBt.Enabled = false;
            control.ManageNote();
        }
        private void ConfirmBt_MouseDown(object sender, MouseEventArgs e)
        {
            (sender as Button).BackgroundImage = Resources.confirmPress;
        }
        /// <summary>
        /// Restores the normal image, then passes the button for PDF or this control for EPUB to
        /// ConfirmBt_Click.
        /// </summary>
        private void ConfirmBt_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as Button).BackgroundImage = Resources.ConfirmNormal;
            switch (playertype)
            {
                case PlayerType.PDF: control.ConfirmBt_Click(sender); break;
                case PlayerType.EPUB: control.ConfirmBt_Click(this); break;
            }
        }
        private void CancelBt_MouseDown(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// Uses the same sender choice as Exit_Click.
        /// </summary>
        private void CancelBt_MouseUp(object sender, MouseEventArgs e)
        {
            switch (playertype)
            {
                case PlayerType.PDF: control.CancelBt_Click(sender); break;
                case PlayerType.EPUB: control.CancelBt_Click(this); break;
            }
        }

    }
}
