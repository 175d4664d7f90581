/*
 * Puts a translucent, borderless strip of buttons and text boxes over the reader and passes each
 * click or key to the IEPUBControl given to the constructor. The constructor builds the controls,
 * then gives every button a flat, transparent look so only its image shows. Each handler except
 * Exit first asks control.toolbarCanUsed and then makes one or two calls on the control. The font
 * button also adds any items waiting from Setfonts into the control's font menu. The public flags
 * and the CurrentViewMode setter are written from outside.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace com.briveria.EpubDisplayPanel
{
    /// <summary>
    /// The reader's toolbar, a small borderless form laid over the bottom of the panel. It only
    /// forwards clicks and keys to the IEPUBControl given to the constructor and keeps the pressed
    /// state of its toggle buttons, which the control resets.
    /// </summary>
    public class EPUBDisplayToolBar : Form
    {
        /// <summary>
        /// The view the reader reports: one page or two pages side by side.
        /// </summary>
        public enum ViewMode
        {
            Single = 1,
            Both = 2
        }

        /// <summary>
        /// Every handler calls this without a null check, so the constructor needs a non-null
        /// control or the first click throws.
        /// </summary>
        private IEPUBControl control;
        /// <summary>
        /// Written through CurrentViewMode. It starts as Single, which matches the page box
        /// starting out editable.
        /// </summary>
        private ViewMode viewmode = ViewMode.Single;
        /// <summary>
        /// Items waiting to be merged into the font menu, or null when none wait.
        /// fontselectbt_MouseDown consumes them and sets the field back to null.
        /// </summary>
        private List<ToolStripItem> fonts = null;

        /// <summary>
        /// These four flags match the pressed images of BtnNote, Btnbackcolor, Btnfontcolor and
        /// BtnHighLight. Whoever clears a flag must also put back the button's normal image, or the
        /// flag and the picture disagree.
        /// </summary>
        public bool Isaddnote = false;
        public bool backcolor = false;
        public bool fontcolor = false;
        public bool Ishighlight = false;
        /// <summary>
        /// Set to true by FormClosed and never set back in this class, so once it is true this
        /// instance stays closed.
        /// </summary>
        public bool toolbarclose = false;

        public EPUBDisplayToolBar(IEPUBControl _control)
        {
            // Must run before the loop, because barbgpanel and its buttons are created there.
            InitializeComponent();
            control = _control;

            // Only the direct children of barbgpanel are visited. All sixteen buttons sit there,
            // and the is-test skips the three text boxes.
            foreach (Control ctl in barbgpanel.Controls)
            {
                if (ctl is Button)
                {
                    this.setbtnstyle((ctl as Button));
                }
            }
        }

        /// <summary>
        /// Font items the control loaded while the font menu was pressed; they join the menu the
        /// next time it opens.
        /// </summary>
        public List<ToolStripItem> Setfonts
        {
            set
            {
                // Replaces any list still waiting. Items from an earlier set that were never
                // merged are dropped, not appended.
                fonts = value;
            }
        }

        public ViewMode CurrentViewMode
        {
            set
            {
                // Stored first, so the ReadOnly test below uses the new mode.
                viewmode = value;
                // Two-page view shows no position, so the page box takes no input there.
                TBPageNumber.ReadOnly = (viewmode == ViewMode.Both);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form

        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and Dispose skips the
        /// container.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.Button BtnPageView;
        private System.Windows.Forms.Button BtnThumbnail;
        private System.Windows.Forms.Button BtnZoomOut;
        private System.Windows.Forms.Button BtnZoomIn;
        private System.Windows.Forms.Button BtnFirstPage;
        private System.Windows.Forms.Button BtnPreviousPage;
        private System.Windows.Forms.Button BtnNextPage;
        private System.Windows.Forms.Button BtnLastPage;
        public System.Windows.Forms.Button Btnfontcolor;
        public System.Windows.Forms.Button Btnbackcolor;
        public System.Windows.Forms.Button BtnHighLight;
        public System.Windows.Forms.Button BtnNote;
        public System.Windows.Forms.Button Btnmusic;
        private System.Windows.Forms.Button BtnFullScreen;
        private System.Windows.Forms.Button Exit;
        public System.Windows.Forms.Button fontselectbt;
        public System.Windows.Forms.TextBox tbfont;
        public System.Windows.Forms.TextBox Fonttypetb;
        public System.Windows.Forms.TextBox TBPageNumber;
        public barpanel barbgpanel;

        private void InitializeComponent()
        {
            this.BtnPageView = new System.Windows.Forms.Button();
            this.BtnThumbnail = new System.Windows.Forms.Button();
            this.BtnZoomOut = new System.Windows.Forms.Button();
            this.BtnZoomIn = new System.Windows.Forms.Button();
            this.BtnFirstPage = new System.Windows.Forms.Button();
            this.BtnPreviousPage = new System.Windows.Forms.Button();
            this.BtnNextPage = new System.Windows.Forms.Button();
            this.BtnLastPage = new System.Windows.Forms.Button();
            this.Btnfontcolor = new System.Windows.Forms.Button();
            this.Btnbackcolor = new System.Windows.Forms.Button();
            this.BtnHighLight = new System.Windows.Forms.Button();
            this.BtnNote = new System.Windows.Forms.Button();
            this.Btnmusic = new System.Windows.Forms.Button();
            this.BtnFullScreen = new System.Windows.Forms.Button();
            this.Exit = new System.Windows.Forms.Button();
            this.fontselectbt = new System.Windows.Forms.Button();
            this.tbfont = new System.Windows.Forms.TextBox();
            this.Fonttypetb = new System.Windows.Forms.TextBox();
            this.TBPageNumber = new System.Windows.Forms.TextBox();
            this.barbgpanel = new barpanel();
            this.barbgpanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // BtnPageView
            // 
            this.BtnPageView.Image = global::com.briveria.EpubDisplayPanel.Properties.Resources.EDCOnePageNormal;
            this.BtnPageView.Location = new System.Drawing.Point(10, 1);
            this.BtnPageView.Name = "BtnPageView";
            this.BtnPageView.Size = new System.Drawing.Size(27, 31);
            this.BtnPageView.TabStop = false;
            this.BtnPageView.Click += new System.EventHandler(this.BtnPageView_Click);
            // 
            // BtnThumbnail
            // 
            this.BtnThumbnail.Image = global::com.briveria.EpubDisplayPanel.Properties.Resources.EDCThumbnailNormal;
            this.BtnThumbnail.Location = new System.Drawing.Point(37, 1);
            this.BtnThumbnail.Name = "BtnThumbnail";
            this.BtnThumbnail.Size = new System.Drawing.Size(29, 31);
            this.BtnThumbnail.TabStop = false;
            this.BtnThumbnail.Click += new System.EventHandler(this.BtnThumbnail_Click);
            // 
            // BtnZoomOut
            // 
            this.BtnZoomOut.Image = global::com.briveria.EpubDisplayPanel.Properties.Resources.EDCZoomOutBtnNormal;
            this.BtnZoomOut.Location = new System.Drawing.Point(76, 1);
            this.BtnZoomOut.Name = "BtnZoomOut";
            this.BtnZoomOut.Size = new System.Drawing.Size(31, 31);
            this.BtnZoomOut.TabStop = false;
            this.BtnZoomOut.Click += new System.EventHandler(this.BtnZoomOut_Click);
            // 
            // BtnZoomIn
            // 
            this.BtnZoomIn.Image = global::com.briveria.EpubDisplayPanel.Properties.Resources.EDCZoomInBtnNormal;
            this.BtnZoomIn.Location = new System.Drawing.Point(150, 1);
            this.BtnZoomIn.Name = "BtnZoomIn";
            this.BtnZoomIn.Size = new System.Drawing.Size(32, 31);
            this.BtnZoomIn.TabStop = false;
            this.BtnZoomIn.Click += new System.EventHandler(this.BtnZoomIn_Click);
            // 
            // BtnFirstPage
            // 
            this.BtnFirstPage.Image = global::com.briveria.EpubDisplayPanel.Properties.Resources.EDCFirstPageBtnNormal;
            this.BtnFirstPage.Location = new System.Drawing.Point(330, 1);
            this.BtnFirstPage.Name = "BtnFirstPage";
            this.BtnFirstPage.Size = new System.Drawing.Size(31, 31);
            this.BtnFirstPage.TabStop = false;
            this.BtnFirstPage.Click += new System.EventHandler(this.BtnFirstPage_Click);
            // 
            // BtnPreviousPage
            // 
            this.BtnPreviousPage.Image = global::com.briveria.EpubDisplayPanel.Properties.Resources.EDCPreviousPageBtnNormal;
            this.BtnPreviousPage.Location = new System.Drawing.Point(362, 1);
            this.BtnPreviousPage.Name = "BtnPreviousPage";
            this.BtnPreviousPage.Size = new System.Drawing.Size(31, 31);
            this.BtnPreviousPage.TabStop = false;
            this.BtnPreviousPage.Click += new System.EventHandler(this.BtnPreviousPage_Click);
            // 
            // BtnNextPage
            // 
            this.BtnNextPage.Image = global::com.briveria.EpubDisplayPanel.Properties.Resources.EDCNextPageBtnNormal;
            this.BtnNextPage.Location = new System.Drawing.Point(456, 1);
            this.BtnNextPage.Name = "BtnNextPage";
            this.BtnNextPage.Size = new System.Drawing.Size(31, 31);
            this.BtnNextPage.TabStop = false;
            this.BtnNextPage.Click += new System.EventHandler(this.BtnNextPage_Click);
            // 
            // BtnLastPage
            // 
            this.BtnLastPage.Image = global::com.briveria.EpubDisplayPanel.Properties.Resources.EDCLastPageBtnNormal;
            this.BtnLastPage.Location = new System.Drawing.Point(488, 1);
            this.BtnLastPage.Name = "BtnLastPage";
            this.BtnLastPage.Size = new System.Drawing.Size(31, 31);
            this.BtnLastPage.TabStop = false;
            this.BtnLastPage.Click += new System.EventHandler(this.BtnLastPage_Click);
            // 
            // Btnfontcolor
            // 
            this.Btnfontcolor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Btnfontcolor.Image = global::com.briveria.EpubDisplayPanel.Properties.Resources.Btnfontcolor_normal;
            this.Btnfontcolor.Location = new System.Drawing.Point(530, 1);
            this.Btnfontcolor.Name = "Btnfontcolor";
            this.Btnfontcolor.Size = new System.Drawing.Size(31, 31);
            this.Btnfontcolor.TabStop = false;
            this.Btnfontcolor.Click += new System.EventHandler(this.Btnfontcolor_Click);
            // 
            // Btnbackcolor
            // 
            this.Btnbackcolor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Btnbackcolor.Image = global::com.briveria.EpubDisplayPanel.Properties.Resources.Btnbackcolor_normal;
            this.Btnbackcolor.Location = new System.Drawing.Point(562, 1);
            this.Btnbackcolor.Name = "Btnbackcolor";
            this.Btnbackcolor.Size = new System.Drawing.Size(31, 31);
            this.Btnbackcolor.TabStop = false;
            this.Btnbackcolor.Click += new System.EventHandler(this.Btnbackcolor_Click);
            // 
            // BtnHighLight
            // 
            this.BtnHighLight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnHighLight.Image = global::com.briveria.EpubDisplayPanel.Properties.Resources.EDCHighLightBtnNormal;
            this.BtnHighLight.Location = new System.Drawing.Point(594, 1);
            this.BtnHighLight.Name = "BtnHighLight";
            this.BtnHighLight.Size = new System.Drawing.Size(34, 31);
            this.BtnHighLight.TabStop = false;
            this.BtnHighLight.Click += new System.EventHandler(this.BtnHighLight_Click);
            // 
            // BtnNote
            // 
            this.BtnNote.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnNote.Image = global::com.briveria.EpubDisplayPanel.Properties.Resources.EDCNoteBtnNormal;
            this.BtnNote.Location = new System.Drawing.Point(629, 1);
            this.BtnNote.Name = "BtnNote";
            this.BtnNote.Size = new System.Drawing.Size(34, 31);
            this.BtnNote.TabStop = false;
            this.BtnNote.Click += new System.EventHandler(this.BtnNote_Click);
            // 
            // Btnmusic
            // 
            this.Btnmusic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Btnmusic.Image = global::com.briveria.EpubDisplayPanel.Properties.Resources.music_normal;
            this.Btnmusic.Location = new System.Drawing.Point(664, 1);
            this.Btnmusic.Name = "Btnmusic";
            this.Btnmusic.Size = new System.Drawing.Size(31, 31);
            this.Btnmusic.TabStop = false;
            this.Btnmusic.Click += new System.EventHandler(this.Btnmusic_Click);
            // 
            // BtnFullScreen
            // 
            this.BtnFullScreen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnFullScreen.Image = global::com.briveria.EpubDisplayPanel.Properties.Resources.EDCFullScreenBtnNormal;
            this.BtnFullScreen.Location = new System.Drawing.Point(696, 1);
            this.BtnFullScreen.Name = "BtnFullScreen";
            this.BtnFullScreen.Size = new System.Drawing.Size(32, 31);
            this.BtnFullScreen.TabStop = false;
            this.BtnFullScreen.Click += new System.EventHandler(this.BtnFullScreen_Click);
            // 
            // Exit
            // 
            this.Exit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Exit.Image = global::com.briveria.EpubDisplayPanel.Properties.Resources.ToolbarbtnNormal;
            this.Exit.Location = new System.Drawing.Point(729, 1);
            this.Exit.Name = "Exit";
            this.Exit.Size = new System.Drawing.Size(31, 31);
            this.Exit.TabStop = false;
            this.Exit.Click += new System.EventHandler(this.Exit_Click);
            // 
            // fontselectbt
            // 
            this.fontselectbt.Image = global::com.briveria.EpubDisplayPanel.Properties.Resources.EDCComboboxBtnNormal;
            this.fontselectbt.Location = new System.Drawing.Point(301, 9);
            this.fontselectbt.Name = "fontselectbt";
            this.fontselectbt.Size = new System.Drawing.Size(14, 14);
            this.fontselectbt.TabStop = false;
            this.fontselectbt.MouseDown += new System.Windows.Forms.MouseEventHandler(this.fontselectbt_MouseDown);
            // 
            // tbfont
            // 
            this.tbfont.Location = new System.Drawing.Point(108, 6);
            this.tbfont.Name = "tbfont";
            this.tbfont.Size = new System.Drawing.Size(40, 20);
            this.tbfont.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tbfont.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbfont_KeyDown);
            // 
            // Fonttypetb
            // 
            this.Fonttypetb.Location = new System.Drawing.Point(190, 6);
            this.Fonttypetb.Name = "Fonttypetb";
            this.Fonttypetb.Size = new System.Drawing.Size(110, 20);
            this.Fonttypetb.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Fonttypetb.ReadOnly = true;
            // 
            // TBPageNumber
            // 
            this.TBPageNumber.Location = new System.Drawing.Point(394, 6);
            this.TBPageNumber.Name = "TBPageNumber";
            this.TBPageNumber.Size = new System.Drawing.Size(60, 20);
            this.TBPageNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TBPageNumber.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TBPageNumber_KeyDown);
            // 
            // barbgpanel
            // 
            this.barbgpanel.BackgroundImage = global::com.briveria.EpubDisplayPanel.Properties.Resources.toolbarbg;
            this.barbgpanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.barbgpanel.Controls.Add(this.TBPageNumber);
            this.barbgpanel.Controls.Add(this.Fonttypetb);
            this.barbgpanel.Controls.Add(this.tbfont);
            this.barbgpanel.Controls.Add(this.fontselectbt);
            this.barbgpanel.Controls.Add(this.Exit);
            this.barbgpanel.Controls.Add(this.BtnFullScreen);
            this.barbgpanel.Controls.Add(this.Btnmusic);
            this.barbgpanel.Controls.Add(this.BtnNote);
            this.barbgpanel.Controls.Add(this.BtnHighLight);
            this.barbgpanel.Controls.Add(this.Btnbackcolor);
            this.barbgpanel.Controls.Add(this.Btnfontcolor);
            this.barbgpanel.Controls.Add(this.BtnLastPage);
            this.barbgpanel.Controls.Add(this.BtnNextPage);
            this.barbgpanel.Controls.Add(this.BtnPreviousPage);
            this.barbgpanel.Controls.Add(this.BtnFirstPage);
            this.barbgpanel.Controls.Add(this.BtnZoomIn);
            this.barbgpanel.Controls.Add(this.BtnZoomOut);
            this.barbgpanel.Controls.Add(this.BtnThumbnail);
            this.barbgpanel.Controls.Add(this.BtnPageView);
            this.barbgpanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.barbgpanel.Location = new System.Drawing.Point(0, 0);
            this.barbgpanel.Name = "barbgpanel";
            this.barbgpanel.Size = new System.Drawing.Size(764, 34);
            // 
            // EPUBDisplayToolBar
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(764, 34);
            this.Controls.Add(this.barbgpanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimumSize = new System.Drawing.Size(764, 34);
            this.Name = "EPUBDisplayToolBar";
            this.Opacity = 0.8D;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "EPUBDisplayToolBar";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.EPUBDisplayToolBar_FormClosed);
            this.barbgpanel.ResumeLayout(false);
            this.barbgpanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// A flat style with zero border and transparent hover and press colours removes the button
        /// chrome. Over barbgpanel's stretched background, only the button image is drawn.
        /// </summary>
        private void setbtnstyle(Button btn)
        {
            btn.BackColor = System.Drawing.Color.Transparent;
            btn.Cursor = System.Windows.Forms.Cursors.Hand;
            btn.Margin = new System.Windows.Forms.Padding(0);
            btn.FlatAppearance.BorderSize = 0;
            btn.FlatAppearance.CheckedBackColor = System.Drawing.Color.Transparent;
            btn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            btn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            btn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        }

        #region Buttons

        // Until the reader has started (toolbarCanUsed) the buttons do nothing; only Exit works.

        private void BtnPageView_Click(object sender, EventArgs e)
        {
            if (!control.toolbarCanUsed())
            {
                return;
            }
            control.BtnPageView_Click(true);
        }

        private void BtnThumbnail_Click(object sender, EventArgs e)
        {
            if (!control.toolbarCanUsed())
            {
                return;
            }
            control.Openthumb();
        }

        private void BtnZoomOut_Click(object sender, EventArgs e)
        {
            if (!control.toolbarCanUsed())
            {
                return;
            }
            control.ZoomOut();
        }

        private void BtnZoomIn_Click(object sender, EventArgs e)
        {
            if (!control.toolbarCanUsed())
            {
                return;
            }
            control.ZoomIn();
        }

        private void tbfont_KeyDown(object sender, KeyEventArgs e)
        {
            if (!control.toolbarCanUsed())
            {
                return;
            }
            // The key event is handed over unchanged. This handler neither reads the text nor
            // marks the key handled, so tbfont still takes the keystroke unless the control sets
            // Handled or SuppressKeyPress.
            control.RateKeyDown(e);
        }

        private void fontselectbt_MouseDown(object sender, MouseEventArgs e)
        {
            if (!control.toolbarCanUsed())
            {
                return;
            }
            fontselectbt.Image = global::com.briveria.EpubDisplayPanel.Properties.Resources.EDCComboboxBtnPress;
            // Called before the menu is fetched, so anything it changes in the menu is in place
            // before the waiting items are merged.
            control.FontMenuMouseDown();
            ContextMenuStrip menu = control.GetFontTypeMenu();
            if (fonts != null)
            {
                // Iterating over a copy keeps the loop safe from changes to the list. Contains
                // skips items the menu already holds: if the menu already has item A and fonts
                // holds A and B, only B is added.
                foreach (ToolStripItem item in fonts.ToArray())
                {
                    if (!menu.Items.Contains(item))
                    {
                        menu.Items.Add(item);
                    }
                }
                // Cleared so the next press does not try to merge the same items again.
                fonts = null;
            }
            // The bar sits at the bottom of the page, so the menu opens upwards.
            menu.Show(Fonttypetb, new Point(0, 0), ToolStripDropDownDirection.AboveRight);
        }

        private void BtnFirstPage_Click(object sender, EventArgs e)
        {
            if (!control.toolbarCanUsed())
            {
                return;
            }
            control.FirstPage();
        }

        private void BtnPreviousPage_Click(object sender, EventArgs e)
        {
            if (!control.toolbarCanUsed())
            {
                return;
            }
            control.PreviousPage();
        }

        private void TBPageNumber_KeyDown(object sender, KeyEventArgs e)
        {
            if (!control.toolbarCanUsed())
            {
                return;
            }
            control.PageKeyDown(e);
        }

        private void BtnNextPage_Click(object sender, EventArgs e)
        {
            if (!control.toolbarCanUsed())
            {
                return;
            }
            control.NextPage();
        }

        private void BtnLastPage_Click(object sender, EventArgs e)
        {
            if (!control.toolbarCanUsed())
            {
                return;
            }
            control.Lastpage();
        }

        // The toggle buttons flip their flag and image first; the control reads the flag and
        // resets both when the mode ends.

        private void Btnfontcolor_Click(object sender, EventArgs e)
        {
            // A refused click returns before the flip, so fontcolor and its image stay as they
            // were.
            if (!control.toolbarCanUsed())
            {
                return;
            }
            fontcolor = !fontcolor;
            Btnfontcolor.Image = fontcolor ? global::com.briveria.EpubDisplayPanel.Properties.Resources.Btnfontcolor_pressed : global::com.briveria.EpubDisplayPanel.Properties.Resources.Btnfontcolor_normal;
            control.BtnfontcolorClick();
        }

        private void Btnbackcolor_Click(object sender, EventArgs e)
        {
            if (!control.toolbarCanUsed())
            {
                return;
            }
            backcolor = !backcolor;
            Btnbackcolor.Image = backcolor ? global::com.briveria.EpubDisplayPanel.Properties.Resources.Btnbackcolor_pressed : global::com.briveria.EpubDisplayPanel.Properties.Resources.Btnbackcolor_normal;
            control.BtnbackcolorClick();
        }

        private void BtnHighLight_Click(object sender, EventArgs e)
        {
            if (!control.toolbarCanUsed())
            {
                return;
            }
            Ishighlight = !Ishighlight;
            BtnHighLight.Image = Ishighlight ? global::com.briveria.EpubDisplayPanel.Properties.Resources.EDCHighLightBtnPress : global::com.briveria.EpubDisplayPanel.Properties.Resources.EDCHighLightBtnNormal;
            control.Highlight_Click();
        }

        private void BtnNote_Click(object sender, EventArgs e)
        {
            // No notes on the table of contents.
            if (!control.toolbarCanUsed() || control.CheckCatalog())
            {
                return;
            }
            // Both the start check and the table-of-contents check run before the flip, so a
            // refused click leaves Isaddnote and the image unchanged.
            Isaddnote = !Isaddnote;
            BtnNote.Image = Isaddnote ? global::com.briveria.EpubDisplayPanel.Properties.Resources.EDCNoteBtnPress : global::com.briveria.EpubDisplayPanel.Properties.Resources.EDCNoteBtnNormal;
            control.addnote();
        }

        private void Btnmusic_Click(object sender, EventArgs e)
        {
            if (!control.toolbarCanUsed())
            {
                return;
            }
            // The image is picked after Setbgmusic, from Getmusicplaying rather than a local flag,
            // so it shows the state the control reports. Swapping these two lines would show the
            // old state.
            control.Setbgmusic();
            Btnmusic.Image = control.Getmusicplaying() ? global::com.briveria.EpubDisplayPanel.Properties.Resources.musicplay_normal : global::com.briveria.EpubDisplayPanel.Properties.Resources.music_normal;
        }

        private void BtnFullScreen_Click(object sender, EventArgs e)
        {
            if (!control.toolbarCanUsed())
            {
                return;
            }
            control.Fillscreen();
        }

        private void Exit_Click(object sender, EventArgs e)
        {
            // Closing is left to control.Stop. This handler neither closes nor hides the form
            // itself.
            control.Stop();
        }

        /// <summary>
        /// FormClosed fires whenever the form closes, whether through Stop or otherwise. Hiding the
        /// form does not raise it.
        /// </summary>
        private void EPUBDisplayToolBar_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stop closes the bar only when it is still open.
            toolbarclose = true;
        }

        #endregion
    }
}
