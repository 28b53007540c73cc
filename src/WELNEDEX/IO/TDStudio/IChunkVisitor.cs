/*
 * Matches the IFF visitor, except that chunks are named by a short numeric id instead of a string.
 */
using WELNEDEX;
using WELNEDEX.ThreeD;

namespace WELNEDEX.IO.TDStudio
{
	public interface IChunkVisitor {

		ChunkReturn VisitChunk(Chunk chunk,short id, int length);

		void EndVisit();

		ThreeDObject Get3DObject();
		 
	}
}
