using System;
using System.IO;
using System.Text;
using WELNEDEX.Geometry;

namespace WELNEDEX.IO.IFF
{
	/// <summary>
	/// A chunk is a 4-character id, a big-endian 32-bit length and the data. Id and length are read
	/// lazily from the stream's current position, so they must be read before anything else moves
	/// the stream.
	/// </summary>
	public class IFFChunk
	{
		protected FileStream m_stream;
		protected int m_length = -1;
		protected string m_id = null;

		public IFFChunk( FileStream stream )
		{
			m_stream = stream;
		}

		/// <summary>
		/// Retrieve the id of this chunk.
		/// </summary>
		/// <returns>the id of this chunk (4 characters).</returns>
		public string GetID()
		{
			// Only the first call reads 4 bytes; later calls return the cached id.
			if( m_id == null )
			{
				byte[] data = new byte[4];
				m_stream.Read( data, 0, 4 );

				m_id = ReadID( data );
			}

			return m_id;
		}

		/// <summary>
		/// Skip this chunk - advance stream position to end of chunk.
		/// </summary>
		public void Skip()
		{
			// If the length is not known yet, reading it also reads the id, leaving the stream at
			// the data start.
			if( m_length == -1 )
				GetLength();

			int skip = m_length;

			//Data is always word aligned (even), so skip a padding byte if required.
			if( skip % 2 == 1 )
				++skip;

			// For example, a length of 5 skips 6 bytes.
			m_stream.Seek( skip, SeekOrigin.Current );
		}

		/// <summary>
		/// Retrieve length of this chunk. Do not include the length of the id.
		/// </summary>
		public virtual int GetLength()
		{
			// The length follows the id in the stream, so the id must be consumed first.
			if( m_id == null )
				GetID();

			if( m_length == -1 )
			{
				byte[] data = new byte[4];
				m_stream.Read( data, 0, 4 );
				m_length = ReadInt32( data );
			}
			return m_length;
		}

		public byte[] GetData()
		{
			if( m_length == -1 )
				GetLength();

			// A length with the top bit set reads as negative. It is rejected here, before
			// allocating, as is any length past the end of the file.
			if( m_length < 0 || m_length > m_stream.Length - m_stream.Position )
				throw new EndOfStreamException( "Chunk length " + m_length + " exceeds remaining file data." );

			byte[] data = new byte[m_length];
			m_stream.Read( data, 0, m_length );

			//Data is always word aligned (even), so skip if required.
			if( m_length % 2 == 1 )
				m_stream.ReadByte();

			return data;
		}

		/// <summary>
		/// Big-endian: bytes 00 00 01 02 give 258.
		/// </summary>
		public static int ReadInt32( byte[] data )
		{
			int l = 0;
			for( int i = 0; i < 4; i++ )
			{
				l |= data[ i ] << ((3-i)*8);
			}
			return l;
		}

		public static int ReadInt32( byte[] data, ref int offset )
		{
			int l = 0;
			for( int i = 0; i < 4; i++ )
			{
				l |= data[ i+offset ] << ((3-i)*8);
			}
			offset += 4;
			return l;
		}

		/// <summary>
		/// Reads three big-endian floats and then skips 12 more bytes, advancing 24 in all.
		/// </summary>
		public static ColourTriple ReadColourTriple( byte[] data, ref int offset )
		{
			float red = IFFChunk.ReadIEEEfloat32( data, ref offset );
			float green = IFFChunk.ReadIEEEfloat32( data, ref offset );
			float blue = IFFChunk.ReadIEEEfloat32( data, ref offset );

			//Skip the trailing data
			offset += 12;

			return new ColourTriple( red, green, blue );
		}

		/// <summary>
		/// Reads three bytes but advances four.
		/// </summary>
		public static ColourTriple ReadColourTripleByte( byte[] data, ref int offset )
		{
			float red = data[ offset ] * ColourTriple.RGB_BYTE_TO_FLOAT;
			float green = data[ offset+1 ] * ColourTriple.RGB_BYTE_TO_FLOAT;
			float blue = data[ offset+2 ] * ColourTriple.RGB_BYTE_TO_FLOAT;

			//Skip alpha channel
			offset += 4;

			return new ColourTriple( red, green, blue );
		}

		/// <summary>
		/// Two bytes give values below 0xFF00, for example 01 2C gives 300.
		/// </summary>
		public static int ReadVariableLengthIndex( byte[] data, ref int offset )
		{
			int n = 0;
			
			//Check for escape character. If it's there, the next 4 bytes are the index.
			//else, the 2 bytes represent the index.
			if( data[ offset ] == 0xFF )
			{
				// Only the three bytes after the 0xFF marker form the value, so FF 01 00 00 gives
				// 65536. The marker itself is not part of the value.
				for( int i = 1; i < 4; i++ )
				{
					n |= data[ i+offset ] << ((3-i)*8);
				}
				offset += 4;
			}
			else
			{
				for( int i = 0; i < 2; i++ )
				{
					n |= data[ i+offset ] << ((1-i)*8);
				}
				offset += 2;
			}
			return n;
		}

		/// <summary>
		/// Unsigned, 0..65535, for example 01 00 gives 256.
		/// </summary>
		public static int ReadInt16( byte[] data )
		{
			int l = 0;
			for( int i = 0; i < 2; i++ )
			{
				l |= data[ i ] << ((1-i)*8);
			}
			return l;
		}

		public static int ReadInt16( byte[] data, ref int offset )
		{
			int l = (data[ offset ] << 8);
			l |= data[ offset+1 ];

			offset += 2;
			return l;
		}

		/// <summary>
		/// Each byte becomes one char. Reading stops at a zero byte or the end of the buffer.
		/// </summary>
		public static string ReadNullTerminatedString( byte[] data, ref int offset )
		{
			StringBuilder builder = new StringBuilder( 24 );
			for( int i = 0; i+offset < data.Length; i++ )
			{
				if( data[ i+offset ] == 0 )
					break;
				builder.Append( (char) data[ i+offset ] );
			}

			//Position reader after name.
			if( builder.Length != 0 )
			{
				// Counts the terminator, then rounds up to an even offset: "Ab" at offset 0 moves
				// to 3, then to 4.
				offset += builder.Length + 1;
				//Data is always word aligned (even), so skip a padding byte if required.
				if( offset % 2 == 1 )
					offset++;
			}
			else
			{
				//No NULL-terminated string (no name specified)
				offset += 2;
			}

			return builder.ToString();
		}

		/// <summary>
		/// Decodes a big-endian single by hand: 1 sign bit, an 8-bit exponent biased by 127, and a
		/// 23-bit mantissa with an implied leading 1.
		/// </summary>
		public static float ReadIEEEfloat32( byte[] data )
		{
			float fRet;

			int b0 = (data[0] + 256) % 256; // need unsigned
			int b1 = (data[1] + 256) % 256; // need unsigned
			int b2 = (data[2] + 256) % 256; // need unsigned
			int b3 = (data[3] + 256) % 256; // need unsigned

			double sign = (b0 >> 7) == 0 ? 1 : -1;
			int exponent = ((b0 & 0x7F) << 1) | (b1 >> 7);
			int mantissa = ((b1 & 0x7F));

			//Compute the fractional part.
			double frac = (mantissa*0.0078125) + (b2 * 0.000030517578125) + (b3 * 0.000000119209289550781);
			// For example, 3F 80 00 00 gives exponent 127 and fraction 0, so the result is 1.0; 40
			// 00 00 00 gives 2.0.
			fRet = (float) (sign * Math.Pow( 2, exponent - 127) * (1+frac) );
      
			return fRet;
		}

		public static float ReadIEEEfloat32( byte[] data, ref int offset )
		{
			float fRet;

			int b0 = (data[offset] + 256) % 256; // need unsigned
			int b1 = (data[1+offset] + 256) % 256; // need unsigned
			int b2 = (data[2+offset] + 256) % 256; // need unsigned
			int b3 = (data[3+offset] + 256) % 256; // need unsigned

			double sign = (b0 >> 7) == 0 ? 1 : -1;
			int exponent = ((b0 & 0x7F) << 1) | (b1 >> 7);
			int mantissa = ((b1 & 0x7F));

			//Compute the fractional part.
			double frac = (mantissa*0.0078125) + (b2 * 0.000030517578125) + (b3 * 0.000000119209289550781);
			fRet = (float) (sign * Math.Pow( 2, exponent - 127) * (1+frac) );
      
			offset += 4;

			return fRet;
		}

		/// <summary>
		/// Each byte becomes one char, for example "FORM".
		/// </summary>
		public static string ReadID( byte[] data )
		{
			StringBuilder sb = new StringBuilder(4);
			sb.Append( (char) data[0] );
			sb.Append( (char) data[1] );
			sb.Append( (char) data[2] );
			sb.Append( (char) data[3] );

			return sb.ToString();
		}

		public static string ReadID( byte[] data, ref int offset )
		{
			StringBuilder sb = new StringBuilder(4);
			sb.Append( (char) data[offset] );
			sb.Append( (char) data[1+offset] );
			sb.Append( (char) data[2+offset] );
			sb.Append( (char) data[3+offset] );

			offset += 4;

			return sb.ToString();
		}
	}
}
