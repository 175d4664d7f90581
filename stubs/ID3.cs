// Stand-in for the ID3 tag library (namespaces ID3, ID3.ID3v2Frames.TextFrames and
// ID3.ID3v2Frames.BinaryFrames): reads the ID3v2 tag at the start of a file or stream and hands
// the parsing on to TagLibSharp. Only the members the music panel and the main program call.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ID3.ID3v2Frames;
using ID3.ID3v2Frames.BinaryFrames;
using ID3.ID3v2Frames.TextFrames;

namespace ID3
{
    public class ID3Info
    {
        private readonly ID3v2 id3v2Info;

        public ID3Info(string FilePath, bool LoadData)
        {
            using (FileStream stream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                id3v2Info = new ID3v2(stream);
            }
        }

        public ID3Info(Stream FileStream, bool LoadData)
        {
            id3v2Info = new ID3v2(FileStream);
        }

        public ID3v2 ID3v2Info
        {
            get { return id3v2Info; }
        }
    }

    /// <summary>
    /// The frames of the ID3v2 tag at the current position of the stream; no tag gives empty lists.
    /// </summary>
    public class ID3v2
    {
        private readonly List<TextFrame> textFrames = new List<TextFrame>();
        private readonly List<TextWithLanguageFrame> textWithLanguageFrames = new List<TextWithLanguageFrame>();
        private readonly List<AttachedPictureFrame> attachedPictureFrames = new List<AttachedPictureFrame>();

        internal ID3v2(Stream stream)
        {
            byte[] header = new byte[10];
            if (ReadFully(stream, header, 0, 10) < 10 || header[0] != 'I' || header[1] != 'D' || header[2] != '3')
            {
                return;
            }
            // The tag size is a syncsafe integer that leaves out the header and the footer.
            int size = (header[6] & 0x7f) << 21 | (header[7] & 0x7f) << 14 | (header[8] & 0x7f) << 7 | (header[9] & 0x7f);
            byte[] data = new byte[10 + size + ((header[5] & 0x10) != 0 ? 10 : 0)];
            System.Array.Copy(header, data, 10);
            ReadFully(stream, data, 10, data.Length - 10);
            TagLib.Id3v2.Tag tag = new TagLib.Id3v2.Tag(new TagLib.ByteVector(data));
            foreach (TagLib.Id3v2.Frame frame in tag)
            {
                string id = frame.FrameId.ToString();
                if (frame is TagLib.Id3v2.TextInformationFrame)
                {
                    textFrames.Add(new TextOnlyFrame(id, frame.ToString()));
                }
                else if (frame is TagLib.Id3v2.UnsynchronisedLyricsFrame)
                {
                    textWithLanguageFrames.Add(new TextWithLanguageFrame(id, ((TagLib.Id3v2.UnsynchronisedLyricsFrame)frame).Text));
                }
                else if (frame is TagLib.Id3v2.AttachmentFrame)
                {
                    attachedPictureFrames.Add(new AttachedPictureFrame(id, ((TagLib.Id3v2.AttachmentFrame)frame).Data.Data));
                }
            }
        }

        private static int ReadFully(Stream stream, byte[] buffer, int offset, int count)
        {
            int total = 0;
            int read;
            while (total < count && (read = stream.Read(buffer, offset + total, count - total)) > 0)
            {
                total += read;
            }
            return total;
        }

        public FramesCollection<TextFrame> TextFrames
        {
            get { return new FramesCollection<TextFrame>(textFrames); }
        }

        public FramesCollection<TextWithLanguageFrame> TextWithLanguageFrames
        {
            get { return new FramesCollection<TextWithLanguageFrame>(textWithLanguageFrames); }
        }

        public FramesCollection<AttachedPictureFrame> AttachedPictureFrames
        {
            get { return new FramesCollection<AttachedPictureFrame>(attachedPictureFrames); }
        }
    }
}

namespace ID3.ID3v2Frames
{
    public class FramesCollection<T> : IEnumerable<T>
    {
        private readonly List<T> items;

        internal FramesCollection(List<T> _items)
        {
            items = _items;
        }

        public T[] Items
        {
            get { return items.ToArray(); }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}

namespace ID3.ID3v2Frames.TextFrames
{
    public abstract class TextFrame
    {
        private readonly string frameID;
        private readonly string text;

        protected TextFrame(string _frameID, string _text)
        {
            frameID = _frameID;
            text = _text;
        }

        public string FrameID
        {
            get { return frameID; }
        }

        public string Text
        {
            get { return text; }
        }
    }

    public class TextOnlyFrame : TextFrame
    {
        internal TextOnlyFrame(string _frameID, string _text)
            : base(_frameID, _text)
        {
        }
    }

    public class TextWithLanguageFrame : TextFrame
    {
        internal TextWithLanguageFrame(string _frameID, string _text)
            : base(_frameID, _text)
        {
        }
    }
}

namespace ID3.ID3v2Frames.BinaryFrames
{
    public class AttachedPictureFrame
    {
        private readonly string frameID;
        private readonly byte[] data;

        internal AttachedPictureFrame(string _frameID, byte[] _data)
        {
            frameID = _frameID;
            data = _data;
        }

        public string FrameID
        {
            get { return frameID; }
        }

        public int Length
        {
            get { return data.Length; }
        }

        /// <summary>
        /// A new stream over the picture bytes on every call: the callers dispose it.
        /// </summary>
        public MemoryStream Data
        {
            get { return new MemoryStream(data, false); }
        }
    }
}
