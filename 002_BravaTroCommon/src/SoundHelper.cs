using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Media;

namespace BravaTro.Common
{
    public class SoundHelper
    {
        #region Public Interface


        // Before you can play a wav file you need to instantiate this class.
        // There are two constructors for this class.  The first can take the name
        // of the wav file and the second can take a stream that holds a wav file.

        public SoundHelper(string fileName)
        {
            m_fileName = fileName;
        }

        /// <summary>
        /// Reads the whole stream into memory. The stream must support Length.
        /// </summary>
        public SoundHelper(Stream stream)
        {
            m_soundBytes = new BinaryReader(stream).ReadBytes((int)stream.Length);
            m_soundHandle = GCHandle.Alloc(m_soundBytes, GCHandleType.Pinned);
        }

        ~SoundHelper()
        {
            if (m_soundHandle.IsAllocated)
                m_soundHandle.Free();
        }

        /// <summary>
        /// Playback is asynchronous, so Play returns at once. With SND_MEMORY the buffer must stay
        /// alive and in place while the sound plays; here it does, because it is pinned for the
        /// life of this instance.
        /// </summary>
        public void Play()
        {
            // When a file name was given it is always used. Otherwise the in-memory bytes are
            // played.
            if (m_fileName != null)
                WCE_PlaySound(m_fileName, IntPtr.Zero,
                    (int)(Flags.SND_ASYNC | Flags.SND_FILENAME));
            else
                WCE_PlaySoundBytes(m_soundBytes, IntPtr.Zero,
                    (int)(Flags.SND_ASYNC | Flags.SND_MEMORY));
        }

        #endregion

        #region Win32 functions and enumerations

        /// <summary>
        /// These are the Win32 PlaySound flag values and are combined bitwise.
        /// </summary>
        enum Flags
        {
            SND_SYNC           = 0x0000,  /* play synchronously (default) */
            SND_ASYNC         = 0x0001,  /* play asynchronously */
            SND_NODEFAULT  = 0x0002,  /* silence (!default) if sound not found */
            SND_MEMORY      = 0x0004,  /* pszSound points to a memory file */
            SND_LOOP             = 0x0008,  /* loop the sound until next sndPlaySound */
            SND_NOSTOP     = 0x0010,  /* don't stop any currently playing sound */

            SND_NOWAIT  = 0x00002000, /* don't wait if the driver is busy */
            SND_ALIAS        = 0x00010000, /* name is a registry alias */
            SND_ALIAS_ID   = 0x00110000, /* alias is a precdefined id */
            SND_FILENAME = 0x00020000, /* name is file name */
            SND_RESOURCE    = 0x00040004, /* name is resource name or atom */
        }

        [DllImport("winmm.DLL", EntryPoint = "PlaySound", SetLastError = true)]
        private static extern int WCE_PlaySound(string szSound, IntPtr hMod, int flags);

        /// <summary>
        /// The same entry point is declared twice so that pszSound can be marshalled either as a
        /// string or as a byte array.
        /// </summary>
        [DllImport("winmm.DLL", EntryPoint = "PlaySound", SetLastError = true)]
        private static extern int WCE_PlaySoundBytes(byte[] szSound, IntPtr hMod, int flags);

        #endregion

        #region Private Data Members

        byte[] m_soundBytes;
        GCHandle m_soundHandle;
        string m_fileName;
        #endregion
    }
}
