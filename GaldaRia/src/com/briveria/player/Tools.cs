/*
 * Static helpers that read ID3 tag data from MP3 files through the ID3 library, and check whether
 * a zip archive has the entry that marks it as an EPUB.
 */
using System;

using System.IO;
using System.Collections.ObjectModel;
using System.Drawing;
using Ionic.Zip;
using ID3.ID3v2Frames.BinaryFrames;


namespace com.briveria.player
{
    class Tools
    {
        /// <summary>
        /// The order matches MP3METADATA_FIELD, because ProcessMP3Metadata indexes this array with
        /// (int)id.
        /// </summary>
        static String[] ID3FramID = {  
				"TIT2",	//MP3METADATA_FIELD.TITLE 
				"TPE1",	//MP3METADATA_FIELD.ARTIST
				"TALB",	//MP3METADATA_FIELD.ALBUM
				"TCON"	//MP3METADATA_FIELD.GENER
		};

        public static string EncriptEPUBFileExt = "gep";

        /// <summary>
        /// Returns null when the tag can't be read or no picture decodes. Each APIC frame with data
        /// overwrites the result, so the last one that decodes wins.
        /// </summary>
        public static Image GetMP3Cover(string filepath)
        {
            ID3.ID3Info info = null;
            Image image = null;
            try
            {
                info = new ID3.ID3Info(filepath, true);
            }
            catch (Exception ex)
            {
                Console.WriteLine(" GetMP3Cover new ID3Info fail, " + ex.Message);
                return null;
            }
            foreach (AttachedPictureFrame attachedPicture in info.ID3v2Info.AttachedPictureFrames.Items)
            {
                if (attachedPicture.Length > 0 && attachedPicture.FrameID == "APIC")
                {
                    using (MemoryStream mStream = attachedPicture.Data)
                    {
                        try
                        {
                            // A copy, because the stream is disposed below and an image read
                            // from a stream needs it open for its lifetime.
                            using (Image picture = Image.FromStream(mStream))
                            {
                                image = new Bitmap(picture);
                            }
                        }
                        catch (Exception)
                        {
                            Console.WriteLine("GetMP3Cover Fail!");
                        }
                    }
                }
            }

            return image;
        }

        /// <summary>
        /// Returns the trimmed text of the last text frame whose ID matches the field. It returns
        /// null when reading fails or no frame matches.
        /// </summary>
        public static String ProcessMP3Metadata(string filepath, MP3METADATA_FIELD id)
        {

            Collection<String> list = new Collection<String>();
            string value = null;
            ID3.ID3Info tag = null;
            try
            {
                tag = new ID3.ID3Info(filepath, true);
            }
            catch (Exception ex)
            {
                Console.WriteLine(" MP3GetMetadata new ID3Info fail, " + ex.Message);
                return value;
            }
            foreach (ID3.ID3v2Frames.TextFrames.TextFrame textframe in tag.ID3v2Info.TextFrames)
            {
                if (String.Compare(textframe.FrameID, ID3FramID[(int)id]) == 0)
                {
                    value = TrimString(((ID3.ID3v2Frames.TextFrames.TextOnlyFrame)textframe).Text);
                }
            }
            return value;
        }
        private static String TrimString(string str)
        {
            // Each marker is a NUL character followed by a letter, and all occurrences are
            // removed, so "\0TSong" becomes "Song".
            String[] markers = { "\0T", "\0C", "\0A" };

            foreach (String marker in markers)
            {

                str = str.Replace(marker, "");
            }
            return str;
        }
        public static Boolean CheckISEPUB(string filepath)
        {
            // A path ending in "gep" in any case is checked for an entry ending in "rights.xml";
            // any other path is checked for one ending in "mimetype".
            Boolean isEncrypted = filepath.ToLower().EndsWith(EncriptEPUBFileExt);
            int isEPUB = 0;
            String filenamefilter = isEncrypted ? "rights.xml" : "mimetype";
            try
            {
                using (ZipFile zip = ZipFile.Read(filepath))
                {
                    foreach (ZipEntry zipEntry in zip)
                    {
                        if (zipEntry.FileName.ToLower().EndsWith(filenamefilter))
                        {
                            // Only the first matching entry counts. An empty matching entry leaves
                            // the result false.
                            isEPUB = (int)zipEntry.UncompressedSize;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return !(isEPUB == 0);
        }


        public enum MP3METADATA_FIELD
        {
            TITLE,  
            ARTIST,  
            ALBUM,  
            GENER,
        }
    }
}
