using System;
using System.Xml.Serialization;
using System.IO;

namespace Welririx.GIS
{
	/// <summary>
	/// Provides utility methods for serializing and deserializing serializable classes to disk.
	/// </summary>
	public class SerializationUtility
	{
		/// <summary>Static method to serialize an object to disk.</summary>
        /// <typeparam name="T">Any serializable type.</typeparam>
		/// <param name="obj">The serializable instance you with to write to disk.</param>
		/// <param name="filePath">The full path to desitination file.</param>
		public static void Serialize<T>(T obj, string filePath)
		{
			TextWriter tw = null;
			try
			{
				// Missing folders, including parent folders, are created before the file is
				// opened.
				string folderPath = Path.GetDirectoryName(filePath);
				if (!Directory.Exists(folderPath))
				{
					Directory.CreateDirectory(folderPath);
				}
				XmlSerializer xs = new XmlSerializer(typeof(T));
				// An existing file at this path is overwritten.
				tw = new StreamWriter(filePath);
				xs.Serialize(tw, obj);
			}
			finally
			{
				// The writer is closed even when serialization throws. A failed Serialize can
				// leave a partly written file behind.
				if (tw != null)
					tw.Close();
			}
		}

		/// <summary>Static method to deserialize a file to type T.</summary>
        /// <typeparam name="T">The type of the object to deserialize this serialized object into.</typeparam>
		/// <param name="filePath">The full path to the file you with to read from disk.</param>
		/// <returns>The type loaded from disk.</returns>
		/// <remarks>
		/// <example>
		/// Writing an object to, and reading an object from, the application settings directory.
		/// var obj = SerializationUtility.Deserialize &lt;ClassType&gt; (@"config/filename.xml");
		/// </example>
		/// </remarks>
		public static T Deserialize<T>(string filePath)
		{
			TextReader tr = null;
			T _instance;
			try
			{
				XmlSerializer xs = new XmlSerializer(typeof(T));
				// A missing file throws here. The exception reaches the caller after the finally
				// block runs.
				tr = new StreamReader(filePath);
				_instance= (T)xs.Deserialize(tr);
			}
			finally
			{
				if (tr != null)
					tr.Close();
			}
			return _instance;
		}
	}

}
