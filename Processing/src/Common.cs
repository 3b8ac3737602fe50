using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Processing
{
	/// <summary>
	/// Constants, paths, the log and the helpers shared by the settings program, the batch run and
	/// the service.
	/// </summary>
	public static class Common
	{
		#region Application
		// Both names are the ones the service installer registers.
		public const string APP_NAME = "XBMC Media Move";
		public const string SERVICE_NAME = "XBMC Media Move Service";
		public const string APP_TITLE_FORMAT = "{0} v{1}";
		public const double APP_VERSION = 1.0;
		public const string APP_VERSION_STR = "1.0";
		public const string RUN_ARGUMENT_REGEX = @"^[/-]run$";
		#endregion

		#region Paths
		public static readonly string DATA_PATH = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), APP_NAME);
		/// <summary>
		/// Created at once: the service watches this folder from its start.
		/// </summary>
		public static readonly string CONFIG_PATH = Directory.CreateDirectory(Path.Combine(DATA_PATH, "Config")).FullName;
		public static readonly string LOG_FILE = Path.Combine(DATA_PATH, "Events.log");
		public static readonly string BACKUP_BIN_PATH = Path.Combine(DATA_PATH, "Backup");
		public static readonly string HELP_FULLPATH_FILENAME = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help.html");
		public const string SETTINGS_FILENAME = "settings.xml";
		public const string BACKUP_BIN_DAY_FORMAT = "yyyyMMdd";
		public const string DOS_COMMAND_INTERPRETER = "cmd.exe";
		#endregion

		#region Links
		public const string WEBSITE_LINK = "https://sourceforge.net/";
		public const string BUG_REPORT_LINK = "https://sourceforge.net/";
		public const string SUGGESTIONS_LINK = "https://sourceforge.net/";
		public const string CONTRIBUTIONS_LINK = "https://sourceforge.net/";
		public const string REVIEW_LINK = "https://sourceforge.net/";
		public const string FOLLOW_RSSFEED_LINK = "https://sourceforge.net/";
		public const string FOLLOW_SOURCEFORGE_LINK = "https://sourceforge.net/";
		public const string FOLLOW_FACEBOOK_LINK = "https://www.facebook.com/";
		public const string FOLLOW_TWITTER_LINK = "https://twitter.com/";
		public const string FOLLOW_GOOGLEPLUS_LINK = "https://plus.google.com/";
		public const string FOLLOW_WORDPRESS_LINK = "https://wordpress.com/";
		public const string LIKE_FACEBOOK_LINK = "https://www.facebook.com/";
		public const string SHARE_FACEBOOK_LINK = "https://www.facebook.com/";
		public const string SHARE_TWITTER_LINK = "https://twitter.com/";
		public const string SHARE_GOOGLEPLUS_LINK = "https://plus.google.com/";
		// Read from the program's App.config, so a feed on this machine can stand in.
		public static readonly string NEW_VERSION_LINK = ConfigurationManager.AppSettings["NEW_VERSION_LINK"] ?? "https://sourceforge.net/";
		public static readonly string NEW_VERSION_FEATURES_LINK = ConfigurationManager.AppSettings["NEW_VERSION_FEATURES_LINK"] ?? "https://sourceforge.net/";
		// Group 2 holds the major and group 3 the minor digits of a release link such as setup_2.05.exe.
		public const string REGEX_VERSION_LINK = @"(_v|-v|_|-|/v)(\d+)\.(\d+)";
		#endregion

		#region Defaults
		public const bool DEFAULT_DELETE_INVALID_FILES = false;
		public const bool DEFAULT_MOVE_TO_RECYCLEBIN = true;
		public const bool DEFAULT_DELETE_EMPTY_FOLDERS = true;
		public const bool DEFAULT_EXTRACT_ARCHIVE = true;
		public const bool DEFAULT_DELETE_LOCKED_ARCHIVE_FILES = false;
		public const LogLevel DEFAULT_LOG_LEVEL_FILTER = LogLevel.Basic;
		public const bool DEFAULT_CHECK_NEW_VERSION = true;
		public const decimal DEFAULT_BACKUP_DAY_COUNT = 30;
		public const bool DEFAULT_FIRST_RUN = true;
		public const bool DEFAULT_SERVICE_IS_ACTIVE = true;
		public const int DEFAULT_ACTION_ON_DUPLICATE = 0;
		public const bool DEFAULT_ACTIVE_STATUS = true;
		public static Point DEFAULT_FORM_LOCATION = new Point(-1, -1);
		public static readonly Size DEFAULT_FORM_SIZE = new Size(560, 420);
		#endregion

		#region Processing
		public const string ALL_FILES_WILDCARD = "*";
		public const string NFO_FILE_EXT = "NFO";
		public const string LIST_SEPARATOR = "|";
		public const string SEMAPHORE_FILE = "MediaFileListSemaphore";
		public const int PROCESSING_DELAY = 500;
		public const int LOGGING_DELAY = 1000;
		public const int SERVICE_STOP_TIMEOUT = 10000;
		/// <summary>
		/// Pairs: a tag that a command's arguments may hold, then what it is replaced with.
		/// </summary>
		public static readonly List<string> EXECUTE_PLACE_HOLDERS = new List<string>
		{
			"{FILE}", "Full path of the file where it went",
			"{FOLDER}", "Folder where the file went",
			"{NAME}", "File name where it went, without its extension",
			"{SOURCE}", "Full path of the file where it was found",
			"{TASK}", "Name of the task"
		};
		#endregion

		#region Display
		public const int SCROLLBAR_GAP = 4;
		public const int TASK_NAME_COLUMN_INDEX = 1;
		public const double WELCOME_STATUS_DELAY = 3000;
		// Group 1 is the level number, group 2 the time and group 3 the text.
		public const string LOG_LINE_REGEX = @"^\[(\d)\] (\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}) (.*)$";
		public const string LOG_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
		/// <summary>
		/// Level names per two-letter language, in LogLevel order.
		/// </summary>
		public static readonly Dictionary<string, string[]> SEVERITY_SETS = new Dictionary<string, string[]>
		{
			{ "en", new[] { "Basic", "Medium", "Error" } }
		};
		#endregion

		#region Log
		private static readonly List<LogInfo> mcolLog = new List<LogInfo>();

		/// <summary>
		/// Buffers an entry; DumpLogToFile writes the buffer.
		/// </summary>
		public static void WriteToLog(string astrLogLine, LogLevel aobjLogLevel)
		{
			lock (mcolLog)
			{
				mcolLog.Add(new LogInfo(astrLogLine, aobjLogLevel));
			}
		}

		public static void DumpLogToFile()
		{
			lock (mcolLog)
			{
				if (mcolLog.Count > 0)
				{
					Directory.CreateDirectory(DATA_PATH);
					File.AppendAllLines(LOG_FILE, mcolLog.Select(objLog => string.Format("[{0}] {1} {2}", (int)objLog.LogLevel, objLog.TimeStamp.ToString(LOG_TIME_FORMAT), objLog.LogLine.Replace(Environment.NewLine, " ").Replace('\n', ' '))));
					mcolLog.Clear();
				}
			}
		}

		public static List<string> GetLogFileContent()
		{
			List<string> colLine = new List<string>();

			if (File.Exists(LOG_FILE))
			{
				using (StreamReader objReader = new StreamReader(new FileStream(LOG_FILE, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				{
					string strLine;
					while ((strLine = objReader.ReadLine()) != null)
					{
						colLine.Add(strLine);
					}
				}
			}

			return colLine;
		}

		public static void ClearLogFile()
		{
			if (File.Exists(LOG_FILE))
			{
				File.WriteAllText(LOG_FILE, string.Empty);
			}
		}
		#endregion

		#region Files
		/// <summary>
		/// True for a file or folder that exists, is neither hidden nor system, and, for a file, is
		/// not held open by another program.
		/// </summary>
		public static bool IsHarvestable(string astrPath)
		{
			FileSystemInfo objInfo = Directory.Exists(astrPath) ? (FileSystemInfo)new DirectoryInfo(astrPath) : new FileInfo(astrPath);

			if (!objInfo.Exists || (objInfo.Attributes & (FileAttributes.Hidden | FileAttributes.System)) != 0)
			{
				return false;
			}

			if (objInfo is FileInfo)
			{
				try
				{
					using (new FileStream(astrPath, FileMode.Open, FileAccess.Read, FileShare.None)) { }
				}
				catch (IOException)
				{
					return false;
				}
				catch (UnauthorizedAccessException)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// False for a network path.
		/// </summary>
		public static bool IsPathLocal(string astrPath)
		{
			return !new Uri(Path.GetFullPath(astrPath)).IsUnc;
		}

		public static IEnumerable<FileDirInfo> GetAllFilesFromPaths(IEnumerable<string> acolPath)
		{
			return acolPath.SelectMany(strPath => Action.GetAllFiles(strPath, ALL_FILES_WILDCARD).Select(strFile => new FileDirInfo(new FileInfo(strFile), strPath))).ToList();
		}

		public static Semaphore CreateSharedSemaphore(string astrName)
		{
			return new Semaphore(1, 1, astrName);
		}

		/// <summary>
		/// Runs a command and waits for its end; a DOS command goes through the command interpreter.
		/// </summary>
		public static void ExecuteProcess(Command aobjCommand)
		{
			ProcessStartInfo objInfo = aobjCommand.IsDosCommand
				? new ProcessStartInfo(DOS_COMMAND_INTERPRETER, "/c " + aobjCommand.Executable + " " + aobjCommand.Arguments)
				: new ProcessStartInfo(aobjCommand.Executable, aobjCommand.Arguments);
			objInfo.UseShellExecute = false;
			objInfo.CreateNoWindow = true;

			using (Process objProcess = Process.Start(objInfo))
			{
				objProcess.WaitForExit();
			}
		}
		#endregion

		#region Forms
		/// <summary>
		/// Puts a tag in place of the box's selection.
		/// </summary>
		public static void InsertSpecialTag(TextBox atxtBox, string astrTag)
		{
			int intPosition = atxtBox.SelectionStart;
			atxtBox.Text = atxtBox.Text.Remove(intPosition, atxtBox.SelectionLength).Insert(intPosition, astrTag);
			atxtBox.SelectionStart = intPosition + astrTag.Length;
			atxtBox.Focus();
		}

		public static void PopError(Control aobjControl, string astrTitle, string astrMessage)
		{
			MessageBox.Show(astrMessage, astrTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			aobjControl.Focus();
		}

		/// <summary>
		/// The location that centres the form on its screen's working area.
		/// </summary>
		public static Point GetWindowLocation(Form afrmForm)
		{
			Rectangle objArea = Screen.FromControl(afrmForm).WorkingArea;
			return new Point(objArea.Left + Math.Max(0, (objArea.Width - afrmForm.Width) / 2), objArea.Top + Math.Max(0, (objArea.Height - afrmForm.Height) / 2));
		}
		#endregion

		#region Settings
		/// <summary>
		/// Converts a settings file in the older layout (LegacySettings) into the current one and
		/// saves it; a current file is left alone.
		/// </summary>
		public static void ConvertLegacySettings()
		{
			string strFile = Path.Combine(CONFIG_PATH, SETTINGS_FILENAME);

			if (File.Exists(strFile))
			{
				XElement objRoot = XDocument.Load(strFile).Root;

				// Only the older layout writes its source folders as an element.
				if (objRoot.Element("SourcePathList") != null)
				{
					LegacySettings objLegacy;
					using (FileStream objStream = File.OpenRead(strFile))
					{
						objLegacy = (LegacySettings)new XmlSerializer(typeof(LegacySettings), new XmlRootAttribute(objRoot.Name.LocalName)).Deserialize(objStream);
					}

					Settings objSettings = new Settings(true)
					{
						SourcePathList = objLegacy.SourcePathList,
						DeleteInvalidFiles = objLegacy.DeleteInvalidFiles,
						DeleteEmptyFolders = objLegacy.DeleteEmptyFolders,
						MoveToRecycleBin = objLegacy.MoveToRecycleBin,
						ExtractArchives = objLegacy.ExtractArchives,
						DeleteLockedArchiveFiles = objLegacy.DeleteLockedArchiveFiles,
						LogFilter = objLegacy.LogFilter,
						FirstRun = false
					};

					foreach (LegacyTask objTask in objLegacy.TaskList)
					{
						objSettings.TaskList.Add(new Task(objTask.Name, objTask.IsActive, objTask.Containing,
							objTask.UseRegex ? InterpretAs.Regex : InterpretAs.Text, objTask.Location, objTask.Types,
							objTask.MinSize, objTask.MaxSize, objTask.DestinationPath, FileAction.Move, new List<Command>(),
							(objTask.ReplacementList ?? new List<LegacyReplacement>()).Select(objReplacement => new Replacement(objReplacement.FromText, objReplacement.ToText, objReplacement.UseRegex, objReplacement.CaseSensitive)).ToList()));
					}

					using (FileStream objStream = new FileStream(strFile, FileMode.Create, FileAccess.Write))
					{
						new XmlSerializer(typeof(Settings)).Serialize(objStream, objSettings);
					}
					AppProperties<Settings>.Settings.ReLoad();
					WriteToLog(string.Format(Resources.Strings.LogSettingsConverted, strFile), LogLevel.Basic);
				}
			}
		}
		#endregion
	}
}
