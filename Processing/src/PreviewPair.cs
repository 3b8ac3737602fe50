using System;
using System.Linq;

namespace Processing
{
	/// <summary>
	/// Pairs a source file with the destination it would go to, so a move can be shown before it is
	/// done.
	/// </summary>
	public class PreviewPair
	{
		#region Properties

		public string SourceFile { get; set; }

		public string DestinationFile { get; set; }

		public string ArchiveFileName { get; set; }
	#endregion

		#region Constructors

		/*
* Name..............: PreviewPair
* Description.......: Parameterless Constructor
* Input Variables...: None
* Output Variables..: None
* Return Value......: None
*/
		private PreviewPair()
		{

		}// ..PreviewPair..


		/*
	* Name..............: PreviewPair
	* Description.......: Constructor with SourceFile and DestionationFile (from parameters)
	* Input Variables...: String aSourceFile
	*                     String aDestionationFile
	* Output Variables..: None
	* Return Value......: None
	*/
		public PreviewPair(string astrSourceFile, string astrDestinationFile, string aArchiveFileName)
		{
			// Only this constructor sets an archive file name.
			ArchiveFileName = aArchiveFileName;
			SourceFile = astrSourceFile;
			DestinationFile = astrDestinationFile;
		}// ..PreviewPair..


		/// <summary>
		/// ArchiveFileName is set to an empty string, never null, when no archive name is given.
		/// </summary>
		public PreviewPair(string astrSourceFile,
		   string astrDestinationFile)
		{
			ArchiveFileName = "";
			SourceFile = astrSourceFile;
			DestinationFile = astrDestinationFile;
		}// ..PreviewPair..

		#endregion
	}
}
