namespace com.briveria.Utility
{
    /// <summary>
    /// The contract for a control that shows, hides and manages notes. The two click methods take
    /// the clicked object and confirm or cancel saving changes.
    /// </summary>
    public interface INoteControl
    {   
        /// <summary>
        /// Display the Note.
        /// </summary>
        void DisplayNote();
        /// <summary>
        /// Hide the Note
        /// </summary>
        void HideNote();
        /// <summary>
        /// Manage the Note
        /// </summary>
        void ManageNote();
        /// <summary>
        /// verify that you want to save the changes
        /// </summary>
        void ConfirmBt_Click(object Sender);
        /// <summary>
        /// verify that you do not want to save the changes.
        /// </summary>
        void CancelBt_Click(object Sender);
    }
}
