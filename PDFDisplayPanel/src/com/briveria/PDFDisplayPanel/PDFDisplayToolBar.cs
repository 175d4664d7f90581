/*
 * Sets up a borderless 780 by 34 tool window containing two right-docked or fill-docked panels,
 * and gives every button a flat, borderless style. Most handlers just pass the event on to the
 * control. The note, highlight and page-view buttons first flip a local flag and swap their image,
 * then notify the control. The music button does it the other way round: it asks the control for
 * the playing state after the toggle, so its image follows the real state. Closing the form sets
 * toolbarclose.
 */
using System;
using System.Windows.Forms;

namespace com.briveria.PDFDisplayPanel
{
    /// <summary>
    /// The toolbar window laid over the bottom of the panel: barbgpanel is the bar, barswitchpanel
    /// the tab that reopens it. It forwards clicks and keys to the IPDFControl given to the
    /// constructor and keeps only the button states that control reads back.
    /// </summary>
    public class PDFDisplayToolBar : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button BtnPreviousPage;
        public System.Windows.Forms.Button BtnNote;
        private System.Windows.Forms.Button BtnNextPage;
        public System.Windows.Forms.Button BtnPageView;
        private System.Windows.Forms.Button BtnThumbnail;
        private System.Windows.Forms.TextBox SearchTextBox;
        private System.Windows.Forms.Button BtnZoomIn;
        private System.Windows.Forms.Button BtnZoomOut;
        private System.Windows.Forms.Button BtnFirstPage;
        private System.Windows.Forms.Button BtnLastPage;
        public System.Windows.Forms.Button BtnHighLight;
        private System.Windows.Forms.Button BtnFullScreen;
        private System.Windows.Forms.Button BtnSelect;
        private System.Windows.Forms.Button BtnSearch;
        public System.Windows.Forms.TextBox TBPageNumber;
        public System.Windows.Forms.TextBox tbRate;
        private System.Windows.Forms.Button Exit;
        public System.Windows.Forms.Button Btnmusic;
        private System.Windows.Forms.Button BtnSwitch;
        public barpanel barbgpanel;
        private System.Windows.Forms.Panel barrightpanel;
        public barpanel barswitchpanel;
        /// <summary>
        /// These public flags are read and reset from outside the toolbar. Each button image has to
        /// be kept in step with its flag.
        /// </summary>
        public bool Ishighlight = false;
        public bool Isaddnote = false;
        /// <summary>
        /// Set to true once the form has closed and never set back here, so a closed toolbar stays
        /// marked as closed.
        /// </summary>
        public bool toolbarclose = false;
        private IPDFControl control;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.BtnPreviousPage = new System.Windows.Forms.Button();
            this.BtnNote = new System.Windows.Forms.Button();
            this.BtnNextPage = new System.Windows.Forms.Button();
            this.BtnPageView = new System.Windows.Forms.Button();
            this.BtnThumbnail = new System.Windows.Forms.Button();
            this.SearchTextBox = new System.Windows.Forms.TextBox();
            this.BtnZoomIn = new System.Windows.Forms.Button();
            this.BtnZoomOut = new System.Windows.Forms.Button();
            this.BtnFirstPage = new System.Windows.Forms.Button();
            this.BtnLastPage = new System.Windows.Forms.Button();
            this.BtnHighLight = new System.Windows.Forms.Button();
            this.TBPageNumber = new System.Windows.Forms.TextBox();
            this.BtnFullScreen = new System.Windows.Forms.Button();
            this.tbRate = new System.Windows.Forms.TextBox();
            this.BtnSelect = new System.Windows.Forms.Button();
            this.BtnSearch = new System.Windows.Forms.Button();
            this.Exit = new System.Windows.Forms.Button();
            this.Btnmusic = new System.Windows.Forms.Button();
            this.BtnSwitch = new System.Windows.Forms.Button();
            this.barbgpanel = new barpanel();
            this.barrightpanel = new System.Windows.Forms.Panel();
            this.barswitchpanel = new barpanel();
            this.barbgpanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // BtnPreviousPage
            // 
            this.BtnPreviousPage.Image = Properties.Resources.EDCPreviousPageBtnNormal;
            this.BtnPreviousPage.Location = new System.Drawing.Point(396, -1);
            this.BtnPreviousPage.Name = "BtnPreviousPage";
            this.BtnPreviousPage.Size = new System.Drawing.Size(31, 31);
            this.BtnPreviousPage.TabIndex = 0;
            this.BtnPreviousPage.UseVisualStyleBackColor = true;
            this.BtnPreviousPage.Click += new System.EventHandler(this.BtnPreviousPage_Click);
            // 
            // BtnNote
            // 
            this.BtnNote.Image = Properties.Resources.EDCNoteBtnNormal;
            this.BtnNote.Location = new System.Drawing.Point(74, -2);
            this.BtnNote.Name = "BtnNote";
            this.BtnNote.Size = new System.Drawing.Size(34, 31);
            this.BtnNote.TabIndex = 1;
            this.BtnNote.UseVisualStyleBackColor = true;
            this.BtnNote.Click += new System.EventHandler(this.BtnNote_Click);
            // 
            // BtnNextPage
            // 
            this.BtnNextPage.Image = Properties.Resources.EDCNextPageBtnNormal;
            this.BtnNextPage.Location = new System.Drawing.Point(499, -1);
            this.BtnNextPage.Name = "BtnNextPage";
            this.BtnNextPage.Size = new System.Drawing.Size(31, 31);
            this.BtnNextPage.TabIndex = 2;
            this.BtnNextPage.UseVisualStyleBackColor = true;
            this.BtnNextPage.Click += new System.EventHandler(this.BtnNextPage_Click);
            // 
            // BtnPageView
            // 
            this.BtnPageView.Image = Properties.Resources.EDCOnePageNormal;
            this.BtnPageView.Location = new System.Drawing.Point(10, -1);
            this.BtnPageView.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.BtnPageView.Name = "BtnPageView";
            this.BtnPageView.Size = new System.Drawing.Size(27, 31);
            this.BtnPageView.TabIndex = 3;
            this.BtnPageView.UseVisualStyleBackColor = true;
            this.BtnPageView.Click += new System.EventHandler(this.BtnPageView_Click);
            // 
            // BtnThumbnail
            // 
            this.BtnThumbnail.Image = Properties.Resources.EDCThumbnailNormal;
            this.BtnThumbnail.Location = new System.Drawing.Point(37, -1);
            this.BtnThumbnail.Margin = new System.Windows.Forms.Padding(0);
            this.BtnThumbnail.Name = "BtnThumbnail";
            this.BtnThumbnail.Size = new System.Drawing.Size(29, 31);
            this.BtnThumbnail.TabIndex = 4;
            this.BtnThumbnail.UseVisualStyleBackColor = true;
            this.BtnThumbnail.Click += new System.EventHandler(this.BtnThumbnail_Click);
            // 
            // SearchTextBox
            // 
            this.SearchTextBox.Location = new System.Drawing.Point(67, 5);
            this.SearchTextBox.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.SearchTextBox.Name = "SearchTextBox";
            this.SearchTextBox.Size = new System.Drawing.Size(80, 20);
            this.SearchTextBox.TabIndex = 5;
            // 
            // BtnZoomIn
            // 
            this.BtnZoomIn.Image = Properties.Resources.EDCZoomInBtnNormal;
            this.BtnZoomIn.Location = new System.Drawing.Point(188, -1);
            this.BtnZoomIn.Name = "BtnZoomIn";
            this.BtnZoomIn.Size = new System.Drawing.Size(32, 31);
            this.BtnZoomIn.TabIndex = 7;
            this.BtnZoomIn.UseVisualStyleBackColor = true;
            this.BtnZoomIn.Click += new System.EventHandler(this.BtnZoomIn_Click);
            // 
            // BtnZoomOut
            // 
            this.BtnZoomOut.Image = Properties.Resources.EDCZoomOutBtnNormal;
            this.BtnZoomOut.Location = new System.Drawing.Point(323, -1);
            this.BtnZoomOut.Name = "BtnZoomOut";
            this.BtnZoomOut.Size = new System.Drawing.Size(31, 31);
            this.BtnZoomOut.TabIndex = 8;
            this.BtnZoomOut.UseVisualStyleBackColor = true;
            this.BtnZoomOut.Click += new System.EventHandler(this.BtnZoomOut_Click);
            // 
            // BtnFirstPage
            // 
            this.BtnFirstPage.Image = Properties.Resources.EDCFirstPageBtnNormal;
            this.BtnFirstPage.Location = new System.Drawing.Point(364, -1);
            this.BtnFirstPage.Name = "BtnFirstPage";
            this.BtnFirstPage.Size = new System.Drawing.Size(31, 31);
            this.BtnFirstPage.TabIndex = 9;
            this.BtnFirstPage.UseVisualStyleBackColor = true;
            this.BtnFirstPage.Click += new System.EventHandler(this.BtnFirstPage_Click);
            // 
            // BtnLastPage
            // 
            this.BtnLastPage.Image = Properties.Resources.EDCLastPageBtnNormal;
            this.BtnLastPage.Location = new System.Drawing.Point(529, -1);
            this.BtnLastPage.Name = "BtnLastPage";
            this.BtnLastPage.Size = new System.Drawing.Size(31, 31);
            this.BtnLastPage.TabIndex = 10;
            this.BtnLastPage.UseVisualStyleBackColor = true;
            this.BtnLastPage.Click += new System.EventHandler(this.BtnLastPage_Click);
            // 
            // BtnHighLight
            // 
            this.BtnHighLight.Image = Properties.Resources.EDCHighLightBtnNormal;
            this.BtnHighLight.Location = new System.Drawing.Point(36, -2);
            this.BtnHighLight.Name = "BtnHighLight";
            this.BtnHighLight.Size = new System.Drawing.Size(34, 31);
            this.BtnHighLight.TabIndex = 12;
            this.BtnHighLight.UseVisualStyleBackColor = true;
            this.BtnHighLight.Click += new System.EventHandler(this.BtnHighLight_Click_1);
            // 
            // TBPageNumber
            // 
            this.TBPageNumber.Location = new System.Drawing.Point(428, 6);
            this.TBPageNumber.Name = "TBPageNumber";
            this.TBPageNumber.Size = new System.Drawing.Size(71, 20);
            this.TBPageNumber.TabIndex = 13;
            this.TBPageNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TBPageNumber.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TBPageNumber_KeyDown);
            // 
            // BtnFullScreen
            // 
            this.BtnFullScreen.Image = Properties.Resources.EDCFullScreenBtnNormal;
            this.BtnFullScreen.Location = new System.Drawing.Point(112, -2);
            this.BtnFullScreen.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.BtnFullScreen.Name = "BtnFullScreen";
            this.BtnFullScreen.Size = new System.Drawing.Size(32, 31);
            this.BtnFullScreen.TabIndex = 14;
            this.BtnFullScreen.UseVisualStyleBackColor = true;
            this.BtnFullScreen.MouseClick += new System.Windows.Forms.MouseEventHandler(this.BtnFullScreen_MouseClick);
            // 
            // tbRate
            // 
            this.tbRate.Location = new System.Drawing.Point(221, 4);
            this.tbRate.Name = "tbRate";
            this.tbRate.Size = new System.Drawing.Size(85, 20);
            this.tbRate.TabIndex = 15;
            this.tbRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tbRate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbRate_KeyDown);
            // 
            // BtnSelect
            // 
            this.BtnSelect.Image = Properties.Resources.EDCComboboxBtnNormal;
            this.BtnSelect.Location = new System.Drawing.Point(307, 7);
            this.BtnSelect.Name = "BtnSelect";
            this.BtnSelect.Size = new System.Drawing.Size(14, 14);
            this.BtnSelect.TabIndex = 16;
            this.BtnSelect.UseVisualStyleBackColor = true;
            this.BtnSelect.Click += new System.EventHandler(this.BtnSelect_Click);
            // 
            // BtnSearch
            // 
            this.BtnSearch.Image = Properties.Resources.EDCSearchBtnNormal;
            this.BtnSearch.Location = new System.Drawing.Point(148, -1);
            this.BtnSearch.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.BtnSearch.Name = "BtnSearch";
            this.BtnSearch.Size = new System.Drawing.Size(30, 31);
            this.BtnSearch.TabIndex = 6;
            this.BtnSearch.UseVisualStyleBackColor = true;
            // 
            // Exit
            // 
            this.Exit.Image = Properties.Resources.EDCAutoFlipBtnNormal;
            this.Exit.Location = new System.Drawing.Point(0, -2);
            this.Exit.Name = "Exit";
            this.Exit.Size = new System.Drawing.Size(34, 31);
            this.Exit.TabIndex = 17;
            this.Exit.UseVisualStyleBackColor = true;
            this.Exit.Click += new System.EventHandler(this.Exit_Click);
            // 
            // Btnmusic
            // 
            this.Btnmusic.Image = Properties.Resources.music_normal;
            this.Btnmusic.Location = new System.Drawing.Point(148, -2);
            this.Btnmusic.Name = "Btnmusic";
            this.Btnmusic.Size = new System.Drawing.Size(32, 31);
            this.Btnmusic.TabIndex = 18;
            this.Btnmusic.UseVisualStyleBackColor = true;
            this.Btnmusic.Click += new System.EventHandler(this.Btnmusic_Click);
            // 
            // BtnSwitch
            // 
            this.BtnSwitch.Image = Properties.Resources.ToolbarbtnNormal;
            this.BtnSwitch.Location = new System.Drawing.Point(182, -2);
            this.BtnSwitch.Name = "BtnSwitch";
            this.BtnSwitch.Size = new System.Drawing.Size(32, 31);
            this.BtnSwitch.TabIndex = 19;
            this.BtnSwitch.UseVisualStyleBackColor = true;
            this.BtnSwitch.Click += new System.EventHandler(this.Switch_Click);
            // 
            // barbgpanel
            // 
            this.barbgpanel.BackgroundImage = Properties.Resources.EDCBg;
            this.barbgpanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.barbgpanel.Name = "barbgpanel";
            this.barbgpanel.Controls.Add(this.barrightpanel);
            this.barbgpanel.Controls.Add(this.BtnSelect);
            this.barbgpanel.Controls.Add(this.tbRate);
            this.barbgpanel.Controls.Add(this.TBPageNumber);
            this.barbgpanel.Controls.Add(this.BtnLastPage);
            this.barbgpanel.Controls.Add(this.BtnFirstPage);
            this.barbgpanel.Controls.Add(this.BtnZoomOut);
            this.barbgpanel.Controls.Add(this.BtnZoomIn);
            this.barbgpanel.Controls.Add(this.BtnSearch);
            this.barbgpanel.Controls.Add(this.SearchTextBox);
            this.barbgpanel.Controls.Add(this.BtnThumbnail);
            this.barbgpanel.Controls.Add(this.BtnPageView);
            this.barbgpanel.Controls.Add(this.BtnNextPage);
            this.barbgpanel.Controls.Add(this.BtnPreviousPage);
            // 
            // barrightpanel: the buttons kept at the right end of the bar
            // 
            this.barrightpanel.BackColor = System.Drawing.Color.Transparent;
            this.barrightpanel.Controls.Add(this.Exit);
            this.barrightpanel.Controls.Add(this.BtnHighLight);
            this.barrightpanel.Controls.Add(this.BtnNote);
            this.barrightpanel.Controls.Add(this.BtnFullScreen);
            this.barrightpanel.Controls.Add(this.Btnmusic);
            this.barrightpanel.Controls.Add(this.BtnSwitch);
            this.barrightpanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.barrightpanel.Name = "barrightpanel";
            this.barrightpanel.Size = new System.Drawing.Size(218, 34);
            // 
            // barswitchpanel
            // 
            this.barswitchpanel.BackgroundImage = Properties.Resources.ToolbarbtnNormal;
            this.barswitchpanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.barswitchpanel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.barswitchpanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.barswitchpanel.Name = "barswitchpanel";
            this.barswitchpanel.Size = new System.Drawing.Size(45, 34);
            this.barswitchpanel.Visible = false;
            this.barswitchpanel.Click += new System.EventHandler(this.Switch_Click);
            // 
            // PDFDisplayToolBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gray;
            this.ClientSize = new System.Drawing.Size(780, 34);
            this.Controls.Add(this.barbgpanel);
            this.Controls.Add(this.barswitchpanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PDFDisplayToolBar";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.PDFDisplayToolBar_FormClosed);
            this.SizeChanged += new System.EventHandler(this.PDFDisplayPanelToolbar_SizeChanged);
            this.barbgpanel.ResumeLayout(false);
            this.barbgpanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        public PDFDisplayToolBar(IPDFControl _control)
        {
            InitializeComponent();
            control = _control;

            // Runs after InitializeComponent, because the buttons are added to the bar there.
            // This gives every button the same flat, transparent look.
            foreach (Control ctl in barbgpanel.Controls)
            {
                // The bar also holds text boxes and barrightpanel itself, so only the buttons are
                // restyled.
                if (ctl is Button)
                {
                    this.setbtnstyle((ctl as Button));
                }
            }
            // No type check is made here, because every control added to barrightpanel is a
            // Button. Adding any other kind of control would pass null to setbtnstyle.
            foreach (Control ctl in barrightpanel.Controls)
            {
                this.setbtnstyle((ctl as Button));
            }
        }

        /// <summary>
        /// Toggles add-note mode; the control reads Isaddnote and puts it back when the note is
        /// placed.
        /// </summary>
        private void BtnNote_Click(object sender, EventArgs e)
        {
            Isaddnote = !Isaddnote;
            BtnNote.Image = Isaddnote ? Properties.Resources.EDCNoteBtnPress : Properties.Resources.EDCNoteBtnNormal;
            control.addnote();
        }

        private void BtnPreviousPage_Click(object sender, EventArgs e)
        {
            control.PreviousPage();
        }

        private void BtnNextPage_Click(object sender, EventArgs e)
        {
            control.NextPage();
        }

        /// <summary>
        /// With a flat style, a zero border and transparent hover, press and checked colours, the
        /// button image is the only thing the user sees change.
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


        /// <summary>
        /// This is bound to MouseClick rather than Click, so only a mouse click reaches it. Enter
        /// or Space on the focused button does not.
        /// </summary>
        private void BtnFullScreen_MouseClick(object sender, MouseEventArgs e)
        {
            control.Fillscreen();
        }

        private void BtnFirstPage_Click(object sender, EventArgs e)
        {
            control.FirstPage();
        }

        private void BtnLastPage_Click(object sender, EventArgs e)
        {
            control.Lastpage();
        }

        private void BtnZoomOut_Click(object sender, EventArgs e)
        {
            control.ZoomOut();
        }

        private void BtnZoomIn_Click(object sender, EventArgs e)
        {
            control.ZoomIn();
        }

        private void BtnSelect_Click(object sender, EventArgs e)
        {
            // The control builds the menu. The point is in toolbar coordinates, which match
            // tbRate's own because barbgpanel fills the form from its top-left corner.
            ContextMenu zoomMenu = control.GetRateMenu();
            zoomMenu.Show(this, new System.Drawing.Point(tbRate.Left,tbRate.Bottom));

           
        }

        private void tbRate_KeyDown(object sender, KeyEventArgs e)
        {
            // Every key goes to the control, including ordinary typing, so the control decides
            // which keys, such as Enter, act on the rate.
            control.RateKeyDown(e);
        }

        private void TBPageNumber_KeyDown(object sender, KeyEventArgs e)
        {
            control.PageKeyDown(e);
        }

        private void BtnThumbnail_Click(object sender, EventArgs e)
        {
            control.Openthumb();
        }

        /// <summary>
        /// Must match the button image, which shows the view a click switches to. Both change
        /// together in BtnPageView_Click.
        /// </summary>
        private bool twopageView = false;//true means  view two pages,false means  view one page

        public bool TwopageView
        {
            // This sets only the flag and leaves BtnPageView.Image as it is, so a caller has to
            // keep the two in step.
            set { twopageView = value; }
        }

        private void BtnPageView_Click(object sender, EventArgs e)
        {
            twopageView = !twopageView;
            BtnPageView.Image = twopageView ? Properties.Resources.EDCOnePageNormal : Properties.Resources.EDCTwoPageNormal;

            // Sends the new state after toggling. True means two-page view.
            control.BtnPageView_Click(twopageView);
        }

        /// <summary>
        /// Toggles highlight mode; the control reads Ishighlight and puts it back after a stroke.
        /// </summary>
        private void BtnHighLight_Click_1(object sender, EventArgs e)
        {
            Ishighlight = !Ishighlight;
            BtnHighLight.Image = Ishighlight ? Properties.Resources.EDCHighLightBtnPress : Properties.Resources.EDCHighLightBtnNormal;
            control.Highlight_Click();
        }

        private void Btnmusic_Click(object sender, EventArgs e)
        {
            control.Setbgmusic();
            // The image is taken from the control's state after Setbgmusic, not from a local
            // toggle, so it cannot drift from what is actually playing.
            Btnmusic.Image = control.Getmusicplaying() ? Properties.Resources.musicplay_normal : Properties.Resources.music_normal;
        }

        private void Switch_Click(object sender, EventArgs e)
        {
            // Bound to both BtnSwitch and the barswitchpanel tab, so either one asks the control
            // to show or hide the bar.
            control.SwithToolbar();
        }

        private void PDFDisplayToolBar_FormClosed(object sender, FormClosedEventArgs e)
        {
            toolbarclose = true;
        }

       private void PDFDisplayPanelToolbar_SizeChanged(object sender, EventArgs e)
        {
            // The whole form is repainted after a resize, so the panels' background images are
            // redrawn at the new width.
            this.Invalidate();
        }

       private void Exit_Click(object sender, EventArgs e)
       {
           control.Stop();
       }
    }
}
