/*
 * Wraps the native library at ./library/SAWrapper.dll and turns its results into managed strings,
 * images and string lists. Path arguments go in as BSTRs. Returned buffers are copied into byte
 * arrays, decoded as UTF-8 with trailing NULs removed, and split on '|' and ';' into fields. Files
 * ending in .gep are read instead as zip archives, taking a cover image or the text of the .opf
 * XML. The picture readers send the database path held in the shared static dbpath to the library
 * before their first native image call, and they free native image buffers with
 * SADeletePicMetaData after copying them.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;

using ID3;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using Ionic.Zip;
namespace com.briveria.player
{
    class SA
    {

        private const string SA_LIBRARY_PATH = "./library/SAWrapper.dll";

        #region 檢查是否為合法擷取器
        [DllImport(SA_LIBRARY_PATH, CharSet = CharSet.Unicode)]
        extern static IntPtr SAGetCardName(string path, ref int length);
        [DllImport(SA_LIBRARY_PATH, CharSet = CharSet.Unicode)]
        extern static IntPtr SAGetLyric(IntPtr path, string language);
        [DllImport(SA_LIBRARY_PATH, CharSet = CharSet.Unicode)]
        extern static int SAGetExceptions();
        [DllImport(SA_LIBRARY_PATH, CharSet = CharSet.Unicode)]
        extern static void SARestExceptions();
        [DllImport(SA_LIBRARY_PATH, CharSet = CharSet.Unicode)]
        extern static IntPtr SASetDBPath(IntPtr path, int length);
        [DllImport(SA_LIBRARY_PATH, CharSet = CharSet.Unicode)]
        extern static void SAVerifyPin(IntPtr path, char[] pwd, int ped_length, ref bool result);
        [DllImport(SA_LIBRARY_PATH, CharSet = CharSet.Unicode)]
        extern static void SAClearPin();
        [DllImport(SA_LIBRARY_PATH, CharSet = CharSet.Unicode)]
        extern static IntPtr SAGetOtherContents(IntPtr path, ref int length);
        [DllImport(SA_LIBRARY_PATH, CharSet = CharSet.Unicode)]
        extern static void SAResetSoundBook();

        [DllImport(SA_LIBRARY_PATH, CharSet = CharSet.Unicode)]
        extern static void SASetContainerIndex(int containerIndex);



        [DllImport(SA_LIBRARY_PATH, CharSet = CharSet.Unicode)]
        extern static IntPtr SAGetAlbumName(IntPtr path, string language, ref int length);
        [DllImport(SA_LIBRARY_PATH, CharSet = CharSet.Unicode)]
        extern static IntPtr SAGetTextMetaData(IntPtr path, string language, ref int length);

        [DllImport(SA_LIBRARY_PATH, CharSet = CharSet.Unicode)]
        extern static int SAClose(IntPtr fd);


        /// <summary>
        /// Forwards the index to the library as native state; this is separate from the
        /// containerIndex that GetPicMetaDataWithContainerIndex passes with each call.
        /// </summary>
        public static void SetContainerIndex(int containerIndex)
        {
            SASetContainerIndex(containerIndex);
        }

        public static void ResetSA(string filepath)
        {

            IntPtr retVal = IntPtr.Zero;
            SAClose(retVal);
        }



        #endregion

        #region ++ GetMetaData ++

        /// <summary>
        /// Matches by substring in the order en, tw, jp, and the match is case-sensitive: en-us
        /// gives en, zh-tw gives tc, ja-jp gives jp, and any other name, such as zh-cn, gives an
        /// empty string.
        /// </summary>
        private static String GetMetaDataLanguage(String cultureName)
        {
            string cString = cultureName;
            string lanString = "";
            if (cString.Contains("en"))
                lanString = "en";
            else if (cString.Contains("tw"))
                lanString = "tc";
            else if (cString.Contains("jp"))
                lanString = "jp";

            return lanString;
        }


        /// <summary>
        /// Returns null when the library reports a length of zero; otherwise returns a dictionary
        /// keyed by each record's first field.
        /// </summary>
        public static Dictionary<string, Utility.SoundBookMetadata> GetSoundBookMetadata(string filePath)
        {
            Dictionary<string, Utility.SoundBookMetadata> gsiListString = new Dictionary<string, Utility.SoundBookMetadata>();
            IntPtr fileBSTR = Marshal.StringToBSTR(filePath);

            int length = 0;
            IntPtr stringPtr = SAGetOtherContents(fileBSTR, ref length);
            Marshal.FreeBSTR(fileBSTR);
            if (length == 0)
            {
                return null;
            }
            // The four spare bytes past the copied length stay zero, so the decoded text ends in
            // NULs that TrimEnd removes, along with any trailing NULs the library itself returned.
            byte[] stringArray = new byte[length + 4];
            Marshal.Copy(stringPtr, stringArray, 0, length);
            stringArray[stringArray.Length - 1] = (byte)0;
            stringArray[stringArray.Length - 2] = (byte)0;
            stringArray[stringArray.Length - 3] = (byte)0;
            stringArray[stringArray.Length - 4] = (byte)0;
            string albumName = "";
            albumName = System.Text.Encoding.UTF8.GetString(stringArray, 0, stringArray.Length);
            albumName = albumName.TrimEnd('\0');
            // Splitting on each of the two characters separately turns every "|;" pair into an
            // empty piece between neighbours, which is why only even indexes are read below.
            string[] strs = albumName.Split("|;".ToCharArray());


            // Each record spans eight pieces and uses four of them, and i + 6 < Length makes sure
            // the fourth exists, so a trailing partial record is dropped; with 16 pieces, i takes
            // 0 and 8 and two records are added, and with 14 only one is added.
            for (int i = 0; i + 6 < strs.Length; i += 8)
            {
                // Dictionary.Add throws ArgumentException if two records share a first field.
                gsiListString.Add(strs[i], new Utility.SoundBookMetadata(strs[i], strs[i + 2], strs[i + 4], strs[i + 6]));
            }

            return gsiListString;
        }

        public static void ResetSoundBook()
        {
            SAResetSoundBook();
        }

        /// <summary>
        /// Requests lyric data in the language of the resource culture and parses it as an ID3 tag,
        /// returning the text of a USLT frame or an empty string when there is none.
        /// </summary>
        public static string GetLyric(string filePath)
        {
            string language = GetMetaDataLanguage(Properties.Resources.Culture.Name.ToLower());
            //1. By Provide Max Size;
            int metaDataMaxSize = 1024 * 4;
            IntPtr fileBSTR = Marshal.StringToBSTR(filePath);

            IntPtr stringPtr = SAGetLyric(fileBSTR, language);//get max value;
            Marshal.FreeBSTR(fileBSTR);
            byte[] stringArray = new byte[metaDataMaxSize];
            // Copies 4096 bytes from the returned pointer whatever the data's real size, and the
            // ID3 parser reads from that fixed block.
            Marshal.Copy(stringPtr, stringArray, 0, metaDataMaxSize);
            string albumName = "";

            using (MemoryStream ms = new MemoryStream(stringArray))
            {

                ID3.ID3Info info = new ID3Info(ms, true);

                foreach (ID3.ID3v2Frames.TextFrames.TextWithLanguageFrame frame in info.ID3v2Info.TextWithLanguageFrames)
                {
                    // Later USLT frames overwrite earlier ones, so the last one found is returned.
                    if (frame.FrameID == "USLT")
                    {
                        albumName = frame.Text;
                    }
                }
            }
            return albumName;
        }

        public static bool IsGSICard(string driverPath)
        {
            IntPtr driverBSTR = Marshal.StringToBSTR(driverPath);
            bool result = SAIsGSICard(driverBSTR);
            Marshal.FreeBSTR(driverBSTR);
            return result;
        }

        [DllImport(SA_LIBRARY_PATH, CharSet = CharSet.Unicode)]
        extern static bool SAIsGSICard(IntPtr driver);

        /// <summary>
        /// 取得圖片讀音物件
        /// </summary>
        public static Image GetPicMetaData(string filePath, ref bool isNeedPin, COVER_TYPE coverType)
        {
            // An empty path returns null at once; a null path throws NullReferenceException here.
            if (filePath.Length == 0)
                return null;

            // The .gep test ignores case, and the zip reader it leads to ignores coverType and
            // leaves isNeedPin unchanged.
            if (filePath.ToLower().EndsWith(".gep"))
            {
                return GetEPUBPicMetaData(filePath);
            }

            Image albumImage = null;
            IntPtr retByteArray = IntPtr.Zero;
            int errorCode = 0;

            // dbpath is assigned only here and in GetPicMetaDataWithContainerIndex, so the library
            // receives the default database path once, before the first native image call from
            // either method.
            if (string.IsNullOrEmpty(dbpath))
            {
                // Cuts LocalUserAppDataPath just before the company folder and appends the product
                // name, so X\Company\Product\... becomes X\Product\; if the company name does not
                // occur, IndexOf returns -1 and Substring throws ArgumentOutOfRangeException.
                dbpath = Application.LocalUserAppDataPath.Substring(0, Application.LocalUserAppDataPath.IndexOf(Application.CompanyName)) + Application.ProductName + @"\";
                SetDBPath(dbpath);
            }

            // Returns the image byte count, points retByteArray at a buffer owned by the library,
            // and fills errorCode with flags; coverType is passed as its enum number, 0 or 1.
            int iLength = SAGetPicMetaDataWithErrorCode(Marshal.StringToBSTR(filePath), ref retByteArray, ref errorCode, (int)coverType);

            //取資料前先檢查是否正常       
            if (retByteArray != IntPtr.Zero && iLength != 0)
            {
                // This runs only for a non-null buffer with a non-zero length; otherwise no image
                // is built and nothing is handed to SADeletePicMetaData.
                byte[] bytes = new byte[iLength];
                System.Runtime.InteropServices.Marshal.Copy(retByteArray, bytes, 0, iLength);//將未處理圖片檔的資料寫入byte矩陣中
                using (MemoryStream ms = new MemoryStream(bytes))
                {
                    // A copy, because an image read from a stream needs the stream open for its
                    // lifetime.
                    using (Image image = Image.FromStream(ms))
                    {
                        albumImage = new Bitmap(image);
                    }
                    ms.Close();
                }
                // The native buffer is released only after its bytes have been copied and decoded
                // into a managed Bitmap that no longer depends on it.
                SADeletePicMetaData(ref retByteArray);
                // The error code is a set of ERRORS bits, so need_verify_pin may come with others.
                // isNeedPin is only ever set true, and only when image data came back.
                if ((errorCode & (int)ERRORS.need_verify_pin) != 0)
                    isNeedPin = true;
            }

            return albumImage;
        }

        /// <summary>
        /// Follows the same steps as GetPicMetaData but asks for the first-page picture of the
        /// given container; errorCode is filled but never tested, so no PIN need is reported to the
        /// caller.
        /// </summary>
        public static Image GetPicMetaDataWithContainerIndex(string filePath, int containerIndex)
        {
            if (filePath.Length == 0)
                return null;

            if (filePath.ToLower().EndsWith(".gep"))
            {
                return GetEPUBPicMetaData(filePath);
            }

            Image albumImage = null;
            IntPtr retByteArray = IntPtr.Zero;
            int errorCode = 0;

            if (string.IsNullOrEmpty(dbpath))
            {
                dbpath = Application.LocalUserAppDataPath.Substring(0, Application.LocalUserAppDataPath.IndexOf(Application.CompanyName)) + Application.ProductName + @"\";
                SetDBPath(dbpath);
            }

            int iLength = SAGetSoundBookFirstPagePicMetaDataWithErrorCode(Marshal.StringToBSTR(filePath), ref retByteArray, ref errorCode, containerIndex);

            //取資料前先檢查是否正常       
            if (retByteArray != IntPtr.Zero && iLength != 0)
            {
                byte[] bytes = new byte[iLength];
                System.Runtime.InteropServices.Marshal.Copy(retByteArray, bytes, 0, iLength);//將未處理圖片檔的資料寫入byte矩陣中
                using (MemoryStream ms = new MemoryStream(bytes))
                {
                    using (Image image = Image.FromStream(ms))
                    {
                        albumImage = new Bitmap(image);
                    }
                    ms.Close();
                }
                SADeletePicMetaData(ref retByteArray);
            }

            return albumImage;
        }

        /// <summary>
        /// Opens the .gep file as a zip archive and decodes an entry whose name ends in cover.jpg
        /// into a Bitmap, or returns null when no entry matches.
        /// </summary>
        static Image GetEPUBPicMetaData(string filePath)
        {
            if (filePath.Length == 0)
                return null;

            Image albumImage = null;

            //get epub package cover file
            MemoryStream ms = null;
            using (ZipFile zf = ZipFile.Read(filePath))
            {
                // The loop does not stop at a match, so when several entry names end in cover.jpg
                // the last one in archive order is decoded; the test is case-sensitive and also
                // accepts names such as xcover.jpg.
                foreach (ZipEntry e in zf)
                {
                    if (e.FileName.EndsWith("cover.jpg"))//Cover file name is variable.
                    {
                        ms = new MemoryStream();
                        e.Extract(ms);
                    }
                }
            }

            if (ms != null)
            {
                // Extract leaves the stream at its end, so it must be rewound before decoding.
                ms.Position = 0;
                using (Image image = Image.FromStream(ms))
                {
                    albumImage = new Bitmap(image);
                }
                ms.Close();
            }



            return albumImage;
        }

        /// <summary>
        /// 專輯命名檢查
        /// </summary>
        public static string GetAlbumName(string filePath)
        {

            // GetMetaDataLanguage("tw") always yields tc, so album names are requested in that
            // language whatever the UI culture is.
            string language = GetMetaDataLanguage("tw");

            int metaDataMaxSize = 0;

            IntPtr fileBSTR = Marshal.StringToBSTR(filePath);

            IntPtr stringPtr = SAGetAlbumName(fileBSTR, language, ref metaDataMaxSize);//get max value;
            Marshal.FreeBSTR(fileBSTR);
            // A null pointer means no name and gives null; metaDataMaxSize, filled in by the call,
            // is the byte count to copy.
            if (stringPtr == IntPtr.Zero)
                return null;

            // Decoded the same way as in GetSoundBookMetadata: zero padding, UTF-8, trailing NULs
            // trimmed.
            byte[] stringArray = new byte[metaDataMaxSize + 4];
            Marshal.Copy(stringPtr, stringArray, 0, metaDataMaxSize);
            stringArray[stringArray.Length - 1] = (byte)0;
            stringArray[stringArray.Length - 2] = (byte)0;
            stringArray[stringArray.Length - 3] = (byte)0;
            stringArray[stringArray.Length - 4] = (byte)0;
            string albumName = "";
            albumName = System.Text.Encoding.UTF8.GetString(stringArray, 0, stringArray.Length);
            albumName = albumName.TrimEnd('\0');


            return albumName;
        }

        /// <summary>
        /// 讀取檔案所附帶的中繼資料
        /// </summary>
        public static Collection<string> GetMetaData(string filePath)
        {
            // .gep files return the element-name and text pairs built from the package's .opf file
            // instead of library data.
            if (filePath.ToLower().EndsWith(".gep"))
            {
                return getEPUBMetadata(filePath);
            }

            Collection<string> varList = new Collection<string>();

            string language = GetMetaDataLanguage("tw");


            int metaDataMaxSize = 0;


            IntPtr fileBSTR = Marshal.StringToBSTR(filePath);

            IntPtr stringPtr = SAGetTextMetaData(fileBSTR, language, ref metaDataMaxSize);//get max value;
            Marshal.FreeBSTR(fileBSTR);
            if (stringPtr == IntPtr.Zero)
                return null;

            byte[] stringArray = new byte[metaDataMaxSize + 4];
            Marshal.Copy(stringPtr, stringArray, 0, metaDataMaxSize);
            stringArray[stringArray.Length - 1] = (byte)0;
            stringArray[stringArray.Length - 2] = (byte)0;
            stringArray[stringArray.Length - 3] = (byte)0;
            stringArray[stringArray.Length - 4] = (byte)0;
            string metaText = "";
            metaText = System.Text.Encoding.UTF8.GetString(stringArray, 0, stringArray.Length);
            metaText = metaText.TrimEnd('\0');

            // Splits on '|' only and then drops one leading ';' from each later piece, so a|;b|;c
            // becomes a, b and c.
            string[] splitMetaText = metaText.Split(new char[] { '|' });

            // Split always returns at least one piece, so the first one is added even when the
            // text is empty.
            if(splitMetaText.Length > 0)
            {
                varList.Add(splitMetaText[0]);
            }

            if (splitMetaText.Length > 1)
            {
                for (int k = 1; k < splitMetaText.Length; k++)
                {
                    if (splitMetaText[k].StartsWith(";"))
                    {
                        splitMetaText[k] = splitMetaText[k].Substring(1);
                    }
                    varList.Add(splitMetaText[k]);
                }
            }


            return varList;
        }

        /// <summary>
        /// Reads the first zip entry ending in .opf and returns one string per text or CDATA node,
        /// in document order, as an element name, then "|;", then the text, which matches the
        /// separator GetMetaData strips.
        /// </summary>
        static Collection<string> getEPUBMetadata(string filepath)
        {

            Collection<string> varList = new Collection<string>();
            //get epub package file
            MemoryStream ms = null;
            using (ZipFile zf = ZipFile.Read(filepath))
            {
                foreach (ZipEntry e in zf)
                {
                    if (e.FileName.EndsWith(".opf"))//opf file name is variable.
                    {
                        ms = new MemoryStream();
                        e.Extract(ms);
                        // The break keeps the first .opf entry, unlike the cover search, which
                        // keeps the last match.
                        break;
                    }
                }
            }

            if (ms != null)
            {
                XmlTextReader textReader = null;
                // Any read or parse error ends the loop silently, and entries added before it are
                // still returned.
                try
                {
                    ms.Position = 0;
                    textReader = new XmlTextReader(ms);
                    // A null resolver stops the reader from loading external DTDs or entities
                    // named in the package file.
                    textReader.XmlResolver = null;
                    String currentName = string.Empty;

                    while (textReader.Read())
                    {
                        textReader.MoveToElement();

                        if (textReader.NodeType.Equals(XmlNodeType.Element))
                        {
                            currentName = textReader.Name;
                        }

                        if (textReader.NodeType.Equals(XmlNodeType.Text) || textReader.NodeType.Equals(XmlNodeType.CDATA))
                        {
                            // Each text node takes the element name last seen, so text that
                            // follows a closing tag is labelled with the most recently opened
                            // element.
                            varList.Add(currentName + "|;" + textReader.Value);
                        }
                    }
                }
                catch
                {
                }
                finally
                {
                    if (textReader != null)
                        textReader.Close();
                }

                ms.Close();
            }


            return varList;
        }


        [DllImport(SA_LIBRARY_PATH, CharSet = CharSet.Unicode)]
        extern static int SAGetPicMetaDataWithErrorCode(IntPtr path, ref IntPtr retByteArray, ref int errorCode, int cover_type);

        [DllImport(SA_LIBRARY_PATH, CharSet = CharSet.Unicode)]
        extern static int SAGetSoundBookFirstPagePicMetaDataWithErrorCode(IntPtr path, ref IntPtr retByteArray, ref int errorCode, int containerIndex);

        [DllImport(SA_LIBRARY_PATH, CharSet = CharSet.Unicode)]
        extern static int SADeletePicMetaData(ref IntPtr retByteArray);


        /// <summary>
        /// GetSAError and ResetSAError pass straight through to the library's error state, which
        /// this class does not read itself.
        /// </summary>
        public static int GetSAError()
        {
            return SAGetExceptions();
        }

        public static void ResetSAError()
        {
            SARestExceptions();
        }

        #region ++定義enum++
        /// <summary>
        /// Each value is a distinct power of two up to 0x80, so any combination fits in one byte,
        /// and normal means no bit is set.
        /// </summary>
        public enum ERRORS
        {
            normal = 0x00,
            need_verify_pin = 0x01,
            verify_date_time_failed = 0x02,
            no_permission = 0x04,
            illegal_network = 0x08,
            connection_time_out = 0x10,
            calculate_padding_fail = 0x20,
            database_error = 0x40,
            overLimitation = 0x80,

        }

        /// <summary>
        /// Passed to the native picture call as its integer value.
        /// </summary>
        public enum COVER_TYPE
        {
            ALBUM_COVER = 0,
            TRACK_COVER = 1,
        }

        /// <summary>
        /// Three groups of names reuse the numbers from 0, so GAU_ARTIST, GVI_ARTIST and GEB_ARTIST
        /// are all 2 and compare equal; GAU_LYRIC takes 6 in the GAU group, which puts its INDEX
        /// and TOTAL one higher, and each TOTAL equals the number of names before it in its group.
        /// </summary>
        public enum METADATA
        {
            GAU_TITLE = 0,
            GAU_TIME = 1,
            GAU_ARTIST = 2,
            GAU_ALBUM = 3,
            GAU_GENRE = 4,
            GAU_DIRECTOR = 5,
            GAU_LYRIC = 6,
            GAU_INDEX = 7,
            GAU_TOTAL = 8,

            GVI_TITLE = 0,
            GVI_TIME = 1,
            GVI_ARTIST = 2,
            GVI_ALBUM = 3,
            GVI_GENRE = 4,
            GVI_DIRECTOR = 5,
            GVI_INDEX = 6,
            GVI_TOTAL = 7,

            GEB_TITLE = 0,
            GEB_TRANSLATOR = 1,
            GEB_ARTIST = 2,
            GEB_ALBUM = 3,
            GEB_BARCODE = 4,
            GEB_VERSION = 5,
            GEB_INDEX = 6,
            GEB_TOTAL = 7

        }
        #endregion

        /// <summary>
        /// Stays empty until the first picture read fills it; SetDBPath does not assign it, so a
        /// direct SetDBPath call does not stop that first read from sending the default path.
        /// </summary>
        static string dbpath = "";

        /// <summary>
        /// Passes the path as a BSTR together with its length in characters, not bytes, and frees
        /// the BSTR after the call.
        /// </summary>
        public static void SetDBPath(string path)
        {
            IntPtr bstr = Marshal.StringToBSTR(path);

            SASetDBPath(bstr, path.Length);
            Marshal.FreeBSTR(bstr);
        }

        /// <summary>
        /// Sends the PIN as a char array with its character count, and the library writes its
        /// verdict into result.
        /// </summary>
        public static void VerifyPin(string path, string mypwd, ref bool result)
        {
            IntPtr bstrdb = Marshal.StringToBSTR(path);
            try
            {
                SAVerifyPin(bstrdb, mypwd.ToCharArray(), mypwd.Length, ref result);
            }
            catch (Exception ex)
            {
                // Exceptions from the native call, such as a missing DLL or entry point, are
                // logged to the console and set result to false, and the finally block frees the
                // BSTR whether or not the call succeeded.
                Console.WriteLine("VerifyPin error");
                Console.WriteLine(ex.Message);
                result = false;
            }
            finally
            {
                Marshal.FreeBSTR(bstrdb);
            }
        }


        public static void ClearPin()
        {
            SAClearPin();
        }

        #endregion

    }
}
