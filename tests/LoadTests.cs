/*
 * Checks how LightWave objects are read: counts, surface flags, patch subdivision, normal
 * smoothing, centring and scaling, 3D Studio chunks and malformed files. Lwo writes small
 * big-endian LWO2 files to the temp folder, so a test can shape the points, polygons, surface tags
 * and chunk order itself.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using WELNEDEX.Geometry;
using WELNEDEX.IO.IFF;
using Chunk = WELNEDEX.IO.TDStudio.Chunk;
using WELNEDEX.Services;
using WELNEDEX.ThreeD;
using WELNEDEX.ThreeD.Lightwave;
using Xunit;

namespace BELVONOR.Tests
{
	/// <summary>
	/// Reading objects as LoadFile joins IFFReader and the visitors.
	/// </summary>
	public class LoadTests
	{
		/// <summary>
		/// The form type returned by open picks the visitor: LWOB for "LWOB", LWO2 for any other
		/// type; parse then walks the chunks through it.
		/// </summary>
		static LightwaveObject Read(string file)
		{
			IFFReader reader = new IFFReader(file);
			string type = reader.open();
			IChunkVisitor visitor = type == "LWOB" ? (IChunkVisitor)new LWOBVisitor() : new LWO2Visitor();
			reader.parse(visitor);
			return (LightwaveObject)visitor.Get3DObject();
		}

		static int[] Surfaces(LightwaveLayer layer)
		{
			return layer.Polygons.Select(p => p.SurfaceIndex).ToArray();
		}

		[Fact]
		public void Lwo2LayersKeepTheirPolygonsAndSurfaces()
		{
			LightwaveObject lwo = Read(Gui.Data("twolayer.lwo"));
			ObjectInfo info = lwo.ObjectInfo;
			// Two layers: the first has six polygons on surface 0, the second has five on surface
			// 1.
			Assert.Equal(new[] { 2, 13, 11, 2 }, new[] { info.NumLayers, info.NumPoints, info.NumPolygons, info.NumSurfaces });
			Assert.Equal(new[] { 0, 0, 0, 0, 0, 0 }, Surfaces(lwo.Layers[0]));
			Assert.Equal(new[] { 1, 1, 1, 1, 1 }, Surfaces(lwo.Layers[1]));
			Assert.Equal(1.5f, lwo.Surfaces[1].MaxSmoothing, 3);
			Assert.True(lwo.Surfaces[1].Smoothing);

			// A layer given only RawPolygons still prints them, as a count followed by point
			// indexes.
			LightwaveLayer unread = new LightwaveLayer { RawPolygons = new ArrayList { new Polygon(new[] { 0, 1 }) } };
			Assert.Contains("Polygon (2 points): 0, 1", unread.ToString());

			// a surface whose source name runs to the end of its chunk
			Assert.Single(Read(Lwo.Write(Lwo.Form(Lwo.Layer(), Lwo.Points(0, 0, 0), Lwo.Chunk("SURF", Encoding.ASCII.GetBytes("One\0Tw"))))).Surfaces);
		}

		[Fact]
		public void LwobSurfacesCountFromOneAndKeepTheirFlags()
		{
			LightwaveObject lwo = Read(Gui.Data("lwobcube.lwo"));
			ObjectInfo info = lwo.ObjectInfo;
			Assert.Equal(new[] { 1, 8, 6, 2 }, new[] { info.NumLayers, info.NumPoints, info.NumPolygons, info.NumSurfaces });
			// LWOB polygons name surfaces from one, so the 0 and 1 here show that the reader
			// shifts them down.
			Assert.Equal(new[] { 0, 1, 0, 1, 0, 1 }, Surfaces(lwo.Layers[0]));
			Assert.True(lwo.Surfaces.All(s => s.DoubleSided && s.Smoothing));
			Assert.Equal(30, (int)Math.Round(lwo.Surfaces[1].Colour.Red * 255));

			// A FORM of length 4 holds only its type, so there are no chunks and no layers.
			LightwaveObject empty = Read(Lwo.Write(Encoding.ASCII.GetBytes("FORM\0\0\0\u0004LWOB")));
			Assert.Equal(0, empty.ObjectInfo.NumLayers);
		}

		[Fact]
		public void PatchesAreSubdividedAtTheChosenLevel()
		{
			// PropertiesService.Instance is shared by all tests, so the end of this test puts
			// Subpatch on and level 1 back.
			PropertiesService.Instance.Subpatch = true;
			PropertiesService.Instance.PatchLevel = 1;
			// With n = 2^level segments per cube edge there are 6n² + 2 points and 6n² quads: n =
			// 2 gives 26 and 24, and n = 4 gives 98 and 96.
			Assert.Equal(new[] { 26, 24 }, Counts(Read(Gui.Data("patchcube.lwo"))));
			PropertiesService.Instance.PatchLevel = 2;
			Assert.Equal(new[] { 98, 96 }, Counts(Read(Gui.Data("patchcube.lwo"))));
			PropertiesService.Instance.Subpatch = false;
			Assert.Equal(new[] { 8, 6 }, Counts(Read(Gui.Data("patchcube.lwo"))));
			PropertiesService.Instance.Subpatch = true;
			PropertiesService.Instance.PatchLevel = 1;
		}

		static int[] Counts(LightwaveObject lwo)
		{
			return new[] { lwo.ObjectInfo.NumPoints, lwo.ObjectInfo.NumPolygons };
		}

		[Fact]
		public void VertexNormalsAreSmoothedWithinASurfaceOnly()
		{
			// two quads folded 45 degrees along a shared edge (points 1 and 2)
			float[] points = { -1, 0, 0, 0, 0, 0, 0, 1, 0, -1, 1, 0, 1, 0, -1, 1, 1, -1 };
			// Facet normals taken from the first three corners are (0,0,1) and (1,0,1), up to
			// scale.
			int[][] quads = { new[] { 0, 1, 2, 3 }, new[] { 1, 4, 5, 2 } };

			Point[] same = Normals(Lwo.Object(points, quads, new[] { 0, 0 }));
			Point[] apart = Normals(Lwo.Object(points, quads, new[] { 0, 1 }));

			Assert.Equal(1f, Math.Abs(same[0].Z) / Length(same[0]), 3);		// a point of its own
			Assert.True(Math.Abs(same[1].X) > 0.1f, "shared point smoothed: " + same[1]);
			// On different surfaces point 1 keeps the first quad's facet normal, so its X and Y
			// stay zero.
			Assert.Equal(0f, apart[1].X, 3);
			Assert.Equal(0f, apart[1].Y, 3);

			// the second quad folded back almost onto the first: too sharp to smooth
			float[] sharp = (float[])points.Clone();
			// Points 4 and 5 move to x = -1, z = -0.2, which turns the second normal to about
			// (0.2, 0, -1), some 169 degrees from the first.
			sharp[12] = sharp[15] = -1;
			sharp[14] = sharp[17] = -0.2f;
			Assert.Equal(0f, Normals(Lwo.Object(sharp, quads, new[] { 0, 0 }))[1].X, 3);
		}

		/// <summary>
		/// Index 1 of the first polygon's vertex normals stands for point 1, that polygon's second
		/// corner.
		/// </summary>
		static Point[] Normals(string file)
		{
			LightwaveObject lwo = Read(file);
			lwo.CentreAndScale();
			lwo.CalculateFacetNormals();
			lwo.CalculateVertexNormals();
			return lwo.Layers[0].Polygons[0].VertexNormals;
		}

		static float Length(Point p)
		{
			return (float)Math.Sqrt(p.X * p.X + p.Y * p.Y + p.Z * p.Z);
		}

		[Fact]
		public void ObjectsAreCentredAndScaledWhereverTheyLie()
		{
			Gui.Fresh();
			float[] cube = { -1, -1, -1, 1, -1, -1, 1, 1, -1, -1, 1, -1, -1, -1, 1, 1, -1, 1, 1, 1, 1, -1, 1, 1 };
			// Only two faces, but together they use all eight points.
			int[][] quads = { new[] { 3, 2, 1, 0 }, new[] { 5, 6, 7, 4 } };
			float[] away = cube.Select(c => c + 10).ToArray();
			Assert.Equal(Centred(cube, quads), Centred(away, quads));
			// The half-width of 1 becomes 22.5 after scaling.
			Assert.Equal(22.5f, Centred(away, quads).Max());
		}

		static float[] Centred(float[] points, int[][] polygons)
		{
			LightwaveObject lwo = Read(Lwo.Object(points, polygons, new[] { 0, 0 }));
			lwo.CentreAndScale();
			return lwo.Layers[0].Points.SelectMany(p => new[] { p.X, p.Y, p.Z }).ToArray();
		}

		[Fact]
		public void StudioChunksFollowEachOtherWithoutPadding()
		{
			// a chunk of three bytes, then the main chunk
			string file = Lwo.Write(new byte[] { 0x02, 0x00, 3, 0, 0, 0, 1, 2, 3, 0x4D, 0x4D, 0, 0, 0, 0 });
			// Chunks here have a little-endian two-byte id and a four-byte length that counts data
			// only; the next header starts right after the third data byte.
			using (FileStream stream = File.OpenRead(file))
			{
				Assert.Equal(new byte[] { 1, 2, 3 }, new Chunk(stream).GetData());
				Assert.Equal(Chunk.PRIMARY, (ushort)new Chunk(stream).GetID());
			}
		}

		[Fact]
		public void MalformedFilesAreRefused()
		{
			IFFReaderException notIff = Assert.Throws<IFFReaderException>(() => Read(Gui.Data("notiff.lwo")));
			Assert.Equal("File is not in expected format!", notIff.Message);

			// PNTS comes before LAYR, so the points have no layer to go to.
			string pointsFirst = Lwo.Write(Lwo.Form(Lwo.Points(0, 0, 0, 1, 0, 0, 0, 1, 0), Lwo.Layer()));
			IFFReaderException noLayer = Assert.Throws<IFFReaderException>(() => Read(pointsFirst));
			Assert.Equal("Points chunk found before layer!", noLayer.Message);
		}
	}

	/// <summary>
	/// Writes small LWO2 files.
	/// </summary>
	static class Lwo
	{
		/// <summary>
		/// POLS holds type FACE, then for each polygon a 16-bit corner count and 16-bit point
		/// indexes; PTAG of type SURF pairs each polygon index with a surface.
		/// </summary>
		public static string Object(float[] points, int[][] polygons, int[] surfaces)
		{
			MemoryStream pols = new MemoryStream();
			pols.Write(Encoding.ASCII.GetBytes("FACE"), 0, 4);
			foreach (int[] polygon in polygons)
			{
				Short(pols, polygon.Length);
				foreach (int v in polygon)
					Short(pols, v);
			}
			MemoryStream ptag = new MemoryStream();
			ptag.Write(Encoding.ASCII.GetBytes("SURF"), 0, 4);
			for (int i = 0; i < surfaces.Length; i++)
			{
				Short(ptag, i);
				Short(ptag, surfaces[i]);
			}
			return Write(Form(Layer(), Points(points), Chunk("POLS", pols.ToArray()), Chunk("PTAG", ptag.ToArray()),
				Surface("One"), Surface("Two")));
		}

		static byte[] Surface(string name)
		{
			MemoryStream surf = new MemoryStream();
			// The name, a NUL and a pad byte, then an empty source name and its pad: six bytes for
			// the three-letter names used here.
			surf.Write(Encoding.ASCII.GetBytes(name + "\0\0\0"), 0, 6);
			surf.Write(Encoding.ASCII.GetBytes("SMAN"), 0, 4);
			Short(surf, 4);
			Float(surf, 1.5f);
			return Chunk("SURF", surf.ToArray());
		}

		public static byte[] Layer()
		{
			return Chunk("LAYR", new byte[18]);
		}

		public static byte[] Points(params float[] xyz)
		{
			MemoryStream data = new MemoryStream();
			foreach (float f in xyz)
				Float(data, f);
			return Chunk("PNTS", data.ToArray());
		}

		public static byte[] Form(params byte[][] chunks)
		{
			MemoryStream body = new MemoryStream();
			body.Write(Encoding.ASCII.GetBytes("LWO2"), 0, 4);
			foreach (byte[] chunk in chunks)
				body.Write(chunk, 0, chunk.Length);
			return Chunk("FORM", body.ToArray());
		}

		public static byte[] Chunk(string id, byte[] data)
		{
			MemoryStream chunk = new MemoryStream();
			chunk.Write(Encoding.ASCII.GetBytes(id), 0, 4);
			// The four-byte big-endian length goes out as two shorts, high half first: 70000
			// becomes 0x0001, 0x1170.
			Short(chunk, data.Length >> 16);
			Short(chunk, data.Length);
			chunk.Write(data, 0, data.Length);
			return chunk.ToArray();
		}

		static void Short(Stream s, int value)
		{
			s.WriteByte((byte)(value >> 8));
			s.WriteByte((byte)value);
		}

		static void Float(Stream s, float value)
		{
			byte[] b = BitConverter.GetBytes(value);
			// Reversing BitConverter's bytes gives big-endian order on a little-endian host.
			Array.Reverse(b);
			s.Write(b, 0, 4);
		}

		public static string Write(byte[] data)
		{
			// A fresh name on each call keeps the tests' files apart.
			string file = Path.Combine(Path.GetTempPath(), "belvonor-" + Guid.NewGuid().ToString("N") + ".lwo");
			File.WriteAllBytes(file, data);
			return file;
		}
	}
}
