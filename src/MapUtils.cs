/*
 * Static helpers used around map tile generation: error results, wildcard key matching, polygon
 * and line geometry, tile cache paths and cleanup, and locating properties of GIS components. Most
 * helpers stand alone. GetCenterOfGravity falls back on IsInsidePolygon, GetTileImagePath joins
 * the outputs of GetTileImageDirectory and GetTileImageName, and Distances is built on the
 * Pairwise extension. DeleteFiles takes a size threshold such as the one GetEmptyImageSize
 * returns.
 */
using System;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Collections.Generic;
namespace Welririx.GIS
{
	public static class MapUtils
	{
		/// <summary>
		/// No space is added between p_Text and "in", so the caller's text should end with one; the
		/// exception's ToString adds its type and stack trace.
		/// </summary>
		public static string GetExceptionString(string p_Text, string  p_Method, Exception p_Ex)
		{
			string sResult = p_Text + "in " + p_Method + ". Message: " + p_Ex.ToString();
			return sResult;
		}
		
		/// <summary>
		/// Both overloads send the message to the Trace listeners and return an Exception-coded
		/// result with Error severity.
		/// </summary>
		public static MapResult GetErrorResult(string p_sMethod,string p_sMessage)
		{
			string sMessage = string.Format("Error in {0}. {1}",p_sMethod,p_sMessage);
			Trace.WriteLine(sMessage);
			return new MapResult(MapResultCodes.Exception,MapResultSeverity.Error,sMessage);
		}

		public static MapResult GetErrorResult(string p_sMethod, Exception ex)
		{
			string sMessage = MapUtils.GetExceptionString("Error ",p_sMethod,ex);
			Trace.WriteLine(sMessage);
			return new MapResult(MapResultCodes.Exception, MapResultSeverity.Error, sMessage);
		}

        /// <summary>
        /// The list is split on commas only and the pieces are not trimmed, so in "a, b" the second
        /// item is " b" and matches "b" only through a wildcard.
        /// </summary>
        public static bool ListContains(string p_sList,string p_sItem)
        {
            return p_sList.Split(',').Any(n => KeyValueMatch(p_sItem, n));
        }

        /// <summary>
        /// Comparison ignores case. A side that is exactly "*" matches anything, and a side ending
        /// in "*" matches when its remaining text occurs anywhere in the other side, not only at
        /// its start. Example: key "road*" and value "MainRoad" give true because "road" occurs
        /// inside "mainroad". A null or empty side gives false.
        /// </summary>
        public static bool KeyValueMatch(string p_sKey, string p_sValue)
        {
            bool bResult = false;
            if (HasValue(p_sKey) && HasValue(p_sValue))
            {
                p_sKey = p_sKey.ToLower();
                p_sValue = p_sValue.ToLower();

                if (p_sKey == "*" || p_sValue == "*")
                {
                    bResult = true;
                }

                if (bResult == false && p_sKey.EndsWith("*"))
                {
                    p_sKey = p_sKey.Substring(0, p_sKey.Length - 1);
                    bResult = p_sValue.IndexOf(p_sKey) >= 0;
                }

                if (bResult == false && p_sValue.EndsWith("*"))
                {
                    p_sValue = p_sValue.Substring(0, p_sValue.Length - 1);
                    bResult = p_sKey.IndexOf(p_sValue) >= 0;
                }
                if (bResult == false)
                {
                    bResult = p_sValue == p_sKey;
                }
            }
            return bResult;
        }

        public static MapPoint GetCenter(List<MapPoint> p_oPoints)
		{
			MapPoint oCenter = new MapPoint();
		
			return oCenter;
		}

		/// <summary>
		/// Null gives false. A string counts when it is non-empty. A generic type is read through a
		/// Count property found by reflection. Any other type throws.
		/// </summary>
		public static bool HasValue(object p_oValue)
		{
			bool bResult = false;
			if (p_oValue != null)
			{
                if (p_oValue is string)
                {
                    bResult = p_oValue.ToString().Length > 0;
                }
                else if (p_oValue.GetType().IsGenericType)
                {
                    object oCount = p_oValue.GetType().GetProperty("Count").GetValue(p_oValue, null);
                    if (oCount != null)
                    {
                        bResult = (int)oCount > 0;
                    }
                }
                else
                {
                    throw new Exception(p_oValue.GetType().FullName + " type is not supported in method HasValue()");
                }
			}
			return bResult ;
		}

		/// <summary>
		/// A key is valid when its text is non-empty and, if it parses as a number in the current
		/// culture, the number is greater than 1. So "2" and "abc" are valid, while "1", "0" and
		/// "-5" are not.
		/// </summary>
		public static bool ValidKey(object p_oKey)
		{
			bool bResult = false;
			if (p_oKey != null)
			{
				string sKey = p_oKey.ToString();
				if (sKey.Length > 0)
				{
					bResult = true;
					double dbl = 0 ;
					bool bNum = Double.TryParse(sKey,out dbl);
					if (bNum)
					{
						bResult = dbl > 1;
					}
				}
			}
			return bResult;
		}
		/// <summary>
		/// Null or fewer than two vertices give a default point. Two vertices give their midpoint,
		/// and more give the vertex at index Count/2: index 2 for both four and five vertices.
		/// </summary>
		public static MapPoint GetCenterOfLine(List<MapPoint> p_oVertices)
		{
			MapPoint pt = new  MapPoint();
			if (p_oVertices != null)
			{
				if (p_oVertices.Count >= 2)
				{
					if (p_oVertices.Count == 2)
					{
						pt.X = (p_oVertices[0].X + p_oVertices[1].X)/2;
						pt.Y = (p_oVertices[0].Y + p_oVertices[1].Y)/2;
					}
					else
					{
						pt = p_oVertices[p_oVertices.Count/2] ;
					}
				}
			}
			return pt;
		}
		/// <summary>
		/// One vertex is returned as is and two give their midpoint. From three vertices on, each
		/// axis is averaged on its own: every edge adds its midpoint, weighted by the edge's extent
		/// on that axis, to a running weighted mean. Example: the square (0,0),(2,0),(2,2),(0,2)
		/// gives X = 1 from the two horizontal edges (midpoints 1, weight 2 each) and Y = 1
		/// likewise.
		/// </summary>
		public static MapPoint GetCenterOfGravity(List<MapPoint> p_oVertices)
		{
			MapPoint pt = new  MapPoint();
			if (p_oVertices != null )
			{
				if (p_oVertices.Count > 0)
				{
					if (p_oVertices.Count == 1)
					{
						pt = p_oVertices[0];
					}
					else if (p_oVertices.Count == 2)
					{
						pt.X = (p_oVertices[0].X + p_oVertices[1].X)/2;
						pt.Y = (p_oVertices[0].Y + p_oVertices[1].Y)/2;
					}
					else
					{
						double dblLengthX = 0;
						double dblLengthY = 0;
						// Starting from the last vertex makes the first pass cover the closing
						// edge back to vertex 0.
						double dblPrevX = p_oVertices[p_oVertices.Count -1].X;
						double dblPrevY = p_oVertices[p_oVertices.Count -1].Y;
						for (int i= 0 ; i < p_oVertices.Count  ; i++)
						{
							double dblX = p_oVertices[i].X;
							double dblY = p_oVertices[i].Y;
							double dblDeltaLengthX = Math.Abs(dblX - dblPrevX);
							double dblDeltaLengthY = Math.Abs(dblY - dblPrevY);
							//calculate x
							if (dblDeltaLengthX > 0)
							{
								pt.X = (pt.X * dblLengthX + (dblX + dblPrevX)/2 * dblDeltaLengthX ) / (dblLengthX + dblDeltaLengthX);
							}
							//calculate y
							if (dblDeltaLengthY > 0)
							{
								pt.Y = (pt.Y * dblLengthY + (dblY+ dblPrevY)/2 * dblDeltaLengthY ) / (dblLengthY + dblDeltaLengthY);
							}
							dblLengthX += dblDeltaLengthX;
							dblLengthY += dblDeltaLengthY;
							dblPrevX = dblX;
							dblPrevY = dblY;
						}
						
						//we need to check whether this point is inside. Centroid may be outside the polygon, e.g large P shape
						if (!IsInsidePolygon(p_oVertices,pt))
						{
							pt = p_oVertices[p_oVertices.Count/2] ;
						}
					}
				}
			}
			return pt;
		}
		/// <summary>
		/// Ray casting: counts the edges crossed by a ray running in +X from the test point and
		/// treats an odd count as inside. Index i % count closes the ring back to vertex 0. The
		/// list must hold at least one vertex, because vertex 0 is read first.
		/// </summary>
		public static bool IsInsidePolygon(List<MapPoint> p_oVertices, MapPoint p_ptTest)
		{
			int i;
			int iCounter = 0 ;
			double dblX;
            MapPoint p1, p2;
            int iVertices = p_oVertices.Count;
            p1 = p_oVertices[0];
            for (i = 1; i <= iVertices; i++)
            {
                p2 = p_oVertices[i % iVertices];
                // The half-open Y range (strictly above the lower end, up to and including the
                // upper end) counts a vertex shared by two edges once and never counts a
                // horizontal edge.
                if (p_ptTest.Y > GetMin(p1.Y, p2.Y))
                {
                    if (p_ptTest.Y <= GetMax(p1.Y, p2.Y))
                    {
                        if (p_ptTest.X <= GetMax(p1.X, p2.X))
                        {
                            if (p1.Y != p2.Y)
                            {
                                // X where the edge crosses the test point's height. The point
                                // counts when it lies on or to the left of that X; a vertical edge
                                // counts once the point is not to its right.
                                dblX = (p_ptTest.Y - p1.Y) * (p2.X - p1.X) / (p2.Y - p1.Y) + p1.X;
                                if (p1.X == p2.X || p_ptTest.X <= dblX)
                                {
                                    iCounter++;
                                }
                            }
                        }
                    }
                }
                p1 = p2;
            }
            if (iCounter % 2 == 0)
                return false;
            else
                return true;
		}
		private static double GetMin(double p_dblVal1,double p_dblVal2)
		{
			if (p_dblVal1 < p_dblVal2)
				return p_dblVal1;
			else
				return p_dblVal2;
		}
		private static double GetMax(double p_dblVal1,double p_dblVal2)
		{
			if (p_dblVal1 > p_dblVal2)
				return p_dblVal1;
			else
				return p_dblVal2;
		}

		/// <summary>
		/// Builds a 360-vertex ring, one vertex per degree, at the given distance in coordinate
		/// units. Example: distance 10 around (0,0) starts at (10,0) and reaches about (0,10) at
		/// index 90. The first vertex is not repeated at the end.
		/// </summary>
		public static MapOverlay GetBufferGeometryFromPoint(MapPoint p_oPoint, double p_dblBufferDistance)
		{
			MapOverlay oOverlay = new MapOverlay();
			oOverlay.FeatureType = MapFeatureType.area;

			double dblDegreeToRadian = Math.PI / 180;
			List<MapPoint> oPoints = new List<MapPoint>();

			for (int index = 0; index < 360; index++)
			{
				double dblAngle = index * dblDegreeToRadian;

				double dblX = Math.Cos(dblAngle) * p_dblBufferDistance + p_oPoint.X;
				double dblY = Math.Sin(dblAngle) * p_dblBufferDistance + p_oPoint.Y;

				oPoints.Add(new MapPoint(dblX, dblY));
			}

			oOverlay.Points = oPoints;
			return oOverlay; 
		}

		/// <summary>
		/// Any failure is rethrown with this method's name, and the original is kept as the inner
		/// exception.
		/// </summary>
		public static string GetTileImagePath(string p_sTileCacheDirectory, 
            string p_sDataset, int p_iZoomLevel, int p_iRow, int p_iCol,string p_sExtension)
		{
			string sTilePath = "";
			try
			{

				string sDirectory = GetTileImageDirectory(p_sTileCacheDirectory,
                    p_sDataset, p_iZoomLevel, p_iRow, p_iCol);
				string sFileName = GetTileImageName(p_iRow, p_iCol, p_sExtension);
				sTilePath = Path.Combine(sDirectory, sFileName);

			}
			catch (Exception ex)
			{
				throw new Exception("Error in GetTileImagePath",ex);
			}
			return sTilePath;
		}

		//p_iRow: tile Row
		//p_iCol: tile Col
		public static string GetTileImageName(int p_iRow, int p_iCol,string p_sExtension)
		{
            // Example: row 3, column 7 and extension "png" give "3-7.png"; the extension is passed
            // without its dot.
            return string.Format("{0}-{1}.{2}", p_iRow, p_iCol,p_sExtension);
		}

		public static string GetTileImageDirectory(string p_sTileCacheDirectory, string p_sDataset, int p_iZoomLevel, int p_iRow, int p_iCol)
		{
			string sTilePath = "";
			try
			{
				// Tiles are numbered row by row across the 2^zoom columns of the level, and every
				// 256 consecutive numbers share one folder. Example: zoom 2, row 1, col 3 gives ID
				// 4*1+3 = 7, and 7/256 = 0, so the folder is cache\dataset\2\0\.
				int iTileRowsColsInDirectory =  256;

				long iID = (long)(Math.Pow(2, p_iZoomLevel)*p_iRow+p_iCol);
				long iDivid = iID / iTileRowsColsInDirectory;

                // Backslash separators and a trailing backslash are used on every platform, and
                // Path.Combine in GetTileImagePath appends the file name to that.
                sTilePath = string.Format("{0}\\{1}\\{2}\\{3}\\", p_sTileCacheDirectory, EscapeDatasetName(p_sDataset), p_iZoomLevel, iDivid);
            }
			catch (Exception ex)
			{
				throw new Exception("Error in GetTileImageDirectory",ex);
			}
			return sTilePath;
		}

		//replace : with _ in folder name
		private static string EscapeDatasetName(string p_sDataset)
		{
			// A colon cannot appear in a Windows folder name except after a drive letter.
			return p_sDataset.Replace(":","_");
		}

		/// <summary>
		/// Returns the zoom-level folder that contains the numbered subfolders built by the other
		/// overload; Path.Combine adds no trailing separator.
		/// </summary>
		public static string GetTileImageDirectory(string p_sTileCacheDirectory, string p_sDataset, int p_iZoomLevel)
		{
			string sPath = "";
			try
			{

				sPath = Path.Combine(p_sTileCacheDirectory,EscapeDatasetName(p_sDataset));
				sPath = Path.Combine(sPath,p_iZoomLevel.ToString());
			}
			catch (Exception ex)
			{
				throw new Exception("Error in GetTileImageDirectory",ex);
			}
			return sPath;
		}


        //level 0,1,2,3,4
        //level 0, 1
        //level 1, 2
        //level 2, 4
        //level 3, 8
        //level 4, 16

        public static int GetNoOfTileRowsColsInMap(int p_iZoomLevel)
        {
            return (int)Math.Pow(2, p_iZoomLevel);
        }

		public static double GetTileSize(MapExtent p_oFullExtent, int p_iZoomLevel)
		{
			return p_oFullExtent.GetTileSize(p_iZoomLevel);
		}
		/// <summary>
		/// Just throw the exception
		/// </summary>
		/// <param name="p_sMessage"></param>
		/// <param name="p_ex"></param>
		public static void ThrowException(string p_sMessage, Exception p_ex)
		{
            throw new Exception(p_sMessage, p_ex);
		}

		//p_iEmptyFileSize: empty tile image size
		public static void DeleteFiles(string p_sDirectory,int p_iEmptyFileSize)
		{
            // Deletes every file in the tree whose size is at most the threshold, then removes
            // folders left with no files and no subfolders. A threshold of 0 deletes only
            // zero-length files.
            try
            {
                DirectoryInfo tDirInfo = new DirectoryInfo(p_sDirectory);

                // first get top directory, files and delete
                IEnumerable<FileInfo> files = tDirInfo.GetFiles("*", SearchOption.AllDirectories).Where(f => f.Length <= p_iEmptyFileSize);
                foreach (FileInfo file in files)
                {
                    file.Delete();
                }

                // remove empty directories
                IEnumerable<DirectoryInfo> directories = from directory in tDirInfo.GetDirectories("*", SearchOption.AllDirectories).Reverse()
                                                         where !directory.GetDirectories().Any() &&  !directory.GetFiles().Any() select directory;
                foreach (DirectoryInfo directory in directories)
                {
                    directory.Delete();
                }
			}
			catch (Exception ex)
			{
				throw new Exception("Error in MapUtils.DeleteFiles",ex);
			}
		}

		/// <summary>
		/// Finds the smallest file size in the tree and counts the files of that size; a smaller
		/// size resets the count to 1. If fewer than 20 files share that size, the result is 0. Any
		/// exception stops the scan silently and returns the value reached so far. Example: 25
		/// files of 300 bytes and larger ones give 300.
		/// </summary>
		public static int GetEmptyImageSize(string p_sDirectory)
		{
            
            int iEmptyImageSize = 0;
            try
			{
				int iEmptyImageCount = 0;
				string[] files = Directory.GetFiles(p_sDirectory, "*", SearchOption.AllDirectories);
				foreach (string sPath in files)
				{
					FileInfo oFileInfo = new FileInfo(sPath);
					long lngLength = oFileInfo.Length;
					if (iEmptyImageSize == 0)
						iEmptyImageSize = (int)lngLength ;
					if (lngLength < iEmptyImageSize)
					{
						iEmptyImageSize = (int)lngLength;
						iEmptyImageCount = 1;
					}
					else if (lngLength == iEmptyImageSize)
					{
						iEmptyImageCount = iEmptyImageCount + 1;
					}
				}
				if (iEmptyImageCount < 20)
				{
					iEmptyImageSize = 0;
				}

			}
			catch (Exception)
			{
			}
			return iEmptyImageSize;
		}

		/// <summary>
		/// Returns the property paths that locate a GIS component; a non-GIS component throws. A
		/// null list becomes the single marker "__this__". A single name other than that marker is
		/// followed one level into the referenced object, which must itself be a GIS component, and
		/// the inner paths are prefixed with that name: "Owner" with inner X and Y gives "Owner.X"
		/// and "Owner.Y". The prefixes are written into the array returned by the inner component.
		/// A null inner list or a lone "__this__" keeps the outer name.
		/// </summary>
		public static string[] GetSelfLocatingProperties(Welririx.Core.Business.IComponent comp)
		{
			if (!(comp is Welririx.GISLib.IGISComponent))
			{
				throw new ArgumentException("Component must be a GIS component");
			}

			Welririx.GISLib.IGISComponent gisComp = (Welririx.GISLib.IGISComponent)comp;
			String[] locpropnames = gisComp.LocatingProperties;
			if (locpropnames == null)
			{
				locpropnames = new String[] { "__this__" };
			}
			else if ((locpropnames.Count() == 1 )
				&& locpropnames[0] != "__this__")
			{
				object obj = comp.GetProperty(locpropnames[0]);
				String[] innerlocs = ((Welririx.GISLib.IGISComponent)obj).LocatingProperties;
				if (innerlocs != null)
				{
					if ((innerlocs.Count() != 1)
						|| !(innerlocs[0] == "__this__"))
					{
						for (int i = 0; i < innerlocs.Length; i++)
						{
							innerlocs[i] = locpropnames[0] + "." + innerlocs[i];
						}
						locpropnames = innerlocs;
					}
				}
			}
            return locpropnames;
		}
        /// <summary>
        /// Lazily yields resultSelector for each neighbouring pair, so n items give n-1 results and
        /// zero or one item give none. Example: 1,2,4 with b-a yield 1 and 2.
        /// </summary>
        public static IEnumerable<TResult> Pairwise<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, TSource, TResult> resultSelector)
		{
			TSource prev = default(TSource);
			bool isFirst = true;
			foreach (TSource cur in source)
			{
				if (isFirst)
				{
					isFirst = false;
				}
				else
				{
					yield return resultSelector(prev, cur);
				}
				prev = cur;
			}
		}

        /// <summary>
        /// Binary search over a list sorted ascending. It returns the index of an equal element, or
        /// the index of the last smaller element (the slot to insert after), or -1 when the list is
        /// empty or every element is larger. Example: [10,20,30] with 25 returns 1, with 35 returns
        /// 2 and with 5 returns -1.
        /// </summary>
        public static int SeekInsertAfterIndex<T>(this IList<T> values, T value) where T : IComparable
        {
            var count = values.Count;
            var min_index = 0;
            var max_index = count - 1;

            while (max_index >= min_index)
            {
                var mid_index = (min_index + max_index) / 2;
                var mid_value = values[mid_index];
                var compare_result = value.CompareTo(mid_value);

                if (compare_result == 0)
                {
                    return mid_index;
                }
                else if (compare_result > 0)
                {
                    if (mid_index + 1 == count)
                    {
                        return mid_index;
                    }

                    var next_value = values[mid_index + 1];
                    compare_result = value.CompareTo(next_value);

                    if (compare_result == 0)
                    {
                        return mid_index + 1;
                    }
                    else if (compare_result < 0)
                    {
                        return mid_index;
                    }
                    else
                    {
                        min_index = mid_index + 1;
                    }
                }
                else
                {
                    max_index = mid_index - 1;
                }
            }
            return -1;
        }

        /// <summary>
        /// Yields 0 first, then the running Euclidean length after each segment, so n points give n
        /// values and an empty input gives only 0. Example: (0,0),(3,4),(3,10) yield 0, 5 and 11.
        /// </summary>
        public static IEnumerable<double> Distances(IEnumerable<MapPoint> points)
        {
            var total = 0d;
            yield return 0;
            foreach (var distance in points.Pairwise((a, b) => Math.Sqrt(Math.Pow(b.X - a.X, 2) + Math.Pow(b.Y - a.Y, 2))))
            {
                total += distance;
                yield return total;
            }
        }

        /// <summary>
        /// Linear interpolation: progress 0 gives a, 1 gives b and 0.5 the midpoint; values outside
        /// 0 to 1 extrapolate along the same line.
        /// </summary>
        public static MapPoint Interpolate(MapPoint a, MapPoint b, double progress)
        {
            var dX = progress * (b.X - a.X);
            var dY = progress * (b.Y - a.Y);

            return new MapPoint(a.X + dX, a.Y + dY);
        }
    }
}
