/*
 * Stores one file-processing rule made of a name, an active flag, a match string, size limits,
 * file types, a destination path, an action, and lists of commands and replacements. Scalar
 * settings serialize as XML attributes. The type list is kept as a single separator-joined string,
 * XMLTypesString, and Types converts to and from that string on each access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Configuration;

namespace Processing
{
	[Serializable()]
	[SettingsSerializeAs(SettingsSerializeAs.Xml)]
	public class Task                                         // ...Task...
	{
		#region Properties

		//Backing fields are required for this class type
		private string _name;
		private bool _isActive;
		private string _containing;
		private string _destinationPath;
		private FileAction _action;
		private int _minSize;
		private int _maxSize;

		#region Name
		[XmlAttribute("Name")]
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}
		#endregion

		#region IsActive
		[XmlAttribute("Active")]
		public bool IsActive
		{
			get { return _isActive; }
			set { _isActive = value; }
		}
		#endregion

		#region Containing
		[XmlAttribute("Containing")]
		public string Containing
		{
			get { return _containing; }
			set { _containing = value; }
		}
		#endregion

		#region Location
		[XmlAttribute("Location")]
		public Location Location
		{
			get;
			set;
		}
		#endregion

		#region InterpretAs
		[XmlAttribute("InterpretAs")]
		public InterpretAs InterpretAs
		{
			get;
			set;
		}
		#endregion

		#region MinSize
		[XmlAttribute("Min")]
		public int MinSize
		{
			get { return _minSize; }
			set { _minSize = value; }
		}

		#endregion

		#region MaxSize
		[XmlAttribute("Max")]
		public int MaxSize
		{
			get { return _maxSize; }
			set { _maxSize = value; }
		}

		#endregion

		#region Types

		[XmlAttribute("Types")]
		public string XMLTypesString
		{
			get;
			set;
		}

		[XmlIgnore]
		public List<string> Types
		{
			// Each read splits the stored string into a new list, so adding to the returned list
			// changes nothing; assign the whole list back to keep changes.
			get
			{
				// A null or empty string yields an empty list, never null.
				if (String.IsNullOrEmpty(XMLTypesString))
				{
					return new List<string>();
				}
				else
				{
					// Empty entries are dropped, so two separators in a row give no blank type. A
					// type that itself contains the separator comes back as two entries.
					return XMLTypesString.Split(new string[] { Common.LIST_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries).ToList();
				}
			}
			// String.Join throws ArgumentNullException on a null list, so the constructor needs a
			// non-null aTypes.
			set { XMLTypesString = String.Join(Common.LIST_SEPARATOR, value); }
		}
		#endregion

		#region DestinationPath
		[XmlAttribute("Destination")]
		public string DestinationPath
		{
			get { return _destinationPath; }
			set { _destinationPath = value; }
		}
		#endregion

		#region Action
		[XmlAttribute("Action")]
		public FileAction Action
		{
			get { return _action; }
			set { _action = value; }
		}
		#endregion

		/// <summary>
		/// With no attribute mapping, XmlSerializer writes this list and CommandList as child
		/// elements.
		/// </summary>
		public List<Replacement> ReplacementList { get; set; }

		public List<Command> CommandList { get; set; }

		#endregion


		#region Constructors

		/*
		*  Name..............: Task
		*  Description.......: Parameterless constructor for task Type.
		*  Input Variables...: None
		*  Output Variables..: None
		*  Return Value......: None
		*/
		private Task()
		{

		}// ..Task..


		/// <summary>
		/// Stores the argument lists by reference, so later changes the caller makes to them show
		/// up in this task.
		/// </summary>
		public Task(
			string aName,
			bool aIsActive,
			string aContaining,
			InterpretAs aInterpretAs,
			Location aLocation,
			List<String> aTypes,
			int aMinSize,
			int aMaxSize,
			String aDestinationPath,
			FileAction aAction,
			List<Command> aCommandList,
			List<Replacement> aReplacementList)
		{
			Name = aName;
			IsActive = aIsActive;
			Containing = aContaining;
			InterpretAs = aInterpretAs;
			Location = aLocation;
			Types = aTypes;
			MinSize = aMinSize;
			MaxSize = aMaxSize;
			DestinationPath = aDestinationPath;
			Action = aAction;
			CommandList = aCommandList;
			ReplacementList = aReplacementList;
		}

		#endregion

	}
}
