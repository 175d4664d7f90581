/*
 * Renders PDF pages into one or two picture boxes at a zoom percentage, positions them in the
 * split-panel view or the full-screen form, and fills a side panel with page thumbnails. Zoom
 * arrives as menu text or typed text, through getRateFromMenuItem and SetRate, and becomes a
 * percentage string in DefaultRate or in the two-page fit rates. DisplayPage turns that percentage
 * into box sizes and rendered images. SetPageLocation then places the boxes, and
 * DisplayPageProcess reloads lines, notes and highlights. Pages listed in eBookLastPage may get
 * sized first and drawn a moment later by getPageTimer_Tick. Thumbnails are built first in a
 * window around the current page, then extended toward the front and back in batches by two
 * BackgroundWorkers that a timer starts in turn.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using com.briveria.Utility;

namespace com.briveria.PDFDisplayPanel
{
    internal partial class PDFDisplayPanelControl : IPDFDisplayControl, IPDFControl, INoteControl, IPDFGetUIString
    {
        /// <summary>
        /// Turns a zoom menu item's text into a bare percentage string, such as "100.0", with no
        /// percent sign. It also sets notselectpercent and the fit flags that DisplayPage and
        /// SetPageLocation read. Text that matches none of the three named items passes straight to
        /// the suffix step at the end, so "150%" returns "150.0".
        /// </summary>
        private string getRateFromMenuItem(string selectprecent)
        {
            // All three flags are cleared first so that a plain percentage item leaves no fit mode
            // active; only the matching branch below sets them again.
            notselectpercent = false;
            NeedfitPageWidth = false;
            NeedfitPage = false;
            if (selectprecent.Equals(getUIString(@"ORIGINAL_SIZE")))
            {
                // Original size is treated as 100%, which leaves this method as "100.0" after the
                // suffix step.
                selectprecent = @"100%";
                notselectpercent = true;
            }
            else if (selectprecent.Equals(getUIString(@"FIT_SINGLE_PAGE")))
            {
                GetFitPageRate(IsTwoPage);
                // Formatting with N2 and dropping the last character keeps one decimal without
                // rounding it. A rate of 87.456 formats as "87.46" and becomes "87.4%".
                var t = string.Format("{0:N2}", _FitOnePageRate);
                selectprecent = t.Substring(0, t.Length - 1) + @"%";
                if (IsTwoPage)
                {
                    // In two-page mode the left and right pages keep separate fit rates as
                    // strings. DisplayPage later converts them into LRate and RRate.
                    twopageLRate = string.Format("{0:N2}", _FitOnePageRate);
                    twopageRRate = string.Format("{0:N2}", _FitOnePageRate2);
                }
                notselectpercent = true;
                NeedfitPage = true;
            }
            else if (selectprecent.Equals(getUIString(@"FIT_WIDTH")))
            {
                // The first fit-width pass makes no allowance for a vertical scrollbar; the height
                // test below decides whether a second pass is needed.
                GetFitWidthRate(IsTwoPage);
                var t = string.Format("{0:N2}", _FitOnePageWidthRate);
                // This measures the left page at the plain fit-width rate. Its height, or in
                // two-page mode the right page's (size1), decides below whether a vertical
                // scrollbar will appear.
                var size = getPreviewSize(page1, float.Parse(t));
                Size size1 = new Size(0, 0);
                if (IsTwoPage)
                {
                    twopageLRate = string.Format("{0:N2}", _FitOnePageWidthRate);
                    twopageRRate = string.Format("{0:N2}", _FitOnePageWidthRate2);
                    // An odd CurrentPage is the left page of the spread, so page2 is the next
                    // page, or 0 past the end. An even CurrentPage makes page2 the page before it,
                    // measured at the left rate. Either way this assigns the page2 field, not a
                    // local.
                    if (CurrentPage % 2 > 0)
                    {
                        page2 = CurrentPage + 1 > totalPage ? 0 : CurrentPage + 1;
                        if (page2 > 0)
                        {
                            size1 = getPreviewSize(page2, float.Parse(twopageRRate));
                        }
                    }
                    else
                    {
                        page2 = CurrentPage - 1;
                        size1 = getPreviewSize(page2, float.Parse(twopageLRate));
                    }
                }
                // If a fitted page is taller than the panel, a vertical scrollbar will take
                // width away. The rates are then recomputed with that bar allowed for, and the
                // two-page rates are refreshed afterwards for that reason.
                if (size.Height > this.displayPanel.PDFpanel.Height || size1.Height > this.displayPanel.PDFpanel.Height)
                {
                    GetFitWidthWithBar(IsTwoPage);
                }
                if (IsTwoPage)
                {
                    twopageLRate = string.Format("{0:N2}", _FitOnePageWidthRate);
                    twopageRRate = string.Format("{0:N2}", _FitOnePageWidthRate2);
                }
                // This applies the same one-decimal trimming as the fit-page case, using the rate
                // that may have been recomputed with the bar allowed for.
                t = string.Format("{0:N2}", _FitOnePageWidthRate);
                selectprecent = t.Substring(0, t.Length - 1) + @"%";
                notselectpercent = true;
                NeedfitPageWidth = true;
                
            }
            // Values without a decimal point gain ".0", so "100%" returns "100.0" while "87.4%"
            // returns "87.4".
            string percent = null;
            if (selectprecent.Contains(@"."))
            {
                percent = selectprecent.TrimEnd('%');
            }
            else
            {
                percent = selectprecent.TrimEnd('%') + @".0";
            }
            return percent;
        }
        /// <summary>
        /// Every assignment counts, even one that repeats the current value: true raises LockCount
        /// and false lowers it. ImageViewer's thumbnail checking is paused only on the step from 0
        /// to 1 and resumed only on the step from 1 to 0. For example, true, true, false, false
        /// pauses once, at the first true, and resumes once, at the last false. Each true therefore
        /// needs exactly one matching false.
        /// </summary>
        private bool PauseThumb
        {
            get
            {
                return _pauseThumb;
            }
            set
            {
                _pauseThumb = value;
                if (_pauseThumb)
                {
                    LockCount++;
                    if (LockCount == 1)
                    {
                        ImageViewer.PauseCheckThumb();
                    }
                }
                else
                {
                    LockCount--;
                    if (LockCount == 0)
                    {
                        ImageViewer.ResumeCheckThumb();
                    }
                }
            }
        }
        /// <summary>
        /// Shows pagenumber, plus its partner page in two-page mode, at _percentage, or at the fit
        /// rates when a fit mode is on. It fills page1 and page2, sizes and fills the picture
        /// boxes, lays them out and reloads page overlays. Single-page mode sets CurrentPage here;
        /// in two-page mode callers assign CurrentPage after this returns.
        /// </summary>
        private void DisplayPage(int pagenumber, float _percentage)
        {
            // Thumbnail checking stays paused for the whole render. Both exits of this method, the
            // early return below and the end, set it back to false.
            PauseThumb = true;
            // hasMoreinfo is reset so that a sound marker from the previous page does not carry
            // over. It is recomputed below only for sound books.
            hasMoreinfo = false;
            if (IsTwoPage)
            {
                // Both pages start at 0, so a one-page document ends with page2 at 0, meaning no
                // right page.
                page1 = page2 = 0;
                if (totalPage == 1)
                {
                    this.page1 = pagenumber;
                }
                else
                {
                    if (pagenumber % 2 > 0)
                    {
                        // An odd page is the left page; page2 is the next page, or 0 past the last page.
                        this.page1 = pagenumber;
                        this.page2 = pagenumber + 1 > totalPage ? 0 : pagenumber + 1;
                    }
                    else
                    {
                        // An even page is the right half of a spread, so pagenumber 4 shows pages
                        // 3 and 4. page1 becomes -1 only when pagenumber - 1 is below 1.
                        this.page1 = pagenumber - 1 < 1 ? -1 : pagenumber - 1;
                        this.page2 = pagenumber;
                    }
                    // The fit rates are parsed from the strings that getRateFromMenuItem stored.
                    // With a one-page document this is skipped, and LRate and RRate keep their
                    // earlier values.
                    if (NeedfitPageWidth || NeedfitPage)
                    {
                        LRate = Convert.ToSingle(twopageLRate);
                        RRate = Convert.ToSingle(twopageRRate);
                    }
                }
                // The product is negative only when page1 is -1 and page2 is positive. That early
                // return clears PauseThumb first, so LockCount stays balanced.
                if (page1 * page2 < 0)
                {
                    PauseThumb = false;
                    return;
                }
                // The boxes, in full screen, or the whole panel are hidden while sizes and images
                // change; they are shown again after all sizing below.
                if (Isfullscreen)
                {
                    displayPanel.pictureBox1.Visible = displayPanel.pictureBox2.Visible = false;
                }
                else
                {
                    displayPanel.PDFpanel.Visible = false;
                }
                // Spreads that include a page listed in eBookLastPage take this branch. With a
                // single list entry both pages are drawn right away; otherwise only the box sizes
                // are set here and the images are drawn by getPageTimer_Tick.
                if (eBookLastPage.Contains(page1.ToString()) || eBookLastPage.Contains(page2.ToString()))
                {
                    // IsTwoPage is already true inside this branch, so this test turns only on the
                    // list holding one entry.
                    if (eBookLastPage.Count == 1 && IsTwoPage)
                    {
                        Image img1 = null;
                        if (NeedfitPageWidth || NeedfitPage)
                        {
                            img1 = GetPage(page1, LRate);
                        }else{
                            img1 = GetPage(page1, _percentage);  
                        }
                        
                        // The previous image is disposed only when the new render returned an
                        // image.
                        if (img1 != null && displayPanel.DisplayImage != null)
                        {
                            displayPanel.DisplayImage.Dispose();
                        }
                        displayPanel.DisplayImage = img1;
                        // This blocks the calling thread for 100 ms between the two renders.
                        System.Threading.Thread.Sleep(100);
                        if (page2 == 0)
                        {
                            displayPanel.DisplayImage2 = null;
                        }
                        else
                        {
                            Image img2 = null;
                            if (NeedfitPageWidth || NeedfitPage)
                            {
                                img2 = GetPage(page2, RRate);
                            }
                            else
                            {
                                img2 = GetPage(page2, _percentage);
                            }
                            
                            if (img2 != null && displayPanel.DisplayImage2 != null)
                            {
                                displayPanel.DisplayImage2.Dispose();
                            }
                            displayPanel.DisplayImage2 = img2;
                            displayPanel.pictureBox2.SizeMode = PictureBoxSizeMode.AutoSize;
                        }
                        // With no right image, pictureBox2 takes pictureBox1's size, so
                        // SetPageLocation lays out the spread as if two equal pages were present.
                        if (displayPanel.DisplayImage2 == null)
                        {
                            displayPanel.pictureBox2.Size = displayPanel.pictureBox1.Size;
                        }
                        if (!Isfullscreen)
                        {
                            // Outside full screen, this calls the display panel's size-changed
                            // handler directly, with the PDF panel as sender and no event
                            // arguments, after the boxes have their new sizes.
                            displayPanel.splitContainer1_Panel2_SizeChanged(displayPanel.PDFpanel, null);
                        }
                    }
                    else
                    {
                        Size sp1;
                        if (NeedfitPageWidth || NeedfitPage)
                        {
                            sp1 = getPreviewSize(page1, LRate);
                        }
                        else
                        {
                            sp1 = getPreviewSize(page1, _percentage);
                        }
                        
                        // Deferred path: the boxes get their final size in Zoom mode now, so
                        // SetPageLocation can place them before the images exist.
                        // getPageTimer_Tick fills them later and switches them to AutoSize.
                        displayPanel.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
                        displayPanel.pictureBox1.Width = sp1.Width;
                        displayPanel.pictureBox1.Height = sp1.Height;
                        // sp2 starts as the left page's size, so when page2 is 0 both boxes end up
                        // the same size.
                        Size sp2 = sp1;
                        if (page2 > 0)
                        {
                            if (NeedfitPageWidth || NeedfitPage)
                            {
                                sp2 = getPreviewSize(page2, RRate);
                            }
                            else
                            {
                                sp2 = getPreviewSize(page2, _percentage);
                            }
                        }
                        displayPanel.pictureBox2.SizeMode = PictureBoxSizeMode.Zoom;
                        displayPanel.pictureBox2.Width = sp2.Width;
                        displayPanel.pictureBox2.Height = sp2.Height;
                        // The timer is created once and reused. Its tick handler disables it, so
                        // each DisplayPage call that reaches here schedules one draw about 100 ms
                        // later.
                        if (getPageTimer == null)
                        {
                            getPageTimer = new Timer()
                            {
                                Interval = 100,
                            };
                            getPageTimer.Tick += getPageTimer_Tick;
                        }
                        getPageTimer.Enabled = true;
                        if (!Isfullscreen)
                        {
                            displayPanel.splitContainer1_Panel2_SizeChanged(displayPanel.PDFpanel, null);
                        }
                    }
                }
                else
                {
                    // Normal two-page path: the left box is sized from the preview size, the left
                    // page is rendered, then the same steps run for the right page.
                    Image img1 = null;
                    Size sp1;
                    if (NeedfitPageWidth || NeedfitPage)
                    {
                        sp1 = getPreviewSize(page1, LRate);
                    }
                    else
                    {
                        sp1 = getPreviewSize(page1, _percentage);
                    }
                    displayPanel.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
                    displayPanel.pictureBox1.Width = sp1.Width;
                    displayPanel.pictureBox1.Height = sp1.Height;
                    if (NeedfitPageWidth || NeedfitPage)
                    {
                        img1 = GetPage(page1, LRate);
                    }
                    else
                    {
                        img1 = GetPage(page1, _percentage);
                    }
                    
                    if (img1 != null && displayPanel.DisplayImage != null)
                    {
                        displayPanel.DisplayImage.Dispose();
                    }
                    displayPanel.DisplayImage = img1;
                    displayPanel.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
                    System.Threading.Thread.Sleep(100);
                    // sp1 is reused for the right page. When page2 is 0 it still holds the left
                    // page's size, so pictureBox2 gets the same size as pictureBox1.
                    if (page2 > 0)
                    {
                        if (NeedfitPageWidth || NeedfitPage)
                        {
                            sp1 = getPreviewSize(page2, RRate);
                        } 
                        else
                        {
                            sp1 = getPreviewSize(page2, _percentage);
                        }
                    }
                    displayPanel.pictureBox2.SizeMode = PictureBoxSizeMode.Zoom;
                    displayPanel.pictureBox2.Width = sp1.Width;
                    displayPanel.pictureBox2.Height = sp1.Height;
                    if (page2 == 0)
                    {
                        displayPanel.DisplayImage2 = null;
                    }
                    else
                    {
                        Image img2 = null;
                        if (NeedfitPageWidth || NeedfitPage)
                        {
                            img2 = GetPage(page2, RRate);
                        }
                        else
                        {
                            img2 = GetPage(page2, _percentage);
                        }
                        
                        if (img2 != null && displayPanel.DisplayImage2 != null)
                        {
                            displayPanel.DisplayImage2.Dispose();
                        }
                        displayPanel.DisplayImage2 = img2;
                        displayPanel.pictureBox2.SizeMode = PictureBoxSizeMode.AutoSize;
                    }
                    if (displayPanel.DisplayImage2 == null)
                    {
                        displayPanel.Displaypage2.Size = displayPanel.Displaypage1.Size;
                    }
                    if (!Isfullscreen)
                    {
                        displayPanel.splitContainer1_Panel2_SizeChanged(displayPanel.PDFpanel, null);
                    }
                }

                if (Isfullscreen)
                {
                    displayPanel.pictureBox1.Visible = displayPanel.pictureBox2.Visible = true;
                }
                else
                {
                    displayPanel.PDFpanel.Visible = true;
                }
                // The sound marker is on when either visible page has sound metadata; page2 is
                // checked only when it exists.
                if (IsSoundBook)
                {
                    bool a = CheckSoundBookMeta(page1);
                    bool b = false;
                    if (page2 > 0)
                    {
                        b = CheckSoundBookMeta(page2);
                    }
                    if (a || b)
                    {
                        hasMoreinfo = true;
                    }
                }
            }
            else
            {
                page1 = pagenumber;
                page2 = 0;
                // In single-page mode only the first eBookLastPage entry is deferred to the timer.
                // The Count check keeps the index from failing on an empty list.
                if (eBookLastPage.Count > 0 && pagenumber == int.Parse(eBookLastPage[0]))
                {
                    var sp = getPreviewSize(pagenumber, _percentage);
                    displayPanel.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
                    displayPanel.pictureBox1.Width = sp.Width;
                    displayPanel.pictureBox1.Height = sp.Height;
                    if (getPageTimer == null)
                    {
                        getPageTimer = new Timer()
                        {
                            Interval = 100,
                        };
                        getPageTimer.Tick += getPageTimer_Tick;
                    }
                    getPageTimer.Enabled = true;
                }
                else
                {
                    Image imgPage = GetPage(pagenumber, _percentage);
                    if (imgPage != null && displayPanel.DisplayImage != null)
                    {
                        displayPanel.DisplayImage.Dispose();
                    }
                    displayPanel.DisplayImage = imgPage;
                    displayPanel.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
                }
                // CurrentPage is set here only in single-page mode.
                this.CurrentPage = pagenumber;
                if (IsSoundBook)
                {
                    hasMoreinfo = CheckSoundBookMeta(this.CurrentPage);
                }
            }
            if (IsSoundBook)
            {
                setSoundtag(hasMoreinfo);
            }
            // Layout runs after every box has its final size, and the overlays are reloaded after
            // layout. PauseThumb is then released, balancing the true set at the start.
            SetPageLocation(IsTwoPage);
            this.DisplayPageProcess();
            PauseThumb = false;
        }
        /// <summary>
        /// Draws the deferred eBookLastPage images scheduled by DisplayPage, then applies any
        /// pending scroll point and reloads overlays. The timer is disabled first, so each
        /// scheduling produces one run.
        /// </summary>
        private void getPageTimer_Tick(object sender, EventArgs e)
        {
            if (getPageTimer != null)
            {
                getPageTimer.Enabled = false;
            }
            if (eBookLastPage.Count == 0)
            {
                return;
            }
            // The rate does not come from DisplayPage's argument. While the full-screen form is
            // visible it is autozoomfullscreenRate, seeded from fullscreenRate on first use;
            // otherwise it is DefaultRate.
            float percentage = 1f;
            if (pdfform.Visible)
            {
                if (autozoomfullscreenRate == null)
                {
                    autozoomfullscreenRate = fullscreenRate;
                }
                percentage = float.Parse(autozoomfullscreenRate);
            }
            else
            {
                percentage = float.Parse(DefaultRate);
            }
            try
            {
                int lastpage = int.Parse(eBookLastPage[0]);
                PauseThumb = true;
                Image imgPage = null;
                // Two-page fit modes draw the first image at the left fit rate LRate instead of
                // the rate chosen above.
                if (IsTwoPage && (NeedfitPageWidth || NeedfitPage))
                {
                    imgPage = GetPage(lastpage, LRate);
                }
                else
                {
                    imgPage = GetPage(lastpage, percentage);
                }
                if (imgPage != null && displayPanel.DisplayImage != null)
                {
                    displayPanel.DisplayImage.Dispose();
                }
                displayPanel.DisplayImage = imgPage;
                displayPanel.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
                // A second list entry fills the second box. The page drawn is the page2 field that
                // DisplayPage set, at RRate in two-page fit modes.
                if (eBookLastPage.Count > 1)
                {
                    lastpage = int.Parse(eBookLastPage[1]);
                    Image imgPage2 = null;
                    if (IsTwoPage && (NeedfitPageWidth || NeedfitPage))
                    {
                        imgPage2 = GetPage(page2, RRate);
                    }
                    else
                    {
                        imgPage2 = GetPage(page2, percentage);
                    }
                    if (imgPage2 != null && displayPanel.DisplayImage2 != null)
                    {
                        displayPanel.DisplayImage2.Dispose();
                    }
                    displayPanel.DisplayImage2 = imgPage2;
                    displayPanel.pictureBox2.SizeMode = PictureBoxSizeMode.AutoSize;
                }

            }
            catch (Exception ex)
            {
                // Parse or render failures are only written to the console. The scroll restore,
                // overlay reload and PauseThumb release below still run.
                Console.WriteLine(@"Load new page Fail" + ex);
            }
            // A pending changeViewPoint is applied once. The autozoom control is moved there and
            // sized to the panel, the panel or full-screen form scrolls to it, and resetting it to
            // Point.Empty marks that nothing is pending.
            if (!changeViewPoint.Equals(Point.Empty))
            {
                displayPanel.autozoom.Location = changeViewPoint;
                displayPanel.autozoom.Width = displayPanel.PDFpanel.Width;
                displayPanel.autozoom.Height = displayPanel.PDFpanel.Height;
                var ctrl = !Isfullscreen ? (ScrollableControl)displayPanel.PDFpanel : pdfform;
                ctrl.AutoScrollPosition = changeViewPoint;
                changeViewPoint = Point.Empty;
            }
            this.DisplayPageProcess();
            PauseThumb = false;
        }
        /// <summary>
        /// Waits 100 ms, then renders one page into the first box at the given rate and lets the
        /// box size itself to the image.
        /// </summary>
        private void GetNewPage(int pagenumber, float _percentage)
        {
            System.Threading.Thread.Sleep(100);
            displayPanel.DisplayImage = GetPage(pagenumber, _percentage);
            displayPanel.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
        }
        /// <summary>
        /// Computes a page's on-screen size from its original size without rendering it. The casts
        /// truncate: a 600 × 800 page at 50 gives 300 × 400, and a width of 600 at 33.3 gives
        /// 199.8, which becomes 199.
        /// </summary>
        private Size getPreviewSize(int pagenumber, float _percentage)
        {
            return new Size((int)(EBookPlayer.GetPageOriginalWidth(pagenumber) * _percentage * 0.01),
                            (int)(EBookPlayer.GetPageOriginalHeight(pagenumber) * _percentage * 0.01));
        }
        /// <summary>
        /// Both overlay loaders receive CurrentPage as text, so they use whatever CurrentPage holds
        /// at the moment of the call.
        /// </summary>
        private void DisplayPageProcess()
        {
            this.ListAllLinesPosition();
            LoadNoteToPage(CurrentPage.ToString());
            LoadHighlightToPage(CurrentPage.ToString());
        }
        /// <summary>
        /// Places the page boxes inside the visible area: each box is centered when it is smaller
        /// than the area and aligned to the content origin when it is larger. Full screen uses the
        /// screen holding the main form and pdfform's first three controls; otherwise it uses the
        /// split container's second panel and the display panel's boxes.
        /// </summary>
        private void SetPageLocation(bool IsTwoPage)
        {
            int panel_w, panel_h;
            if (Isfullscreen)
            {
                var scr = Screen.FromControl(_mainform);
                panel_w = scr.Bounds.Width;
                panel_h = scr.Bounds.Height;
            }
            else
            {
                panel_w = displayPanel.splitContainer1.Panel2.Width;
                panel_h = displayPanel.splitContainer1.Panel2.Height;
            }
            bool needSetLeft = false;
            Control c1 = Isfullscreen ? pdfform.Controls[0] : displayPanel.pictureBox1;
            Control gap = Isfullscreen && (pdfform.Controls.Count > 1) ? pdfform.Controls[1] : displayPanel.Displaygap;
            Control c2 = Isfullscreen && (pdfform.Controls.Count > 1) ? pdfform.Controls[2] : displayPanel.pictureBox2;
            var ctrl = !Isfullscreen ? (ScrollableControl)displayPanel.PDFpanel : pdfform;
            // Scrolling back to the origin first means the DisplayRectangle X and Y used below
            // give the unscrolled content origin.
            ctrl.AutoScrollPosition = new Point(0, 0);
            if (IsTwoPage)
            {
                displayPanel.Displaygap.Height = displayPanel.pictureBox1.Height > displayPanel.pictureBox2.Height ? displayPanel.pictureBox1.Height : displayPanel.pictureBox2.Height;
                // The spread's width is both boxes plus the gap plus 4, which covers the two
                // 2-pixel spaces set when gap and c2 are placed at the end.
                int picWidth = c1.Width + c2.Width + gap.Width + 4;
                int picHeight = c1.Height;
                int picHeight2 = c2.Height;
                int maxHeight;
                // Each page is centered within the taller of the panel and the other page. With
                // panel_h 700, a 500-high left page and a 900-high right page, c1.Top is (900 -
                // 500) / 2 = 200, while c2, being taller than the panel, goes to the top.
                if (panel_h > picHeight)
                {
                    maxHeight = panel_h > picHeight2 ? panel_h : picHeight2;
                    c1.Top = (maxHeight - picHeight) / 2;
                }
                else
                {
                    // In fit-width mode a page taller than the panel means a vertical scrollbar is
                    // expected, so the horizontal centering below leaves room for it.
                    if (NeedfitPageWidth)
                    {
                        needSetLeft = true;
                    }
                    c1.Top = ctrl.DisplayRectangle.Y;
                }
                if (panel_h > picHeight2)
                {
                    maxHeight = panel_h > picHeight ? panel_h : picHeight;
                    c2.Top = (maxHeight - picHeight2) / 2;
                }
                else
                {
                    if (NeedfitPageWidth)
                    {
                        needSetLeft = true;
                    }
                    c2.Top = ctrl.DisplayRectangle.Y;
                }
                if (panel_w > picWidth)
                {
                    if (needSetLeft)
                    {
                        // With panel_w 1000, picWidth 800 and ScrollBar_width 17, c1.Left is (1000
                        // - 800 - 17) / 2 = 91, against 100 without the bar. If the spare width is
                        // no more than the bar width, the spread is left-aligned instead.
                        if ((panel_w - picWidth) > ScrollBar_width)
                        {
                            c1.Left = (panel_w - picWidth - ScrollBar_width) / 2;
                        } 
                        else
                        {
                            c1.Left = ctrl.DisplayRectangle.X;
                        }
                        needSetLeft = false;
                    }
                    else
                    {
                        c1.Left = (panel_w - picWidth) / 2;
                    }
                    
                }
                else
                {
                    c1.Left = ctrl.DisplayRectangle.X;
                }
                // Only c1 needs a computed Left; the gap and the right page follow it with 2
                // pixels of space each.
                gap.Left = c1.Right + 2;
                c2.Left = gap.Right + 2;
            }
            else
            {
                // Single-page mode follows the same rules with one box: it is centered vertically
                // when shorter than the panel, otherwise top-aligned, with the same scrollbar
                // allowance horizontally.
                int picWidth = c1.Width;
                int picHeight = c1.Height;
                if (panel_h > picHeight)
                {
                    c1.Top = (panel_h - picHeight) / 2;
                }
                else
                {
                    if (NeedfitPageWidth)
                    {
                        needSetLeft = true;
                    }
                    c1.Top = ctrl.DisplayRectangle.Y;
                }
                if (panel_w > picWidth)
                {
                    if (needSetLeft)
                    {
                        if ((panel_w - picWidth) > ScrollBar_width)
                        {
                            c1.Left = (panel_w - picWidth - ScrollBar_width) / 2;
                        }
                        else
                        {
                            c1.Left = ctrl.DisplayRectangle.X;
                        }
                        needSetLeft = false;
                    }
                    else
                    {
                        c1.Left = (panel_w - picWidth) / 2;
                    }
                }
                else
                {
                    c1.Left = ctrl.DisplayRectangle.X;
                }
            }

        }
        /// <summary>
        /// Returns the page to pass to DisplayPage for a forward or backward step. In two-page mode
        /// the result is chosen so that DisplayPage's odd/even mapping shows the neighbouring
        /// spread.
        /// </summary>
        private int GetNextDisplayPageNumber(bool IsNextPage)
        {
            int NextPage = -1;
            if (IsTwoPage)
            {
                if (IsNextPage)
                {
                    // Forward from an odd page: the last page stays put; otherwise the result is
                    // two pages on, capped at the last page. With totalPage 10, page 3 gives 5,
                    // and page 9 gives 10, which DisplayPage shows as the same 9–10 spread.
                    if (CurrentPage % 2 > 0)
                    {
                            if (CurrentPage == totalPage)
                            {
                                NextPage = CurrentPage;
                            }
                            else
                            {
                                if (CurrentPage + 2 > totalPage)
                                {
                                    NextPage = CurrentPage + 1;
                                }
                                else
                                {
                                    NextPage = CurrentPage + 2;
                                }
                            }
                    }
                    else
                    {
                        // Forward from an even page gives the next, odd page, capped at totalPage,
                        // so page 4 gives 5 and shows 5–6.
                        NextPage = CurrentPage + 1;
                        if (NextPage > totalPage)
                        {
                            NextPage = totalPage;
                        }
                    }
                }
                else
                {
                    // Back from an odd page: page 1 stays at 1, and any other page gives the even
                    // page before it, which shows the previous spread. For example, 5 gives 4,
                    // which shows 3–4.
                    if (CurrentPage % 2 > 0)
                    {
                        if (CurrentPage == 1)
                        {
                            NextPage = 1;
                        }
                        else
                        {
                            if (CurrentPage - 2 < 1)
                            {
                                NextPage = CurrentPage - 1;
                            }
                            else
                            {
                                NextPage = CurrentPage - 1;
                            }
                        }
                    }
                    else
                    {
                        // Back from an even page goes two pages back, floored at 1: 4 gives 2,
                        // which shows 1–2, and 2 gives 0, which becomes 1.
                        NextPage = CurrentPage - 2;
                        
                        if (NextPage < 1)
                        {
                            NextPage = 1;
                        }
                        
                    }
                }
            }
            else
            {
                // Single-page steps are plain ±1 with no clamping here, so 0 or totalPage + 1 can
                // be returned.
                if (IsNextPage)
                {
                    NextPage = this.CurrentPage + 1;
                }
                else
                {
                    NextPage = this.CurrentPage - 1;
                }
            }
            return NextPage;
        }
        
        /// <summary>
        /// Applies a typed zoom value. It clamps the value to 25–300, writes it back to the toolbar
        /// with one decimal and a percent sign, stores it in DefaultRate and raises RateChanged
        /// when the stored text changes.
        /// </summary>
        public void SetRate(string rate)
        {
            string rate1 = null;
            string rate2 = null;
            try
            {
                // The percent sign is stripped only when its first occurrence is the last
                // character, so "150%" becomes "150". For an empty string IndexOf returns -1,
                // which equals Length - 1, so the empty text reaches float.Parse and fails into
                // the catch.
                if (rate.IndexOf(@"%") == rate.Length - 1)
                {
                    rate1 = rate.TrimEnd('%');
                }
                else
                {
                    rate1 = rate;
                }
                float lrate = float.Parse(rate1);
                // Out-of-range values are clamped rather than rejected: "500" becomes 300 and "10"
                // becomes 25.
                if (lrate > 300f)
                {
                    lrate = 300f;
                }
                if (lrate < 25f)
                {
                    lrate = 25f;
                }
                // For example, "123.456" formats as "123.46"; the box then shows "123.4%" and
                // rate2 becomes "123.4".
                var t = string.Format("{0:N2}", lrate);
                pdftoolbar.tbRate.Text = t.Substring(0, t.Length - 1) + @"%";
                rate2 = t.Substring(0, t.Length - 1);
                // A valid typed rate turns fit-width mode off.
                if (NeedfitPageWidth)
                {
                    NeedfitPageWidth = false;
                }
            }
            catch
            {
                // Any failure, such as null, empty or unparsable text, puts DefaultRate back in
                // the box and leaves DefaultRate and the fit-width flag as they were. rate2 stays
                // null, so no event fires.
                pdftoolbar.tbRate.Text = DefaultRate + @"%";
                if (NeedfitPageWidth)
                {
                    NeedfitPageWidth = true;
                }
            }
            // RateChanged fires only when the trimmed text differs from DefaultRate, so retyping
            // the current rate redraws nothing.
            if (!string.IsNullOrEmpty(rate2) && !DefaultRate.Equals(rate2))
            {
                DefaultRate = rate2;
                this.RateChanged(float.Parse(DefaultRate));
            }
        }
        /// <summary>
        /// Redraws only when the requested page differs from CurrentPage, but refreshes the
        /// page-number display every time. CurrentPage is assigned after DisplayPage because
        /// two-page mode does not set it there.
        /// </summary>
        private void eBookDisplayPageProcess(int PageNumber)
        {
            if (CurrentPage != PageNumber)
            {
                DisplayPage(PageNumber, float.Parse(DefaultRate));
                CurrentPage = PageNumber;
            }
            SetDisplayPage(PageNumber.ToString(), totalPage.ToString());
        }
        /// <summary>
        /// Adds thumbnail viewers for pages from thumbCurrentIndex up to totalPage in batches. Each
        /// batch stops after a page that is a multiple of loadrange and hands the rest to
        /// thumbDelayTimer.
        /// </summary>
        private void addToThumbPanel(int startIndex)
        {
            displayPanel.Thumbpanel.SuspendLayout();
            for (int i = thumbCurrentIndex; i < totalPage + 1; i++)
            {
                thumbCurrentIndex = i;
                ImageViewer iv = new ImageViewer(defultpic)
                {
                    Dock = DockStyle.Bottom,
                };
                iv.GotFocus += thumbiv_GotFocus;
                iv.LoadImage(i, 256, 256);

                iv.Width = THUMB_WIDTH;
                iv.Height = THUMB_HEIGHT;
                iv.Tag = i;
                iv.IsThumbnail = true;
                iv.Click += thumbpanel_Click;
                displayPanel.Thumbpanel.Controls.Add(iv);
                if (i == CurrentPage)
                {
                    Selectedindex = i;
                }
                // With loadrange 20 and a start at page 1, pages 1–20 are added; at 20 the timer
                // starts and the index moves to 21, so the next tick adds 21–40.
                if (i % loadrange == 0)
                {
                    thumbDelayTimer.Enabled = true;
                    thumbCurrentIndex++;
                    break;
                }
            }
            displayPanel.Thumbpanel.ResumeLayout();
            // The timer is still off only when the loop ran past the last page without ending a
            // batch, so the strip is complete. That is when the current thumbnail is selected and
            // checking starts.
            if (thumbDelayTimer != null && !thumbDelayTimer.Enabled)
            {
                ThumbDone();
                ImageViewer.StartCheckThumb();
            }
        }
        /// <summary>
        /// Disables itself first, so each tick runs one batch. Further batches come only from
        /// addToThumbPanel enabling the timer again.
        /// </summary>
        private void thumbDelayTimer_Tick(object sender, EventArgs e)
        {
            thumbDelayTimer.Enabled = false;
            if (thumbCurrentIndex < totalPage + 1)
            {
                addToThumbPanel(thumbCurrentIndex);
            }
        }
        /// <summary>
        /// Marks the target thumbnail active and scrolls the strip so that it is in view.
        /// </summary>
        private void ThumbDone()
        {
            // Indexing by CurrentPage - 1 takes the collection order to be page order. That order
            // is only relied on once the panel holds a control for every page.
            if (!target.Tag.ToString().Equals(CurrentPage.ToString()) &&
                displayPanel.Thumbpanel.Controls.Count == totalPage)
            {
                target =
                    displayPanel.Thumbpanel.Controls[CurrentPage - 1] as ImageViewer;
            }
            target.IsActive = true;
            int count = 0;
            int transfer = 20;

            // target.Top is measured from the visible area and AutoScrollPosition.Y reads as zero
            // or negative, so subtracting it gives the target's position within the whole content.
            var toLocation = target.Top - displayPanel.Thumbpanel.AutoScrollPosition.Y;
            this.displayPanel.Thumbpanel.AutoScrollPosition = new Point(0, toLocation);
            var offset = Math.Abs(displayPanel.Thumbpanel.AutoScrollPosition.Y);
            // Layout can move the target after a scroll, so scrolling repeats until offset / 105
            // matches the value from the previous pass, for at most 20 extra passes. If the first
            // offset is below 105, the quotient matches the starting 0 and no extra pass runs.
            while ((offset / 105 != count) && transfer > 0)
            {
                transfer--;
                count = offset / 105;
                displayPanel.Thumbpanel.PerformLayout();
                toLocation = target.Top - displayPanel.Thumbpanel.AutoScrollPosition.Y;
                this.displayPanel.Thumbpanel.AutoScrollPosition = new Point(0, toLocation);
                offset = Math.Abs(displayPanel.Thumbpanel.AutoScrollPosition.Y);
            }
            displayPanel.Thumbpanel.PerformLayout();
        }
        /// <summary>
        /// Starts the thumbnail strip. Pages within 100 of the current page are built at once, and
        /// the remaining front and back pages are left to the two workers, which run one batch at a
        /// time, driven by thumbtimer.
        /// </summary>
        private void SetThumb()
        {
            int _top, _bottom;
            // With totalPage 500, CurrentPage 300 builds pages 200–399 now (_bottom is exclusive),
            // CurrentPage 50 builds 1–149, and CurrentPage 450 builds 350–500.
            if (CurrentPage - 100 < 1)
            {
                _top = 1;
            }
            else
            {
                _top = CurrentPage - 100;
            }
            if (CurrentPage + 100 >= totalPage + 1)
            {
                _bottom = totalPage + 1;
            }
            else
            {
                _bottom = CurrentPage + 100;
            }
            rangetop = _top;
            // rangetop records where the window begins, for SwitchBW's reordering. start is the
            // first page the front worker will build.
            start = 1;
            target = thumbpanel(_top, _bottom);

            thumbcount = displayPanel.Thumbpanel.Controls.Count;
            // The view scrolls to the current thumbnail before layout is suspended for the
            // batches. The suspension lasts until SwitchBW or thumbtimer_Tick resumes it.
            ThumbDone();
            ImageViewer.StartCheckThumb();
            displayPanel.Thumbpanel.SuspendLayout();

            // The workers are created once, so repeated SetThumb calls do not attach their
            // handlers twice.
            if (FBW == null)
            {
                FBW = new BackgroundWorker();
                FBW.DoWork += new DoWorkEventHandler(FBW_DoWork);
                FBW.WorkerReportsProgress = true;
                FBW.RunWorkerCompleted += new RunWorkerCompletedEventHandler(FBW_RunWorkerCompleted);
                FBW.ProgressChanged += new ProgressChangedEventHandler(FBW_ProgressChanged);
                FBW.WorkerSupportsCancellation = true;
            }
            if (BBW == null)
            {
                BBW = new BackgroundWorker();
                BBW.DoWork += new DoWorkEventHandler(BBW_DoWork);
                BBW.WorkerReportsProgress = true;
                BBW.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BBW_RunWorkerCompleted);
                BBW.ProgressChanged += new ProgressChangedEventHandler(BBW_ProgressChanged);
                BBW.WorkerSupportsCancellation = true;
            }
            if (thumbtimer == null)
            {
                thumbtimer = new Timer()
                {
                    Interval = 500,
                };
                thumbtimer.Tick += thumbtimer_Tick;
            }
            // range[0] is the last front page still missing, 0 when the window starts at page 1.
            // range[1] is the first back page still missing, totalPage + 1 when none are. For the
            // window 200–399 this is {199, 400}.
            range = new int[] { _top - 1, _bottom };

            thumbtimer.Enabled = true;
        }
        /// <summary>
        /// BackgroundWorker raises ProgressChanged on the synchronization context it was started
        /// from, so the thumbnail is added to the panel outside DoWork.
        /// </summary>
        private void FBW_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            var iv = (ImageViewer)e.UserState;
            displayPanel.Thumbpanel.Controls.Add(iv);
        }
        private void BBW_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            var iv = (ImageViewer)e.UserState;
            displayPanel.Thumbpanel.Controls.Add(iv);
        }
        /// <summary>
        /// Completion re-arms thumbtimer, whose next tick starts the following batch through
        /// SwitchBW, chaining the batches one after another.
        /// </summary>
        private void FBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            thumbtimer.Enabled = true;
        }
        private void BBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            thumbtimer.Enabled = true;
        }
        /// <summary>
        /// Builds the next batch of front thumbnails, from start up to range[0]. With range[0] 199,
        /// loadrange 20 and start 1, it builds pages 1–20 and sets start to 21. The batch that
        /// begins at 181 finds 181 + 20 &gt; 199, so it stops at 199 and sets range[0] to 0. Unlike
        /// the back worker, it also records each viewer in Thumblist.
        /// </summary>
        private void FBW_DoWork(object sender, DoWorkEventArgs e)
        {
            var _range = range;
            var _top = _range[0];
            limit = (start + loadrange > _top) ?
                _top + 1 : start + loadrange;
            for (int i = start; i < limit; i++)
            {
                if (FBW.CancellationPending)
                {
                    break;
                }
                thumbCurrentIndex = i;
                ImageViewer iv = new ImageViewer(defultpic)
                {
                    Dock = DockStyle.Bottom,
                };
                iv.GotFocus += thumbiv_GotFocus;
                iv.LoadImage(i, 256, 256);

                iv.Width = THUMB_WIDTH;
                iv.Height = THUMB_HEIGHT;
                iv.Tag = i;
                iv.IsThumbnail = true;
                iv.Click += thumbpanel_Click;
                FBW.ReportProgress(i, iv);
                Thumblist.Add(iv);
            }
            // start and range[0] are fields shared with SwitchBW. Setting range[0] to 0 is the
            // signal that the front is finished.
            start = limit;
            if (limit == _top + 1)
            {
                range[0] = 0;
            }
        }
        /// <summary>
        /// Builds the next batch of back thumbnails from range[1]. With totalPage 500, range[1] 400
        /// and loadrange 20, it builds pages 400–419 and sets range[1] to 420. The last batch stops
        /// at totalPage and leaves range[1] at totalPage + 1.
        /// </summary>
        private void BBW_DoWork(object sender, DoWorkEventArgs e)
        {
            var _range = range;
            int top = _range[1];
            limit = (top + loadrange > totalPage + 1) ?
                totalPage + 1 : top + loadrange;
            for (int i = top; i < limit; i++)
            {
                if (BBW.CancellationPending)
                {
                    break;
                }
                thumbCurrentIndex = i;
                ImageViewer iv = new ImageViewer(defultpic)
                {
                    Dock = DockStyle.Bottom,
                };
                iv.GotFocus += thumbiv_GotFocus;
                iv.LoadImage(i, 256, 256);

                iv.Width = THUMB_WIDTH;
                iv.Height = THUMB_HEIGHT;
                iv.Tag = i;
                iv.IsThumbnail = true;
                iv.Click += thumbpanel_Click;
                BBW.ReportProgress(i, iv);
            }
            range[1] = limit;
        }
        /// <summary>
        /// Builds and adds thumbnails for pages _top through _bottom - 1. It returns the viewer for
        /// CurrentPage, or null when CurrentPage lies outside that range, and sets Selectedindex
        /// when it finds that page.
        /// </summary>
        private ImageViewer thumbpanel(int _top, int _bottom)
        {
            ImageViewer imageViewer = null;
            for (int i = _top; i < _bottom; i++)
            {
                thumbCurrentIndex = i;
                ImageViewer iv = new ImageViewer(defultpic)
                {
                    Dock = DockStyle.Bottom,
                };
                iv.GotFocus += thumbiv_GotFocus;
                iv.LoadImage(i, 256, 256);

                iv.Width = THUMB_WIDTH;
                iv.Height = THUMB_HEIGHT;
                iv.Tag = i;
                iv.IsThumbnail = true;
                iv.Click += thumbpanel_Click;
                if (i == CurrentPage)
                {
                    Selectedindex = i;
                    imageViewer = iv;
                }
                displayPanel.Thumbpanel.Controls.Add(iv);
            }
            return imageViewer;
        }
        /// <summary>
        /// Moves the active highlight from the previous target to the focused thumbnail and makes
        /// that thumbnail the new target.
        /// </summary>
        private void thumbiv_GotFocus(object sender, EventArgs e)
        {
            // A Selectedindex beyond the number of loaded thumbnails leaves the selection
            // unchanged.
            if (Selectedindex > displayPanel.Thumbpanel.Controls.Count)
            {
                return;
            }
            // Selectedindex 0 means no thumbnail has been selected yet, so there is no previous
            // target to deactivate.
            if (Selectedindex > 0)
            {
                target.IsActive = false;
            }
            Selectedindex = (int)(sender as ImageViewer).Tag;
            (sender as ImageViewer).IsActive = true;
            target = (sender as ImageViewer);
        }

        /// <summary>
        /// Disables itself, so each tick is a single step. If the thumbnail pane's width differs
        /// from thumboffset, the ResumeLayout and SuspendLayout pair runs one pending layout pass
        /// while keeping layout suspended.
        /// </summary>
        private void thumbtimer_Tick(object sender, EventArgs e)
        {
            thumbtimer.Enabled = false;
            if (displayPanel.splitContainer1.Panel1.Width != thumboffset)
            {
                displayPanel.Thumbpanel.ResumeLayout();
                displayPanel.Thumbpanel.SuspendLayout();
            }
            if (FBW != null && BBW != null)
            {
                SwitchBW(range);
            }
            
        }
        /// <summary>
        /// Picks the next step of thumbnail loading from range. While front pages are missing it
        /// starts the front worker and returns. Once they are done, the first tick reorders the
        /// panel, then either finishes or starts the back worker. Loading finishes when both ends
        /// are reached. For a window of 200–399 in 500 pages, front batches run until range[0] is
        /// 0, then back batches run until range[1] is 501.
        /// </summary>
        private void SwitchBW(int[] range)
        {
            if (range[0] == 0 && !FrontDone)
            {
                foreach (Control c in displayPanel.Thumbpanel.Controls)
                {
                    // Each thumbnail below rangetop gets a child index equal to its page number.
                    // The control at index 0 then moves to its page number minus one. A one-second
                    // focus timer then reruns ThumbDone so the strip scrolls to the current page
                    // after the reordering.
                    if (int.Parse(c.Tag.ToString()) < rangetop)
                    {
                        displayPanel.Thumbpanel.Controls.SetChildIndex(c, int.Parse(c.Tag.ToString()));
                    }
                }
                var c1 = displayPanel.Thumbpanel.Controls[0];
                displayPanel.Thumbpanel.Controls.SetChildIndex(c1, int.Parse(c1.Tag.ToString()) - 1);

                if (focusthumbtimer == null)
                {
                    focusthumbtimer = new Timer()
                    {
                        Interval = 1000,
                    };
                    focusthumbtimer.Tick += focusthumbtimer_Tick;
                }
                focusthumbtimer.Enabled = true;
                FrontDone = true;
                displayPanel.Thumbpanel.ResumeLayout();
            }
            else if (range[0] != 0)
            {
                FBW.RunWorkerAsync(range);
                return;
            }
            // Both ends are loaded: layout resumes, the current thumbnail is scrolled into view
            // and the loading flags are set.
            if (range[0] == 0 && range[1] == totalPage + 1)
            {
                displayPanel.Thumbpanel.ResumeLayout();
                ThumbDone();
                ThumbIniting = false;
                IsThumbInitial = true;
                return;
            }
            BBW.RunWorkerAsync(range);
        }
        private void focusthumbtimer_Tick(object sender, EventArgs e)
        {
            focusthumbtimer.Enabled = false;
            ThumbDone();
        }
        /// <summary>
        /// A click on the page already shown does nothing. Otherwise the page is drawn at
        /// DefaultRate, CurrentPage is set afterwards for the two-page case, and PDFDisplayPage is
        /// told of the new page.
        /// </summary>
        private void thumbpanel_Click(object sender, EventArgs e)
        {
            var p = (int)(sender as ImageViewer).Tag;
            if (p == CurrentPage)
            {
                return;
            }

            DisplayPage(p, float.Parse(DefaultRate));
            CurrentPage = p;
            this.PDFDisplayPage(CurrentPage);
        }
    }
}
