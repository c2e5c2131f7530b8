/*
 * Adapts a .NET Stream to the COM IStream interface so native code can read, write, seek and size
 * it. Every supported call goes straight to the wrapped stream, and members it cannot map throw
 * NotSupportedException.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Common.Tools
{
    /// <summary>
    /// IStream поверх System.IO.Stream: через него библиотека интерфейса пишет ответ в поток или
    /// читает из него данные.
    /// </summary>
    public class StreamWrapper : IStream
    {
        private readonly Stream stream;

        public StreamWrapper(Stream _stream)
        {
            // Rejecting null here lets every member use stream without its own check.
            if (_stream == null)
                throw new ArgumentNullException("_stream");
            stream = _stream;
        }

        #region IStream

        /// <summary>
        /// The count read goes to pcbRead when the caller gives a place for it.
        /// </summary>
        public void Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            // Stream.Read may return fewer bytes than cb, or 0 at the end, so callers must rely on
            // the reported count.
            int read = stream.Read(pv, 0, cb);
            if (pcbRead != IntPtr.Zero)
                Marshal.WriteInt32(pcbRead, read);
        }

        public void Write(byte[] pv, int cb, IntPtr pcbWritten)
        {
            // Stream.Write writes all cb bytes or throws, so cb is reported as the count written.
            stream.Write(pv, 0, cb);
            if (pcbWritten != IntPtr.Zero)
                Marshal.WriteInt32(pcbWritten, cb);
        }

        /// <summary>
        /// dwOrigin takes the STREAM_SEEK values 0, 1, 2, the same numbers as SeekOrigin.
        /// </summary>
        public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            long position = stream.Seek(dlibMove, (SeekOrigin)dwOrigin);
            if (plibNewPosition != IntPtr.Zero)
                Marshal.WriteInt64(plibNewPosition, position);
        }

        public void SetSize(long libNewSize)
        {
            stream.SetLength(libNewSize);
        }

        public void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, int grfStatFlag)
        {
            // Only type and size are filled; the other STATSTG fields stay default and grfStatFlag
            // is ignored.
            pstatstg = new System.Runtime.InteropServices.ComTypes.STATSTG();
            pstatstg.type = 2; // STGTY_STREAM
            pstatstg.cbSize = stream.Length;
        }

        public void Commit(int grfCommitFlags)
        {
            // Commit only flushes, and Revert throws.
            stream.Flush();
        }

        public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
        {
            // An exception here reaches a COM caller as a failed call.
            throw new NotSupportedException();
        }

        public void Revert()
        {
            throw new NotSupportedException();
        }

        public void LockRegion(long libOffset, long cb, int dwLockType)
        {
            throw new NotSupportedException();
        }

        public void UnlockRegion(long libOffset, long cb, int dwLockType)
        {
            throw new NotSupportedException();
        }

        public void Clone(out IStream ppstm)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
