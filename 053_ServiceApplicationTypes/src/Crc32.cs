using System.IO;

namespace ServiceApplication.Types
{
	#region Documentation

	/// <summary>
	///     Calculate the CRC32 on byte-streams; in particular, on the contents
	///     of a file.  A lot of applications use a CRC32 to store with a file.
	///     Then, to detect file changes or corruption later, the CRC is
	///     recalculated and compared to the previously saved value.
	/// </summary>

	#endregion

	public class Crc32
	{
		/// <summary>
		/// Internal table and working variable
		/// </summary>
		private uint[] crc32Table;
		private uint m_crc;
		private static uint AllOnes = 0xffffffff;

		/// <summary>
		/// Reflected form of the standard CRC-32 polynomial. With it, "123456789" in ASCII hashes
		/// to 0xCBF43926.
		/// </summary>
		public static uint DefaultPolynomial
		{
			get { return 0xedb88320; }
		}

		#region Constructor

		#region Documentation

		/// <summary>
		/// Creates a new instance of the Crc32 class object.
		/// </summary>

		#endregion

		public Crc32()
		{
			m_crc = AllOnes;

			// Pre-initialize the table on construction.  We could have this one
			// either seeded or passed in, and lookup the correct table in a 
			// resource.  Given that you have your 256bytes shown to you here,
			// you could extend the Crc32 class to eliminate the limitation of
			// using it only with streams and files and such.  
			crc32Table = new uint[256];
			uint crc;

			unchecked
			{
				// Entry i is the register after shifting byte i through eight LSB-first steps, so
				// the hashing loops process a whole byte per lookup.
				for (int i = 0; i < 256; i++)
				{
					crc = (uint)i;

					for (int j = 0; j < 8; j++)
					{
						if ((crc & 0x01) != 0)
							crc = (crc >> 1) ^ DefaultPolynomial;
						else
							crc = crc >> 1;
					}

					crc32Table[i] = crc;
				}
			}
		}

		#endregion

		#region HashingCode

		#region Documentation

		/// <summary>
		/// Computes a CRC32 on the input buffer.
		/// </summary>
		/// 
		/// <param name="buffer">
		/// The buffer to compute the checksum for.
		/// </param>
		/// 
		/// <param name="offset">
		/// The position in the buffer to start performing the calculation.
		/// </param>
		/// 
		/// <param name="count">
		/// The length of bytes to use in the buffer.
		/// </param>
		/// 
		/// <returns>
		/// A uint that represents the hashed CRC32 sequence.
		/// </returns>
		#endregion

		public uint GetHash(byte[] buffer, int offset, int count)
		{
			// The register is reset on every call, so one instance can hash several inputs in
			// turn.
			m_crc = AllOnes;
			// offset + count must stay within buffer, or indexing throws. A count of 0 returns 0.
			for (int i = 0; i < count; ++i)
				m_crc = crc32Table[(m_crc ^ buffer[offset + i]) & 0xFF] ^ (m_crc >> 8);

			// The final inversion undoes the all-ones start. An empty input gives 0xFFFFFFFF ^
			// 0xFFFFFFFF = 0.
			return m_crc ^ AllOnes;
		}

		#region Documentation

		/// <summary>
		/// Computes a CRC32 on the input file.
		/// </summary>
		/// 
		/// <param name="filename">
		/// The file to compute the checksum for.
		/// </param>
		/// 
		/// <returns>
		/// A uint that represents the hashed CRC32 sequence.
		/// </returns>
		/// 
		/// <remarks> 
		/// File I/O exceptions are caught; in that case zero is returned.
		/// </remarks>
		#endregion

		public uint GetHash(string filename)
		{
			try
			{
				using (FileStream stream = File.OpenRead(filename))
				{
					m_crc = AllOnes;

					for (int i = 0; i < stream.Length; ++i)
						m_crc = crc32Table[(m_crc ^ (byte)stream.ReadByte()) & 0xFF] ^ (m_crc >> 8);

					stream.Close();
				}
			}
			catch
			{
				// With the register at all ones the result is 0, so an unreadable file and an
				// empty file both return 0.
				m_crc = AllOnes;
			}

			return m_crc ^ AllOnes;
		}

		#region Documentation

		/// <summary>
		/// Computes a CRC32 on the input buffer.
		/// </summary>
		/// 
		/// <param name="buffer">
		/// The buffer to compute the checksum for.
		/// </param>
		/// 
		/// <returns>
		/// A uint that represents the hashed CRC32 sequence.
		/// </returns>
		/// 
		/// <remarks> 
		/// This function is just a wrapper for the actual 
		/// GetHash(byte[] buffer, int offset, int count).  
		/// </remarks>

		#endregion

		public uint GetHash(byte[] buffer)
		{
			// A null buffer throws on buffer.Length.
			return GetHash(buffer, 0, buffer.Length);
		}

		#region Documentation

		/// <summary>
		/// Updates a running CRC32 value with the next byte.
		/// </summary>
		/// 
		/// <param name="previousValue">
		/// The running CRC32 value.
		/// </param>
		/// 
		/// <param name="nextByte">
		/// The next byte to add to the checksum.
		/// </param>
		/// 
		/// <returns>
		/// The updated running CRC32 value.
		/// </returns>
		#endregion

		public uint GetHash(uint previousValue, byte nextByte)
		{
			// Works on the raw register. Start with 0xFFFFFFFF and XOR the last result with
			// 0xFFFFFFFF to match GetHash(byte[]).
			return crc32Table[(previousValue ^ nextByte) & 0xFF] ^ (previousValue >> 8);
		}

		#endregion
	}
}
