/*
 * Checks that the map logger writes messages at or above its level to a dated text file in its
 * folder, and to the event log when no folder is given.
 */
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
			string sDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + "{x}");
			Directory.CreateDirectory(sDir);
			// The default Log level passes a Warning threshold and Info is dropped, which leaves
			// two lines, each ending in a tab and the message.
			MapLogger oLogger = new MapLogger(MapLogLevel.Warning, sDir + "/", null);
			oLogger.Log("tile failed");
			oLogger.Log("slow tile", MapLogLevel.Warning);
			oLogger.Log("tile done", MapLogLevel.Info);

			string sFile = oLogger.LogDir + "MapLog-" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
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
			// Mono reads this variable and keeps its event log as local files under the folder,
			// which the test then searches.
			Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + sDir);
			MapLogger oLogger = new MapLogger(MapLogLevel.All, null, "WelririxGISTest");
			oLogger.Log("tile failed");
			new MapLogger(MapLogLevel.Error, null, "WelririxGISTest").Log("tile done", MapLogLevel.Info);
			Assert.Contains(Directory.GetFiles(sDir, "*", SearchOption.AllDirectories), f => File.ReadAllText(f).Contains("tile failed"));
			Assert.DoesNotContain(Directory.GetFiles(sDir, "*", SearchOption.AllDirectories), f => File.ReadAllText(f).Contains("tile done"));
			Directory.Delete(sDir, true);
		}
	}
}
