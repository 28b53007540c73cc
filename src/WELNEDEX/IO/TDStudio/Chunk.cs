/*
 * Reads chunk headers of a little-endian format whose chunks carry a 2-byte id and a 4-byte
 * length; the static fields name known ids. It shares the stream with other chunk objects, so the
 * id must be read before the length and the length before the data, which GetLength and GetData
 * ensure by first reading whatever header fields are still unread.
 */
using System.IO;
using WELNEDEX.Geometry;

namespace WELNEDEX.IO.TDStudio
{
	public sealed class Chunk
	{
		public static ushort PRIMARY = 0x4D4D;
		public static ushort OBJECTINFO = 0x3D3D;
		public static ushort VERSION = 0x0002;
		public static ushort MATERIAL = 0xAFFF;

		public static ushort OBJECT = 0x4000;
		public static ushort MATNAME = 0xA000;
		public static ushort MATDIFFUSE = 0xA020;
		public static ushort MATMAP = 0xA200;
		public static ushort MATMAPFILE = 0xA300;
		public static ushort OBJECT_MESH = 0x4100;
		public static ushort OBJECT_VERTICES = 0x4110;
		public static ushort OBJECT_FACES = 0x4120;
		public static ushort OBJECT_MATERIAL = 0x4130;
		public static ushort OBJECT_UV = 0x4140;

		private FileStream m_stream;
		private int m_length = -1;
		private short m_id = -1;

		public Chunk( FileStream stream )
		{
			m_stream = stream;
		}

		/// <summary>
		/// Retrieve the id of this chunk.
		/// </summary>
		/// <returns>the id of this chunk (2 bytes).</returns>
		public short GetID()
		{
			if( m_id == -1 )
			{
				byte[] data = new byte[2];
				m_stream.Read( data, 0, 2 );

				// Ids of 0x8000 and above come back negative after the cast to short.
				m_id = ReadID( data );
			}

			return m_id;
		}

		/// <summary>
		/// Retrieve length of this chunk. Do not include the length of the id.
		/// </summary>
		public int GetLength()
		{
			if( m_id == -1 )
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

			// Rejects negative lengths and ones longer than what remains, before allocating.
			if( m_length < 0 || m_length > m_stream.Length - m_stream.Position )
				throw new EndOfStreamException( "Chunk length " + m_length + " exceeds remaining file data." );

			// Reads exactly m_length bytes after the header, with no padding byte skipped.
			byte[] data = new byte[m_length];
			m_stream.Read( data, 0, m_length );

			return data;
		}

		public static int ReadInt32( byte[] data )
		{
			int l = 0;
			for( int i = 0; i < 4; i++ )
			{
				// Little-endian: bytes 10 00 00 00 give 16; a top byte of 0x80 or more gives a
				// negative int.
				l |= data[ i ] << i*8;
			}
			return l;
		}

		public static int ReadInt32( byte[] data, ref int offset )
		{
			int l = 0;
			for( int i = 0; i < 4; i++ )
			{
				l |= data[ i+offset ] << i*8;
			}
			offset += 4;
			return l;
		}

		public static int ReadInt16( byte[] data )
		{
			int l = data[ 0 ];
			// Bytes 00 40 give 0x4000.
			l |= data[ 1 ] << 8;
			return l;
		}

		public static int ReadInt16( byte[] data, ref int offset )
		{
			int l = data[ offset ];
			l |= data[ offset+1 ] << 8;

			offset += 2;
			return l;
		}

		public static short ReadID( byte[] data )
		{
			return (short) ReadInt16( data );
		}

		public static short ReadID( byte[] data, ref int offset )
		{
			return (short) ReadInt16( data, ref offset );
		}
	}
}
