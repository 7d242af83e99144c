using System;
using System.Collections.Generic;

namespace Welririx.GIS
{
	/// <summary>
	/// The unit type names of a layer.
	/// </summary>
	[Serializable()]
	public class UnittypeCollection : List<string>
	{
	}
}
