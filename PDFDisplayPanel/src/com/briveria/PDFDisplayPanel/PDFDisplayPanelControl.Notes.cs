/*
 * Loads, places and toggles the notes drawn over the one or two displayed PDF pages, and drives
 * the floating sound-book tag, which fades out after being shown. Note records come from NoteTable
 * as comma-separated strings. They are turned once per page into hidden Note controls cached in
 * NoteObjectTable. Later visits only reposition them through SetNotePosition before
 * SetNoteVisibility applies the shown state. DisplayNote and HideNote flip the NoteVisible flag
 * for the current page, and the tag uses two timers in turn: a hold timer that hands over to a
 * fade timer lowering its opacity until it is hidden.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using com.briveria.Utility;

namespace com.briveria.PDFDisplayPanel
{
  /// <summary>
  /// PDFDisplayPanelControl是一個PDF展示面板的Control
  /// </summary>
  internal partial class PDFDisplayPanelControl : IPDFDisplayControl
  {
    #region 註記相關

    private enum HighlightColumn
    {
      pagenumber, no, tag, left, top, width, height, R, G, B, indexinpage
    }
    private delegate void MyMethod();
    /// <summary>
    /// Field order of a stored note record as LoadNoteToPage reads it: token 1 is the integer tag,
    /// 2 and 3 the position as fractions of the page image, 4 and 5 the note size in pixels, 6 the
    /// title with its attribute after the last dot, and 7 onward the content.
    /// </summary>
    private enum NoteColumn
    {
      PageNumber, X_Tag, X_r, Y_r, Notesizewidth_r, Notesizehigh_r, Title, Content
    }
    private enum NoteMenu
    {
      TK_DISPLAY_ANNOTATION, TK_HIDE_ANNOTATION, TK_ADD_ANNOTATION
    }
        //儲存註記於資料庫的路徑
    private static String dbpath=Application.LocalUserAppDataPath.Substring(0,Application.LocalUserAppDataPath.IndexOf(Application.CompanyName))
                                 +Application.ProductName+"\\";
    #endregion

    public delegate void myGetNewPage(int pagenumber, float _percentage);
    private enum percentage
    {
      TWF, FT, ONH, ONHFT, TWH, SEP, ORGPG, FSPG, FWPG
    }

        #region 註解專用
        /// <summary>
        /// The incoming pagenumber value is overwritten by each displayed page, so it is not used.
        /// Pages come from page1 and page2, skipping values of 0 or below. The first listed page is
        /// drawn on Displaypage1 and the second on Displaypage2.
        /// </summary>
        private void LoadNoteToPage(string pagenumber)
        {
            // Unless checktempVisable is set, any TempNote and its icon are hidden and the
            // reference dropped, and NEC is hidden and dropped, so nothing pending carries over to
            // the new pages.
            if (!checktempVisable)
            {
                if (TempNote != null)
                {
                    TempNote.Visible = false;
                    TempNote.NoteIcon.Visible = false;
                    TempNote = null;
                }
                if (NEC != null)
                {
                    NEC.Visible = false;
                    NEC = null;
                }

            }

            PictureBox DisplayPic = null;
            List<string> ItemPageList = new List<string>();
            if (page1 > 0)
            {
                ItemPageList.Add(page1.ToString());
            }
            if (page2 > 0)
            {
                ItemPageList.Add(page2.ToString());
            }
            // When the first entry of eBookLastPage is not among the pages about to be shown, that
            // whole list is passed to SetNoteVisibility before the new pages are handled.
            if (eBookLastPage.Count > 0)
            {
                if (!ItemPageList.Contains(eBookLastPage[0]))
                {
                    this.SetNoteVisibility(eBookLastPage);
                }
            }
            for (int i = 0; i < ItemPageList.Count; i++)
            {
                if (i == 0)
                {
                    DisplayPic = displayPanel.Displaypage1;
                }
                else
                {
                    DisplayPic = displayPanel.Displaypage2;
                }
                pagenumber = ItemPageList[i];

                // A page already in NoteObjectTable keeps its Note controls; only their positions
                // are recomputed for the current image size and their visibility reapplied.
                if (NoteObjectTable.ContainsKey(pagenumber))
                {
                    List<string> temppage = new List<string>();
                    temppage.Add(pagenumber);
                    this.SetNotePosition(pagenumber, DisplayPic);
                    this.SetNoteVisibility(temppage);
                }
                else
                {
                    // Otherwise the records are parsed from NoteTable under NoteSaver.note plus
                    // the page number; a page with no list there gets no cache entry and is looked
                    // up again on the next call.
                    List<string> nid = NoteTable[NoteSaver.note + pagenumber] as List<string>;
                    if (nid != null)
                    {
                        string temptext = string.Empty;
                        List<Note> tempnotes = new List<Note>();
                        foreach (string tokenstr in nid)
                        {
                            temptext = string.Empty;
                            string[] tokens = tokenstr.Split(",".ToCharArray());
                            // Commas inside the text split it into extra tokens. They are joined
                            // back with their commas, so "a,b" comes back as "a,b".
                            if (tokens.Length > 7)
                            {
                                for (int j = 7; j < tokens.Length; j++)
                                {
                                    temptext = temptext + (j > 7 ? "," : "") + tokens[j];
                                }
                            }

                            // Position fractions scale to the image: on an 800 by 1000 image, 0.25
                            // and 0.1 put the icon at (200, 100), and the note is placed one icon
                            // width to the right and one icon height below that.
                            double x = DisplayPic.Width * Double.Parse(tokens[2]);
                            double y = DisplayPic.Height * Double.Parse(tokens[3]);


                            Note note = new Note(temptext);
                            SetDoubleBuffered(note);
                            PictureBox NoteIcon = CreateNoteIcon();
                            NoteIcon.Tag = note;
                            note.NoteIcon = NoteIcon;
                            NoteIcon.Location = new Point((int)x, (int)y);
                            note.Location = new Point((int)x + NoteIcon.Width, (int)y + NoteIcon.Height);
                            note.XP = Double.Parse(tokens[2]);
                            note.YP = Double.Parse(tokens[3]);
                            note.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                            note.Width = int.Parse(tokens[4]);
                            note.Height = int.Parse(tokens[5]);
                            note.Tag = int.Parse(tokens[1]);
                            string nameattr = tokens[6];
                            // The title field splits at its last dot, so "plan.v2.txt" gives title
                            // "plan.v2" and attribute "txt"; the field needs at least one dot.
                            int theindex = nameattr.LastIndexOf('.');
                            string attr = nameattr.Substring(theindex + 1);
                            string name = nameattr.Substring(0, theindex);
                            note.title.Text = name;
                            note.title.Tag = attr;
                            note.NoteContent.MouseDoubleClick += new MouseEventHandler(NoteContent_MouseDoubleClick);
                            note.MouseLeave += new System.EventHandler(this.note_MouseLeave);
                            note.Notebmp.MouseDown += new MouseEventHandler(NotePic_MouseDown);
                            note.Notebmp.MouseEnter += new System.EventHandler(this.Notebmp_MouseEnter);
                            note.Notebmp.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.Notebmp_MouseDoubleClick);
                            note.NoteContent.MouseEnter += new System.EventHandler(this.NoteContent_MouseEnter);
                            note.Exit.MouseClick += new System.Windows.Forms.MouseEventHandler(Exit_MouseClick);
                            // New notes start hidden with TempVisable false; only the icon is
                            // added to the page image here, and the note's Notebmp is added later
                            // by SetNotePosition.
                            note.Visible = false;
                            note.TempVisable = false;

                            DisplayPic.Controls.Add(NoteIcon);
                            tempnotes.Add(note);
                        }
                        // The page is cached only after all of its records have parsed; a record
                        // that throws while parsing leaves the page without a cache entry.
                        NoteObjectTable.Add(pagenumber, tempnotes);
                    }
                }
            }
        }
        //改變Note的位置
        private void SetNotePosition(string pagenumber, PictureBox DisplayPic)
        {
            // Expects NoteObjectTable to hold this page already, which LoadNoteToPage checks
            // before calling.
            List<Note> tempnotes = NoteObjectTable[pagenumber] as List<Note>;
            // Pages listed in eBookLastPage use each note's stored XP and YP fractions. Other
            // pages re-read the fractions from NoteTable and pair the i-th record with the i-th
            // cached note, so both lists must stay in the same order and length.
            if (eBookLastPage.Contains(pagenumber))
            {

                Size size = eBookLastPageSize[0];
                double x;
                double y;
                int iX;
                int iY;
                foreach (Note note in tempnotes)
                {
                    x = DisplayPic.Width * note.XP;
                    y = DisplayPic.Height * note.YP;
                    iY = 0;
                    // An icon that would cross the right or bottom edge is pulled inside with a 10
                    // pixel margin: with an 800 pixel wide image, XP 0.99 and a 24 pixel icon, x
                    // is 792, 816 exceeds 800, so iX becomes 766.
                    if (x + note.NoteIcon.Width > DisplayPic.Width)
                    {
                        iX = DisplayPic.Width - note.NoteIcon.Width - 10;
                    }
                    else
                    {
                        iX = (int)x;
                    }
                    if (y + note.NoteIcon.Height > DisplayPic.Height)
                    {
                        iY = DisplayPic.Height - note.NoteIcon.Height - 10;
                    }
                    else
                    {
                        iY = (int)y;
                    }
                    note.NoteIcon.Location = new Point(iX, iY);
                    // The note opens to the right of the icon unless it would overflow. In that
                    // case it opens to the left, unless that would put its left edge under 10
                    // pixels, and then it stays on the right.
                    if ((note.NoteIcon.Right + note.Width) > DisplayPic.Width)
                    {
                        if ((note.NoteIcon.Left - note.Width) < 10)
                        {
                            note.Location = new Point(iX + note.NoteIcon.Width, iY + note.NoteIcon.Height);
                        }
                        else
                        {
                            note.Location = new Point(iX - note.Width, iY + note.NoteIcon.Height);
                        }
                    }
                    else
                    {
                        note.Location = new Point(iX + note.NoteIcon.Width, iY + note.NoteIcon.Height);
                    }
                    // Notebmp takes the note's location and is added hidden to the page image,
                    // ready to be shown later.
                    note.Notebmp.Location = note.Location;
                    note.Notebmp.Visible = false;
                    DisplayPic.Controls.Add(note.Notebmp);
                }
            }
            else
            {
                string temptext = string.Empty;
                List<string> nid = NoteTable[NoteSaver.note + pagenumber] as List<string>;
                int i = 0;
                foreach (string tokenstr in nid)
                {
                    temptext = string.Empty;
                    string[] tokens = tokenstr.Split(",".ToCharArray());
                    if (tokens.Length > 7)
                    {
                        for (int j = 7; j < tokens.Length; j++)
                        {
                            temptext = temptext + tokens[j];
                        }
                    }

                    double x = DisplayPic.Width * Double.Parse(tokens[2]);
                    double y = DisplayPic.Height * Double.Parse(tokens[3]);

                    int iX = 0;
                    int iY = 0;
                    // Same edge clamp as the branch above, but here the note is always placed to
                    // the right of and below the icon.
                    if (x + tempnotes[i].NoteIcon.Width > DisplayPic.Width)
                    {
                        iX = DisplayPic.Width - tempnotes[i].NoteIcon.Width - 10;
                    }
                    else
                    {
                        iX = (int)x;
                    }
                    if (y + tempnotes[i].NoteIcon.Height > DisplayPic.Height)
                    {
                        iY = DisplayPic.Height - tempnotes[i].NoteIcon.Height - 10;
                    }
                    else
                    {
                        iY = (int)y;
                    }
                    tempnotes[i].NoteIcon.Location = new Point(iX, iY);
                    tempnotes[i].Location = new Point(iX + tempnotes[i].NoteIcon.Width, iY + tempnotes[i].NoteIcon.Height);
                    DisplayPic.Controls.Add(tempnotes[i].Notebmp);
                    i++;

                }
            }
        }
        // show any note in the same page as current page number.
        private void DisplayNote()
        {
            // Only the current page is handled, even when two pages are shown. Its cached notes
            // get TempVisable set before SetNoteVisibility applies it, and a page not yet loaded
            // has nothing to mark.
            this.NoteVisible = true;
            List<string> pagenumber = new List<string>();
            pagenumber.Add(this.CurrentPage + "");
            foreach (string number in pagenumber)
            {
                if (NoteObjectTable.ContainsKey(number))
                {
                    List<Note> notes = NoteObjectTable[number] as List<Note>;
                    foreach (Note note in notes)
                    {
                        note.TempVisable = true;
                    }
                }
            }
            this.SetNoteVisibility(pagenumber);
        }
        // let any note in the same page as current page number hide.
        private void HideNote()
        {
            // Clears the flag and reapplies visibility for the current page, then hides NEC and
            // drops the reference; the notes' TempVisable values are left unchanged.
            this.NoteVisible = false;
            List<string> pagenumber = new List<string>();
            pagenumber.Add(this.CurrentPage + "");
            this.SetNoteVisibility(pagenumber);
            if (NEC != null)
            {
                NEC.Visible = false;
            }
            NEC = null;
        }


        #endregion

    /// <summary>
    /// Create the SoundBookTag which is a panel under the PDFpanel
    /// </summary>
    /// <param name="hasMoreinfo">If needed to show the widgets</param>
    private void setSoundtag(bool hasMoreinfo)
    {
      // Showing repositions the tag and stops both timers so an ongoing fade cannot hide it. It
      // then resets the opacity, returns focus to the full-screen form or the PDF panel so keys
      // keep reaching them, and restarts the hold timer.
      if (hasMoreinfo)
      {
        SetSoundtagPosition(this.Isfullscreen);
        SoundBookTag.Visible = true;
        if (SoundBookTagvisableTimer.Enabled ||
          SoundBookTagTimer.Enabled)
        {
          SoundBookTagvisableTimer.Enabled = false;
          SoundBookTagTimer.Enabled = false;
        }
        SoundBookTag.Opacity = 1;
        if (Isfullscreen)
        {
          pdfform.Focus();
        }
        else
        {
          this.displayPanel.PDFpanel.Focus();
        }
        SoundBookTagvisableTimer.Enabled = true;
      }
      else
      {
        // Hiding also clears the media flag and type that MoreBt_MouseUp sets.
        SoundBookTag.Visible = false;
        hasmedia = false;
        Mediatype = "";
      }
    }

    private void SetSoundtagPosition(bool isfullScreen)
    {
      // The tag is placed in screen coordinates at the top right, leaving room for
      // ScrollBar_width. In full screen it is measured against the bounds of the screen holding
      // _mainform; otherwise against the parent's client origin plus the panel's width.
      if (isfullScreen)
      {
        Screen screen = Screen.FromControl(_mainform);
        SoundBookTag.Location = new Point(screen.Bounds.X + screen.Bounds.Width - SoundBookTag.Width - ScrollBar_width, 0);
      }
      else
      {
        Point scrPosition = displayPanel.Parent.PointToScreen(new Point(0, 0));
        int width = displayPanel.Width;
        SoundBookTag.Location = new Point(scrPosition.X + width - SoundBookTag.Width - ScrollBar_width, scrPosition.Y);
      }
    }
    private bool CheckSoundBookMeta(int pageno)
    {
      // Returns at the first metadata entry for this page whose media type is "AVI", leaving that
      // type in MoreBt.Tag for MoreBt_MouseUp to read; entries of other types on the page are
      // ignored.
      bool rtn = false;
      foreach (SoundBookMetadata meta in soundBookMeta.Values)
      {
        if (meta.pageNumber.Equals(pageno.ToString())
          && meta.mediaType.Equals("AVI"))
        {
          SoundBookTag.MoreBt.Tag = meta.mediaType;
          rtn = true;
          break;
        }
      }
      return rtn;
    }
    private void MoreBt_MouseUp(object sender, MouseEventArgs e)
    {
      // Marks media as chosen with the type stored on the button and restores the unpressed image
      // set by MoreBt_MouseDown. It then calls Fillscreen when in full screen, and always calls
      // Stop.
      hasmedia = true;
      Mediatype = (sender as Control).Tag.ToString();
      SoundBookTag.MoreBt.Image = Properties.Resources.gsi_button_more_movie;
      if (Isfullscreen)
      {
        ((IPDFControl)this).Fillscreen();
      }
      ((IPDFControl)this).Stop();
    }
    private void MoreBt_MouseDown(object sender, MouseEventArgs e)
    {
      SoundBookTag.MoreBt.Image = Properties.Resources.gsi_button_more_moviepress;
    }
    
    #region SoundBook Timer
    //初始化目前面板的顯示比例
    private void SoundBookmenuinit()
    {
      // The rate menu is built first so that a remembered rateitem can be matched against its
      // current items.
      if (objContextMenu == null)
      {
        ((IPDFControl)(this)).GetRateMenu();
      }
      // With no remembered item and no tempRate the page is fit; a remembered fit-width item,
      // compared by its localized text, also fits the page.
      if (rateitem == null && string.IsNullOrEmpty(tempRate))
      {
        SetFitPage(true);
      }
      else if (rateitem != null)
      {
        if (rateitem.Text.Equals(getUIString("FIT_WIDTH")))
        {
          SetFitPage(true);
        }
        else
        {
          // Other items are matched by text in the current menu, since the stored item may belong
          // to an older menu; with no match, the stored item itself is clicked.
          foreach (MenuItem item in objContextMenu.MenuItems)
          {
            if (item != null)
            {
              if (item.Text.Equals(rateitem.Text))
              {
                rateitem = item;
                break;
              }
            }
          }
          SelectMenuItem_Click(rateitem, null);
        }
      }
      else
      {
        this.SetRate(tempRate);
      }
    }
    private void SoundBookTagvisableTimer_Tick(object sender, EventArgs e)
    {
      // The hold timer fires once and hands over to the fade timer.
      SoundBookTagvisableTimer.Enabled = false;
      SoundBookTagTimer.Enabled = true;
    }
    private void SoundBookTagTimer_Tick(object sender, EventArgs e)
    {
      if (SoundBookTag.Visible)
      {
        // Each tick lowers the opacity by 0.2. Once it reaches zero the tag is hidden, the timer
        // stopped, and the opacity reset to 1 so the next showing starts opaque.
        SoundBookTag.Opacity -= .2;
      }
      if (SoundBookTag.Opacity <= 0)
      {
        SoundBookTag.Visible = false;
        SoundBookTagTimer.Enabled = false;
        SoundBookTag.Opacity = 1;
      }
    }
    #endregion
    #region menu點選相關

    private void TwopageRateDisplay(int displaypage)
    {
      // The left page's rate is shown when displaypage is page1, otherwise the right page's; the
      // last character of the stored rate is dropped, whatever it is, and "%" is appended.
      if (displaypage == page1)
      {
        pdftoolbar.tbRate.Text = twopageLRate.Substring(0, twopageLRate.Length - 1) + "%";
      }
      else
      {
        pdftoolbar.tbRate.Text = twopageRRate.Substring(0, twopageRRate.Length - 1) + "%";
      }
    }
    #endregion

  }
}
