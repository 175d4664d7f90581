// Stand-in for Managed DirectX Microsoft.DirectX.DirectSound (a sound device): only the members the
// callers use. Plain: a secondary buffer takes the WAV data from its stream and keeps the play
// state and position; no sound reaches a device.
using System;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectSound
{
    public enum CooperativeLevel
    {
        Normal = 1,
        Priority = 2,
        WritePrimary = 4
    }

    [Flags]
    public enum BufferPlayFlags
    {
        Default = 0,
        Looping = 1
    }

    public class BufferDescription
    {
        public bool StaticBuffer;
        public bool GlobalFocus;
    }

    public struct BufferStatus
    {
        public bool Playing;
        public bool Looping;
    }

    public class Device : IDisposable
    {
        private Control owner;
        private CooperativeLevel level;

        public void SetCooperativeLevel(Control owner, CooperativeLevel level)
        {
            if (owner == null)
                throw new ArgumentNullException("owner");
            this.owner = owner;
            this.level = level;
        }

        public void Dispose()
        {
            owner = null;
        }
    }

    public class SecondaryBuffer : IDisposable
    {
        private byte[] data;
        private int position;
        private bool playing;
        private bool looping;

        /// <summary>
        /// Reads the whole RIFF/WAVE stream, as a static buffer does; anything else is refused.
        /// </summary>
        public SecondaryBuffer(Stream source, BufferDescription desc, Device parent)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (desc == null)
                throw new ArgumentNullException("desc");
            if (parent == null)
                throw new ArgumentNullException("parent");
            MemoryStream ms = new MemoryStream();
            source.CopyTo(ms);
            data = ms.ToArray();
            if (data.Length < 12 || data[0] != 'R' || data[1] != 'I' || data[2] != 'F' || data[3] != 'F'
                || data[8] != 'W' || data[9] != 'A' || data[10] != 'V' || data[11] != 'E')
                throw new ArgumentException("The stream is not a WAVE file.", "source");
        }

        public void Play(int priority, BufferPlayFlags flags)
        {
            if (data == null)
                throw new ObjectDisposedException("SecondaryBuffer");
            // Here Playing stays true until Stop or Dispose, and the position never advances; a
            // real DirectSound buffer plays on, and one played without Looping stops by itself at
            // its end.
            playing = true;
            looping = (flags & BufferPlayFlags.Looping) != 0;
        }

        public void Stop()
        {
            if (data == null)
                throw new ObjectDisposedException("SecondaryBuffer");
            playing = false;
            looping = false;
        }

        public void SetCurrentPosition(int newPosition)
        {
            if (data == null)
                throw new ObjectDisposedException("SecondaryBuffer");
            // The range here is the whole file, header included; in DirectSound a position is a
            // byte offset into the audio data that the buffer holds.
            if (newPosition < 0 || newPosition > data.Length)
                throw new ArgumentOutOfRangeException("newPosition");
            position = newPosition;
        }

        public BufferStatus Status
        {
            get
            {
                BufferStatus status = new BufferStatus();
                status.Playing = playing;
                status.Looping = looping;
                return status;
            }
        }

        public void Dispose()
        {
            playing = false;
            looping = false;
            data = null;
        }
    }
}
