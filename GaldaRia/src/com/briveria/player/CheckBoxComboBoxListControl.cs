/*
 * A scrollable panel that keeps one check box control for each item in its owning
 * CheckBoxComboBox. The container class is only a user control with the window background colour.
 * Whenever the panel's visibility changes, it reconciles its wrappers with the combo box items. It
 * drops wrappers whose item is gone, reuses the ones that match, and creates the missing ones. It
 * then re-adds them as top-docked children in the combo box's order.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace com.briveria.player
{
#region " CheckBoxComboBoxListControlContainer "

    [ToolboxItem(false)]
    public class CheckBoxComboBoxListControlContainer : System.Windows.Forms.UserControl {

        //==================================================

        public CheckBoxComboBoxListControlContainer() {

            this.BackColor =  SystemColors.Window;
            
        }

    }
   #endregion

    [ToolboxItem(false)]
    public class CheckBoxComboBoxListControl : ScrollableControl
    {

#region " Fields "

        /// <summary>
        /// The combo box whose Items this panel mirrors; also consulted for DropDownStyle,
        /// DataSource and the hidden-item flag.
        /// </summary>
        private CheckBoxComboBox _CheckBoxComboBox;
        private CheckBoxComboBoxItemList _Items;

#endregion

#region " Construction "

        public CheckBoxComboBoxListControl(CheckBoxComboBox owner)
        {
            this.DoubleBuffered = true;
            // Must be set before the item list is built, since that list receives the owner.
            _CheckBoxComboBox = owner;
            _Items = new CheckBoxComboBoxItemList(_CheckBoxComboBox);

            this.BackColor = SystemColors.Window;
            
            this.AutoScroll = true;

        }

#endregion

#region " Members "

        public CheckBoxComboBoxItemList Items
        {
            get
            {
                return _Items;
            }
        }

#endregion

#region " Subs "

        #region " Protected Overridables "

        /// <summary>
        /// Resynchronises before the base call raises VisibleChanged, so handlers see the rebuilt
        /// controls.
        /// </summary>
        protected override void OnVisibleChanged(System.EventArgs e)
        {

            SynchroniseControlsWithComboBoxItems();
            base.OnVisibleChanged(e);

        }
        
       #endregion
        #region " Public "

        public void SynchroniseControlsWithComboBoxItems()
        {

            // Suspending layout lets the clear and re-add below trigger a single layout pass
            // instead of one per control.
            SuspendLayout();

            // Inserts the combined CSV text as item 0 and selects it; clearing the flag makes this
            // happen once.
            if (_CheckBoxComboBox._MustAddHiddenItem)
            {

                _CheckBoxComboBox.Items.Insert(0, _CheckBoxComboBox.GetCSVText(false));
                _CheckBoxComboBox.SelectedIndex = 0;
                _CheckBoxComboBox._MustAddHiddenItem = false;

            }

            //Remove all controls so we can add them correctly sorted
            Controls.Clear();

            //remove CheckBoxComboBoxItems for which the ComboBox item
            //has been removed
            for (int i = _Items.Count - 1; i >= 0; i--)
            {

                // Walking from the end keeps the indices of unvisited entries valid while entries
                // are removed.
                CheckBoxComboBoxItem item = _Items[i];
                if (!_CheckBoxComboBox.Items.Contains(item.ComboBoxItem))
                {
                    _Items.Remove(item);
                    item.Dispose();
                }
            }

            // add missing CheckBoxComboBoxItems for ComboBox item 
            bool isdroplist = (_CheckBoxComboBox.DropDownStyle == ComboBoxStyle.DropDownList && _CheckBoxComboBox.DataSource == null && !this.DesignMode);
            CheckBoxComboBoxItemList newitems = new CheckBoxComboBoxItemList(_CheckBoxComboBox);
            
            for (int i = 0; i <= _CheckBoxComboBox.Items.Count - 1; i++)
            {
                object currentitem = _CheckBoxComboBox.Items[i];
                CheckBoxComboBoxItem foundItem = null;
                // In a drop list, combo item 0 is the text item and is paired by position, not by
                // reference.
                if (i == 0 & isdroplist != false & _Items.Count > 0)
                {
                    foundItem = _Items[0];
                }
                else
                {

                    // Skipping index 0 in a drop list stops the text wrapper matching a real item.
                    // For example, Items ["a,b", A, B] with wrappers [w0, wA] reuse w0 and wA, and
                    // give B a new wrapper.
                    for (int j = isdroplist ? 1 : 0; j <= _Items.Count - 1; j++)
                    {
                        if (_Items[j].ComboBoxItem == currentitem)
                        {
                            foundItem = _Items[j];
                            break;
                        }
                    }
                }
                // item is missing, create new CheckBoxComboBoxItem
                if ((foundItem == null))
                {
                    foundItem = new CheckBoxComboBoxItem(_CheckBoxComboBox, currentitem);
                    // New wrappers take the owner's shared check box settings.
                    foundItem.ApplyProperties(_CheckBoxComboBox.CheckBoxProperties);
                }
                newitems.Add(foundItem);
                foundItem.Dock = DockStyle.Top;
            }


            //order our controls so we don't have to flip around with nexthwnd
            _Items.Clear();
            _Items.AddRange(newitems);

            if (newitems.Count > 0)
            {
                //and add to our look of controls
                newitems.Reverse();
                // Docking lays out the end of the Controls collection first, so reversing puts the
                // first combo item at the top. _Items was already filled in the original order.
                Controls.AddRange(newitems.ToArray());
            }

            //in a droplist the first item holds the combined text, so its check box is hidden
            if (_CheckBoxComboBox.DropDownStyle == ComboBoxStyle.DropDownList && _CheckBoxComboBox.DataSource == null && !this.DesignMode)
            {
                _CheckBoxComboBox.CheckBoxItems[0].Visible = false;
            }
            ResumeLayout();

        }
        
       #endregion

#endregion
    }
}
