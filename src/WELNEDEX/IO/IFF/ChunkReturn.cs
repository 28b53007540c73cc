/*
 * Lists the answers an IFF chunk visitor gives: skip, read the next chunk, or read the next
 * sub-chunk.
 */
using WELNEDEX;
using WELNEDEX.ThreeD;

namespace WELNEDEX.IO.IFF
{
	public enum ChunkReturn {
		Skip,
		ReadNextChunk,
		ReadNextSubChunk		
	}
}
