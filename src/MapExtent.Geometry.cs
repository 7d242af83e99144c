namespace Welririx.GIS
{
	using System;
	using System.Xml;
	using System.Text;
	using System.IO;
    using System.Collections.Generic;

	/// <summary>
    /// MapExtent Class. Used to represent an extent in the Map world coordinate system.
	/// </summary>
	public partial class MapExtent
	{
        /// <summary>
        /// A MapPoint that represents the lower-left most corner of the (min,min->max,max) extent.
        /// </summary>
        public MapPoint Min
        {
            get
            {
                return (Minima);
            }

            set
            {
                Minima = value;
            }
        }

        /// <summary>
        /// A MapPoint that represents the upper-rightmost corner of the (min,min->max,max) extent.
        /// </summary>
        public MapPoint Max
        {
            get
            {
                return (Maxima);
            }

            set
            {
                Maxima = value;
            }
        }

        /// <summary>
        /// Has the extent been set with valid values? 
        /// </summary>
		public bool IsSet
        {
            get
            {
                // An extent counts as set only when both Min.X and Max.X differ from 0. An extent
                // whose left or right edge lies exactly on X = 0 therefore reads as unset, and
                // CheckIfSetAndInitialize would overwrite it.
                bool bSet = (Min.X != 0 && Max.X != 0);

                return (bSet);
            }
        }

        /// <summary>
        /// Is the extent valid (min < max)?
        /// </summary>
        public bool IsValid
        {
            get
            {
                bool bIsValid = false;

                // The comparisons are strict, so a zero-width or zero-height extent is not valid.
                // One example is an extent built from a single point with radius 0.
                if( Min.X < Max.X && Min.Y < Max.Y )
                {
                    bIsValid = true;
                }

                return ( bIsValid );
            }
        }

        /// <summary>
        /// Initializes the extent so that p_oPoint is centered in the extent requested,
        /// with p_iRadiusAroundMarker distance from the center point on the four sides of the extent.
        /// If the point is null or not valid, this method does not initialize the extent.
        /// </summary>
        /// <param name="p_oPoint">MapPoint used to determine the center location.</param>
        /// <param name="p_iRadiusAroundMarker">Radius distance in world coordinates used to create the extent.</param>
        public void Initialize(MapPoint p_oPoint, double p_iRadiusAroundMarker)
        {
            // A null or invalid point leaves every corner unchanged. Example: point (100, 200)
            // with radius 50 gives (50, 150) to (150, 250).
            if (p_oPoint != null && p_oPoint.IsValid)
            {
                Min.X = p_oPoint.X - p_iRadiusAroundMarker;
                Min.Y = p_oPoint.Y - p_iRadiusAroundMarker;
                Max.X = p_oPoint.X + p_iRadiusAroundMarker;
                Max.Y = p_oPoint.Y + p_iRadiusAroundMarker;
            }
        }

        /// <summary>
        /// If the extent has been not been set, this method initializes it so that 
        /// p_oPoint is centered in the extent requested, with p_iRadiusAroundMarker 
        /// distance from the center point on the four sides of the extent.
        /// </summary>
        /// <param name="p_oPoint">MapPoint used to determine the center location.</param>
        /// <param name="p_iRadiusAroundMarker">Radius distance in world coordinates used to create the extent.</param>
        public void CheckIfSetAndInitialize ( MapPoint p_oPoint, double p_iRadiusAroundMarker )
        {
            // Only an unset extent is seeded. Once it is set, later calls keep the existing
            // corners.
            if ( ! IsSet )
            {
                Initialize ( p_oPoint, p_iRadiusAroundMarker );
            }
        }

        /// <summary>
        /// Includes the extent of the list of MapPoint objects in the extent. The default extent of each MapPoint
        /// is 500 and the extent of the list of points is 20.
        /// </summary>
        /// <param name="p_Points">The list of MapPoints to include in the extent calculation.</param>
        public void IncludePoints(IList<MapPoint> p_Points)
        {
            // By default each point seeds a box 500 units out on every side. Points outside the
            // current box push the edge 20 units past themselves.
            IncludePoints(p_Points, 500, 20 );
        }

        /// <summary>
        /// Gets a MapPoint representative of the center of the extent.
        /// </summary>
        /// <returns>A MapPoint representing the center of the extent.</returns>
        public MapPoint GetCenter()
        {
            // Example: (0, 0) to (10, 20) gives the center (5, 10).
            MapPoint oMapPoint = new MapPoint((Min.X + Max.X) / 2, (Min.Y + Max.Y) / 2);

            return (oMapPoint);
        }

        /// <summary>
        /// Includes the extent of the list of MapPoint objects in the extent.
        /// </summary>
        /// <param name="p_Points">The list of MapPoints to include in the extent calculation.</param>
        /// <param name="p_iRadiusAroundMarker">The default extent of each MapPoint.</param>
        /// <param name="p_iMarkerEdgeDistance">The extent of the list of points.</param>
        public void IncludePoints(IList<MapPoint> p_Points, double p_iRadiusAroundMarker, double p_iMarkerEdgeDistance)
        {
            // A null or empty list leaves the extent untouched.
            if (p_Points != null && p_Points.Count > 0)
            {
                // loop through and find first valid point ...
                foreach (MapPoint oPoint in p_Points)
                {
                    if (oPoint != null && oPoint.IsValid)
                    {
                        // Only the first valid point is used to seed, and only if the extent is
                        // not already set. The loop stops after that point either way.
                        CheckIfSetAndInitialize(oPoint, p_iRadiusAroundMarker);
                        break;
                    }
                }

                // This second pass grows the box. An edge moves only for a point outside the
                // current bounds, and then to p_iMarkerEdgeDistance beyond that point, so a point
                // inside the seeded radius changes nothing. Example: a first point (1000, 1000)
                // with radius 500 gives X 500..1500, and a later point at X 1600 then sets Max.X
                // to 1620.
                foreach (MapPoint oPoint in p_Points)
                {
                    if (oPoint != null && oPoint.IsValid)
                    {
                        if (oPoint.X < Min.X)
                        {
                            Min.X = oPoint.X - p_iMarkerEdgeDistance;
                        }

                        if (oPoint.Y < Min.Y)
                        {
                            Min.Y = oPoint.Y - p_iMarkerEdgeDistance;
                        }

                        if (oPoint.X > Max.X)
                        {
                            Max.X = oPoint.X + p_iMarkerEdgeDistance;
                        }

                        if (oPoint.Y > Max.Y)
                        {
                            Max.Y = oPoint.Y + p_iMarkerEdgeDistance;
                        }
                    }
                }
            }
        }
		
	/// <summary>
	/// Returns the maximum (of width or of height).
	/// </summary>
	/// <returns></returns>
	public double GetMaxOfWidthHeight()
	{
		double dMax = 0;
						
		double dWidth = this.Max.X - Min.X;				
		double dHeight = this.Max.Y - this.Min.Y;		

		// Width and height can be negative on an inverted extent. The larger of the two is
		// returned as is.
		dMax = (dWidth > dHeight) ? dWidth : dHeight;					

		return (dMax);
	}

/// <summary>
	/// Gets the tile size in world coordinates for the zoom level provided.
	/// </summary>
	/// <param name="p_iZoomLevel">The zoom level to calculate the tile size for.</param>
	/// <returns></returns>
	public double GetTileSize(int p_iZoomLevel)
	{
		double dSize = 0;

		try
		{			
			double dLongestAxis = this.GetMaxOfWidthHeight();

			// Each zoom level halves the tile side. Example: a longest axis of 1000 at zoom 2
			// gives 1000 / 4 = 250.
			int iPower = (int)Math.Pow(2, p_iZoomLevel);

			dSize = (dLongestAxis / iPower);
		}
		catch(Exception p_oException)
		{
			MapUtils.ThrowException("Exception in GetTileSize ", p_oException);
		}

		return (dSize);
	}
	/// <summary>
	/// Returns the image extent for the image at the row,col percentages.
	/// </summary>
	/// <param name="p_iZoomLevel">The zoom level.</param>
	/// <param name="p_iRow">The row percentile (not pixel).</param>
	/// <param name="p_iCol">The col percentile (not pixel).</param>
	/// <returns></returns>
	public MapExtent GetTileImageExtent(int p_iZoomLevel, int p_iRow, int p_iCol)
	{
		MapExtent oExtent = new MapExtent();

		double dSize = GetTileSize(p_iZoomLevel);

		// Columns count right from Min.X and rows count down from Max.Y, so row 0 is the top row.
		// Max.X and Min.Y are derived from the values set just before them, so this order must
		// stay. Example: Min.X 0, Max.Y 1000, tile 250, row 1, col 2 gives X 500..750 and Y
		// 500..750.
		oExtent.Min.X = Min.X + (p_iCol * dSize);
        oExtent.Max.Y = Max.Y - (p_iRow * dSize);
        oExtent.Max.X = oExtent.Min.X + dSize;
        oExtent.Min.Y = oExtent.Max.Y - dSize;

		return (oExtent);
	}
	/// <summary>
	/// Returns true if the given source extent intersects with this extent.
    /// Must check against all points of an extent - source extents may only contact this extent
    /// as just lines or a point, or could be fully contained...
	/// </summary>
	/// <param name="p_oTargetExtent">The possible intersecting extent.</param>
	/// <returns></returns>
	public bool Intersects(MapExtent p_oTargetExtent)
	{
		// The corner tests run first, then full containment in either direction, then the general
		// overlap test. Edges that only touch count as intersecting because Contains compares
		// inclusively.
		bool bReturn = false;
		
	    if (!bReturn)
        {
            bReturn = this.Contains(p_oTargetExtent.Min);
        }

	    if (!bReturn)
        {
            bReturn = this.Contains(new MapPoint(p_oTargetExtent.Min.X, p_oTargetExtent.Max.Y));
        }

	    if (!bReturn)
        {
            bReturn = this.Contains(p_oTargetExtent.Max);
        }

	    if (!bReturn)
        {
            bReturn = this.Contains(new MapPoint(p_oTargetExtent.Max.X, p_oTargetExtent.Min.Y));
        }

	    if (!bReturn)
        {
            bReturn = p_oTargetExtent.Contains(this.Min);
        }

	    if (!bReturn)
        {
            bReturn = p_oTargetExtent.Contains(new MapPoint(this.Min.X, this.Max.Y));
        }

	    if (!bReturn)
        {
            bReturn = p_oTargetExtent.Contains(this.Max);
        }

	    if (!bReturn)
        {
            bReturn = p_oTargetExtent.Contains(new MapPoint(this.Max.X, this.Min.Y));
        }

		if (!bReturn)
		{
			bReturn = this.Contains(p_oTargetExtent);
		}
		
		if ( ! bReturn )
		{
			bReturn = p_oTargetExtent.Contains(this);
		}

		if ( ! bReturn )
		{
			// crossing like a plus sign: no corner lies inside the other extent
			bReturn = this.Min.X <= p_oTargetExtent.Max.X && p_oTargetExtent.Min.X <= this.Max.X && this.Min.Y <= p_oTargetExtent.Max.Y && p_oTargetExtent.Min.Y <= this.Max.Y;
		}
		
		return (bReturn);
	}
	/// <summary>
	/// Returns true if a destination extent contains a source point.
	/// </summary>
	/// <param name="p_oPoint">The source point.</param>
	/// <returns></returns>
	public bool Contains(MapPoint p_oPoint)
	{
		bool bContains = false;       
        
		// The comparisons are inclusive on all four sides, so points on the boundary are inside.
		bContains = (p_oPoint.X >= Min.X && p_oPoint.X <= Max.X && 
            p_oPoint.Y >= Min.Y && p_oPoint.Y <= Max.Y);
       
        return(bContains);
	}
	/// <summary>
	/// Returns true if a destination extent contains another extent.
	/// </summary>
	/// <param name="p_oTargetExtent"></param>
	/// <returns></returns>
    public bool Contains(MapExtent p_oTargetExtent)
	{
		bool bContains = false;

        // The comparisons are inclusive, so an extent always contains itself.
        bContains = ( p_oTargetExtent.Min.X >= Min.X && p_oTargetExtent.Max.X <= Max.X &&
            p_oTargetExtent.Min.Y >= Min.Y && p_oTargetExtent.Max.Y <= Max.Y );	
        
		return (bContains);
	}
	/// <summary>
	/// Returns a copy of this extent made square by growing the shorter axis to the length
	/// of the longer axis (the height grows downwards from the max y, the width grows to the
	/// right from the min x).
	/// </summary>
	/// <returns></returns>
	public MapExtent GetEqualAspectRatioExtent()
    {
    
        // This works on a copy, so this extent is never changed. Example: (0, 0) to (200, 100)
        // becomes (0, -100) to (200, 100).
        MapExtent oExtent = new MapExtent(Min.X, Min.Y, Max.X,Max.Y);

        double dWidth = oExtent.Max.X - oExtent.Min.X;
        double dHeight = oExtent.Max.Y - oExtent.Min.Y;

        // equalize the extent's min-max x-width with the min-max y-height.
        // we do this because we want the extent to be able to equally divide itself
        // in half, then again in half (a quad-tree) for each zoom level.  
        // Because this extent is a square once the width and the height match,
        // the extent geometry's center-point becomes a center point of a 4 quadrant tree.
        if (dWidth > dHeight)
            oExtent.Min.Y = oExtent.Max.Y - dWidth;
        else
            if (dHeight > dWidth)
            {
                oExtent.Max.X = oExtent.Min.X + dHeight;
            }
			
        return(oExtent);
	}
	}
}
