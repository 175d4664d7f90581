/*
 * Shows a tool window listing notes whose integer keys fall in a caller-given range, each row
 * holding a checkbox, the note text and a hidden key. The constructor applies the caller's
 * captions and fills the grid from the Hashtable. Each checkbox click recounts checked rows,
 * refreshes the public deletedrows list, and enables the edit button only when exactly one row is
 * checked. The buttons and deletedrows are exposed so the owning code can act on the selection.
 */
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace com.briveria.EpubDisplayPanel
{
    public class NoteList : Form
    {
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.Button Deletebn;
        internal System.Windows.Forms.Button editbn;
        internal System.Windows.Forms.DataGridView Notedata;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;

        /// <summary>
        /// Rebuilt by each GetcheckCount call to hold the rows checked at that moment.
        /// </summary>
        public List<DataGridViewRow> deletedrows = new List<DataGridViewRow>();
        /// <summary>
        /// id must hold at least two numeric strings, the lower and upper key bounds.
        /// </summary>
        public NoteList(Hashtable NoteTable,  string[] id, string note, string edit, string delete)
        {
            InitializeComponent();
            this.Text = note;
            this.Deletebn.Text = delete;
            this.editbn.Text = edit;
            Notedata.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            SetList(NoteTable, id);
            
            this.Notedata.Columns[1].HeaderText = note;
            this.Notedata.Columns[1].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            this.Notedata.Columns[1].ReadOnly = true;
            this.Notedata.DefaultCellStyle.WrapMode = DataGridViewTriState.True;

            Notedata.AutoResizeColumns();
            // Set after AutoResizeColumns so the resize does not override the checkbox column's
            // width.
            Notedata.Columns[0].Width = 50;
        }
        private void SetList(Hashtable NoteTable, string[] id)
        {
            object[] o;
           
            foreach (object key in NoteTable.Keys)
            {
               
                    // Bounds are inclusive, and each key must parse as an int or int.Parse throws.
                    // For example, id {"3","7"} keeps keys 3 through 7. Hashtable enumeration
                    // order is unspecified, so rows are not sorted by key.
                    if (int.Parse(key.ToString()) >= int.Parse(id[0]) && int.Parse(key.ToString()) <= int.Parse(id[1]))
                    {
                        // Values map to the checkbox, content and hidden index columns; every row
                        // starts unchecked.
                        o = new object[] { false, NoteTable[key].ToString(), key.ToString() };
                        Notedata.Rows.Add(o);
                    }
            }
        }

        private void Notedata_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex == 0)
            {
                // Commits the pending checkbox edit so the cell's Value reflects this click before
                // counting.
                Notedata.EndEdit();
                if (this.GetcheckCount() == 1)
                {
                    editbn.Enabled = true;
                }
                else
                {
                    editbn.Enabled = false;
                }
            }
        }

        public int GetcheckCount()
        {
            deletedrows.Clear();
            int count = 0;
            for (int i = 0; i < Notedata.Rows.Count; i++)
            {
                // SetList stores a bool in column 0 of every row, which the unboxing cast relies
                // on; a null Value would throw here.
                if ((bool)Notedata.Rows[i].Cells[0].Value == true)
                {
                    count++;
                    deletedrows.Add(Notedata.Rows[i]);
                }
            }
            return count;
        }

        private void Notedata_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 1 && e.RowIndex >= 0)
            {
                // Locks the content column again once an edit of it finishes, so it is editable
                // only while another part of the program has unlocked it.
                Notedata.Columns[1].ReadOnly = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle headerStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle contentStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.Deletebn = new System.Windows.Forms.Button();
            this.editbn = new System.Windows.Forms.Button();
            this.Notedata = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.Notedata)).BeginInit();
            this.SuspendLayout();
            // 
            // Deletebn
            // 
            this.Deletebn.Location = new System.Drawing.Point(345, 12);
            this.Deletebn.Name = "Deletebn";
            this.Deletebn.Size = new System.Drawing.Size(75, 23);
            this.Deletebn.TabIndex = 2;
            this.Deletebn.Text = "刪除";
            this.Deletebn.UseVisualStyleBackColor = true;
            // 
            // editbn
            // 
            this.editbn.Enabled = false;
            this.editbn.Location = new System.Drawing.Point(264, 12);
            this.editbn.Name = "editbn";
            this.editbn.Size = new System.Drawing.Size(75, 23);
            this.editbn.TabIndex = 3;
            this.editbn.Text = "編輯";
            this.editbn.UseVisualStyleBackColor = true;
            // 
            // Notedata
            // 
            this.Notedata.AllowUserToAddRows = false;
            this.Notedata.AllowUserToDeleteRows = false;
            this.Notedata.AllowUserToResizeColumns = false;
            this.Notedata.BackgroundColor = System.Drawing.Color.White;
            headerStyle.BackColor = System.Drawing.SystemColors.Control;
            headerStyle.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            headerStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            headerStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            headerStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            headerStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.Notedata.ColumnHeadersDefaultCellStyle = headerStyle;
            this.Notedata.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.Notedata.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3});
            this.Notedata.Location = new System.Drawing.Point(12, 53);
            this.Notedata.Name = "Notedata";
            this.Notedata.RowHeadersVisible = false;
            this.Notedata.RowTemplate.Height = 24;
            this.Notedata.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.Notedata.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.Notedata.Size = new System.Drawing.Size(408, 272);
            this.Notedata.TabIndex = 4;
            this.Notedata.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.Notedata_CellContentClick);
            this.Notedata.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.Notedata_CellEndEdit);
            // 
            // Column1
            // 
            this.Column1.HeaderText = "";
            this.Column1.Name = "Column1";
            // 
            // Column2
            // 
            contentStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.Column2.DefaultCellStyle = contentStyle;
            this.Column2.HeaderText = "Content";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column3
            // 
            this.Column3.HeaderText = "index";
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            this.Column3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column3.Visible = false;
            // 
            // NoteList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(432, 337);
            this.Controls.Add(this.Notedata);
            this.Controls.Add(this.editbn);
            this.Controls.Add(this.Deletebn);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "NoteList";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "註記";
            ((System.ComponentModel.ISupportInitialize)(this.Notedata)).EndInit();
            this.ResumeLayout(false);
        }

    }
}
