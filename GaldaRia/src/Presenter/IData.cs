/*
 * Declares shared state: the full and current Mylistfile lists, a progress value, the items being
 * loaded and sub-loaded, and a write-only SubLoading flag.
 */
using System.Collections.Generic;
using Data;

namespace Presenter
{
    public interface IData
    {
        List<Mylistfile> Datalist
        {
            set;
            get;
        }

        List<Mylistfile> CurrentList
        {
            set;
            get;
        }

        int progressbarvalue
        {
            set;
            get;
        }

        Mylistfile Loadfiles
        {
            get;
            set;
        }

        Mylistfile LoadSubfiles
        {
            get;
            set;
        }

        bool SubLoading
        {
            set;
        }
    }
}
