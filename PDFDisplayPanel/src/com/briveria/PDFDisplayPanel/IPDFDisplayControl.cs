/*
 * Defines how a host drives the display panel. The host embeds the UserControl from
 * PDFDisplayPanel and injects its callbacks through delegate-typed properties. It then starts
 * playback with one of the two Play overloads and passes form resize and location changes back in.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using com.briveria.Utility;


namespace com.briveria.PDFDisplayPanel
{
    public interface IPDFDisplayControl
    {
        UserControl PDFDisplayPanel { get; }
        Form mainform { get; set; }
        /// <summary>
        /// These delegate types are nested in PDFDisplayControlLauncher, so implementers and hosts
        /// share that type's signatures.
        /// </summary>
        PDFDisplayControlLauncher.eBookErrorCode PDFError { get; set; }
        PDFDisplayControlLauncher.BackToMain SwitchToMain { get; set; }
        PDFDisplayControlLauncher.SimpleDelegate Log { get; set; }
        PDFDisplayControlLauncher.GetUIdstring GetUIstring { get; set; }
        PDFDisplayControlLauncher.FullScreen_MouseClick PDFDisplayMouseClickCallback { get; set; }

        void PDF_LocationChange();
        void Play(String filepath, String dbpath, Boolean soundbookbgplaying);
        /// <summary>
        /// Unlike the shorter overload, this one also takes per-book metadata keyed by string and a
        /// rate value with its menu item.
        /// </summary>
        void Play(String filepath, String dbpath, Dictionary<String, SoundBookMetadata> soundBookMeta, String Rate, MenuItem Rateitem, Boolean soundbookbgplaying);
        void Stop();
        void ResizeEnd(Size formSize);
        void SetToolbar(Point pt, bool Isoutform);
        /// <summary>
        /// Pairs with ResetSAErrorcode, which clears the value this method reads.
        /// </summary>
        int GetSAErrorCode();
        void ResetSAErrorcode();
    }
}
