/*
 * Builds a LightwaveObject from the PNTS, POLS and SURF chunks of an LWOB file, all of which go
 * into one layer that CurrentLayer creates on first use. Points must come before polygons, because
 * POLS sizes its list from them and throws otherwise. EndVisit keeps that layer only if it has
 * polygons, supplies a default surface when none was read, and fills in the object counts.
 */
using System.Collections;
using System.Diagnostics;

using WELNEDEX.IO.IFF;
using WELNEDEX.Geometry;

namespace WELNEDEX.ThreeD.Lightwave
{
	/// <summary>
	/// A chunk visitor for reading Lightwave LWOB objects.
	/// </summary>
	public sealed class LWOBVisitor : IChunkVisitor
	{
		// Surface flags
		private const int FLAGS_DOUBLESIDED = 0x0100;
		/// <summary>
		/// Bits of a FLAG subchunk: 0x0100 means double sided and 0x0004 means smoothing.
		/// </summary>
		private const int FLAGS_SMOOTHING =   0x0004;

		private LightwaveObject m_lwObject = null;
		/// <summary>
		/// A single slot, since every chunk this visitor reads goes into layer 0.
		/// </summary>
		private LightwaveLayer[] m_layers = new LightwaveLayer[1];
		private ArrayList m_surfaces = new ArrayList(16);

		public LWOBVisitor()
		{
			m_lwObject = new LightwaveObject();
		}

		public ChunkReturn VisitChunk(IFFChunk chunk, string strId, int length)
		{
			ChunkReturn result = ChunkReturn.Skip;

			switch(strId)
			{
				case "PNTS":
					ReadPoints(chunk.GetData());
					result = ChunkReturn.ReadNextChunk;
					break;
				case "POLS":
					ReadPolygons(chunk.GetData());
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
		/// Reading CurrentLayer here creates the layer if no chunk did, so it is never null.
		/// </summary>
		public void EndVisit()
		{
			// sanity check
			if(CurrentLayer.Polygons != null)
				m_lwObject.Layers = m_layers;
			else
				m_lwObject.Layers = new LightwaveLayer[0];

			// validity checks
			if(m_surfaces.Count==0)
				m_surfaces.Add(new LightwaveSurface());
			
			//Populate lwObject II
			m_lwObject.Surfaces = (LightwaveSurface[])m_surfaces.ToArray(typeof(LightwaveSurface));
			if(m_lwObject.Layers!=null && m_lwObject.Layers.Length!=0)
			{
				if(m_lwObject.Layers[0].Polygons!=null)
					m_lwObject.ObjectInfo.NumPolygons=m_lwObject.Layers[0].Polygons.Length;
				// Points is set whenever the layer was kept, because polygons can only be read
				// once points exist.
				m_lwObject.ObjectInfo.NumPoints=m_lwObject.Layers[0].Points.Length;
			}
			m_lwObject.ObjectInfo.NumSurfaces=m_lwObject.Surfaces.Length;
			m_lwObject.ObjectInfo.NumLayers=m_lwObject.Layers.Length;
		}

		public ThreeDObject Get3DObject()
		{
			return m_lwObject;
		}

		private LightwaveLayer CurrentLayer
		{
			get
			{
				//Return the first layer
				if(m_layers[0]==null)
					m_layers[0] = new LightwaveLayer();
				return m_layers[0];
			}
		}
		
		private void ReadPoints(byte[] data)
		{
			// sanity check
			if(BELVONORForm.DEBUG)
				Trace.WriteLine("Read PNTS chunk containing "+(data.Length / 12)+" points");
			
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
			if(CurrentLayer.Points==null)
				throw new IFFReaderException("Points chunk not found before Polygons chunk!");
			
			// sanity check
			if(BELVONORForm.DEBUG)
				Trace.WriteLine("Guessing poly size array of: "+CurrentLayer.Points.Length);

			ArrayList pList = new ArrayList(CurrentLayer.Points.Length);

			int off = 0;
			while(off < data.Length)
			{
				// The low 14 bits are the vertex count, and the indices that follow are always
				// 16-bit.
				int n = IFFChunk.ReadInt16(data,ref off) & 0x3fff;
				int[] iArr = new int[n];
				for(int i = 0; i < n; i++)
				{
					int v = IFFChunk.ReadInt16(data,ref off);
					iArr[i]=v;
				}
				Polygon poly = new Polygon(iArr);
				pList.Add(poly);

				//Extract surface mapping
				int s = IFFChunk.ReadInt16(data,ref off);
				// After the indices comes a 1-based surface number. A value above 32767 stands for
				// a negative number and signals that detail polygons follow; 65535 maps to surface
				// 0, and 3 maps to 2.
				if(s>32767)
				{
					poly.SurfaceIndex = 65536-s-1;

					//skip optional detail polygons
					int dp = IFFChunk.ReadInt16(data,ref off);
					for(int i=0; i< dp; i++)
					{
						int numDetailPoints = IFFChunk.ReadInt16(data,ref off) & 0x3fff;
						// Each detail polygon is stepped over: 2 bytes per index plus a 2-byte
						// surface after its count, so 3 points skip 8 bytes.
						off += numDetailPoints * 2;	//indices (16bit)
						off += 2;	//Surface index (16bit)
					}
				}
				else
					poly.SurfaceIndex = s-1;
			}
			
			//Push polygons into zero layer
			CurrentLayer.RawPolygons = pList;

			// sanity check
			if(BELVONORForm.DEBUG)
				Trace.WriteLine("Read POLS chunk containing "+pList.Count+" polys");
		}

		/// <summary>
		/// Uses the same subchunk walk as LWO2, but only the name comes first, and the values are
		/// 16-bit integers divided by 255 (256 for GLOS); a DIFF of 255 gives 1.0 and a GLOS of 128
		/// gives 0.5.
		/// </summary>
		private void ReadSurface(byte[] data)
		{
			// create new instance
			LightwaveSurface cs = new LightwaveSurface();

			// parse beginning
			int pos = 0;
			IFFChunk.ReadNullTerminatedString(data,ref pos);	// Surface's name (e.g. "Material 1")

			while(pos < data.Length - 1)
			{
				string n = IFFChunk.ReadID(data,ref pos);
				int l = IFFChunk.ReadInt16(data,ref pos);
				if(l % 2 == 1)
					l ++;
				// Odd lengths are padded to even, and pos jumps to this end afterwards, so
				// unhandled IDs are skipped.
				int index = pos + l;
				
				switch(n)
				{
					case "COLR":
						cs.Colour=IFFChunk.ReadColourTripleByte(data, ref pos);
						break;
					case "DIFF":
						cs.Diffusion=IFFChunk.ReadInt16(data, ref pos) * 1.0f/255;
						break;
					case "LUMI":
						cs.Luminosity=IFFChunk.ReadInt16(data, ref pos) * 1.0f/255;
						break;
					case "SPEC":
						cs.Specular=IFFChunk.ReadInt16(data, ref pos) * 1.0f/255;
						break;
					case "TRAN":
						cs.Transparency=IFFChunk.ReadInt16(data, ref pos) * 1.0f/255;
						break;
					case "GLOS":
						cs.Glossiness=IFFChunk.ReadInt16(data, ref pos) / 256.0f;
						break;
					case "SMAN":
						cs.MaxSmoothing=IFFChunk.ReadIEEEfloat32(data, ref pos);
						break;
					case "FLAG":
						int flags=IFFChunk.ReadInt16(data, ref pos);
						// Flags of 0x0104 set both double sided and smoothing.
						cs.DoubleSided=((flags & FLAGS_DOUBLESIDED) > 0);
						cs.Smoothing=((flags & FLAGS_SMOOTHING) > 0);
						break;
				}

				pos = index;
			}

			//Push the new surface
			m_surfaces.Add(cs);
		}

		private void ReadTags(byte[] data)
		{
			// sanity check
			ArrayList tags = new ArrayList();
			int pos = 0;
			while (pos < data.Length-1)
			{
				string t = IFFChunk.ReadNullTerminatedString(data,ref pos);
				tags.Add(t);
			}
			m_lwObject.Tags = (string[])tags.ToArray(typeof(string));

			if(BELVONORForm.DEBUG)
				Trace.WriteLine("Read SRFS chunk containing "+tags.Count+" tag strings");
		}
	}
}
