using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using Welririx.Core;
using Xunit;

namespace Welririx.GIS.Tests
{
	/// <summary>Tests that set the application folder, the web context, the registered tables or the culture run one at a time.</summary>
	[CollectionDefinition("Host", DisableParallelization = true)]
	public class HostCollection
	{
	}

	/// <summary>
	/// Each test gets its own temporary application folder and a web context, and Dispose undoes
	/// both.
	/// </summary>
	public abstract class HostTest : IDisposable
	{
		protected readonly string AppFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		/// <summary>
		/// The culture is captured at construction so Dispose can restore it after a test calls
		/// SetCulture.
		/// </summary>
		private readonly CultureInfo m_oCulture = Thread.CurrentThread.CurrentCulture;

		protected HostTest()
		{
			Directory.CreateDirectory(AppFolder);
			ServerApplication.Path = AppFolder;
			// what ASP.NET does before a request: the application's folder and virtual path
			AppDomain.CurrentDomain.SetData(".appPath", AppFolder + Path.DirectorySeparatorChar);
			AppDomain.CurrentDomain.SetData(".appVPath", "/");
			// The context is set because code under test reads HttpContext.Current even though no
			// request is running.
			HttpContext.Current = new HttpContext(new SimpleWorkerRequest("default.aspx", "", TextWriter.Null));
		}

		protected static void SetCulture(string name)
		{
			Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
		}

		public void Dispose()
		{
			// Restoring the culture and clearing the context stops one test in the Host collection
			// from affecting the next.
			Thread.CurrentThread.CurrentCulture = m_oCulture;
			HttpContext.Current = null;
			Directory.Delete(AppFolder, true);
		}
	}
}
