/*
 * Reads MP3 details for a queue of files one file at a time and hands each result to a single
 * callback. It also pulls lyrics and cover art from ID3v2 tags. LaunchMP3Metadata queues a path
 * and starts work only when the queue was empty. The Windows Media Player state handler collects
 * tags while the file plays, stops it, tears the player down and enables a timer, whose tick calls
 * ProcessMP3Metadata. That method fills in ID3 text frames when no player is left, sends a
 * six-item list, resets the shared static fields and starts the next queued path.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Drawing;
using WMPLib;
using TagLib;
using System.Collections.ObjectModel;
using System.Threading;
using ID3;

namespace com.briveria.MusicDisplayPanel
{
    partial class Tools
    {
        /// <summary>
        /// Order matches the list ProcessMP3Metadata sends, so (int)ARTIST, which is 2, indexes the
        /// artist in the callback's collection.
        /// </summary>
        public enum MP3METADATA_FIELD
        {
            TITLE,
            DURATION,
            ARTIST,
            ALBUM,
            GENER,
            FILEPATH,
        }
        private static WindowsMediaPlayer player = null;
        public delegate void SimpleDelegate(Object metadata);
        /// <summary>
        /// Only the first callback set after a terminate is kept; callbacks passed to later
        /// LaunchMP3Metadata calls are ignored until TerminateMetadataCallback clears this field.
        /// </summary>
        private static SimpleDelegate MP3MetadataCallBack = null;
        private static string currentFilepath = null;
        private static System.Windows.Forms.Timer launchCallbackTimer = null;        
        /// <summary>
        /// The head is the file being read, and it is removed only after its result has been sent.
        /// </summary>
        private static Collection<String> waitingForMP3Metadata = new Collection<string>();

        /// <summary>
        /// Shared between the player handler, getDurationFromTagLib and ProcessMP3Metadata, and
        /// reset to UNKNOWN after each result is sent.
        /// </summary>
        private static String title = Tools.UNKNOWN;
        private static String duration = Tools.UNKNOWN;
        private static String artist = Tools.UNKNOWN;
        private static String album = Tools.UNKNOWN;
        private static String gener = Tools.UNKNOWN;
        private const String UNKNOWN = "UNKNOWN";

        /// <summary>
        /// Returns the text of the first USLT frame, an empty string when the tag cannot be read at
        /// all, and null when the tag has no such frame.
        /// </summary>
        public static String GetMP3Lyric(String filepath)
        {
            ID3Info info = null;
            string lyrics = null;

            try
            {
                info = new ID3Info(filepath, true);
            }
            catch (Exception e)
            {
                Console.WriteLine(" GetMP3Lyric fail, "+e.Message);
            }
            if (info == null)
            {
                return "";
            }
            foreach (ID3.ID3v2Frames.TextFrames.TextWithLanguageFrame frame in info.ID3v2Info.TextWithLanguageFrames)
            {
                if (frame.FrameID == "USLT")
                {
                    lyrics = frame.Text;
                    break;
                }
            }
            return lyrics;
        }

        /// <summary>
        /// Every non-empty APIC frame is tried and the loop never breaks, so the last picture that
        /// decodes wins; a frame that fails to decode leaves the earlier cover in place. Returns
        /// null if the tag cannot be read or no picture decodes.
        /// </summary>
        public static System.Drawing.Image GetMP3Cover(String filepath)
        {
            ID3Info info = null;
            System.Drawing.Image cover = null;
            try
            {
                info = new ID3Info(filepath, true);
            }
            catch (Exception e)
            {
                Console.WriteLine(" GetMP3Cover new ID3Info fail, " + e.Message);
                return null;
            }

            foreach (ID3.ID3v2Frames.BinaryFrames.AttachedPictureFrame frame in info.ID3v2Info.AttachedPictureFrames.Items)
            {
                if (frame.Length > 0 && frame.FrameID == "APIC")
                {
                    // The stream stays open: the image reads from it for as long as it lives.
                    MemoryStream stream = frame.Data;
                    try
                    {
                        cover = System.Drawing.Image.FromStream(stream);
                    }
                    catch (Exception)
                    {
                        Console.WriteLine("GetMP3Cover Fail!");
                    }
                }
            }
            return cover;
        }

        /// <summary>
        /// Work starts here only for a path added to an empty queue; later paths wait for
        /// ProcessMP3Metadata to start them in turn.
        /// </summary>
        public static void LaunchMP3Metadata(String filepath, SimpleDelegate callback)
        {
            if (MP3MetadataCallBack == null)
            {
                MP3MetadataCallBack = callback;
            }
            int count = waitingForMP3Metadata.Count;
            waitingForMP3Metadata.Add(filepath);
            if (count == 0)
            {
                StartGetMP3Metadata(waitingForMP3Metadata[0]);
            }
        }

        /// <summary>
        /// States follow the player's play-state values: 1 is stopped, 3 is playing and 10 is
        /// ready.
        /// </summary>
        private static void player_PlayStateChange(int NewState)
        {
            if (NewState == 1)
            {
                // The player is torn down before the timer fires, and ProcessMP3Metadata reads the
                // ID3 tags itself when player is null.
                player.enabled = false;
                player.close();
                player = null;

                launchCallbackTimer.Enabled = true;
            }
            else if (NewState == 3)
            {
                // A playing event with no duration string yet does nothing here.
                if (!string.IsNullOrEmpty(player.controls.currentItem.durationString))
                {
                    title = player.currentMedia.getItemInfo("Title");
                    // The reported duration is parsed as a double with a dot in any locale and cut
                    // to whole seconds, so "215.7" becomes "215".
                    duration = ((int)Double.Parse(player.currentMedia.getItemInfo("Duration"), System.Globalization.CultureInfo.InvariantCulture)).ToString();
                    artist = player.currentMedia.getItemInfo("Author");
                    album = player.currentMedia.getItemInfo("WM/AlbumTitle");
                    gener = player.currentMedia.getItemInfo("WM/Genre");
                    
                    // Stopping raises this handler again with state 1, which closes the player and
                    // schedules the result.
                    player.controls.stop();
                }
            }
            else if (NewState == 10)
            {
                // Ready without Playing: the file did not open. Stopping it brings the handler
                // back with state 1, so the queue goes on and the file gets UNKNOWN details.
                player.controls.stop();
            }
        }

        private static void launchCallbackTimer_Tick(Object sender, EventArgs e)
        {
            // Disabled first so each enabling of the timer produces a single call to
            // ProcessMP3Metadata.
            launchCallbackTimer.Enabled = false;
            ProcessMP3Metadata(currentFilepath);
        }

        private static void getDurationFromTagLib(string filepath)
        {
            TagLib.File musicFile = TagLib.File.Create(filepath);
            // TagLib's duration is cut to whole seconds, so 3 min 35.7 s is 215.7 s and becomes
            // "215".
            duration = ((int)musicFile.Properties.Duration.TotalSeconds).ToString();

            // The result is sent for currentFilepath, not for the filepath argument.
            ProcessMP3Metadata(Tools.currentFilepath);
        }

        /// <summary>
        /// After this, the next LaunchMP3Metadata call sets a new callback and starts its path at
        /// once, since the queue is empty.
        /// </summary>
        public static void TerminateMetadataCallback()
        {
            if (MP3MetadataCallBack != null)
            {
                MP3MetadataCallBack = null;
            }
            if (waitingForMP3Metadata != null && waitingForMP3Metadata.Count > 0)
            {
                waitingForMP3Metadata.Clear();
            }
        }

        public static void ProcessMP3Metadata(String filepath)
        {
            Collection<String> localSendMetadata = new Collection<String>();

            // With no player left, title falls back to the file name and the other text fields
            // fall back to UNKNOWN. TIT2, TPE1, TALB and TCON frames then overwrite them, and
            // duration is kept. A tag that fails to load leaves those fallbacks.
            if (player == null)
            {
                title = new FileInfo(filepath).Name;
                artist = UNKNOWN;
                album = UNKNOWN;
                gener = UNKNOWN;

                ID3Info id3 = null;

                try
                {
                    id3 = new ID3Info(filepath, true);
                }
                catch (Exception e)
                {
                    Console.WriteLine(" MP3GetMetadata new ID3Info fail, " + e.Message);
                }

                if (id3 != null)
                {
                    foreach (ID3.ID3v2Frames.TextFrames.TextFrame frame in id3.ID3v2Info.TextFrames)
                    {
                        switch (frame.FrameID)
                        {
                            case "TIT2":
                                title = TrimString(frame.Text);
                                break;
                            case "TPE1":
                                artist = TrimString(frame.Text);
                                break;
                            case "TALB":
                                album = TrimString(frame.Text);
                                break;
                            case "TCON":
                                gener = TrimString(frame.Text);
                                break;
                        }
                    }
                }

                Console.WriteLine();
            }

            // Order matches MP3METADATA_FIELD, ending with the path itself.
            localSendMetadata.Add(title);
            localSendMetadata.Add(duration);
            localSendMetadata.Add(artist);
            localSendMetadata.Add(album);
            localSendMetadata.Add(gener);
            localSendMetadata.Add(filepath);

            // Reset before the callback runs, so the next file starts from UNKNOWN values.
            currentFilepath = null;
            title = Tools.UNKNOWN;
            duration = Tools.UNKNOWN;
            artist = Tools.UNKNOWN;
            album = Tools.UNKNOWN;
            gener = Tools.UNKNOWN;

            if (MP3MetadataCallBack != null)
            {
                MP3MetadataCallBack(localSendMetadata);
            }
            // The head is removed only here, after the callback, and the next path, if any, is
            // then started.
            if (waitingForMP3Metadata.Count > 0)
            {
                waitingForMP3Metadata.RemoveAt(0);
                if (waitingForMP3Metadata.Count > 0)
                {
                    StartGetMP3Metadata(waitingForMP3Metadata[0]);
                }
            }
        }

        /// <summary>
        /// Removes every NUL followed by T, C or A, so "Song\0T" becomes "Song"; any other NUL
        /// stays.
        /// </summary>
        private static string TrimString(string str)
        {
            String[] toTrimmed = new string[3]{"\0T","\0C","\0A"};
            foreach (String replaceAndTrim in toTrimmed)
            {
                str = str.Replace(replaceAndTrim, "");
            }
            return str;
        }
    }
}
