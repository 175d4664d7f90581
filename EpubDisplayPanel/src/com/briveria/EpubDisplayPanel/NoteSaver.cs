/*
 * Reads and writes a per-book side file of notes, highlights and settings as flat XML, using short
 * element names as keys. Load builds the side-file path from a book path by keeping the same name
 * with the extension ".gba". It keeps that path in static state shared with Write and parses the
 * file into a Hashtable. Write turns such a table back into elements under a "properties" root.
 * After a successful save it clears the stored path, so each save needs a Load with a file path
 * first.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

namespace com.briveria.EpubDisplayPanel
{
    class NoteSaver
    {
        /// <summary>
        /// Set by Load and read by Write; while it is empty, Write does nothing.
        /// </summary>
        static string XMLPath = string.Empty;  //文件路径
        /// <summary>
        /// Filled during Load, both directly and through GetNoteFromXML.
        /// </summary>
        static Hashtable table = new Hashtable();

        public static string hightlight = "HL"; //高亮
        public static string note = "NT";   //笔记
        public static string pdfInfo = "PI";  //PDF文档信息
        public static string resumePage = "RP"; //书签信息
        public static string score = "RT"; //评分
        public static string evaluate = "EL"; //信息 //差、需改进、一般、好、很好
        public static string noteVisable = "NV"; //信息 //笔记栏是否显示

        /// <summary>
        /// Returns null if the given path names no existing file. With an empty path, the path kept
        /// from the previous Load is read again. Parse errors are swallowed, so a partly read table
        /// can be returned.
        /// </summary>
        public static Hashtable Load(string filepath)
        {
            if (!string.IsNullOrEmpty(filepath))
            {
                if (!File.Exists(filepath))
                    return null;
                string tempstr = (string)filepath.Clone();
                // Example: "C:\books\a.epub" becomes "C:\books\a.gba"; a path with no dot makes
                // Substring throw.
                XMLPath = tempstr.Substring(0, tempstr.LastIndexOf(@".")) + ".gba";
            }
            if (!string.IsNullOrEmpty(XMLPath))
            {
                XmlTextReader reader = null;
                // Each load fills a table of its own, so a table handed out earlier is left as it is.
                table = new Hashtable();
                try
                {
                    reader = new XmlTextReader(XMLPath);
                    reader.XmlResolver = null;
                    string nodestr = string.Empty;
                    while (reader.Read())
                    {
                        reader.MoveToElement();
                        if (reader.NodeType.Equals(System.Xml.XmlNodeType.Element))
                        {
                            // Remembers the last element name so the text node that follows is
                            // filed under it.
                            nodestr = reader.Name;
                        }
                        if (reader.NodeType.Equals(System.Xml.XmlNodeType.Text))
                        {
                            // Notes and highlights may repeat, so they are grouped into lists. Any
                            // other repeated element makes Add throw, which ends the read through
                            // the empty catch.
                            if (nodestr.Equals(note) || nodestr.Equals(hightlight))
                                GetNoteFromXML(nodestr, reader.Value);
                            else
                                table.Add(nodestr, reader.Value);
                        }
                    }
                }
                catch
                { }
                finally
                {
                    if (reader != null)
                        reader.Close();
                }
            }
            if (table == null)
                Console.WriteLine("NoteSaver.Load({0}) fail", filepath);

            return table;
        }

        /// <summary>
        /// Expects keys starting with "NT" or "HL" to hold List&lt;string&gt; values, as Load
        /// produces them.
        /// </summary>
        public static void Write(Hashtable data)
        {
            if (data == null)
                return;
            if (string.IsNullOrEmpty(XMLPath))
                return;
            // Iterating a copy lets the caller's table change without disturbing the loop.
            Hashtable tempdata = (Hashtable)data.Clone();
            //创建或者打开xml文档，指定格式化和编码方式
            try
            {
                XmlTextWriter write = new XmlTextWriter(XMLPath, null);
                write.Formatting = Formatting.Indented;
                write.WriteStartDocument(false);
                write.WriteStartElement("properties");
                foreach (System.Collections.DictionaryEntry entry in tempdata)
                {
                    // Keys are matched by prefix, so a grouped key such as "NT3" is written back
                    // as plain "NT" elements, one per list item.
                    if (entry.Key.ToString().StartsWith(note))
                    {
                        List<string> listdata = entry.Value as List<string>;
                        foreach (string nt in listdata)
                        {
                            write.WriteElementString(note, nt.ToString());
                        }
                    }
                    else if (entry.Key.ToString().StartsWith(hightlight))
                    {
                        List<string> listdata = entry.Value as List<string>;
                        if (listdata != null)
                        {
                            foreach (string nt in listdata)
                            {
                                write.WriteElementString(hightlight, nt.ToString());
                            }
                        }
                    }
                    else
                        write.WriteElementString(entry.Key.ToString(), entry.Value.ToString());
                }
                write.WriteEndElement();
                write.WriteEndDocument();
                write.Close();
                write = null;
                // After a save the path is cleared and the cached table dropped, so the next Load
                // must pass a file path.
                ResetParements();
            }
            catch (Exception e)
            {
                if (EPUBDisplayPanelControl.log != null)
                    EPUBDisplayPanelControl.log(e);
            }
        }

        /// <summary>
        /// Example: key "NT" and value "3,abc" put the full value "3,abc" into the list under
        /// "NT3", creating the list on first use.
        /// </summary>
        private static void GetNoteFromXML(string key, string value)
        {
            string[] arr = value.Split(",".ToCharArray());
            string newkey = key + arr[0];
            if (table.ContainsKey(newkey))
            {
                List<string> list = table[newkey] as List<string>;
                list.Add(value);
                table[newkey] = list;
            }
            else
            {
                List<string> list = new List<string>();
                list.Add(value);
                table.Add(newkey, list);
            }
        }

        /// <summary>
        /// Forgets the current file so that stale data is not written to it.
        /// </summary>
        private static void ResetParements()
        {
            XMLPath = string.Empty;
            table = new Hashtable();
        }
    }
}
