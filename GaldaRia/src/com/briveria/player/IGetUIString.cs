/*
 * Declares one lookup: getString returns a string for the given ID.
 */
using com.briveria.Utility;

namespace com.briveria.player
{
    interface IGetUIString
    {
        string getString(string ID);
    }
}
