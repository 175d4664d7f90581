/*
 * Declares the entry points of the native library Launcher.dll that open a PDF, move between
 * pages, render pages to bitmaps, and read search results, outlines, metadata and error codes. It
 * also defines a plain record for one note and its selection state. Each native method is a static
 * P/Invoke stub, so calls go straight into shared native state with no managed wrapper, locking or
 * checks. Strings pass either as raw pointers with a separate length or as caller-allocated byte
 * buffers that the native side fills.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace com.briveria.PDFDisplayPanel
{
    class EBookPlayer
    {
        /// <summary>
        /// DllImport resolves this name through the normal DLL search order on the first call, so a
        /// missing library surfaces then as DllNotFoundException.
        /// </summary>
        private const string EBOOK_LIBRARY_PATH = "Launcher.dll";

        /// <summary>
        /// The path and password go in as unmanaged pointers with explicit lengths, because an
        /// IntPtr carries no length; the caller prepares these buffers.
        /// </summary>
        [DllImport(EBOOK_LIBRARY_PATH)]
        public static extern int LoadPDFWithByte(IntPtr filePath, int startPage, int filePathLength, IntPtr pwd, int pwdLength);

        /// <summary>
        /// The returned pointer refers to native memory whose layout the library defines, so it has
        /// to be read through Marshal methods.
        /// </summary>
        [DllImport(EBOOK_LIBRARY_PATH)]
        public static extern IntPtr LoadLinePosition(long pageNumber);

        [DllImport(EBOOK_LIBRARY_PATH)]
        public static extern IntPtr GetSearchResults();

        [DllImport(EBOOK_LIBRARY_PATH)]
        public static extern long GetCurrentPageNumber();

        [DllImport(EBOOK_LIBRARY_PATH)]
        public static extern long GetTotalPageNumber();

        [DllImport(EBOOK_LIBRARY_PATH)]
        public static extern int GoToPage(long pageNumber);

        [DllImport(EBOOK_LIBRARY_PATH)]
        public static extern long RenderPage(long handle, int isForce);

        [DllImport(EBOOK_LIBRARY_PATH)]
        public static extern long GetBMPSize();

        /// <summary>
        /// The native side writes into the caller's array, so the caller decides its size before
        /// the call.
        /// </summary>
        [DllImport(EBOOK_LIBRARY_PATH)]
        public static extern int GetBitMap(byte[] pic);

        [DllImport(EBOOK_LIBRARY_PATH)]
        public static extern int Dispose();

        [DllImport(EBOOK_LIBRARY_PATH)]
        public static extern void SetRenderDPI(float dpi);

        [DllImport(EBOOK_LIBRARY_PATH)]
        public static extern int GetPageOriginalWidth(int pageNumber);

        [DllImport(EBOOK_LIBRARY_PATH)]
        public static extern int GetPageOriginalHeight(int pageNumber);

        [DllImport(EBOOK_LIBRARY_PATH)]
        public static extern IntPtr GetOutLine(long pageNumber);

        [DllImport(EBOOK_LIBRARY_PATH)]
        public static extern int GetTotalOutLineNumber();

        /// <summary>
        /// Under the default DllImport character set, language is marshaled as an ANSI string, and
        /// the native side fills str.
        /// </summary>
        [DllImport(EBOOK_LIBRARY_PATH)]
        public static extern int GetMetaData(int[] filepath, int length, string language, byte[] str);

        [DllImport(EBOOK_LIBRARY_PATH)]
        public static extern int GetSAErrorcode();

        [DllImport(EBOOK_LIBRARY_PATH)]
        public static extern void ResetSAErrorcode();
        
        /// <summary>
        /// Uses the same pointer-plus-length convention as LoadPDFWithByte.
        /// </summary>
        [DllImport(EBOOK_LIBRARY_PATH)]
        public static extern void SetDBPath(IntPtr path, int length);
    }

    /// <summary>
    /// Holds one note's fields as strings plus a selection flag; nothing is parsed or validated, so
    /// null values pass through.
    /// </summary>
    class NoteManager
    {

        private string _Subindex;
        /// <summary>
        /// These fields are public, so they can be changed without going through the matching
        /// properties.
        /// </summary>
        public string _Date;
        public string _Pagenumber;
        public string _NoteContent;
        private bool _isSelected;

        public NoteManager(string subindex, string date, string pagenumber, string noteContent, bool isselected)
        {
            Subindex = subindex;
            Date = date;
            Pagenumber = pagenumber;
            NoteContent = noteContent;
            IsSelected = isselected;
        }

        public string Subindex
        {
            get { return _Subindex; }
            set { _Subindex = value; }
        }
        public string Date
        {
            get { return _Date; }
            set { _Date = value; }
        }
        public string Pagenumber
        {
            get { return _Pagenumber; }
            set { _Pagenumber = value; }
        }
        public string NoteContent
        {
            get { return _NoteContent; }
            set { _NoteContent = value; }
        }
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }
    }
}
