/*
 * Drives the main window from start to close on the tests' UI thread. Each test writes small
 * sample files into its own temp folder, saves a library through the program's Datainfo, and calls
 * Start to show a fresh Mainform. It then clicks covers and buttons by invoking their protected
 * mouse handlers through reflection. A Dialogs timer closes each visible modal form, recording its
 * type name and texts and answering MessageForm with Answer, so the assertions can read what the
 * user would have been asked. The panel launchers keep one control each for the whole process, so
 * ForgetHandlers clears their handlers and errors before every window and again in Dispose, and
 * CloseForm takes those controls out of the window before it closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using com.briveria.EpubDisplayPanel;
using com.briveria.FlashDisplayPanel;
using com.briveria.MovieDisplayPanel;
using com.briveria.MusicDisplayPanel;
using com.briveria.PDFDisplayPanel;
using com.briveria.player;
using com.briveria.Utility;
using Data;
using Xunit;
using static Tests.UiThread;
using FlashControl = com.briveria.FlashDisplayPanel.IDisplayControl;
using MovieControl = com.briveria.MovieDisplayPanel.IDisplayControl;

namespace Tests
{
    /// <summary>
    /// The main program (GaldaRia) driven as a user drives it: a saved library (data.bin written with the program's
    /// own Datainfo where the program keeps it), the Mainform shown on the tests' one UI thread, its covers and
    /// buttons clicked, its modal questions answered by a timer. The card check stays refused, so every run starts behind it.
    /// </summary>
    public class MainTests : IDisposable
    {
        #region Set-up, helpers and sample files

        readonly string dir;
        /// <summary>
        /// Values saved by the constructor and restored in Dispose: the thread's culture and the
        /// synchronization context that Start replaces.
        /// </summary>
        CultureInfo culture;
        SynchronizationContext context;
        /// <summary>
        /// The window of the current test, closed in Dispose if a test left it open; dialogs is
        /// created by the first Start.
        /// </summary>
        Mainform form;
        Dialogs dialogs;

        public MainTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "maintests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            UiThread.Run(() =>
            {
                // No saved library: data.bin where the program itself looks for it.
                File.Delete(Get<string>(new Datainfo(), "DATA_BIN_PATH"));
                culture = Thread.CurrentThread.CurrentCulture;
                // en-US makes the expected texts, such as the update label and the delete
                // question, come from the English table.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                context = SynchronizationContext.Current;
                // Debug output stays off unless a test turns it on, so the log window and the LOG
                // file appear only where they are checked.
                UserDebug(false);
                PanelsFound();
            });
        }

        public void Dispose()
        {
            UiThread.Run(() =>
            {
                if (form != null && !form.IsDisposed)
                    CloseForm(form);
                if (dialogs != null)
                    dialogs.Dispose();
                ForgetHandlers();       // the shared controls outlive the window: no handlers of a closed one
                Thread.CurrentThread.CurrentCulture = culture;
                UserDebug(false);
                // Start installs a WindowsFormsSynchronizationContext; the one captured at
                // construction is put back.
                SynchronizationContext.SetSynchronizationContext(context);
            });
            // Any failure to delete the temp folder is ignored.
            try { Directory.Delete(dir, true); } catch (Exception) { }
        }

        /// <summary>Answers every modal dialog the main window opens, and notes what it said.</summary>
        sealed class Dialogs : IDisposable
        {
            public readonly List<string> Seen = new List<string>();
            public bool Answer;
            /// <summary>
            /// While set, ticks leave dialogs open; the error test uses this to keep the first
            /// dialog up.
            /// </summary>
            public bool Hold;
            readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

            public Dialogs()
            {
                // A Forms timer ticks on the UI thread, including inside a modal dialog's own
                // message loop, which is how a dialog shown with ShowDialog gets closed here while
                // the test is blocked on it.
                timer.Interval = 50;
                timer.Tick += (s, e) =>
                {
                    if (Hold)
                        return;
                    // A copy is iterated because closing a form changes Application.OpenForms.
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        // Non-modal windows, such as the main form and the panels' bars, are left
                        // alone.
                        if (!f.Modal || !f.Visible)
                            continue;
                        Seen.Add(Describe(f));
                        // The result is set before Close so the code that opened the dialog reads
                        // Answer; for updateform, Isupdate false answers no to the rescan
                        // question.
                        if (f is MessageForm)
                            ((MessageForm)f).result = Answer;
                        if (f is updateform)
                            ((updateform)f).Isupdate = false;
                        f.Close();
                    }
                };
                timer.Start();
            }

            static string Describe(Form f)
            {
                // Builds "TypeName|field|...|text|...": every string field in reflection order,
                // then the Text of the form and of each control below it, depth first. The tests
                // use StartsWith on the type name and Contains on the message.
                StringBuilder b = new StringBuilder(f.GetType().Name);
                foreach (FieldInfo fi in f.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
                    if (fi.FieldType == typeof(string))
                        b.Append('|').Append(fi.GetValue(f));
                Stack<Control> todo = new Stack<Control>(new Control[] { f });
                while (todo.Count > 0)
                {
                    Control c = todo.Pop();
                    b.Append('|').Append(c.Text);
                    foreach (Control child in c.Controls)
                        todo.Push(child);
                }
                return b.ToString();
            }

            public void Dispose()
            {
                timer.Stop();
                timer.Dispose();
            }
        }

        static T Get<T>(object o, string name)
        {
            Type t = o.GetType();
            FieldInfo f = null;
            while (f == null && t != null)
            {
                // Looks through the object's class and then each base class, so private fields
                // inherited from a base are found; static fields work too, since GetValue ignores
                // the instance for them. A name found nowhere leaves f null and throws.
                f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                t = t.BaseType;
            }
            return (T)f.GetValue(o);
        }

        static object Call(object o, string name, params object[] args)
        {
            // Passing a Type calls a static method on it; otherwise the instance's own methods are
            // searched, up through its base classes.
            Type t = o as Type ?? o.GetType();
            MethodInfo m = null;
            while (m == null && t != null)
            {
                // Matches by name and argument count only, so among overloads with the same count
                // the first one returned wins; a call that throws surfaces as
                // TargetInvocationException, which the error test unwraps.
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                t = t.BaseType;
            }
            return m.Invoke(o is Type ? null : o, args);
        }

        /// <summary>A left click on a control, as its mouse handlers see it.</summary>
        static void Click(Control c)
        {
            // The same event at (2,2) feeds down, up and click, in the order a real click raises
            // them.
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0);
            Call(c, "OnMouseDown", e);
            Call(c, "OnMouseUp", e);
            Call(c, "OnClick", (EventArgs)e);
        }

        /// <summary>
        /// A blank 60x80 image serves as every entry's cover.
        /// </summary>
        static Bitmap Cover() => new Bitmap(60, 80);

        string Pdf(string name)
        {
            StringBuilder s = new StringBuilder("%PDF-1.4\n");
            string[] objs =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 300] >>",
            };
            // Each object's offset is the builder's length before it is written, which equals its
            // byte offset because ASCII stores one byte per character; the first is 9, the length
            // of "%PDF-1.4\n".
            List<int> offsets = new List<int>();
            for (int i = 0; i < objs.Length; i++)
            {
                offsets.Add(s.Length);
                s.Append(i + 1).Append(" 0 obj\n").Append(objs[i]).Append("\nendobj\n");
            }
            // startxref must point at the "xref" keyword, so its offset is taken before the table
            // is written.
            int xref = s.Length;
            // The table holds 4 entries, the free entry 0 plus the three objects, to match /Size
            // 4; each offset is padded to ten digits, so 9 becomes 0000000009.
            s.Append("xref\n0 4\n0000000000 65535 f \n");
            foreach (int o in offsets)
                s.Append(o.ToString("D10")).Append(" 00000 n \n");
            s.Append("trailer\n<< /Size 4 /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, s.ToString(), Encoding.ASCII);
            return path;
        }

        string Epub(string name)
        {
            string path = Path.Combine(dir, name);
            using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
            {
                // The EPUB container format wants mimetype as the first entry, stored
                // uncompressed; container.xml then points to the package file, which lists one
                // page in its spine.
                zip.AddEntry("mimetype", "application/epub+zip").CompressionLevel = Ionic.Zlib.CompressionLevel.None;
                zip.AddEntry("META-INF/container.xml", "<container version=\"1.0\" xmlns=\"urn:oasis:names:tc:opendocument:xmlns:container\"><rootfiles><rootfile full-path=\"OEBPS/content.opf\" media-type=\"application/oebps-package+xml\"/></rootfiles></container>");
                zip.AddEntry("OEBPS/content.opf", "<package xmlns=\"http://www.idpf.org/2007/opf\" version=\"2.0\"><metadata/><manifest><item id=\"c1\" href=\"c1.xhtml\" media-type=\"application/xhtml+xml\"/></manifest><spine><itemref idref=\"c1\"/></spine></package>");
                zip.AddEntry("OEBPS/c1.xhtml", "<html><body><p>One page.</p></body></html>");
                zip.Save(path);
            }
            return path;
        }

        /// <summary>An AVI header (one 16x16 stream of 1 s frames) and an empty movi list.</summary>
        string Avi(string name, int seconds)
        {
            MemoryStream file = new MemoryStream();
            BinaryWriter w = new BinaryWriter(file);
            Action<string> id = s => w.Write(Encoding.ASCII.GetBytes(s));
            Action<int[]> ints = a => { foreach (int i in a) w.Write(i); };
            // The stream list's content is 116 bytes: its 4-byte id, 8 + 56 for strh and 8 + 40
            // for strf.
            int strl = 4 + 8 + 56 + 8 + 40;
            // The RIFF size counts everything after its 8-byte header: 4 + 8 + 4 + 8 + 56 + 8 +
            // 116 + 12 = 216, where the final 12 is the movi list's 8-byte header and its 4-byte
            // id.
            id("RIFF"); w.Write(4 + 8 + 4 + 8 + 56 + 8 + strl + 12); id("AVI ");
            // The header list's size covers "hdrl", avih with its 8-byte header, and the stream
            // list: 4 + 8 + 56 + 8 + 116 = 192.
            id("LIST"); w.Write(4 + 8 + 56 + 8 + strl); id("hdrl");
            // seconds is written into one slot of avih here and into one slot of strh below.
            id("avih"); w.Write(56); ints(new[] { 1000000, 0, 0, 0x10, seconds, 0, 1, 0, 16, 16, 0, 0, 0, 0 });
            id("LIST"); w.Write(strl); id("strl");
            id("strh"); w.Write(56); id("vidsDIB "); ints(new[] { 0, 0, 0, 1, 1, 0, seconds, 0, -1, 0, 0, 0 });
            id("strf"); w.Write(40); ints(new[] { 40, 16, 16, 0x180001, 0, 768, 0, 0, 0, 0 });
            // The movi list holds only its own id, so its size is 4.
            id("LIST"); w.Write(4); id("movi");
            string path = Path.Combine(dir, name);
            File.WriteAllBytes(path, file.ToArray());
            return path;
        }

        /// <summary>About a second of silent MPEG-1 layer III frames (128 kbit/s, 44.1 kHz).</summary>
        string Mp3(string name)
        {
            // Forty copies of the same 417-byte frame give 16,680 bytes; everything after the 4
            // header bytes is zero.
            byte[] frame = new byte[417];
            frame[0] = 0xFF; frame[1] = 0xFB; frame[2] = 0x90; frame[3] = 0x00;
            string path = Path.Combine(dir, name);
            using (FileStream f = File.Create(path))
                for (int i = 0; i < 40; i++)
                    f.Write(frame, 0, frame.Length);
            return path;
        }

        string Swf(string name)
        {
            string path = Path.Combine(dir, name);
            // The same fixed bytes are written under every name; the test in which they are used
            // relies only on the .swf suffix.
            File.WriteAllBytes(path, new byte[] { 0x46, 0x57, 0x53, 0x0A, 0x15, 0, 0, 0, 0x50, 0, 0x0F, 0xA0, 0, 0, 0x0C, 0x01, 0, 0x40, 0, 0, 0 });
            return path;
        }

        static Mylistfile Item(string path, string type)
        {
            // A single-file entry: the file name as its title, the given type string, and the
            // blank cover.
            return new Mylistfile(path, Cover(), Path.GetFileName(path), type, null);
        }

        static Mylistfile Album(string album, params string[] songs)
        {
            // The first song gives the album entry its path and name; the remaining songs are
            // appended to songlist after construction.
            Mylistfile m = new Mylistfile(album, songs[0], Cover(), Path.GetFileName(songs[0]), "mp3", null);
            m.songlist.AddRange(songs.Skip(1));
            return m;
        }

        static Mylistfile Series(string album, params string[] parts)
        {
            // The empty path marks the folder cover, which Folder_OpensItsPartsAndBackReturns
            // clicks by looking for filepath "".
            Mylistfile m = new Mylistfile("", Cover(), Path.GetFileName(parts[0]), "pdf", null, album, parts.Length);
            for (int i = 0; i < parts.Length; i++)
                m.fileslist[i] = new Mylistfile(parts[i], (Bitmap)null, Path.GetFileName(parts[i]), "pdf", null, Path.GetFileNameWithoutExtension(parts[i]), album);
            return m;
        }

        /// <summary>Saves the library as the program does on close (Datainfo.writetofile into its data folder).</summary>
        static void SaveLibrary(List<Mylistfile> list)
        {
            Datainfo data = new Datainfo();
            data.readfile();    // creates the data folder, as at every start
            data.writetofile(list);
        }

        /// <summary>
        /// The launchers hold one shared control per panel, and Mainform hands it its handlers (way back, log,
        /// strings) only while they are unset, as there is one window per run. Each test starts a window of its
        /// own, so the handlers an earlier window (or another test's host) gave are taken back first, and an
        /// error an earlier test left on a panel is cleared.
        /// </summary>
        static void ForgetHandlers()
        {
            // Each panel's error code goes back to errNone so an error left by an earlier test
            // does not show on this one.
            MusicDisplayPanelLauncher.MusicDisplayControl.musicError = MusicDisplayPanelLauncher.MusicErrorCode.errNone;
            new MovieDisplayPanelLauncher().MovieDisplayControl.MovieError = MovieDisplayPanelLauncher.MovieErrorCode.errNone;
            PDFDisplayControlLauncher.getPDFDisplayControl().PDFError = PDFDisplayControlLauncher.eBookErrorCode.errNone;
            EPUBDisplayControlLauncher.getEPUBDisplayControl().EPUBError = EPUBDisplayControlLauncher.eBookErrorCode.errNone;
            FlashDisplayPanelLauncher.FlashDisplayControl.FlashError = FlashDisplayPanelLauncher.FlashErrorCode.errNone;
            object[] shared =
            {
                FlashDisplayPanelLauncher.FlashDisplayControl,
                MusicDisplayPanelLauncher.MusicDisplayControl,
                PDFDisplayControlLauncher.getPDFDisplayControl(),
                EPUBDisplayControlLauncher.getEPUBDisplayControl(),
                new MovieDisplayPanelLauncher().MovieDisplayControl,
            };
            // Handler fields are recognised by their delegate type's name and by that type being
            // declared inside a class whose name ends in "Launcher".
            string[] handlers = { "PlayFinish", "SimpleDelegate", "GetUIString", "GetUIdstring", "BackToMain" };
            foreach (object control in shared)
                for (Type t = control.GetType(); t != null; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                        if (f.FieldType.DeclaringType != null && f.FieldType.DeclaringType.Name.EndsWith("Launcher") && handlers.Contains(f.FieldType.Name))
                            f.SetValue(f.IsStatic ? null : control, null);
        }

        Mainform Start()
        {
            // As under Application.Run: the cover loaders (BackgroundWorker) report back through the window's
            // message loop.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            // One Dialogs per test, kept across the restarts within a test.
            if (dialogs == null)
                dialogs = new Dialogs();
            ForgetHandlers();
            Mainform f = new Mainform();
            f.Show();
            // The window counts as ready once its bg picture box exists, within ten seconds at
            // most.
            Assert.True(WaitFor(() => Get<PictureBox>(f, "bg") != null, 10000), "Shown never ran");
            Pump(100);
            return f;
        }

        /// <summary>Closes the window as the user does; the shared panel controls and their bars are taken out
        /// first so they outlive this window (the launchers hold them for the next one).</summary>
        static void CloseForm(Mainform f)
        {
            Get<Panel>(f, "MediaDisplayPanel").Controls.Clear();
            foreach (Form owned in f.OwnedForms)
                owned.Owner = null;
            f.Close();
            // A short pump lets the close finish before the next step.
            Pump(50);
        }

        /// <summary>
        /// The cast throws if the flow panel holds anything other than an AlbumCover; CoverOf
        /// throws when no cover carries the path.
        /// </summary>
        static List<AlbumCover> Covers(Mainform f) => Get<FlowLayoutPanel>(f, "fileFlowlayout").Controls.Cast<AlbumCover>().ToList();
        static AlbumCover CoverOf(Mainform f, string path) => Covers(f).First(c => ((Mylistfile)c.Tag).filepath == path);
        static PictureBox DeleteBtn(AlbumCover c) => Get<PictureBox>(c, "DeleteBtn");
        static Panel Media(Mainform f) => Get<Panel>(f, "MediaDisplayPanel");
        static Type Program => typeof(Mainform).Assembly.GetType("com.briveria.player.Program");
        /// <summary>What "userdebug" on the command line sets in Program.Main.</summary>
        static void UserDebug(bool on)
        {
            // Sets both the program's flag and the one LogPrint reads, since the test drives both.
            Program.GetField("USERDEBUG").SetValue(null, on);
            LogPrint.USERDEBUG = on;
        }

        /// <summary>What Program.Main finds beside the exe: every panel's dll in library/, or none.</summary>
        static void PanelsFound(bool found = true)
        {
            // Each panel kind's static flag says whether its dll was found; false makes covers of
            // that kind refuse to open.
            foreach (string kind in new[] { "MOVIE", "PDF", "MUSIC", "EPUB", "FLASH" })
                Program.GetField(kind).SetValue(null, found);
        }

        #endregion

        #region Jobs

        [Fact]
        public void Start_OpensWithSavedSizePositionCoversAndStrings()
        {
            UiThread.Run(() =>
            {
                string pdf = Pdf("book.pdf");
                string epub = Epub("story.epub");
                SaveLibrary(new List<Mylistfile> { Item(pdf, "pdf"), Item(epub, "epub") });
                // The saved size 1100x800 and location (60,40) are what the assertions below
                // expect the window to take.
                new Datainfo().SaveUserinfo(new ArrayList(), new Size(1100, 800), new Point(60, 40), false, 1, 50,
                    new Size(1100, 800), 30, "Arial", Color.Black, Color.White, 40, true, true);

                form = Start();

                Assert.Equal(new Size(1100, 800), form.Size);
                Assert.Equal(new Point(60, 40), form.Location);
                // Sorting by path length makes the order independent of cover order: in the same
                // folder, "book.pdf" (8 characters) is shorter than "story.epub" (10).
                Assert.Equal(new[] { pdf, epub }, Covers(form).Select(c => ((Mylistfile)c.Tag).filepath).OrderBy(p => p.Length).ToArray());
                Assert.Equal("<h1> Note content changed </h1>", Get<Label>(form, "Updatelb").Text);
                // The card check refuses every drive, so the saved list differs from "the card" and the rescan
                // question comes up once; it is answered no.
                Assert.Single(dialogs.Seen, s => s.StartsWith("updateform"));
            });
        }

        [Fact]
        public void Start_OnlyTheSavedFiltersAreCheckedAgain()
        {
            UiThread.Run(() =>
            {
                new Datainfo().SaveUserinfo(new ArrayList { ".pdf", ".geb" }, new Size(1100, 800), new Point(60, 40), false, 1, 50,
                    new Size(1100, 800), 30, "Arial", Color.Black, Color.White, 40, true, true);

                form = Start();

                // Of the saved filters ".pdf" and ".geb", only the PDF item comes back checked,
                // while selectarray keeps both strings as saved.
                Assert.Equal(new[] { "PDF" }, Get<CheckBoxComboBox>(form, "comboBox1").CheckBoxItems.Where(i => i.Checked).Select(i => i.Text));
                Assert.Equal(new ArrayList { ".pdf", ".geb" }, Get<ArrayList>(form, "selectarray"));
                CloseForm(form);
                // The next tests start with every filter checked again.
                new Datainfo().SaveUserinfo(new ArrayList(), new Size(1100, 800), new Point(60, 40), false, 1, 50,
                    new Size(1100, 800), 30, "Arial", Color.Black, Color.White, 40, true, true);
            });
        }

        [Fact]
        public void Library_AKindWhosePanelIsMissingDoesNotOpen()
        {
            UiThread.Run(() =>
            {
                PanelsFound(false);
                string gvi = Path.Combine(dir, "film.gvi");
                File.WriteAllText(gvi, "protected");
                string[] files = { Pdf("book.pdf"), Epub("story.epub"), Swf("anim.swf"), gvi };
                // Substring(1) drops the dot, so ".pdf" becomes the type "pdf" and the protected
                // text file gets "gvi".
                SaveLibrary(files.Select(p => Item(p, Path.GetExtension(p).Substring(1))).ToList());
                form = Start();

                foreach (string file in files)
                {
                    Click(CoverOf(form, file));
                    Pump(100);
                    // With every panel marked as absent, no kind opens its panel.
                    Assert.False(Media(form).Visible, file);
                }
            });
        }

        [Fact]
        public void Error_ASecondErrorWhileTheFirstIsOpenIsShownToo()
        {
            UiThread.Run(() =>
            {
                form = Start();
                dialogs.Seen.Clear();
                Type check = typeof(Mainform).Assembly.GetType("com.briveria.player.CheckError");
                Exception error = null;
                // A timer reports the second error while the first one's dialog is open.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 10 };
                timer.Tick += (s, e) =>
                {
                    // Waits until the first ShowError has its MessageForm visible.
                    if (!Application.OpenForms.OfType<MessageForm>().Any(f => f.Visible))
                        return;
                    timer.Stop();
                    // Releasing Hold lets the Dialogs timer close both dialogs; the exception is
                    // kept because a throw inside a timer tick would not reach the test.
                    dialogs.Hold = false;
                    try { Call(check, "ShowError", "second error", form); }
                    catch (TargetInvocationException ex) { error = ex.InnerException; }
                };
                dialogs.Hold = true;
                timer.Start();
                // Blocks in the first dialog's modal loop, during which the tick above raises the
                // second error.
                Call(check, "ShowError", "first error", form);
                timer.Dispose();

                Assert.Null(error);
                Assert.Contains(dialogs.Seen, s => s.Contains("first error"));
                Assert.Contains(dialogs.Seen, s => s.Contains("second error"));
            });
        }

        [Fact]
        public void Rescan_NoCardShowsInsertCardAndKeepsTheLibrary()
        {
            UiThread.Run(() =>
            {
                string pdf = Pdf("book.pdf");
                SaveLibrary(new List<Mylistfile> { Item(pdf, "pdf") });
                form = Start();
                dialogs.Seen.Clear();

                // The rescan finds no accepted card, so it reports the missing card and keeps the
                // library and cursor as they were.
                Click(Get<PictureBox>(form, "ReNew"));

                Assert.True(WaitFor(() => dialogs.Seen.Count > 0, 10000));
                Assert.Contains(form.getString("POPUP_SDCARD_NOT_FOUND"), dialogs.Seen[0]);
                Assert.StartsWith("MessageForm", dialogs.Seen[0]);
                Assert.Equal(new[] { pdf }, Covers(form).Select(c => ((Mylistfile)c.Tag).filepath));
                Assert.Equal(form.Cursor, Cursors.Default);
            });
        }

        [Fact]
        public void Library_EachPlainKindOpensItsPanelAndReturnsToTheCovers()
        {
            UiThread.Run(() =>
            {
                string pdf = Pdf("book.pdf");
                string epub = Epub("story.epub");
                string avi = Avi("film.avi", 5);
                string swf = Swf("anim.swf");
                string s1 = Mp3("s1.mp3"), s2 = Mp3("s2.mp3");
                SaveLibrary(new List<Mylistfile> { Album("Songs", s1, s2), Item(pdf, "pdf"), Item(epub, "epub"), Item(avi, "avi"), Item(swf, "swf") });
                form = Start();
                dialogs.Seen.Clear();
                Panel media = Media(form);

                // Each kind: the cover's click shows the panel's control; the panel's own way out (Stop, which
                // calls back the handler Mainform gave it) returns to the covers.
                var kinds = new List<Tuple<string, Func<Control>, Action>>
                {
                    Tuple.Create<string, Func<Control>, Action>(pdf,
                        () => ((IPDFDisplayControl)form.pdfControl).PDFDisplayPanel,
                        () => ((IPDFDisplayControl)form.pdfControl).Stop()),
                    Tuple.Create<string, Func<Control>, Action>(epub,
                        () => ((IEPUBDisplayControl)form.epubControl).EPUBDisplayPanel,
                        () => ((IEPUBControl)form.epubControl).Stop()),
                    Tuple.Create<string, Func<Control>, Action>(avi,
                        () => Get<MovieControl>(form, "movieControl").MovieDisplayPanel,
                        () => Get<MovieControl>(form, "movieControl").Stop()),
                    Tuple.Create<string, Func<Control>, Action>(swf,
                        () => Get<FlashControl>(form, "flashControl").FlashDisplayPanel,
                        () => Get<FlashControl>(form, "flashControl").Stop()),
                    Tuple.Create<string, Func<Control>, Action>(s1,
                        () => Get<IMusicControl>(form, "musicControl").MusicDisplayPanel,
                        () => Get<IMusicControl>(form, "musicControl").Stop()),
                };
                foreach (var kind in kinds)
                {
                    Click(CoverOf(form, kind.Item1));
                    Pump(500);      // the reader reads its page 300 ms after it opens; leaving sooner breaks it
                    // The message adds the dialogs seen and the music and movie errors, so a
                    // failure shows why the panel did not open.
                    Assert.True(media.Visible, kind.Item1 + " " + string.Join(";", dialogs.Seen) + " music error " + MusicDisplayPanelLauncher.MusicDisplayControl.musicError + ", movie error " + new MovieDisplayPanelLauncher().MovieDisplayControl.MovieError);
                    Assert.Same(kind.Item2(), media.Controls[0]);

                    kind.Item3();
                    Pump(200);
                    Assert.False(media.Visible, kind.Item1);
                    Assert.Empty(media.Controls);
                    // Leaving a panel keeps all five covers in place.
                    Assert.Equal(5, Covers(form).Count);
                }
                Assert.Empty(dialogs.Seen);
            });
        }

        [Fact]
        public void Music_ASongThatCannotPlayIsReportedOnceThenCoversOpen()
        {
            UiThread.Run(() =>
            {
                string bad = Path.Combine(dir, "bad.mp3"), good = Mp3("good.mp3"), other = Mp3("other.mp3"), pdf = Pdf("book.pdf");
                File.WriteAllText(bad, "not an mp3 at all");
                SaveLibrary(new List<Mylistfile> { Album("Mixed", bad, good), Album("Other", other), Item(pdf, "pdf") });
                form = Start();
                dialogs.Seen.Clear();

                // bad is opened twice, then other, then the pdf: the count goes 0 → 1 → 2 → 2 → 2,
                // one more only after each visit to the album whose first song is broken.
                foreach (string cover in new[] { bad, bad, other, pdf })
                {
                    int seen = dialogs.Seen.Count;
                    Click(CoverOf(form, cover));
                    Pump(100);
                    Assert.True(Media(form).Visible, cover + " " + string.Join(";", dialogs.Seen));
                    if (cover == pdf)
                        ((IPDFDisplayControl)form.pdfControl).Stop();
                    else
                        Get<IMusicControl>(form, "musicControl").Stop();
                    Pump(100);
                    // Leaving the album with the bad song says so, once.
                    Assert.Equal(cover == bad ? seen + 1 : seen, dialogs.Seen.Count);
                }
                Assert.All(dialogs.Seen, s => Assert.Contains(form.getString("POPUP_FILE_FORMAT_ERROR"), s));
            });
        }

        [Fact]
        public void Library_AFileThatIsGoneAsksToUpdate()
        {
            UiThread.Run(() =>
            {
                string pdf = Pdf("book.pdf");
                SaveLibrary(new List<Mylistfile> { Item(pdf, "pdf") });
                form = Start();
                dialogs.Seen.Clear();
                // The file disappears after the library is loaded, so only the click finds it
                // missing.
                File.Delete(pdf);

                Click(CoverOf(form, pdf));

                Assert.True(WaitFor(() => dialogs.Seen.Count > 0, 10000));
                Assert.StartsWith("updateform", dialogs.Seen[0]);
                Assert.Contains(form.getString("POPUP_FILE_UPDATE"), dialogs.Seen[0]);
                // The update question comes instead of the panel, which stays hidden.
                Assert.False(Media(form).Visible);
            });
        }

        [Fact]
        public void Folder_OpensItsPartsAndBackReturns()
        {
            UiThread.Run(() =>
            {
                // One item more than the folder holds, in a window resized before the folder opens.
                string p1 = Pdf("part1.pdf"), p2 = Pdf("part2.pdf"), single = Pdf("single.pdf"), avi = Avi("film.avi", 5);
                SaveLibrary(new List<Mylistfile> { Series("Trip", p1, p2), Item(single, "pdf"), Item(avi, "avi") });
                form = Start();
                form.Size = new Size(1100, 800);
                Pump(100);
                PictureBox back = Get<PictureBox>(form, "Back"), delete = Get<PictureBox>(form, "Delete"), renew = Get<PictureBox>(form, "ReNew");

                // The folder cover is the one whose entry has an empty path.
                Click(Covers(form).First(c => ((Mylistfile)c.Tag).filepath == ""));

                // Waits for the flow panel to show only the folder's two parts, without the single
                // file.
                Assert.True(WaitFor(() => Covers(form).Count == 2 && Covers(form).All(c => ((Mylistfile)c.Tag).filepath != single), 10000));
                Assert.Equal(new[] { p1, p2 }, Covers(form).Select(c => ((Mylistfile)c.Tag).filepath));
                Assert.True(back.Visible);
                Assert.Equal(renew.Left - delete.Left, delete.Left - back.Left);     // beside Delete, as the designer has it
                // Doubling the label text makes the check hold whatever point the scroll has
                // reached: "p    Tri" doubled still contains "Trip    ".
                string title = Get<Label>(form, "TitleLable").Text;
                Assert.Contains("Trip    ", title + title);      // the title scrolls

                Click(back);
                Pump(100);

                Assert.False(back.Visible);
                // Back restores the three top-level covers, the single file among them.
                Assert.Equal(3, Covers(form).Count);
                Assert.Contains(Covers(form), c => ((Mylistfile)c.Tag).filepath == single);
            });
        }

        [Fact]
        public void Delete_AsksThenDeletesTheFileAndRedraws()
        {
            UiThread.Run(() =>
            {
                string pdf = Pdf("book.pdf"), epub = Epub("story.epub");
                SaveLibrary(new List<Mylistfile> { Item(pdf, "pdf"), Item(epub, "epub") });
                form = Start();
                dialogs.Seen.Clear();
                // Answer true makes the delete question's MessageForm return yes.
                dialogs.Answer = true;

                Click(Get<PictureBox>(form, "Delete"));
                Pump(50);
                // The Delete button shows a delete button on every cover.
                Assert.All(Covers(form), c => Assert.True(DeleteBtn(c).Visible));
                Click(DeleteBtn(CoverOf(form, pdf)));
                Pump(100);

                Assert.Single(dialogs.Seen);
                // The question names the file without its extension, "book".
                Assert.Contains("Delete this file <<book>>", dialogs.Seen[0]);
                Assert.False(File.Exists(pdf));
                Assert.Equal(new[] { epub }, Covers(form).Select(c => ((Mylistfile)c.Tag).filepath));
            });
        }

        [Fact]
        public void Epub_TheLogWindowOpensOnlyWithUserdebug()
        {
            UiThread.Run(() =>
            {
                string epub = Epub("story.epub");
                SaveLibrary(new List<Mylistfile> { Item(epub, "epub") });
                form = Start();
                Func<Form> logWindow = () => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "Log" && f.Visible);

                // Runs first without userdebug and then with it, so the log window appears only on
                // the second pass.
                foreach (bool userdebug in new[] { false, true })
                {
                    UserDebug(userdebug);
                    Click(CoverOf(form, epub));
                    Pump(500);      // the reader reads its page 300 ms after it opens; leaving sooner breaks it
                    ((IEPUBControl)form.epubControl).Stop();
                    Pump(100);
                    Assert.Equal(userdebug, logWindow() != null);
                }
                // The reader writes EPUBSTART into the log window when it opens.
                Assert.Contains("EPUBSTART", Get<TextBox>(logWindow(), "textBox1").Text);
                logWindow().Close();
            });
        }

        [Fact]
        public void Close_SavesSettingsAndLibraryAndTheNextStartReadsThem()
        {
            UiThread.Run(() =>
            {
                string epub = Epub("story.epub");
                string s1 = Mp3("s1.mp3"), s2 = Mp3("s2.mp3");
                SaveLibrary(new List<Mylistfile> { Album("Songs", s1, s2), Item(epub, "epub") });
                form = Start();
                form.Location = new Point(30, 20);
                form.Size = new Size(1050, 760);
                // The music panel hands volume, loop and random back when it is left; the reader hands the font.
                Click(CoverOf(form, s1));
                Pump(100);
                var music = Get<IMusicControl>(form, "musicControl");
                music.Volume = 33;
                music.Loopmode = 2;
                music.isRandom = true;
                music.Stop();
                Click(CoverOf(form, epub));
                Pump(100);
                var reader = (IEPUBDisplayControl)form.epubControl;
                reader.EpubFontSize = 24;
                reader.EpubFontStyle = "Arial";
                reader.EpubFontColor = Color.Red;
                Pump(500);          // the reader reads its page 300 ms after a change; leaving sooner breaks it
                ((IEPUBControl)reader).Stop();
                Pump(100);

                CloseForm(form);
                // The settings are read back from the disk, as at the next start.
                Call(Type.GetType("com.briveria.player.Properties.Settings, GaldaRia").GetProperty("Default").GetValue(null), "Reload");
                List<Mylistfile> saved = new Datainfo().readfile();
                form = Start();

                Assert.Equal(new[] { s1, epub }, saved.Select(m => m.filepath));
                Assert.Equal(new[] { s1, s2 }, saved[0].songlist);
                Assert.Equal(new Point(30, 20), form.Location);
                Assert.Equal(new Size(1050, 760), form.Size);
                Assert.Equal(33, Get<int>(form, "Volume"));
                // The window reads back the values the panels handed over before the close: volume
                // 33, loop mode 2, random, and font size 24 in Arial.
                Assert.Equal(2, Get<int>(form, "Loopmade"));
                Assert.True(Get<bool>(form, "isRandom"));
                Assert.Equal(24, Get<int>(form, "FontsSize"));
                Assert.Equal("Arial", Get<string>(form, "FontsStyle"));
                // Compared as ARGB values because Color equality also compares the colour's name.
                Assert.Equal(Color.Red.ToArgb(), Get<Color>(form, "FontColor").ToArgb());
            });
        }

        [Fact]
        public void UserDebug_WritesTheLogToTheConsoleAndToLOG()
        {
            UiThread.Run(() =>
            {
                string avi = Avi("film.avi", 5);
                SaveLibrary(new List<Mylistfile> { Item(avi, "avi") });
                form = Start();
                Click(CoverOf(form, avi));
                Pump(100);
                var movie = Get<MovieControl>(form, "movieControl");
                string cwd = Environment.CurrentDirectory;
                TextWriter console = Console.Out;
                StringWriter output = new StringWriter();
                try
                {
                    // LOG is written in the current directory, so it is pointed at the test folder
                    // and restored in finally.
                    Environment.CurrentDirectory = dir;
                    Console.SetOut(output);
                    movie.Log("not logged");
                    UserDebug(true);      // what "userdebug" on the command line sets
                    movie.Log("first line");
                    // The exception reaches the console not at all; the checks below find it
                    // neither on the console nor in the checked LOG lines.
                    movie.Log(new InvalidOperationException("x"));
                    movie.Log("second line");
                }
                finally
                {
                    Console.SetOut(console);
                    Environment.CurrentDirectory = cwd;
                }
                movie.Stop();

                // Only the string messages logged after the flag turned on reach the console; "not
                // logged" came before it.
                Assert.Equal("first line\nsecond line\n", output.ToString().Replace("\r", ""));
                string[] log = File.ReadAllLines(Path.Combine(dir, "LOG"));
                // LOG holds four lines, and the test checks the first three: the first message
                // after a prefix, an empty line, then the second message.
                Assert.Equal(4, log.Length);
                Assert.EndsWith(": first line", log[0]);
                Assert.Equal("", log[1]);
                Assert.EndsWith(": second line", log[2]);
            });
        }

        #endregion

        #region Rules the jobs rest on

        /// <summary>
        /// Each culture picks a string table: zh-HK shares zh-TW's texts, and fr-FR, which has no
        /// table of its own here, gets the English one.
        /// </summary>
        [Theory]
        [InlineData("en-US", "<h1> Note content changed </h1>", "Please make sure the SD card is inserted")]
        [InlineData("zh-TW", "<h1> 記事變更內容 </h1>", "請確定SD卡已置入")]
        [InlineData("zh-HK", "<h1> 記事變更內容 </h1>", "請確定SD卡已置入")]
        [InlineData("zh-CN", "<h1> 記事變更內容 </h1>", "请确定SD卡已置入")]
        [InlineData("ja-JP", "<h1> 記事の内容変更 </h1>", "SDカードが挿入されていることを確認してください")]
        [InlineData("fr-FR", "<h1> Note content changed </h1>", "Please make sure the SD card is inserted")]
        public void Start_TheCulturePicksTheStringTable(string name, string update, string noCard)
        {
            UiThread.Run(() =>
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo(name);

                form = Start();

                Assert.Equal(update, Get<Label>(form, "Updatelb").Text);
                Assert.Equal(noCard, form.getString("POPUP_SDCARD_NOT_FOUND"));
            });
        }

        [Fact]
        public void Start_FirstRunWithoutLibraryRescansAndCentresTheWindow()
        {
            UiThread.Run(() =>
            {
                form = Start();
                // With data.bin deleted by the constructor, the first start rescans, finds no card
                // and reports it.
                Assert.True(WaitFor(() => dialogs.Seen.Any(s => s.Contains(form.getString("POPUP_SDCARD_NOT_FOUND"))), 10000));
                Assert.Empty(Covers(form));
                Assert.Null(new Datainfo().readfile());
                Rectangle screen = Screen.FromControl(form).Bounds;
                // Centred horizontally within the screen's bounds, and vertically by (height -
                // form height) / 2 with no screen offset; a 1920-wide screen and a 1024-wide form
                // give X = 448.
                Assert.Equal(new Point(screen.X + (screen.Width - form.Width) / 2, (screen.Height - form.Height) / 2), form.Location);
            });
        }

        [Fact]
        public void Delete_AnAlbumDeletesItsSongsAndRedraws()
        {
            UiThread.Run(() =>
            {
                string s1 = Mp3("s1.mp3"), s2 = Mp3("s2.mp3"), s3 = Mp3("s3.mp3"), pdf = Pdf("book.pdf");
                // ALL Media as a scan builds it: every song, its path that of the first.
                Mylistfile all = new Mylistfile("ALL Media", Cover(), "mp3", null);
                all.songlist.AddRange(new[] { s1, s2, s3 });
                all.filepath = all.name = s1;
                SaveLibrary(new List<Mylistfile> { all, Album("Songs", s1, s2), Album("More", s3), Item(pdf, "pdf") });
                form = Start();
                dialogs.Seen.Clear();
                dialogs.Answer = true;

                Click(Get<PictureBox>(form, "Delete"));
                // The ALL Media cover, first in the list, gets no delete button.
                Assert.False(DeleteBtn(Covers(form)[0]).Visible);
                Click(DeleteBtn(Covers(form).First(c => ((Mylistfile)c.Tag).albumname == "Songs")));
                Pump(100);

                Assert.Contains("Delete this file <<Songs>>", dialogs.Seen.Single());
                // Deleting the album removes its two songs from the disk but not s3, which belongs
                // to another album.
                Assert.False(File.Exists(s1));
                Assert.False(File.Exists(s2));
                Assert.True(File.Exists(s3));
                // What remains: ALL Media, the other album, and the pdf, which has no album name.
                Assert.Equal(new[] { "ALL Media", "More", null }, Covers(form).Select(c => ((Mylistfile)c.Tag).albumname));
            });
        }

        [Fact]
        public void Delete_ASeriesAfterASingleFileDeletesItsPartsAndTheNextStartHasNoSeries()
        {
            UiThread.Run(() =>
            {
                string pdf = Pdf("book.pdf"), p1 = Pdf("part1.pdf"), p2 = Pdf("part2.pdf");
                // A single file as the card scan builds it: no album name.
                SaveLibrary(new List<Mylistfile> { Item(pdf, "pdf"), Series("Series", p1, p2) });
                form = Start();
                dialogs.Seen.Clear();
                dialogs.Answer = true;

                Click(Get<PictureBox>(form, "Delete"));
                Click(DeleteBtn(Covers(form).First(c => ((Mylistfile)c.Tag).albumname == "Series")));
                Pump(100);

                Assert.Contains("Delete this file <<Series>>", dialogs.Seen.Single());
                // Waits because the parts may be deleted after the click returns; the closing save
                // then holds only the single file.
                Assert.True(WaitFor(() => !File.Exists(p1) && !File.Exists(p2), 5000));
                Assert.Equal(new[] { pdf }, Covers(form).Select(c => ((Mylistfile)c.Tag).filepath));
                CloseForm(form);
                Assert.Equal(new[] { pdf }, new Datainfo().readfile().Select(m => m.filepath));
            });
        }

        [Fact]
        public void Forwarding_ThePathInTheMappingOpensItsCover()
        {
            UiThread.Run(() =>
            {
                string pdf = Pdf("book.pdf");
                SaveLibrary(new List<Mylistfile> { Item(pdf, "pdf") });
                form = Start();
                Type share = typeof(Mainform).Assembly.GetType("com.briveria.player.ShareMemory");
                // A 1024-byte mapping backed by the paging file (InvalidHandleValue as the file
                // handle), created and mapped through the program's own ShareMemory imports.
                IntPtr handle = (IntPtr)Call(share, "CreateFileMapping", share.GetField("InvalidHandleValue").GetValue(null), IntPtr.Zero, 4u, 0u, 1024u, "MainTests");
                IntPtr address = (IntPtr)Call(share, "MapViewOfFile", handle, 0xF001Fu, 0u, 0u, IntPtr.Zero);
                // The program reads and writes through mapAddress, so pointing it at this view
                // lets the test see both sides.
                share.GetField("mapAddress").SetValue(null, address);

                // The receiving half writes its handle for the next copy.
                form.WriteHandleToShareMemory();
                string written = Marshal.PtrToStringUni(address, 1024);
                // The window's handle text comes before the handle marker.
                Assert.Equal(form.Handle.ToString(), written.Substring(0, written.IndexOf("##BriveRiaHandle&&")));

                // A second copy writes "path##BriveRia&&" and posts WM_MYDATA (Program.Main).
                string path = pdf + "##BriveRia&&";
                // Copies UTF-16 characters to match the PtrToStringUni read, overwriting the
                // handle text from the start of the view.
                Marshal.Copy(path.ToCharArray(), 0, address, path.Length);
                // Message number 0x8000 + 1 = 32769, delivered by calling WndProc directly rather
                // than posting it.
                Message m = Message.Create(form.Handle, 0x8000 + 1, IntPtr.Zero, IntPtr.Zero);
                typeof(Mainform).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { m });
                Pump(200);

                Assert.True(Media(form).Visible);
                Assert.Same(((IPDFDisplayControl)form.pdfControl).PDFDisplayPanel, Media(form).Controls[0]);
                written = Marshal.PtrToStringUni(address, 1024);
                // After opening the cover, the window writes its handle back into the mapping.
                Assert.StartsWith(form.Handle + "##BriveRiaHandle&&", written);
                ((IPDFDisplayControl)form.pdfControl).Stop();
                Pump(100);
                // Clearing mapAddress keeps later tests from writing into this view.
                share.GetField("mapAddress").SetValue(null, IntPtr.Zero);
            });
        }

        #endregion

        #region The card scan

        [Fact]
        public void Scan_TwoCardsListEveryFileAndADamagedOneSkipsOnlyItself()
        {
            UiThread.Run(() =>
            {
                SaveLibrary(new List<Mylistfile> { Item(Pdf("book.pdf"), "pdf") });
                form = Start();
                Directory.CreateDirectory(Path.Combine(dir, "cardA", "sub"));
                Directory.CreateDirectory(Path.Combine(dir, "cardB"));
                // The damaged package sits in the first card next to a subfolder holding a good
                // PDF.
                File.WriteAllText(Path.Combine(dir, "cardA", "damaged.gep"), "not a package");
                string a = Pdf("cardA/sub/a.pdf"), b = Pdf("cardB/b.pdf");
                var presenter = Get<Presenter.DataPresenter>(form, "presenter");
                // The two folders stand where GetSDRoot lists the cards the card check accepted (here none).
                presenter.SDdrivers.AddRange(new[] { Path.Combine(dir, "cardA"), Path.Combine(dir, "cardB") });

                // GetSDfile starts the LoadingPic worker, and the test waits until it is no longer
                // busy.
                presenter.GetSDfile();      // as Loadcontent

                Assert.True(WaitFor(() => !presenter.LoadingPic.IsBusy, 10000));
                // Both PDFs from both cards are listed in card order, and the damaged file is
                // skipped without stopping the scan.
                Assert.Equal(new[] { a, b }, presenter.GetMatchFiles().Select(m => m.filepath));
            });
        }

        #endregion
    }
}
