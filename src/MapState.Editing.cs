/*
 * Adds shallow copying, marker removal and extent padding to MapState.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Welririx.GIS
{
	public partial class MapState : ICloneable
	{
		public MapState()
		{

		}

		public Object Clone()
		{
			// MemberwiseClone is shallow, so the clone shares Markers, the extents and the other
			// reference members with the original.
			return this.MemberwiseClone();
		}

		public void RemoveMarkersByIDs(List<int> markerIDs)
		{
			// Every marker whose MarkerID appears in the list is removed.
			Markers.RemoveAll(m => markerIDs.Contains(m.MarkerID));
		}

		public void ZoomToLayers(List<int> p_iLayers, int gridWidth, int gridHeight, int padding)
		{
			if (p_iLayers.Count > 0)
			{
				double NEW_SIZE = 0;


				double dx = this.FullExtent.Maxima.X - this.FullExtent.Minima.X;
				double dy = this.FullExtent.Maxima.Y - this.FullExtent.Minima.Y;
				
				// Example: with x from 0 to 100, y from 0 to 50, gridHeight 500 and padding 10,
				// NEW_SIZE = 100 + 2*2 = 104, and y becomes -129 to 179.
				if (dx >= dy)
				{
						//get the adjusted height based on the diff between the x distance and the y distance
						NEW_SIZE = dx + 2 * (dx / gridHeight * padding);
						this.FullExtent.Maxima.Y = this.FullExtent.Maxima.Y + NEW_SIZE + ((this.FullExtent.Maxima.Y - this.FullExtent.Minima.Y)) / 2;
						this.FullExtent.Minima.Y = this.FullExtent.Minima.Y - (NEW_SIZE + dy / 2);
					
				}
				else
				{
						NEW_SIZE = ((this.FullExtent.Maxima.Y - this.FullExtent.Minima.Y) * padding / gridHeight) * 4;
						this.FullExtent.Maxima.X = this.FullExtent.Maxima.X + NEW_SIZE + ((this.FullExtent.Maxima.X - this.FullExtent.Minima.X)) / 2;
						this.FullExtent.Minima.X = this.FullExtent.Minima.X - (NEW_SIZE + dx / 2);
				}
					
					this.CurrentExtent.Minima.X = this.FullExtent.Minima.X;
					this.CurrentExtent.Minima.Y = this.FullExtent.Minima.Y;
					this.CurrentExtent.Maxima.X = this.FullExtent.Maxima.X;
					this.CurrentExtent.Maxima.Y = this.FullExtent.Maxima.Y;
					// Coordinates are copied into CurrentExtent's own points, but Validity is
					// assigned by reference and is then shared with FullExtent.
					this.CurrentExtent.Validity = this.FullExtent.Validity;
			}
		}
	}
}
