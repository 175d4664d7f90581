/*
 * Builds the contents tree for an open book, keeps that tree and the thumbnail strip in step with
 * the current page, tears down per-book state on close, and manages text highlights drawn as
 * translucent rectangles over the page images. Outline strings read from EBookPlayer become tree
 * nodes whose Tag holds a page number; clicking a node navigates, and SynTab selects the node for
 * the current page, with updatepage stopping that selection from navigating again. For highlights,
 * ListAllLinesPosition fills Bookmark1 and Bookmark2 with line rectangles for the left and right
 * page, and the paint methods build rectangles from those lines. Saved highlights live per page
 * string in HighlightObjectTable and as comma-joined lines in NoteTable, from which
 * LoadHighlightToPage rebuilds or repositions them whenever the shown pages change. SetPDFDefult
 * writes notes out and clears everything before the next book.
 */
using com.briveria.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Media;
using System.Runtime.InteropServices;
using System.Text;
namespace com.briveria.PDFDisplayPanel {
	internal partial class PDFDisplayPanelControl : IPDFDisplayControl, IPDFControl, INoteControl, IPDFGetUIString {
		#region 單機內容表
		/// <summary>
		/// The AfterSelect handler is attached only when treeView1 is first bound, so loading
		/// another book does not add a second handler and navigate twice per click. Outlines are
		/// fetched with 1-based indices from 1 to TotalOutlineNumber; when the book reports none,
		/// one node per page is built instead. Any exception is passed to log when it is set, and
		/// otherwise dropped, which can leave the tree partly built.
		/// </summary>
		private void ParseBookmarkStart() {
			try {
				IsBookmarkInital = true;
				this.displayPanel.ContentTreeView.Controls.Clear();
				if (treeView1 == null) {
					treeView1 = this.displayPanel.ContentTreeView;
					treeView1.Scrollable = true;
					treeView1.AfterSelect += new TreeViewEventHandler(treeView1_AfterSelect);
				}
				Outlines.Clear();
				TotalOutlineNumber = EBookPlayer.GetTotalOutLineNumber();
				if (TotalOutlineNumber > 0) {
					for (int index = 1; index < (TotalOutlineNumber + 1); index++) {
						Outlines.Add(ParseOutline(index));
					}
					if (Outlines.Count > 0) {
						ProcessOutlines();
					}
				}
				else {
					BuildPageBookmark();
				}
			}
			catch (Exception ex) {
				if (log != null)
					log(ex);
			}
		}
		/// <summary>
		/// Copies a fixed 5120 bytes from the native pointer into a buffer four bytes longer,
		/// decodes it as UTF-8 and trims trailing NUL characters. A null pointer is turned into an
		/// exception, which is logged here, so the caller gets "" rather than an error.
		/// </summary>
		private string ParseOutline(int pagenumber) {
			int outlinessize = 5120;
			string outlineText = "";
			IntPtr bufferP;
			byte[] buffer;
			try {
				bufferP = EBookPlayer.GetOutLine(pagenumber);
				if (bufferP == IntPtr.Zero) {
					throw new Exception("TK_ERROR_FORMAT");
				}
				buffer = new byte[outlinessize + 4];
				Marshal.Copy(bufferP, buffer, 0, outlinessize);
				// The four extra bytes past the copied block are zero, so the decoded text always
				// ends in NULs that the TrimEnd below removes.
				buffer[buffer.Length - 1] = 0;
				buffer[buffer.Length - 2] = 0;
				buffer[buffer.Length - 3] = 0;
				buffer[buffer.Length - 4] = 0;
				outlineText = Encoding.UTF8.GetString(buffer, 0, buffer.Length);
			}
			catch (Exception ex) {
				if (log != null)
					log(ex);
			}
			char[] charsToTrim = { '\0' };
			return outlineText.TrimEnd(charsToTrim);
		}
		/// <summary>
		/// Each outline string is a run of '='-separated records in pre-order. One shared list per
		/// string is consumed from its head by ParseTreeData, so records must appear parent first,
		/// then each child subtree in turn.
		/// </summary>
		private void ProcessOutlines() {
			string[] treestrings;
			List<string> listtree;
			foreach (string str in Outlines) {
				treestrings = str.Split("=".ToCharArray());
				listtree = new List<string>(treestrings);
				ParseTreeData(null, listtree);
			}
		}
		/// <summary>
		/// Each record is "text;tag;childCount". For example, "Ch1;3;2=Sec1;4;0=Sec2;6;0" adds Ch1
		/// (tag "3") at the root, then Sec1 and Sec2 under it, and expands Ch1. A record with fewer
		/// than three fields, or a count that is not an integer, throws, and the caller's caller
		/// logs it. An empty head record ends the walk without consuming anything.
		/// </summary>
		private void ParseTreeData(TreeNode parent, List<string> data) {
			if (string.IsNullOrEmpty(data[0])) {
				return;
			}
			string[] treedata = data[0].Split(";".ToCharArray());
			TreeNode currentnode = new TreeNode();
			currentnode.Text = treedata[0];
			currentnode.Tag = treedata[1];
			if (parent == null) {
				treeView1.Nodes.Add(currentnode);
			}
			else {
				parent.Nodes.Add(currentnode);
			}
			// Removing the head before recursing is what makes each child call read the next
			// record. Without it, the same record would be read again.
			data.RemoveAt(0);
			int childrencount = int.Parse(treedata[2]);
			if (childrencount > 0) {
				for (int index = 0; index < childrencount; index++) {
					ParseTreeData(currentnode, data);
				}
				currentnode.Expand();
			}
		}
		/// <summary>
		/// Used when the book has no outline. totalPage 3 gives "Page 1" to "Page 3" with tags "1"
		/// to "3"; totalPage 0 leaves the tree empty.
		/// </summary>
		private void BuildPageBookmark() {
			int pagenumber = totalPage;
			TreeNode pagenode;
			for (int index = 1; index < pagenumber + 1; index++) {
				pagenode = new TreeNode();
				pagenode.Text = "Page " + index.ToString();
				pagenode.Tag = index.ToString();
				treeView1.Nodes.Add(pagenode);
			}
		}
		/// <summary>
		/// Recolors the selection. A user click navigates to the page in the node's Tag. When
		/// SynTab set the selection it cleared updatepage, so this call only resets the flag and
		/// does not reload the page that is already shown.
		/// </summary>
		private void treeView1_AfterSelect(object sender, TreeViewEventArgs e) {
			SetTreeViewHighlight(treeView1.SelectedNode);
			if (updatepage) {
				string tag = treeView1.SelectedNode.Tag.ToString();
				// Only positive tags navigate. A non-numeric tag makes int.Parse throw out of the
				// event handler.
				if (int.Parse(tag) > 0) {
					DisplayPage(int.Parse(tag), float.Parse(DefaultRate));
					CurrentPage = int.Parse(tag);
					PDFDisplayPage(CurrentPage);
				}
			}
			else {
				updatepage = true;
			}
			oldnode = treeView1.SelectedNode;
		}
		/// <summary>
		/// Moves the side panel to CurrentPage. When the thumbnail panel is visible and holds one
		/// thumbnail per page, the thumbnail at CurrentPage - 1 becomes active and is scrolled to
		/// the top. Otherwise, when the contents tree is visible, the node covering CurrentPage is
		/// selected.
		/// </summary>
		private void SynTab() {
			if (this.displayPanel.Thumbpanel.Visible) {
				if (this.displayPanel.Thumbpanel.Controls.Count == totalPage) {
					if (Selectedindex > 0) {
						// target is the thumbnail made active last time; Selectedindex stays 0
						// until a first thumbnail has been activated.
						target.IsActive = false;
					}
					Selectedindex = CurrentPage;
					(this.displayPanel.Thumbpanel.Controls[CurrentPage - 1] as ImageViewer).IsActive = true;
					target = (this.displayPanel.Thumbpanel.Controls[CurrentPage - 1] as ImageViewer);
					// The AutoScrollPosition getter returns negative offsets and the setter takes
					// positive ones, so Top minus the getter's Y is the thumbnail's offset in the
					// scrolled content. For example, Top 120 with the panel scrolled by 300 gives
					// a getter Y of -300 and a target of 420.
					this.displayPanel.Thumbpanel.AutoScrollPosition = new Point(0, (this.displayPanel.Thumbpanel.Controls[CurrentPage - 1] as ImageViewer).Top - this.displayPanel.Thumbpanel.AutoScrollPosition.Y);
				}
			}
			else {
				if (this.displayPanel.ContentTreeView.Visible) {
					getnode(treeView1.Nodes[0]);
					TreeNode nextnode = node1.NextNode;
					// The search starts from node1 and its next sibling and walks forward and down
					// through nodes whose tags rise in page order.
					TreeNode currentnode = getNodeFromTag(node1, nextnode, CurrentPage);
					// If the node to select is already selected, AfterSelect is not raised, so
					// updatepage stays true for the next reader click. oldnode is null until a
					// first node has been selected.
					if (oldnode != null && oldnode.Equals(currentnode)) {
						updatepage = true;
					}
					else {
						updatepage = false;
					}
					treeView1.SelectedNode = currentnode;
					ScrollnodetoTop(currentnode);
				}
			}
		}
		/// <summary>
		/// The previous node is set back to a transparent background and black text unless it is
		/// still the selected one. The current selection then gets a blue background with white
		/// text.
		/// </summary>
		private void SetTreeViewHighlight(TreeNode targetnode) {
			if ((oldnode != null) && (!oldnode.Equals(treeView1.SelectedNode))) {
				oldnode.BackColor = Color.Transparent;
				oldnode.ForeColor = Color.Black;
			}
			treeView1.SelectedNode.BackColor = Color.FromArgb(51, 153, 255);
			treeView1.SelectedNode.ForeColor = Color.White;
		}
		/// <summary>
		/// Finds the deepest node whose page tag is the last one not after pageNumber, searching
		/// between node1 and a later sibling node2 (null means no upper bound). For example, with
		/// top tags 1, 5 and 9, where node 5 has children 6 and 8, page 7 moves from (1,5) to
		/// (5,9), descends to (6,9), narrows to (6,8) and returns node 6. Every tag it reads must
		/// parse as an integer.
		/// </summary>
		TreeNode getNodeFromTag(TreeNode node1, TreeNode node2, int pageNumber) {
			{
				TreeNode resultNode = null;
				int t1 = int.Parse((string)node1.Tag);
				int t2 = (node2 == null) ? -1 : int.Parse((string)node2.Tag);
				// A page at or before node1's tag resolves to node1 itself, which also covers
				// pages before the first outline entry.
				if (pageNumber <= t1) {
					resultNode = node1;
				}
				else if (t2 == pageNumber) {
					resultNode = node2;
				}
				else if ((t1 < pageNumber) && (pageNumber < t2)) {
					TreeNode next = node1.NextNode;
					if (node2 == next) {
						if (node1.FirstNode != null) {
							if (int.Parse(node1.FirstNode.Tag.ToString()) > pageNumber) {
								resultNode = node1;
							}
							else {
								resultNode = getNodeFromTag(node1.FirstNode, node2, pageNumber);
							}
						}
						else {
							resultNode = node1;
						}
					}
					else {
						if (next == null) {
							if (node1.FirstNode != null) {
								if (int.Parse(node1.FirstNode.Tag.ToString()) > pageNumber) {
									resultNode = node1;
								}
								else {
									resultNode = getNodeFromTag(node1.FirstNode, node1.FirstNode.NextNode, pageNumber);
								}
							}
							else {
								resultNode = node1;
							}
						}
						else {
							if (int.Parse((string)next.Tag) > pageNumber) {
								resultNode = getNodeFromTag(node1, next, pageNumber);
							}
							else {
								resultNode = getNodeFromTag(next, node2, pageNumber);
							}
						}
					}
				}
				else if ((t1 < pageNumber) && (t2 == -1)) {
					if (node1.FirstNode != null) {
						if (int.Parse(node1.FirstNode.Tag.ToString()) > pageNumber) {
							resultNode = node1;
						}
						else {
							resultNode = getNodeFromTag(node1.FirstNode, node1.FirstNode.NextNode, pageNumber);
						}
					}
					else {
						resultNode = node1;
					}
				}
				else if (t2 < pageNumber) {
					resultNode = getNodeFromTag(node2, node2.NextNode, pageNumber);
				}
				return resultNode;
			}
		}
		#endregion
		/// <summary>
		/// Both players are stopped before they are disposed. The streams are nulled so a later
		/// teardown skips them.
		/// </summary>
		private void SoundplayerStop() {
			flipplayer.Stop();
			Bgplayer.Stop();
			flipplayer.Dispose();
			Bgplayer.Dispose();
			if (Bgstream != null) {
				Bgstream.Dispose();
				Bgstream = null;
			}
			if (Flipstream != null) {
				Flipstream.Dispose();
				Flipstream = null;
			}
		}
		/// <summary>
		/// Resets all per-book state so another book can be opened. It stops the thumbnail checks
		/// and background workers, releases the engine, timers, toolbar and sound, saves notes, and
		/// clears the pages, tree and thumbnails.
		/// </summary>
		private void SetPDFDefult() {
			FrontDone = false;
			ImageViewer.StopCheckThumb();
			if (FBW != null) {
				if (FBW.IsBusy) {
					// CancelAsync only requests a stop; the worker is disposed and dropped
					// straight away without waiting for it to finish.
					FBW.CancelAsync();
				}
				FBW.Dispose();
				FBW = null;
			}
			if (BBW != null) {
				if (BBW.IsBusy) {
					BBW.CancelAsync();
				}
				BBW.Dispose();
				BBW = null;
			}
			twopageRRate = "";
			twopageLRate = "";
			ImageViewer.StopCheckThumb();
			this.displayPanel.Thumbpanel.ResumeLayout();
			//不能使用using try catch取代 資源未被正常釋放會造成錯誤
			try {
				// Exceptions from releasing the engine are swallowed so that the rest of the
				// teardown still runs.
				EBookPlayer.Dispose();
			}
			catch (Exception) {
				Console.WriteLine();
			}
			if (toolbarUItimer != null) {
				toolbarUItimer.Enabled = false;
				toolbarUItimer.Dispose();
				toolbarUItimer = null;
			}
			SoundplayerStop();
			if (SoundBookTag != null) {
				SoundBookTag.Close();
				SoundBookTag = null;
			}
			if (toolbarUItimer != null) {
				toolbarUItimer.Enabled = false;
				toolbarUItimer.Dispose();
				toolbarUItimer = null;
			}
			if (pdftoolbar != null) {
				pdftoolbar.Visible = false;
				if (!pdftoolbar.toolbarclose) {
					pdftoolbar.Close();
				}
				pdftoolbar = null;
			}
			firstSettoolbar = true;
			playing_filepath = null;
			thumbCurrentIndex = 1;
			if (thumbDelayTimer != null) {
				thumbDelayTimer.Enabled = false;
				thumbDelayTimer.Dispose();
				thumbDelayTimer = null;
			}
			if (SoundBookTagTimer != null) {
				SoundBookTagTimer.Enabled = false;
				SoundBookTagTimer.Dispose();
				SoundBookTagTimer = null;
			}
			if (SoundBookTagvisableTimer != null) {
				SoundBookTagvisableTimer.Enabled = false;
				SoundBookTagvisableTimer.Dispose();
				SoundBookTagvisableTimer = null;
			}
			IsThumbInitial = false;
			ThumbIniting = false;
			IsBookmarkInital = false;

			objContextMenu = null;

			// Order matters here. The resume page is stored in NoteTable before NoteSaver.Write so
			// it is saved with the notes, and ReleaseAllNotes runs while page1 and page2 still
			// name the shown pages.
			int resumepage = CurrentPage;
			ReseteBookTabParements(resumepage);
			NoteSaver.Write(NoteTable);
			ReleaseAllNotes();
			CurrentPage = 1;
			page1 = 0;
			page2 = 0;
			totalPage = 0;
			NeedfitPageWidth = true;
			StartPage = 1;
			IsthumbOpen = false;
			this.displayPanel.PDFpanel.AutoScrollPosition = new Point(0, 0);
			updatepage = true;
			if (treeView1 != null) {
				treeView1.Nodes.Clear();
			}
			this.displayPanel.splitContainer1.SplitterDistance = 0;
			// Disposing a thumbnail also takes it out of the panel.
			while (this.displayPanel.Thumbpanel.Controls.Count > 0) {
				this.displayPanel.Thumbpanel.Controls[0].Dispose();
			}
			this.displayPanel.Thumbpanel.Controls.Clear();
			thumboffset = THUMB_OFFSET;
			this.displayPanel.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
			this.displayPanel.pictureBox2.SizeMode = PictureBoxSizeMode.AutoSize;
			IsSoundBook = false;
		}
		/// <summary>
		/// Clears the child controls of the picture boxes for the shown pages and empties
		/// HighlightObjectTable. When notes exist, it also removes every Note control from the
		/// parent of the last picture box it handled.
		/// </summary>
		private void ReleaseAllNotes() {
			PictureBox curpicturebox = null;
			List<string> currentpagenumber = new List<string>();
			if (page1 > 0) {
				currentpagenumber.Add(page1.ToString());
			}
			if (page2 > 0) {
				currentpagenumber.Add(page2.ToString());
			}
			for (int index = 0; index < currentpagenumber.Count; index++) {
				if (index == 0) {
					curpicturebox = this.displayPanel.Displaypage1;
				}
				else {
					curpicturebox = this.displayPanel.Displaypage2;
				}
				curpicturebox.Controls.Clear();
			}
			HighlightObjectTable.Clear();
			if (NoteObjectTable.Count == 0) {
				return;
			}
			List<int> notecontrolindex = new List<int>();
			for (int index = 0; index < curpicturebox.Parent.Controls.Count; index++) {
				if (curpicturebox.Parent.Controls[index] is com.briveria.Utility.Note) {
					notecontrolindex.Add(index);
				}
			}
			// Indices were collected in ascending order, so removing from the highest down keeps
			// the lower indices valid. For example, Note controls at 2 and 5 are removed as 5,
			// then 2.
			for (int index = notecontrolindex.Count; index > 0; index--) {
				curpicturebox.Parent.Controls.RemoveAt(notecontrolindex[index - 1]);
			}
			NoteObjectTable.Clear();
		}
		/// <summary>
		/// -1 marks the outline as not yet read. The resume page is stored under
		/// NoteSaver.resumePage when a note table exists, and the records of the last shown pages
		/// and their sizes are dropped.
		/// </summary>
		private void ReseteBookTabParements(int resumepage) {
			TotalOutlineNumber = -1;
			if (NoteTable != null) {
				NoteTable[NoteSaver.resumePage] = resumepage;
			}
			this.eBookLastPage.Clear();
			this.eBookLastPageSize.Clear();
		}
		/// <summary>
		/// Copies the rectangles keyed "1" to Bookmark.Count into a new table under consecutive
		/// keys "1", "2" and so on, in the same order.
		/// </summary>
		private Hashtable unionVerticalLines(Hashtable Bookmark) {
			Hashtable newBookmark = new Hashtable();
			Rectangle base_r, target_r;
			bool hasResult = false;
			//use bookmark
			for (int Line = 1; Line <= Bookmark.Count; Line++) {
				hasResult = false;
				target_r = (Rectangle)Bookmark[Line.ToString()];
				if (newBookmark.Count == 0) {
					newBookmark.Add("1", target_r);
				}
				else {
					if (!hasResult) {
						newBookmark.Add((newBookmark.Count + 1).ToString(), target_r);
					}
				}
			}
			return newBookmark;
		}
		/// <summary>
		/// Hashtable.Equals compares references, so the argument is matched to Bookmark1 by
		/// identity and otherwise taken to be Bookmark2. The matched field is replaced with a clone
		/// of the renumbered table, and the ref argument is pointed at the new field value.
		/// </summary>
		private bool isVerticalMode(ref Hashtable Bookmark) {
			this.WritingMode = -1;
			Hashtable newHashtable = unionVerticalLines(Bookmark);
			if (Bookmark.Equals(Bookmark1)) {
				Bookmark1.Clear();
				Bookmark1 = (Hashtable)newHashtable.Clone();
				Bookmark = Bookmark1;
			}
			else {
				Bookmark2.Clear();
				Bookmark2 = (Hashtable)newHashtable.Clone();
				Bookmark = Bookmark2;
			}
			return (WritingMode == 1);
		}
		/// <summary>
		/// Draws the live selection over lines MinLine to MaxLine of the given page box. These
		/// rectangles are kept per line number in HightLightTable or HightLightTable2 and are not
		/// saved. The previous selection is taken off the box first, so dragging redraws it rather
		/// than stacking copies.
		/// </summary>
		private void PaintEbookHighlight(int MinLine, int MaxLine, Point StartPt, Point EndPt, string _index, Hashtable Bookmark, bool isVertical, PictureBox Pic) {
			int minLine = MinLine;
			int maxLine = MaxLine;
			if (minLine < 1)
				return;
			Rectangle rect;
			Hashtable currentHighlight = (Pic == this.displayPanel.pictureBox1) ? HightLightTable : HightLightTable2;
			foreach (UserRectangle p in currentHighlight.Values) {
				Pic.Controls.Remove(p);
			}
			for (int cLine = minLine; cLine <= maxLine; cLine++) {
				rect = (Rectangle)Bookmark[cLine.ToString()];
				UserRectangle newp = new UserRectangle();
				if (cLine == minLine) {
					if (isVertical) {
						newp.Location = new Point(rect.Left, rect.Top);
						newp.Size = (cLine == maxLine) ? new Size(rect.Width, Math.Min(rect.Height, EndPt.Y - StartPt.Y)) : new Size(rect.Width, rect.Height);
					}
					else {
						newp.Location = new Point(StartPt.X, (rect.Top));
						// A first line that is not also the last runs from StartPt.X to the line's
						// right edge. For example, Left 50, Width 400 and StartPt.X 200 give
						// min(400, 400 - 200 + 50) = 250, which covers 200 to 450.
						newp.Size = (cLine == maxLine) ? new Size(Math.Min(rect.Width, EndPt.X - StartPt.X), rect.Height) : new Size(Math.Min(rect.Width, rect.Width - StartPt.X + rect.Left), rect.Height);
					}
				}
				else if (cLine == maxLine) {
					if (isVertical) {
						newp.Location = new Point(rect.Left, rect.Top);
						newp.Size = new Size(rect.Width, rect.Height);
					}
					else {
						newp.Location = new Point(rect.Left, (rect.Top));
						// The last line runs from its left edge to EndPt.X; a single-line
						// selection spans StartPt.X to EndPt.X, capped at the line width.
						newp.Size = new Size(Math.Min(rect.Width, EndPt.X - rect.Left), rect.Height);
					}
				}
				else {
					newp.Location = new Point(rect.Left, rect.Top);
					newp.Size = new Size(rect.Width, rect.Height);
				}
				// An alpha of 100 out of 255 keeps the text under the rectangle readable.
				newp.BackColor = Color.FromArgb(100, SelectColor);
				// Keys are int line numbers. Any older rectangle for the same line is removed from
				// both the box and the table before the new one is added.
				if (currentHighlight.ContainsKey(cLine)) {
					Pic.Controls.Remove((UserRectangle)currentHighlight[cLine]);
					currentHighlight.Remove(cLine);
				}
				currentHighlight.Add(cLine, newp);
				Pic.Controls.Add(newp);
			}
			Pic.Invalidate();
		}
		/// <summary>
		/// Turns a finished selection into saved highlights on the left page (_index "1") or the
		/// right page. It builds one rectangle per line with the same geometry as
		/// PaintEbookHighlight, adds it to the page's list in HighlightObjectTable and writes that
		/// list to NoteTable. It returns early when MinLine is below 1 or the page has no line
		/// rectangles.
		/// </summary>
		private void PaintEbookHighlightAndSave(int MinLine, int MaxLine, Point StartPt, Point EndPt, string _index) {
			int minLine = MinLine;
			int maxLine = MaxLine;
			if (minLine < 1) {
				return;
			}
			PictureBox curpicturebox = null;
			Hashtable curbookmark = null;
			string curpagenumber = null;
			if (_index.Equals("1")) {
				curpicturebox = this.displayPanel.Displaypage1;
				curbookmark = Bookmark1;
				curpagenumber = page1.ToString();
			}
			else {
				curpicturebox = this.displayPanel.Displaypage2;
				curbookmark = Bookmark2;
				curpagenumber = page2.ToString();
			}
			if (curbookmark.Count == 0) {
				return;
			}
			bool isVertical = false;
			// All rectangles from one selection share highlightnumber, one more than the number of
			// the last rectangle on the page, starting at 0. A right-click delete removes by this
			// number, so the whole group goes together.
			List<UserRectangle> newhighlights = HighlightObjectTable[curpagenumber] as List<UserRectangle>;
			if (newhighlights == null) {
				newhighlights = new List<UserRectangle>();
				highlightnumber = 0;
			}
			else if (newhighlights.Count == 0) {
				highlightnumber = 0;
			}
			else {
				highlightnumber = newhighlights[newhighlights.Count - 1].number + 1;
			}
			Rectangle rect;
			int nowNumber = newhighlights.Count;
			double dx, dy, x, y;
			for (int cLine = minLine; cLine <= maxLine; cLine++) {
				rect = (Rectangle)curbookmark[cLine.ToString()];
				UserRectangle newp = new UserRectangle();
				curpicturebox.Controls.Add(newp);
				if (cLine == minLine) {
					if (isVertical) {
						newp.Location = new Point(rect.Left, rect.Top);
						newp.Size = (cLine == maxLine) ? new Size(rect.Width, Math.Min(rect.Height, EndPt.Y - StartPt.Y)) : new Size(rect.Width, rect.Height);
					}
					else {
						newp.Location = new Point(StartPt.X, (rect.Top));
						newp.Size = (cLine == maxLine) ? new Size(Math.Min(rect.Width, EndPt.X - StartPt.X), rect.Height) : new Size(Math.Min(rect.Width, rect.Width - StartPt.X + rect.Left), rect.Height);
					}
				}
				else if (cLine == maxLine) {
					if (isVertical) {
						newp.Location = new Point(rect.Left, rect.Top);
						newp.Size = new Size(rect.Width, rect.Height);
					}
					else {
						newp.Location = new Point(rect.Left, (rect.Top));
						newp.Size = new Size(Math.Min(rect.Width, EndPt.X - rect.Left), rect.Height);
					}
				}
				else {
					newp.Location = new Point(rect.Left, rect.Top);
					newp.Size = new Size(rect.Width, rect.Height);
				}
				newp.MouseEnter += new EventHandler(RECT_MouseEnter);
				newp.MouseLeave += new EventHandler(RECT_MouseLeave);
				newp.MouseUp += new MouseEventHandler(RECT_MouseUp);
				newp.Cursor = Cursors.Hand;
				newp.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
				newp.number = this.highlightnumber;
				// Tag is the rectangle's position in the page list, starting after the existing
				// ones, and SaveHighlightToNoteTable uses it as the index of its stored line.
				newp.Tag = nowNumber++;
				newp.BackColor = Color.FromArgb(100, SelectColor);
				// Positions are stored as fractions of the box size, truncated to five decimals by
				// integer division. For example, X 250 in a box 1000 wide gives 25000000 / 1000 =
				// 25000, times 0.00001 = 0.25.
				x = newp.Location.X * 100000 / curpicturebox.Width * 0.00001;
				y = newp.Location.Y * 100000 / curpicturebox.Height * 0.00001;
				dx = newp.Width * 100000 / curpicturebox.Width * 0.00001;
				dy = newp.Height * 100000 / curpicturebox.Height * 0.00001;
				newp.XP = x;
				newp.YP = y;
				newp.WP = dx;
				newp.HP = dy;
				newp.indexinPage = cLine;
				newhighlights.Add(newp);
			}
			if (newhighlights.Count > 0) {
				foreach (UserRectangle p in newhighlights) {
					p.BackColor = Color.FromArgb(100, SelectColor);
				}
			}
			// A list that already existed for this page was updated in place, so only a new list
			// needs to be registered.
			if (!HighlightObjectTable.ContainsKey(curpagenumber) && (newhighlights.Count > 0)) {
				HighlightObjectTable.Add(curpagenumber, newhighlights);
			}
			SaveHighlightToNoteTable(curpagenumber);
		}
		/// <summary>
		/// Deletes a highlight group after a confirmation dialog centered on the main form.
		/// IsDeleteHighlight limits this to a right-button release while the pointer is over a
		/// highlight.
		/// </summary>
		private void RECT_MouseUp(object sender, MouseEventArgs e) {
			if ((e.Button == MouseButtons.Right) && (IsDeleteHighlight)) {
				int delindex = (sender as UserRectangle).number;
				if (Messageform == null) {
					Messageform = new MessageForm(getUIString("DELETEHIGHLIGHT"), MessageForm.MessageIcon.YESNO, _mainform.Icon);
					Messageform.Owner = _mainform;
				}
				Messageform.Location = new Point(_mainform.Location.X + (_mainform.Width - Messageform.Width) / 2, _mainform.Location.Y + (_mainform.Height - Messageform.Height) / 2);
				// result is reset so that closing the dialog without choosing counts as No.
				Messageform.result = false;
				Messageform.ShowDialog();
				bool isOK = Messageform.result;
				Messageform.Dispose();
				Messageform = null;
				if (isOK) {
					string pagenumber = "";
					// The parent box's Tag "1" marks the left page; any other value means the
					// right page.
					if ((sender as UserRectangle).Parent.Tag.Equals("1")) {
						pagenumber = page1.ToString();
					}
					else {
						pagenumber = page2.ToString();
					}
					List<UserRectangle> templist = HighlightObjectTable[pagenumber] as List<UserRectangle>;
					// Walks backwards so RemoveAt does not shift entries that are still to be
					// checked. Removed rectangles are hidden, not taken out of the box's controls.
					for (int index = templist.Count; index > 0; index--) {
						if (templist[index - 1].number == delindex) {
							templist[index - 1].Visible = false;
							templist.RemoveAt(index - 1);
						}
					}
					SaveHighlightToNoteTable(pagenumber);
				}
			}
		}
		private void RECT_MouseLeave(object sender, EventArgs e) {
			IsDeleteHighlight = false;
		}
		/// <summary>
		/// Together with MouseLeave, this keeps IsDeleteHighlight true only while the pointer is
		/// inside a highlight.
		/// </summary>
		private void RECT_MouseEnter(object sender, EventArgs e) {
			(sender as UserRectangle).Cursor = System.Windows.Forms.Cursors.Hand;
			IsDeleteHighlight = true;
		}
		/// <summary>
		/// Writes the page's live highlights into NoteTable under NoteSaver.hightlight plus the
		/// page number, one comma-separated line per rectangle in HighlightColumn order. It returns
		/// without change when the page has no highlight list.
		/// </summary>
		private void SaveHighlightToNoteTable(string pagenumber) {
			Size curpicturesize = this.eBookLastPageSize[0];
			if (page2 > 0) {
				if ((int.Parse(pagenumber) % 2) == 0) {
					curpicturesize = this.eBookLastPageSize[1];
				}
			}
			List<string> noteString = NoteTable[NoteSaver.hightlight + pagenumber] as List<string>;
			List<UserRectangle> pageHighlights = HighlightObjectTable[pagenumber] as List<UserRectangle>;
			if (pageHighlights == null) {
				return;
			}
			// When the counts differ, for example after a delete, the stored lines are cleared and
			// rebuilt. Each id is then at or past the list's Count, so every line is appended in
			// list order.
			if ((noteString != null) && (noteString.Count != (pageHighlights.Count))) {
				noteString.Clear();
			}
			foreach (UserRectangle p in pageHighlights) {
				int id = int.Parse(p.Tag.ToString());
				string[] noteContent = new string[System.Enum.GetValues(typeof(HighlightColumn)).Length];
				noteContent[(int)HighlightColumn.pagenumber] = pagenumber;
				noteContent[(int)HighlightColumn.no] = p.number.ToString();
				noteContent[(int)HighlightColumn.tag] = id.ToString();
				noteContent[(int)HighlightColumn.left] = p.XP.ToString();
				noteContent[(int)HighlightColumn.top] = p.YP.ToString();
				noteContent[(int)HighlightColumn.width] = p.WP.ToString();
				noteContent[(int)HighlightColumn.height] = p.HP.ToString();
				noteContent[(int)HighlightColumn.R] = p.BackColor.R.ToString();
				noteContent[(int)HighlightColumn.G] = p.BackColor.G.ToString();
				noteContent[(int)HighlightColumn.B] = p.BackColor.B.ToString();
				noteContent[(int)HighlightColumn.indexinpage] = p.indexinPage.ToString();
				string tempString = String.Empty;
				// Fields are joined in enum order, giving a line such as
				// "3,0,1,0.25,0.1,0.5,0.02,255,255,0,4" when the enum lists columns in the order
				// they are filled above.
				for (int index = 0; index < System.Enum.GetValues(typeof(HighlightColumn)).Length; index++) {
					if (index == 0) {
						tempString = noteContent[index];
					}
					else {
						tempString += "," + noteContent[index];
					}
				}
				if (noteString == null) {
					noteString = new List<string>();
					noteString.Add(tempString);
				}
				else {
					// When the counts already match, the line at index Tag is overwritten and a
					// larger Tag appends.
					if (id >= noteString.Count) {
						noteString.Add(tempString);
					}
					else {
						noteString[int.Parse(p.Tag.ToString())] = tempString;
					}
				}
			}
			// An existing list was changed in place, so only a newly created list has to be added.
			if (NoteTable.ContainsKey(NoteSaver.hightlight + pagenumber) == false) {
				NoteTable.Add(NoteSaver.hightlight + pagenumber, noteString);
			}
		}
		/// <summary>
		/// Loads line rectangles for each shown page from EBookPlayer into Bookmark1 (first page)
		/// and Bookmark2 (second page). The keys are the line identifiers given as text in the
		/// data. Each table is cleared first, so a page with no line data leaves it empty.
		/// </summary>
		private void ListAllLinesPosition() {
			Hashtable curbookmark = null;
			List<int> currentpagenumber = new List<int>();
			if (page1 > 0) {
				currentpagenumber.Add(page1);
			}
			if (page2 > 0) {
				currentpagenumber.Add(page2);
			}
			try {
				for (int index = 0; index < currentpagenumber.Count; index++) {
					IntPtr bufferP = EBookPlayer.LoadLinePosition(currentpagenumber[index]);
					int linespositionsize = 5120;
					// A page without lines leaves no entries of the page shown before.
					(index == 0 ? Bookmark1 : Bookmark2).Clear();
					if (bufferP != IntPtr.Zero) {
						byte[] buffer = new byte[linespositionsize + 4];
						Marshal.Copy(bufferP, buffer, 0, linespositionsize);
						buffer[buffer.Length - 1] = 0;
						buffer[buffer.Length - 2] = 0;
						buffer[buffer.Length - 3] = 0;
						buffer[buffer.Length - 4] = 0;
						string linesText = "";
						linesText = Encoding.UTF8.GetString(buffer, 0, buffer.Length);
						char[] charsToTrim = { '\0' };
						string tempstring = linesText.TrimEnd(charsToTrim);
						string[] strsplit = tempstring.Split(";".ToCharArray());
						if (index == 0) {
							curbookmark = Bookmark1;
						}
						else {
							curbookmark = Bookmark2;
						}
						curbookmark.Clear();
						foreach (string s in strsplit) {
							// Parsing stops at the first record that starts with a NUL or "0",
							// which ends the useful data in the fixed-size buffer.
							if ((s.StartsWith("\0", StringComparison.Ordinal)) || (s.StartsWith("0"))) {
								break;
							}
							string[] subsplit = s.Split(" ".ToCharArray());
							// In a record of at least nine space-separated tokens, token 1 is the
							// key, tokens 2 and 4 give left and top, and tokens 6 and 8 give right
							// and bottom. For example, "a 3 100 b 200 c 500 d 230" gives key "3"
							// and a rectangle at (100, 202) of size 400 x 28, since top is shifted
							// down by 2. A bad number ends the parse for that page.
							if (subsplit.Length >= 9) {
								Point p1, p2;
								Rectangle rect;
								try {
									p1 = new Point(int.Parse(subsplit[2]), int.Parse(subsplit[4]) + 2);
									p2 = new Point(int.Parse(subsplit[6]), int.Parse(subsplit[8]));
									rect = new Rectangle(p1, new Size(p2.X - p1.X, p2.Y - p1.Y));
								}
								catch {
									break;
								}
								curbookmark.Add(subsplit[1], rect);
							}
						}
					}
				}
			}
			catch (Exception ex) {
				if (log != null)
					log(ex);
			}
		}
		/// <summary>
		/// Shows the saved highlights for the current page1 and page2. The parameter is overwritten
		/// in the loop. It records each shown page and its box size in eBookLastPage and
		/// eBookLastPageSize, which SaveHighlightToNoteTable later reads by index 0 and 1.
		/// </summary>
		private void LoadHighlightToPage(string pagenumber) {
			PictureBox curpicturebox = null;
			List<string> currentpagenumber = new List<string>();
			if (page1 > 0) {
				currentpagenumber.Add(page1.ToString());
			}
			if (page2 > 0) {
				currentpagenumber.Add(page2.ToString());
			}

			// When the first shown page changed, the highlights of the previous pages are moved to
			// the box now showing them, or hidden.
			if (this.eBookLastPage.Count > 0 && (currentpagenumber[0].Equals(this.eBookLastPage[0]) == false)) {
				SetHighlightVisibility(this.eBookLastPage);
			}
			this.eBookLastPage.Clear();
			this.eBookLastPageSize.Clear();
			for (int index = 0; index < currentpagenumber.Count; index++) {
				if (index == 0) {
					curpicturebox = this.displayPanel.Displaypage1;
				}
				else {
					curpicturebox = this.displayPanel.Displaypage2;
				}
				pagenumber = currentpagenumber[index];
				// Highlights already built are only repositioned. Otherwise they are rebuilt from
				// NoteTable, if the page has saved lines, and cached.
				if (HighlightObjectTable.ContainsKey(pagenumber)) {
					List<string> temppagenumber = new List<string>();
					temppagenumber.Add(pagenumber);
					SetHighlightVisibility(temppagenumber);
				}
				else {
					List<string> noteString = NoteTable[NoteSaver.hightlight + pagenumber] as List<string>;
					if (noteString != null) {
						List<UserRectangle> pageHighlights = new List<UserRectangle>();
						foreach (string s in noteString) {
							string[] noteParams = s.Split(",".ToCharArray());
							double newWp = double.Parse(noteParams[(int)HighlightColumn.width]);
							double newHp = double.Parse(noteParams[(int)HighlightColumn.height]);
							// Stored fractions are scaled to the current box. For example, left
							// 0.25 in a box 1000 wide puts X at 250, so highlights follow a change
							// of zoom.
							double newX = curpicturebox.Width * double.Parse(noteParams[(int)HighlightColumn.left]);
							double newY = curpicturebox.Height * double.Parse(noteParams[(int)HighlightColumn.top]);
							UserRectangle r = new UserRectangle();
							r.MouseEnter += new EventHandler(RECT_MouseEnter);
							r.MouseLeave += new EventHandler(RECT_MouseLeave);
							r.MouseUp += new MouseEventHandler(RECT_MouseUp);
							r.Cursor = Cursors.Hand;
							r.number = int.Parse(noteParams[(int)HighlightColumn.no]);
							r.BackColor = Color.FromArgb(100, int.Parse(noteParams[(int)HighlightColumn.R]), int.Parse(noteParams[(int)HighlightColumn.G]), int.Parse(noteParams[(int)HighlightColumn.B]));
							r.Location = new Point((int)newX, (int)newY);
							r.Size = new Size((int)(curpicturebox.Width * newWp), (int)(curpicturebox.Height * newHp));
							r.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
							r.Tag = int.Parse(noteParams[(int)HighlightColumn.tag]);
							r.XP = double.Parse(noteParams[(int)HighlightColumn.left]);
							r.YP = double.Parse(noteParams[(int)HighlightColumn.top]);
							r.WP = newWp;
							r.HP = newHp;
							r.indexinPage = int.Parse(noteParams[(int)HighlightColumn.indexinpage]);
							curpicturebox.Controls.Add(r);
							pageHighlights.Add(r);
						}
						HighlightObjectTable.Add(pagenumber, pageHighlights);
					}
				}
				this.eBookLastPage.Add(currentpagenumber[index]);
				this.eBookLastPageSize.Add(new Size(curpicturebox.Width, curpicturebox.Height));//存取當時的PictureBox1的尺寸
			}
		}
		/// <summary>
		/// For each listed page with highlights, moves its rectangles to the picture box now
		/// showing that page. X and width come from the stored fractions, and Y and height from the
		/// page's current line rectangle. Pages not shown are hidden.
		/// </summary>
		private void SetHighlightVisibility(List<string> PagenumberList) {
			if (PagenumberList.Count == 0) {
				return;
			}
			foreach (string p in PagenumberList) {
				if (HighlightObjectTable.ContainsKey(p)) {
					List<UserRectangle> pageHighlights = HighlightObjectTable[p] as List<UserRectangle>;
					bool isShown = false;
					PictureBox target = null;
					Hashtable targetBookmark = null;
					// page2 is checked first, so a page number equal to both page1 and page2 goes
					// to the second box.
					if ((page2 > 0) && (page2.ToString().Equals(p))) {
						isShown = true;
						target = this.displayPanel.Displaypage2;
						targetBookmark = Bookmark2;
					}
					if (!isShown && page1.ToString().Equals(p)) {
						isShown = true;
						target = this.displayPanel.Displaypage1;
						targetBookmark = Bookmark1;
					}
					if (isShown) {
						foreach (UserRectangle r in pageHighlights) {
							PictureBox notTarget = target.Equals(this.displayPanel.Displaypage1) ? this.displayPanel.Displaypage2 : this.displayPanel.Displaypage1;
							notTarget.Controls.Remove(r);
							target.Controls.Add(r);
							// While getPageTimer is running, the rectangles are hidden instead of
							// placed.
							if ((this.getPageTimer == null) || (this.getPageTimer.Enabled == false)) {
								Rectangle linerect = (Rectangle)targetBookmark[r.indexinPage.ToString()];
								r.Location = new Point((int)(target.Width * r.XP), linerect.Y);
								r.Size = new Size((int)(target.Width * r.WP), linerect.Height);
								r.Visible = true;
							}
							else {
								r.Visible = false;
							}
						}
					}
					else {
						UpdateHighlightPositionInPage(p);
					}
				}
			}
		}
		/// <summary>
		/// Hides every highlight of a page that is not on screen. It does nothing when the page has
		/// no highlights or no page sizes have been recorded yet.
		/// </summary>
		private void UpdateHighlightPositionInPage(string pagenumber) {
			if (!HighlightObjectTable.ContainsKey(pagenumber)) {
				return;
			}
			if (this.eBookLastPageSize.Count == 0) {
				return;
			}
			List<UserRectangle> pageHighlights = HighlightObjectTable[pagenumber] as List<UserRectangle>;
			foreach (UserRectangle r in pageHighlights) {
				r.Visible = false;
			}
		}
	}
}
