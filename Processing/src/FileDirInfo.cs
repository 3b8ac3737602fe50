/*
 * Pairs a file with the source path it belongs to, both set together by the public constructor.
 */
using System.IO;

namespace Processing
{
	public class FileDirInfo
	{
		private FileDirInfo() { }

		public FileDirInfo(FileInfo aFile, string aSourcePath)
		{
			File = aFile;
			SourcePath = aSourcePath;
		}

		#region Properties/Fields
		public FileInfo File { get; set; }
		public string SourcePath { get; set; }
		#endregion
	}
}
