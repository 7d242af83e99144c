using System;
using System.Collections.Generic;

namespace Welririx.GIS
{
	/// <summary>
	/// The layer arguments of a QAQC run.
	/// </summary>
	[Serializable()]
	public class LayerArgsCollection : List<LayerArgs>
	{
	}
}
