using System;
using System.IO;
using Welririx.GIS;
using Xunit;

namespace Welririx.GIS.Tests
{
	public class MapLoggerTests
	{
		[Fact]
		public void WritesMessagesAtOrAboveItsLevelToTheDaysFile()
		{
			string sDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(sDir);
			MapLogger oLogger = new MapLogger(MapLogLevel.Warning, sDir + "/", null);
			oLogger.Log("tile failed");
			oLogger.Log("slow tile", MapLogLevel.Warning);
			oLogger.Log("tile done", MapLogLevel.Info);

			DateTime now = DateTime.Now;
			string sFile = oLogger.LogDir + string.Format("MapLog-{0}{1}{2}.txt", now.Year, now.Month, now.Day);
			string[] lines = File.ReadAllLines(sFile);
			Assert.Equal(2, lines.Length);
			Assert.EndsWith("\ttile failed", lines[0]);
			Assert.EndsWith("\tslow tile", lines[1]);
			Directory.Delete(sDir, true);
		}

		[Fact]
		public void WithoutAFolderWritesToTheEventLog()
		{
			string sDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + sDir);
			MapLogger oLogger = new MapLogger(MapLogLevel.All, null, "WelririxGISTest");
			oLogger.Log("tile failed");
			Assert.Contains(Directory.GetFiles(sDir, "*", SearchOption.AllDirectories), f => File.ReadAllText(f).Contains("tile failed"));
			Directory.Delete(sDir, true);
		}
	}
}
