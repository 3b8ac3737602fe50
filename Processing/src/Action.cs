using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SharpCompress.Archives;
using SharpCompress.Common;
using Strings = Resources.Strings;

namespace Processing
{
	/// <summary>
	/// Dispatches one file by the task rules, and keeps the source folders and the backup bin tidy.
	/// </summary>
	public static class Action
	{
		#region Declarations
		private const long BYTES_PER_MB = 1024 * 1024;
		// Every volume of a zip, rar or 7z set.
		private static readonly Regex mobjArchive = new Regex(@"\.(zip|rar|7z|r\d\d|z\d\d|(zip|7z)\.\d{3})$", RegexOptions.IgnoreCase);
		// The volumes that are not the first of their set.
		private static readonly Regex mobjNextVolume = new Regex(@"(\.r\d\d|\.z\d\d|\.part0*([2-9]|\d\d+)\.rar|\.(zip|7z)\.0*([02-9]|\d\d+))$", RegexOptions.IgnoreCase);
		// What a volume's name ends with after the name that the set shares.
		private static readonly Regex mobjVolumeSuffix = new Regex(@"(\.part\d+\.rar|\.(zip|7z)\.\d{3}|\.(zip|rar|7z|r\d\d|z\d\d))$", RegexOptions.IgnoreCase);
		#endregion

		#region Files
		/// <summary>
		/// Every file under the folder, sub-folders included; a folder that doesn't exist gives none.
		/// </summary>
		public static IEnumerable<string> GetAllFiles(string astrPath, string astrWildcard)
		{
			return Directory.Exists(astrPath) ? Directory.GetFiles(astrPath, astrWildcard, SearchOption.AllDirectories) : new string[0];
		}

		/// <summary>
		/// Dispatches one file by the first active task that takes it. Files extracted from an
		/// archive are added to acolFileList, with their extraction folder as source.
		/// </summary>
		public static void ProcessFile(string astrFile, string astrSourcePath, ref List<FileDirInfo> acolFileList)
		{
			Settings objSettings = AppProperties<Settings>.Settings.Default;

			try
			{
				if (objSettings.ExtractArchives && mobjArchive.IsMatch(astrFile))
				{
					ExtractArchive(astrFile, acolFileList);
					return;
				}

				FileInfo objFile = new FileInfo(astrFile);
				Task objTask = objSettings.TaskList.FirstOrDefault(objItem => objItem.IsActive && IsMatch(objItem, astrFile, objFile.Length, astrSourcePath));

				if (objTask == null)
				{
					if (objSettings.DeleteInvalidFiles)
					{
						DeleteFile(astrFile);
					}
					return;
				}

				string strDestination = astrFile;

				if (objTask.Action == FileAction.Delete)
				{
					DeleteFile(astrFile);
				}
				else
				{
					strDestination = GetDestinationFile(objTask, astrFile, astrSourcePath);
					if (File.Exists(strDestination))
					{
						switch (objSettings.ActionOnDuplicate)
						{
							case 0:
								DeleteFile(strDestination);
								break;
							case 1:
								strDestination = GetNumberedFile(strDestination);
								break;
							default:
								Common.WriteToLog(string.Format(Strings.LogDuplicateLeft, astrFile, strDestination), LogLevel.Medium);
								return;
						}
					}

					Directory.CreateDirectory(Path.GetDirectoryName(strDestination));
					if (objTask.Action == FileAction.Move)
					{
						File.Move(astrFile, strDestination);
						Common.WriteToLog(string.Format(Strings.LogFileMoved, astrFile, strDestination, objTask.Name), LogLevel.Basic);
					}
					else
					{
						File.Copy(astrFile, strDestination);
						Common.WriteToLog(string.Format(Strings.LogFileCopied, astrFile, strDestination, objTask.Name), LogLevel.Basic);
					}
				}

				foreach (Command objCommand in objTask.CommandList ?? new List<Command>())
				{
					Command objRun = new Command(objCommand.Executable, ReplaceTags(objCommand.Arguments ?? string.Empty, objTask, astrFile, strDestination), objCommand.IsDosCommand);
					try
					{
						Common.ExecuteProcess(objRun);
						Common.WriteToLog(string.Format(Strings.LogCommandExecuted, objRun.Executable, objRun.Arguments), LogLevel.Basic);
					}
					catch (Exception ex)
					{
						Common.WriteToLog(string.Format(Strings.LogCommandError, objRun.Executable, objRun.Arguments, ex.Message), LogLevel.ERROR);
					}
				}
			}
			catch (Exception ex)
			{
				Common.WriteToLog(string.Format(Strings.LogFileError, astrFile, ex.Message), LogLevel.ERROR);
			}
		}

		/// <summary>
		/// For a task as edited: each file under the source folders that it would take and where it
		/// would go; with ExtractArchives on, an archive's entries are listed with the archive.
		/// </summary>
		public static List<PreviewPair> GetPreview(Task aobjTask)
		{
			List<PreviewPair> colPreview = new List<PreviewPair>();

			foreach (FileDirInfo objFile in Common.GetAllFilesFromPaths(AppProperties<Settings>.Settings.Default.SourcePathList))
			{
				string strFile = objFile.File.FullName;

				if (objFile.File.Extension.TrimStart('.').ToUpper() == Common.NFO_FILE_EXT)
				{
					continue;
				}

				if (AppProperties<Settings>.Settings.Default.ExtractArchives && mobjArchive.IsMatch(strFile))
				{
					if (!mobjNextVolume.IsMatch(strFile))
					{
						// The entries are placed as if extracted into a folder of their own.
						string strFolder = Path.GetTempPath();
						try
						{
							using (IArchive objArchive = ArchiveFactory.Open(GetArchiveVolumes(strFile)))
							{
								foreach (IArchiveEntry objEntry in objArchive.Entries.Where(objEntry => !objEntry.IsDirectory))
								{
									string strEntry = Path.Combine(strFolder, objEntry.Key);
									if (IsMatch(aobjTask, strEntry, objEntry.Size, strFolder))
									{
										colPreview.Add(new PreviewPair(objEntry.Key, GetDestinationFile(aobjTask, strEntry, strFolder), objFile.File.Name));
									}
								}
							}
						}
						catch (Exception)
						{
							// An archive that can't be read is left out, as ProcessFile leaves it in place.
						}
					}
				}
				else if (IsMatch(aobjTask, strFile, objFile.File.Length, objFile.SourcePath))
				{
					colPreview.Add(new PreviewPair(strFile, GetDestinationFile(aobjTask, strFile, objFile.SourcePath)));
				}
			}

			return colPreview;
		}
		#endregion

		#region Rules
		/// <summary>
		/// A task takes a file when its type, its size in MB and the Containing text all fit.
		/// </summary>
		public static bool IsMatch(Task aobjTask, string astrFile, long alngLength, string astrSourcePath)
		{
			string strExtension = Path.GetExtension(astrFile).TrimStart('.');

			if (aobjTask.Types.Count > 0 && !aobjTask.Types.Any(strType => strType.Trim().TrimStart('.').Equals(strExtension, StringComparison.OrdinalIgnoreCase)))
			{
				return false;
			}

			if ((aobjTask.MinSize > 0 && alngLength < aobjTask.MinSize * BYTES_PER_MB) || (aobjTask.MaxSize > 0 && alngLength > aobjTask.MaxSize * BYTES_PER_MB))
			{
				return false;
			}

			if (string.IsNullOrEmpty(aobjTask.Containing))
			{
				return true;
			}

			string strFolder = GetRelativeFolder(astrFile, astrSourcePath);
			string strPart = aobjTask.Location == Location.FileName ? Path.GetFileName(astrFile)
				: aobjTask.Location == Location.FolderName ? strFolder
				: Path.Combine(strFolder, Path.GetFileName(astrFile));

			switch (aobjTask.InterpretAs)
			{
				case InterpretAs.Regex:
					return Regex.IsMatch(strPart, aobjTask.Containing, RegexOptions.IgnoreCase);
				case InterpretAs.Wildcard:
					return Regex.IsMatch(strPart, Regex.Escape(aobjTask.Containing).Replace(@"\*", ".*").Replace(@"\?", "."), RegexOptions.IgnoreCase);
				default:
					return strPart.IndexOf(aobjTask.Containing, StringComparison.OrdinalIgnoreCase) >= 0;
			}
		}

		/// <summary>
		/// The task's destination, plus the file's folders below its source folder, plus its name
		/// with the replacements applied (the extension is kept).
		/// </summary>
		public static string GetDestinationFile(Task aobjTask, string astrFile, string astrSourcePath)
		{
			string strName = Path.GetFileNameWithoutExtension(astrFile);

			foreach (Replacement objReplacement in aobjTask.ReplacementList ?? new List<Replacement>())
			{
				if (!string.IsNullOrEmpty(objReplacement.FromText))
				{
					RegexOptions enuOptions = objReplacement.CaseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase;
					strName = objReplacement.UseRegex
						? Regex.Replace(strName, objReplacement.FromText, objReplacement.ToText ?? string.Empty, enuOptions)
						: Regex.Replace(strName, Regex.Escape(objReplacement.FromText), (objReplacement.ToText ?? string.Empty).Replace("$", "$$"), enuOptions);
				}
			}

			return Path.Combine(aobjTask.DestinationPath ?? string.Empty, GetRelativeFolder(astrFile, astrSourcePath), strName + Path.GetExtension(astrFile));
		}

		private static string GetRelativeFolder(string astrFile, string astrSourcePath)
		{
			string strFolder = Path.GetDirectoryName(Path.GetFullPath(astrFile));
			string strSource = Path.GetFullPath(astrSourcePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

			return strFolder.StartsWith(strSource, StringComparison.OrdinalIgnoreCase) ? strFolder.Substring(strSource.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) : string.Empty;
		}

		/// <summary>
		/// "name (2).ext", "name (3).ext"... the first that doesn't exist.
		/// </summary>
		private static string GetNumberedFile(string astrFile)
		{
			string strFile;
			int intNumber = 1;

			do
			{
				intNumber++;
				strFile = Path.Combine(Path.GetDirectoryName(astrFile), string.Format("{0} ({1}){2}", Path.GetFileNameWithoutExtension(astrFile), intNumber, Path.GetExtension(astrFile)));
			}
			while (File.Exists(strFile));

			return strFile;
		}

		private static string ReplaceTags(string astrArguments, Task aobjTask, string astrSource, string astrDestination)
		{
			string[] astrValue = { astrDestination, Path.GetDirectoryName(astrDestination), Path.GetFileNameWithoutExtension(astrDestination), astrSource, aobjTask.Name };

			for (int intIndex = 0; intIndex < astrValue.Length; intIndex++)
			{
				astrArguments = Regex.Replace(astrArguments, Regex.Escape(Common.EXECUTE_PLACE_HOLDERS[intIndex * 2]), astrValue[intIndex].Replace("$", "$$"), RegexOptions.IgnoreCase);
			}

			return astrArguments;
		}
		#endregion

		#region Archives
		/// <summary>
		/// Extracts the set that a first volume opens into a new folder under the temp path and queues
		/// its files; the set is then deleted, a read-only ("locked") volume only when
		/// DeleteLockedArchiveFiles is on. A later volume waits for its first.
		/// </summary>
		private static void ExtractArchive(string astrFile, List<FileDirInfo> acolFileList)
		{
			if (mobjNextVolume.IsMatch(astrFile))
			{
				return;
			}

			List<FileInfo> colVolume = GetArchiveVolumes(astrFile);
			string strFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

			try
			{
				Directory.CreateDirectory(strFolder);
				using (IArchive objArchive = ArchiveFactory.Open(colVolume))
				{
					foreach (IArchiveEntry objEntry in objArchive.Entries.Where(objEntry => !objEntry.IsDirectory))
					{
						objEntry.WriteToDirectory(strFolder, new ExtractionOptions { ExtractFullPath = true, Overwrite = true });
					}
				}
			}
			catch (Exception ex)
			{
				Common.WriteToLog(string.Format(Strings.LogArchiveError, astrFile, ex.Message), LogLevel.ERROR);
				if (Directory.Exists(strFolder))
				{
					Directory.Delete(strFolder, true);
				}
				return;
			}

			Common.WriteToLog(string.Format(Strings.LogArchiveExtracted, astrFile, strFolder), LogLevel.Basic);
			acolFileList.AddRange(GetAllFiles(strFolder, Common.ALL_FILES_WILDCARD).Select(strFile => new FileDirInfo(new FileInfo(strFile), strFolder)));

			foreach (FileInfo objVolume in colVolume)
			{
				if (objVolume.IsReadOnly && !AppProperties<Settings>.Settings.Default.DeleteLockedArchiveFiles)
				{
					Common.WriteToLog(string.Format(Strings.LogLockedArchiveKept, objVolume.FullName), LogLevel.Medium);
					continue;
				}
				objVolume.IsReadOnly = false;
				DeleteFile(objVolume.FullName);
			}
		}

		/// <summary>
		/// The volumes in the archive's folder that share its set name, first volume first.
		/// </summary>
		private static List<FileInfo> GetArchiveVolumes(string astrFile)
		{
			string strSetName = mobjVolumeSuffix.Replace(Path.GetFileName(astrFile), string.Empty);

			return new DirectoryInfo(Path.GetDirectoryName(Path.GetFullPath(astrFile))).GetFiles()
				.Where(objFile => mobjArchive.IsMatch(objFile.Name) && mobjVolumeSuffix.Replace(objFile.Name, string.Empty).Equals(strSetName, StringComparison.OrdinalIgnoreCase))
				.OrderBy(objFile => mobjNextVolume.IsMatch(objFile.Name)).ThenBy(objFile => objFile.Name, StringComparer.OrdinalIgnoreCase).ToList();
		}
		#endregion

		#region Deleting and the backup bin
		/// <summary>
		/// Moves the file into the backup bin when MoveToRecycleBin is on, else removes it.
		/// </summary>
		public static void DeleteFile(string astrFile)
		{
			if (AppProperties<Settings>.Settings.Default.MoveToRecycleBin)
			{
				string strBinFile = GetBackupBinFile(astrFile, DateTime.Today);
				Directory.CreateDirectory(Path.GetDirectoryName(strBinFile));
				if (File.Exists(strBinFile))
				{
					File.Delete(strBinFile);
				}
				File.Move(astrFile, strBinFile);
				Common.WriteToLog(string.Format(Strings.LogFileToBackupBin, astrFile, strBinFile), LogLevel.Basic);
			}
			else
			{
				File.Delete(astrFile);
				Common.WriteToLog(string.Format(Strings.LogFileDeleted, astrFile), LogLevel.Basic);
			}
		}

		/// <summary>
		/// The bin keeps a file under the day it came in, then its original path without the colon
		/// of a drive: Backup\20261214\C\Movies\a.avi, or Backup/20261214/home/me/a.avi.
		/// </summary>
		public static string GetBackupBinFile(string astrFile, DateTime adatDay)
		{
			return Path.Combine(Common.BACKUP_BIN_PATH, adatDay.ToString(Common.BACKUP_BIN_DAY_FORMAT), Path.GetFullPath(astrFile).Replace(":", string.Empty).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
		}

		/// <summary>
		/// The original path of a file in the bin: the reverse of GetBackupBinFile.
		/// </summary>
		public static string GetOriginalFile(string astrBinFile)
		{
			string strDayPath = Path.Combine(Common.BACKUP_BIN_PATH, GetBackupBinDay(astrBinFile).ToString(Common.BACKUP_BIN_DAY_FORMAT));
			string strPath = Path.GetFullPath(astrBinFile).Substring(strDayPath.Length + 1);

			return Path.DirectorySeparatorChar == '/' ? "/" + strPath : strPath.Substring(0, 1) + ":" + strPath.Substring(1);
		}

		/// <summary>
		/// The day a file of the bin came in.
		/// </summary>
		public static DateTime GetBackupBinDay(string astrBinFile)
		{
			string strPath = Path.GetFullPath(astrBinFile).Substring(Common.BACKUP_BIN_PATH.Length + 1);
			return DateTime.ParseExact(strPath.Substring(0, Common.BACKUP_BIN_DAY_FORMAT.Length), Common.BACKUP_BIN_DAY_FORMAT, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Drops the days that have been in the bin longer than BackupDayCount days.
		/// </summary>
		public static void ClearBackupBin()
		{
			if (Directory.Exists(Common.BACKUP_BIN_PATH))
			{
				DateTime datLimit = DateTime.Today.AddDays(-(double)AppProperties<Settings>.Settings.Default.BackupDayCount);

				foreach (DirectoryInfo objDay in new DirectoryInfo(Common.BACKUP_BIN_PATH).GetDirectories())
				{
					DateTime datDay;
					if (DateTime.TryParseExact(objDay.Name, Common.BACKUP_BIN_DAY_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out datDay) && datDay < datLimit)
					{
						objDay.Delete(true);
						Common.WriteToLog(string.Format(Strings.LogBackupBinCleared, objDay.FullName), LogLevel.Basic);
					}
				}
			}
		}
		#endregion

		#region Folders
		/// <summary>
		/// Removes the folder, then its parents while they are empty, never the root itself.
		/// </summary>
		public static void ClearSourcePath(string astrFolder, string astrRootPath)
		{
			string strRoot = Path.GetFullPath(astrRootPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
			DirectoryInfo objFolder = new DirectoryInfo(astrFolder);

			while (objFolder != null && objFolder.Exists && objFolder.FullName.StartsWith(strRoot + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase) && IsEmptyFolder(objFolder))
			{
				objFolder.Delete(true);
				Common.WriteToLog(string.Format(Strings.LogFolderDeleted, objFolder.FullName), LogLevel.Medium);
				objFolder = objFolder.Parent;
			}
		}

		/// <summary>
		/// Removes the empty folders below the folder.
		/// </summary>
		public static void ClearSourcePath(string astrFolder)
		{
			if (Directory.Exists(astrFolder))
			{
				foreach (DirectoryInfo objFolder in new DirectoryInfo(astrFolder).GetDirectories())
				{
					ClearSourcePath(objFolder.FullName);
					if (IsEmptyFolder(objFolder))
					{
						objFolder.Delete(true);
						Common.WriteToLog(string.Format(Strings.LogFolderDeleted, objFolder.FullName), LogLevel.Medium);
					}
				}
			}
		}

		/// <summary>
		/// No sub-folder and no file but .nfo files.
		/// </summary>
		private static bool IsEmptyFolder(DirectoryInfo aobjFolder)
		{
			return aobjFolder.GetDirectories().Length == 0 && aobjFolder.GetFiles().All(objFile => objFile.Extension.TrimStart('.').ToUpper() == Common.NFO_FILE_EXT);
		}
		#endregion
	}
}
