/*
 * Holds one external command as an executable, its argument string and a flag, which XML
 * serialization writes as the attributes Exe, Args and IsDos.
 */
using System.Xml.Serialization;

namespace Processing
{
	public class Command
	{
		private Command() { }

		public Command(string aExecutable, string aArguments, bool aIsDosCommand)
		{
			Executable = aExecutable;
			Arguments = aArguments;
			IsDosCommand = aIsDosCommand;
		}

		[XmlAttribute("Exe")]
		public string Executable
		{
			get;
			set;
		}

		[XmlAttribute("Args")]
		public string Arguments
		{
			get;
			set;
		}

		[XmlAttribute("IsDos")]
		public bool IsDosCommand
		{
			get;
			set;
		}
	}
}
