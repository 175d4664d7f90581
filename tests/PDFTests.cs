/*
 * xUnit tests that drive the PDF display panel much as a host application would, with every
 * control call made inside UiThread.Run. Each test writes a small PDF into its own temporary
 * directory and opens it through Open, which docks the launcher's control in a Host form and calls
 * Play. The test then acts through PerformClick, typed text, or protected On* handlers invoked
 * through Raise. It checks the toolbar text, the page picture boxes (read by reflection) and the
 * .gba file the panel writes beside the book on Stop. The host form and the backToMain list are
 * static and shared by all tests. The constructor shows the host and clears the list; Dispose
 * closes leftover dialogs, stops any open book, shows the host again and deletes the directory.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using com.briveria.PDFDisplayPanel;
using com.briveria.Utility;
using Xunit;
using static Tests.UiThread;
using Ctl = System.Windows.Forms.Control;

namespace Tests
{
    /// <summary>
    /// The PDF panel driven as Mainform drives it: the launcher's shared control, its panel in a host form's
    /// MediaDisplayPanel, Play(path, dbpath, bgplaying), then the toolbar window, the page boxes and the side pane.
    /// Books are small PDFs written here, read by the PDFium-backed engine stand-in.
    /// </summary>
    public class PDFTests : IDisposable
    {
        #region Host and helpers

        /// <summary>
        /// Runs once, before the class is first used. A value already present in the environment is
        /// left alone, so a configuration set outside the tests still applies.
        /// </summary>
        static PDFTests()
        {
            // Page turns play the flip sound through SoundPlayer. On a machine with no sound card Mono's player
            // spins for ever in a pool thread; an ALSA null device lets each sound end at once.
            if (Environment.GetEnvironmentVariable("ALSA_CONFIG_PATH") == null)
            {
                // The file sits in the shared temp directory, not the per-test one, and is
                // rewritten on each run. It routes the default playback device to a null sink.
                string alsa = Path.Combine(Path.GetTempPath(), "pdftests_asound.conf");
                File.WriteAllText(alsa, "pcm.!default { type null }\n");
                // The variable is changed for this process only, and before any test opens a book
                // that could play the flip sound.
                Environment.SetEnvironmentVariable("ALSA_CONFIG_PATH", alsa);
            }
        }

        /// <summary>
        /// Stands in for the application's main form. The panel is docked to fill it, and Open
        /// docks the PDF control to fill the panel, so the book gets the whole 900x700 window.
        /// </summary>
        class Host : Form
        {
            public Panel MediaDisplayPanel = new Panel();

            public Host()
            {
                // Manual start position makes the Location below take effect instead of a
                // system-chosen place.
                StartPosition = FormStartPosition.Manual;
                Location = new Point(10, 10);
                Size = new Size(900, 700);
                MediaDisplayPanel.Dock = DockStyle.Fill;
                Controls.Add(MediaDisplayPanel);
            }
        }

        /// <summary>
        /// Static, so one form serves every test; the constructor replaces it only once it has been
        /// disposed.
        /// </summary>
        static Host host;
        /// <summary>
        /// Filled by BackToMain with the panel's PDFError at each callback. Tests join it with
        /// commas, e.g. "errNone" after a normal exit. It is static, so the constructor empties it
        /// per test.
        /// </summary>
        static readonly List<PDFDisplayControlLauncher.eBookErrorCode> backToMain = new List<PDFDisplayControlLauncher.eBookErrorCode>();

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh directory, and
        /// books of the same name in different tests never clash.
        /// </summary>
        readonly string dir;

        public PDFTests()
        {
            // The "N" format gives 32 hex digits without hyphens, so the name is a valid path
            // part.
            dir = Path.Combine(Path.GetTempPath(), "pdftests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            UiThread.Run(() =>
            {
                // An earlier test may leave the host disposed; otherwise the same form is reused
                // and only shown again.
                if (host == null || host.IsDisposed)
                {
                    host = new Host();
                }
                host.Show();
                backToMain.Clear();
            });
        }

        public void Dispose()
        {
            UiThread.Run(() =>
            {
                // OpenForms is copied with ToList first, because closing a form removes it from
                // that collection during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (IsDialog(f))
                        f.Close();
                }
                // Parent is null after BackToMain has cleared the media panel, so Stop runs only
                // for a book still open in the host.
                if (Pdf.PDFDisplayPanel.Parent != null)
                    Pdf.Stop();
                // The full-screen view hides the host. A test that fails there would otherwise
                // leave the next test with a hidden host.
                if (!host.Visible)
                    host.Show();
                Pump(50);
            });
            // Only IOException is caught: a file still held open leaves the directory behind
            // without failing the test, while other exceptions still surface.
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        // The dialogs a failed test may leave open.
        static bool IsDialog(Form f)
        {
            // Message boxes, the pen's colour picker and the note manager are the forms the tests
            // open and close through WhenShown or directly.
            return f is MessageForm || f is ColorPickerControl || f is NoteManageControl;
        }

        static IPDFDisplayControl Pdf
        {
            // Each read calls the launcher's getter. The tests rely on it returning the same
            // control every time, as Open, Stop and the page accessors all go through it.
            get { return PDFDisplayControlLauncher.getPDFDisplayControl(); }
        }

        static IPDFControl Control
        {
            // The same object cast to the wider interface that exposes the rate menu and the
            // two-page and full-screen queries. The cast throws if the control does not implement
            // it.
            get { return (IPDFControl)Pdf; }
        }

        // Mainform.setupPDFComponent and the PDF branch of its play path.
        static void Open(string path)
        {
            // Order follows the host's setup: parent the panel, dock it, set the callbacks, then
            // Play.
            IPDFDisplayControl pdfcontrol = Pdf;
            host.MediaDisplayPanel.Controls.Add(pdfcontrol.PDFDisplayPanel);
            pdfcontrol.PDFDisplayPanel.Dock = DockStyle.Fill;
            // With no string lookup set, the identity lookup makes every UI string its own id.
            // That is why the rate menu items are found by texts such as "ORIGINAL_SIZE" and
            // "FIT_WIDTH".
            if (pdfcontrol.GetUIstring == null)
                pdfcontrol.GetUIstring = new PDFDisplayControlLauncher.GetUIdstring(id => id);
            pdfcontrol.mainform = host;
            // Failures and the Exit button reach the tests through this callback, which records
            // the error and empties the host panel.
            pdfcontrol.SwitchToMain = new PDFDisplayControlLauncher.BackToMain(BackToMain);
            pdfcontrol.Log = new PDFDisplayControlLauncher.SimpleDelegate(o => Console.WriteLine(o));
            host.MediaDisplayPanel.Visible = true;
            // dbpath is the book's folder with a trailing slash; /tmp/x/book.pdf gives /tmp/x/.
            // The false argument is bgplaying.
            pdfcontrol.Play(path, Path.GetDirectoryName(path) + "/", false);
            // The page, toolbar and side pane are read right after Open returns, so the pump runs
            // first.
            Pump(300);
        }

        // Mainform.PdfBackToMain / BackToMain: reads the panel's error and clears the media panel.
        static void BackToMain(bool hasmedia, string type, string rate, MenuItem item, bool bgplaying)
        {
            // PDFError is read during the callback. The missing-file test shows the panel reads
            // errNone again afterwards, so it cannot be read later.
            backToMain.Add(Pdf.PDFError);
            // Removing the panel sets its Parent to null, which is how Dispose knows not to call
            // Stop again.
            host.MediaDisplayPanel.Controls.Clear();
        }

        static PDFDisplayToolBar Toolbar
        {
            // The toolbar is a separate window owned by the host. LastOrDefault skips disposed
            // ones, so after a reopen the newest is used, and after Exit it is null.
            get { return host.OwnedForms.OfType<PDFDisplayToolBar>().LastOrDefault(f => !f.IsDisposed); }
        }

        /// <summary>
        /// Depth-first search in the Controls order of each level. A control whose name matches but
        /// whose type does not is passed over, and its children are still searched. Returns null
        /// when nothing matches.
        /// </summary>
        static T Find<T>(Ctl root, string name) where T : System.Windows.Forms.Control
        {
            foreach (Ctl c in root.Controls)
            {
                if (c.Name == name && c is T)
                    return (T)c;
                T found = Find<T>(c, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        static PictureBox Page1
        {
            // Reads the public Displaypage1 property of the panel's runtime type by reflection. If
            // that property does not exist, GetProperty yields null and the call throws.
            get { return (PictureBox)Pdf.PDFDisplayPanel.GetType().GetProperty("Displaypage1").GetValue(Pdf.PDFDisplayPanel); }
        }

        static PictureBox Page2
        {
            get { return (PictureBox)Pdf.PDFDisplayPanel.GetType().GetProperty("Displaypage2").GetValue(Pdf.PDFDisplayPanel); }
        }

        static Panel PDFpanel
        {
            // Searched by name on every access, so it follows the panel across a reopen or a
            // return from full screen.
            get { return Find<Panel>(Pdf.PDFDisplayPanel, "PDFpanel"); }
        }

        // Raises a control's protected On<Event> as the window system would.
        // The thumbnail strip re-centres itself once, a second after it is built; a book closed before that
        // leaves the panel's timer to find no thumbnails. Tests wait for it as a reader would.
        static bool ThumbsSettled()
        {
            // Both fields are private instance fields of the control's runtime type. The strip
            // counts as settled once it has been built and its centring timer exists and has
            // stopped.
            BindingFlags own = BindingFlags.Instance | BindingFlags.NonPublic;
            bool built = (bool)Pdf.GetType().GetField("IsThumbInitial", own).GetValue(Pdf);
            System.Windows.Forms.Timer focus = (System.Windows.Forms.Timer)Pdf.GetType().GetField("focusthumbtimer", own).GetValue(Pdf);
            return built && focus != null && !focus.Enabled;
        }

        /// <summary>
        /// Builds pointer arguments with wheel delta 0. Clicks default to 1; the drag and move
        /// helpers pass 0 for moves and 2 for double clicks.
        /// </summary>
        static MouseEventArgs M(MouseButtons button, int x, int y, int clicks = 1)
        {
            return new MouseEventArgs(button, clicks, x, y, 0);
        }

        // Clicks a button of the toolbar window.
        static void Press(string button)
        {
            // Find returns null for an unknown button name, and the call then throws.
            Find<Button>(Toolbar, button).PerformClick();
        }

        static void Key(System.Windows.Forms.TextBox box, string text)
        {
            // Sets the text first, as typing would, then raises Enter on the box. The page box and
            // the rate box both act on Enter.
            box.Text = text;
            Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Return));
        }

        // Counts the pixels that are clearly not white: the text the engine drew.
        static int InkPixels(Image image)
        {
            // Copies into a Bitmap so GetPixel works on any Image. Every second pixel in each
            // direction is sampled, so the count is about a quarter of the dark pixels. A 612x792
            // page gives 306x396 samples, and the tests ask for more than 50 dark ones.
            Bitmap b = new Bitmap(image);
            int ink = 0;
            for (int y = 0; y < b.Height; y += 2)
                for (int x = 0; x < b.Width; x += 2)
                    if (b.GetPixel(x, y).GetBrightness() < 0.5f)
                        ink++;
            // The copy is freed at once; tests call this in loops inside WaitFor.
            b.Dispose();
            return ink;
        }

        // Runs action when a form of type T is open during a modal loop (a timer on the UI thread).
        static void WhenShown<T>(Action<T> action) where T : Form
        {
            // A Forms timer ticks on the UI thread, and a modal ShowDialog keeps pumping messages,
            // so the tick runs while the dialog blocks the caller. Call it before the action that
            // opens the dialog. The timer stops and is disposed before action runs, so action runs
            // once, on the first visible form of type T.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form != null)
                {
                    timer.Stop();
                    timer.Dispose();
                    action(form);
                }
            };
            timer.Start();
        }

        // Picks the colour of the given swatch (1..9) when the pen's colour picker opens.
        static void Pick(int tag)
        {
            // The swatch row is the picker's first FlowLayoutPanel, and each swatch's Tag is cast
            // to int, so a non-int tag throws. Call this before the click that opens the picker.
            WhenShown<ColorPickerControl>(picker =>
            {
                FlowLayoutPanel swatches = picker.Controls.OfType<FlowLayoutPanel>().First();
                Ctl swatch = swatches.Controls.Cast<Ctl>().First(c => (int)c.Tag == tag);
                Raise(swatch, "OnMouseUp", M(MouseButtons.Left, 5, 5));
            });
        }

        /// <summary>
        /// One press, a single move straight to the end point and a release, all in the page's own
        /// coordinates. The pump then lets the page redraw the stroke.
        /// </summary>
        static void Drag(Ctl page, Point from, Point to)
        {
            Raise(page, "OnMouseDown", M(MouseButtons.Left, from.X, from.Y));
            Raise(page, "OnMouseMove", M(MouseButtons.Left, to.X, to.Y, 0));
            Raise(page, "OnMouseUp", M(MouseButtons.Left, to.X, to.Y));
            Pump(400);
        }

        // The bands of rows that hold ink: the text lines as drawn, top to bottom ({top, bottom}).
        static List<int[]> LineBands(Image image)
        {
            // Only the left half of each row is scanned, and a row counts as ink if any pixel
            // there has lightness below 0.5. The bottom value is the first blank row after a band.
            // A band running into the image's last row is never added. With the five 24 pt lines
            // at 100%, five bands come back.
            Bitmap b = new Bitmap(image);
            List<int[]> bands = new List<int[]>();
            int top = -1;
            for (int y = 0; y < b.Height; y++)
            {
                bool ink = false;
                for (int x = 0; x < b.Width / 2 && !ink; x++)
                    ink = b.GetPixel(x, y).GetBrightness() < 0.5f;
                if (ink && top < 0)
                    top = y;
                if (!ink && top >= 0)
                {
                    bands.Add(new[] { top, y });
                    top = -1;
                }
            }
            b.Dispose();
            return bands;
        }

        static int Mid(int[] band)
        {
            // Integer midpoint; {100, 121} gives 110.
            return (band[0] + band[1]) / 2;
        }

        static List<UserRectangle> Highlights()
        {
            // Highlights are UserRectangle children of the first page box; hidden ones are
            // ignored.
            return Page1.Controls.OfType<UserRectangle>().Where(r => r.Visible).ToList();
        }

        static List<PictureBox> NoteIcons()
        {
            // Other picture boxes on the page may carry the same Note in Tag. Matching NoteIcon
            // against the box keeps just the icon itself.
            return Page1.Controls.OfType<PictureBox>().Where(p => p.Tag is Note && ((Note)p.Tag).NoteIcon == p && p.Visible).ToList();
        }

        static NoteControl Editor()
        {
            // SingleOrDefault returns null when no editor is visible, and throws if more than one
            // is.
            return PDFpanel.Controls.OfType<NoteControl>().SingleOrDefault(n => n.Visible);
        }

        /// <summary>A note as a user adds one: the Note button, a click on the page, the text, Confirm.</summary>
        static void AddNote(int x, int y, string text)
        {
            // The Note button arms the pen, the click on the page opens the editor there, and
            // Confirm stores the text. If the click opened no editor, Editor() is null and the
            // next line throws.
            Toolbar.BtnNote.PerformClick();
            Raise(Page1, "OnMouseUp", M(MouseButtons.Left, x, y));
            Editor().Notetb.Text = text;
            Raise(Editor().ConfirmBt, "OnMouseUp", M(MouseButtons.Left, 2, 2));
        }

        /// <summary>
        /// A small PDF: pages of Helvetica text lines (24 pt, 40 pt apart, from 72,720 down) on US-letter pages,
        /// with one outline entry per page when outline is set ("Chapter n"; from chapter 2 on with a child
        /// "Section n.1" on the same page). bottomUp draws the lines in reverse order, the last line first.
        /// </summary>
        static void MakePdf(string path, int pages, int lines, bool outline, bool bottomUp = false)
        {
            // Object numbers are index+1. 1 is the catalog, 2 the page tree, 3 the font; page p is
            // 4+2p and its content stream is 5+2p. For 4 pages that gives pages 4, 6, 8, 10,
            // streams 5, 7, 9, 11, outline root 12, chapters 13..16 and sections 17..19.
            List<string> objs = new List<string>();
            int firstPage = 4;
            int outRoot = firstPage + 2 * pages;
            // The catalog names an outline only when one is asked for, so a plain book has no
            // contents tree of its own.
            objs.Add("<< /Type /Catalog /Pages 2 0 R" + (outline ? " /Outlines " + outRoot + " 0 R" : "") + " >>");
            objs.Add("<< /Type /Pages /Kids [" + string.Join(" ", Enumerable.Range(0, pages).Select(i => (firstPage + 2 * i) + " 0 R")) + "] /Count " + pages + " >>");
            objs.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>");
            for (int p = 0; p < pages; p++)
            {
                StringBuilder c = new StringBuilder("BT /F1 24 Tf");
                for (int n = 0; n < lines; n++)
                {
                    // bottomUp changes only the order of the drawing operators. Each line keeps
                    // its position, so the rendered page looks the same.
                    int l = bottomUp ? lines - 1 - n : n;
                    c.Append(" 1 0 0 1 72 " + (720 - 40 * l) + " Tm (Page " + (p + 1) + " line " + (l + 1) + " of the book) Tj");
                }
                c.Append(" ET");
                objs.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (firstPage + 2 * p + 1) + " 0 R >>");
                // Length counts characters; the file is written as ASCII, so that equals the
                // stream's byte length.
                objs.Add("<< /Length " + c.Length + " >>\nstream\n" + c + "\nendstream");
            }
            if (outline)
            {
                // Top-level items outRoot+1 .. outRoot+pages, then the children of items 2.. .
                int top = outRoot + 1, child = outRoot + 1 + pages;
                // The root's Count is the number of top-level items only, one per page.
                objs.Add("<< /Type /Outlines /First " + top + " 0 R /Last " + (top + pages - 1) + " 0 R /Count " + pages + " >>");
                for (int i = 0; i < pages; i++)
                {
                    string s = "<< /Title (Chapter " + (i + 1) + ") /Parent " + outRoot + " 0 R /Dest [" + (firstPage + 2 * i) + " 0 R /Fit]";
                    // Chapter i+1 (i > 0) has one child, object child+i-1. With 4 pages, Chapter 2
                    // gets object 17, Section 2.1.
                    if (i > 0) s += " /First " + (child + i - 1) + " 0 R /Last " + (child + i - 1) + " 0 R /Count 1";
                    if (i > 0) s += " /Prev " + (top + i - 1) + " 0 R";
                    if (i < pages - 1) s += " /Next " + (top + i + 1) + " 0 R";
                    objs.Add(s + " >>");
                }
                for (int i = 1; i < pages; i++)
                    objs.Add("<< /Title (Section " + (i + 1) + ".1) /Parent " + (top + i) + " 0 R /Dest [" + (firstPage + 2 * i) + " 0 R /Fit] >>");
            }
            StringBuilder b = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objs.Count; i++)
            {
                // Each offset is taken before the object is appended. StringBuilder length equals
                // the byte offset because every character is one ASCII byte.
                offsets.Add(b.Length);
                b.Append((i + 1) + " 0 obj\n" + objs[i] + "\nendobj\n");
            }
            int xref = b.Length;
            // Entry 0 is the standard free head with generation 65535. Each entry that follows is
            // exactly 20 bytes, as the format requires.
            b.Append("xref\n0 " + (objs.Count + 1) + "\n0000000000 65535 f \n");
            foreach (int o in offsets)
                b.Append(o.ToString("D10") + " 00000 n \n");
            // Size counts object 0 as well. startxref holds the offset of the "xref" keyword
            // recorded above.
            b.Append("trailer\n<< /Size " + (objs.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            // ASCII keeps one byte per character, which the offsets and stream lengths above
            // depend on.
            File.WriteAllText(path, b.ToString(), Encoding.ASCII);
        }

        /// <summary>
        /// The default book has 4 pages of 5 lines each with an outline, written to this test's
        /// directory.
        /// </summary>
        string Book(string name = "book.pdf", int pages = 4, int lines = 5, bool outline = true)
        {
            string path = Path.Combine(dir, name);
            MakePdf(path, pages, lines, outline);
            return path;
        }

        #endregion

        #region jobs

        [Fact]
        public void OpenRendersFirstPageAndShowsPageBox()
        {
            string path = Book();
            UiThread.Run(() =>
            {
                Open(path);
                Assert.NotNull(Page1.Image);
                Assert.True(InkPixels(Page1.Image) > 50, "page 1 has text drawn");
                // The page box reads "current / count".
                Assert.Equal("1 / 4", Toolbar.TBPageNumber.Text);
                Assert.True(Toolbar.Visible);
                Assert.Empty(backToMain);
            });
        }

        [Fact]
        public void SavedNoteKeepsItsCommasAndADamagedSidecarIsNotOverwritten()
        {
            string path = Book();
            // The panel keeps notes, highlights and the reading position in this sidecar, which
            // shares the book's name.
            string gba = Path.ChangeExtension(path, ".gba");
            UiThread.Run(() =>
            {
                Open(path);
                AddNote(150, 150, "one, two, three");
                // Stop writes the sidecar, so the reopen reads the note back from disk.
                Pdf.Stop();
                Open(path);
                Assert.Equal("one, two, three", ((Note)NoteIcons().Single().Tag).NoteContent.Text);
                Pdf.Stop();
            });
            // A repeated plain tag ahead of the note: the note cannot be read, and stays on disk.
            File.WriteAllText(gba, File.ReadAllText(gba).Replace("<properties>", "<properties><RT>1</RT><RT>2</RT>"));
            // The book is opened and stopped again over the edited sidecar; the final check is
            // made after the panel has had the chance to write it.
            UiThread.Run(() =>
            {
                Open(path);
                Pdf.Stop();
            });
            Assert.Contains("one, two, three", File.ReadAllText(gba));
        }

        [Fact]
        public void EditorFollowsItsNoteAsOthersAreDeletedAndADraggedIconStaysOnTheScrolledPage()
        {
            string path = Book();
            UiThread.Run(() =>
            {
                Open(path);
                for (int i = 0; i < 4; i++)
                    AddNote(60 + 60 * i, 100, "note " + i);
                // Sorting by the integer Tag gives the notes in the order they were added.
                List<Note> notes = NoteIcons().Select(p => (Note)p.Tag).OrderBy(n => (int)n.Tag).ToList();
                // The editor is open on the last note while two notes are deleted from their icons ...
                Raise(notes[3].Notebmp, "OnMouseEnter", EventArgs.Empty);
                Raise(notes[3].Notebmp, "OnMouseDoubleClick", M(MouseButtons.Left, 5, 40, 2));
                for (int i = 0; i < 2; i++)
                {
                    // Armed before each right click, which opens a confirmation; result true
                    // accepts the delete.
                    WhenShown<MessageForm>(f => { f.result = true; f.Close(); });
                    Raise(notes[i].NoteIcon, "OnMouseUp", M(MouseButtons.Right, 3, 3));
                }
                // With two notes removed, the open editor must still be bound to the fourth.
                Assert.Equal(notes[3].Tag, Editor().Tag);
                // ... and one more from the manager.
                Raise(Editor().ManageBt, "OnMouseUp", M(MouseButtons.Left, 2, 2));
                NoteManageControl manager = Application.OpenForms.OfType<NoteManageControl>().Single();
                object first = Find<DataGridView>(manager, "notetable").Rows[0].DataBoundItem;
                // The grid rows are bound to objects with an IsSelected property; selecting the
                // first row by reflection marks the third note for the Delete button.
                first.GetType().GetProperty("IsSelected").SetValue(first, true);
                Raise(manager.DeleteBt, "OnMouseUp", M(MouseButtons.Left, 2, 2));
                manager.Close();
                // With three of the four notes gone, the survivor's Tag has become 0, and the
                // editor's Tag has followed it.
                Assert.Equal(0, notes[3].Tag);
                Assert.Equal(notes[3].Tag, Editor().Tag);
                Raise(Editor().ConfirmBt, "OnMouseUp", M(MouseButtons.Left, 2, 2));

                // Scrolled down, the icon dragged above the page's top edge stays 10 pixels inside it.
                PDFpanel.AutoScrollPosition = new Point(0, 150);
                Assert.True(PDFpanel.AutoScrollPosition.Y < -100);
                PictureBox icon = notes[3].NoteIcon;
                Raise(icon, "OnMouseDown", M(MouseButtons.Left, 5, 5));
                // Moving 125 pixels above the press point carries the icon past the page's top
                // edge.
                Raise(icon, "OnMouseMove", M(MouseButtons.Left, 5, -125, 0));
                Raise(icon, "OnMouseUp", M(MouseButtons.Left, 5, -125));
                Assert.Equal(10, icon.Top);
            });
        }

        [Fact]
        public void PagesTurnByButtonsTypedNumberKeysAndEdgeClicks()
        {
            string path = Book();
            UiThread.Run(() =>
            {
                Open(path);
                PDFDisplayToolBar bar = Toolbar;
                Func<string> page = () => bar.TBPageNumber.Text;
                Press("BtnNextPage");
                Assert.Equal("2 / 4", page());
                Press("BtnPreviousPage");
                Assert.Equal("1 / 4", page());
                Press("BtnLastPage");
                Assert.Equal("4 / 4", page());
                Press("BtnFirstPage");
                Assert.Equal("1 / 4", page());
                // Typing a number and pressing Enter jumps straight to that page.
                Key(bar.TBPageNumber, "3");
                Assert.Equal("3 / 4", page());
                Raise(PDFpanel, "OnPreviewKeyDown", new PreviewKeyDownEventArgs(Keys.PageDown));
                Assert.Equal("4 / 4", page());
                Raise(PDFpanel, "OnPreviewKeyDown", new PreviewKeyDownEventArgs(Keys.PageUp));
                Assert.Equal("3 / 4", page());
                // A click 2 pixels from the panel's left edge turns back a page, and one 2 pixels
                // from the right edge turns forward.
                Raise(PDFpanel, "OnMouseClick", M(MouseButtons.Left, 2, 100));
                Assert.Equal("2 / 4", page());
                Raise(PDFpanel, "OnMouseClick", M(MouseButtons.Left, PDFpanel.Width - 2, 100));
                Assert.Equal("3 / 4", page());
                Assert.True(InkPixels(Page1.Image) > 50);
            });
        }

        [Fact]
        public void ZoomStepsRateMenuAndTwoPageView()
        {
            string path = Book();
            UiThread.Run(() =>
            {
                Open(path);
                PDFDisplayToolBar bar = Toolbar;
                // The rate menu the toolbar's drop button shows; a page already shown is drawn again by the
                // panel's timer at the new rate.
                Action<string> menu = text => Control.GetRateMenu().MenuItems.Cast<MenuItem>().First(m => m.Text == text).PerformClick();
                // The page is 612 points wide, so 100% draws 612 pixels, 150% draws 918, 50% draws
                // 306 and 75% draws 459. Redraws come from a timer, hence the wait of up to 20 s.
                Func<int, bool> width = w => WaitFor(() => Page1.Image != null && Page1.Image.Width == w, 20000);
                menu("100%");
                Assert.Equal("100.0%", bar.tbRate.Text);
                Assert.True(width(612));
                Press("BtnZoomIn");
                Assert.Equal("150.0%", bar.tbRate.Text);
                Assert.True(width(918));
                // Two steps down from 150% pass 100% and stop at 50%.
                Press("BtnZoomOut");
                Press("BtnZoomOut");
                Assert.Equal("50.0%", bar.tbRate.Text);
                Assert.True(width(306));
                menu("ORIGINAL_SIZE");
                Assert.Equal("100.0%", bar.tbRate.Text);
                Assert.True(width(612));
                menu("FIT_SINGLE_PAGE");
                // Fitting allows a gap of up to 60 pixels below the panel's height.
                Assert.True(WaitFor(() => Page1.Image.Height <= PDFpanel.Height && Page1.Image.Height > PDFpanel.Height - 60, 20000), "the whole page fits the panel");
                menu("FIT_WIDTH");
                Assert.True(WaitFor(() => Page1.Image.Width <= PDFpanel.Width && Page1.Image.Width > PDFpanel.Width - 60, 20000), "the page fits the width");
                Key(bar.tbRate, "75");
                Assert.True(width(459));

                bar.BtnPageView.PerformClick();
                Assert.True(Control.GetIsTwopage());
                Assert.True(Page2.Visible);
                // Spreads are 1-2, 3-4: the next page after the first spread is 3.
                Press("BtnNextPage");
                Assert.Equal("3 / 4", bar.TBPageNumber.Text);
                // In two-page view the right page is drawn into the second box; its ink is waited
                // for.
                Assert.True(WaitFor(() => Page2.Image != null && InkPixels(Page2.Image) > 20, 20000), "the right page is drawn");
                bar.BtnPageView.PerformClick();
                Assert.False(Control.GetIsTwopage());
                Assert.False(Page2.Visible);
            });
        }

        [Fact]
        public void ThumbnailsAndContentsTreeShowTheChosenPage()
        {
            string path = Book();
            UiThread.Run(() =>
            {
                Open(path);
                Press("BtnThumbnail");
                FlowLayoutPanel thumbs = Find<FlowLayoutPanel>(Pdf.PDFDisplayPanel, "thumbPanel");
                // Thumbnails are built in the background, so the count and the settled strip are
                // awaited before clicking.
                Assert.True(WaitFor(() => thumbs.Controls.Count == 4 && ThumbsSettled(), 20000), "one thumbnail per page");
                // Each viewer's Tag is its one-based page number.
                ImageViewer third = thumbs.Controls.Cast<ImageViewer>().First(v => (int)v.Tag == 3);
                Assert.True(WaitFor(() => third.Image != null && InkPixels(third.Image) > 5, 20000), "the thumbnail is rendered");
                Raise(third, "OnClick", EventArgs.Empty);
                Assert.Equal("3 / 4", Toolbar.TBPageNumber.Text);

                TabControl tabs = Find<TabControl>(Pdf.PDFDisplayPanel, "tabControl1");
                tabs.SelectedIndex = 1;
                Pump(100);
                TreeView tree = Find<TreeView>(Pdf.PDFDisplayPanel, "contentsView");
                // Top-level nodes follow the outline. Chapter 1 has no child because sections
                // start at chapter 2.
                Assert.Equal(new[] { "Chapter 1", "Chapter 2", "Chapter 3", "Chapter 4" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Empty(tree.Nodes[0].Nodes);
                Assert.Equal("Section 2.1", tree.Nodes[1].Nodes[0].Text);
                // On the contents tab the tree selects the node of the current page, here page 3.
                Assert.Same(tree.Nodes[2], tree.SelectedNode);
                // Setting SelectedNode in code is enough to turn the page.
                tree.SelectedNode = tree.Nodes[1];
                Assert.Equal("2 / 4", Toolbar.TBPageNumber.Text);
                tree.SelectedNode = tree.Nodes[3];
                Assert.Equal("4 / 4", Toolbar.TBPageNumber.Text);
                Assert.True(InkPixels(Page1.Image) > 50);
                tabs.SelectedIndex = 0;
                // The second press closes the side pane again before the test ends.
                Press("BtnThumbnail");
            });
        }

        [Fact]
        public void ContentsTreeWithoutOutlineHasOneNodePerPage()
        {
            string path = Book("plain.pdf", 3, 2, false);
            UiThread.Run(() =>
            {
                Open(path);
                TabControl tabs = Find<TabControl>(Pdf.PDFDisplayPanel, "tabControl1");
                tabs.SelectedIndex = 1;
                Press("BtnThumbnail");
                TreeView tree = Find<TreeView>(Pdf.PDFDisplayPanel, "contentsView");
                // Without an outline the tree lists the pages, one "Page n" node each.
                Assert.Equal(new[] { "Page 1", "Page 2", "Page 3" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                tree.SelectedNode = tree.Nodes[2];
                Assert.Equal("3 / 3", Toolbar.TBPageNumber.Text);
                // Back on the thumbnail tab, whose strip is then built, as the next book expects.
                tabs.SelectedIndex = 0;
                Assert.True(WaitFor(() => Find<FlowLayoutPanel>(Pdf.PDFDisplayPanel, "thumbPanel").Controls.Count == 3 && ThumbsSettled(), 20000));
                Press("BtnThumbnail");
            });
        }

        [Fact]
        public void FullScreenAndBack()
        {
            string path = Book();
            UiThread.Run(() =>
            {
                Open(path);
                // The full-screen button is driven through OnMouseClick, not PerformClick.
                Raise(Find<Button>(Toolbar, "BtnFullScreen"), "OnMouseClick", M(MouseButtons.Left, 3, 3));
                Pump(100);
                PDFForm form = Application.OpenForms.OfType<PDFForm>().Single(f => f.Visible);
                Assert.True(Control.GetIsFullscreen());
                Assert.False(host.Visible);
                Assert.Same(form, Page1.Parent);
                Assert.True(InkPixels(Page1.Image) > 50);
                // Escape on the full-screen form leaves it.
                typeof(PDFForm).GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { new Message(), Keys.Escape });
                Pump(100);
                Assert.False(Control.GetIsFullscreen());
                Assert.True(host.Visible);
                Assert.False(form.Visible);
                // The first page box moves back from the full-screen form into the panel.
                Assert.Same(PDFpanel, Page1.Parent);
            });
        }

        [Fact]
        public void HighlightIsDrawnSavedShownAgainAndDeleted()
        {
            string path = Book();
            string gba = Path.ChangeExtension(path, ".gba");
            UiThread.Run(() =>
            {
                Open(path);
                // Armed before the highlight button, which opens the picker; swatch 5 is expected
                // to give translucent yellow.
                Pick(5);
                Toolbar.BtnHighLight.PerformClick();
                List<int[]> lines = LineBands(Page1.Image);
                Assert.Equal(5, lines.Count);
                // A stroke from the second line to the fourth marks three lines, one rectangle per
                // line.
                Drag(Page1, new Point(120, Mid(lines[1])), new Point(300, Mid(lines[3])));
                Assert.Equal(3, Highlights().Count);
                Assert.All(Highlights(), r => Assert.Equal(Color.FromArgb(100, Color.Yellow), r.BackColor));
                // The first rectangle lies within 4 pixels of the second line's centre.
                Assert.InRange(Mid(new[] { Highlights()[0].Top, Highlights()[0].Bottom }), Mid(lines[1]) - 4, Mid(lines[1]) + 4);
                Pdf.Stop();
            });
            // Checked outside the UI call, after Stop has written the sidecar.
            Assert.Contains("<HL>", File.ReadAllText(gba));
            UiThread.Run(() =>
            {
                Open(path);
                List<UserRectangle> shown = Highlights();
                Assert.Equal(3, shown.Count);
                Raise(shown[1], "OnMouseEnter", EventArgs.Empty);
                WhenShown<MessageForm>(f => { f.result = true; f.Close(); });
                // Deleting one rectangle removes all three, the whole stroke, as the empty list
                // below shows.
                Raise(shown[1], "OnMouseUp", M(MouseButtons.Right, 3, 3));
                Assert.Empty(Highlights());
                Pdf.Stop();
            });
            Assert.DoesNotContain("<HL>", File.ReadAllText(gba));
        }

        [Fact]
        public void NoteIsAddedEditedMovedListedSavedAndDeleted()
        {
            string path = Book();
            string gba = Path.ChangeExtension(path, ".gba");
            UiThread.Run(() =>
            {
                Open(path);
                AddNote(150, 150, "first words");
                // Confirm closes the editor.
                Assert.Null(Editor());
                PictureBox icon = NoteIcons().Single();
                Note note = (Note)icon.Tag;
                Assert.Equal("first words", note.NoteContent.Text);

                // Edit: a double click on the note's picture opens the editor with its text.
                Raise(note.Notebmp, "OnMouseEnter", EventArgs.Empty);
                Raise(note.Notebmp, "OnMouseDoubleClick", M(MouseButtons.Left, 5, 40, 2));
                Assert.Equal("first words", Editor().Notetb.Text);
                Editor().Notetb.Text = "edited, words";
                Raise(Editor().ConfirmBt, "OnMouseUp", M(MouseButtons.Left, 2, 2));
                Assert.Equal("edited, words", note.NoteContent.Text);

                Point before = icon.Location;
                Raise(icon, "OnMouseDown", M(MouseButtons.Left, 5, 5));
                Raise(icon, "OnMouseMove", M(MouseButtons.Left, 65, 45, 0));
                Raise(icon, "OnMouseUp", M(MouseButtons.Left, 65, 45));
                // The icon moves by the pointer's travel, (5,5) to (65,45), so +60, +40.
                Assert.Equal(new Point(before.X + 60, before.Y + 40), icon.Location);

                // The manager, from the editor's button, lists the note with its time and page.
                Raise(note.Notebmp, "OnMouseEnter", EventArgs.Empty);
                Raise(note.Notebmp, "OnMouseDoubleClick", M(MouseButtons.Left, 5, 40, 2));
                Raise(Editor().ManageBt, "OnMouseUp", M(MouseButtons.Left, 2, 2));
                NoteManageControl manager = Application.OpenForms.OfType<NoteManageControl>().Single();
                DataGridView grid = Find<DataGridView>(manager, "notetable");
                Assert.Single(grid.Rows.Cast<DataGridViewRow>());
                // Cell 1 holds the time as two digits, a colon and two digits; cell 2 the page
                // number as text; cell 3 the note's text.
                Assert.Matches(@"^\d\d:\d\d$", grid.Rows[0].Cells[1].Value.ToString());
                Assert.Equal("1", grid.Rows[0].Cells[2].Value);
                Assert.Equal("edited, words", grid.Rows[0].Cells[3].Value);
                manager.Close();
                Raise(Editor().ConfirmBt, "OnMouseUp", M(MouseButtons.Left, 2, 2));
                Pdf.Stop();
                Assert.Contains("edited, words", File.ReadAllText(gba));

                Open(path);
                icon = NoteIcons().Single();
                Assert.Equal("edited, words", ((Note)icon.Tag).NoteContent.Text);
                // After a reopen the icon's left edge may shift by up to 5 pixels from where it
                // was dropped.
                Assert.InRange(icon.Left, before.X + 55, before.X + 65);
                WhenShown<MessageForm>(f => { f.result = true; f.Close(); });
                Raise(icon, "OnMouseUp", M(MouseButtons.Right, 3, 3));
                Assert.Empty(NoteIcons());
                Pdf.Stop();
            });
            Assert.DoesNotContain("edited, words", File.ReadAllText(gba));
        }

        [Fact]
        public void StopSavesThePageReachedAndReopeningResumesThere()
        {
            string path = Book();
            UiThread.Run(() =>
            {
                Open(path);
                Press("BtnNextPage");
                Press("BtnNextPage");
                // Exit ends the book through the host's callback, not through a direct Stop.
                Press("Exit");
                Assert.Equal("errNone", string.Join(",", backToMain));
                Assert.Empty(host.MediaDisplayPanel.Controls);
                Assert.Null(Toolbar);
            });
            // Two page turns from page 1 leave page 3, which is stored in the sidecar's RP
            // element.
            Assert.Contains("<RP>3</RP>", File.ReadAllText(Path.ChangeExtension(path, ".gba")));
            UiThread.Run(() =>
            {
                Open(path);
                Assert.Equal("3 / 4", Toolbar.TBPageNumber.Text);
                Assert.True(InkPixels(Page1.Image) > 50);
            });
        }

        [Fact]
        public void DamagedMissingOrProtectedFileSetsPDFErrorAndReturnsToHost()
        {
            string damaged = Path.Combine(dir, "damaged.pdf");
            // The header is valid but the body is not, so the engine cannot open the file.
            File.WriteAllText(damaged, "%PDF-1.4\nthis is not a PDF body\n");
            // A valid one-page PDF that differs only in its .geb extension.
            string geb = Path.Combine(dir, "book.geb");
            MakePdf(geb, 1, 1, false);
            UiThread.Run(() =>
            {
                Open(damaged);
                Open(Path.Combine(dir, "missing.pdf"));
                // A damaged or missing file leaves the card error at 0.
                Assert.Equal(0, Pdf.GetSAErrorCode());
                // A protected book stays refused, with the card's "no permission" error until the host resets it.
                Open(geb);
                Assert.Equal("errOpenFile,errOpenFile,errOpenFile", string.Join(",", backToMain));
                Assert.Empty(host.MediaDisplayPanel.Controls);
                // Each failure reported errOpenFile during its callback; PDFError reads errNone
                // again once the callback is done.
                Assert.Equal(PDFDisplayControlLauncher.eBookErrorCode.errNone, Pdf.PDFError);
                Assert.Equal(0x04, Pdf.GetSAErrorCode());
                Pdf.ResetSAErrorcode();
                Assert.Equal(0, Pdf.GetSAErrorCode());
            });
        }

        #endregion

        #region rules the jobs rest on

        [Fact]
        public void HighlightNeedsAPenAndCoversEveryLineEvenWhenTheTextIsStoredBottomUp()
        {
            string path = Path.Combine(dir, "reversed.pdf");
            MakePdf(path, 2, 5, false, true);
            UiThread.Run(() =>
            {
                Open(path);
                List<int[]> lines = LineBands(Page1.Image);
                // The picker closed without a colour leaves the pen off: a drag marks nothing.
                WhenShown<ColorPickerControl>(f => f.Close());
                Toolbar.BtnHighLight.PerformClick();
                Assert.False(Toolbar.Ishighlight);
                Drag(Page1, new Point(120, Mid(lines[0])), new Point(300, Mid(lines[2])));
                Assert.Empty(Highlights());
                // Lines stored last-first are numbered from the bottom; the stroke still covers all three.
                Pick(2);
                Toolbar.BtnHighLight.PerformClick();
                // The same three screen lines are dragged over. Their text is stored last line
                // first, but the stroke still marks all three.
                Drag(Page1, new Point(120, Mid(lines[0])), new Point(300, Mid(lines[2])));
                Assert.Equal(3, Highlights().Count);
                Assert.Equal(Color.FromArgb(100, Color.Red), Highlights()[0].BackColor);
            });
        }

        #endregion

        #region mended faults

        [Fact]
        public void ZoomOutFromARateBetweenStepsGoesToTheNextLowerStep()
        {
            string path = Book();
            UiThread.Run(() =>
            {
                Open(path);
                // Each pair is a typed rate and the rate expected after one zoom-out step: 75 goes
                // to 50, 125 to 100, 175 to 150.
                foreach (string[] step in new[] { new[] { "75", "50.0%" }, new[] { "125", "100.0%" }, new[] { "175", "150.0%" } })
                {
                    Key(Toolbar.tbRate, step[0]);
                    Press("BtnZoomOut");
                    Assert.Equal(step[1], Toolbar.tbRate.Text);
                }
            });
        }

        [Fact]
        public void PlayByPathAloneAfterStopShowsThePage()
        {
            string path = Book();
            UiThread.Run(() =>
            {
                Open(path);
                Pdf.Stop();
                // Stop clears the page box.
                Assert.Null(Page1.Image);
                // The one-argument Play of the wider interface, with no folder or flag given.
                Control.Play(path);
                Assert.True(Page1.Image != null && InkPixels(Page1.Image) > 50, "the page is shown");
                Pdf.Stop();
            });
        }

        [Fact]
        public void ContentsTreeFindsAChapterAfterTheSectionsOfTheFirstOne()
        {
            // Chapter 1 is given a section, the one on page 2 (same-length edit keeps the offsets).
            string path = Book();
            // Both strings are 14 characters long ("/Parent 12 0 R" and "/First 17 0 R "), so
            // every xref offset still holds. Chapter 1 (object 13) gains Section 2.1 (object 17)
            // as its first child. Object 17 still names chapter 2 as its parent, and chapter 1 now
            // has no Parent, Last or Count.
            File.WriteAllText(path, File.ReadAllText(path).Replace("(Chapter 1) /Parent 12 0 R", "(Chapter 1) /First 17 0 R "), Encoding.ASCII);
            UiThread.Run(() =>
            {
                Open(path);
                Press("BtnNextPage");
                Press("BtnNextPage");
                TabControl tabs = Find<TabControl>(Pdf.PDFDisplayPanel, "tabControl1");
                tabs.SelectedIndex = 1;
                Press("BtnThumbnail");
                TreeView tree = Find<TreeView>(Pdf.PDFDisplayPanel, "contentsView");
                // The section now hangs under chapter 1.
                Assert.Equal("Section 2.1", tree.Nodes[0].Nodes[0].Text);
                // On page 3 the tree still finds chapter 3, past the section listed under chapter
                // 1.
                Assert.Same(tree.Nodes[2], tree.SelectedNode);
                Press("BtnNextPage");
                Assert.Same(tree.Nodes[3], tree.SelectedNode);
                tabs.SelectedIndex = 0;
                Assert.True(WaitFor(() => Find<FlowLayoutPanel>(Pdf.PDFDisplayPanel, "thumbPanel").Controls.Count == 4 && ThumbsSettled(), 20000));
                Press("BtnThumbnail");
            });
        }

        [Fact]
        public void ThumbnailsRenderUnderCrossThreadChecksAndCloseWithTheBook()
        {
            // A debugger turns the check on; the worker must not touch a viewer from its own thread.
            string path = Book();
            UiThread.Run(() =>
            {
                // The setting is static and process-wide; while it is on, touching a control from
                // a thread other than its creator throws. The finally block turns it off so later
                // tests run without it.
                System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = true;
                try
                {
                    Open(path);
                    Press("BtnThumbnail");
                    FlowLayoutPanel thumbs = Find<FlowLayoutPanel>(Pdf.PDFDisplayPanel, "thumbPanel");
                    Assert.True(WaitFor(() => thumbs.Controls.Count == 4 && ThumbsSettled(), 20000), "one thumbnail per page");
                    List<ImageViewer> viewers = thumbs.Controls.Cast<ImageViewer>().ToList();
                    Assert.True(WaitFor(() => viewers.All(v => v.Image != null && InkPixels(v.Image) > 5), 20000), "the thumbnails are rendered");
                    // The panel gets time to settle before Stop closes the book.
                    Pump(300);
                    Pdf.Stop();
                    // Stop disposes every thumbnail viewer along with the book.
                    Assert.All(viewers, v => Assert.True(v.IsDisposed));
                }
                finally
                {
                    System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
                }
            });
        }

        #endregion
    }
}
