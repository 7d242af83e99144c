/*
 * Holds a level number paired with a resolution and a scale.
 */
namespace Welririx.GIS
{
	public class LevelOfDetail
	{
		public LevelOfDetail()
		{
		}

		public int Level { get; set; }

		public decimal Resolution { get; set; }

		public decimal Scale { get; set; }
	}
}
