/*
 * Keeps player state in two stores: a list of Mylistfile objects saved with BinaryFormatter to
 * data.bin in a per-user folder, and window, playback, font and playlist preferences in
 * application settings. readfile and writetofile read and write the same data.bin path.
 * SaveUserinfo assigns every setting in one call and then persists them with Save, while each Get
 * method reads one value back. removeFile and removeFolders delete files from disk, and failures
 * there or in writetofile are written to the console instead of thrown.
 */
using System;
using System.IO;
using System.Collections;
using System.Xml.XPath;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.Serialization.Formatters.Binary;

namespace Data
{
    public class Datainfo
    {
        #region 工作目录路径设置
        /// <summary>
        /// 工作目录路径
        /// </summary>
        private string DATA_BIN_PATH = Application.LocalUserAppDataPath.Substring(0, Application.LocalUserAppDataPath.IndexOf(Application.CompanyName)) + Application.ProductName + @"\data.bin";
        #endregion

        /// <summary>
        /// 讀取檔案
        /// </summary>
        public List<Mylistfile> readfile()
        {
            try
            {
                // This is the folder that holds data.bin: the part of LocalUserAppDataPath before
                // CompanyName, plus ProductName. For example ...\Local\<Company>\<Product>\<ver>
                // becomes ...\Local\<Product>\. Creating it here lets a later writetofile find the
                // folder.
                string filepath = Application.LocalUserAppDataPath.Substring(0, Application.LocalUserAppDataPath.IndexOf(Application.CompanyName)) + Application.ProductName + @"\";
                if (!Directory.Exists(filepath))
                {
                    Directory.CreateDirectory(filepath);
                }

                // FileMode.Open throws FileNotFoundException, which is an IOException, when
                // data.bin does not exist yet, so the first run ends in the outer catch and
                // returns null.
                using (Stream stream = File.Open(DATA_BIN_PATH, FileMode.Open))
                {
                    BinaryFormatter bin = new BinaryFormatter();
                    List<Mylistfile> data;
                    try
                    {
                        // A file that is corrupt or holds another type also gives null, so callers
                        // cannot tell an unreadable file from a missing one and must handle null
                        // either way.
                        data = (List<Mylistfile>)bin.Deserialize(stream);
                    }
                    catch (Exception ex)
                    {
                        return null;
                    }
                    return data;
                }
            }
            catch (IOException e)
            {
                return null;
            }

        }

        /// <summary>
        /// 寫入檔案
        /// </summary>
        /// <param name="_currentfilearray"></param>
        public void writetofile(List<Mylistfile> _currentfilearray)
        {
            try
            {
                // The list is serialized in memory first, so if Serialize fails the earlier data
                // file is kept as it was.
                using (MemoryStream stream = new MemoryStream())
                {
                    BinaryFormatter bin = new BinaryFormatter();
                    bin.Serialize(stream, _currentfilearray);
                    // WriteAllBytes creates data.bin or replaces its whole content with the new
                    // bytes.
                    File.WriteAllBytes(DATA_BIN_PATH, stream.ToArray());
                }
            }
            catch (IOException e)
            {
                // The caller gets no signal that saving failed; only the console shows it.
                System.Console.WriteLine("Save Fail!!");
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Save Fail!! " + e.Message);
            }
        }

        /// <summary>
        /// 存入使用者資訊
        /// </summary>
        /// <param name="selectarray"></param>
        public void SaveUserinfo(ArrayList selectarray, System.Drawing.Size formsize, System.Drawing.Point formpoistion, bool isRandom, int Loopmode, int Volume,
            System.Drawing.Size formbeforeLarge, int FontsSize,string FontsStyle,System.Drawing.Color FontColor,
            System.Drawing.Color FontbackColor,int MovieVolume,bool Soundbookbgplaying,bool Epubbgplaying)
        {

            System.Collections.Specialized.StringCollection sc = new System.Collections.Specialized.StringCollection();
            // Each element is cast to string, so a non-string entry throws InvalidCastException
            // before any setting has been changed.
            foreach (string filepath in selectarray)
            {
                sc.Add(filepath);
            }

            com.briveria.player.Properties.Settings.Default.FormPosition = formpoistion;
            com.briveria.player.Properties.Settings.Default.FormSize = formsize;
            com.briveria.player.Properties.Settings.Default.Userlist = sc;
            com.briveria.player.Properties.Settings.Default.isRandom = isRandom;
            com.briveria.player.Properties.Settings.Default.Loopmode = Loopmode;
            com.briveria.player.Properties.Settings.Default.Volume = Volume;

            com.briveria.player.Properties.Settings.Default.formbeforeLarge = formbeforeLarge;
            com.briveria.player.Properties.Settings.Default.Fontsize = FontsSize;
            com.briveria.player.Properties.Settings.Default.FontStyle = FontsStyle;
            com.briveria.player.Properties.Settings.Default.FontColor = FontColor;
            com.briveria.player.Properties.Settings.Default.FontbackColor = FontbackColor;
            com.briveria.player.Properties.Settings.Default.MovieVolume = MovieVolume;
            // The soundbook flag is stored under PdfBgplaying and is read back through
            // GetPdfBgplaying.
            com.briveria.player.Properties.Settings.Default.PdfBgplaying = Soundbookbgplaying;
            com.briveria.player.Properties.Settings.Default.EpubBgplaying = Epubbgplaying;

            // The assignments above only change the in-memory settings until Save writes them to
            // the user settings store.
            com.briveria.player.Properties.Settings.Default.Save();

        }

        /// <summary>
        /// 讀取使用者資訊
        /// </summary>
        /// <returns></returns>
        public ArrayList GetSelectarray()
        {
            ArrayList selectarray = new ArrayList();
            StringCollection Userlist = com.briveria.player.Properties.Settings.Default.Userlist;
            // Userlist is null if no list has been saved yet, and the method then returns an empty
            // ArrayList.
            if (Userlist != null)
            {
                foreach (string value in Userlist)
                {
                    // This is an exact, case-sensitive match, so an entry of ".EPUB" or "a.epub"
                    // is still added.
                    if (!value.Equals(".epub"))
                        selectarray.Add(value);
                }
            }
            return selectarray;

        }

        public void removeFolders(Mylistfile defolder)
        {
            // fileslist must not be null. Null entries are skipped, and a failed delete does not
            // stop the loop.
            foreach (Mylistfile file in defolder.fileslist)
            {
                if (file != null)
                {
                    // Only the file on disk is deleted; defolder and its fileslist are left
                    // unchanged.
                    removeFile(file.filepath);//移除電腦裡面的實際檔案
                }
            }
        }

        /// <summary>
        /// 獲取檔案尺寸
        /// </summary>
        /// <returns></returns>
        public System.Drawing.Size GetFormsize()
        {
            return com.briveria.player.Properties.Settings.Default.FormSize;
        }

        /// <summary>
        /// 獲取播放器記錄放大前的尺寸
        /// </summary>
        /// <returns></returns>
        public System.Drawing.Size GetformbeforeLarge()
        {
            return com.briveria.player.Properties.Settings.Default.formbeforeLarge;
        }


        /// <summary>
        /// 獲取最後記錄位置
        /// </summary>
        /// <returns></returns>
        public System.Drawing.Point GetFormPosition()
        {
            return com.briveria.player.Properties.Settings.Default.FormPosition;
        }

        /// <summary>
        /// This getter and the ones below each return the setting last assigned in SaveUserinfo or
        /// loaded from the settings store.
        /// </summary>
        public bool GetMusicRandom()
        {
            return com.briveria.player.Properties.Settings.Default.isRandom;
        }

        public int GetMusicLoopmode()
        {
            return com.briveria.player.Properties.Settings.Default.Loopmode;
        }

        public int GetMusicVolume()
        {
            return com.briveria.player.Properties.Settings.Default.Volume;
        }

        public int GetFontsSize()
        {
            return com.briveria.player.Properties.Settings.Default.Fontsize;
        }

        public string GetFontsStyle()
        {
            return com.briveria.player.Properties.Settings.Default.FontStyle;
        }

        public System.Drawing.Color GetFontColor()
        {
            return com.briveria.player.Properties.Settings.Default.FontColor;
        }

        public System.Drawing.Color GetFontbackColor()
        {
            return com.briveria.player.Properties.Settings.Default.FontbackColor;
        }

        public int GetMovieVolume()
        {
            return com.briveria.player.Properties.Settings.Default.MovieVolume;
        }

        public bool GetPdfBgplaying()
        {
            return com.briveria.player.Properties.Settings.Default.PdfBgplaying;
        }

        public bool GetEpubBgplaying()
        {
            return com.briveria.player.Properties.Settings.Default.EpubBgplaying;
        }
        /// <summary>
        /// 移除檔案
        /// </summary>
        /// <param name="filepath"></param>
        public void removeFile(string filepath)
        {
            try
            {
                // File.Delete does not throw when the file is already gone. Other failures are
                // caught and logged, so callers cannot detect them.
                System.IO.File.Delete(filepath);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("remove fail!!");
            }
        }
    }
}
