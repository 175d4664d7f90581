/*
 * Reads notes out of a hashtable, shows them as checkbox rows in a grid and turns the checked rows
 * into a per-page removal list. The constructor walks pages 1 to TotalPageNumber and parses each
 * stored comma-separated string into a NoteManager row. The dirty-state handler copies each
 * checkbox click into that row's IsSelected flag. Releasing the delete button reads those flags,
 * appends the chosen subindexes to RemoveTable, drops the rows and rebinds the grid. A static
 * field holds the one open dialog: getNoteManageControl creates it and the closing handler clears
 * it, and the shown code never writes to the note table itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Threading;



namespace com.briveria.PDFDisplayPanel
{
    /// <summary>
    /// Single-instance dialog listing every note with a checkbox. Deleting collects page to
    /// subindex lists in RemoveTable for the caller to apply.
    /// </summary>
    public class NoteManageControl : Form
    {
        /// <summary>
        /// Grid row indexes are used directly as indexes into this list, so it must stay the grid's
        /// data source in the same order.
        /// </summary>
        List<NoteManager> Notes = new List<NoteManager>();
        /// <summary>
        /// Maps a page number to one subindex, or to several joined by commas. Deleting subindexes
        /// 1 and then 4 on the same page leaves "1,4". Entries pile up across deletions and are
        /// never cleared here.
        /// </summary>
        public Hashtable RemoveTable = new Hashtable();
        private Hashtable _NoteTable;
        /// <summary>
        /// Holds the one dialog handed out by getNoteManageControl until the form closes.
        /// </summary>
        private static NoteManageControl localNoteManageControl;
        private IPDFGetUIString control;

        /// <summary>
        /// The fack argument is not used.
        /// </summary>
        private NoteManageControl(Hashtable NoteTable, int TotalPageNumber, int fack,IPDFGetUIString _control)
        {
            InitializeComponent();
            this._NoteTable = NoteTable;
            this.control = _control;
            this.setbt();
            this.label1.Text = control.getString("NOTES_MANAGER");
            // add the Note to the notes
            for (int i = 1; i <= TotalPageNumber; i++)
            {
              // The key is NoteSaver.note followed by the page number. A missing page, or a value
              // that is not a List<string>, gives null and is skipped.
              List<String> nid = (NoteTable[NoteSaver.note + i] as List<string>);
                if (nid != null)
                {
                    foreach (string str in nid)
                    {
                        // With a limit of 8, extra commas stay inside the last field. A string
                        // with fewer than eight fields makes the tokens[6] or tokens[7] access
                        // throw.
                        string[] tokens = str.Split(",".ToCharArray(), 8);
                        // The time and page are split at the last dot in field 6. Field 7 holds
                        // the whole note text, commas and all.
                        int index = tokens[6].LastIndexOf(".");
                        // For a field 6 of "x.y.3", the first part is "x.y" and the second is "3".
                        // If field 6 has no dot, the index is -1 and Substring throws.
                        NoteManager nm = new NoteManager(tokens[1], tokens[6].Substring(0, index), tokens[6].Substring(index + 1), tokens[7], false);
                         Notes.Add(nm);
                    }
                }
            }
            // The grid binds to NoteManager properties in order. Column 0 is hidden and column 4
            // is the editable selection checkbox.
            this.notetable.DataSource = Notes;
            //setting the width by columns
            this.notetable.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.notetable.Columns[0].Visible = false;
            this.notetable.Columns[1].HeaderText = control.getString("DATE");
            this.notetable.Columns[2].HeaderText = control.getString("PAGES");
            this.notetable.Columns[3].HeaderText = control.getString("NOTES");
            this.notetable.Columns[1].ReadOnly = true;
            this.notetable.Columns[2].ReadOnly = true;
            this.notetable.Columns[3].ReadOnly = true;
            this.notetable.Columns[4].HeaderText = control.getString("SELECTED");
            // The handler is attached after binding, so the initial data load does not trigger it.
            this.notetable.CurrentCellDirtyStateChanged += new EventHandler(notetable_CurrentCellDirtyStateChanged);
        }
        /// <summary>
        /// A flat, borderless button with transparent pressed and hover colours, so only the
        /// background images swapped in the mouse handlers show its state.
        /// </summary>
        private void setbt()
        {
            this.DeleteBt.TabStop = false;
            this.DeleteBt.FlatStyle = FlatStyle.Flat;
            this.DeleteBt.FlatAppearance.BorderSize = 0;
            this.DeleteBt.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(78, 112, 144);
            this.DeleteBt.FlatAppearance.CheckedBackColor = Color.Transparent;
            this.DeleteBt.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.DeleteBt.FlatAppearance.MouseOverBackColor = Color.Transparent;
        }

        private void notetable_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            DataGridView dataView=sender as DataGridView;
            // Ending the edit immediately commits the checkbox change, so IsSelected follows each
            // click. Without it the value would only update when the cell loses focus.
            if (dataView.CurrentCell.ColumnIndex==4)
            {
                // If the commit fails, EndEdit returns false and IsSelected keeps its old value.
                if (dataView.EndEdit())
                {
                Notes[dataView.CurrentCell.RowIndex].IsSelected = (bool)(sender as DataGridView).CurrentCell.Value;
                }
            }
          Console.WriteLine();
        }

        /// <summary>
        /// Shows the pressed image. MouseUp restores the normal image and does the deletion.
        /// </summary>
        private void DeleteBt_MouseDown(object sender, MouseEventArgs e)
        {
            (sender as Button).BackgroundImage = global::com.briveria.PDFDisplayPanel.Properties.Resources.RemovePress;
        }

        private void DeleteBt_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as Button).BackgroundImage = global::com.briveria.PDFDisplayPanel.Properties.Resources.RemoveNormal;
            // Selected rows are gathered first, because removing them from Notes inside the
            // foreach would break its enumerator.
            List<NoteManager> N = new List<NoteManager>();

            foreach (NoteManager nm in Notes)
            {
                if (nm.IsSelected)
                {
                  // calculate which pages need to be removed  
                  if (RemoveTable.ContainsKey(nm.Pagenumber))
                    {
                        // Hashtable.Add throws on an existing key, so the old entry is removed and
                        // the joined string is added back under the same page.
                        string stringindex = RemoveTable[nm.Pagenumber].ToString() + ',' + nm.Subindex;
                        RemoveTable.Remove(nm.Pagenumber);
                        RemoveTable.Add(nm.Pagenumber, stringindex);
                    }
                    else
                    {
                        RemoveTable.Add(nm.Pagenumber, nm.Subindex);
                    }
                    N.Add(nm);
                }
            }
            // Nothing is rebuilt when no rows are checked. RemoveTable has already been updated by
            // then.
            if ((this.notetable.RowCount == 0)|| N.Count==0){
                return;
            }
            // Removal is by reference, so each collected object leaves exactly the row it came
            // from.
            foreach (NoteManager od in N)
            {
                Notes.Remove(od);
            }
            // The data source is reset to null first because a plain List raises no change events,
            // so the grid would not see the removals. The headers are then set again for the
            // rebuilt columns.
            this.notetable.DataSource = null;
            // The same column setup as in the constructor has to follow every rebind, because the
            // columns are generated again from NoteManager.
            this.notetable.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.notetable.DataSource = Notes;
            this.notetable.Columns[0].Visible = false;
            this.notetable.Columns[1].HeaderText = control.getString("DATE");
            this.notetable.Columns[2].HeaderText = control.getString("PAGES");
            this.notetable.Columns[3].HeaderText = control.getString("NOTES");
            this.notetable.Columns[4].HeaderText = control.getString("SELECTED");
            this.notetable.Columns[1].ReadOnly = true;
            this.notetable.Columns[2].ReadOnly = true;
            this.notetable.Columns[3].ReadOnly = true;

            // Blocks the UI thread for half a second after each deletion that removed rows.
            Thread.Sleep(500);
        }

        private void NoteManageControl_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Clearing the static instance lets the next getNoteManageControl call build a fresh
            // dialog.
            if (localNoteManageControl != null)
            {
                // Disposes the stored instance and clears the field, so a later call does not get
                // a disposed form back.
                localNoteManageControl.Dispose();
                localNoteManageControl = null;
            }
        }


        /// <summary>
        /// Returns the existing dialog when one is open. The arguments are then ignored, so its
        /// contents are not refreshed.
        /// </summary>
        public static NoteManageControl getNoteManageControl(Hashtable NoteTable, int TotalPageNumber,IPDFGetUIString _control)
        {
            if (NoteManageControl.localNoteManageControl == null)
            {
                localNoteManageControl = new NoteManageControl(NoteTable, TotalPageNumber, 0,_control);
            }
            return localNoteManageControl;
        }

        /// <summary>
        /// Frees the designer component container before the base Form releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form  

        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// 設計工具支援所需的方法 - 請勿使用程式碼編輯器
        /// 修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
          this.label1 = new System.Windows.Forms.Label();
          this.notetable = new System.Windows.Forms.DataGridView();
          this.DeleteBt = new System.Windows.Forms.Button();
          ((System.ComponentModel.ISupportInitialize)(this.notetable)).BeginInit();
          this.SuspendLayout();
          // 
          // label1
          // 
          this.label1.AutoSize = true;
          this.label1.Font = new System.Drawing.Font("微軟正黑體", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.label1.ForeColor = System.Drawing.Color.White;
          this.label1.Location = new System.Drawing.Point(12, 9);
          this.label1.Name = "label1";
          this.label1.Size = new System.Drawing.Size(99, 19);
          this.label1.TabIndex = 1;
          this.label1.Text = "註解管理系統";
          this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
          // 
          // notetable
          // 
          this.notetable.AllowUserToAddRows = false;
          this.notetable.AllowUserToDeleteRows = false;
          this.notetable.AllowUserToResizeColumns = false;
          this.notetable.AllowUserToResizeRows = false;
          this.notetable.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
          this.notetable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
          this.notetable.Location = new System.Drawing.Point(0, 41);
          this.notetable.Name = "notetable";
          this.notetable.Size = new System.Drawing.Size(403, 199);
          this.notetable.TabIndex = 3;
          // 
          // DeleteBt
          // 
          this.DeleteBt.BackgroundImage = global::com.briveria.PDFDisplayPanel.Properties.Resources.RemoveNormal;
          this.DeleteBt.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
          this.DeleteBt.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.DeleteBt.Location = new System.Drawing.Point(334, 251);
          this.DeleteBt.Margin = new System.Windows.Forms.Padding(0);
          this.DeleteBt.Name = "DeleteBt";
          this.DeleteBt.Size = new System.Drawing.Size(65, 60);
          this.DeleteBt.TabIndex = 7;
          this.DeleteBt.TabStop = false;
          this.DeleteBt.UseVisualStyleBackColor = false;
          this.DeleteBt.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DeleteBt_MouseDown);
          this.DeleteBt.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DeleteBt_MouseUp);
          // 
          // NoteManageControl
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(78)))), ((int)(((byte)(112)))), ((int)(((byte)(144)))));
          this.ClientSize = new System.Drawing.Size(404, 312);
          this.Controls.Add(this.DeleteBt);
          this.Controls.Add(this.notetable);
          this.Controls.Add(this.label1);
          this.DoubleBuffered = true;
          this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
          this.Name = "NoteManageControl";
          this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
          this.TopMost = true;
          this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NoteManageControl_FormClosing);
          ((System.ComponentModel.ISupportInitialize)(this.notetable)).EndInit();
          this.ResumeLayout(false);
          this.PerformLayout();

        }
        /// <summary>
        /// label1 and DeleteBt are public, so other code can change the title text or the button.
        /// </summary>
        public Label label1;
        public Button DeleteBt;
        private DataGridView notetable;
        #endregion
    }
}
