/*
 * Plays one sound from memory: the constructor copies the whole stream into a DirectSound static
 * buffer on a device tied to the given form, and Play, Stop and Dispose all act on that one
 * buffer.
 */
#region using 
using System;
using System.Security.Permissions;
using System.Windows.Forms;
using System.IO;
using Microsoft.DirectX.DirectSound;
#endregion

namespace com.briveria.Utility
{
    public class Backgroundplayer : IDisposable
    {
        private SecondaryBuffer mSecondaryBuffer; 
       public Backgroundplayer(Stream source,  Form fm)
        {
            BufferDescription bufferDescription = new BufferDescription();
            // A static buffer holds the entire sound at once; GlobalFocus keeps it audible while
            // another window has focus.
            bufferDescription.StaticBuffer = true;
            bufferDescription.GlobalFocus = true;

            Device dev = new Device();
            dev.SetCooperativeLevel(fm, CooperativeLevel.Normal);

            mSecondaryBuffer = new SecondaryBuffer(source, bufferDescription, dev);
        }

        #region Publish Method

        public void Play(bool isloop)
        {
            if (isloop)
                mSecondaryBuffer.Play(0, BufferPlayFlags.Looping);
            else
                mSecondaryBuffer.Play(0, BufferPlayFlags.Default);
        }
       
        public void Stop()
        {
            if (mSecondaryBuffer != null)
            {
                mSecondaryBuffer.Stop();
                // Rewinding makes the next Play start from the beginning rather than resume.
                mSecondaryBuffer.SetCurrentPosition(0);
            }
        }

        public void Dispose()
        {
            if (mSecondaryBuffer != null)
            {
                mSecondaryBuffer.Dispose();
                // Nulling the field turns later Stop and Dispose calls into no-ops.
                mSecondaryBuffer = null;
            }
        }
        
        #endregion
    }
}
