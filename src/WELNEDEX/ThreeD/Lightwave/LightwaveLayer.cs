/*
 * Holds one layer's point array and its polygon lists while they are built, then turns a list into
 * an array the first time Polygons is read. Setting either list also records it as the most
 * recently added one. Once Polygons has built its array, the source list is released, and later
 * assignments to either list are no longer reflected in Polygons.
 */
using System;
using System.Collections;
using System.Text;
using WELNEDEX.Geometry;


namespace WELNEDEX.ThreeD.Lightwave
{
	public sealed class LightwaveLayer
	{
		//
		// Properties
		//

		public Polygon[] Polygons
		{
			get
			{
				if (m_polygons == null)		// Convert ArrayList to array
				{
					if (m_rawPolys != null || m_subPatchPolys != null)
					{
						// Sub-patch polygons take priority over raw ones when both are set. The
						// chosen list is then nulled, so its own getter returns null from then on.
						if (m_subPatchPolys != null)
						{
							m_polygons = (Polygon[])m_subPatchPolys.ToArray(typeof(Polygon));
							m_subPatchPolys = null;
						}
						else
						{
							m_polygons = (Polygon[])m_rawPolys.ToArray(typeof(Polygon));
							m_rawPolys = null;
						}
					}
				}
				
				return m_polygons;
			}
		}


		public ArrayList SubPatchPolygons
		{
			set
			{
				m_subPatchPolys = value;
				m_lastPolys = value;
			}

			get
			{
				return m_subPatchPolys;
			}
		}
		

		public ArrayList RawPolygons
		{
			set
			{
				m_rawPolys = value;
				m_lastPolys = value;
			}
			
			get
			{
				return m_rawPolys;
			}
		}


		public ArrayList LastAddedPolygons
		{
			get
			{
				return m_lastPolys;
			}
		}


		public Point[] Points
		{
			get
			{
				return m_points;
			}
			
			set
			{
				m_points = value;
			}
		}
		
		
		public override string ToString()
		{
			StringBuilder 	output = new StringBuilder(256);
			
			output.Append(" Points:\n");
			foreach (Point p in m_points)
			{
				output.Append("\t").Append(p.ToString()).Append("\n");
			}
			
			output.Append("Polygons:\n");
			foreach (Polygon p in Polygons)
			{
				output.Append("\t").Append(p.ToString()).Append("\n");
			}
			
			return output.ToString();
		}

		//
		// Member Variables
		//

		private ArrayList		m_rawPolys		= null;
		private ArrayList		m_subPatchPolys	= null;
		private ArrayList		m_lastPolys		= null;
		private Polygon[]		m_polygons		= null;
		/// <summary>
		/// Starts as an empty array rather than null, so ToString can loop over points before any
		/// have been assigned.
		/// </summary>
		private Point[]			m_points		= new Point[0];
	}	// LightwaveLayer

}	// WELNEDEX.ThreeD.Lightwave
