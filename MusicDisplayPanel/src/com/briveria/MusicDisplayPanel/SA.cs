/*
 * Wraps a native library for card checks, lyrics and text metadata. Each path goes to it as a BSTR
 * that is freed right after the call. Returned buffers are decoded here: lyrics through an ID3
 * parser, and metadata as '|'-separated UTF-8 text.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections.ObjectModel;
using System.IO;
namespace com.briveria.MusicDisplayPanel
{
    class SA
    {
        private const string SA_LIBRARY_PATH = "SAWrapper.dll";
        [DllImport(SA_LIBRARY_PATH, EntryPoint = "SAGetTextMetaData")]
        public static extern IntPtr SAGetTextMetaData(IntPtr path, string language, ref int length);
        public static void ResetSA(string filepath)
        {
            IntPtr hObject = IntPtr.Zero;            
            SAClose(hObject);            
        }

        private static string GetMetaDataLanguage(string cultureName)
        {
            // Picks the language code by substring: a name containing "en" gives "en", "tw" gives
            // "tc", "jp" gives "jp", and anything else gives an empty string. Both callers pass
            // "tw", so they ask for "tc".
            string sCulture = cultureName;
            string language = "";
            if (sCulture.Contains("en"))
            {
                language = "en";
            }
            else if (sCulture.Contains("tw"))
            {
                language = "tc";
            }
            else if (sCulture.Contains("jp"))
            {
                language = "jp";
            }
            return language;
        }
        public static string GetLyric(string filePath)
        {
            // Files whose names do not end in ".gau" take their lyrics from the MP3 tags instead
            // of the native library.
            if (filePath.EndsWith(".gau") == false)
            {
                return Tools.GetMP3Lyric(filePath);
            }
            string curlanguage = GetMetaDataLanguage("tw");
            int length = 4096;
            System.IntPtr pathPtr = Marshal.StringToBSTR(filePath);
            System.IntPtr lyricPtr = SAGetLyric(pathPtr, curlanguage);
            Marshal.FreeBSTR(pathPtr);
            // A fixed 4096 bytes are copied from the returned buffer and read as an ID3 tag.
            byte[] lyricArray = new byte[length];
            Marshal.Copy(lyricPtr, lyricArray, 0, length);

            string lyricString = "";
            Stream stream = new MemoryStream(lyricArray);
            ID3.ID3Info info = new ID3.ID3Info(stream, true);
            // When there are several USLT (unsynchronised lyrics) frames, the last one read wins;
            // with none, the result is empty.
            foreach (ID3.ID3v2Frames.TextFrames.TextWithLanguageFrame f in info.ID3v2Info.TextWithLanguageFrames)
            {
                if (f.FrameID == "USLT")
                {
                    lyricString = f.Text;
                }
            }
            return lyricString;
        }

        [DllImport(SA_LIBRARY_PATH, EntryPoint = "SAClose")]
        private static extern int SAClose(IntPtr fd);
        
        [DllImport(SA_LIBRARY_PATH, EntryPoint = "SAIsGSICard")]
        private static extern bool SAIsGSICard(IntPtr driver);
        
        [DllImport(SA_LIBRARY_PATH, EntryPoint = "SADeletePicMetaData")]
        private static extern int SADeletePicMetaData(ref IntPtr retByteArray);
        [DllImport(SA_LIBRARY_PATH, EntryPoint = "SAGetCardName")]
        private static extern IntPtr SAGetCardName(string path, ref int length);
        [DllImport(SA_LIBRARY_PATH, EntryPoint = "SAGetLyric")]
        private static extern IntPtr SAGetLyric(IntPtr path, string language);
        public static bool IsGSICard(string driverPath)
        {                                  
            IntPtr driverBSTR = Marshal.StringToBSTR(driverPath);
            bool result = SAIsGSICard(driverBSTR);
            Marshal.FreeBSTR(driverBSTR);
            return result;
           
        }
        /// <summary>
        /// Returns null when the native call gives no buffer; otherwise returns the fields in the
        /// order the text holds them.
        /// </summary>
        public static Collection<string> GetMetaData(string filePath)
        {                       
            Collection<string> ListData = new Collection<string>();            
            string curlanguage = GetMetaDataLanguage("tw");
            int length = 0;
            System.IntPtr pathPtr = Marshal.StringToBSTR(filePath);

            System.IntPtr pp = SAGetTextMetaData(pathPtr, curlanguage, ref length);
            Marshal.FreeBSTR(pathPtr);
            if (pp==System.IntPtr.Zero)
            {
                return null;
            }
            // Four zero bytes follow the copied text; TrimEnd later drops them, along with any
            // other trailing NULs.
            byte[] lyricArray = new byte[length + 4];
            Marshal.Copy(pp, lyricArray, 0, length);
            lyricArray[lyricArray.Length - 1] = 0;
            lyricArray[lyricArray.Length - 2] = 0;
            lyricArray[lyricArray.Length - 3] = 0;
            lyricArray[lyricArray.Length - 4] = 0;

            string metadata = "";
            metadata = System.Text.Encoding.UTF8.GetString(lyricArray, 0, lyricArray.Length);
            string[] resultString = metadata.TrimEnd('\0').Split('|');
            if (resultString.Length > 0)
            {
                ListData.Add(resultString[0]);
            }
            if (resultString.Length > 1)
            {
                for (int i = 1; i < resultString.Length; i++)
                {
                    // Fields after the first lose one leading ';', so "Title|;Artist|Album" gives
                    // Title, Artist, Album.
                    if(resultString[i].StartsWith(";")==true){
                        resultString[i]= resultString[i].Substring(1);
                        }
                    ListData.Add(resultString[i]);
                }
            }
            return ListData;
        }
    }
}
