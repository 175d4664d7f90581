/*
 * Declares P/Invoke bindings to the native FBReader.dll reader engine, covering starting it inside
 * a host window, paging and navigation, appearance settings, and exchanging highlight ranges. The
 * string getters share one pattern. The native call returns a pointer and fills a byte count.
 * Those bytes are copied into a managed buffer padded with four zero bytes, then decoded, stripped
 * of trailing NULs and split on '|'. The nested structs give the memory layout that the highlight
 * calls pass across the boundary.
 */
using System;
using System.Text;
using System.Security;
using System.Runtime.InteropServices;

using Ionic.Zip;

using System.Windows.Forms;

namespace com.briveria.EpubDisplayPanel
{
    class EPUBPLAYER
    {
        /// <summary>
        /// A bare file name, so the library is resolved through the standard Windows DLL search
        /// path when any extern here is first called.
        /// </summary>
        private const string FBReaderPath = "FBReader.dll";

        /// <summary>
        /// Arguments, file path and font names cross only as IntPtr values, so callers allocate
        /// that unmanaged memory and release it themselves.
        /// </summary>
        [DllImport(FBReaderPath, EntryPoint = "Start")]
        public static extern int Start(int argc, System.IntPtr[] argv, System.IntPtr filepath, System.IntPtr hwnd);

        [DllImport(FBReaderPath, EntryPoint = "Resize")]
        public static extern int Resize(int width, int height);

        [DllImport(FBReaderPath, EntryPoint = "ShowContents")]
        public static extern void ShowContents();

        [DllImport(FBReaderPath, EntryPoint = "SetBackground")]
        public static extern void SetBackground(byte r, byte g, byte b);

        [DllImport(FBReaderPath, EntryPoint = "SetTextcolor")]
        public static extern void SetTextcolor(byte r, byte g, byte b);

        [DllImport(FBReaderPath, EntryPoint = "SetFontSize")]
        public static extern int SetFontSize(int newSize);

        [DllImport(FBReaderPath, EntryPoint = "SetFBFocus")]
        private static extern void SetFBFocus();

        [DllImport(FBReaderPath, EntryPoint = "GetReaderWindowID")]
        public static extern int GetReaderWindowID();

        [DllImport(FBReaderPath, EntryPoint = "SetFont")]
        public static extern int SetFont(System.IntPtr fontName);

        [DllImport(FBReaderPath, EntryPoint = "RestSettings")]
        public static extern int RestSettings();

        /// <summary>
        /// Raw form of the call that getParagraphRange below copies and decodes.
        /// </summary>
        [DllImport(FBReaderPath, EntryPoint = "GetParagraphRange")]
        public static extern System.IntPtr GetParagraphRange(ref Int32 length);

        /// <summary>
        /// Private like the other colour getters; callers reach it only through the decoding
        /// wrapper below.
        /// </summary>
        [DllImport(FBReaderPath, EntryPoint = "GetFontFamily")]
        private static extern System.IntPtr GetFontFamily(ref int length);

        [DllImport(FBReaderPath, EntryPoint = "SetSelectedBackground")]
        public static extern void SetSelectedBackground(Byte r, Byte g, Byte b);

        [DllImport(FBReaderPath, EntryPoint = "GetBackground")]
        private static extern System.IntPtr GetBackground(ref int length);

        [DllImport(FBReaderPath, EntryPoint = "GetTextcolor")]
        private static extern System.IntPtr GetTextcolor(ref int length);

        [DllImport(FBReaderPath, EntryPoint = "GetSelectedBackground")]
        private static extern System.IntPtr GetSelectedBackground(ref int length);

        [DllImport(FBReaderPath, EntryPoint = "HighlightOnOff")]
        public static extern void HighlightOnOff(bool isOn);

        /// <summary>
        /// Passing by ref marshals a pointer to the caller's struct, so its layout must match the
        /// native definition exactly.
        /// </summary>
        [DllImport(FBReaderPath, EntryPoint = "DeleteHighlight")]
        public static extern bool DeleteHighlight(ref RangeWithIndex deleteRange);

        /// <summary>
        /// Returns a raw pointer plus a length rather than a managed array, leaving any reading of
        /// the contents to the caller.
        /// </summary>
        [DllImport(FBReaderPath, EntryPoint = "GetAllHighlights")]
        public static extern bool GetAllHighlights(out System.IntPtr highlights, ref int length);

        /// <summary>
        /// The array is marshalled as a pointer to its first element; nothing here checks that
        /// length equals highlights.Length.
        /// </summary>
        [DllImport(FBReaderPath, EntryPoint = "InstallMyHighlights")]
        public static extern void InstallMyHighlights(RangeWithIndex[] highlights, int length);

        /// <summary>
        /// Returns a raw pointer and fills length for the point x, y; decoding is left to the
        /// caller.
        /// </summary>
        [DllImport(FBReaderPath, EntryPoint = "GetCurrentCursorInfo")]
        public static extern IntPtr GetCurrentCursorInfo(int x, int y, ref int length);


        [DllImport(FBReaderPath, EntryPoint = "GetContentsParagraphID")]
        public static extern int GetContentsParagraphID();

        [DllImport(FBReaderPath, EntryPoint = "isInContentsMode")]
        public static extern bool isInContentsMode();

        [DllImport(FBReaderPath, EntryPoint = "RefreshWindow")]
        public static extern void RefreshWindow();

        [DllImport(FBReaderPath, EntryPoint = "PageForward")]
        public static extern void PageForward();

        /// <summary>
        /// Each EntryPoint string must equal the export name in FBReader.dll character for
        /// character. Renaming a C# method is fine only if its EntryPoint text stays unchanged.
        /// </summary>
        [DllImport(FBReaderPath, EntryPoint = "PageBackword")]
        public static extern void PageBackword();

        [DllImport(FBReaderPath, EntryPoint = "GotoPosition")]
        public static extern void GotoPosition(Int32 paragraphNumber);

        [DllImport(FBReaderPath, EntryPoint = "GetPageString")]
        public static extern System.IntPtr GetPageString(ref int length);

        [DllImport(FBReaderPath, EntryPoint = "GoToLastPage")]
        public static extern void GoToLastPage();

        [DllImport(FBReaderPath, EntryPoint = "GoToParagraph")]
        public static extern void GoToParagraph(Int32 paragraph);

        /// <summary>
        /// Private; reached only through SetEPUBMargin.
        /// </summary>
        [DllImport(FBReaderPath, EntryPoint = "SetMargin")]
        private static extern void SetMargin(int left, int top, int right, int bottom);


        /// <summary>
        /// Structs default to sequential layout, so field order and types define what native code
        /// reads. By default, bool marshals as a 4-byte Win32 BOOL. Reordering or retyping a field
        /// shifts every offset after it.
        /// </summary>
        public struct BoundElement
        {
            public bool Exists;
            public int ParagraphIndex;
            public int ElementIndex;
            public int CharIndex;
        }

        /// <summary>
        /// Holds two BoundElement values inline, one after the other, not as references.
        /// </summary>
        public struct Pair 
        {
            public BoundElement First;
            public BoundElement Second;
        }
        
        /// <summary>
        /// Used both singly by ref and as an array in the highlight calls, so its layout must stay
        /// in step with the native side.
        /// </summary>
        public struct RangeWithIndex
        {
            public Pair range;
            public int index;
        }



        /// <summary>
        /// The handle only gates the call; the native function receives no argument and focuses its
        /// own window.
        /// </summary>
        public static void SetReaderFocus(System.Int32 handle)
        {
            if (handle != 0)
                SetFBFocus();
        }


        /// <summary>
        /// Returns null when the native pointer is null; otherwise returns the '|'-separated fields
        /// of the UTF-8 reply.
        /// </summary>
        public static string[] getBackgroundColor()
        {

            int length = 0;
            IntPtr pointer = GetBackground(ref length);
            if (pointer == System.IntPtr.Zero)
                return null;

            // The four extra bytes stay zero after the copy, so the decoded text always ends in
            // NULs that TrimEnd removes. For example, length 5 for "a|b|c" gives a 9-byte buffer
            // that decodes to "a|b|c" plus four NULs, trims, and splits into three fields.
            byte[] array = new byte[length + 4];
            // Copies exactly length bytes, so the reported length must not exceed the native
            // buffer.
            System.Runtime.InteropServices.Marshal.Copy(pointer, array, 0, length);

            array[array.Length - 1] = 0;
            array[array.Length - 2] = 0;
            array[array.Length - 3] = 0;
            array[array.Length - 4] = 0;



            string decoded = "";
            decoded = Encoding.UTF8.GetString(array, 0, array.Length);
            string str = decoded.TrimEnd(new Char[] { '\0' });

            // A zero length still yields a one-element array holding an empty string, not an empty
            // array.
            return str.Split(new char[] { '|' });

            
        }

        /// <summary>
        /// Same copy, pad, decode and split steps as getBackgroundColor, applied to the selection
        /// background reply.
        /// </summary>
        public static string[] getSelectedBackgroundColor()
        {

            int length = 0;
            IntPtr pointer = GetSelectedBackground(ref length);
            if (pointer == System.IntPtr.Zero)
                return null;

            byte[] array = new byte[length + 4];
            System.Runtime.InteropServices.Marshal.Copy(pointer, array, 0, length);

            array[array.Length - 1] = 0;
            array[array.Length - 2] = 0;
            array[array.Length - 3] = 0;
            array[array.Length - 4] = 0;



            string decoded = "";
            decoded = Encoding.UTF8.GetString(array, 0, array.Length);
            string str = decoded.TrimEnd(new Char[] { '\0' });

            return str.Split(new char[] { '|' });


        }

        /// <summary>
        /// Same steps as getBackgroundColor, applied to the text colour reply.
        /// </summary>
        public static string[] getTextColor()
        {

            int length = 0;
            IntPtr pointer = GetTextcolor(ref length);
            if (pointer == System.IntPtr.Zero)
                return null;

            byte[] array = new byte[length + 4];
            System.Runtime.InteropServices.Marshal.Copy(pointer, array, 0, length);

            array[array.Length - 1] = 0;
            array[array.Length - 2] = 0;
            array[array.Length - 3] = 0;
            array[array.Length - 4] = 0;



            string decoded = "";
            decoded = Encoding.UTF8.GetString(array, 0, array.Length);
            string str = decoded.TrimEnd(new Char[] { '\0' });

            return str.Split(new char[] { '|' });


        }

        /// <summary>
        /// Same steps as getBackgroundColor; this is the public decoding counterpart of the raw
        /// GetParagraphRange call.
        /// </summary>
        public static string[] getParagraphRange()
        {

            int length = 0;
            IntPtr pointer = GetParagraphRange(ref length);
            if (pointer == System.IntPtr.Zero)
                return null;

            byte[] array = new byte[length + 4];
            System.Runtime.InteropServices.Marshal.Copy(pointer, array, 0, length);

            array[array.Length - 1] = 0;
            array[array.Length - 2] = 0;
            array[array.Length - 3] = 0;
            array[array.Length - 4] = 0;



            string decoded = "";
            decoded = Encoding.UTF8.GetString(array, 0, array.Length);
            string str = decoded.TrimEnd(new Char[] { '\0' });

            return str.Split(new char[] { '|' });


        }

        /// <summary>
        /// Same steps, but decoded as UTF-16 little-endian, so length is a byte count and the four
        /// zero bytes become two NUL characters.
        /// </summary>
        public static string[] getFontFamily()
        {
            int length = 0;
            IntPtr pointer = GetFontFamily(ref length);
            if (pointer == System.IntPtr.Zero)
                return null;

            Byte[] array = new Byte[length + 4];
            System.Runtime.InteropServices.Marshal.Copy(pointer, array, 0, length);

            array[array.Length - 1] = 0;
            array[array.Length - 2] = 0;
            array[array.Length - 3] = 0;
            array[array.Length - 4] = 0;



            String decoded = "";
         

            decoded = Encoding.Unicode.GetString(array, 0, array.Length);
            String str = decoded.TrimEnd(new Char[] { '\0' });

            return str.Split(new char[] { '|' });




        }


        /// <summary>
        /// Public entry to the private SetMargin, passing the four values unchanged.
        /// </summary>
        public static void SetEPUBMargin(int left, int top, int right,int bottom)
        {
            SetMargin(left,top,right,bottom);
        }
    }
}
