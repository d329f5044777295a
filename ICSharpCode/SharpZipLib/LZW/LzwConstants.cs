namespace ICSharpCode.SharpZipLib.LZW
{
	/// <summary>
	/// This class contains constants used for LZW
	/// </summary>
	public sealed class LzwConstants
	{
      /// <summary>
		/// Magic number found at start of compressed files
		/// </summary>
		public const int MAGIC = 0x1f9d;

		/// <summary>
		/// Maximum number of bits per code
		/// </summary>
		public const int MAX_BITS = 16;
      
      /// <summary>
      /// 3rd header byte mask to extract maximum number of bits.
      /// </summary>
      public const int BIT_MASK = 0x1f;
                  
		/// <summary>
		/// 3rd header byte mask for the extended header flag.
		/// </summary>
		public const int EXTENDED_MASK = 0x20;
		/// <summary>
		/// 3rd header byte mask for reserved bits
		/// </summary>
		public const int RESERVED_MASK = 0x60;
		/// <summary>
		/// 3rd header byte mask for block mode compression flag.
		/// </summary>
		public const int BLOCK_MODE_MASK = 0x80;
		/// <summary>
		/// Size of header in bytes at start of each file.
		/// </summary>
		public const int HDR_SIZE = 3;
		
		/// <summary>
		/// Value used for INIT_BITS.  Start with 9 bits/code
		/// </summary>
		public const int INIT_BITS = 9;
		
		/// <summary>
		/// The private constructor keeps this class from being instantiated, since it only groups
		/// constants. Together with sealed, it also blocks subclassing, so every value is reached
		/// through the class name, as in LzwConstants.MAGIC.
		/// </summary>
		private LzwConstants()
		{
		}
	}
}
