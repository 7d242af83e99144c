/*
 * Writes log messages to a daily text file in a chosen directory or, when no directory is set, to
 * the Windows event log under the logger's source. Both paths drop messages below the configured
 * level. One static lock, shared by every logger instance, serialises all writes. If writing
 * fails, the message and the exception text go to the event log as an error entry.
 */
using System;
using System.IO;
using System.Diagnostics;
namespace Welririx.GIS
{
	public class MapLogger
	{
		private MapLogLevel m_eLogLevel=MapLogLevel.Error;
		/// <summary>
		/// Only messages at or above this log level will be written in log.
		/// </summary>
		public MapLogLevel LogLevel
		{
			get{return m_eLogLevel;}
			set{m_eLogLevel=value;}
		}

		private string m_sLogDir="";
		public string LogDir
		{
			get{return m_sLogDir;}
			set
			{
				m_sLogDir=value;
				// A trailing backslash is appended so that Log can build the file path by plain
				// concatenation; an empty value stays empty, which selects the event log path.
				if (!string.IsNullOrEmpty(m_sLogDir) && !m_sLogDir.EndsWith("\\"))
				{
					m_sLogDir+="\\";
				}
			}
		}

		private string m_sLogSource="WelririxMapTileGenerator";
		public string LogSource
		{
			get{return m_sLogSource;}
			set{m_sLogSource=value;}
		}

		private static readonly string m_oWriteLoggerLock = "";
		public MapLogger(MapLogLevel p_eLogLevel,string p_sLogDir,string p_sLogSource)
		{
			LogLevel=p_eLogLevel;
			// Null keeps the field's default (an empty directory or the built-in source name)
			// rather than overwriting it.
			if (p_sLogDir!=null)
			{
				LogDir=p_sLogDir;
			}
			if (p_sLogSource!=null)
			{
				LogSource=p_sLogSource;
			}
		}

		public void Log(string p_sContent)
		{
			Log(p_sContent,MapLogLevel.Error);
		}

		public void Log(string p_sContent,MapLogLevel p_eLevel)
		{
			try
			{
				lock(m_oWriteLoggerLock)
				{
					if(LogDir!="")
					{
						if(p_eLevel>= LogLevel )
						{
							// The name holds the year followed by a two-digit month and day, so
							// all entries of one day go to the same file.
							string sFile = string.Format("{0}MapLog-{1}{2:00}{3:00}.txt", LogDir, DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day);
							File.AppendAllText(sFile,DateTime.Now.ToShortTimeString() + "\t" + p_sContent);
							File.AppendAllText(sFile,Environment.NewLine);
						}
					}
					else if(p_eLevel>= LogLevel )
					{
						// Any level other than Error or Warning becomes an Information entry.
						EventLogEntryType eType = EventLogEntryType.Information;
						if (p_eLevel == MapLogLevel.Error)
						{
							eType = EventLogEntryType.Error;
						}
						if (p_eLevel == MapLogLevel.Warning)
						{
							eType = EventLogEntryType.Warning;
						}
						this.AddEventLog(p_sContent, eType);
					}
				}
			}
			catch(Exception ex)
			{
				// If this fallback write also throws, the exception leaves Log to the caller.
				AddEventLog(p_sContent + " " + ex.Message,EventLogEntryType.Error);
			}
		}
		public void AddEventLog(string p_sContent)
		{
			this.AddEventLog(p_sContent,EventLogEntryType.Information);
		}
		public void AddEventLog(string p_sContent,EventLogEntryType p_eLogType)
		{
			string sSourceName = "Application";
			// The source is registered under the Application log on first use; both calls need
			// permission to read or create event sources.
			if (!EventLog.SourceExists(LogSource))
			{
				EventLog.CreateEventSource(this.LogSource,sSourceName);
			}
			EventLog.WriteEntry(LogSource,p_sContent,p_eLogType);
		}
	}
}
