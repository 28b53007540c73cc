/*
 * Accumulates, for one old vertex during a subdivision pass, the face points of the polygons
 * around it and the midpoints of its distinct edges, and holds the index of its moved position
 * once that is computed. Face points are stored as indices into the new-points list, and edge
 * midpoints as point values.
 */
using System;
using System.Collections;

using WELNEDEX.Geometry;

namespace WELNEDEX.ThreeD.Lightwave
{
	public sealed class PointInfo
	{
		public int FaceRefCount = 0;
		public int EdgePointCount = 0;
		/// <summary>
		/// Stays -1 until the moved vertex has been appended to the new-points list.
		/// </summary>
		public int NewVertexPointIndex = -1;
		private int[] m_facePointRefs = new int[4];
		private Point[] m_edgePoints = new Point[4];

		public void AddFacePointRef(int index)
		{
			//New buffer if full
			if(FaceRefCount==m_facePointRefs.Length)
			{
				// Buffers start at four entries and double when full: 4, 8, 16.
				int[] fArr = new int[FaceRefCount<<1];
				Array.Copy(m_facePointRefs,fArr,FaceRefCount);
				m_facePointRefs=fArr;
			}
			//Push index
			m_facePointRefs[FaceRefCount++] = index;
		}

		public void AddEdgePoint(Point edgePoint)
		{
			//New buffer if full
			if(EdgePointCount==m_edgePoints.Length)
			{
				Point[] fArr = new Point[EdgePointCount<<1];
				Array.Copy(m_edgePoints,fArr,EdgePointCount);
				m_edgePoints=fArr;
			}
			//Push index
			m_edgePoints[EdgePointCount++] = edgePoint;
		}

		/// <summary>
		/// Averages the adjacent face points
		/// </summary>
		public Point FacePointAverage(ArrayList points)
		{
		    // Mean of the referenced face points, each looked up in points by its stored index.
		    float weightAverage = 1f / FaceRefCount;
		    
			float xSum = 0f;
			float ySum = xSum;
			float zSum = xSum;

		    for (int i = 0; i < FaceRefCount; i++)
		    {
				Point point = (Point)points[m_facePointRefs[i]];

				xSum += point.X;
				ySum += point.Y;
				zSum += point.Z;
		    }
		    xSum *= weightAverage;
		    ySum *= weightAverage;
		    zSum *= weightAverage;

			return new Point(xSum,ySum,zSum);
		}

		/// <summary>
		/// Averages the adjacent edge points with twice the weight.
		/// </summary>
		public Point EdgePointAverage2R(ArrayList points)
		{
			// The weight is 2 / EdgePointCount, so the result is twice the mean midpoint;
			// midpoints summing to (4, 0, 0) over 4 edges give (2, 0, 0).
			float weightAverage = 1f / EdgePointCount * 2f;
				    
			float xSum = 0f;
			float ySum = xSum;
			float zSum = xSum;

		    for (int i = 0; i < EdgePointCount; i++)
		    {
				Point point = m_edgePoints[i];
				xSum += point.X;
				ySum += point.Y;
				zSum += point.Z;
		    }
		    xSum *= weightAverage;
		    ySum *= weightAverage;
		    zSum *= weightAverage;

			return new Point(xSum,ySum,zSum);
		}
	}
}
