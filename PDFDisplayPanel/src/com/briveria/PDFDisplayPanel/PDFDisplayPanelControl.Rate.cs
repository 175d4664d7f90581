/*
 * Works out zoom rates for a PDF viewer control, renders pages through the EBookPlayer engine,
 * steps through pages in full-screen mode, and loads, deletes and renumbers page notes.
 * CaculateRate does the zoom arithmetic: it reads CurrentPage, the pane or screen size and the
 * page sizes, then writes the _FitOnePage fields. CheckRate, SetFitPage and the full-screen paging
 * methods format those fields into twopageLRate, twopageRRate, DefaultRate or fullscreenRate and
 * pass them on to RateChanged. Rates travel as strings with one decimal, made by formatting with
 * two decimals and cutting off the last character. Notes are stored as comma-separated records in
 * NoteTable and as Note controls in NoteObjectTable, both keyed by page number.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using com.briveria.Utility;
namespace com.briveria.PDFDisplayPanel
{
    partial class PDFDisplayPanelControl : IPDFDisplayControl, IPDFControl, INoteControl, IPDFGetUIString
    {
        #region private function
        /// <summary>
        /// Picks the zoom for the current page and pushes it to DefaultRate, the toolbar and
        /// RateChanged. When a rate menu exists, its checked item chooses between fit page, fit
        /// width and the stored DefaultRate; without a menu, NeedfitPageWidth alone decides. The
        /// fit branches cut the two-decimal text by one character, so 87.456 formats as "87.46" and
        /// shows as "87.4%".
        /// </summary>
        private void CheckRate()
        {
            string rateText = " ";
            if (objContextMenu != null)
            {

                // FSPG (item 7) is "fit single page" and FWPG (item 8) is "fit width", by the order items are
                // added in GetRateMenu; changing that order breaks these indexes.
                if (objContextMenu.MenuItems[(int)percentage.FSPG].Checked)
                {
                    GetFitPageRate(IsTwoPage);
                    string fitpagerate=string.Format("{0:N2}",_FitOnePageRate);
                    // In two-page mode each half of the spread gets its own rate; twopageLRate
                    // holds the odd (left) page's rate, because CaculateRate orders the pair that
                    // way.
                    if (IsTwoPage)
                    {
                        twopageLRate = string.Format("{0:N2}", _FitOnePageRate);
                        twopageRRate = string.Format("{0:N2}", _FitOnePageRate2);
                    }
                    rateText = fitpagerate.Substring(0, fitpagerate.Length - 1) + "%";
                }
                else if (objContextMenu.MenuItems[(int)percentage.FWPG].Checked)
                {
                    GetFitWidthRate(IsTwoPage);
                    if (IsTwoPage)
                    {
                        twopageLRate = string.Format("{0:N2}", _FitOnePageWidthRate);
                        twopageRRate = string.Format("{0:N2}", _FitOnePageWidthRate2);
                    }
                    string fitpagewidthrate = string.Format("{0:N2}",_FitOnePageWidthRate);
                    rateText = fitpagewidthrate.Substring(0, fitpagewidthrate.Length - 1) + "%";
                }
                else
                {
                    // A preset or original-size item is checked, so both fit flags are cleared;
                    // this also keeps the scrollbar recheck below from running.
                    NeedfitPageWidth = false;
                    NeedfitPage = false;
                    rateText = DefaultRate + "%";

                }
            }
            else if (NeedfitPageWidth)
            {
                // No rate menu has been built yet, so the fit-width flag alone selects the
                // fit-width rate.
                GetFitWidthRate(IsTwoPage); 
                if (IsTwoPage)
                {
                    twopageLRate = string.Format("{0:N2}", _FitOnePageWidthRate);
                    twopageRRate = string.Format("{0:N2}", _FitOnePageWidthRate2);
                }
                string fitpagewidthrate = string.Format("{0:N2}", _FitOnePageWidthRate);
                rateText = fitpagewidthrate.Substring(0, fitpagewidthrate.Length - 1) + "%";
            }
            else
            {
                rateText = DefaultRate + "%";

            }
            // p2 stays 0 by 0 unless a partner page is measured, so on its own it cannot trigger
            // the scrollbar test.
            Size p2 = new Size(0,0);
            if (NeedfitPageWidth && IsTwoPage)
            {
                // An odd current page is the left half and pairs with the next page, or with none
                // (page2 = 0) when it is the last page; an even page pairs with the one before it.
                // With 7 pages, page 7 has no partner and page 4 pairs with page 3.
                if (CurrentPage % 2 > 0)
                {


                    page2 = (CurrentPage + 1) > totalPage ? 0 : CurrentPage + 1;
                    if (page2 > 0)
                    {
                        p2 = getPreviewSize(page2, float.Parse(twopageRRate));
                    }
                }
                else
                {
                    page2 = CurrentPage - 1;
                    p2 = getPreviewSize(page2, float.Parse(twopageLRate));
                }
            }
            // The rate text without its trailing '%' is parsed as the zoom, and p1 is the current
            // page's size at that zoom.
            Size p1 = getPreviewSize(CurrentPage, float.Parse(rateText.Substring(0, rateText.Length - 1)));
            bool havescrollbar = false;
            // If either page at this zoom is taller than the visible panel, a vertical scrollbar
            // will appear and take width from the page area.
            if (p2.Height > displayPanel.PDFpanel.Height || p1.Height > displayPanel.PDFpanel.Height)
            {
                havescrollbar=true;
            }

            // Only fit width is recalculated here: GetFitWidthWithBar subtracts ScrollBar_width
            // from the pane width so the page still fits beside the bar.
            if (havescrollbar && NeedfitPageWidth)
            {
                GetFitWidthWithBar(IsTwoPage);
                if (IsTwoPage)
                {
                    twopageLRate = string.Format("{0:N2}", _FitOnePageWidthRate);
                    twopageRRate = string.Format("{0:N2}", _FitOnePageWidthRate2);
                }
                string fitpagewidthrate = string.Format("{0:N2}", _FitOnePageWidthRate);
                rateText = fitpagewidthrate.Substring(0, fitpagewidthrate.Length - 1) + "%";
            }
            // DefaultRate is kept with a decimal part, so a whole rate such as "100%" becomes
            // "100.0"; GetRateMenu relies on that ".0" ending to recheck a preset item.
            string newRate = null;
            if (rateText.Contains("."))
            {
                newRate=rateText.TrimEnd('%');
            }
            else
            {
                newRate = rateText.TrimEnd('%') + ".0";
            }
            DefaultRate = newRate;
            // In two-page fit modes the toolbar text comes from TwopageRateDisplay for the current
            // page; otherwise the single rate is shown here.
            if ((IsTwoPage) && (NeedfitPageWidth||NeedfitPage))
            {
                TwopageRateDisplay(CurrentPage);
            }
            else
            {
            pdftoolbar.tbRate.Text = newRate + "%";
            }
            RateChanged(float.Parse(DefaultRate));
        }

        #endregion

        private void pictureBox1_MouseClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Computes fit-page rates and, in two-page mode, stores the left and right rates as
        /// two-decimal strings. The rates are for whatever CurrentPage holds, so callers move
        /// CurrentPage to the target spread before calling.
        /// </summary>
        void checkfullrate()
        {
            GetFitPageRate(IsTwoPage);
            if (IsTwoPage)
            {
                twopageLRate = string.Format("{0:N2}", _FitOnePageRate);
                twopageRRate = string.Format("{0:N2}", _FitOnePageRate2);
            }
        }

        /// <summary>
        /// Moves back one page, or one spread in two-page mode, while in full screen, then redraws
        /// and updates the toolbar page number.
        /// </summary>
        void FullScreenpageup()
        {
            // At the first page nothing is drawn; CurrentPage is only held at 1.
            if (CurrentPage - 1 < 1)
            {
                CurrentPage = 1;
                return;

            }
            else if ((IsTwoPage) && CurrentPage == 2)
            {
                // Pages 1 and 2 form one spread, so going up from page 2 only moves to page 1 and
                // shows the left page's rate without redrawing. The last digit is dropped, so
                // "81.15" shows as "81.1%".
                CurrentPage = 1;
                pdftoolbar.TBPageNumber.Text = 1 + " / " + totalPage;
                pdftoolbar.tbRate.Text = twopageLRate.Substring(0, twopageLRate.Length - 1) + "%";
                return;
            }
            
            {
                // autozoomfullscreenRate falls back to fullscreenRate the first time it is needed;
                // its parsed value is the zoom passed to DisplayPage.
                if (autozoomfullscreenRate == null)
                {
                    autozoomfullscreenRate = fullscreenRate;
                }
                float persentage = float.Parse(autozoomfullscreenRate);
                if (IsTwoPage)
                {
                    // CaculateRate reads CurrentPage, so CurrentPage is moved back two pages for
                    // the rate calculation and drawing and then restored. GetNextDisplayPageNumber
                    // then works from the original page; from page 5, for example, page 3's spread
                    // is drawn.
                    if (CurrentPage - 2 > 0)
                    {

                        CurrentPage = CurrentPage - 2;
                        checkfullrate();
                        DisplayPage(CurrentPage, persentage);
                        CurrentPage = CurrentPage + 2;
                    }
                    CurrentPage = GetNextDisplayPageNumber(false);
                    if (NeedfitPageWidth)
                    {
                        TwopageRateDisplay(CurrentPage); 
                    }
                   }
                else
                {
                    // Single-page mode steps back one page; the assignment inside the call updates
                    // CurrentPage before DisplayPage draws it.
                    int ChoosePage = CurrentPage - 1;

                    DisplayPage(CurrentPage = ChoosePage, persentage);
                }
                // delaypagetimer is enabled after each page change, and PDFDisplayPage writes
                // "page / total" to the toolbar.
                delaypagetimer.Enabled = true;
                PDFDisplayPage(CurrentPage);
            }
        }
        /// <summary>
        /// Moves forward one page, or one spread in two-page mode, while in full screen, mirroring
        /// FullScreenpageup.
        /// </summary>
        void FullScreenpagedown()
        {
            // At the last page CurrentPage is held at totalPage and nothing is drawn.
            if (CurrentPage + 1 > totalPage)
            {
                CurrentPage = totalPage;
                return; 

            }
            else if ((IsTwoPage) && (CurrentPage % 2 > 0) && CurrentPage == totalPage-1)
            {
                // The odd current page and the last page are already on screen together, so only
                // the toolbar's page number and left-page rate change; with 8 pages, this is the
                // step from 7 to 8.
                pdftoolbar.TBPageNumber.Text = totalPage + " / " + totalPage;
                CurrentPage = totalPage;
                pdftoolbar.tbRate.Text = twopageLRate.Substring(0, twopageLRate.Length - 1) + "%";
                return;
            }
            
            {
                if (autozoomfullscreenRate == null)
                {
                    autozoomfullscreenRate = fullscreenRate;
                }
                float persentage = float.Parse(autozoomfullscreenRate);
                if (IsTwoPage)
                {
                    // The odd case was handled above, so here CurrentPage + 1 == totalPage means
                    // an even page followed by a lone odd last page, which is reached with +1.
                    // Every other step jumps two pages: with 9 pages, page 8 goes to 9 and page 4
                    // goes to 6.
                    if (CurrentPage + 1 == totalPage)
                    {
                        {
                            CurrentPage = CurrentPage + 1;
                            checkfullrate();
                            DisplayPage(CurrentPage, persentage);
                            CurrentPage = CurrentPage - 1;
                        }
                    }
                    else
                    {
                        CurrentPage = CurrentPage + 2;
                        checkfullrate();
                        DisplayPage(CurrentPage, persentage);
                        CurrentPage = CurrentPage - 2;
                    }
                    CurrentPage = GetNextDisplayPageNumber(true);
                    if (NeedfitPageWidth)
                    {
                        TwopageRateDisplay(CurrentPage);
                    }
                    
                }
                else
                {
                    // Single-page mode draws the next page and updates CurrentPage in the same
                    // call.
                    int ChoosePage = CurrentPage + 1;
                    DisplayPage(CurrentPage = ChoosePage, persentage);
                }
                delaypagetimer.Enabled = true;
                PDFDisplayPage(CurrentPage);
            }
        }

        #region INoteControl Members

        void INoteControl.DisplayNote()
        {
            DisplayNote();
        }

        void INoteControl.HideNote()
        {
            HideNote();
        }

        /// <summary>
        /// Gets the note manager for this document's notes and page count and shows it; its
        /// FormClosing handler applies the deletions made there.
        /// </summary>
        void INoteControl.ManageNote()
        {
            noteManageControl = NoteManageControl.getNoteManageControl(NoteTable, this.totalPage, this);
            noteManageControl.FormClosing += new FormClosingEventHandler(noteManageControl_FormClosing);
            noteManageControl.Visible = true;
        }
        /// <summary>
        /// Each stored note is a comma-separated record: field 1 tag, 2 and 3 X/Y position, 4 and 5
        /// width/height, 6 title with a suffix after its last dot, and fields 7 on the note text.
        /// The note text is rejoined with its commas.
        /// </summary>
        private void loadNoteFromNotetable(string pagenumber){
            // A page's notes are stored under NoteSaver.note plus the page number; a page with no
            // entry adds nothing to NoteObjectTable.
            List<string> removenote = NoteTable[NoteSaver.note + pagenumber] as List<string>;
            if (removenote != null)
            {
                string text=string.Empty;
                List<Note> noteforremove = new List<Note>();
                foreach (string content in removenote)
                {
                    // text is reset for each record, so a record with seven or fewer fields gives
                    // an empty note text.
                    text = string.Empty;
                    string[] textlist = content.Split(",".ToCharArray());
                    if (textlist.Length > 7)
                    {
                        // Splitting on commas also splits the note text, so fields from index 7 on
                        // are joined again; "Hello" and " world" at indexes 7 and 8 give "Hello,
                        // world".
                        for (int i = 7; i < textlist.Length; i++)
                        {
                            text += (i > 7 ? "," : "") + textlist[i];
                        }
                    }

                    // The note and its icon picture box point at each other: the icon's Tag is the
                    // note, and the note's NoteIcon is the icon.
                    Note tempbm = new Note(text);
                    SetDoubleBuffered(tempbm);
                    PictureBox NOTE_ic = CreateNoteIcon();
                    NOTE_ic.Tag = tempbm;
                    tempbm.NoteIcon = NOTE_ic;
                    // Positions, sizes and the tag are parsed with Parse, so a malformed field
                    // throws before the page's list is added to NoteObjectTable.
                    tempbm.XP = double.Parse(textlist[2]);
                    tempbm.YP = double.Parse(textlist[3]);
                    tempbm.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                    tempbm.Width = int.Parse(textlist[4]);
                    tempbm.Height = int.Parse(textlist[5]);
                    tempbm.Tag = int.Parse(textlist[1]);
                    // The title text is everything before the last dot, and the part after it is
                    // kept in title.Tag; "Memo.3" shows "Memo" with Tag "3".
                    string title_t = textlist[6];
                    int dotposition = title_t.LastIndexOf('.');
                    string title_post = title_t.Substring(dotposition + 1);
                    tempbm.title.Text = title_t.Substring(0, dotposition);
                    tempbm.title.Tag = title_post;
                    tempbm.NoteContent.MouseDoubleClick += new MouseEventHandler(NoteContent_MouseDoubleClick);
                    tempbm.MouseLeave += new EventHandler(note_MouseLeave);
                    tempbm.Notebmp.MouseDown += new MouseEventHandler(NotePic_MouseDown);
                    tempbm.Notebmp.MouseEnter += new EventHandler(Notebmp_MouseEnter);
                    tempbm.Notebmp.MouseDoubleClick += new MouseEventHandler(Notebmp_MouseDoubleClick);
                    tempbm.NoteContent.MouseEnter += new EventHandler(NoteContent_MouseEnter);
                    tempbm.Exit.MouseClick += new MouseEventHandler(Exit_MouseClick);
                    // Loaded notes start hidden; this method shows none of them.
                    tempbm.Visible = false;
                    tempbm.TempVisable = false;
                    noteforremove.Add(tempbm);
                }
                // Add rejects a key that is already present, so the page must not be loaded yet;
                // the closing handler checks ContainsKey before calling this.
                NoteObjectTable.Add(pagenumber, noteforremove);
            }
        }
        /// <summary>
        /// Applies the deletions chosen in the note manager. RemoveTable maps a page key to a
        /// comma-separated list of note tags. Each page's notes are loaded if needed, the listed
        /// ones are disposed and the rest renumbered, the result is written back through
        /// SaveToNoteTable, and notes loaded only for this are dropped again.
        /// </summary>
        void noteManageControl_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Marks a page whose notes were loaded only for this deletion, so they are removed
            // from NoteObjectTable after saving.
            bool NoBeenload=false;
            for (int i = 0; i < noteManageControl.RemoveTable.Count; i++)
            {
                foreach (object key in noteManageControl.RemoveTable.Keys)
                {
                    //key is the pagenumber
                    if (!NoteObjectTable.ContainsKey(key))
                    {
                        loadNoteFromNotetable(key.ToString());
                        NoBeenload = true;
                    }
                        List<Note> notetoremove = new List<Note>();
                        List<Note> noteobject = NoteObjectTable[key] as List<Note>;
                        // Tag lists look like "0,2"; each entry is compared as a string to the
                        // text of a note's int Tag.
                        string[] textlist = noteManageControl.RemoveTable[key].ToString().Split(",".ToCharArray());

                        // Matches are gathered first and removed in a second loop, because
                        // removing from noteobject while enumerating it would throw.
                        foreach (Note temp in noteobject)
                        {
                            for (int j = 0; j < textlist.Length; j++)
                            {
                                if (temp.Tag.ToString().Equals(textlist[j]))
                                {
                                    notetoremove.Add(temp);
                                }
                            }
                        }
                        foreach (Note temptoremove in notetoremove)
                        {
                            temptoremove.Visible = false;
                            temptoremove.Dispose();
                            temptoremove.Notebmp.Visible = false;
                            temptoremove.Notebmp.Dispose();
                            temptoremove.NoteIcon.Visible = false;
                            temptoremove.NoteIcon.Dispose();
                            //if it is visible now, hide it
                            if (NEC != null)
                            {
                                // The key must be a numeric page string; the open editor NEC is
                                // only checked against notes on the two pages shown, page1 and
                                // page2.
                                if(int.Parse(key.ToString())==page1||int.Parse(key.ToString())==page2){
                                    
                                    if (temptoremove.Tag.ToString() == NEC.Tag.ToString())
                                    {
                                        NEC.Visible = false;
                                        NEC = null;
                                    }
                                }
                                
                            }
                            noteobject.Remove(temptoremove);

                        }
                        // The remaining notes are renumbered 0, 1, 2 in list order so the tags
                        // stay contiguous: with tags 0,1,2,3 and "1" removed, 0,2,3 become 0,1,2.
                        // NEC.Tag follows its note when the old tags match.
                        int tag = 0;
                        foreach (Note note in noteobject)
                        {
                            int lasttag = tag++;
                            if (NEC != null)
                            {
                                // The boxed Tag objects are compared by value, as a renumbering
                                // gives the note and the editor separate boxes.
                                if (note.Tag.Equals(NEC.Tag))
                                {
                                    NEC.Tag = lasttag;
                                }
                            }
                            note.Tag = lasttag;
                        }
                        // The tag of the note behind the editor's exit button is capped at
                        // noteobject.Count, so it becomes 3 when three notes remain.
                        if (NEC != null)
                        {
                            Note ecNote = (Note)NEC.Exit.Tag;
                            if ((int)ecNote.Tag > noteobject.Count)
                            {
                                ecNote.Tag = noteobject.Count;
                            }
                        }
                        // The cast requires the RemoveTable keys to be strings.
                        SaveToNoteTable((string)key);
                        if (NoBeenload)                        
                        {
                            NoteObjectTable.Remove(key);
                            NoBeenload = false;
                        }
                }
            }
            {
                // After all pages are handled, only the current page's notes go to
                // SetNoteVisibility, and a visible editor gets its manage button enabled again
                // with the normal image.
                List<string> visiblepage = new List<string>();
                visiblepage.Add(CurrentPage.ToString());
                
                SetNoteVisibility(visiblepage);
                if (NEC != null && NEC.Visible)
                {
                    NEC.ManageBt.Enabled = true;
                    NEC.ManageBt.BackgroundImage = Properties.Resources.ManageNormal;
                }
                
            }
        }

        void INoteControl.ConfirmBt_Click(object Sender)
        {
            ConfirmBt_Click(Sender);
        }

        /// <summary>
        /// Closes the note editor without saving. Sender is either the Exit picture box, whose Tag
        /// is the note, or a button whose parent's Tag is the note.
        /// </summary>
        void INoteControl.CancelBt_Click(object Sender)
        {
            Note tempnote;

            if ((Sender as Control).Name.Equals("Exit"))
            {
                tempnote = (Note)(Sender as PictureBox).Tag;
            }
            else
            {
                tempnote = (Note)(Sender as Button).Parent.Tag;
            }
            // The note held in TempNote is only hidden along with its icon and picture. Any other
            // note goes back through SwitchNote, whose exceptions are discarded. Either way, NEC
            // is hidden and released afterwards.
            if (tempnote.Equals(TempNote))
            {
                tempnote.NoteIcon.Visible = false;
                tempnote.Visible = false;
                tempnote.Notebmp.Visible = false;
                tempnote = null;
            }
            else
            {
                try
                {
                    SwitchNote(true, tempnote, false);
                }
                catch (Exception)
                {
                }

            }
            NEC.Visible = false;
            NEC = null;
        }
        #endregion


        #region IPDFControl Members


        /// <summary>
        /// Opens the PDF through EBookPlayer and reads the page count into totalPage. An engine
        /// exception, or any result other than errNone, sets error to errOpenFile, calls Stop and
        /// returns early: the exception case returns errOpenFile, and the other case returns the
        /// engine's own code.
        /// </summary>
        private PDFDisplayControlLauncher.eBookErrorCode LoadPDF(string _filePath, int _startPageNumber)
        {
            playing_filepath = _filePath;
            if (_startPageNumber < 0)
                _startPageNumber = 0;

            int nFileSize = _filePath.Length;

            PDFDisplayControlLauncher.eBookErrorCode retVal = PDFDisplayControlLauncher.eBookErrorCode.errNone;

            try
            {
                retVal = (PDFDisplayControlLauncher.eBookErrorCode)EBookPlayer.LoadPDFWithByte(Marshal.StringToBSTR(_filePath), 1, nFileSize, IntPtr.Zero, 0);
            }
            catch (Exception ex)
            {
                error = PDFDisplayControlLauncher.eBookErrorCode.errOpenFile;
                retVal = PDFDisplayControlLauncher.eBookErrorCode.errOpenFile;
                ((IPDFControl)this).Stop();
                return retVal;
            }

            if (retVal != PDFDisplayControlLauncher.eBookErrorCode.errNone)
            {
                error = PDFDisplayControlLauncher.eBookErrorCode.errOpenFile;
                ((IPDFControl)this).Stop();
                return retVal;
            }


            // totalPage is set only after a successful load; GetPage and the paging methods use it
            // as the upper page bound.
            totalPage = (int)EBookPlayer.GetTotalPageNumber();

            return retVal;
        }
        /// <summary>
        /// Shows "current / total" on the toolbar when one exists, such as "3 / 12", and stores the
        /// total in Allpages; TotalPage must be a whole number or int.Parse throws.
        /// </summary>
        public void SetDisplayPage(string CurrentPage, string TotalPage)
        {
            if (pdftoolbar != null)
            {
                pdftoolbar.TBPageNumber.Text = CurrentPage + " / " + TotalPage;
            }
            Allpages = int.Parse(TotalPage); 
            
        }

        #endregion


        #region Function for PDF read and display

        private void PDFDisplayPage(int PageNumber)
        {
            SetDisplayPage(PageNumber.ToString(), totalPage.ToString());
        }

        /// <summary>
        /// Converts a zoom value to the engine's render DPI as value × 0.072. GetPage passes the
        /// percentage times 10, so 100% gives 1000 × 0.072 = 72 DPI and 150% gives 108 DPI. A
        /// failure from SetRenderDPI is handed to log when one is set.
        /// </summary>
        private void SetPagePersentage(float _persentage)
        {
            float val = _persentage * 0.001f * 72;
            try
            {
                EBookPlayer.SetRenderDPI(val);
            }
            catch (Exception ee)
            {
                if (log != null)
                {
                    log.Invoke(ee);
                }
            }
        }
        /// <summary>
        /// Renders one page to an Image at the given percentage. A missing file stops the control
        /// and returns null, and so does a page outside 1 to totalPage. Otherwise the engine is
        /// driven in order: go to the page, set the DPI, render, then copy GetBMPSize bytes that
        /// Image.FromStream decodes. Any exception on the way is logged and gives null.
        /// </summary>
        private Image GetPage(int _pageNumber, float _persentage)
        {
            if (playing_filepath == null || (new FileInfo(playing_filepath)).Exists == false)
            {
                ((IPDFControl)this).Stop();
                return null;
            }

            if (_pageNumber < 1 || _pageNumber > totalPage)
            {
                return null;
            }

            MemoryStream ms = null;
            Image img = null;
            try
            {
                EBookPlayer.GoToPage(_pageNumber);
                SetPagePersentage(_persentage * 10);
                EBookPlayer.RenderPage(0, 1);
                int nBMPsize = (int)EBookPlayer.GetBMPSize();
                byte[] pbyBitmap = new byte[nBMPsize];
                EBookPlayer.GetBitMap(pbyBitmap);

                if (pbyBitmap != null)
                {
                    ms = new MemoryStream(pbyBitmap, 0, pbyBitmap.Length);
                    img = Image.FromStream(ms);
                }
            }
            catch (Exception ee)
            {
                if (log != null)
                {
                    log.Invoke(ee);
                }
            }
            finally
            {
                // The stream is closed only when no Image was built: GDI+ expects the stream of
                // an Image made with FromStream to stay open while the image is in use.
                if (ms != null && img == null)
                {
                    ms.Close();
                }
            }
            return img;
        }
        /// <summary>
        /// Applies fit width (IsWidthFirst) or fit page as the current zoom. Fit width sets
        /// NeedfitPageWidth and, like CheckRate, switches to the scrollbar-aware rate when the
        /// current page or its partner would be taller than the panel. Outside full screen the
        /// result becomes DefaultRate and the toolbar text; in full screen it becomes
        /// fullscreenRate and the toolbar is left as it was.
        /// </summary>
        public void SetFitPage(bool IsWidthFirst)
        {
            string textRate = "";
            string Pagepercent = "";
            if (IsWidthFirst)
            {
                GetFitWidthRate(IsTwoPage);
                NeedfitPageWidth = true;
                Pagepercent = string.Format("{0:N2}",_FitOnePageWidthRate);
                Size p2 = new Size(0, 0);
                if (IsTwoPage)
                {
                    twopageLRate = string.Format("{0:N2}", _FitOnePageWidthRate);
                    twopageRRate = string.Format("{0:N2}", _FitOnePageWidthRate2);
                    // The partner page is the next page for an odd current page (none past the
                    // end) or the previous page for an even one; its height counts in the
                    // scrollbar test.
                    if (CurrentPage % 2 > 0)
                    {


                        page2 = (CurrentPage + 1) > totalPage ? 0 : CurrentPage + 1;
                        if (page2 > 0)
                        {
                            p2 = getPreviewSize(page2, float.Parse(twopageRRate));
                        }
                    }
                    else
                    {
                        page2 = CurrentPage - 1;
                        p2 = getPreviewSize(page2, float.Parse(twopageLRate));
                    }
                }
                Size p1 = getPreviewSize(CurrentPage, float.Parse(Pagepercent));
                if (p2.Height > displayPanel.PDFpanel.Height || p1.Height > displayPanel.PDFpanel.Height)
                {
                    GetFitWidthWithBar(IsTwoPage);
                    if (IsTwoPage)
                    {
                        twopageLRate = string.Format("{0:N2}", _FitOnePageWidthRate);
                        twopageRRate = string.Format("{0:N2}", _FitOnePageWidthRate2);
                    }
                }
                // The rate is read again so the result of a scrollbar recalculation is used.
                Pagepercent = string.Format("{0:N2}", _FitOnePageWidthRate);
            }
            else
            {
                GetFitPageRate(IsTwoPage);
                if (IsTwoPage)
                {
                    twopageLRate = string.Format("{0:N2}", _FitOnePageRate);
                    twopageRRate = string.Format("{0:N2}", _FitOnePageRate2);
                }
                Pagepercent = string.Format("{0:N2}",_FitOnePageRate);
            }
            // Drops the second decimal, so "130.75" becomes "130.7%".
            textRate = Pagepercent.Substring(0, Pagepercent.Length - 1) + "%";
            if (textRate.Contains("."))
            {
                Pagepercent = (textRate.TrimEnd('%'));
            }
            else
            {
                Pagepercent = (textRate.TrimEnd('%')) + ".0";
            }
            if (!Isfullscreen)
            {

            DefaultRate = Pagepercent;
            pdftoolbar.tbRate.Text = Pagepercent + "%";
                RateChanged(float.Parse(DefaultRate));
            }
            else
            {
                fullscreenRate = Pagepercent;
                RateChanged(float.Parse(fullscreenRate));
            }
        }

        private void GetFitPageRate(bool IsTwoPage)
        {
            
                CaculateRate(IsTwoPage, false, false);
            

        }
        private void GetFitWidthRate(bool IsTwoPage)
        {
            CaculateRate(IsTwoPage, true, false);

        }

        private void GetFitWidthWithBar(bool IsTwoPage)
        {
            CaculateRate(IsTwoPage, true, true);

        }
        /// <summary>
        /// Computes fit rates as percentages from the current page's original size and the space
        /// available: the whole screen in full screen, otherwise the split container's right pane,
        /// narrowed by ScrollBar_width when havescrollbar is set. Fit width fills
        /// _FitOnePageWidthRate and its 2 field, and fit page fills _FitOnePageRate and its 2
        /// field. In two-page mode the plain field holds the odd (left) page and the 2 field the
        /// even page. Every computed rate is capped at 300.
        /// </summary>
        private void CaculateRate(bool IsTwoPage,bool IsWidthFirst,bool havescrollbar)
        {
            int DocWidth;
            int DocHeight;
            if (Isfullscreen)
            {
                Screen sc = Screen.FromControl(_mainform);
                DocWidth = sc.Bounds.Width;
                DocHeight = sc.Bounds.Height;           

            }
            else
            {
                if (havescrollbar)
                {
                    DocWidth = displayPanel.splitContainer1.Panel2.Width - ScrollBar_width;
                    DocHeight = displayPanel.splitContainer1.Panel2.Height;
                }
                else
                {
                    DocWidth = displayPanel.splitContainer1.Panel2.Width;
                    DocHeight = displayPanel.splitContainer1.Panel2.Height;
                }
            }
            try
            {
                // Only CurrentPage and, in two-page mode, its partner are measured; callers move
                // CurrentPage first to calculate for another page.
                int PageWidth = EBookPlayer.GetPageOriginalWidth(CurrentPage);
                int PageHeight = EBookPlayer.GetPageOriginalHeight(CurrentPage);
                if (!IsTwoPage)
                {

                    // (DocWidth - 5) * 1000 / PageWidth is integer division, and the 0.1 factor
                    // makes it a percentage truncated to one decimal. A pane 805 wide and a page
                    // 612 wide give 800000 / 612 = 1307, so 130.7%. A page width of 0 throws
                    // DivideByZeroException, which the catch below logs, leaving the rate fields
                    // unchanged.
                    float fitPageWidthRate = (DocWidth-5) * 1000 / PageWidth*0.1f;
                    if (IsWidthFirst)
                    {
                        if (fitPageWidthRate > 300)
                        {
                            fitPageWidthRate = 300;
                        }
                        _FitOnePageWidthRate = fitPageWidthRate;
                        
                    }
                    else
                    {
                        // A wide page takes the width rate unless that makes it taller than the
                        // pane, and a tall page takes the height rate unless that makes it wider.
                        // For an 805 by 605 pane and a 612 by 792 page, 600000 / 792 = 757 gives
                        // 75.7%, and 612 × 0.757 ≈ 463 fits within 805, so 75.7% is used.
                        float fitAllRate = (DocHeight-5) * 1000 / PageHeight*0.1f;
                        if (PageWidth > PageHeight)
                        {
                            if ((PageHeight * fitPageWidthRate * 0.01) > DocHeight)
                            {
                                if (fitAllRate > 300)
                                {
                                    fitAllRate = 300;
                                }
                                _FitOnePageRate = fitAllRate;
                            }
                            else
                            {
                                if (fitPageWidthRate > 300)
                                {
                                    fitPageWidthRate = 300;
                                }
                                _FitOnePageRate = fitPageWidthRate;
                            }
                        }
                        else
                        {
                            if (PageWidth * fitAllRate * 0.01 > DocWidth)
                            {
                                if (fitPageWidthRate > 300)
                                {
                                    fitPageWidthRate = 300;
                                }
                                _FitOnePageRate = fitPageWidthRate;
                            }
                            else
                            {
                                if (fitAllRate > 300)
                                {
                                    fitAllRate = 300;
                                }
                                _FitOnePageRate = fitAllRate;
                            }
                        }
                    }
                }
                else
                {
                    // Two pages share the width, so the width rate uses 500 instead of 1000 and
                    // adds 4 to the page width: a pane 1005 wide and 612-wide pages give 1000 ×
                    // 500 / 616 = 811, so 81.1% per page.
                    float fitAllRate = (DocHeight-5) * 1000 / PageHeight*0.1f;
                    float fitPageWidthRate = (DocWidth-5) * 500 / (PageWidth + 4)*0.1f;
                    float fitAllRate2 = 0;
                    float fitPageWidthRate2 = 0;
                    // The partner is measured unless the current page is an odd last page standing
                    // alone; in that case both partner rates stay 0.
                    if (!(CurrentPage == totalPage && CurrentPage % 2 > 0))
                    {
                        int tempPage = (CurrentPage % 2 > 0) ? (CurrentPage + 1) : (CurrentPage - 1);
                        int PageWidth2 = EBookPlayer.GetPageOriginalWidth(tempPage);
                        int PageHeight2 = EBookPlayer.GetPageOriginalHeight(tempPage);
                        fitAllRate2 = (DocHeight-5) * 1000 / PageHeight2*0.1f;
                        fitPageWidthRate2 = (DocWidth-5) * 500 / (PageWidth2 + 4)*0.1f;
                    }
                    if (IsWidthFirst)
                    {
                        if (fitPageWidthRate > 300)
                        {
                            fitPageWidthRate = 300;
                        }
                        if ((fitPageWidthRate2 > 0) && (fitPageWidthRate2 > 300))
                        {
                            fitPageWidthRate2 = 300;
                        }
                        // Results are stored by side, so for current page 6 the rate of its
                        // partner, page 5, goes into the plain field.
                        if (CurrentPage % 2 > 0)
                        {
                            _FitOnePageWidthRate = fitPageWidthRate;
                            _FitOnePageWidthRate2 = fitPageWidthRate2;

                        }
                        else
                        {
                            _FitOnePageWidthRate = fitPageWidthRate2;
                            _FitOnePageWidthRate2 = fitPageWidthRate;
                        }

                    }
                    else
                    {
                        float realFit = 0;
                        float realFit2 = 0;
                        // For fit page each page takes the smaller of its width and height rates,
                        // capped at 300, so it fits both ways. With no partner, both partner rates
                        // are 0 and realFit2 is 0.
                        if (fitPageWidthRate > fitAllRate)
                        {
                            if (fitAllRate > 300)
                            {
                                fitAllRate = 300;
                            }
                            realFit = fitAllRate;
                        }
                        else
                        {
                            if (fitPageWidthRate > 300)
                            {
                                fitPageWidthRate = 300;
                            }
                            realFit = fitPageWidthRate;
                        }
                        if (fitPageWidthRate2 > fitAllRate2)
                        {
                            if (fitAllRate2 > 300)
                            {
                                fitAllRate2 = 300;
                            }
                            realFit2 = fitAllRate2;
                        }
                        else
                        {
                            if (fitPageWidthRate2 > 300)
                            {
                                fitPageWidthRate2 = 300;
                            }
                            realFit2 = fitPageWidthRate2;
                        }
                        if (CurrentPage % 2 > 0)
                        {
                            _FitOnePageRate = realFit;
                            _FitOnePageRate2 = realFit2;
                        }
                        else
                        {
                            _FitOnePageRate = realFit2;
                            _FitOnePageRate2 = realFit;
                        }

                    }
                }
            }
            catch (Exception ee)
            {
                if (log != null)
                {
                    log.Invoke(ee);
                }
            }
        }
        #endregion
        #region IPDFControl Members
        /// <summary>
        /// Turns note-adding mode on or off to match the toolbar's Isaddnote flag. When it is on, a
        /// cursor is made once from notepen's icon and then reused, an active highlight mode is
        /// reset, and both page views show that cursor.
        /// </summary>
        void IPDFControl.addnote()
        {
            AddNote = pdftoolbar.Isaddnote;
            if (AddNote)
            {
                if (notecursor == null)
                {
                    notecursor = new Cursor(notepen.GetHicon());
                }
                if (Ishighlight)
                {
                    Resethighlight();
                }
                displayPanel.Displaypage1.Cursor = notecursor;
                displayPanel.Displaypage2.Cursor = notecursor;
            }
            else
            {
                displayPanel.Displaypage1.Cursor = Cursors.Default;
                displayPanel.Displaypage2.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Leaves note-adding mode: clears both the control's flag and the toolbar's flag, then
        /// restores the note button image and the default cursors.
        /// </summary>
        private void ResetAddnote()
        {
            AddNote = false;
            pdftoolbar.Isaddnote = false;
            pdftoolbar.BtnNote.Image = Properties.Resources.EDCNoteBtnNormal;
            displayPanel.Displaypage1.Cursor = Cursors.Default;
            displayPanel.Displaypage2.Cursor = Cursors.Default;
        }
        /// <summary>
        /// The note menu is built once and cached in notemenu; its add item sets AddNote through
        /// addMenuitem_Click.
        /// </summary>
        ContextMenu IPDFControl.GetNoteMenu()
        {
            if (notemenu == null)
            {
                notemenu = new ContextMenu();
                MenuItem displaymenu = new MenuItem();
                displaymenu.Text = getUIString("DISPLAY_NOTE");
                displaymenu.Click += new EventHandler(displayMenuitem_Click);
                MenuItem hidemenu = new MenuItem();
                hidemenu.Text = getUIString("HIDE_NOTE");
                
                hidemenu.Click += new EventHandler(hideMenuitem_Click);
                MenuItem addmenu = new MenuItem();
                addmenu.Text = getUIString("ADD_NOTE");
                notemenu.MenuItems.Add(addmenu);
                addmenu.Click+=new EventHandler(addMenuitem_Click);
            }
            return notemenu;
        }
        void hideMenuitem_Click(object sender, EventArgs e)
        {
            HideNote();
        }

        void displayMenuitem_Click(object sender, EventArgs e)
        {
            DisplayNote();
        }

        /// <summary>
        /// Enters note-adding mode from the menu; unlike addnote, it leaves the toolbar flag and
        /// the cursors unchanged.
        /// </summary>
        void addMenuitem_Click(object sender, EventArgs e)
        {
               AddNote=true;
               if(Ishighlight){
               Resethighlight();
               }
        }

        /// <summary>
        /// Builds the zoom menu once. Items 0 to 4 are the percentage presets that
        /// RateContextMenuCheck scans, item 5 is a separator and item 6 is original size, followed
        /// by the two fit items; fit width starts checked.
        /// </summary>
        ContextMenu IPDFControl.GetRateMenu()
        {
            if (objContextMenu == null)
            {
                objContextMenu = new ContextMenu();

                MenuItem m25 = new MenuItem();
                m25.Text = "25%";
                objContextMenu.MenuItems.Add(m25);
                m25.Click += new EventHandler(SelectMenuItem_Click);
                MenuItem m50 = new MenuItem();
                m50.Text = "50%";
                objContextMenu.MenuItems.Add(m50);
                m50.Click += new EventHandler(SelectMenuItem_Click);
                MenuItem m100 = new MenuItem();
                m100.Text = "100%";
                objContextMenu.MenuItems.Add(m100);
                m100.Click += new EventHandler(SelectMenuItem_Click);
                MenuItem m150 = new MenuItem();
                m150.Text = "150%";
                objContextMenu.MenuItems.Add(m150);
                m150.Click += new EventHandler(SelectMenuItem_Click);
                MenuItem m200 = new MenuItem();
                m200.Text = "200%";
                objContextMenu.MenuItems.Add(m200);
                m200.Click += new EventHandler(SelectMenuItem_Click);
                objContextMenu.MenuItems.Add("-");

                MenuItem originalsize = new MenuItem();
                originalsize.Text = getUIString("ORIGINAL_SIZE");
                objContextMenu.MenuItems.Add(originalsize);
                originalsize.Click += new EventHandler(SelectMenuItem_Click);
                MenuItem fitpage = new MenuItem();
                fitpage.Text = getUIString("FIT_SINGLE_PAGE");
                objContextMenu.MenuItems.Add(fitpage);
                fitpage.Click += new EventHandler(SelectMenuItem_Click);
                MenuItem fitpagewidth = new MenuItem();
                fitpagewidth.Text = getUIString("FIT_WIDTH");
                objContextMenu.MenuItems.Add(fitpagewidth);
                fitpagewidth.Checked = true;
                fitpagewidth.Click += new EventHandler(SelectMenuItem_Click);
            }

            // A whole-number DefaultRate such as "150.0" is cut to "150" so the matching preset
            // can be rechecked; a rate such as "87.4" leaves the checks as they are.
            if (DefaultRate.EndsWith(".0"))
            {
                if (RateSelected != null)
                {
                    RateSelected.Checked = false;
                }
             RateContextMenuCheck(DefaultRate.Substring(0,DefaultRate.Length-2));
            }
            
            return objContextMenu;
        }

        /// <summary>
        /// Checks the preset among items 0 to 4 whose text without '%' equals Rate and unchecks the
        /// others; when notselectpercent is set, none is checked. When isSetmenuIten is set, fit
        /// width is unchecked first. The matched item goes to RateSelected so GetRateMenu can
        /// uncheck it later.
        /// </summary>
        private void RateContextMenuCheck(string Rate)
        {
            if (isSetmenuIten)
            {
                objContextMenu.MenuItems[(int)percentage.FWPG].Checked = false;
            }
            for (int i = 0; i < 5; i++)
            {
                MenuItem menuItem = objContextMenu.MenuItems[i];
                
                    if (Rate.Equals(menuItem.Text.TrimEnd('%')) && !notselectpercent)
                    {
                        menuItem.Checked = true;
                        RateSelected = menuItem;
                    }
                    else
                    {
                        menuItem.Checked = false;
                    }
                
            }
        }

        /// <summary>
        /// Handles every zoom menu item. It clears all checks, the separator's included, checks the
        /// clicked item, and takes the new DefaultRate from its text through getRateFromMenuItem
        /// before updating the toolbar and calling RateChanged. In two-page fit modes it also
        /// refreshes the per-page rate display.
        /// </summary>
        private void SelectMenuItem_Click(object sender, EventArgs e)
        {

            foreach (MenuItem temp in objContextMenu.MenuItems)
            {
                if (temp != null)
                {
                    temp.Checked = false;
                }
            }
            (sender as MenuItem).Checked = true;
            DefaultRate = getRateFromMenuItem((sender as MenuItem).Text);
            pdftoolbar.tbRate.Text = DefaultRate + "%";
            RateChanged(float.Parse(DefaultRate));
            if (IsTwoPage)
            {
                if (NeedfitPageWidth||NeedfitPage)
                {
                    TwopageRateDisplay(CurrentPage); 
                }
            }

        }

        #endregion

    }
}
