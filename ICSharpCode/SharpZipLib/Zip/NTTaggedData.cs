using System;
using System.IO;

using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace ICSharpCode.SharpZipLib.Zip
{
    public class NTTaggedData : ITaggedData
    {
        /// <summary>
        /// Get the ID for this tagged data value.
        /// </summary>
        public short TagID
        {
            get
            {
                return 10;
            }
        }

        /// <summary>
        /// Set the data from the raw values provided.
        /// </summary>
        /// <param name="data">The raw data to extract values from.</param>
        /// <param name="index">The index to start extracting values from.</param>
        /// <param name="count">The number of bytes available.</param>
        public void SetData (byte [] data, int index, int count)
        {
            using (MemoryStream ms = new MemoryStream(data, index, count, false))
            {
                using (ZipHelperStream helperStream = new ZipHelperStream(ms))
                {
                    // Skip the 4-byte reserved field that GetData writes as zero.
                    helperStream.ReadLEInt();

                    // The rest is a list of attributes, each a 2-byte tag and a 2-byte length
                    // followed by that many bytes.
                    while (helperStream.Position < helperStream.Length)
                    {
                        int ntfsTag = helperStream.ReadLEShort ();
                        int ntfsLength = helperStream.ReadLEShort();

                        if (ntfsTag == 1)
                        {
                            // Tag 1 needs 24 bytes for three 8-byte file times; a shorter one ends
                            // parsing and leaves all three times unchanged.
                            if (ntfsLength < 24)
                            {
                                break;
                            }
                            // Read in the same order GetData writes them: modification, access,
                            // creation.
                            long lastModificationTicks = helperStream.ReadLELong();
                            // FromFileTime gives local time, and GetData's ToFileTime converts
                            // back from local.
                            _lastModificationTime = DateTime.FromFileTime(lastModificationTicks);

                            long lastAccessTicks = helperStream.ReadLELong();
                            _lastAccessTime = DateTime.FromFileTime(lastAccessTicks);

                            long createTimeTicks = helperStream.ReadLELong();
                            _createTime = DateTime.FromFileTime(createTimeTicks);

                            // Only the first tag 1 is used; any attributes after it are ignored.
                            break;
                        }
                        else
                        {
                            // An unknown NTFS tag so simply skip it.
                            helperStream.Seek(ntfsLength, SeekOrigin.Current);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get the binary data representing this instance.
        /// </summary>
        /// <returns>The raw binary data representing this instance.</returns>
        public byte[] GetData()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (ZipHelperStream helperStream = new ZipHelperStream(ms))
                {
                    // Disposing the helper must leave ms to its own using block.
                    helperStream.IsStreamOwner = false;
                    helperStream.WriteLEInt(0);		// Reserved
                    helperStream.WriteLEShort(1);	// Tag
                    helperStream.WriteLEShort(24);	// Length = 3 x 8.

                    helperStream.WriteLELong(_lastModificationTime.ToFileTime());
                    helperStream.WriteLELong(_lastAccessTime.ToFileTime());
                    helperStream.WriteLELong(_createTime.ToFileTime());

                    // The result is always 32 bytes: 4 reserved, 2 tag, 2 length, 24 of times.
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// Test a <see cref="DateTime">valuie</see> to see if is valid and can be represented here.
        /// </summary>
        /// <param name="value">The value to test.</param>
        /// <returns>Returns true if the value is valid and can be represented; false if not.</returns>
        /// <remarks>The standard Zip/Nt date format can only represent dates between 1/1/1601 and 28/5/60056</remarks>
        public static bool IsValidValue(DateTime value)
        {
            bool result = true;

            try {
                // ToFileTimeUtc throws for values before the Windows file-time epoch, so a throw
                // marks the value as unrepresentable.
                value.ToFileTimeUtc(); 
            }
            catch {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Obtain the LastModificationTime value in ticks.
        /// </summary>
        /// <returns>The LastModificationTime property value.</returns>
        public System.DateTime LastModificationTime
        {
            get { return _lastModificationTime; }
            set {
                // Rejecting here keeps every stored value writable by GetData.
                if ( !IsValidValue(value) ) {
                    throw new ArgumentOutOfRangeException("value");
                }

                _lastModificationTime = value; 
            }
        }

        /// <summary>
        /// Obtain the CreateTime value in ticks.
        /// </summary>
        /// <returns>The CreateTime property value.</returns>
        public System.DateTime CreateTime 
        {
            get { return _createTime; }
            set {
                if ( !IsValidValue(value) ) {
                    throw new ArgumentOutOfRangeException("value");
                }

                _createTime = value; 
            }
        }

        /// <summary>
        /// Obtain the LastAccessTime value in ticks.
        /// </summary>
        /// <returns>The LastAccessTime property value.</returns>
        public System.DateTime LastAccessTime
        { 
            get { return _lastAccessTime; }
            set {
                if ( !IsValidValue(value) ) {
                    throw new ArgumentOutOfRangeException("value");
                }

                _lastAccessTime = value;
            }
        }


        /// <summary>
        /// File time 0 is the epoch, converted to local time, so an unset instance still
        /// serializes.
        /// </summary>
        DateTime _lastAccessTime = DateTime.FromFileTime(0);
        DateTime _lastModificationTime = DateTime.FromFileTime(0);
        DateTime _createTime = DateTime.FromFileTime(0);
    }
}
