using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace com.briveria.player
{
    /// <summary>
    /// A combo box whose drop-down is a list of check boxes, one per item. In a drop-down list the
    /// first item is a hidden entry that shows the checked items' texts.
    /// </summary>
    public class CheckBoxComboBox : PopupComboBox
    {
        #region " Fields "

        private CheckBoxComboBoxListControlContainer _Container;
        private CheckBoxComboBoxListControl _CheckBoxComboBoxListControl;
        private CheckBoxProperties _CheckBoxProperties = new CheckBoxProperties();
        private string _DisplayMemberSingleItem = null;
        internal bool _MustAddHiddenItem = false;

        #endregion

        public CheckBoxComboBox()
            : base()
        {
            _CheckBoxComboBoxListControl = new CheckBoxComboBoxListControl(this);
            _CheckBoxComboBoxListControl.Dock = DockStyle.Fill;
            _Container = new CheckBoxComboBoxListControlContainer();
            _Container.Controls.Add(_CheckBoxComboBoxListControl);
            DropDownControl = _Container;
        }

        #region " Members "

        public CheckBoxComboBoxItemList CheckBoxItems
        {
            get
            {
                // The check boxes follow the combo box's items; they are rebuilt when items were
                // added or removed since.
                if (_MustAddHiddenItem || _CheckBoxComboBoxListControl.Items.Count != Items.Count)
                {
                    _CheckBoxComboBoxListControl.SynchroniseControlsWithComboBoxItems();
                }
                return _CheckBoxComboBoxListControl.Items;
            }
        }

        public CheckBoxProperties CheckBoxProperties
        {
            get { return _CheckBoxProperties; }
            set { _CheckBoxProperties = value; }
        }

        public string DisplayMemberSingleItem
        {
            get { return _DisplayMemberSingleItem; }
            set { _DisplayMemberSingleItem = value; }
        }

        /// <summary>
        /// The texts of the checked items, joined by ", ". skipFirstItem leaves out index 0, the
        /// hidden entry of a drop-down list.
        /// </summary>
        public string GetCSVText(bool skipFirstItem)
        {
            StringBuilder sb = new StringBuilder();
            CheckBoxComboBoxItemList items = _CheckBoxComboBoxListControl.Items;
            for (int i = skipFirstItem ? 1 : 0; i < items.Count; i++)
            {
                if (items[i].Checked)
                {
                    if (sb.Length > 0)
                        sb.Append(", ");
                    sb.Append(items[i].Text);
                }
            }
            return sb.ToString();
        }

        #endregion

        #region " Subs "

        protected override void OnDropDownStyleChanged(EventArgs e)
        {
            base.OnDropDownStyleChanged(e);
            if (DropDownStyle == ComboBoxStyle.DropDownList && DataSource == null && !DesignMode)
            {
                _MustAddHiddenItem = true;
            }
        }

        /// <summary>
        /// Called by an item when it is checked or unchecked: the hidden entry shows the new text.
        /// </summary>
        internal void OnCheckBoxCheckedChanged(CheckBoxComboBoxItem item)
        {
            if (DropDownStyle == ComboBoxStyle.DropDownList && DataSource == null && !_MustAddHiddenItem
                && Items.Count > 0 && _CheckBoxComboBoxListControl.Items.Count > 0 && item != _CheckBoxComboBoxListControl.Items[0])
            {
                string text = GetCSVText(true);
                _CheckBoxComboBoxListControl.Items[0].ComboBoxItem = text;
                Items[0] = text;
                SelectedIndex = 0;
            }
        }

        #endregion
    }

    /// <summary>
    /// The check box that stands for one item of a CheckBoxComboBox.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class CheckBoxComboBoxItem : CheckBox
    {
        private CheckBoxComboBox _CheckBoxComboBox;
        private object _ComboBoxItem;

        public CheckBoxComboBoxItem(CheckBoxComboBox owner, object comboBoxItem)
        {
            _CheckBoxComboBox = owner;
            _ComboBoxItem = comboBoxItem;
            Text = owner.GetItemText(comboBoxItem);
        }

        public object ComboBoxItem
        {
            get { return _ComboBoxItem; }
            internal set { _ComboBoxItem = value; }
        }

        public void ApplyProperties(CheckBoxProperties properties)
        {
            ForeColor = properties.ForeColor;
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            _CheckBoxComboBox.OnCheckBoxCheckedChanged(this);
        }
    }

    /// <summary>
    /// The check boxes of a CheckBoxComboBox, in the order of its items.
    /// </summary>
    public class CheckBoxComboBoxItemList : List<CheckBoxComboBoxItem>
    {
        private CheckBoxComboBox _CheckBoxComboBox;

        public CheckBoxComboBoxItemList(CheckBoxComboBox owner)
        {
            _CheckBoxComboBox = owner;
        }
    }

    /// <summary>
    /// The look given to every check box of a CheckBoxComboBox.
    /// </summary>
    public class CheckBoxProperties
    {
        private Color _ForeColor = SystemColors.ControlText;

        public Color ForeColor
        {
            get { return _ForeColor; }
            set { _ForeColor = value; }
        }
    }
}
