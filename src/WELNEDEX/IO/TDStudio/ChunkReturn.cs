/*
 * Lists the answers a TDStudio chunk visitor gives; unlike the IFF one, it has no sub-chunk
 * choice.
 */
using WELNEDEX;
using WELNEDEX.ThreeD;

namespace WELNEDEX.IO.TDStudio
{
	public enum ChunkReturn {
		Skip,
		ReadNextChunk
	}
}
