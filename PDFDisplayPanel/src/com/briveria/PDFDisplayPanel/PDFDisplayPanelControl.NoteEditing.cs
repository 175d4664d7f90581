/*
 * Manages sticky notes on one or two displayed page pictures: clicking a page creates a note with
 * a draggable icon and opens a NoteControl editor; clicking the icon shows or hides the note, and
 * right-clicking it deletes the note after a confirmation dialog. A note appears either as the
 * live Note control or as Notebmp, a semi-transparent bitmap snapshot of it, and SwitchNote swaps
 * between the two. Per page number, notes live as Note objects in NoteObjectTable and as
 * comma-joined text rows in NoteTable under NoteSaver.note plus the number. SaveToNoteTable
 * rebuilds those rows, using each note's integer Tag as its row index. The handlers share several
 * fields: NEC (the open editor, null when none), TempNote (the newest unconfirmed note),
 * TempTextContent, pos and the iconmove/notemoved drag state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using com.briveria.Utility;
using com.briveria.PDFDisplayPanel.Properties;


namespace com.briveria.PDFDisplayPanel
{
    partial class PDFDisplayPanelControl : IPDFDisplayControl, IPDFControl, INoteControl, IPDFGetUIString
    {
        /// <summary>
        /// Creates a note at the clicked point on whichever page picture raised the event, opens an
        /// editor for it, and makes it the pending TempNote. Any earlier pending note is discarded.
        /// </summary>
        private void AddnewNote(object sender, MouseEventArgs e)
        {
            string page = null;

            PictureBox target = null;
            // A Tag of "1" selects the first page and its picture; any other Tag value selects the
            // second page.
            if ((sender as PictureBox).Tag.ToString().Equals("1"))
            {
                page = page1.ToString();
                target = displayPanel.Displaypage1;
            }
            else
            {
                page = page2.ToString();
                target = displayPanel.Displaypage2;
            }

            // The new note's index is the number of rows already saved for the page. For example,
            // a page with 3 saved notes gives index 3, which is the slot where ConfirmBt_Click and
            // SaveToNoteTable append it.
            int Tagnum = 0;
            if (NoteTable.ContainsKey(NoteSaver.note + page))
            {
                List<String> Notedata;
                Notedata = NoteTable[NoteSaver.note + page] as List<String>;
                Tagnum = Notedata.Count;
            }

            DateTime now = DateTime.Now;
            string time = now.ToString("HH:mm");

            Note Temp_Note = new Note(string.Empty);
            SetDoubleBuffered(Temp_Note);
            // The icon's Tag and the note's NoteIcon point at each other. This lets icon handlers
            // find the note and lets note code reach the icon and its page.
            PictureBox Temp_noteIcon = CreateNoteIcon();
            Temp_noteIcon.Tag = Temp_Note;
            Temp_Note.Anchor = AnchorStyles.Left | AnchorStyles.Top;
            // Records the clicked picture's bounds in its parent's coordinates as the area the
            // note may occupy.
            Temp_Note.notelimit = new Rectangle(new Point((sender as Control).Left, (sender as Control).Top), new Size((sender as Control).Width, (sender as Control).Height));
            Temp_Note.title.Text = time;
            // The page number is kept as a string in the title's Tag. Confirm, delete and save all
            // read it back to find the page's lists.
            Temp_Note.title.Tag = page;

            Temp_Note.NoteIcon = Temp_noteIcon;
            Temp_Note.Notebmp.MouseEnter += new EventHandler(Notebmp_MouseEnter);
            Temp_Note.Notebmp.MouseDoubleClick += new MouseEventHandler(Notebmp_MouseDoubleClick);
            Temp_Note.Notebmp.MouseDown += new MouseEventHandler(NotePic_MouseDown);
            Temp_Note.MouseLeave += new EventHandler(note_MouseLeave);

            Temp_Note.NoteContent.MouseDoubleClick += new MouseEventHandler(NoteContent_MouseDoubleClick);
            Temp_Note.NoteContent.MouseEnter += new EventHandler(NoteContent_MouseEnter);

            Temp_Note.Exit.MouseClick += new MouseEventHandler(Exit_MouseClick);
            Temp_Note.Tag = Tagnum;


            // The icon is clamped to stay 10 pixels inside the page before the note is placed
            // relative to it.
            Point iconpos = Seticonposition(e.Location, target.Size, Temp_noteIcon);
            Temp_noteIcon.Location = new Point(iconpos.X, iconpos.Y);


            // The note goes right of the icon unless it would pass the page's right edge. In that
            // case it goes left of the icon, unless that would leave less than 10 pixels, and then
            // it stays on the right. For example, with a page 600 wide, an icon at Left 520 and
            // Right 550, and a note 200 wide: 750 > 600, and 520 - 200 = 320 ≥ 10, so the note's
            // Left is 320.
            if ((Temp_noteIcon.Right + Temp_Note.Width) > target.Width)
            {
                if (Temp_noteIcon.Left - Temp_Note.Width < 10)
                {
                    Temp_Note.Location = new Point(Temp_noteIcon.Right, Temp_noteIcon.Bottom);
                }
                else
                {
                    Temp_Note.Location = new Point(Temp_noteIcon.Left - Temp_Note.Width, Temp_noteIcon.Bottom);
                }
            }
            else
            {
                Temp_Note.Location = new Point(Temp_noteIcon.Right, Temp_noteIcon.Bottom);
            }


            // Only the icon is added to the page picture here; text entry happens in the editor
            // that AddNoteDisplayControl opens.
            target.Controls.Add(Temp_noteIcon);

            Temp_noteIcon.BringToFront();   //誰要上去

            Temp_Note.Visible = true;


            /*******存檔*******/
            Temp_Note.XP = ((e.X) * 100000 / (sender as Control).Width) * 0.00001;
            // Each position and size is stored as a fraction of the clicked picture's size.
            // Integer math keeps five decimal places before scaling to a double: a click at X 150
            // on a picture 600 wide gives 15000000 / 600 = 25000, then 0.25.
            Temp_Note.YP = (e.Y * 100000 / (sender as Control).Height) * 0.00001;
            Temp_Note.WP = (Temp_Note.Width * 100000 / (sender as Control).Width) * 0.00001;
            Temp_Note.HP = (Temp_Note.Height * 100000 / (sender as Control).Height) * 0.00001;
            /*******存檔*******/




            if (NEC != null)
            {
                ((INoteControl)this).CancelBt_Click(NEC.Exit);
            }

            // Any existing Text binding is cleared first, because AddNoteDisplayControl adds a new
            // one, and WinForms rejects two bindings on the same property.
            Temp_Note.NoteContent.DataBindings.Clear();
            AddNoteDisplayControl(Temp_Note);

            // Either way, TempNote ends up as the new note; the object built at the next lines is
            // replaced straight away.
            if (TempNote == null)
            {
                TempNote = new Note(string.Empty);
                SetDoubleBuffered(TempNote);
                TempNote = Temp_Note;
            }
            else
            {
                // A pending note that was never confirmed is abandoned: its icon and bitmap are
                // disposed and the note is hidden, so at most one unconfirmed note exists.
                TempNote.NoteIcon.Visible = false;
                TempNote.NoteIcon.Dispose();
                TempNote.Notebmp.Visible = false;
                TempNote.Notebmp.Dispose();
                TempNote.Visible=false;

                TempNote = Temp_Note;
            }
        }

        /// <summary>
        /// Clamps a point so an icon of the given size stays 10 pixels inside the page. For
        /// example, with a page 600 wide and an icon 30 wide, X 580 fails 580 + 30 ≤ 590 and
        /// becomes 560; X 4 becomes 10.
        /// </summary>
        private Point Seticonposition(Point pt, Size pagesize, PictureBox icon)
        {
            Point result = new Point();
            if (pt.X < 10)
            {
                result.X = 10;
            }
            else if (pt.X + icon.Width > pagesize.Width - 10)
            {
                result.X = pagesize.Width - icon.Width - 10;
            }
            else
            {
                result.X = pt.X;
            }

            if (pt.Y < 10)
            {
                result.Y = 10;
            }
            else if (pt.Y + icon.Height > pagesize.Height - 10)
            {
                result.Y = pagesize.Height - icon.Height - 10;
            }
            else
            {
                result.Y = pt.Y;
            }

            return result;
        }

        /// <summary>
        /// Closes the note whose exit button was clicked, but only when no editor is open. Clearing
        /// TempVisable keeps the note closed when the page's notes are laid out again.
        /// </summary>
        private void Exit_MouseClick(object sender, MouseEventArgs e)
        {
            if (NEC == null)
            {

                (sender as PictureBox).Parent.Visible = false;
                ((sender as PictureBox).Parent as Note).TempVisable = false;
            }

        }

        /// <summary>
        /// AutoSize gives the icon its image's size, and the placement and clamping code relies on
        /// that size.
        /// </summary>
        private PictureBox CreateNoteIcon()
        {
            PictureBox Noteicon = new PictureBox();
            Noteicon.SizeMode = PictureBoxSizeMode.AutoSize;
            Noteicon.Anchor = AnchorStyles.Left | AnchorStyles.Top;
            Noteicon.BackColor = Color.Transparent;
            Noteicon.Image = global::com.briveria.PDFDisplayPanel.Properties.Resources.Noteicon;
            Noteicon.MouseDown += new MouseEventHandler(nticon_MouseDown);
            Noteicon.MouseMove += new MouseEventHandler(nticon_MouseMove);
            Noteicon.MouseUp += new MouseEventHandler(nticon_MouseUp);

            SetDoubleBuffered(Noteicon);
            return Noteicon;
        }

        public static void SetDoubleBuffered(Control c)
        {
            //單純為遠端桌面增加效能
            if (SystemInformation.TerminalServerSession)
                return;

            // DoubleBuffered is a protected property of Control, so it is set through reflection
            // with NonPublic | Instance; this works for any control passed in.
            PropertyInfo aProp = typeof(Control).GetProperty("DoubleBuffered", BindingFlags.NonPublic | BindingFlags.Instance);
            aProp.SetValue(c, true, null);
        }

        /// <summary>
        /// Ends a left-button action on a note icon, or handles right-click deletion. After a drag
        /// (notemoved set by nticon_MouseMove), it drops the icon at the clamped position, updates
        /// the stored fractions and saves. After a plain click, it toggles the live note or its
        /// snapshot.
        /// </summary>
        private void nticon_MouseUp(object sender, MouseEventArgs e)
        {
          
                Note note = (sender as Control).Tag as Note;

                /* 左鍵 */

                if (e.Button == MouseButtons.Left)
                {
                    //圖片移動了
                    if (notemoved)
                    {
                        ((sender as Control).Tag as Note).NoteIcon.Location = new Point(iconmove_X, iconmove_Y);
                        ((sender as Control).Tag as Note).NoteIcon.Visible = true;
                        // The drag state is reset so the next press starts as a click rather than
                        // a move.
                        notemoved = false;
                        iconmove_X = 0;
                        iconmove_Y = 0;
                        iconMovepage = "";

                        // The note follows the icon only if it was open before the drag.
                        if (note.TempVisable)
                        {
                            notepoistion(sender as PictureBox);
                        }

                        /*******存檔*******/
                        note.XP = ((sender as PictureBox).Left) * 100000 / note.NoteIcon.Parent.Width * 0.00001;
                        // The stored fractions are recomputed from the icon's new top-left
                        // relative to its page picture, using the same five-decimal integer
                        // scaling as AddnewNote.
                        note.YP = (((sender as PictureBox).Top) * 100000 / note.NoteIcon.Parent.Height) * 0.00001;
                        /*******存檔*******/
                        string pagenumber = note.title.Tag.ToString();
                        // The pending unconfirmed note is not written to the table; its row is
                        // saved only when ConfirmBt_Click commits it.
                        if (!note.Equals(TempNote))
                        {
                            SaveToNoteTable(pagenumber);
                        }
                    }

                    //圖片沒有移動, 只做左鍵點擊

                    else
                    {

                        // While an editor is open, plain clicks on icons do nothing.
                        if (NEC != null) { return; }

                        // A null snapshot means the note has never been captured, so the live Note
                        // control is toggled. Otherwise the snapshot bitmap is toggled.
                        if (note.Notebmp.Image == null)
                        {
                            if (note.Visible)
                            {

                                note.Visible = false;
                                note.TempVisable = false;
                            }

                            else
                            {

                                // This is the same left-or-right placement rule as AddnewNote,
                                // measured against the icon's parent.
                                if ((sender as Control).Right + note.Width > (sender as Control).Parent.Width)
                                {
                                    if ((sender as Control).Left - note.Width < 10)
                                    {
                                        note.Left = (sender as Control).Right;
                                    }
                                    else
                                    {
                                        note.Left = (sender as Control).Left - note.Width;
                                    }
                                }
                                else
                                {
                                    note.Left = (sender as Control).Right;
                                }

                                note.Top = (sender as Control).Bottom;

                                note.Visible = true;
                                note.BringToFront();
                                note.TempVisable = true;
                                // Showing the note and then calling SwitchNote captures it at
                                // once, so the note ends up displayed as its translucent bitmap
                                // with the live control hidden.
                                SwitchNote(true, note, true);
                            }
                        }
                        else
                        {

                            // When the snapshot exists, a click hides it if shown, or re-places
                            // and shows it through notepoistion.
                            if (note.Notebmp.Visible)
                            {
                                note.Notebmp.Visible = false;
                                note.TempVisable = false;
                            }
                            else
                            {
                                notepoistion(sender as PictureBox);
                            }
                        }
                    }

                }

                /* 右鍵 */
                else if (e.Button == MouseButtons.Right)
                {
                    // The right-click branch first compares the note with the pending TempNote,
                    // then asks for confirmation before deleting.
                    if (TempNote != null)
                        if (TempNote.Tag == note.Tag) { return; }


                    // A new dialog is built for each delete and released afterwards. It is centred
                    // on the main form; for example, a main form at X 100 and 800 wide with a
                    // dialog 300 wide puts the dialog at X 350.
                    if (Messageform == null)
                    {
                        Messageform = new MessageForm(getUIString("DELETENOTE"),MessageForm.MessageIcon.Warning, _mainform.Icon);
                        Messageform.Owner = _mainform;
                    }
                    //是否要刪除此Note
                    Messageform.Location = new Point(_mainform.Location.X + (_mainform.Width - Messageform.Width) / 2, _mainform.Location.Y + (_mainform.Height - Messageform.Height) / 2);
                    // The result is preset to false, so closing the dialog without confirming
                    // keeps the note.
                    Messageform.result = false;
                    Messageform.ShowDialog();
                    bool result = Messageform.result;
                    Messageform = null;
                    if (result)
                    {
                        string number;
                        bool auto = false;
                        number = note.title.Tag.ToString();
                        // If the page's Note objects are not loaded, they are built from the text
                        // rows. auto marks this so the list is dropped again after saving.
                        if (!NoteObjectTable.ContainsKey(number))
                        {
                            loadNoteFromNotetable(number);
                            auto = true;
                        }
                        List<Note> Notelist = NoteObjectTable[number] as List<Note>;
                        if (Notelist == null) return;
                        // The note is removed from its page list before it and its bitmap and icon
                        // are disposed.
                        Notelist.Remove(note);
                        note.Visible = false;
                        note.Dispose();
                        note.Notebmp.Visible = false;
                        note.Notebmp.Dispose();
                        note.NoteIcon.Visible = false;
                        note.NoteIcon.Dispose();

                        /*******如果正在修改就離開*******/
                        if (NEC != null)
                        {
                            // The open editor is closed only if the deleted note's page is on
                            // display and the editor's Tag matches the deleted note's index.
                            if (int.Parse(number) == page1 || int.Parse(number) == page2)
                            {
                                if (note.Tag.ToString() == NEC.Tag.ToString())
                                {
                                    NEC.Visible = false;
                                    NEC = null;
                                }
                            }
                        }
                        /*******如果正在修改就離開*******/

                        int i = 0;
                        // The remaining notes are renumbered 0..n-1 so each Tag equals its list
                        // position, which SaveToNoteTable uses as a row index; the editor's Tag
                        // follows its note. For example, deleting Tag 1 from 0, 1, 2 leaves 0, 1,
                        // and an editor on old 2 becomes 1.
                        foreach (Note item in Notelist)
                        {
                            int v = i++;
                            if (NEC != null)
                            {
                                if (item.Tag.Equals(NEC.Tag))
                                {
                                    NEC.Tag = v;
                                }
                            }

                            item.Tag = v;
                        }

                        if (NEC != null)
                        {
                            // The editor's note is capped at the new count so ConfirmBt_Click's
                            // Tag == Count test still appends it. For example, a pending Tag of 3
                            // becomes 2 after one of three notes is deleted.
                            Note buttomGroup_note = (Note)NEC.Exit.Tag;

                            if ((int)buttomGroup_note.Tag > Notelist.Count)
                            {
                                buttomGroup_note.Tag = Notelist.Count;
                            }
                        }

                        // The row count now differs from the note count, so SaveToNoteTable clears
                        // the rows and rebuilds them in the new order.
                        SaveToNoteTable(number);

                        if (auto)
                        {
                            NoteObjectTable.Remove(number);
                            auto = false;
                        }

                    }

                }


            
        }

        /// <summary>
        /// Places the note beside its icon with the same left-or-right rule and moves the snapshot
        /// along with it. The note being edited is shown live; any other note is shown as its
        /// snapshot.
        /// </summary>
        private void notepoistion(PictureBox icon)
        {
            Note note = (Note)icon.Tag;
            if (icon.Right + note.Width > icon.Parent.Width)
            {
                if (icon.Left - note.Width < 10)
                {
                    note.Left = icon.Right;
                }
                else
                {
                    note.Left = icon.Left - note.Width;
                }
            }
            else
            {
                note.Left = icon.Right;
            }
            note.Top = icon.Bottom;

            note.Notebmp.Location = note.Location;
            if (NEC != null && NEC.Tag.Equals(note.Tag))
            {
                note.Visible = true;
                note.BringToFront();
            }
            else
            {
                note.Notebmp.Visible = true;
                note.Notebmp.BringToFront();
            }

            note.TempVisable = true;
        }

        /// <summary>
        /// The press event is kept in pos, so the move handler can measure drag distance and offset
        /// from it.
        /// </summary>
        private void nticon_MouseDown(object sender, MouseEventArgs e)
        {
           
                if (e.Button == MouseButtons.Left)
                {
                    pos = e;
                    (sender as Control).BringToFront();//誰要上去

                    Note note = (sender as Control).Tag as Note;

                    if (note.Notebmp.Visible)
                    {
                        note.Notebmp.BringToFront();//誰要上去
                    }
                }

          
        }

        private void nticon_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {


                // Movement under 3 pixels, summed over X and Y, is ignored, so a slightly shaky
                // click is still a click. For example, 1 pixel in X plus 1 in Y gives 2, which is
                // ignored.
                if (Math.Abs(e.Y - pos.Y) + Math.Abs(e.X - pos.X) < 3)
                {
                    return;
                }

                Note note = (sender as Control).Tag as Note;
                // The icon, snapshot and note stay hidden during the drag; only the drop position
                // is tracked, and nticon_MouseUp applies it.
                iconMovepage = (sender as Control).Parent.Tag.ToString();

                (sender as Control).Visible = false;//被選取的圖片
                (note).Notebmp.Visible = false;
                note.Visible = false;
                notemoved = true;

                // The drop point is the icon's location plus the mouse movement since the press.
                // For example, pressing at (5,5) and moving to (25,15) with the icon at (100,200)
                // gives left 120 and top 210.
                int top = e.Y - pos.Y + (sender as Control).Location.Y;//紀錄是哪個物件移動,按住的y位置為何
                int left = e.X - pos.X + (sender as Control).Location.X;
                int top_ifondisplay = e.Y - pos.Y + (sender as Control).Location.Y - displayPanel.PDFpanel.AutoScrollPosition.Y;
                int buttom_ifondisplay = e.Y - pos.Y + (sender as Control).Location.Y + (sender as Control).Height;
                int left_ifondisplay = e.X - pos.X + (sender as Control).Location.X - displayPanel.PDFpanel.AutoScrollPosition.X;
                int right_ifondisplay = e.X - pos.X + (sender as Control).Location.X + (sender as Control).Width;

                // Keeps the dropped icon 10 pixels inside the page edges. The left and top tests
                // take the scroll offset off both sides, so it does not move the page edge.
                if (left_ifondisplay < 10 - displayPanel.PDFpanel.AutoScrollPosition.X)
                {
                    iconmove_X = 10;//加一點限制
                }
                else if (right_ifondisplay > (note).NoteIcon.Parent.Width - 10)
                {
                    // Near the right or bottom edge, the icon is pulled back to 10 pixels inside
                    // the page. For example, with a parent 600 wide and an icon 30 wide, the icon
                    // is placed at 560.
                    iconmove_X = (note).NoteIcon.Parent.Width - (sender as Control).Width - 10;//加一點限制
                }
                else
                {
                    iconmove_X = left;
                }

                if (top_ifondisplay < 10 - displayPanel.PDFpanel.AutoScrollPosition.Y)
                {
                    iconmove_Y = 10;//加一點限制
                }
                else if (buttom_ifondisplay > (note).NoteIcon.Parent.Height - 10)
                {
                    iconmove_Y = (note).NoteIcon.Parent.Height - (sender as Control).Height - 10;//加一點限制
                }
                else
                {
                    iconmove_Y = top;
                }



                // The page picture is repainted so the hidden icon's old spot is redrawn.
                note.NoteIcon.Parent.Invalidate();
            }
        }

        /// <summary>
        /// With Notehide true, it captures the note into TempPic, hides the live control, and shows
        /// the capture as Notebmp on the icon's page at the note's position. With updatepic false,
        /// an existing image is kept. With Notehide false, it hides and detaches the bitmap and
        /// raises the icon.
        /// </summary>
        private void SwitchNote(bool Notehide, Note note, bool updatepic)
        {
            if (Notehide)
            {
                edit_end(note);

                note.Visible = false;

                if (note.Notebmp.Image == null)
                { note.Notebmp.Image = TempPic; }
                else
                {
                    if (updatepic)
                    {
                        // The old capture is disposed before replacement, since each capture is a
                        // new Bitmap.
                        note.Notebmp.Image.Dispose();
                        note.Notebmp.Image = TempPic;
                    }
                }
                note.Notebmp.BackColor = Color.Transparent;
                note.Notebmp.Location = note.Location;
                note.NoteIcon.Parent.Controls.Add(note.Notebmp);
                note.Notebmp.Visible = true;
                note.Notebmp.BringToFront();//誰要上去
            }
            else
            {
                note.Notebmp.Visible = false;
                note.NoteIcon.Parent.Controls.Remove(note.Notebmp);

                note.NoteIcon.BringToFront();//誰要上去

            }
        }

        /// <summary>
        /// Switches from the snapshot back to the live note and opens the editor. The note's text
        /// box is passed as sender because the handler finds the note through that box's Parent.
        /// </summary>
        private void Notebmp_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            PictureBox activebt = sender as PictureBox;
            Note Note = activebt.Tag as Note;
            SwitchNote(false, Note, false);
            NoteContent_MouseDoubleClick((activebt.Tag as Note).NoteContent, e);
        }

        private void Notebmp_MouseEnter(object sender, EventArgs e)
        {
            Note Notetemp = (sender as PictureBox).Tag as Note;
            // The hovered note's text is kept so NoteContent_MouseDoubleClick can load it into the
            // editor.
            TempTextContent = Notetemp.NoteContent.Text;
        }

        /// <summary>
        /// When no editor is open, leaving the live note returns it to snapshot form. The sender
        /// may be the note itself or its TextBox, in which case the note is that box's parent.
        /// </summary>
        private void note_MouseLeave(object sender, EventArgs e)
        {
            if (NEC == null)
            {
                Note Notetemp = sender as Note;
                if (Notetemp == null)
                {
                    Notetemp = (sender as TextBox).Parent as Note;
                }
                SwitchNote(true, Notetemp, true);
            }

        }

        private void edit_end(Note nt)
        {

            Graphics GraphicsObj;           // Graphics object   
            GraphicsObj = nt.CreateGraphics();


            Bitmap pic;           // Bitmap object   
            // The bitmap matches the note's current size, so the snapshot covers the whole
            // control.
            pic = new Bitmap(nt.Width, nt.Height);

            Rectangle rs = new Rectangle();	//記錄起始point

            rs.X = 0;
            rs.Y = 0;
            rs.Width = nt.Width;
            rs.Height = nt.Height;

            nt.DrawToBitmap(pic, rs);
            TempPic = pic;
            GraphicsObj.Dispose();

            // Sets every pixel's alpha to 200 out of 255, about 78% opaque, so the page shows
            // faintly through the snapshot.
            modifyImage(200); //繪圖配色晴天到 opt=147 是較佳設定

        }

        /// <summary>
        /// Replaces each pixel's alpha with opt and keeps its RGB. GetPixel and SetPixel run once
        /// per pixel, so a 200×150 note takes 30000 of each.
        /// </summary>
        private void modifyImage(int opt)
        {
            for (int i = 0; i < TempPic.Width; i++)
            {
                for (int j = 0; j < TempPic.Height; j++)
                {
                    Color TempColor = TempPic.GetPixel(i, j);
                    TempPic.SetPixel(i, j, Color.FromArgb(opt, TempColor));
                }
            }

        }

        /// <summary>
        /// Opens a new editor for the note. Its Tag carries the note's index, and its button group
        /// and exit button carry the note itself, which ConfirmBt_Click and cancel read back. The
        /// editor is placed below the icon in the container's coordinates: the page picture's
        /// offset plus the icon's.
        /// </summary>
        private void AddNoteDisplayControl(Note note)
        {

            NEC = new NoteControl(this,NoteControl.PlayerType.PDF);

            NEC.Tag = note.Tag;
            NEC.BtGroup.Tag = note;//傳遞當下的實體
            NEC.Exit.Tag = note;//傳遞當下的實體
            // If pdfform is visible, the editor goes there, always to the right of the icon.
            if (pdfform.Visible)
            {
                NEC.Location = new Point(note.NoteIcon.Parent.Left + note.NoteIcon.Right, note.NoteIcon.Parent.Top + note.NoteIcon.Bottom);
                pdfform.Controls.Add(NEC);
            }
            else
            {
                // In the panel, the editor goes right of the icon if it fits, right anyway if
                // there is too little room on the left, and otherwise left. For example, with a
                // panel 800 wide, page Left 50, icon Right 600 and Left 570, and an editor 250
                // wide: 900 > 800 and 620 ≥ 250, so X is 370.
                if (note.NoteIcon.Parent.Left + note.NoteIcon.Right + NEC.Width < displayPanel.PDFpanel.Width)
                {
                    NEC.Location = new Point(note.NoteIcon.Parent.Left + note.NoteIcon.Right, note.NoteIcon.Parent.Top + note.NoteIcon.Bottom);
                }
                else if (note.NoteIcon.Parent.Left + note.NoteIcon.Left < NEC.Width)
                {
                    NEC.Location = new Point(note.NoteIcon.Parent.Left + note.NoteIcon.Right, note.NoteIcon.Parent.Top + note.NoteIcon.Bottom);
                }
                else
                {
                    NEC.Location = new Point(note.NoteIcon.Parent.Left + note.NoteIcon.Left - NEC.Width, note.NoteIcon.Parent.Top + note.NoteIcon.Bottom);
                }

                displayPanel.PDFpanel.Controls.Add(NEC);
            }
            NEC.Anchor = AnchorStyles.Left | AnchorStyles.Top;
            NEC.BringToFront();//誰要上去

            NEC.MouseDown += new MouseEventHandler(NEC_MouseDown);
            NEC.MouseMove += new MouseEventHandler(NEC_MouseMove);

            // The note's text box is bound to the editor's text box, so the note shows what is
            // typed; this binding is cleared when editing ends.
            note.NoteContent.DataBindings.Add("Text", NEC.Notetb, "Text");
        }

        /// <summary>
        /// Commits the note being edited. The sender button's Parent.Tag gives the note, and the
        /// note's title Tag gives its page number.
        /// </summary>
        private void ConfirmBt_Click(object sender)
        {
            TempNote = null;

            Note note = (Note)(sender as Button).Parent.Tag;
            string number = note.title.Tag.ToString();

            List<Note> Notelist = NoteObjectTable[number] as List<Note>;
            // If no list is found for the page, a new list holding just this note is registered.
            if (Notelist == null)
            {
                Notelist = new List<Note>();
                Notelist.Add(note);
                NoteObjectTable.Add(number, Notelist);
            }
            else
            {
                // Only a note whose index equals the list count is appended, which means a new
                // note. A re-edited note already has a smaller index and keeps its place.
                if ((int)note.Tag == Notelist.Count)
                {
                    note.Tag = Notelist.Count;
                    Notelist.Add(note);
                }
            }

            // Notes are switched to visible and the page's notes are laid out again. The note is
            // captured as a snapshot, the binding is cleared so the text stays after the editor
            // goes, and then the row is saved.
            NoteVisible = true;
            List<String> AGroupOfNoteNumber = new List<String> { };
            AGroupOfNoteNumber.Add(number);
            SetNoteVisibility(AGroupOfNoteNumber);
            SwitchNote(true, note, true);
            note.NoteContent.DataBindings.Clear();
            NEC.Visible = false;
            NEC = null;
            SaveToNoteTable(number);
        }

        private void NoteContent_MouseEnter(object sender, EventArgs e)
        {
            // Without an open editor, hovering the live text turns the note back into its
            // snapshot; the text is kept for a later double-click.
            if (NEC == null) { SwitchNote(true, (sender as TextBox).Parent as Note, true); }
            TempTextContent = (sender as TextBox).Text;
        }

        /// <summary>
        /// Closes any open editor through the interface's cancel handler, then opens a fresh editor
        /// for this note, filled with the text recorded on hover.
        /// </summary>
        private void NoteContent_MouseDoubleClick(object sender, MouseEventArgs e)
        {

            Note note = (Note)(sender as TextBox).Parent;
            if (NEC != null)
            {
                ((INoteControl)this).CancelBt_Click(NEC.Exit);
            }

            note.NoteContent.DataBindings.Clear();
            AddNoteDisplayControl(note);
            NEC.Notetb.Text = TempTextContent;
        }

        private void NotePic_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                PictureBox buttom_notepic = sender as PictureBox;
                // A left press in the snapshot's top-right 27×27 corner hides it. For example, on
                // a bitmap 200 wide, a press at (190,10) falls inside X 173..200 and Y 0..27.
                if (e.X > buttom_notepic.Width - 27 && e.X < buttom_notepic.Width && e.Y > 0 && e.Y < 27)
                {
                    buttom_notepic.Visible = false;
                    (buttom_notepic.Tag as Note).TempVisable = false;
                }
            }
        }

        private void NEC_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                pos = e;

            }
        }

        /// <summary>
        /// Drags the editor by the offset from the press kept in pos. Top is not limited, but Left
        /// is held at or right of the first page picture's left edge.
        /// </summary>
        private void NEC_MouseMove(object sender, MouseEventArgs e)
        {
            Control NoteControl = sender as Control;
            if (e.Button == MouseButtons.Left)
            {
                NoteControl.Top = e.Y + NoteControl.Location.Y - pos.Y;
                int left = e.X + NoteControl.Location.X - pos.X;
                if (left < displayPanel.Displaypage1.Left)
                {
                    NoteControl.Left = displayPanel.Displaypage1.Left;
                }
                else
                {
                    NoteControl.Left = left;
                }
            }
        }

        /// <summary>
        /// Re-attaches each listed page's note icons to the picture that shows that page, with
        /// page2 tested first and only when it is positive. When NoteVisible is true, the icons are
        /// shown. Notes that were open and have a snapshot are re-placed, provided checktempVisable
        /// is set. When NoteVisible is false, everything is hidden and marked closed. A listed page
        /// that is not on display is saved and hidden.
        /// </summary>
        private void SetNoteVisibility(List<String> PagenumberList)
        {
            if (PagenumberList.Count == 0) return;
            foreach (String pagenumber in PagenumberList)
            {
                if (NoteObjectTable.ContainsKey(pagenumber))
                {
                    List<Note> ListOfNote = NoteObjectTable[pagenumber] as List<Note>;
                    bool inWhichPage = false;
                    PictureBox Target = null;

                    //pagenumber == page2
                    if (page2 > 0 && page2.ToString().Equals(pagenumber))
                    {
                        inWhichPage = true;
                        Target = displayPanel.Displaypage2;
                    }

                    //pagenumber == page1
                    if (!inWhichPage && page1.ToString().Equals(pagenumber))
                    {
                        inWhichPage = true;
                        Target = displayPanel.Displaypage1;
                    }

                    if (inWhichPage)
                    {

                        foreach (Note item in ListOfNote)
                        {
                            Target.Controls.Add(item.NoteIcon);

                            if (NoteVisible)
                            {
                                if (checktempVisable)
                                {
                                    if (item.TempVisable)//如果之前就可以看到
                                    {
                                        item.notelimit = new Rectangle(new Point(Target.Left, Target.Top), new Size(Target.Width, Target.Height));//紀錄NOTE活動的範圍
                                        // Unlike the other placement code, this test subtracts 10
                                        // from the page width, so the note flips left 10 pixels
                                        // sooner. Only Left is updated here.
                                        if ((item.NoteIcon.Right + item.Width) > (item.notelimit.Width - 10))
                                        {
                                            if (item.NoteIcon.Left - item.Width < 10)
                                            {
                                                item.Left = item.NoteIcon.Right;
                                            }
                                            else
                                            {
                                                item.Left = item.NoteIcon.Left - item.Width;
                                            }
                                        }
                                        else
                                        {
                                            item.Left = item.NoteIcon.Right;
                                        }

                                        item.Notebmp.Left = item.Left;

                                        // A note without a snapshot is not shown here; only its
                                        // icon appears.
                                        if (item.Notebmp.Image == null)
                                        {
                                            item.Notebmp.Visible = false;
                                        }
                                        else
                                        {
                                            item.Notebmp.Visible = true;
                                            item.Notebmp.BringToFront();
                                        }
                                    }
                                    else
                                    {
                                        item.notelimit = new Rectangle(new Point(Target.Left, Target.Top), new Size(Target.Width, Target.Height));//紀錄NOTE活動的範圍
                                    }
                                }
                                else
                                {
                                    item.notelimit = new Rectangle(new Point(Target.Left, Target.Top), new Size(Target.Width, Target.Height));//紀錄NOTE活動的範圍
                                }
                                item.NoteIcon.Visible = true;
                                item.NoteIcon.BringToFront();//誰要上去

                            }
                            else
                            {
                                // Clearing TempVisable means these notes stay closed when notes
                                // are shown again.
                                item.Notebmp.Visible = false;
                                item.NoteIcon.Visible = false;

                                item.TempVisable = false;
                            }

                        }

                    }
                    else
                    {
                        UpdateNotePositionInPage(pagenumber);
                    }
                }
            }
        }

        /// <summary>
        /// Saves a page that is not on display and hides all of its notes. It returns early with no
        /// Note list or no page sizes, since SaveToNoteTable reads eBookLastPageSize[0].
        /// </summary>
        private void UpdateNotePositionInPage(String pagenumber)
        {
            if (!NoteObjectTable.ContainsKey(pagenumber)) return;
            if (eBookLastPageSize.Count == 0) return;

            SaveToNoteTable(pagenumber);

            List<Note> ListOfNote = NoteObjectTable[pagenumber] as List<Note>;

            foreach (Note item in ListOfNote)
            {
                item.TempVisable = false;
                item.Visible = false;
                item.Notebmp.Visible = false;
                item.NoteIcon.Visible = false;
            }
        }

        /// <summary>
        /// Rewrites the text rows for one page from its Note objects. Callers need a Note list for
        /// the page, because its count is read without a null check.
        /// </summary>
        private void SaveToNoteTable(String pagenumber)
        {
            Size LastPageSize = eBookLastPageSize[0];
            if (page2 > 0 && int.Parse(pagenumber) % 2 == 0)
            {
                LastPageSize = eBookLastPageSize[1];
            }

            List<String> ListOfString = NoteTable[NoteSaver.note + pagenumber] as List<String>;

            List<Note> ListOfNote = NoteObjectTable[pagenumber] as List<Note>;

            // When the number of rows differs from the number of notes, as after a delete, the
            // rows are cleared and rebuilt by appending. Otherwise each row is overwritten at its
            // note's index.
            if (ListOfString != null && ListOfString.Count != ListOfNote.Count)
            {
                ListOfString.Clear();
            }
            foreach (Note item in ListOfNote)
            {
                double width = (item.Width);
                double height = (item.Height);
                double xp = (item.XP);
                double yp = (item.YP);
                string text = (item.NoteContent.Text);
                int tagnum=int.Parse(item.Tag.ToString());
                
                /*******順序必須跟NoteColumn排序一致*******/
                string[] data = new string[Enum.GetValues(typeof(NoteColumn)).Length];
                // Each field goes into the slot given by its NoteColumn value; any NoteColumn slot
                // not assigned here stays null and joins as an empty field.
                data[(int)NoteColumn.PageNumber] = pagenumber;
                data[(int)NoteColumn.X_Tag] = tagnum.ToString();
                data[(int)NoteColumn.X_r] = xp.ToString();
                data[(int)NoteColumn.Y_r] = yp.ToString();
                data[(int)NoteColumn.Notesizewidth_r] = width.ToString();
                data[(int)NoteColumn.Notesizehigh_r] = height.ToString();
                // The title field joins the note's time text and its page number with a dot, for
                // example "14:30.5".
                data[(int)NoteColumn.Title] = item.title.Text + "." + item.title.Tag.ToString();
                data[(int)NoteColumn.Content] = text;
                /*******順序必須跟NoteColumn排序一致*******/
                
                
                string Datastring = string.Empty;

                // The string restarts at the PageNumber slot and every other slot is added after a
                // comma, so the row lists fields in NoteColumn order from that slot.
                for (int i = 0; i < Enum.GetValues(typeof(NoteColumn)).Length; i++)
                {
                    if (i == (int)NoteColumn.PageNumber)
                    {
                        Datastring = data[i];
                    }
                    else
                    {
                        Datastring = Datastring + "," + data[i];
                    }
                }

                if (ListOfString == null)
                {
                    ListOfString = new List<String>();
                    ListOfString.Add(Datastring);
                }
                else
                {
                    // A note whose index is at or past the row count is appended; for example,
                    // with 3 rows, Tag 3 is added as the fourth row.
                    if ((int)item.Tag >= ListOfString.Count)
                    {
                        ListOfString.Add(Datastring);
                    }
                    else
                    {
                        ListOfString[int.Parse(item.Tag.ToString())] = Datastring;
                    }
                }
            }

            // A list already stored under this key was changed in place, so only a newly created
            // list needs to be added.
            if (!NoteTable.ContainsKey(NoteSaver.note + pagenumber))
            {
                NoteTable.Add(NoteSaver.note + pagenumber, ListOfString);
            }

        }
    }
}
