/*
 * Is visited once per IFF chunk with the chunk's text id and length, and hands out the resulting
 * ThreeDObject.
 */
using WELNEDEX;
using WELNEDEX.ThreeD;

namespace WELNEDEX.IO.IFF
{
	public interface IChunkVisitor {

		ChunkReturn VisitChunk(IFFChunk chunk,string strId, int length);

		void EndVisit();

		ThreeDObject Get3DObject();
		 
	}
}
