using System;
using System.Configuration;
using System.Xml.Serialization;

namespace Processing
{
	/// <summary>
	/// Saved as XML in settings; the private constructor exists for the serializer.
	/// </summary>
	[Serializable()]
	[SettingsSerializeAs(SettingsSerializeAs.Xml)]
	public class LogInfo                                         
	{
		#region Properties

		// No bakup fields required
		public string LogLine { get; set; }
		public LogLevel LogLevel { get; set; }
		public DateTime TimeStamp { get; set; }
		#endregion

		#region Constructors

		/*
		  *  Name..............: LogInfo
		  *  Description.......: Parameterless constructor for LogInfo Type.
		  *  Input Variables...: None
		  *  Output Variables..: None
		  *  Return Value......: None
		  */
		private LogInfo()
		{

		}// ..LogInfo..


		public LogInfo(string astrLogLine, LogLevel aobjLogLevel)
		{
			LogLine = astrLogLine;
			LogLevel = aobjLogLevel;
			// Stamped with local time at creation, not when the entry is written.
			TimeStamp = DateTime.Now;
		}// ..LogInfo..


		/// <summary>
		/// Used when the time is already known, such as an entry being rebuilt from stored data.
		/// </summary>
		public LogInfo(string astrLogLine, DateTime adatTimeStamp, LogLevel aobjLogLevel)
		{
			LogLine = astrLogLine;
			LogLevel = aobjLogLevel;
			TimeStamp = adatTimeStamp;
		}// ..LogInfo..

		#endregion
	}
}
