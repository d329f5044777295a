// Stand-in for SharpZipLib's ZipHelperStream, which the served package keeps internal: the
// little-endian readers and writers that NTTaggedData calls, over a stream it may own.
using System.IO;

namespace ICSharpCode.SharpZipLib.Zip
{
    internal class ZipHelperStream : Stream
    {
        readonly Stream _Stream;

        public ZipHelperStream(Stream stream)
        {
            _Stream = stream;
            // In this stub a helper built over a given stream owns it from the start, so disposing
            // the helper disposes that stream; in SharpZipLib this constructor leaves
            // IsStreamOwner false until it is set.
            IsStreamOwner = true;
        }

        /// <summary>
        /// When true, disposing this helper disposes the underlying stream too.
        /// </summary>
        public bool IsStreamOwner { get; set; }

        public override bool CanRead { get { return _Stream.CanRead; } }
        public override bool CanSeek { get { return _Stream.CanSeek; } }
        public override bool CanWrite { get { return _Stream.CanWrite; } }
        public override long Length { get { return _Stream.Length; } }
        public override long Position { get { return _Stream.Position; } set { _Stream.Position = value; } }
        public override void Flush() { _Stream.Flush(); }
        public override long Seek(long offset, SeekOrigin origin) { return _Stream.Seek(offset, origin); }
        public override void SetLength(long value) { _Stream.SetLength(value); }
        public override int Read(byte[] buffer, int offset, int count) { return _Stream.Read(buffer, offset, count); }
        public override void Write(byte[] buffer, int offset, int count) { _Stream.Write(buffer, offset, count); }

        public int ReadLEShort()
        {
            int b0 = ReadByteOrThrow();
            return b0 | (ReadByteOrThrow() << 8);
        }

        public int ReadLEInt()
        {
            int low = ReadLEShort();
            return low | (ReadLEShort() << 16);
        }

        public long ReadLELong()
        {
            long low = (uint)ReadLEInt();
            return low | ((long)ReadLEInt() << 32);
        }

        public void WriteLEShort(int value)
        {
            _Stream.WriteByte((byte)value);
            _Stream.WriteByte((byte)(value >> 8));
        }

        public void WriteLEInt(int value)
        {
            WriteLEShort(value);
            WriteLEShort(value >> 16);
        }

        public void WriteLELong(long value)
        {
            WriteLEInt((int)value);
            WriteLEInt((int)(value >> 32));
        }

        int ReadByteOrThrow()
        {
            int b = _Stream.ReadByte();
            if (b < 0)
                throw new EndOfStreamException();

            return b;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && IsStreamOwner)
            {
                _Stream.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
