/*
 * Tests for the utility library's dialogs and controls, each created on a throwaway main form and
 * touched from the shared UI thread; most test bodies run inside UiThread.Run. Clicks, mouse moves
 * and key input reach the controls by calling their protected event methods through
 * UiThread.Raise, so the controls' own handlers run as they would for the user. A modal dialog is
 * answered by a one-shot WinForms timer that fires inside ShowDialog's message loop, runs the
 * test's actions and closes the dialog if it is still up. Every form passed to Track is closed and
 * disposed after the test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using com.briveria.MACTrackBarLib;
using com.briveria.Utility;
using Microsoft.DirectX.DirectSound;
using Xunit;
using static Tests.UiThread;

namespace Tests
{
    /// <summary>
    /// The utility library driven as the panels and Mainform drive it: its dialogs shown with
    /// ShowDialog and answered through their own buttons, the note editor, the track bar under the
    /// mouse and the background sound.
    /// </summary>
    public class UtilityTests : IDisposable
    {
        #region helpers

        /// <summary>
        /// Forms to close after the test; only forms passed to Track are here, so the updateform
        /// dialogs, which the test expects to dispose themselves, are left out.
        /// </summary>
        readonly List<Form> forms = new List<Form>();

        /// <summary>
        /// xUnit makes a new instance for each test and calls Dispose after it, so this list only
        /// ever holds that one test's forms.
        /// </summary>
        public void Dispose()
        {
            // The forms were created on the UI thread, and WinForms controls must be closed and
            // disposed on the thread that created them.
            UiThread.Run(() =>
            {
                foreach (Form f in forms)
                {
                    // A dialog may already have disposed itself on close; closing it again would
                    // throw ObjectDisposedException.
                    if (!f.IsDisposed)
                    {
                        f.Close();
                        f.Dispose();
                    }
                }
                // Lets the messages queued by the closes run before the next test starts.
                Application.DoEvents();
            });
        }

        /// <summary>
        /// Returns its argument, so a constructor call can be wrapped inline and still be assigned.
        /// </summary>
        T Track<T>(T form) where T : Form
        {
            forms.Add(form);
            return form;
        }

        /// <summary>
        /// A bare form with the application icon: dialogs take its Icon, and updateform and
        /// Backgroundplayer take the form itself.
        /// </summary>
        static Form Mainform()
        {
            Form main = new Form();
            main.Icon = SystemIcons.Application;
            main.Text = "main";
            return main;
        }

        static Control Find(Control parent, string name)
        {
            // Searches all nested controls by Name; Assert.Single fails the test on no match or on
            // several, so a renamed or duplicated control cannot be clicked by mistake.
            Control[] found = parent.Controls.Find(name, true);
            Assert.Single(found);
            return found[0];
        }

        static MouseEventArgs Mouse(int x, int y)
        {
            // Left button, one click, no wheel movement; x and y are relative to the control.
            return new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
        }

        /// <summary>
        /// A press and release of the left button on a control, as the user clicks it.
        /// </summary>
        static void Click(Control c, int x = 2, int y = 2)
        {
            // Raised in the order WinForms raises them for a real click, so handlers on any of the
            // four events run, e.g. the chooser test's MouseUp handler on Confirmbtn. The default
            // point (2,2) lies inside even small buttons.
            Raise(c, "OnMouseDown", Mouse(x, y));
            Raise(c, "OnMouseUp", Mouse(x, y));
            Raise(c, "OnMouseClick", Mouse(x, y));
            Raise(c, "OnClick", EventArgs.Empty);
        }

        /// <summary>
        /// Shows the dialog modally, as the callers do, and lets the user act once it is up.
        /// </summary>
        static void ShowDialog(Form dialog, Action<Form> user)
        {
            // ShowDialog blocks until the dialog closes, so the user's actions cannot follow it. A
            // WinForms Timer ticks through the message loop, which the modal loop keeps pumping,
            // so the tick runs while the dialog is up.
            Timer t = new Timer();
            t.Interval = 50;
            t.Tick += delegate
            {
                // Stopped first so the actions run once, even if they pump messages long enough
                // for another tick.
                t.Stop();
                try
                {
                    user(dialog);
                }
                finally
                {
                    // Closes a dialog the actions left open, so ShowDialog returns and the test
                    // cannot hang.
                    if (dialog.Visible)
                        dialog.Close();
                }
            };
            t.Start();
            dialog.ShowDialog();
            t.Dispose();
        }

        /// <summary>
        /// Records each callback in the order called, and the sender of the two button callbacks,
        /// so a test can check which callbacks came and from which control.
        /// </summary>
        class NoteHost : INoteControl
        {
            public List<string> calls = new List<string>();
            public List<object> senders = new List<object>();

            public void DisplayNote() { calls.Add("Display"); }
            public void HideNote() { calls.Add("Hide"); }
            public void ManageNote() { calls.Add("Manage"); }
            public void ConfirmBt_Click(object Sender) { calls.Add("Confirm"); senders.Add(Sender); }
            public void CancelBt_Click(object Sender) { calls.Add("Cancel"); senders.Add(Sender); }
        }

        #endregion

        #region jobs

        [Fact]
        public void NoteEditorHandsConfirmAndExitToItsHostInPdfAndEpubMode()
        {
            // Tracked so Dispose closes it; the note editors go with it as its child controls.
            Form main = Track(Mainform());
            NoteHost pdf = new NoteHost();
            NoteControl pdfnote = new NoteControl(pdf, NoteControl.PlayerType.PDF);
            NoteHost epub = new NoteHost();
            // This constructor also takes the note's starting text, which the test checks at the
            // end.
            NoteControl epubnote = new NoteControl(epub, "my note", NoteControl.PlayerType.EPUB);
            main.Controls.Add(pdfnote);
            main.Controls.Add(epubnote);
            // Shown so the editors get handles before their buttons are clicked.
            main.Show();

            Click(pdfnote.ConfirmBt);
            // Exit reaches the host as CancelBt_Click, hence "Cancel" in the expected calls.
            Click(pdfnote.Exit);
            Click(epubnote.ConfirmBt);
            Click(epubnote.Exit);

            // The PDF player gets the pressed control, the EPUB player the whole note editor.
            Assert.Equal(new[] { "Confirm", "Cancel" }, pdf.calls);
            Assert.Same(pdfnote.ConfirmBt, pdf.senders[0]);
            Assert.Same(pdfnote.Exit, pdf.senders[1]);
            Assert.Equal(new[] { "Confirm", "Cancel" }, epub.calls);
            Assert.Same(epubnote, epub.senders[0]);
            Assert.Same(epubnote, epub.senders[1]);
            Assert.Equal("my note", epubnote.Notetb.Text);
        }

        [Fact]
        public void HighlightChooserReturnsThePickedRow()
        {
            UiThread.Run(() =>
            {
                Form main = Track(Mainform());
                // Three rows with ids 0 to 2; "CONTENT" becomes the column header checked at the
                // end.
                Deletepopup popup = Track(new Deletepopup(new List<string> { "first", "second", "third" }, new List<int> { 0, 1, 2 }, "CONTENT", main.Icon));
                // Starts at -1, so the assert also fails if the MouseUp handler never runs.
                int picked = -1;
                // As the EPUB panel does: its own handler on the confirm button reads the row and closes.
                popup.Confirmbtn.MouseUp += delegate { picked = popup.Selectidx; popup.Close(); };

                ShowDialog(popup, delegate
                {
                    // The user clicks the text of the third row, then the blank end of the second.
                    Rectangle cell = popup.Deletegrid.GetCellDisplayRectangle(0, 2, false);
                    // Points come from the cell's display rectangle, so the clicks land on the
                    // right row whatever the grid's layout. The last row clicked is the second,
                    // index 1, which the test expects as the pick.
                    Click(popup.Deletegrid, cell.X + 4, cell.Y + cell.Height / 2);
                    cell = popup.Deletegrid.GetCellDisplayRectangle(0, 1, false);
                    Click(popup.Deletegrid, cell.Right - 4, cell.Y + cell.Height / 2);
                    Click(popup.Confirmbtn);
                });

                Assert.Equal(1, picked);
                Assert.True(popup.Deletegrid.Rows[1].Cells[0].Selected);
                Assert.Equal("CONTENT", popup.Deletegrid.Columns[0].HeaderText);
            });
        }

        [Fact]
        public void UpdateQuestionReturnsIsupdateForYesAndNo()
        {
            UiThread.Run(() =>
            {
                Form main = Track(Mainform());
                // Not tracked: the asserts below expect the form to dispose itself when closed.
                updateform yes = new updateform(main, "file changed, update?", "UPDATE");
                ShowDialog(yes, f => Click(Find(f, "Confirmbtn")));
                Assert.True(yes.Isupdate);
                Assert.True(yes.IsDisposed);

                // The four-argument constructor also takes a hint text, here with quotes; the last
                // argument becomes the title.
                updateform no = new updateform(main, "file changed, update?", "hint \"here\"", "UPDATE");
                ShowDialog(no, f => Click(Find(f, "CancelBtn")));
                Assert.False(no.Isupdate);
                Assert.True(no.IsDisposed);
                Assert.Equal("UPDATE", no.Text);
            });
        }

        [Fact]
        public void MessageFormReturnsResultForConfirmAndCancel()
        {
            UiThread.Run(() =>
            {
                Form main = Track(Mainform());
                MessageForm confirm = Track(new MessageForm("delete this note?", MessageForm.MessageIcon.Warning, main.Icon));
                // Cleared first so a true result after the click can only come from Confirmbtn.
                // For the cancel case the check only shows the button did not set it.
                confirm.result = false;
                ShowDialog(confirm, f => Click(Find(f, "Confirmbtn")));
                Assert.True(confirm.result);
                // The form is expected to be hidden after the click, not disposed, which is why it
                // is tracked.
                Assert.False(confirm.Visible);

                MessageForm cancel = Track(new MessageForm("delete this file?", MessageForm.MessageIcon.Delete, main.Icon));
                cancel.result = false;
                ShowDialog(cancel, f => Click(Find(f, "CancelBtn")));
                Assert.False(cancel.result);
                Assert.False(cancel.Visible);
            });
        }

        [Fact]
        public void PinFormPassesTheTypedPinToItsHandlerAndReportsTheAnswer()
        {
            UiThread.Run(() =>
            {
                Form main = Track(Mainform());
                PINForm pinform = Track(new PINForm(main.Icon));
                List<string> asked = new List<string>();
                // The handler gets the form's path and the typed PIN, and accepts only "1234".
                pinform.CheckPin += new PinCodeLuncher.CheckPinfromSA(delegate(string path, string password)
                {
                    asked.Add(path + "|" + password);
                    return password == "1234";
                });
                bool result = false;
                // PINCheck is read while the form is closing, before Dispose can run.
                pinform.FormClosing += delegate { result = pinform.PINCheck; };
                pinform.path = "E:\\book.gep";
                // Starts disabled; the wrong-PIN test shows typing turns it on.
                pinform.BtnEnable = false;

                ShowDialog(pinform, f =>
                {
                    Find(f, "pintb").Text = "1234";
                    Click(Find(f, "Confirmbtn"));
                });

                Assert.Equal(new[] { "E:\\book.gep|1234" }, asked);
                Assert.True(result);
            });
        }

        [Fact]
        public void ColorPickerReturnsThePickedColourAndTagOrBrownWhenCancelled()
        {
            UiThread.Run(() =>
            {
                Form main = Track(Mainform());
                ColorPickerControl picker = Track(new ColorPickerControl(main.Icon));
                Color picked = Color.Empty;
                int tag = 0;
                picker.FormClosing += delegate { picked = picker.PickColor; tag = picker.Colortag; };
                // The second swatch, Controls[1], is red with tag 2, as in the nine-colour table
                // below.
                ShowDialog(picker, f => Click(Find(f, "colorpanel").Controls[1]));
                Assert.Equal(Color.Red, picked);
                Assert.Equal(2, tag);

                // Cancelled without a pick, the test expects Brown from PickColor.
                ColorPickerControl cancelled = Track(new ColorPickerControl(2, main.Icon, Color.Yellow, Color.White));
                cancelled.FormClosing += delegate { picked = cancelled.PickColor; };
                ShowDialog(cancelled, f => Click(Find(f, "CancelBtn")));
                Assert.True(picked == Color.Brown);
            });
        }

        [Fact]
        public void TrackBarMovesByDragAndClickAndOnlyTheUserRaisesScroll()
        {
            UiThread.Run(() =>
            {
                Form main = Track(Mainform());
                // With no indent and a 10 px thumb on a 110 px bar, the line runs 100 px, one
                // value per pixel: x 80 gives 75, and x 200 clamps to 100.
                MACTrackBar bar = new MACTrackBar();
                bar.BackColor = Color.Transparent;
                bar.IndentWidth = 0;
                bar.TrackerSize = new Size(10, 10);
                bar.Size = new Size(110, 15);
                bar.Maximum = 100;
                main.Controls.Add(bar);
                main.Show();
                int scrolls = 0;
                List<decimal> changes = new List<decimal>();
                bar.Scroll += delegate { scrolls++; };
                bar.ValueChanged += delegate(object sender, decimal value) { changes.Add(value); };

                // A click at the middle of the line (5 + 50 px) moves the thumb there.
                Raise(bar, "OnMouseDown", Mouse(55, 7));
                Raise(bar, "OnMouseUp", Mouse(55, 7));
                Assert.Equal(50, bar.Value);
                // Dragging to the end of the line.
                Raise(bar, "OnMouseDown", Mouse(55, 7));
                Raise(bar, "OnMouseMove", Mouse(80, 7));
                Raise(bar, "OnMouseMove", Mouse(200, 7));
                Raise(bar, "OnMouseUp", Mouse(200, 7));
                Assert.Equal(100, bar.Value);
                // Each value appears once: the mouse-up at 200 does not raise another ValueChanged
                // after the move to 200.
                Assert.Equal(new decimal[] { 50, 75, 100 }, changes);
                Assert.Equal(4, scrolls);

                // As Mainform's timer does: a Value set by code raises ValueChanged but no Scroll.
                bar.Value = 30;
                // Still 4: the Value set by code added no Scroll.
                Assert.Equal(4, scrolls);
                Assert.Equal(30m, changes[changes.Count - 1]);
            });
        }

        [Fact]
        public void BackgroundSoundPlaysAndStopsTheEmbeddedSound()
        {
            UiThread.Run(() =>
            {
                Form main = Track(Mainform());
                Backgroundplayer player = new Backgroundplayer(SoundBookMetadata.GetBgSound(), main);
                // Reflection reaches the private DirectSound buffer so the test can read its
                // Playing and Looping flags.
                SecondaryBuffer buffer = (SecondaryBuffer)typeof(Backgroundplayer).GetField("mSecondaryBuffer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(player);

                // true loops the sound; Play(false) below plays it without looping.
                player.Play(true);
                Assert.True(buffer.Status.Playing);
                Assert.True(buffer.Status.Looping);
                player.Stop();
                Assert.False(buffer.Status.Playing);
                player.Play(false);
                Assert.True(buffer.Status.Playing);
                Assert.False(buffer.Status.Looping);
                player.Dispose();
                // Stop after Dispose does nothing.
                player.Stop();

                // The flip sound is only played and disposed; the test passes if nothing throws.
                Backgroundplayer flip = new Backgroundplayer(SoundBookMetadata.GetFlipSound(), main);
                flip.Play(false);
                flip.Dispose();
            });
        }

        #endregion

        #region rules and error paths

        [Fact]
        public void PinFormKeepsAskingAfterAWrongPinAndCancelReportsFailure()
        {
            UiThread.Run(() =>
            {
                Form main = Track(Mainform());
                PINForm pinform = Track(new PINForm(main.Icon));
                int asked = 0;
                // Rejects every PIN, so the form never closes on a pass.
                pinform.CheckPin += delegate(string path, string password) { asked++; return false; };
                // Starts true so the final assert proves PINCheck was false when the form closed.
                bool result = true;
                bool stayedOpen = false;
                bool hint = false;
                pinform.FormClosing += delegate { result = pinform.PINCheck; };
                pinform.BtnEnable = false;

                ShowDialog(pinform, f =>
                {
                    TextBox pintb = (TextBox)Find(f, "pintb");
                    // Nothing typed: the confirm button is off and asks nobody.
                    Click(Find(f, "Confirmbtn"));
                    pintb.Text = "0000";
                    Assert.True(pinform.BtnEnable);
                    // Wrong PIN: the test expects the form to stay up, the hint label to show and
                    // the box to be emptied.
                    Click(Find(f, "Confirmbtn"));
                    stayedOpen = f.Visible;
                    hint = Find(f, "hintlb").Visible && pintb.Text.Length == 0;
                    Click(Find(f, "CancelBtn"));
                });

                // One call in all: the click with the box empty asked nobody.
                Assert.Equal(1, asked);
                Assert.True(stayedOpen);
                Assert.True(hint);
                Assert.False(result);
            });
        }

        [Fact]
        public void ColorPickerTagsFollowTheNineColoursAndSkipTheColoursInUse()
        {
            UiThread.Run(() =>
            {
                Form main = Track(Mainform());
                Color[] expected = { Color.Black, Color.Red, Color.Blue, Color.Orange, Color.Yellow, Color.Salmon, Color.Green, Color.Pink, Color.Gray };
                // Swatch tag-1 gives colour expected[tag-1] and Colortag tag, e.g. tag 5 is the
                // fifth swatch, yellow.
                for (int tag = 1; tag <= 9; tag++)
                {
                    ColorPickerControl picker = Track(new ColorPickerControl(main.Icon));
                    // Shown modelessly, so a swatch click can be checked without the timer
                    // ShowDialog needs.
                    picker.Show();
                    Click(Find(picker, "colorpanel").Controls[tag - 1]);
                    Assert.Equal(expected[tag - 1], picker.PickColor);
                    Assert.Equal(tag, picker.Colortag);
                }
                // The highlight pen cannot take the font colour (black) nor the background (yellow).
                ColorPickerControl highlight = Track(new ColorPickerControl(1, main.Icon, Color.Black, Color.FromArgb(255, 255, 0)));
                Control.ControlCollection swatches = Find(highlight, "colorpanel").Controls;
                Assert.False(swatches[0].Enabled);
                Assert.False(swatches[4].Enabled);
                Assert.True(swatches[1].Enabled);
            });
        }

        [Fact]
        public void MessageFormShowsTheIconOfItsKind()
        {
            UiThread.Run(() =>
            {
                Form main = Track(Mainform());
                // Each kind is expected to set an image in iconpic and to use the icon passed in
                // as the form's icon.
                foreach (MessageForm.MessageIcon kind in new[] { MessageForm.MessageIcon.Eror, MessageForm.MessageIcon.error, MessageForm.MessageIcon.YESNO, MessageForm.MessageIcon.CONFIRM })
                {
                    MessageForm form = Track(new MessageForm("text", kind, main.Icon));
                    Assert.NotNull(((PictureBox)Find(form, "iconpic")).Image);
                    Assert.Same(main.Icon, form.Icon);
                }
            });
        }

        [Fact]
        public void TrackBarKeepsValueInRangeAndVerticalHasMinimumAtTheBottom()
        {
            UiThread.Run(() =>
            {
                Form main = Track(Mainform());
                MACTrackBar bar = new MACTrackBar();
                // As Mainform's designer sets its music bar: Maximum 0 and then a Value.
                bar.Maximum = 0;
                bar.Value = 0;
                bar.Value = 50;
                // With Maximum 0 the value 50 is clamped to 0.
                Assert.Equal(0, bar.Value);
                bar.Maximum = 100;
                bar.Value = 150;
                Assert.Equal(100, bar.Value);
                // Below the minimum, -5 is clamped to 0.
                bar.Value = -5;
                Assert.Equal(0, bar.Value);

                MACTrackBar vol = new MACTrackBar();
                vol.Orientation = Orientation.Vertical;
                vol.IndentHeight = 0;
                vol.TrackerSize = new Size(13, 13);
                // Vertical, 90 px high, no indent: the top (y 6) gives Maximum 100 and the bottom
                // (y 89) gives 0.
                vol.Size = new Size(13, 90);
                vol.Maximum = 100;
                vol.Value = 60;
                main.Controls.Add(bar);
                main.Controls.Add(vol);
                main.Show();
                Raise(vol, "OnMouseDown", Mouse(6, 6));
                Raise(vol, "OnMouseUp", Mouse(6, 6));
                Assert.Equal(100, vol.Value);
                Raise(vol, "OnMouseDown", Mouse(6, 89));
                Raise(vol, "OnMouseUp", Mouse(6, 89));
                Assert.Equal(0, vol.Value);
                // The bar paints in both orientations with a transparent back colour.
                bar.BackColor = Color.Transparent;
                vol.TickStyle = TickStyle.Both;
                vol.TextTickStyle = TickStyle.Both;
                // Refresh paints at once, so an error in painting either orientation shows up in
                // this test.
                main.Refresh();
            });
        }

        #endregion
    }
}
