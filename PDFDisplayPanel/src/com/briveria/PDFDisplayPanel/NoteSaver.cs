/*
 * Keeps a document's notes, highlights and settings in an XML file next to it, which has the same
 * name with the extension changed to .gba. Load works out that path from the document path, reads
 * each element's text into one shared static Hashtable and returns that table. Note and highlight
 * elements are grouped into string lists, under a key made from the tag plus the first
 * comma-separated field. Write saves a Hashtable back to the path Load left, as one element per
 * plain entry and per list item, and then clears both the path and the shared table. The calls
 * therefore go in pairs: after a successful Write, nothing more is written until a Load sets the
 * path again.
 */
using System.Collections;
using System.Xml;
using System;

namespace com.briveria.PDFDisplayPanel
{
    class NoteSaver
    {
        /// <summary>
        /// These tag names serve both as XML element names and as key prefixes. For example, an NT
        /// element whose text is "3,..." is stored under the key "NT3".
        /// </summary>
        public static string hightlight = "HL";
        public static string note = "NT";
        public static string pdfInfo = "PI";
        public static string resumePage = "RP";
        public static string score = "RT";
        public static string evaluate = "EL";
        public static string noteVisable = "NV";

        /// <summary>
        /// Shared between Load, which sets or clears it, and Write, which needs it non-empty and
        /// clears it after a successful save.
        /// </summary>
        static string XMLPath = string.Empty;
        /// <summary>
        /// The same instance is returned by every Load. A successful Write clears it, so a caller
        /// still holding the returned table sees it emptied.
        /// </summary>
        static Hashtable table=new Hashtable();

        public static Hashtable Load(string filepath)
        {

            if (!string.IsNullOrEmpty(filepath))
            {
                if (!System.IO.File.Exists(filepath))
                {
                    // Returns null only when the document is missing. An unreadable sidecar yields
                    // an empty or partial table instead, and Write leaves it as it is.
                    return null;
                }
                string path = (string)filepath.Clone();
                // Example: "book.pdf" becomes "book.gba"; a name without an extension gets ".gba".
                XMLPath = System.IO.Path.ChangeExtension(path, ".gba");
            }
          
            // With an empty filepath, the last sidecar path is reused. It stays set until a
            // successful Write, or a failed read of an existing sidecar, clears it.
            if (!string.IsNullOrEmpty(XMLPath))
            {

         
                XmlTextReader reader = null;
                try
                {
                    // Clearing the table at the start means each Load replaces the previous
                    // contents and does not merge with them.
                    table.Clear();
                    reader = new XmlTextReader(XMLPath);
                    // DTDs are ignored and no resolver is set, so the reader does not fetch
                    // external entities or documents.
                    reader.DtdProcessing = DtdProcessing.Ignore;
                    reader.XmlResolver = null;
                    string tblName = string.Empty;
                    // The indentation that Write produces comes back as Whitespace nodes, not Text
                    // nodes, so it is skipped. An empty element such as <NV/> has no Text node and
                    // leaves no key at all.
                    while (reader.Read())
                    {
                        reader.MoveToElement();
                        if (reader.NodeType.Equals(XmlNodeType.Element))
                        {
                            // Text is filed under the most recently opened element's name. This
                            // works because the file is flat: a root element holding elements that
                            // contain only text.
                            tblName = reader.Name;
                        }
                        if (reader.NodeType.Equals(XmlNodeType.Text))
                        {
                            if (tblName.Equals(note) || tblName.Equals(hightlight))
                            {
                                GetNoteFromXML(tblName,reader.Value);
                              
                            }
                            else
                            {
                                // Other tags are stored once each. A repeated plain tag throws
                                // here, and the catch keeps whatever was loaded up to that point.
                                // The catch then clears the path, so Write does not replace the
                                // sidecar with that partial table.
                                table.Add(tblName, reader.Value);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A missing sidecar also lands here, and in that case the path is kept. The
                    // table stays empty and the next Write creates the file.
                    if (System.IO.File.Exists(XMLPath))
                    {
                        XMLPath = string.Empty;
                        if (PDFDisplayPanelControl.log != null)
                        {
                            PDFDisplayPanelControl.log(ex);
                        }
                    }
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Close();
                    }
                }
            }
            if (table == null)
            {
                Console.WriteLine("NoteSaver.Load({0}) fail", filepath);
            }

            return table;
        }

        public static void Write(Hashtable data)
        {
            if (data == null)
                return;
            if (string.IsNullOrEmpty(XMLPath)) return;
            // Hashtable.Clone is a shallow copy, so the loop walks a snapshot of the keys while
            // the lists inside it are still shared.
            Hashtable copydata = (Hashtable)data.Clone();
            XmlTextWriter writer = null;
            try
            {
                writer = new XmlTextWriter(XMLPath, null);
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument(false);
                writer.WriteStartElement("properties");
                foreach (DictionaryEntry de in copydata)
                {
                    // A key is matched by its prefix. Any key starting with NT or HL must hold a
                    // List<string>, or nothing at all is written for it.
                    if (de.Key.ToString().StartsWith(note))
                    {
                        System.Collections.Generic.List<string> temp = de.Value as System.Collections.Generic.List<string>;
                        if (temp != null)
                        {
                            foreach (string str in temp)
                            {
                                writer.WriteElementString(note , str.ToString());
                            }
                        }
                    }
                    else if (de.Key.ToString().StartsWith(hightlight))
                    {
                        System.Collections.Generic.List<string> temp = de.Value as System.Collections.Generic.List<string>;
                        if (temp != null)
                        {
                            foreach (string str in temp)
                            {
                                writer.WriteElementString(hightlight, str.ToString());
                            }
                        }
                    }
                    else
                    {
                        writer.WriteElementString(de.Key.ToString(), de.Value.ToString());
                    }
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
                writer = null;
                // This runs only once the whole file has been written. After a failed write the
                // path survives, so a later Write can try again.
                ResetParements();
            }
            catch (Exception ex)
            {
                if (PDFDisplayPanelControl.log != null)
                {
                    PDFDisplayPanelControl.log(ex);
                }               
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }

        static void GetNoteFromXML(string key,string value)
        {
            // Split always returns at least one field. For a value without commas, the whole value
            // becomes part of the key.
            string[] strs = value.Split(",".ToCharArray());
            string truekey = key + strs[0];
        
            if (table.ContainsKey(truekey))
            {
                System.Collections.Generic.List<string> temp=table[truekey] as System.Collections.Generic.List<string>;
                // The full original value is stored, with its leading field included, so Write
                // reproduces the element text unchanged.
                temp.Add(value);
                table[truekey] = temp;
                return;
            }
            else
            {
                System.Collections.Generic.List<string> hights = new System.Collections.Generic.List<string>();
                hights.Add(value);
                table.Add(truekey, hights);
            }
        }

        static void ResetParements()
        {
            XMLPath = string.Empty;
            table.Clear();
         
        }

    }
}
