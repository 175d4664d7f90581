/*
 * Orders Mylistfile items by name, ignoring case under the current culture, for non-generic sorts
 * such as ArrayList.Sort.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Data;

using com.briveria.player;

namespace Presenter
{
    public class myReverserClass : IComparer
    {
        // Compares the names case-insensitively.
        int IComparer.Compare(Object x, Object y)
        {
            string name1 = (x as Mylistfile).name;
            string name2 = (y as Mylistfile).name;
            return new CaseInsensitiveComparer().Compare(name1, name2);
        }
    }

}
