using System;
using System.Drawing;
using System.Xml.Serialization;

namespace Processing
{
	/// <summary>
	/// The main window's placement and the choices of the settings program's dialogs, stored
	/// beside settings.xml.
	/// </summary>
	[Serializable]
	public class FormSettings
	{
		public FormSettings()
		{
			this.FormLocation = Common.DEFAULT_FORM_LOCATION;
			this.FormSize = Common.DEFAULT_FORM_SIZE;
			this.FormMaximized = false;
			this.NextUpdateCheckDate = DateTime.MinValue.Ticks;
			this.SkipWarning = false;
		}

		public Point FormLocation { get; set; }
		public Size FormSize { get; set; }
		[XmlAttribute("Maximized")] public bool FormMaximized { get; set; }
		/// <summary>
		/// Ticks of the day after which the next new-version check runs.
		/// </summary>
		[XmlAttribute("NextUpdateCheck")] public long NextUpdateCheckDate { get; set; }
		[XmlAttribute("SkipWarning")] public bool SkipWarning { get; set; }
	}
}
