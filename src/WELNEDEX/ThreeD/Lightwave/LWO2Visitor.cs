/*
 * Builds a LightwaveObject from the chunks of an LWO2 file as an IFF reader passes them to
 * VisitChunk one at a time. A LAYR chunk opens a new layer at the end of m_layers, and each later
 * PNTS, POLS and PTAG chunk fills whichever layer is last, so those chunks need a layer before
 * them. When a layer closes, either at the next LAYR or in EndVisit, its patch polygons are split
 * off from its plain polygons and may be subdivided several times. EndVisit then drops layers
 * without polygons, fills in the surfaces and totals the counts, and Get3DObject hands back the
 * finished object.
 */
using System;
using System.Collections;
using System.Diagnostics;

using WELNEDEX.IO.IFF;
using WELNEDEX.Geometry;
using WELNEDEX.Services;

namespace WELNEDEX.ThreeD.Lightwave
{
	
	/// <summary>
	/// LWO2Visitor.
	/// </summary>
	public sealed class LWO2Visitor : IChunkVisitor
	{
		/// <summary>
		/// Object under construction; it receives Layers and Surfaces only in EndVisit, so before
		/// that call Get3DObject returns it without them.
		/// </summary>
		private LightwaveObject m_lwObject = null;
		/// <summary>
		/// Layers in the order their LAYR chunks arrive, each followed by a layer holding its plain
		/// polygons when it had patch polygons as well; chunks are always written into the last
		/// entry.
		/// </summary>
		private ArrayList m_layers = new ArrayList(10);
		/// <summary>
		/// One surface per SURF chunk, in file order.
		/// </summary>
		private ArrayList m_surfaces = new ArrayList(16);

		public LWO2Visitor()
		{
			m_lwObject = new LightwaveObject();
		}

		/// <summary>
		/// Dispatches on the chunk ID: the five handled kinds are parsed from the chunk's data and
		/// answered with ReadNextChunk, while any other ID gets Skip.
		/// </summary>
		public ChunkReturn VisitChunk(IFFChunk chunk, string strId, int length)
		{
			ChunkReturn result = ChunkReturn.Skip;

			switch(strId)
			{
				case "LAYR":
					StartLayer(chunk.GetData());
					result = ChunkReturn.ReadNextChunk;
					break;
				case "PNTS":
					ReadPoints(chunk.GetData());
					result = ChunkReturn.ReadNextChunk;
					break;
				case "POLS":
					ReadPolygons(chunk.GetData());
					result = ChunkReturn.ReadNextChunk;
					break;
				case "PTAG":
					ReadPolygonTags(chunk.GetData());
					result = ChunkReturn.ReadNextChunk;
					break;
				case "SURF":
					ReadSurface(chunk.GetData());
					result = ChunkReturn.ReadNextChunk;
					break;
			}

			return result;
		}

		/// <summary>
		/// Must run after the last chunk, because the final layer has no following LAYR chunk to
		/// close and subdivide it.
		/// </summary>
		public void EndVisit()
		{
			//Sub-patch existing chunk if started
			if(CurrentLayer!=null)
				SubPatchPolygons();

			//Discard empty layers
			ArrayList layersClone = (ArrayList)m_layers.Clone();
			// Iterates over a copy, because removing entries from an ArrayList while enumerating
			// that same list makes the enumerator throw.
			foreach(LightwaveLayer currentLayer in layersClone)
				if(currentLayer.Polygons==null)
					m_layers.Remove(currentLayer);

			//Populate layers
			m_lwObject.Layers = (LightwaveLayer[])m_layers.ToArray(typeof(LightwaveLayer));

			//Validity checks & populate surfaces
			if(m_surfaces.Count==0)
				m_surfaces.Add(new LightwaveSurface());
			// Surfaces always has at least one entry here, because a default surface was added
			// when no SURF chunk was read.
			m_lwObject.Surfaces = (LightwaveSurface[])m_surfaces.ToArray(typeof(LightwaveSurface));
			
			//Increment object II polygons & points counters
			foreach(LightwaveLayer currentLayer in m_lwObject.Layers)
			{
				// Totals are added onto whatever ObjectInfo already holds; for example, two kept
				// layers with 6 and 24 polygons add 30 to NumPolygons.
				m_lwObject.ObjectInfo.NumPolygons += currentLayer.Polygons.Length;
				m_lwObject.ObjectInfo.NumPoints += currentLayer.Points.Length;
			}
			m_lwObject.ObjectInfo.NumSurfaces = m_lwObject.Surfaces.Length;
			m_lwObject.ObjectInfo.NumLayers = m_lwObject.Layers.Length;
		}

		public ThreeDObject Get3DObject()
		{
			return m_lwObject;
		}

		/// <summary>
		/// Closes and subdivides the previous layer before pushing the new one, so subdivision
		/// always works on the layer that has just finished; the chunk's data is not read.
		/// </summary>
		private void StartLayer(byte[] data)
		{
			//Subpatch eventual former layer
			if(CurrentLayer!=null)
				SubPatchPolygons();

			//Push the new layer in the stack
			if(BELVONORForm.DEBUG)
				Trace.WriteLine("Starting object layer: "+(m_layers.Count+1));
			m_layers.Add(new LightwaveLayer());
		}

		/// <summary>
		/// Last entry of m_layers, or null before the first LAYR chunk.
		/// </summary>
		private LightwaveLayer CurrentLayer
		{
			get
			{
				//Return the last added layer
				if(m_layers.Count!=0)
					return (LightwaveLayer)m_layers[m_layers.Count-1];
				return null;
			}
		}

		private void ReadPoints(byte[] data)
		{
			//Push points into last added layer
			if(CurrentLayer==null)
				throw new IFFReaderException("Points chunk found before layer!");
			
			// sanity check
			if(BELVONORForm.DEBUG)
				Trace.WriteLine("Read PNTS chunk containing "+(data.Length / 12)+" points");
			
			// Three 32-bit floats make 12 bytes per point and leftover bytes are dropped, so a
			// 30-byte chunk gives 2 points; a second PNTS chunk in the same layer replaces the
			// first array.
			int numPts = data.Length / 12;
			Point[] pArr = new Point[numPts];
			
			// grab each point
			Point p;
			int off = 0;
			for(int i = 0; i < numPts; i++)
			{
				p = new Point(IFFChunk.ReadIEEEfloat32(data,ref off), IFFChunk.ReadIEEEfloat32(data,ref off), IFFChunk.ReadIEEEfloat32(data,ref off));
				pArr[i]=p;
			}
			CurrentLayer.Points = pArr;
		}
		
		private void ReadPolygons(byte[] data)
		{
			// The first four bytes name the polygon type and only FACE and PTCH are parsed. FACE
			// lists go to RawPolygons and PTCH lists to SubPatchPolygons, and a later chunk of the
			// same type replaces the earlier list.
			string subChunkId = IFFChunk.ReadID(data);
			if(subChunkId == "FACE" || subChunkId == "PTCH")
			{
				if(CurrentLayer==null || CurrentLayer.Points==null)
					throw new IFFReaderException("Points chunk not found before Polygons chunk!");
				
				// sanity check
				// guess that there'll be about 12.5% more faces than there are points
                if(BELVONORForm.DEBUG)
					Trace.WriteLine("Guessing poly size array of: "+(CurrentLayer.Points.Length + (CurrentLayer.Points.Length>>3)));
				// Initial capacity is the point count plus one eighth, so 800 points give 900; the
				// list still grows beyond that if needed.
				ArrayList pList = new ArrayList(CurrentLayer.Points.Length + (CurrentLayer.Points.Length >> 3));
	
				// Reading starts right after the 4-byte type ID.
				int off = 4;
				// set length, make sure we mask out flags in upper bits (16383 = 0011111111111111b)
				while(off < data.Length)
				{
					// The low 14 bits hold the vertex count; the top two bits are flags and are
					// masked off.
					int n = IFFChunk.ReadInt16(data,ref off) & 0x3fff;
					int[] iArr = new int[n];
					for(int i = 0; i < n; i++)
					{
						int v;
						// A first byte of 0xFF marks a 4-byte index; any other first byte means
						// the index takes 2 bytes.
						if(data[off] != 255)
						{
							v = IFFChunk.ReadInt16(data,ref off);
						}
						else
						{
							// The marker byte is set to zero in the chunk buffer, so the 32-bit
							// read keeps only the following three bytes; for example, FF 00 01 02
							// gives 258.
							data[off]=0;
							v = IFFChunk.ReadInt32(data,ref off);
						}
						iArr[i]=v;
					}
					Polygon poly = new Polygon(iArr);
					pList.Add(poly);
				}
	
				//Push polygons into current layer
				if(subChunkId=="FACE")
					CurrentLayer.RawPolygons = pList;
				else
					CurrentLayer.SubPatchPolygons = pList;
				
				if(BELVONORForm.DEBUG)
					Trace.WriteLine("Read POLS chunk ("+subChunkId+") containing "+pList.Count+" polys");
			}
		}

		/// <summary>
		/// Closes the current layer. If the layer has patch polygons, its plain polygons move to a
		/// separate layer, and when the Subpatch setting is on the patch mesh is subdivided
		/// PatchLevel times in the manner of Catmull-Clark. Each pass turns every n-sided polygon
		/// into n quads and rebuilds the point array from scratch: face points first, then edge
		/// points, then moved vertices.
		/// </summary>
		private void SubPatchPolygons()
		{
			// A layer without PTCH polygons is left as it is.
			if(CurrentLayer.SubPatchPolygons==null)
				return;

			// The plain-polygon layer is appended to m_layers only after the subdivision, so it
			// sits directly behind this layer.
			LightwaveLayer rawLayer = null;
			if(CurrentLayer.RawPolygons!=null)
			{
				//Hide the raw polygons in a new layer if exist (and subpatch selected)
				rawLayer = new LightwaveLayer();
				rawLayer.RawPolygons = CurrentLayer.RawPolygons;
				CurrentLayer.RawPolygons = null;
				// The clone is taken before any pass runs, because each pass replaces
				// CurrentLayer.Points with the new points.
				rawLayer.Points = (Point[])CurrentLayer.Points.Clone();
			}

			// With Subpatch off, the layers are still split in two, but the patch polygons keep
			// the original points.
			if(PropertiesService.Instance.Subpatch)
			{
				ArrayList oldPolygons = CurrentLayer.SubPatchPolygons;
				int iterations = PropertiesService.Instance.PatchLevel;
				for(int currentIter = 0; currentIter < iterations; currentIter++)
				{
					//Full points
					Point[] oldVertices = CurrentLayer.Points;
					int oldPolyCount = oldPolygons.Count;
					int oldPointCount = oldVertices.Length;

					//Mapping
					PointInfo[] pointInfos = new PointInfo[oldPointCount];
					// The loops below read each edge's two polygon indices from this map, and they
					// treat an EdgePointIndex of -1 as an edge point not yet computed.
					EdgeMap edgeMap = new EdgeMap(oldPolyCount << 1);

					//Populate edgemap
					ThreeDObject.PopulatePolygonEdgeMap(oldPolygons, edgeMap);

					//New polygon & points buffers (empilate new points at the end of vertices buffer)
					ArrayList newPolygons = new ArrayList(oldPolyCount << 2);
					// Capacities are four times the old counts; a cube's 6 faces and 8 points give
					// 24 and 32, and the cube really ends with 24 polygons and 26 points (6 face,
					// 12 edge, 8 vertex). Face points are added first, so each polygon's face
					// point sits at that polygon's own index.
					ArrayList newPoints = new ArrayList(oldPointCount << 2);
					if(BELVONORForm.DEBUG)
						Trace.WriteLine("Guessing size of New Poly and Points lists: "+newPolygons.Capacity+" & "+newPoints.Capacity);

					//Face points
					for(int i = 0; i < oldPolyCount; i++)
						newPoints.Add(ThreeDObject.PolygonMidPoint((Polygon)oldPolygons[i],oldVertices));

					//Main loop
					for(int polyIndex = 0; polyIndex < oldPolyCount; polyIndex++)
					{
						//Current polygon
						Polygon polygon = (Polygon)oldPolygons[polyIndex];
					
						//Foreach vertex in polygon
						int vertexCount = polygon.VertexCount;
						// Walks each edge (pI, pJ) of the polygon, wrapping from the last vertex
						// back to the first.
						for(int vertexIndex = 0; vertexIndex < vertexCount; vertexIndex++)
						{
							//Get vertices pair of current edge
							int pI = polygon.Vertices[vertexIndex];
							Point vA = oldVertices[pI];
							int pJ;
							if(vertexIndex >= vertexCount - 1)
								pJ = polygon.Vertices[0];
							else
								pJ = polygon.Vertices[vertexIndex + 1];
							Point vB = oldVertices[pJ];
								
							//Coordinates & tags initializations
							PointInfo infoI = pointInfos[pI];
							PointInfo infoJ = pointInfos[pJ];
							// A per-point record is created on first sight, so only points used by
							// some polygon get one.
							if(infoI == null)
								pointInfos[pI] = infoI = new PointInfo();
							if(infoJ == null)
								pointInfos[pJ] = infoJ = new PointInfo();
							// An edge midpoint is added to both endpoints only on the first visit
							// to that edge, because EdgePointIndex is set later in the same step;
							// each point therefore counts every distinct edge once.
							EdgeInfo edge = edgeMap[pI,pJ];

							//Compute first kind edge points
							if(edge.EdgePointIndex==-1)
							{
								Point edgePoint = ThreeDObject.EdgeMidPoint(vA,vB);
								infoI.AddEdgePoint(edgePoint);
								infoJ.AddEdgePoint(edgePoint);
							}

							//Mapping
							infoI.AddFacePointRef(polyIndex);
							if(edge.EdgePointIndex==-1)
							{
								Point fpC = (Point)newPoints[polyIndex];
								// The neighbour is whichever of the edge's two polygons is not
								// this one, and -1 means the edge belongs to only one polygon.
								int adjacentPolygonIndex = edge.PolygonIndex1;
								if(polyIndex==adjacentPolygonIndex)
									adjacentPolygonIndex = edge.PolygonIndex2;
								if(adjacentPolygonIndex!=-1)
								{
									Point fpD = (Point)newPoints[adjacentPolygonIndex];

									//Compute second kind edge points
									edge.EdgePointIndex = newPoints.Count;
									// An interior edge point is the mean of the two endpoints and
									// both adjacent face points.
									newPoints.Add(new Point((vA.X + vB.X + fpC.X + fpD.X) * 0.25f,(vA.Y + vB.Y + fpC.Y + fpD.Y) * 0.25f,(vA.Z + vB.Z + fpC.Z + fpD.Z) * 0.25f));
								}
								else
								{
									//Compute second kind edge points on boundaries
									edge.EdgePointIndex = newPoints.Count;
									// A boundary edge point averages the two endpoints and the
									// single face point.
									newPoints.Add(new Point((vA.X+vB.X+fpC.X) * 0.33333f,(vA.Y+vB.Y+fpC.Y) * 0.33333f,(vA.Z+vB.Z+fpC.Z) * 0.33333f));
								}
							}
						}
					}

					//Compute new vertices
					for(int polyIndex = 0; polyIndex < oldPolyCount; polyIndex++)
					{
						//Current polygon
						Polygon polygon = (Polygon)oldPolygons[polyIndex];
					
						//Foreach vertex in polygon
						int vertexCount = polygon.VertexCount;
						
						// Moves the vertex that follows each corner; NewVertexPointIndex makes
						// sure a vertex shared by several polygons is moved only once.
						for(int vertexIndex = 0; vertexIndex < vertexCount; vertexIndex++)
						{
							//Get current vertex
							int pJ;
							if(vertexIndex >= vertexCount - 1)
								pJ = polygon.Vertices[0];
							else
								pJ = polygon.Vertices[vertexIndex + 1];
							Point vB = oldVertices[pJ];
							PointInfo infoJ = pointInfos[pJ];
							
							//Compute new vertex position if not already done
							if(infoJ.NewVertexPointIndex == -1)
							{
								//Fetch coefficients
								float n = infoJ.EdgePointCount;
								// With n the point's edge count, F the mean face point and R the
								// mean edge midpoint, the new position is (F + 2R + (n - 3)P) / n;
								// for n = 4 this gives (F + 2R + P) / 4.
								float nMinus3 = n - 3f;
								float invN = 1f / n;

								//Compute new position
								Point aV = infoJ.FacePointAverage(newPoints);
								Point bV = infoJ.EdgePointAverage2R(newPoints);
								Point cV = new Point((vB.X * nMinus3),(vB.Y * nMinus3),(vB.Z * nMinus3));

								//Complete vertex movement
								infoJ.NewVertexPointIndex = newPoints.Count;
								newPoints.Add(new Point((aV.X + bV.X + cV.X) * invN,(aV.Y + bV.Y + cV.Y) * invN,(aV.Z + bV.Z + cV.Z) * invN));
							}
						}

						//Generate new polygons
						for(int vertexIndex = 0; vertexIndex < vertexCount; vertexIndex++)
						{
							int pI = polygon.Vertices[vertexIndex];
							int pJ, pK;
							if(vertexIndex >= vertexCount - 1)
								pJ = polygon.Vertices[0];
							else
								pJ = polygon.Vertices[vertexIndex + 1];
							// pK is the vertex two steps on, with wrapping: for a quad,
							// vertexIndex 2 gives vertex 0 and vertexIndex 3 gives vertex 1.
							if(vertexIndex >= vertexCount - 2)
								pK = polygon.Vertices[(vertexIndex == vertexCount - 2) ? 0 : 1];
							else
								pK = polygon.Vertices[vertexIndex + 2];

							EdgeInfo e1 = edgeMap[pI,pJ];
							EdgeInfo e2 = edgeMap[pJ,pK];
							PointInfo infoJ = pointInfos[pJ];

							//Add the new polygon (all polygons are inserted at the end of the polys buffer, their positions are not relavant)
							Polygon newPoly = new Polygon(new int[4] { polyIndex, e1.EdgePointIndex, infoJ.NewVertexPointIndex, e2.EdgePointIndex });
							newPoly.SurfaceIndex = polygon.SurfaceIndex;
							newPoly.ForceSmoothing = true;
							newPolygons.Add(newPoly);
						}
					}
				
					//Copy new points to old buffer
					if(BELVONORForm.DEBUG)
						Trace.WriteLine("Real size of New Poly and Points lists: "+newPolygons.Count+" & "+newPoints.Count);
					// The new points replace the layer's points and the new polygons feed the next
					// pass. SubPatchPolygons is written only after the last pass, so with
					// PatchLevel 0 it keeps the original list.
					CurrentLayer.Points = (Point[])newPoints.ToArray(typeof(Point));
					oldPolygons = newPolygons;
					if(currentIter+1 == iterations)
						CurrentLayer.SubPatchPolygons = newPolygons;
				}
				
				//final sanity
				if(BELVONORForm.DEBUG)
					Trace.WriteLine("Converted to sub-patches as "+CurrentLayer.SubPatchPolygons.Count+" polygons and "+CurrentLayer.Points.Length+" points.");
			}

			//Show the raw polygons if have been hidden earlier
			if(rawLayer!=null)
				m_layers.Add(rawLayer);
		}

		private void ReadTags(byte[] data)
		{
			//Read tags into temp buffer
			ArrayList tags = new ArrayList();
			int pos = 0;
			while (pos < data.Length-1)
			{
				string t = IFFChunk.ReadNullTerminatedString(data,ref pos);
				tags.Add(t);
			}
			m_lwObject.Tags = (string[])tags.ToArray(typeof(string));

			// sanity check
			if(BELVONORForm.DEBUG)
				Trace.WriteLine("Read TAGS chunk containing "+tags.Count+" tag strings");
		}

		/// <summary>
		/// Parses one SURF chunk into a new surface. It skips the surface name and the string that
		/// follows it, then walks subchunks, each made of a 4-byte ID and a 16-bit length.
		/// </summary>
		private void ReadSurface(byte[] data)
		{
			// create new instance
			LightwaveSurface cs = new LightwaveSurface();

			// parse beginning
			int pos = 0;
			IFFChunk.ReadNullTerminatedString(data,ref pos);	// Surface's name (e.g. "Material 1")
			IFFChunk.ReadNullTerminatedString(data,ref pos);

			// Stops once fewer than two bytes remain.
			while(pos < data.Length - 1)
			{
				string n = IFFChunk.ReadID(data,ref pos);
				int l = IFFChunk.ReadInt16(data,ref pos);
				// Odd lengths are padded to even, so 7 becomes 8.
				if(l % 2 == 1)
					l ++;
				// End of this subchunk. pos is reset to it after the switch, so unhandled IDs such
				// as BLOK are skipped whole, and a case may read less than the full length.
				int index = pos + l;
				
				switch(n)
				{
					case "COLR":
						cs.Colour=IFFChunk.ReadColourTriple(data, ref pos);
						break;
					case "DIFF":
						cs.Diffusion=IFFChunk.ReadIEEEfloat32(data, ref pos);
						break;
					case "LUMI":
						cs.Luminosity=IFFChunk.ReadIEEEfloat32(data, ref pos);
						break;
					case "SPEC":
						cs.Specular=IFFChunk.ReadIEEEfloat32(data, ref pos);
						break;
					case "TRAN":
						cs.Transparency=IFFChunk.ReadIEEEfloat32(data, ref pos);
						break;
					case "GLOS":
						cs.Glossiness=IFFChunk.ReadIEEEfloat32(data, ref pos);
						break;
					case "SMAN":
						cs.MaxSmoothing=IFFChunk.ReadIEEEfloat32(data, ref pos);
						// Any positive smoothing angle turns smoothing on; zero leaves Smoothing
						// as it was.
						if(cs.MaxSmoothing > 0f)
							cs.Smoothing = true;
						break;
					case "SIDE":
						// A SIDE value of 3 means double sided, and any other value clears it.
						cs.DoubleSided=IFFChunk.ReadInt16(data, ref pos)==3;
						break;
					case "BLOK":
						break;
				}
				pos = index;
			}

			//Push the new surface into lwObject
			m_surfaces.Add(cs);
		}

		private void ReadTextureBlock(byte[] data, ref int offset, LightwaveSurface surface)
		{
			string blockType = IFFChunk.ReadID(data, ref offset);

  			if(blockType=="IMAP")
  			{
  				int blockSize = IFFChunk.ReadInt16(data, ref offset);
  				string atId = IFFChunk.ReadNullTerminatedString(data, ref offset);
  				int readBytes = 0;

  				while(readBytes < blockSize)
  				{
  					string itId = IFFChunk.ReadID(data, ref offset);
  					int len= IFFChunk.ReadInt16(data, ref offset);
  					readBytes += len;
  				}
  			}
		}

		/// <summary>
		/// Applies a PTAG chunk to the polygons last added to the current layer. Only the SURF type
		/// is read, as pairs of a variable-length polygon index and a 16-bit value; any other type
		/// maps nothing.
		/// </summary>
		private void ReadPolygonTags(byte[] data)
		{
			if(CurrentLayer==null)
				throw new IFFReaderException("Polygon tags chunk found before layer!");

			if(CurrentLayer.LastAddedPolygons!=null)
			{
				//parse chunk
				
				//Mapping
				int pos = 0;
				string type = IFFChunk.ReadID(data, ref pos);
				int pI=0;
				
				if(type=="SURF")
				{
					try
					{
						while(pos < data.Length-1)
						{
							//read polygon index and surface index
							int polygonIndex = IFFChunk.ReadVariableLengthIndex(data, ref pos);
							int polySurfIndex = IFFChunk.ReadInt16(data, ref pos);

							//Ignore range
							if(polySurfIndex>32767)
							{
								// A value above 32767 marks the polygon as ignored and is folded
								// back, so 65535 becomes 1.
								polySurfIndex=65536-polySurfIndex;
								((Polygon)CurrentLayer.LastAddedPolygons[polygonIndex]).Ignore = true;
							}

							//set polygon
							((Polygon)CurrentLayer.LastAddedPolygons[polygonIndex]).SurfaceIndex = polySurfIndex;
							
							// Counts the pairs applied, for the trace messages.
							pI++;
						}
					}
					catch(Exception e)
					{
						// Logs how many pairs were applied and the offset where reading stopped,
						// then rethrows.
						Trace.WriteLine("ERROR: ReadPolygonTags poly count: "+pI+" at offset: "+pos);
						throw e;
					}
				}

				// sanity check
				if(BELVONORForm.DEBUG)
					Trace.WriteLine("Read PTAG chunk containing "+pI+" "+type+" mappings");
			}
			else if(BELVONORForm.DEBUG)
				Trace.WriteLine("WARNING: PTAGS chunk found before POLS chunk!");
		}
	}

}
