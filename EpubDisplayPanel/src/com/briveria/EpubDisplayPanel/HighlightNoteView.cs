/*
 * Shows a borderless pop-up with two grids, one for highlights and one for notes, and pre-selects
 * the entries that touch the paragraph range given in id. The constructor fills the highlight grid
 * itself and then calls SetNoteList; both use SetViewSelect to scroll to and focus the first
 * match. Checkbox clicks and tab changes recount the checked note rows, which refills the public
 * deleted-row lists and enables the edit button only when exactly one row is checked. A
 * double-click stores a paragraph index or note key in Goto_index and closes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using static com.briveria.EpubDisplayPanel.EPUBPLAYER;
using System.Collections;

namespace com.briveria.EpubDisplayPanel
{
    internal partial class HighlightNoteView : Form
    {
        /// <summary>
        /// Stays -1 unless a row is double-clicked, so after the form closes the caller can tell a
        /// jump request from a plain dismissal.
        /// </summary>
        public int Goto_index = -1;
        Hashtable table1 = new Hashtable();
        /// <summary>
        /// id must hold at least two integer strings, the start and end paragraph; otherwise
        /// indexing or int.Parse throws. The string parameters replace the designer's captions.
        /// </summary>
        public HighlightNoteView(Hashtable httable,string[] id,List<RangeWithIndex> resultVertices
            ,Hashtable nttable, string Content, string lighlight,string notes,
            string list,string edit,string delete)
        {
            InitializeComponent();
            this.Text = list;
            this.highlighttab.Text = lighlight;
            this.notetab.Text = notes;
            this.Deletebn.Text = delete;
            this.editbn.Text = edit;

            Htdata.Columns[1].HeaderText = lighlight;
            Htdata.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            Htdata.AutoResizeColumns();
            // Fill mode shares the width among the columns, and then the checkbox column is pinned
            // to 50 pixels.
            Htdata.Columns[0].Width = 50;
            Htdata.Columns[1].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            Htdata.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            Htdata.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;

            int index = 0;
            bool isFirst = false;
            // Rows follow Hashtable enumeration order, not key order, and each key is cast to int,
            // so the keys must be boxed ints.
            foreach (object key in httable.Keys)
            {
                // Linear search for the vertex with the same index. A key with no match adds no
                // row, and index only advances after Rows.Add, so it always equals the new row's
                // position.
                for (int ik = 0; ik < resultVertices.Count; ik++)
                {
                    if (resultVertices[ik].index == (int)key)
                    {
                        int strindex = resultVertices[ik].range.First.ParagraphIndex;
                        int endindex = resultVertices[ik].range.Second.ParagraphIndex;
                        // Row layout: unchecked box, highlight text, vertex index in hidden column
                        // 2, and start paragraph in hidden column 3, which the double-click
                        // handler reads.
                        object[] obj = new object[] { false, httable[key].ToString(), 
                            resultVertices[ik].index,resultVertices[ik].range.First.ParagraphIndex };
                        Htdata.Rows.Add(obj);
                        // With id {"10","20"}, a highlight on paragraphs 12–15 lies inside, 18–25
                        // crosses the end (second test), 5–11 crosses the start (third test), and
                        // 1–5 stays unselected.
                        if (strindex >= int.Parse(id[0]) && endindex <= int.Parse(id[1]))
                        {
                            // Only the first match scrolls into view and becomes current. Later
                            // matches only join the selection, so the view stays on the first.
                            if (!isFirst)
                            {
                                SetViewSelect(Htdata, index);
                                isFirst = true;
                            }
                            else
                            {
                                Htdata.Rows[index].Selected = true;
                            }
                        }
                        else if (strindex <= int.Parse(id[1]) && endindex >= int.Parse(id[1]))
                        {
                            if (!isFirst)
                            {
                                SetViewSelect(Htdata, index);
                                isFirst = true;
                            }
                            else
                            {
                                Htdata.Rows[index].Selected = true;
                            }
                        }
                        else if (strindex <= int.Parse(id[0]) && endindex >= int.Parse(id[0]))
                        {
                            if (!isFirst)
                            {
                                SetViewSelect(Htdata, index);
                                isFirst = true;
                            }
                            else
                            {
                                Htdata.Rows[index].Selected = true;
                            }
                        }
                        
                        index++;
                        // Stops at the first matching vertex, so each key yields at most one row.
                        break;
                    }
                }
            }
            Notedata.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            Notedata.AutoResizeColumns();
            Notedata.Columns[0].Width = 50;
            Notedata.Columns[1].HeaderText = Content;
            Notedata.Columns[1].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            Notedata.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            Notedata.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;

            // Notes are added only after the note grid's sizing is set, so their rows get the
            // wrapping and auto height.
            SetNoteList(nttable, id);
        }


        /// <summary>
        /// Scrolls the row to the top, then makes its text cell (column 1) current. index must be
        /// an existing row.
        /// </summary>
        void SetViewSelect(DataGridView view, int index)
        {
            view.FirstDisplayedScrollingRowIndex = index;
            view.Refresh();
            view.CurrentCell = view.Rows[index].Cells[1];
            view.Rows[index].Selected = true;
        }
        void SetNoteList(Hashtable NoteTable,string[] id)
        {
            int index = 0;
            bool isFirst = false;
            foreach (object key in NoteTable.Keys)
            {
                object[] obj = new object[] { false, NoteTable[key].ToString(), 
                            key.ToString()};
                Notedata.Rows.Add(obj);
                // Keys must parse as integers. The range is inclusive: with id {"10","20"}, key 15
                // is selected and key 21 is not. The key string is kept in hidden column 2.
                if (int.Parse(key.ToString()) >= int.Parse(id[0]) && int.Parse(key.ToString()) <= int.Parse(id[1]))
                {
                    if (!isFirst)
                    {
                        SetViewSelect(Notedata, index);
                        isFirst = true;
                    }
                    else
                    {
                        Notedata.Rows[index].Selected = true;
                    }
                }
                index++;
            }
        }
        /// <summary>
        /// Both lists are refilled by the matching count method with the rows whose box is checked,
        /// so they reflect only the last count.
        /// </summary>
        public List<DataGridViewRow> deletedNoterows = new List<DataGridViewRow>();
        public List<DataGridViewRow> deletedHtrows = new List<DataGridViewRow>();
        private void Notedata_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                if (e.ColumnIndex == 0)
                {
                    // Commits the checkbox toggle first; without it the count would still see the
                    // cell's old value.
                    Notedata.EndEdit();
                    int count = GetNotecheckCount();
                    if (count == 1)
                    {
                        this.editbn.Enabled = true;
                    }
                    else
                    {
                        this.editbn.Enabled = false;
                    }
                }
            }
        }

        public int GetNotecheckCount()
        {
            deletedNoterows.Clear();
            int count = 0;
            for (int ik = 0; ik < Notedata.Rows.Count; ik++)
            {
                // The cast relies on every row starting with a bool false in column 0.
                if ((bool)Notedata.Rows[ik].Cells[0].Value)
                {
                    count++;
                    deletedNoterows.Add(Notedata.Rows[ik]);
                }
            }
            return count;
        }
        public int GetHtcheckCount()
        {
            deletedHtrows.Clear();
            int count = 0;
            for (int ik = 0; ik < Htdata.Rows.Count; ik++)
            {
                if ((bool)Htdata.Rows[ik].Cells[0].Value)
                {
                    count++;
                    deletedHtrows.Add(Htdata.Rows[ik]);
                }
            }
            return count;
        }

        private void Notedata_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 1)
            {
                if (e.RowIndex >= 0)
                {
                    // Puts the content column back to read-only once an edit of it ends, so it
                    // stays locked until made writable again.
                    Notedata.Columns[1].ReadOnly = true;
                }
            }
        }

        /// <summary>
        /// Also attached to CellDoubleClick, so a double-click anywhere in the row lands here.
        /// Column 3 holds the highlight's start paragraph.
        /// </summary>
        private void htdata_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                Goto_index = int.Parse(Htdata.Rows[e.RowIndex].Cells[3].Value.ToString());
                this.Close();
            }
        }

        private void Notedata_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                // Column 2 holds the note's key as a string.
                Goto_index = int.Parse(Notedata.Rows[e.RowIndex].Cells[2].Value.ToString());
                this.Close();
            }
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Tab 0 is the highlight grid, where editing is never enabled; on the note tab the
            // edit button follows the checked-note count.
            if (tabControl1.SelectedIndex == 0)
            {
                this.editbn.Enabled = false;
            }
            else
            {
                int count = GetNotecheckCount();
                if (count == 1)
                {
                    this.editbn.Enabled = true;
                }
                else
                {
                    this.editbn.Enabled = false;
                }
            }
        }

        private void CancelBtn_MouseDown(object sender, MouseEventArgs e)
        {
            // Shows the pressed image only while the button is held down.
            this.CancelBtn.Image = EpubDisplayPanel.Properties.Resources.CancelPress;
        }

        private void CancelBtn_MouseUp(object sender, MouseEventArgs e)
        {
            this.CancelBtn.Image = EpubDisplayPanel.Properties.Resources.CancelNormal;
            // Closes without touching Goto_index, so it stays -1 unless a row was chosen earlier.
            this.Close();
        }
    }
}
