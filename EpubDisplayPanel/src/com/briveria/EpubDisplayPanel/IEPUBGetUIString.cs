namespace com.briveria.EpubDisplayPanel
{
    /// <summary>
    /// This interface contains all strings the EPUBDisplayPanel would uses.
    /// Since the GUI of the EPUBDisplayPanel is updated very often, 
    /// the class EPUBUIString has to update as soon as possible.
    /// If a new version update in EPUBDisplayPanel and causes the unskipable update of the UIString.
    /// The calller would have to update its UIString class then recompile its own source code.
    /// Using this interface with EPUBDisplayPanelLauncher would seperate the UIString from EPUBUIString.
    /// </summary>
    public interface IEPUBGetUIString
    {
        /// <summary>
        /// Called with a UI string ID. The returned text is used as the label for tabs, buttons and
        /// column headers.
        /// </summary>
        string getString(string ID);
    }
}
