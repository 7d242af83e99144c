/*
 * Builds one map state with two extents, a layer, a two-point marker and a command, turns it into
 * a string with the converter TypeDescriptor returns for MapState, prints it, then parses that
 * string back and prints the read values to show they came through.
 */
using System;
using System.ComponentModel;
using Welririx.GIS;

namespace Welririx.GIS.Example
{
	/// <summary>
	/// Builds a map state, writes it to XML through its TypeConverter and reads it back.
	/// </summary>
	public class Program
	{
		public static void Main()
		{
			MapState oState = new MapState();
			oState.MapID = "map1";
			oState.FullExtent = new MapExtent(1000, 2000, 9000, 8000);
			oState.CurrentExtent = new MapExtent(3000, 3000, 5000, 5000);
			oState.Layers.Add(new MapLayer { Name = oState.GetNewLayerName(), Dataset = "Hydrants", Type = MapLayerType.GIS });

			MapMarker oMarker = new MapMarker("Welririx.AssetManagement.Water.WaterHydrant", "1001", "", "", false);
			oMarker.FeatureType = MapFeatureType.linear;
			oMarker.Points.Add(new MapPoint(3500, 3500));
			oMarker.Points.Add(new MapPoint(4500, 4500));
			oState.AddMarker(oMarker);
			oState.Commands.Add(new MapCommand { ID = "zoom", Text = "Zoom to asset", Type = MapCommandType.action });

			// The round trip depends on this converter supporting both directions, since the base
			// TypeConverter throws on ConvertFromString.
			TypeConverter oConverter = TypeDescriptor.GetConverter(typeof(MapState));
			string sXML = oConverter.ConvertToString(oState);
			Console.WriteLine(sXML);

			MapState oRead = (MapState)oConverter.ConvertFromString(sXML);
			Console.WriteLine("Map: {0}, full extent {1},{2} - {3},{4}", oRead.MapID,
				oRead.FullExtent.Min.X, oRead.FullExtent.Min.Y, oRead.FullExtent.Max.X, oRead.FullExtent.Max.Y);
			Console.WriteLine("Layer: {0} ({1})", oRead.Layers[0].Name, oRead.Layers[0].Dataset);
			// Index 0 relies on the parsed state keeping the single marker added above, as the
			// layer and command reads do.
			MapMarker oReadMarker = oRead.Markers[0];
			Console.WriteLine("Marker: {0} {1}, {2} points, centre {3},{4}", oReadMarker.WelririxType, oReadMarker.WelririxKey,
				oReadMarker.Points.Count, oReadMarker.Center.X, oReadMarker.Center.Y);
			Console.WriteLine("Command: {0} ({1})", oRead.Commands[0].ID, oRead.Commands[0].Text);
		}
	}
}
