/*
 * Runs the toolbar-driven interactions of the PDF display control: highlight strokes over one or
 * two page picture boxes, page and zoom-rate entry, the thumbnail and catalog side panel,
 * autozoom, and showing or collapsing the floating toolbar. A highlight starts at Highlight_Click,
 * which shows a modal color picker. Its FormClosing handler sets the pen cursor. MouseDown,
 * MouseMove and MouseUp then share Ishighlight, Selectedpanelidx, MouseStartPoint and the two line
 * numbers to preview, resolve and save the stroke, and the mode is reset after each stroke.
 * Openthumb, tabcontrol_SelectedChange and splitmove either start thumbnail setup or use getnode
 * and getNodeFromTag to select the catalog node for CurrentPage.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using com.briveria.Utility;
using com.briveria.PDFDisplayPanel.Properties;
namespace com.briveria.PDFDisplayPanel
{
    internal partial class PDFDisplayPanelControl : IPDFDisplayControl, IPDFControl, INoteControl, IPDFGetUIString
    {
        #region IPDFControl
        /// <summary>
        /// Copies the toolbar's toggle into Ishighlight. ShowDialog blocks until the picker closes,
        /// and by then colorpicker_FormClosing has set the color and cursor. The picker is disposed
        /// and nulled so the next click builds a new one. A pending add-note mode is cancelled so
        /// the next mouse-up is not also taken as a note placement. Turning the toggle off just
        /// resets highlight mode.
        /// </summary>
        void IPDFControl.Highlight_Click()
        {
	        Ishighlight = pdftoolbar.Ishighlight;
	        if (Ishighlight) {
		        if (colorpicker == null) {
			        colorpicker = new ColorPickerControl(_mainform.Icon);
					colorpicker.Text = getUIString("COLORPICKER_TITLE");
			        colorpicker.Owner = _mainform;
			        colorpicker.FormClosing += new FormClosingEventHandler(colorpicker_FormClosing);
			        // Centers the picker over displayPanel in screen coordinates: for example,
			        // with a panel 800 wide and a picker 300 wide, the picker's left edge lands
			        // 250 pixels to the right of pt.X.
			        Point pt = displayPanel.PointToScreen(displayPanel.Location);
			        colorpicker.Location = new Point(pt.X + (displayPanel.Width - colorpicker.Width) / 2, pt.Y + (displayPanel.Height - colorpicker.Height) / 2);
			        _mainform.Focus();
			        colorpicker.ShowDialog();
			        colorpicker.Dispose();
			        colorpicker = null;
			        if(AddNote) {
			        	ResetAddnote();
			        }
		        }
	        } else {
		        Resethighlight();
	        }
        }

        /// <summary>
        /// Color.Brown from the picker is handled as a cancel and leaves highlight mode. Any other
        /// color turns the picker's Colortag into a pen cursor on both pages and tints Drawpanel
        /// with alpha 100, so the drag area shows a translucent version of the chosen color.
        /// </summary>
        private void colorpicker_FormClosing(object sender, FormClosingEventArgs e)
        {
	        SelectColor = (sender as ColorPickerControl).PickColor;
	        if (SelectColor == Color.Brown) {
		        Resethighlight();
		        return;
	        }
			int tag = (sender as ColorPickerControl).Colortag;
			Bitmap penimg = getcolorpen(tag);
			highlightcursor = new Cursor(penimg.GetHicon());
			displayPanel.Displaypage1.Cursor = highlightcursor;
			displayPanel.Displaypage2.Cursor = highlightcursor;
			displayPanel.Drawpanel.BackColor = Color.FromArgb(100, SelectColor);
        }

        /// <summary>
        /// Tags 1 to 9 each pick a pen bitmap. Any other tag, including 0 or a negative one, gives
        /// the black pen, the same as tag 1.
        /// </summary>
        private Bitmap getcolorpen(int colortag)
        {
        	Bitmap colorpen = Resources.penblack;
        	switch (colortag) {
				case 1:
					colorpen = Resources.penblack;
		        		break;
				case 2:
					colorpen = Resources.penred;
		        		break;
				case 3:
					colorpen = Resources.penblue;
		        		break;
		        case 4:
					colorpen = Resources.penorange;
		        		break;
		        case 5:
					colorpen = Resources.penyellow;
		        		break;
		        case 6:
					colorpen = Resources.pensalmon;
		        		break;
		        case 7:
					colorpen = Resources.pengreen;
		        		break;
		        case 8:
					colorpen = Resources.penpink;
		        		break;
		        case 9:
					colorpen = Resources.pengray;
		        		break;
		        default:
					colorpen = Resources.penblack;
		        		break;
        	}
			return colorpen;
        }
        /// <summary>
        /// Clears the mode in both the control and the toolbar and restores the button image and
        /// default cursors on both pages. It does not hide Drawpanel or clear the preview tables.
        /// </summary>
        private void Resethighlight()
        {
	        Ishighlight = false;
	        pdftoolbar.Ishighlight = false;
	        pdftoolbar.BtnHighLight.Image = Resources.EDCHighLightBtnNormal;
	        displayPanel.Displaypage1.Cursor = Cursors.Default;
	        displayPanel.Displaypage2.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Acts only on a left press in highlight mode, and is ignored while the picker is still
        /// visible. A Tag of "1" means Displaypage1 and any other Tag means Displaypage2. Drawpanel
        /// is moved into that page at the press point, and Selectedpanelidx and MouseStartPoint are
        /// stored for the move and up handlers.
        /// </summary>
        private void Displaypage1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && Ishighlight) {
                if (colorpicker != null && colorpicker.Visible) {
                    return;
                }
							Selectedpanelidx = (sender as PictureBox).Tag.ToString();
													PictureBox panel;
							if(Selectedpanelidx.Equals("1")){
							panel = displayPanel.Displaypage1;

							}else{
							panel = displayPanel.Displaypage2;
							}
                displayPanel.Drawpanel.Size = new Size(1, 1);
								panel.Controls.Add(displayPanel.Drawpanel);
                displayPanel.Drawpanel.Location = e.Location;
                displayPanel.Drawpanel.Visible = true;
                MouseStartPoint = e.Location;
                
            }
        }

        /// <summary>
        /// If a drag moves over a page other than the one pressed, Selectedpanelidx is cleared, and
        /// MouseUp then drops the stroke. Otherwise the matching page's line table is used:
        /// Bookmark1 for page "1", Bookmark2 otherwise. The line numbers touched by the drag's
        /// endpoints are found and previewed with PaintEbookHighlight. Moves without the left
        /// button only refocus the main form when it is visible.
        /// </summary>
        private void Displaypage1_MouseMove(object sender, MouseEventArgs e)
        {

            if (e.Button == MouseButtons.Left) {
                if (Ishighlight) {
									string idx= (sender as PictureBox).Tag.ToString();
									if(!Selectedpanelidx.Equals(idx)){
										Selectedpanelidx="";
										return;
									}
									PictureBox panel;
									Hashtable Table=null;
									if(idx.Equals("1")){
									panel = displayPanel.Displaypage1;
									Table=Bookmark1;
									}else{
									panel = displayPanel.Displaypage2;
									Table=Bookmark2;
									}
                    MouseEndPoint = e.Location;

                    if (Ishighlight) {
                        displayPanel.Drawpanel.Visible = false;
												panel.Update();
                        bool isVertical = false;
                        Point startPoint = getHighlightEndPoint(MouseStartPoint, MouseEndPoint, isVertical, true);
                        Point endPoint = getHighlightEndPoint(MouseStartPoint, MouseEndPoint, isVertical, false);
                        Rectangle startRect;
                        // targetStart reaches 5 pixels down-right from startPoint, and targetEnd
                        // reaches 5 pixels up-left to endPoint. For example, start (100,40) gives
                        // the box (100,40)-(105,45), and end (300,90) gives (295,85)-(300,90).
                        Rectangle targetStart = new Rectangle(startPoint, new Size(5, 5));
                        Rectangle targetEnd = new Rectangle(new Point(endPoint.X - 5, endPoint.Y - 5), new Size(5, 5));
                        // The table is read by the keys "1" to Count, so it needs consecutive
                        // string keys holding Rectangles. When several lines touch an endpoint
                        // box, the highest-numbered one wins. When none touches, the number from
                        // the previous move is kept.
                        for (int count = 1; count <= Table.Count; count++) {
                            startRect = (Rectangle)Table[count.ToString()];
                            if (startRect.IntersectsWith(targetStart)) {
                                MouseStartLineNumber = count;
                            }
                            if (startRect.IntersectsWith(targetEnd)) {
                                MouseEndLineNumber = count;
                            }
                        }
                        // Puts the numbers in order so the start is not after the end: for
                        // example, a start of 7 and an end of 3 become 3 and 7.
                        int startLine = MouseStartLineNumber;
                        MouseStartLineNumber = Math.Min(startLine, MouseEndLineNumber);
                        MouseEndLineNumber = Math.Max(startLine, MouseEndLineNumber);
												PaintEbookHighlight(MouseStartLineNumber, MouseEndLineNumber, startPoint, endPoint,idx,Table,isVertical,panel);
                    }
                }
            } else {
                if(_mainform.Visible){
                    _mainform.Focus();}
            }
        }

        /// <summary>
        /// Middle and right buttons are ignored. In add-note mode, a page with an image gets the
        /// note and note mode ends, then handling goes on to the highlight steps. A release on a
        /// page other than the pressed one resets highlight mode. The preview table is
        /// HightLightTable for page "1" and HightLightTable2 otherwise.
        /// </summary>
        private void Displaypage1_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Middle || e.Button == MouseButtons.Right) return;
            if(AddNote){
            	if((sender as PictureBox).Image==null) return;
            	AddnewNote(sender,e);
                ResetAddnote();
            }
            	
						string idx= (sender as PictureBox).Tag.ToString();
						if(!Selectedpanelidx.Equals(idx)){
							Resethighlight();
						    Selectedpanelidx="";
							return;
						}
						PictureBox panel;
						Hashtable Table=null;
						Hashtable HighLightTable=null;
						if(idx.Equals("1")){
						panel = displayPanel.Displaypage1;
						Table=Bookmark1;
						HighLightTable =this.HightLightTable;
						}else{
						panel = displayPanel.Displaypage2;
						Table=Bookmark2;
						HighLightTable=this.HightLightTable2;
						}
            // The preview rectangles are child controls of the page, so they are removed from the
            // page before the table that tracks them is cleared.
            foreach(int key in HighLightTable.Keys){
            	panel.Controls.Remove((UserRectangle)HighLightTable[key]);
            }
            HighLightTable.Clear();
            MouseEndPoint = e.Location;
            if (Ishighlight) {
                displayPanel.Drawpanel.Visible = false;
								panel.Update();
                bool isVertical = false;
                Point startPoint = getHighlightEndPoint(MouseStartPoint, MouseEndPoint, isVertical, true);
                Point endPoint = getHighlightEndPoint(MouseStartPoint, MouseEndPoint, isVertical, false);

                Rectangle startRect;
                Rectangle targetStart = new Rectangle(startPoint, new Size(5, 5));
                Rectangle targetEnd = new Rectangle(new Point(endPoint.X - 5, endPoint.Y - 5), new Size(5, 5));
            	// Unlike MouseMove, a line number is filled here only while it is still below 1,
            	// so numbers left by the last move take priority. The loop stops once both are
            	// positive, after ordering them. For example, 5 and 2 left by MouseMove give a
            	// product of 10, so they become 2 and 5 on the first pass. A number that nothing
            	// matches stays 0 and is passed on as is.
            	for (int count = 1; count <= Table.Count; count++) {
                  startRect = (Rectangle)Table[count.ToString()];
                  if (startRect.IntersectsWith(targetStart) && MouseStartLineNumber < 1) {
                      MouseStartLineNumber = count;
                  }
                  if (startRect.IntersectsWith(targetEnd) && MouseEndLineNumber < 1) {
                      MouseEndLineNumber = count;
                  }
                  if (MouseEndLineNumber * MouseStartLineNumber > 0) {
                      int startLine = MouseStartLineNumber;
                      MouseStartLineNumber = Math.Min(startLine, MouseEndLineNumber);
                      MouseEndLineNumber = Math.Max(startLine, MouseEndLineNumber);
                      break;
                  }
                }
                PaintEbookHighlightAndSave(MouseStartLineNumber, MouseEndLineNumber, startPoint, endPoint,idx);
                // Clears the drag state and leaves highlight mode after every saved stroke, so
                // another stroke needs the highlight button and picker again.
                MouseStartPoint = new Point(0, 0);
                MouseStartLineNumber = MouseEndLineNumber = 0;
                Resethighlight();
            }


        }

        /// <summary>
        /// Chooses which point comes first along the reading axis and keeps that point's other
        /// coordinate. In horizontal mode, pt1 (200,80) and pt2 (50,30) give a start of (50,30) and
        /// an end of (200,80). With equal Y values, both calls return pt1. Vertical mode applies
        /// the same rule to X.
        /// </summary>
        private Point getHighlightEndPoint(Point pt1, Point pt2, bool isVertical, bool wantStartPt)
        {
            int xPoint = 0, yPoint = 0;
            if (isVertical) {
                if (wantStartPt) {
                    xPoint = Math.Min(pt1.X, pt2.X);
                } else{
                    xPoint = Math.Max(pt1.X, pt2.X);
                }
                yPoint = xPoint == pt1.X ? pt1.Y : pt2.Y;
            } else { // isHorizontal
                if (wantStartPt) {
                    yPoint = Math.Min(pt1.Y, pt2.Y);
                } else {
                    yPoint = Math.Max(pt1.Y, pt2.Y);
                }
                xPoint = yPoint == pt1.Y ? pt1.X : pt2.X;
            }
            return new Point(xPoint, yPoint);
        }


        /// <summary>
        /// On Enter, every context-menu preset is unchecked because a typed rate replaces it. The
        /// flags are set for a typed entry, and the raw text, which may include "%", goes to
        /// SetRate.
        /// </summary>
        void IPDFControl.RateKeyDown(KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Return){
                if (objContextMenu != null) {
                        foreach (MenuItem mi in objContextMenu.MenuItems) {
                            if (mi != null) {
                                mi.Checked = false;
                            }
                        }
                    }
                    isSetmenuIten = true;
                    notselectpercent = false;
                    SetRate(pdftoolbar.tbRate.Text);
            }
        }

        /// <summary>
        /// Reads the number before the last '/', so "12/240" and "12" both mean page 12. A number
        /// above totalPage goes to the last page. Zero or a negative number stays on CurrentPage,
        /// and so does text that fails to parse. Afterwards the thumbnails are synced when the side
        /// panel is open, and the view scrolls to the top-left.
        /// </summary>
        void IPDFControl.PageKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return) {
                try {
                    int curpage;
                    int index = pdftoolbar.TBPageNumber.Text.LastIndexOf('/');
                    if (index < 0) {
                        curpage = Int32.Parse(pdftoolbar.TBPageNumber.Text);
                    } else {
                        String str = pdftoolbar.TBPageNumber.Text.Substring(0, index);
                        curpage = Int32.Parse(str);
                    }
                    if (curpage < 0) {
                        curpage = 0;
                    }
                    if (curpage > totalPage)
                        eBookDisplayPageProcess(totalPage);
                    else if (curpage == 0)
                        eBookDisplayPageProcess(CurrentPage);
                    else
                        eBookDisplayPageProcess(curpage);
                } catch {
                    eBookDisplayPageProcess(CurrentPage);
                }
                if (IsthumbOpen) {
                    SynTab();
                }
                displayPanel.PDFpanel.AutoScrollPosition = new Point(0, 0);
            }
        }
      /// <summary>
      /// PauseThumb is held for the whole relayout. Both modes recompute line positions and the
      /// rate first. Single-page mode reloads the notes for CurrentPage and hides the second page
      /// and the gap. Two-page mode shows them and reapplies two-page sizing when fit-width is
      /// active.
      /// </summary>
      void IPDFControl.BtnPageView_Click(bool TwopageView)
        {
            IsTwoPage = TwopageView;
						this.PauseThumb=true;
          	if(!TwopageView){
              ListAllLinesPosition();
              CheckRate();
              LoadNoteToPage(CurrentPage.ToString());
							displayPanel.Displaygap.Visible=false;
							displayPanel.Displaypage2.Visible=false;
          	}else{
              ListAllLinesPosition();
              CheckRate();
							displayPanel.Displaypage2.Visible=true;
							displayPanel.Displaygap.Visible=true;
            	if (IsTwoPage && NeedfitPageWidth) {
                TwopageRateDisplay(CurrentPage);
                }
          	}
		  this.PauseThumb = false;
        }
        /// <summary>
        /// When the toolbar is showing, a resize shows the full bar instead of the switch button
        /// and repositions it.
        /// </summary>
        void IPDFControl.Resize(int width, int height)
        {
	        if (pdftoolbar != null && pdftoolbar.Visible) {
				pdftoolbar.barswitchpanel.Visible = false;
				pdftoolbar.barbgpanel.Visible = true;
				SetToolBarPosition();
	        }
        }
        /// <summary>
        /// The toolbar's active band is the strip one toolbar-height tall at the bottom of
        /// displayPanel's parent. For example, with a parent 600 high and a toolbar 50 high, Y runs
        /// from 551 to 599. With outform set, the toolbar is left as is inside the band and within
        /// the width. Otherwise the bar is hidden and collapsed. Inside the form, only Y is
        /// checked. In full screen or without a toolbar, nothing changes.
        /// </summary>
        void IPDFDisplayControl.SetToolbar(Point pt, bool outform)
        {
            int maxY = displayPanel.Parent.Height;
            int maxX = displayPanel.Parent.Width;
            if (Isfullscreen || pdftoolbar == null) {
                return;
            }
            if (outform) {
                if ((maxY - pdftoolbar.Height) < pt.Y && pt.Y < maxY && pt.X > 0 && pt.X < maxX) {
                    return;
                } else {
                    this.pdftoolbar.Visible = false;
                    Switchbar(false);
                    return;
                }
            } else {
                if ((maxY - pdftoolbar.Height) < pt.Y && pt.Y < maxY) {
                    if (!this.pdftoolbar.Visible) {
                        pdftoolbar.Visible = true;
                    }

                } else {
                    pdftoolbar.Visible = false;
                    Switchbar(false);
                }
            }
        }
        /// <summary>
        /// Passes on EBookPlayer's error code; ResetSAErrorcode below clears it through the same
        /// class.
        /// </summary>
        int IPDFDisplayControl.GetSAErrorCode()
        {
            int ErrorCode = EBookPlayer.GetSAErrorcode();
            return ErrorCode;
        }

        void IPDFDisplayControl.ResetSAErrorcode()
        {
            EBookPlayer.ResetSAErrorcode();
        }

        /// <summary>
        /// Toggles the side panel while PDFpanel is hidden; the panel is shown again after
        /// SetRateAfterResize rescales it. Closing pauses thumbnail checks, stores the panel width
        /// in thumboffset and collapses the splitter to 1. Opening restores that width. It then
        /// either queues thumbnail setup once (or resumes checks if setup is running) or, on the
        /// catalog tab, selects and scrolls to the node for CurrentPage.
        /// </summary>
        void IPDFControl.Openthumb()
        {
			displayPanel.PDFpanel.Visible = false;
            if (IsthumbOpen) {
                ImageViewer.PauseCheckThumb();
                thumboffset = displayPanel.splitContainer1.Panel1.Width;
                displayPanel.splitContainer1.SplitterDistance = 1;
                IsthumbOpen = false;
            } else {
	            displayPanel.tabPage1.Text=  getUIString("THUMB");
	            displayPanel.tabPage2.Text= getUIString("CATALOG");
                displayPanel.splitContainer1.SplitterDistance = thumboffset;
                IsthumbOpen = true;
                if (displayPanel.Thumbpanel.Visible) {
                    if (!IsThumbInitial) {
                        if(!ThumbIniting){
                            displayPanel.BeginInvoke(new MyMethod(initThumb));
                        }else{
                            ImageViewer.ResumeCheckThumb();
                        }
                    }
                } else {
                    if (!IsBookmarkInital) {
                        ParseBookmarkStart();
                    }
                    getnode(treeView1.Nodes[0]);
                    TreeNode nextnode = node1.NextNode;
                    
                    TreeNode nowNode = getNodeFromTag(node1, nextnode, CurrentPage);
                    
                    if (treeView1.SelectedNode == null) updatepage = false;
                    treeView1.SelectedNode = nowNode;
                    ScrollnodetoTop(nowNode);
                }
            }
            SetRateAfterResize();
            displayPanel.PDFpanel.Visible = true;
            displayPanel.Update();
        }
        
        /// <summary>
        /// Finds the deepest node whose page (the Tag parsed as int) is at or before CurrentPage.
        /// For example, with children at pages 1, 5 and 9 and CurrentPage 7, it descends into the
        /// page-5 child if that child has children, and otherwise stops there. With CurrentPage after
        /// every child (say 12), the node itself is kept, and getNodeFromTag walks on from it to
        /// the sibling that holds the page. A Tag that is not a number throws FormatException.
        /// </summary>
        private void getnode(TreeNode node)
        {
        	if (int.Parse((string)node.Tag) == CurrentPage || node.Nodes.Count == 0) {
        		node1 = node;
        		return;
        	}
        	for (int ichild = 0; ichild < node.Nodes.Count; ichild++) {
	        	if (int.Parse((string)node.Nodes[ichild].Tag) == CurrentPage) {
	        		node1 = node.Nodes[ichild];
	        		return;
	        	} else if (int.Parse((string)node.Nodes[ichild].Tag) > CurrentPage) {
	        		// When the first child's page is already after CurrentPage, that first child
	        		// is chosen anyway: for example, children at pages 3 and 5 with CurrentPage 2
	        		// give the page-3 child.
	        		if (node.Nodes[ichild].PrevNode == null) {
	        			node1 = node.Nodes[ichild];
	        			return;
	        		} else {
		        		if (node.Nodes[ichild].PrevNode.GetNodeCount(true) > 0) {
		        			getnode(node.Nodes[ichild - 1]);
		        			return;
		        		} else {
		        			node1 = node.Nodes[ichild - 1];
		        			return;
	        			
	        			}
					}
        		}
        	}
        	node1 = node;
        }
        
        /// <summary>
        /// SB_HORZ (0) is the horizontal scroll bar and SB_VERT (1) the vertical one, as in the Win32
        /// scroll-bar API.
        /// </summary>
        private Point GetTreeViewScrollPos(TreeView treeView)
        {
            return new Point(
                GetScrollPos((int)treeView.Handle, SB_HORZ),
                GetScrollPos((int)treeView.Handle, SB_VERT));
        }

        /// <summary>
        /// Only the vertical position is applied; the X of scrollPosition is not used.
        /// </summary>
        private void SetTreeViewScrollPos(TreeView treeView, Point scrollPosition)
        {
            SetScrollPos(treeView.Handle, SB_VERT, scrollPosition.Y, true);
        }


        /// <summary>
        /// On the thumbnail tab, once thumbnails exist, the active mark moves from the previously
        /// selected page to CurrentPage. Thumbnail controls are indexed by page minus 1. The panel
        /// then scrolls that thumbnail to the top. On the catalog tab, the node for CurrentPage is
        /// selected. Any exception, such as an index past the existing thumbnail controls, is
        /// swallowed.
        /// </summary>
        void IPDFControl.tabcontrol_SelectedChange()
        {
            try {
            	if (displayPanel.Thumbpanel.Visible) {
	                if (!IsThumbInitial) {
	                    if (!ThumbIniting) {
	                        displayPanel.BeginInvoke(new MyMethod(initThumb));
	                    } else {
	                        ImageViewer.ResumeCheckThumb();
	                    }
	                } else {
	                    if (Selectedindex > 0) {
	                        (displayPanel.Thumbpanel.Controls[Selectedindex - 1] as ImageViewer).IsActive = false;
	                    }
	                    Selectedindex = CurrentPage;
	                    (displayPanel.Thumbpanel.Controls[CurrentPage - 1] as ImageViewer).IsActive = true;
	                    // AutoScrollPosition reads back negative, so subtracting it turns the
	                    // visible Top into a content offset: Top 150 while scrolled 400 down (Y
	                    // -400) sets the scroll position to 550.
	                    displayPanel.Thumbpanel.AutoScrollPosition = new Point(0, (displayPanel.Thumbpanel.Controls[CurrentPage - 1] as ImageViewer).Top - displayPanel.Thumbpanel.AutoScrollPosition.Y);
	                }
            	} else {
                    if (!IsBookmarkInital) {
                        ParseBookmarkStart();
                    }
                    getnode(treeView1.Nodes[0]);
                    TreeNode nextnode = node1.NextNode;
                    TreeNode nowNode = getNodeFromTag(node1, nextnode, CurrentPage);

                    if (treeView1.SelectedNode == null) updatepage = false;
                    treeView1.SelectedNode = nowNode;
                    ScrollnodetoTop(nowNode);
            	}

            } catch (Exception) {
            }
        }
        
        /// <summary>
        /// Integer division turns the node's pixel Top into rows below the visible top, and adding
        /// the current vertical scroll position gives its absolute row. For example, Top 120,
        /// Height 20 and a scroll position of 10 give row 16. A node Height of 0 would throw.
        /// </summary>
        private void ScrollnodetoTop(TreeNode targetnode)
        {
            Point sp = GetTreeViewScrollPos(treeView1);
            int deltaY = 0;
            deltaY = targetnode.Bounds.Top / targetnode.Bounds.Height + sp.Y;
            SetTreeViewScrollPos(treeView1, new Point(0, deltaY));
            treeView1.BeginUpdate();
            treeView1.EndUpdate();					
        }

        bool IPDFControl.GetNeedfitwidth()
        {
            return NeedfitPageWidth;
        }

        bool IPDFControl.GetIsTwopage()
        {
            return IsTwoPage;
        }

        bool IPDFControl.GetIsFullscreen()
        {
            return Isfullscreen;
        }

        /// <summary>
        /// Ignored in highlight or add-note mode, so a drag in those modes does not scroll the
        /// page.
        /// </summary>
        void IPDFControl.ScrollPage(int offsetX, int offsetY)
        {
            if (Ishighlight || AddNote)
                return;
            ScrollPage(offsetX, offsetY);
        }

        /// <summary>
        /// AutoScrollPosition is read as negative offsets but set with positive ones, hence
        /// Math.Abs. For example, a current position of (0,-300) with offsetY 40 sets (0,340).
        /// </summary>
        private void ScrollPage(int offsetX, int offsetY)
        {
            ScrollableControl parent = displayPanel.pictureBox1.Parent as ScrollableControl;
            if (parent != null) {
                Point tempPoint = new Point(Math.Abs(parent.AutoScrollPosition.X) + offsetX, Math.Abs(parent.AutoScrollPosition.Y) + offsetY);
                parent.AutoScrollPosition = tempPoint;
            }
        }

        /// <summary>
        /// Acts only in full screen and outside highlight or note mode. A click in the hot zone
        /// turns the page; any other click zooms around the point.
        /// </summary>
        void IPDFControl.Autozoom(Point centerPoint, bool IsInHotzone, bool IsPrevious)
        {
            if (Ishighlight || AddNote)
                return;
            if (Isfullscreen) {
                if (IsInHotzone) {
                    TurnPage(IsPrevious);
                } else {
                    PageAutozoom(centerPoint);
                }
            }
        }

        private void TurnPage(bool IsPrevious)
        {
            if (IsPrevious)
                FullScreenpageup();
            else
                FullScreenpagedown();
        }

        /// <summary>
        /// Switches between a fit rate and 1.2 times that rate, scales centerPoint by the
        /// new-to-old rate ratio and centers the view on it. In full screen, _autozoom picks
        /// fit-single-page or 1.2 times that rate, then flips. In a window, _autozoom is
        /// recomputed: a DefaultRate that differs from fit-width zooms to fit-width, and a
        /// DefaultRate equal to it zooms to 1.2 times, for example 80 to 96. DefaultRate then takes
        /// the new rate.
        /// </summary>
        private void PageAutozoom(Point centerPoint)
        {
            string tmpRate = null, newRate = null;
            Point tempPoint = centerPoint;
            double rateMultiple = 0;
            if (objContextMenu != null) {
                foreach (MenuItem mi in objContextMenu.MenuItems) {
                        mi.Checked = false;
                }
            }
            if (Isfullscreen) {
                tmpRate = getRateFromMenuItem(getUIString("FIT_SINGLE_PAGE"));
                if (_autozoom) {
                    newRate = tmpRate;
                    if (objContextMenu != null) {
                        (objContextMenu.MenuItems[(int)percentage.FSPG]).Checked = true;
                        notselectpercent = true;
                        NeedfitPageWidth = false;
                    }
                    autozoomfullscreenRate = fullscreenRate;
                    // The factors of 100 and 0.01 cancel, so the multiple is the new rate divided
                    // by DefaultRate: a new rate of 120 from 100 gives 1.2. The full-screen
                    // zoom-in branch divides by the fit rate instead.
                    rateMultiple = double.Parse(newRate) * 100 / double.Parse(DefaultRate) * 0.01;
                } else {
                    double temp = double.Parse(tmpRate);
                    newRate = String.Format("{0:N2}", (temp * 1.2).ToString());
                    if (objContextMenu != null) {
                        (objContextMenu.MenuItems[(int)percentage.FSPG]).Checked = false;
                        notselectpercent = false;
                        NeedfitPageWidth = false;
                    }
                    autozoomfullscreenRate = newRate;
                    pdfform.AutoScroll = true;
                    rateMultiple = double.Parse(newRate) * 100 / temp * 0.01;
                }
                _autozoom = !_autozoom;
            } else {
                tmpRate = getRate(percentage.FWPG, getUIString("FIT_WIDTH"));
                if (DefaultRate.CompareTo(tmpRate) == 0) {
                    _autozoom = false;
                } else {
                    _autozoom = true;
                }
                if (_autozoom) {
                    newRate = tmpRate;
                    if (objContextMenu != null) {
                        (objContextMenu.MenuItems[(int)percentage.FWPG]).Checked = true;
                        notselectpercent = true;
                        NeedfitPageWidth = true;
                    }
                } else {
                    double temp = double.Parse(tmpRate);
                    newRate = String.Format("{0:N2}", (temp * 1.2).ToString());
                    if (objContextMenu != null) {
                        (objContextMenu.MenuItems[(int)percentage.FWPG]).Checked = false;
                        notselectpercent = false;
                        NeedfitPageWidth = false;
                    }
                }
                rateMultiple = double.Parse(newRate) * 100 / double.Parse(DefaultRate) * 0.01;
                DefaultRate = newRate;
            }
            // Scales the point, then places it at the panel's center, clamped at 0. For example,
            // (400,300) times 1.2 is (480,360), and with an 800 by 600 PDFpanel the view offset
            // becomes (80,60). PDFpanel's size is used in full screen too.
            tempPoint.X = (int)(tempPoint.X * rateMultiple);
            tempPoint.Y = (int)(tempPoint.Y * rateMultiple);
            FireRateChanged(newRate);
            int desY = Math.Max(0, tempPoint.Y - displayPanel.PDFpanel.Height / 2);
            int desX = Math.Max(0, tempPoint.X - displayPanel.PDFpanel.Width / 2);
            changeViewPoint = new Point(desX, desY);
            displayPanel.autozoom.Location = changeViewPoint;
            displayPanel.autozoom.Width = displayPanel.PDFpanel.Width;
            displayPanel.autozoom.Height = displayPanel.PDFpanel.Height;
            ScrollableControl panel;
            if (!Isfullscreen) {
                panel = displayPanel.PDFpanel;
            } else {
                panel = pdfform;
            }
            panel.AutoScrollPosition = changeViewPoint;
            // changeViewPoint is cleared only when getPageTimer exists and is stopped; otherwise
            // the point just set is kept.
            if(getPageTimer!=null){
              if(!getPageTimer.Enabled){
                changeViewPoint = Point.Empty;
            	}
            }
        }

        /// <summary>
        /// Returns DefaultRate when the menu item at index is checked; otherwise it gets the rate
        /// named by selectedItem from getRateFromMenuItem.
        /// </summary>
        private string getRate(percentage index, string selectedItem)
        {
            string tmp = null;
            if (objContextMenu != null && (objContextMenu.MenuItems[(int)index]).Checked == true) {
                tmp = DefaultRate;
            } else {
                tmp = getRateFromMenuItem(selectedItem);
            }
            return tmp;
        }

        /// <summary>
        /// rate must be a plain number without "%"; the "%" is added only for display, and a
        /// non-numeric rate makes float.Parse throw.
        /// </summary>
        private void FireRateChanged(string rate)
        {
            pdftoolbar.tbRate.Text = rate + "%";
            RateChanged(float.Parse(rate));
        }

        /// <summary>
        /// With _autozoom false, the next full-screen autozoom takes the 1.2 times branch, and the
        /// stored full-screen autozoom rate is dropped.
        /// </summary>
        private void ResetAutozoom()
        {
            this._autozoom = false;
            autozoomfullscreenRate = null;
        }

        void IPDFControl.SwithToolbar()
        {
            SwitchbarAuto();
        }

        /// <summary>
        /// In a window, this toggles the toolbar's visibility, sets the bar's open or collapsed
        /// layout from whether the background panel was hidden, hides the switch button and keeps
        /// the main form as owner. In full screen, it goes to Fillscreen instead.
        /// </summary>
        private void SwitchbarAuto()
        {
            if (!Isfullscreen) {
                Switchbar(!pdftoolbar.barbgpanel.Visible);
                pdftoolbar.barswitchpanel.Visible = false;
                pdftoolbar.Visible = !pdftoolbar.Visible;
                pdftoolbar.Owner = _mainform;
                return;
            }
            ((IPDFControl)this).Fillscreen();
        }

        /// <summary>
        /// One-shot: shows the background panel one 100 ms interval after the first open, then
        /// disposes the timer and nulls the field so a later open can tell no timer is pending.
        /// </summary>
        private void toolbarUItimer_Tick(object sender, EventArgs e)
        {
            toolbarUItimer.Enabled = false;
            this.pdftoolbar.barbgpanel.Visible = true;
            toolbarUItimer.Dispose();
            toolbarUItimer = null;
        }
        /// <summary>
        /// Opening sets a black transparency key and repositions the bar. On the first open, the
        /// background panel is delayed through toolbarUItimer; on later opens it is shown at once.
        /// When hasMoreinfo is set, both SoundBookTag timers are stopped, the tag is made fully
        /// opaque, and its visibility timer is started again. Collapsing shows only a 45-wide
        /// switch button, 80 pixels in from the panel's right edge and flush with its bottom. For
        /// example, origin (100,50), a 1024 by 700 panel and a toolbar 40 high give (1044,710).
        /// </summary>
        private void Switchbar(bool openbar)
        {
            if (openbar) {
                pdftoolbar.TransparencyKey = Color.Black;
                SetToolBarPosition();
                if (firstSettoolbar) {
                    if (toolbarUItimer == null) {
                        firstSettoolbar = false;
                        toolbarUItimer = new System.Windows.Forms.Timer();
                        toolbarUItimer.Interval = 100;
                        toolbarUItimer.Tick += new EventHandler(toolbarUItimer_Tick);
                        toolbarUItimer.Enabled = true;
                    }
                } else {
                    this.pdftoolbar.barbgpanel.Visible = true;
                }
                if (hasMoreinfo) {
                    if (SoundBookTagvisableTimer.Enabled || SoundBookTagTimer.Enabled) {
                        SoundBookTagvisableTimer.Enabled = false;
                        SoundBookTagTimer.Enabled = false;
                    }
                    this.SoundBookTag.Visible = true;
                    this.SoundBookTag.Opacity = 1;
                    SoundBookTagvisableTimer.Enabled = true;
                }
            } else {
                pdftoolbar.TransparencyKey = Color.Gray;
                this.pdftoolbar.barbgpanel.Visible = false;
                this.pdftoolbar.barswitchpanel.Visible = true;
                Point topLeftPoint = displayPanel.Parent.PointToScreen(new Point(0, 0));
                int maxX = displayPanel.Width;
                int maxY = displayPanel.Height;
                pdftoolbar.Width = 45;
                pdftoolbar.Location = new Point(topLeftPoint.X + maxX - 80, topLeftPoint.Y + maxY - pdftoolbar.Height);
            }
        }


        /// <summary>
        /// A panel width above 1 counts as open, since Openthumb collapses it to 1. The 100 ms
        /// SplitResizeTimer is created once and enabled on each call, and its tick rescales the
        /// page. When thumbnails were not yet set up at entry, PDFpanel stays hidden until that
        /// tick.
        /// </summary>
        void IPDFControl.splitmove()
        {
            bool isFirstResize=!IsThumbInitial;
            if (displayPanel.splitContainer1.Panel1.Width > 1) {
                IsthumbOpen = true;
                if(displayPanel.tabPage1.Text.Equals(getUIString("THUMB"))){
		            displayPanel.tabPage1.Text= getUIString("THUMB");
		            displayPanel.tabPage2.Text= getUIString("CATALOG");
                }
                if (displayPanel.Thumbpanel.Visible) {
                    if (!IsThumbInitial) {
                        if(!ThumbIniting){
                            displayPanel.BeginInvoke(new MyMethod(initThumb));
                        }else{
                            ImageViewer.ResumeCheckThumb();
                        }
                    }
                } else {
                    if (!IsBookmarkInital) {
                        ParseBookmarkStart();
                    }
                    getnode(treeView1.Nodes[0]);
                    TreeNode nextnode = node1.NextNode;
                    

                    TreeNode nowNode = getNodeFromTag(node1, nextnode, CurrentPage);
                    if (treeView1.SelectedNode == null) updatepage = false;
                    treeView1.SelectedNode = nowNode;
                    ScrollnodetoTop(nowNode);
                }
            } else {
                IsthumbOpen = false;
                ImageViewer.PauseCheckThumb();
            }
            if (SplitResizeTimer == null) {
                SplitResizeTimer = new System.Windows.Forms.Timer();
                SplitResizeTimer.Interval = 100;
                SplitResizeTimer.Tick += new EventHandler(SplitResizeTimer_Tick);
            }
            SplitResizeTimer.Enabled = true;
            if(isFirstResize){
              displayPanel.PDFpanel.Visible = false;
            }
        }

        /// <summary>
        /// One-shot: stops the timer, rescales and shows PDFpanel again if splitmove hid it.
        /// </summary>
        private void SplitResizeTimer_Tick(object sender, EventArgs e)
        {
            SplitResizeTimer.Enabled = false;
            SetRateAfterResize();
            if(!displayPanel.PDFpanel.Visible){
            	displayPanel.PDFpanel.Visible = true;
            }
        }


        /// <summary>
        /// Runs later on the UI thread through BeginInvoke. ThumbIniting is set first, so callers
        /// in the meantime resume checks instead of queuing another setup. Old thumbnails are
        /// cleared before SetThumb builds new ones.
        /// </summary>
        private void initThumb()
        {
            ThumbIniting = true;
            displayPanel.Thumbpanel.Controls.Clear();
            SetThumb();
        }

        /// <summary>
        /// With no pages, nothing is rescaled.
        /// </summary>
        private void SetRateAfterResize()
        {
            if (totalPage == 0) {
                return;
            }
            CheckRate();
        }
        #endregion
    }
}
