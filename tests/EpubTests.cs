/*
 * Drives the EPUB reader panel end to end on a UI thread. Each test builds a small .epub, and
 * sometimes a .gba notes file, in its own temp folder, then opens it through Play, which wires the
 * launcher's control into a Host form the way the main form does. The test then works the reader
 * through its toolbar's buttons, text boxes and key handlers. It checks the page box, the font
 * box, the dialogs, the values handed back through SwitchToMain, and the notes file left on disk.
 * Modal dialogs are answered by timers armed with WhenShown before the click that opens them, and
 * Dispose stops a reader still showing its toolbar before closing the host and deleting the
 * folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using com.briveria.EpubDisplayPanel;
using com.briveria.Utility;
using Ionic.Zip;
using Xunit;
using static Tests.UiThread;

namespace Tests
{
    /// <summary>
    /// The EPUB panel driven as Mainform drives it: the launcher's shared control, its panel in a host form's
    /// MediaDisplayPanel, the font settings and callbacks, Play(path), then the toolbar's buttons and the
    /// messages the reader posts to the panel. Books are small .epub files made here.
    /// </summary>
    public class EpubTests : IDisposable
    {
        #region Host and helpers

        /// <summary>
        /// Stands in for the main form: the SwitchToMain callback set in Play records what the
        /// reader hands back into these fields, and Back counts the calls, so a test can tell
        /// whether and how often the reader returned.
        /// </summary>
        class Host : Form
        {
            public Panel MediaDisplayPanel = new Panel();
            public int Back;
            public int FontSize;
            public string FontStyle;
            public Color FontColor, BackColor2;
            public bool Music;
            /// <summary>
            /// Read from display.EPUBError inside the callback, so it keeps the error as it stood
            /// at the moment of return; ProtectedOrDamagedBook compares it with the value read
            /// afterwards.
            /// </summary>
            public EPUBDisplayControlLauncher.eBookErrorCode ErrorAtBack;

            public Host()
            {
                // Manual start position makes the form take Location as given rather than a
                // position chosen by Windows Forms.
                StartPosition = FormStartPosition.Manual;
                Location = new Point(20, 20);
                Size = new Size(800, 600);
                MediaDisplayPanel.Dock = DockStyle.Fill;
                Controls.Add(MediaDisplayPanel);
            }
        }

        /// <summary>
        /// A fresh folder per test instance (xUnit makes one instance per test), so the books and
        /// .gba files of different tests never meet; Dispose deletes it.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "epubtests_" + Guid.NewGuid().ToString("N"));
        Host host;
        /// <summary>
        /// Set again on every Play from the launcher, so a second Play in one test (reload, error
        /// cases) works on the same host with a fresh setup.
        /// </summary>
        IEPUBDisplayControl display;

        /// <summary>
        /// The display control is also the reader's control interface; the cast throws if it is
        /// not.
        /// </summary>
        IEPUBControl Reader { get { return (IEPUBControl)display; } }

        public EpubTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // Runs on the UI thread because the host and toolbar belong to it; a reader whose
            // toolbar is still showing is stopped first, and the 300 ms pump lets work it posted
            // run before the host closes.
            UiThread.Run(() =>
            {
                if (host != null)
                {
                    if (Toolbar() != null)
                        Reader.Stop();
                    Pump(300);
                    host.Close();
                    host.Dispose();
                    host = null;
                }
            });
            // A folder still in use is left behind rather than failing the test; only IOException
            // is caught, so other errors still surface.
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        /// <summary>A book of the given number of paragraphs, or any bytes for a damaged one.</summary>
        string MakeBook(string name, int paragraphs, bool rights = false)
        {
            // Builds the smallest book used here: a mimetype entry, a container pointing at
            // OEBPS/content.opf, and one spine item holding every paragraph, so a book's positions
            // depend only on its paragraph count.
            string path = Path.Combine(dir, name);
            StringBuilder body = new StringBuilder();
            for (int i = 1; i <= paragraphs; i++)
                body.Append("<p>Paragraph " + i + "</p>\n");
            using (ZipFile zip = new ZipFile())
            {
                zip.AddEntry("mimetype", "application/epub+zip");
                zip.AddEntry("META-INF/container.xml", "<?xml version=\"1.0\"?><container version=\"1.0\" xmlns=\"urn:oasis:names:tc:opendocument:xmlns:container\"><rootfiles><rootfile full-path=\"OEBPS/content.opf\" media-type=\"application/oebps-package+xml\"/></rootfiles></container>");
                // rights.xml marks the book protected; the error test renames such a book to .gep
                // and expects the reader to refuse it.
                if (rights)
                    zip.AddEntry("META-INF/rights.xml", "<rights>protected</rights>");
                zip.AddEntry("OEBPS/content.opf", "<?xml version=\"1.0\"?><package xmlns=\"http://www.idpf.org/2007/opf\" version=\"2.0\"><manifest><item id=\"c1\" href=\"ch1.xhtml\" media-type=\"application/xhtml+xml\"/></manifest><spine><itemref idref=\"c1\"/></spine></package>");
                zip.AddEntry("OEBPS/ch1.xhtml", "<html xmlns=\"http://www.w3.org/1999/xhtml\"><body>\n" + body + "</body></html>");
                zip.Save(path);
            }
            return path;
        }

        EPUBDisplayToolBar Toolbar()
        {
            // The toolbar is an owned form of the host; one that is disposed or has toolbarclose
            // set counts as gone, so null means the reader has not shown it or has ended (the
            // close test asserts null after Exit).
            return host == null ? null : host.OwnedForms.OfType<EPUBDisplayToolBar>().FirstOrDefault(f => !f.IsDisposed && !f.toolbarclose);
        }

        /// <summary>As Mainform.setupEpubComponent and the EPUB branch of albumpic_Click do.</summary>
        void Play(string path, bool waitForReader = true)
        {
            if (host == null)
            {
                host = new Host();
                host.Show();
            }
            // Same order as the main form: take the control, dock its panel in the host, then set
            // strings, owner, fonts, state and callbacks, and only then call Play.
            display = EPUBDisplayControlLauncher.getEPUBDisplayControl();
            host.MediaDisplayPanel.Controls.Add(display.EPUBDisplayPanel);
            display.EPUBDisplayPanel.Dock = DockStyle.Fill;
            // GetUIstring returns the id unchanged, so the panel gets its string ids back as text.
            display.GetUIstring = id => id;
            display.mainform = host;
            display.EpubFontSize = 26;
            display.EpubFontStyle = "Serif";
            display.EpubFontColor = Color.Black;
            display.EpubFontbackColor = Color.White;
            display.EpubState = 1;
            // The host is captured in a local so the callback records into the form this Play
            // used, even after Dispose sets the field to null.
            Host h = host;
            display.SwitchToMain = (size, style, color, back, music) =>
            {
                h.Back++;
                h.FontSize = size;
                h.FontStyle = style;
                h.FontColor = color;
                h.BackColor2 = back;
                h.Music = music;
                h.ErrorAtBack = display.EPUBError;
            };
            display.Log = o => Console.WriteLine("epub log: " + o);
            display.Play(path, true);
            if (waitForReader)
            {
                // The reader counts as ready only when its toolbar is usable and shown and the
                // page box has text; the error test passes false because no reader starts for
                // those books.
                WaitFor(() => Reader.toolbarCanUsed() && Toolbar() != null && Toolbar().Visible && PageText() != "", 5000);
                Assert.True(Reader.toolbarCanUsed(), "the reader did not start");
            }
        }

        string PageText()
        {
            // Throws a NullReferenceException when no toolbar is open; callers use it only while a
            // reader runs.
            return Toolbar().TBPageNumber.Text;
        }

        Control Btn(string name)
        {
            // Buttons are looked up by control name among barbgpanel's direct children; a wrong
            // name gives null, and Click then throws.
            return Toolbar().barbgpanel.Controls[name];
        }

        void Click(string name)
        {
            ((Button)Btn(name)).PerformClick();
        }

        /// <summary>Waits for the page box after a page turn (the panel reads the page 300 ms later).</summary>
        void Turn(Action turn, string expected)
        {
            // The Assert after WaitFor reports the last text seen if the wait ran out.
            turn();
            WaitFor(() => PageText() == expected, 2000);
            Assert.Equal(expected, PageText());
        }

        /// <summary>
        /// A single left click at (1,1), reused for every mouse event raised on dialog controls.
        /// </summary>
        static readonly MouseEventArgs left = new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0);

        /// <summary>Runs act on the first open form of type T once it shows (modal dialogs block the caller).</summary>
        static void WhenShown<T>(Action<T> act, string type = null) where T : Form
        {
            // A Windows Forms timer ticks on the UI thread's message loop, so it still runs while
            // a modal dialog runs its own loop; it must be armed before the click, because that
            // click does not return until the dialog closes.
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
            t.Interval = 50;
            t.Tick += (s, e) =>
            {
                // The type name filter picks out forms known here only as Form, such as the note
                // list; the timer stops and disposes itself before act, so one dialog is handled
                // once.
                T f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible && (type == null || x.GetType().Name == type));
                if (f != null)
                {
                    t.Stop();
                    t.Dispose();
                    act(f);
                }
            };
            t.Start();
        }

        /// <summary>The reader posts WM_USER messages to the page's parent panel (displaypanel.WndProc).</summary>
        void ReaderMessage(int msg)
        {
            // pictureBox1 is a public field of the panel, read by reflection; its parent is the
            // panel whose WndProc is invoked directly, so the message is handled at once instead
            // of waiting in the queue.
            Control page = ((PictureBox)display.EPUBDisplayPanel.GetType().GetField("pictureBox1").GetValue(display.EPUBDisplayPanel)).Parent;
            Message m = Message.Create(page.Handle, msg, IntPtr.Zero, IntPtr.Zero);
            // WndProc is protected, hence the NonPublic flag; the message carries zero parameters,
            // which is why the notes tests place Cursor.Position before sending it.
            page.GetType().GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { m });
        }

        PictureBox Page()
        {
            return (PictureBox)display.EPUBDisplayPanel.GetType().GetField("pictureBox1").GetValue(display.EPUBDisplayPanel);
        }

        string Gba(string book)
        {
            // Notes live beside the book under the same name with a .gba extension: notes.epub
            // pairs with notes.gba.
            return Path.ChangeExtension(book, ".gba");
        }

        /// <summary>A saved note on paragraph 2 and a saved highlight over paragraphs 1-3, as NoteSaver writes them.</summary>
        void SaveNotes(string book)
        {
            File.WriteAllText(Gba(book), "<?xml version=\"1.0\"?>\n<properties>\n  <NT>2,saved note</NT>\n  <HL>7,True,1,0,0,True,3,5,0,marked words</HL>\n</properties>\n");
        }

        #endregion

        #region Jobs

        [Fact]
        public void Open_StartsReaderWithToolbarPositionAndSavedNotes()
        {
            string book = MakeBook("open.epub", 100);
            SaveNotes(book);
            UiThread.Run(() =>
            {
                Play(book);
                Assert.True(Toolbar().Visible);
                // A new book opens at its first position, shown as "1 %", and the font box shows
                // the size and family that Play set (26, Serif).
                Assert.Equal("1 %", PageText());
                Assert.Equal("26", Toolbar().tbfont.Text);
                Assert.Equal("Serif", Toolbar().Fonttypetb.Text);
                // The saved note lies on the first page: the bookmark shows.
                WaitFor(() => host.OwnedForms.OfType<Bookmark>().Any(b => b.Visible && b.Opacity > 0), 2000);
                Assert.Contains(host.OwnedForms.OfType<Bookmark>(), b => b.Visible && b.Opacity > 0);
            });
        }

        [Fact]
        public void Reading_TurnsPagesGoesToPercentAndSetsFontAndColours()
        {
            string book = MakeBook("read.epub", 100);
            UiThread.Run(() =>
            {
                Play(book);
                // With 100 paragraphs the test expects each turn to move ten points: 1 %, 11 %, 21
                // %, back to 11 %; the last page reads 100 % and the first 1 % again.
                Turn(() => Click("BtnNextPage"), "11 %");
                Turn(() => Click("BtnNextPage"), "21 %");
                Turn(() => Click("BtnPreviousPage"), "11 %");
                Turn(() => Click("BtnLastPage"), "100 %");
                Turn(() => Click("BtnFirstPage"), "1 %");
                // A typed "37%" without the space is applied on Return and shown back in the
                // reader's own form, "37 %".
                Toolbar().TBPageNumber.Text = "37%";
                Turn(() => Reader.PageKeyDown(new KeyEventArgs(Keys.Return)), "37 %");

                // Zoom steps the size by one: 26 up to 27, then two steps down to 25; the typed 30
                // is applied on Return and later reported by Exit.
                Click("BtnZoomIn");
                Assert.Equal("27", Toolbar().tbfont.Text);
                Click("BtnZoomOut");
                Click("BtnZoomOut");
                Assert.Equal("25", Toolbar().tbfont.Text);
                Toolbar().tbfont.Text = "30";
                Reader.RateKeyDown(new KeyEventArgs(Keys.Return));

                // The font family menu: the reader's families, one chosen.
                Raise(Btn("fontselectbt"), "OnMouseDown", left);
                ContextMenuStrip menu = Reader.GetFontTypeMenu();
                WaitFor(() => menu.Items.Count > 0, 2000);
                menu.Items.Cast<ToolStripItem>().First(i => i.Text == "Sans").PerformClick();
                menu.Close();
                Assert.Equal("Sans", Toolbar().Fonttypetb.Text);

                // Font colour, then background colour, each picked in the colour picker; each picker
                // reads the other colour back from the reader.
                Color font = Color.Empty, back = Color.Empty;
                // Each picker is answered by the timer armed just before its button, and the
                // chosen swatch's colour is kept so it can be compared with what Exit reports.
                WhenShown<ColorPickerControl>(p => { Control s = Swatch(p, 0); font = s.BackColor; Raise(s, "OnMouseUp", left); });
                Click("Btnfontcolor");
                WhenShown<ColorPickerControl>(p => { Control s = Swatch(p, 1); back = s.BackColor; Raise(s, "OnMouseUp", left); });
                Click("Btnbackcolor");
                // The third picker is cancelled, after which the toolbar's fontcolor flag is
                // expected to be false.
                WhenShown<ColorPickerControl>(p => Raise(p.Controls.Find("CancelBtn", true)[0], "OnMouseUp", left));
                Click("Btnfontcolor");
                Assert.False(Toolbar().fontcolor);

                Click("Exit");
                Assert.Equal(1, host.Back);
                Assert.Equal(30, host.FontSize);
                Assert.Equal("Sans", host.FontStyle);
                // Only the RGB bits are compared: masking with 0xFFFFFF drops the alpha byte, so a
                // colour returned with a different alpha still matches.
                Assert.Equal(font.ToArgb() & 0xFFFFFF, host.FontColor.ToArgb() & 0xFFFFFF);
                Assert.Equal(back.ToArgb() & 0xFFFFFF, host.BackColor2.ToArgb() & 0xFFFFFF);
            });
        }

        static Control Swatch(Form picker, int n)
        {
            FlowLayoutPanel panel = picker.Controls.OfType<FlowLayoutPanel>().First();
            // Counts only the enabled children of the picker's first FlowLayoutPanel, so n = 0 is
            // the first usable swatch; ElementAt throws if there are fewer.
            return panel.Controls.Cast<Control>().Where(c => c.Enabled).ElementAt(n);
        }

        [Fact]
        public void Notes_AddConfirmListDeleteHighlightSaveAndReload()
        {
            string book = MakeBook("notes.epub", 100);
            SaveNotes(book);
            UiThread.Run(() =>
            {
                Play(book);
                // A note: the note button, then a click in the page that the reader reports.
                Cursor.Position = Page().PointToScreen(new Point(40, 5));
                // The cursor sits 5 pixels down, over paragraph 1, where no note is saved, so the
                // note opened here starts empty.
                Click("BtnNote");
                Assert.True(Toolbar().Isaddnote);
                ReaderMessage(displaypanelMessages.MouseUp);
                // Single also checks that exactly one note control was added to the page panel.
                NoteControl note = Page().Parent.Controls.OfType<NoteControl>().Single();
                note.Notetb.Text = "my note";
                Raise(note.ConfirmBt, "OnMouseUp", left);
                Assert.False(Toolbar().Isaddnote);

                // The list shows both notes and the saved highlight.
                string[] notes = null, marks = null;
                // The note list is found as a plain Form by type name; Grids returns its highlight
                // grid first and its note grid second, with the text in column 1.
                WhenShown<Form>(f =>
                {
                    DataGridView[] grids = Grids(f);
                    marks = grids[0].Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value.ToString()).ToArray();
                    notes = grids[1].Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value.ToString()).ToArray();
                    f.Close();
                }, "HighlightNoteView");
                Click("BtnPageView");
                Assert.Equal(new[] { "marked words" }, marks);
                // The grid's order is not checked, so both lists are sorted before comparing.
                Assert.Equal(new[] { "my note", "saved note" }, notes.OrderBy(s => s).ToArray());

                // A right click on the highlight asks, and yes deletes it.
                WhenShown<MessageForm>(m => Raise(m.Controls.Find("Confirmbtn", true)[0], "OnMouseUp", left));
                // The confirm answer is armed before the right click, and the pump gives the
                // deletion time to finish before Exit saves.
                ReaderMessage(displaypanelMessages.RightMouseUp);
                Pump(400);

                Click("Exit");
            });
            // Read after UiThread.Run returns, so Exit has already written the file; the second
            // run reopens the book to show the notes load back.
            string saved = File.ReadAllText(Gba(book));
            Assert.Contains("my note", saved);
            Assert.Contains("saved note", saved);
            Assert.DoesNotContain("marked words", saved);

            UiThread.Run(() =>
            {
                Play(book);
                string[] notes = null;
                WhenShown<Form>(f => { notes = Grids(f)[1].Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value.ToString()).ToArray(); f.Close(); }, "HighlightNoteView");
                Click("BtnPageView");
                Assert.Equal(new[] { "my note", "saved note" }, notes.OrderBy(s => s).ToArray());
            });
        }

        /// <summary>
        /// Must match the message numbers the page panel's WndProc handles for a left and a right
        /// mouse-up; nothing here derives them.
        /// </summary>
        static class displaypanelMessages
        {
            public const int MouseUp = 1090;
            public const int RightMouseUp = 1092;
        }

        static DataGridView[] Grids(Control c)
        {
            // Walks the whole control tree depth first, each control before its children, in the
            // order of each Controls collection; the notes tests rely on the highlight grid coming
            // first.
            return c.Controls.Cast<Control>().SelectMany(x => (x is DataGridView ? new[] { (DataGridView)x } : new DataGridView[0]).Concat(Grids(x))).ToArray();
        }

        [Fact]
        public void ContentsFullScreenAndMusic()
        {
            string book = MakeBook("view.epub", 100);
            UiThread.Run(() =>
            {
                Play(book);
                // The contents button is expected to switch the catalog on.
                Click("BtnThumbnail");
                Assert.True(Reader.CheckCatalog());

                // Full screen moves the page into a visible EPUBForm and hides the host;
                // Fillscreen is called directly to come back, after which the page belongs to the
                // host again and the toolbar shows.
                Click("BtnFullScreen");
                WaitFor(() => Application.OpenForms.OfType<EPUBForm>().Any(f => f.Visible), 2000);
                EPUBForm full = Application.OpenForms.OfType<EPUBForm>().Single(f => f.Visible);
                Assert.False(host.Visible);
                Assert.Same(full, Page().FindForm());
                Reader.Fillscreen();
                Assert.True(host.Visible);
                Assert.Same(host, Page().FindForm());
                WaitFor(() => Toolbar().Visible, 2000);

                // The first click leaves music off and the second turns it on; after the third
                // click Exit reports it off.
                Click("Btnmusic");
                Assert.False(Reader.Getmusicplaying());
                Click("Btnmusic");
                Assert.True(Reader.Getmusicplaying());
                Click("Btnmusic");
                Click("Exit");
                Assert.False(host.Music);
            });
        }

        [Fact]
        public void Close_StopReportsSettingsAndSaveFromMainWritesNotes()
        {
            string book = MakeBook("close.epub", 100);
            SaveNotes(book);
            UiThread.Run(() =>
            {
                Play(book);
                Click("BtnNote");
                ReaderMessage(displaypanelMessages.MouseUp);
                NoteControl note = Page().Parent.Controls.OfType<NoteControl>().Single();
                note.Notetb.Text = "kept by host";
                Raise(note.ConfirmBt, "OnMouseUp", left);
                // The host's save must write the new note before the reader stops.
                display.SaveFromMain();
                Assert.Contains("kept by host", File.ReadAllText(Gba(book)));
                // A highlight after the host's save: the stop gathers the highlights once more.
                WhenShown<ColorPickerControl>(p => Raise(Swatch(p, 0), "OnMouseUp", left));
                // The highlight's colour picker is answered with the first swatch, then the page
                // mouse-up marks the text under the cursor.
                Click("BtnHighLight");
                ReaderMessage(displaypanelMessages.MouseUp);

                Click("BtnZoomIn");
                Click("Exit");
                // Exit reports the zoomed size 27, the Serif family from Play and music still on,
                // and the toolbar is then gone.
                Assert.Equal(1, host.Back);
                Assert.Equal(27, host.FontSize);
                Assert.Equal("Serif", host.FontStyle);
                Assert.True(host.Music);
                Assert.Null(Toolbar());
            });
            // The saved highlight went through the reader and back into the file.
            Assert.Contains("marked words", File.ReadAllText(Gba(book)));
        }

        [Fact]
        public void ProtectedOrDamagedBook_EndsWithPanelErrorAndReturns()
        {
            // The protected book ends up with a .gep extension; MakeBook's .epub is moved, not
            // copied, so only the .gep file exists.
            string gep = Path.ChangeExtension(MakeBook("locked.epub", 10, true), ".gep");
            File.Move(Path.Combine(dir, "locked.epub"), gep);
            string damaged = Path.Combine(dir, "damaged.epub");
            // Plain text stands for a damaged book: it is not a zip archive at all.
            File.WriteAllBytes(damaged, Encoding.ASCII.GetBytes("not a zip at all"));
            UiThread.Run(() =>
            {
                // No reader starts, so Play does not wait for one; each refused book must still
                // call SwitchToMain, which Back counts.
                Play(gep, false);
                WaitFor(() => host.Back > 0, 4000);
                Assert.Equal(1, host.Back);
                Assert.NotEqual(0, display.GetSAErrorCode());
                // Called before the next book, so the second case starts from the code's reset
                // state.
                display.RestSAErrorCode();

                Play(damaged, false);
                WaitFor(() => host.Back > 1, 4000);
                Assert.Equal(2, host.Back);
                // The test expects errOpenFile at the moment of the callback, and errNone when
                // EPUBError is read afterwards.
                Assert.Equal(EPUBDisplayControlLauncher.eBookErrorCode.errOpenFile, host.ErrorAtBack);
                Assert.Equal(EPUBDisplayControlLauncher.eBookErrorCode.errNone, display.EPUBError);
            });
        }

        #endregion

        #region Rules the jobs rest on

        [Fact]
        public void FontSize_StaysWithinLimitsAndBadInputRestoresIt()
        {
            string book = MakeBook("size.epub", 100);
            UiThread.Run(() =>
            {
                Play(book);
                // Typed sizes are expected to be clamped to the range 5 to 72 on Return, and zoom
                // cannot leave that range; an unreadable entry brings back the last size, 5, which
                // Exit reports.
                Toolbar().tbfont.Text = "100";
                Reader.RateKeyDown(new KeyEventArgs(Keys.Return));
                Assert.Equal("72", Toolbar().tbfont.Text);
                Click("BtnZoomIn");
                Assert.Equal("72", Toolbar().tbfont.Text);
                Toolbar().tbfont.Text = "1";
                Reader.RateKeyDown(new KeyEventArgs(Keys.Return));
                Assert.Equal("5", Toolbar().tbfont.Text);
                Click("BtnZoomOut");
                Assert.Equal("5", Toolbar().tbfont.Text);
                Toolbar().tbfont.Text = "big";
                Reader.RateKeyDown(new KeyEventArgs(Keys.Return));
                Assert.Equal("5", Toolbar().tbfont.Text);
                Click("Exit");
                Assert.Equal(5, host.FontSize);
            });
        }

        [Fact]
        public void PageBox_EdgesAndBadInput()
        {
            string book = MakeBook("edges.epub", 100);
            UiThread.Run(() =>
            {
                Play(book);
                // 0% is below the first position: the entry stays as typed and the page box shows
                // no turn.
                Toolbar().TBPageNumber.Text = "0%";
                Reader.PageKeyDown(new KeyEventArgs(Keys.Return));
                Assert.Equal("0%", PageText());
                Turn(() => Click("BtnLastPage"), "100 %");
                // Next on the last page stays put; the 400 ms pump outlasts the panel's 300 ms
                // delayed page read before the check.
                Click("BtnNextPage");
                Pump(400);
                Assert.Equal("100 %", PageText());
                // A bare "100" is expected back with a full-width percent sign, unlike the " %"
                // form shown after a turn.
                Toolbar().TBPageNumber.Text = "100";
                Reader.PageKeyDown(new KeyEventArgs(Keys.Return));
                Assert.Equal("100\uFF05", PageText());
                Turn(() => Click("BtnFirstPage"), "1 %");
                Turn(() => Click("BtnNextPage"), "11 %");
                // Unreadable text must leave the page box showing the current position, 11 %.
                Toolbar().TBPageNumber.Text = "page?";
                Turn(() => Reader.PageKeyDown(new KeyEventArgs(Keys.Return)), "11 %");
            });
        }

        [Fact]
        public void Notes_SameParagraphReplacesTextAndNoKeepsHighlight()
        {
            string book = MakeBook("answers.epub", 100);
            SaveNotes(book);
            UiThread.Run(() =>
            {
                Play(book);
                // Paragraph 2 is under the cursor: the saved note there is opened and replaced.
                Cursor.Position = Page().PointToScreen(new Point(40, 60));
                // The cursor sits 60 pixels down, over paragraph 2, where SaveNotes put "saved
                // note".
                Click("BtnNote");
                ReaderMessage(displaypanelMessages.MouseUp);
                NoteControl note = Page().Parent.Controls.OfType<NoteControl>().Single();
                Assert.Equal("saved note", note.Notetb.Text);
                note.Notetb.Text = "changed note";
                Raise(note.ConfirmBt, "OnMouseUp", left);

                // Back at paragraph 1, inside the saved highlight: Cancel must keep it, which the
                // saved file shows afterwards.
                Cursor.Position = Page().PointToScreen(new Point(40, 5));
                bool asked = false;
                WhenShown<MessageForm>(m => { asked = true; Raise(m.Controls.Find("CancelBtn", true)[0], "OnMouseUp", left); });
                ReaderMessage(displaypanelMessages.RightMouseUp);
                WaitFor(() => asked, 2000);
                Assert.True(asked);
                Click("Exit");
            });
            string saved = File.ReadAllText(Gba(book));
            Assert.Contains("changed note", saved);
            Assert.DoesNotContain("saved note", saved);
            Assert.Contains("marked words", saved);
        }

        [Fact]
        public void Notes_TextWithCommasIsKeptOnReload()
        {
            string book = MakeBook("commas.epub", 100);
            // Commas appear inside the last field of each entry; a load and save must keep the
            // whole text.
            File.WriteAllText(Gba(book), "<properties><NT>2,one, two</NT><HL>7,True,1,0,0,True,3,5,0,red, green</HL></properties>");
            UiThread.Run(() =>
            {
                Play(book);
                Click("Exit");
            });
            string saved = File.ReadAllText(Gba(book));
            // The trailing "<" checks that the text runs to the element's end and was not cut at
            // its first comma.
            Assert.Contains("2,one, two<", saved);
            Assert.Contains(",red, green<", saved);
        }

        [Fact]
        public void Stop_InFullScreen_ReturnsToHost()
        {
            string book = MakeBook("fullstop.epub", 100);
            UiThread.Run(() =>
            {
                Play(book);
                Click("BtnFullScreen");
                WaitFor(() => Application.OpenForms.OfType<EPUBForm>().Any(f => f.Visible), 2000);
                Assert.False(host.Visible);
                // Stop from full screen must bring the host back, report once, and leave no
                // full-screen form visible.
                Reader.Stop();
                Assert.True(host.Visible);
                Assert.Equal(1, host.Back);
                Assert.DoesNotContain(Application.OpenForms.OfType<EPUBForm>(), f => f.Visible);
            });
        }

        [Fact]
        public void Stop_RightAfterATurn_LeavesNoErrorForTheNextBook()
        {
            string book = MakeBook("quickstop.epub", 100);
            UiThread.Run(() =>
            {
                Play(book);
                // Exit follows the turn at once, before the delayed page read; after the pump, no
                // error may be left on the control for the next book.
                Click("BtnNextPage");
                Click("Exit");
                Pump(500);
                Assert.Equal(1, host.Back);
                Assert.Equal(EPUBDisplayControlLauncher.eBookErrorCode.errNone, display.EPUBError);
            });
        }

        #endregion
    }
}
