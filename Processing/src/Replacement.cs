/*
 * Describes one text substitution: the text to find, the text to put in its place, and whether the
 * match is a regular expression and case sensitive, serialized as XML attributes.
 */
using System;
using System.Xml.Serialization;

namespace Processing
{
	[Serializable()]
	public class Replacement
	{
		private Replacement() { }

		public Replacement(string aFromText, string aToText, bool aUseRegex, bool aCaseSensitive)
		{
			FromText = aFromText;
			ToText = aToText;
			UseRegex = aUseRegex;
			CaseSensitive = aCaseSensitive;
		}

		[XmlAttribute("From")]
		public string FromText
		{
			get;
			set;
		}

		[XmlAttribute("To")]
		public string ToText
		{
			get;
			set;
		}

		[XmlAttribute("Regex")]
		public bool UseRegex
		{
			get;
			set;
		}

		[XmlAttribute("Case")]
		public bool CaseSensitive
		{
			get;
			set;
		}
	}
}
