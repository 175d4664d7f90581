/*
 * Shows a borderless dialog listing strings in a single-column grid for the user to pick one. The
 * caller fills it through the constructor and reads Selectidx after the dialog closes. The cancel
 * picture box closes the form on mouse release.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace com.briveria.Utility
{
    public partial class Deletepopup : Form
    {
        /// <summary>
        /// Row last clicked through a cell-content click; Selectidx falls back to it only when the
        /// grid has no current cell.
        /// </summary>
        int _selectidx;

        public Deletepopup(List<string> HTtext, List<int> deletearray, string content,Icon icon)
        {
            InitializeComponent();
            this.Icon = icon;

            // One row per entry, in list order, so a row index equals the matching index into
            // HTtext.
            for (int rownum = 0; rownum < HTtext.Count; rownum++)
            {
                object[] row = new object[] { HTtext[rownum] };
                Deletegrid.Rows.Add(row);
            }

            Deletegrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            Deletegrid.AutoResizeColumns();
            Deletegrid.Columns[0].HeaderText = content;


            Deletegrid.Columns[0].DefaultCellStyle.WrapMode = DataGridViewTriState.True;

            Deletegrid.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            Deletegrid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;

            // Precondition: HTtext holds at least one entry, because selecting row 0 of an empty
            // grid throws.
            Deletegrid.Rows[0].Selected = true;

        }
        private void Confirmbtn_MouseDown(object sender, MouseEventArgs e)
        {
            Confirmbtn.Image = Properties.Resources.confirmPress;
        }

        private void Confirmbtn_MouseUp(object sender, MouseEventArgs e)
        {
            Confirmbtn.Image = Properties.Resources.ConfirmNormal;
        }

        private void CancelBtn_MouseDown(object sender, MouseEventArgs e)
        {
            CancelBtn.Image = Properties.Resources.CancelPress;
        }

        private void CancelBtn_MouseUp(object sender, MouseEventArgs e)
        {
            CancelBtn.Image = Properties.Resources.CancelNormal;
            Close();
        }

        private void Deletegrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            Deletegrid.Rows[e.RowIndex].Selected = true;
            _selectidx = e.RowIndex;
        }



        /// <summary>
        /// Prefers the grid's current cell; for example, after the user clicks the third row this
        /// returns 2.
        /// </summary>
        public int Selectidx
        { get { return Deletegrid.CurrentCell != null ? Deletegrid.CurrentCell.RowIndex : _selectidx; } }
    }
}
