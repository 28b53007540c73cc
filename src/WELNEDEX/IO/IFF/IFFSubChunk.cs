/*
 * An IFF chunk with a 2-byte big-endian length; GetLength reads anew on each call, so call it
 * once, after GetID.
 */
using System.IO;
using WELNEDEX.Geometry;

namespace WELNEDEX.IO.IFF
{
	public sealed class IFFSubChunk : IFFChunk
	{
		public IFFSubChunk( FileStream stream ) : base( stream )
		{
			
		}

		public override int GetLength()
		{
			byte[] data = new byte[2];
			m_stream.Read( data, 0, 2 );
			m_length = ReadInt16( data );
			
			return m_length;
		}
	}
}
