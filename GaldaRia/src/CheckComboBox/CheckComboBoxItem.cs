using System.Windows.Forms;


namespace CheckComboBox
{
    #region // CheckComboboxItem
    /// <summary>
    /// Used to store data for CheckComboBox
    /// </summary>
    public class CheckComboBoxItem
    {
        /// <summary>
        /// An item holds a check flag, display text and an optional Tag that stays null until set.
        /// </summary>
        private bool _checkState = false;
        private string _text = "";
        private object _tag = null;


        #region //Constructor
        /// <summary>
        /// Initializes a new instance of the CheckComboItem class.
        /// </summary>
        /// <param name="text">Item text.</param>
        /// <param name="initialCheckState">Item initial check state.</param>
        public CheckComboBoxItem(string text, bool initialCheckState)
        {
            _checkState = initialCheckState;
            _text = text;
        }
        #endregion

        #region //Properites
		
        /// <summary>
        /// Gets or sets CheckState property.
        /// </summary>
        /// <value>
        /// A new value for CheckState property.
        /// </value>
        public bool CheckState
        {
            get
            {
                return _checkState;
            }
            set
            {
                _checkState = value;
            }
        }

        /// <summary>
        /// Gets or sets Text property.
        /// </summary>
        /// <value>
        /// A new value for Text property.
        /// </value>
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }

        /// <summary>
        /// Gets or sets Tag property.
        /// </summary>
        /// <value>
        /// A new value for Tag property.
        /// </value>
        public object Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                _tag = value;
            }
        }
		
        #endregion

        /// <summary>
		/// Returns the object as a string
		/// </summary>
		/// <returns>Formatted string</returns>
        public override string ToString()
        {
           
            // Always returns this fixed caption whatever Text holds, so a combo showing items by
            // ToString shows the same words for each.
            return "Select Options";
        }
    } 
    #endregion
}
