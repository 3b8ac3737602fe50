/*
 * Checks the Processing library. The dispatch tests build files under the test root, add tasks to
 * Settings, run a dispatch over a source folder and then assert where each file ended up. The
 * other tests call Action, Common and the settings store directly to clear folders and the backup
 * bin, to save and reload settings, to convert the older settings layout, and to write and parse
 * the log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using Processing;
using Xunit;

namespace Tests
{
	public class ProcessingTests : TestBase
	{
		[Fact]
		public void ProcessFile_DispatchesByFirstMatchingTaskKeepingSubFolders()
		{
			string strSource = Dir("src");
			// Task order matters: Movies comes first and takes every avi, so All videos never gets
			// a file and its folder is never created. Types match without regard to case, so
			// clip.mkv and song.MP3 both match.
			AddTask("Movies", "avi,MKV", Path.Combine(mstrRoot, "movies"));
			AddTask("All videos", "avi", Path.Combine(mstrRoot, "other"), FileAction.Copy);
			// Music copies, so song.MP3 is expected both in music and still in src.
			AddTask("Music", "mp3", Path.Combine(mstrRoot, "music"), FileAction.Copy);
			MakeFile("src/show/film.avi");
			MakeFile("src/clip.mkv");
			MakeFile("src/song.MP3");
			// notes.txt matches no task and stays where it is.
			MakeFile("src/notes.txt");

			Dispatch(strSource);

			// Subfolders below the source are kept under the destination.
			Assert.True(File.Exists(Path.Combine(mstrRoot, "movies/show/film.avi")));
			Assert.False(File.Exists(Path.Combine(mstrRoot, "src/show/film.avi")));
			Assert.False(Directory.Exists(Path.Combine(mstrRoot, "other")));
			Assert.True(File.Exists(Path.Combine(mstrRoot, "movies/clip.mkv")));
			Assert.True(File.Exists(Path.Combine(mstrRoot, "music/song.MP3")));
			Assert.True(File.Exists(Path.Combine(mstrRoot, "src/song.MP3")));
			Assert.True(File.Exists(Path.Combine(mstrRoot, "src/notes.txt")));
		}

		[Fact]
		public void ProcessFile_MatchesSizeAndContainingInTheLocationNamed()
		{
			string strSource = Dir("src");
			Task objTask = AddTask("Big", "", Path.Combine(mstrRoot, "big"));
			// The sizes behave as megabytes. large.bin, at 1 MB plus one byte, fits between 1 and
			// 2. huge.bin, at 2 MB plus one byte, exceeds MaxSize and stays.
			objTask.MinSize = 1;
			objTask.MaxSize = 2;
			// Text in the folder name matches "Season 1" without regard to case, while season.bin
			// sits in no such folder and stays.
			AddTask("Text in folder", "", Path.Combine(mstrRoot, "folder"), FileAction.Move, "season", InterpretAs.Text, Location.FolderName);
			// Each ? matches one character and case is ignored, so S01E02 in Show.S01E02.bin
			// matches s??e??.
			AddTask("Wildcard in name", "", Path.Combine(mstrRoot, "wildcard"), FileAction.Move, "s??e??", InterpretAs.Wildcard, Location.FileName);
			// With Location.Both the pattern is tested on the folder relative to the source
			// followed by the name. Show7/ep3.bin matches, while Show7/x/ep3.bin has an extra
			// folder and stays.
			AddTask("Regex in both", "", Path.Combine(mstrRoot, "regex"), FileAction.Move, @"^Show\d+[\\/]ep\d+\.", InterpretAs.Regex, Location.Both);
			MakeFile("src/large.bin", 1024 * 1024 + 1);
			MakeFile("src/huge.bin", 2 * 1024 * 1024 + 1);
			MakeFile("src/Season 1/a.bin");
			MakeFile("src/season.bin");
			MakeFile("src/Show.S01E02.bin");
			MakeFile("src/Show7/ep3.bin");
			MakeFile("src/Show7/x/ep3.bin");

			Dispatch(strSource);

			Assert.True(File.Exists(Path.Combine(mstrRoot, "big/large.bin")));
			Assert.True(File.Exists(Path.Combine(mstrRoot, "src/huge.bin")));
			Assert.True(File.Exists(Path.Combine(mstrRoot, "folder/Season 1/a.bin")));
			Assert.True(File.Exists(Path.Combine(mstrRoot, "src/season.bin")));
			Assert.True(File.Exists(Path.Combine(mstrRoot, "wildcard/Show.S01E02.bin")));
			Assert.True(File.Exists(Path.Combine(mstrRoot, "regex/Show7/ep3.bin")));
			Assert.True(File.Exists(Path.Combine(mstrRoot, "src/Show7/x/ep3.bin")));
		}

		[Fact]
		public void ProcessFile_AppliesReplacementsToTheNameOnly()
		{
			string strSource = Dir("src");
			Task objTask = AddTask("Tv", "avi", Path.Combine(mstrRoot, "tv"));
			// Traced on Show.name.S01E02.avi: the dots become spaces in the name only, giving
			// "Show name S01E02". The case-insensitive regex turns S01E02 into 01x02, and the
			// case-sensitive "show" does not match "Show". The extension .avi is left unchanged.
			objTask.ReplacementList.Add(new Replacement(".", " ", false, false));
			objTask.ReplacementList.Add(new Replacement(@"s(\d+)e(\d+)", "$1x$2", true, false));
			objTask.ReplacementList.Add(new Replacement("show", "X", false, true));
			MakeFile("src/Show.name.S01E02.avi");

			Dispatch(strSource);

			Assert.Equal(new[] { "Show name 01x02.avi" }, Directory.GetFiles(Path.Combine(mstrRoot, "tv")).Select(Path.GetFileName));
		}

		[Fact]
		public void ProcessFile_DuplicatesAreReplacedNumberedOrLeft()
		{
			string strSource = Dir("src");
			string strTarget = Dir("dst");
			AddTask("Videos", "avi", strTarget);
			File.WriteAllText(Path.Combine(strTarget, "a.avi"), "old");

			// By default a duplicate replaces the target, and the old file goes to today's backup
			// bin entry.
			File.WriteAllText(MakeFile("src/a.avi"), "new");
			Dispatch(strSource);
			Assert.Equal("new", File.ReadAllText(Path.Combine(strTarget, "a.avi")));
			Assert.Equal("old", File.ReadAllText(Processing.Action.GetBackupBinFile(Path.Combine(strTarget, "a.avi"), DateTime.Today)));

			// Value 1 keeps both files and numbers the new copy "a (2).avi".
			Settings.ActionOnDuplicate = 1;
			File.WriteAllText(MakeFile("src/a.avi"), "both");
			Dispatch(strSource);
			Assert.Equal("both", File.ReadAllText(Path.Combine(strTarget, "a (2).avi")));

			// Value 2 leaves the source file where it is and leaves the target unchanged.
			Settings.ActionOnDuplicate = 2;
			File.WriteAllText(MakeFile("src/a.avi"), "left");
			Dispatch(strSource);
			Assert.Equal("left", File.ReadAllText(Path.Combine(strSource, "a.avi")));
			Assert.Equal("new", File.ReadAllText(Path.Combine(strTarget, "a.avi")));
		}

		[Fact]
		public void ProcessFile_DeletesToTheBinOrForGood()
		{
			string strSource = Dir("src");
			// A Delete task sends x.tmp to the backup bin. unknown.dat stays because deleting
			// invalid files is off by default.
			AddTask("Junk", "tmp", "", FileAction.Delete);
			string strJunk = MakeFile("src/x.tmp");
			string strInvalid = MakeFile("src/unknown.dat");

			Dispatch(strSource);
			Assert.False(File.Exists(strJunk));
			Assert.True(File.Exists(Processing.Action.GetBackupBinFile(strJunk, DateTime.Today)));
			Assert.True(File.Exists(strInvalid));

			Settings.DeleteInvalidFiles = true;
			Settings.MoveToRecycleBin = false;
			// Any bin copy is removed first, so that the final check is not fooled by a leftover
			// file.
			File.Delete(Processing.Action.GetBackupBinFile(strInvalid, DateTime.Today));
			Dispatch(strSource);
			Assert.False(File.Exists(strInvalid));
			Assert.False(File.Exists(Processing.Action.GetBackupBinFile(strInvalid, DateTime.Today)));
		}

		[Fact]
		public void ProcessFile_RunsTheTaskCommandsWithTheirTags()
		{
			string strSource = Dir("src");
			Task objTask = AddTask("Videos", "avi", Path.Combine(mstrRoot, "dst"));
			// Tags are written in either case. {file} becomes the dispatched path and {TASK}
			// becomes the task name, so touch creates a.avi.Videos in dst.
			objTask.CommandList.Add(new Command("/usr/bin/touch", "\"{file}.{TASK}\"", false));
			MakeFile("src/a.avi");

			Dispatch(strSource);

			Assert.True(File.Exists(Path.Combine(mstrRoot, "dst/a.avi.Videos")));
		}

		[Fact]
		public void ProcessFile_ExtractsArchivesAndQueuesTheirFiles()
		{
			string strSource = Dir("src");
			string strZip = MakeZip("src/set.zip", "inner/movie.avi");
			string strLocked = MakeZip("src/locked.zip", "other.avi");
			File.SetAttributes(strLocked, FileAttributes.ReadOnly);
			string strBroken = MakeFile("src/broken.zip", 10);
			// A second RAR volume is expected to be skipped without a log line.
			string strNextVolume = MakeFile("src/film.part2.rar", 10);
			AddTask("Everything", "", Path.Combine(mstrRoot, "dst"));

			List<FileDirInfo> colAdded = Dispatch(strSource);

			// Two files are added, movie.avi from set.zip and other.avi from locked.zip, each
			// extracted under the temp folder. broken.zip is expected to fail and to be logged on
			// a line starting "[2]".
			Assert.Equal(2, colAdded.Count);
			Assert.True(File.Exists(Path.Combine(mstrRoot, "dst/inner/movie.avi")));
			Assert.True(File.Exists(Path.Combine(mstrRoot, "dst/other.avi")));
			Assert.StartsWith(Path.GetTempPath(), colAdded[0].SourcePath);
			// The extracted zip is deleted, but the read-only one is kept until
			// DeleteLockedArchiveFiles is set.
			Assert.False(File.Exists(strZip));
			Assert.True(File.Exists(strLocked));
			Assert.True(File.Exists(strBroken));
			Assert.True(File.Exists(strNextVolume));
			Common.DumpLogToFile();
			Assert.Contains(Common.GetLogFileContent(), strLine => strLine.StartsWith("[2]") && strLine.Contains(strBroken));
			Assert.DoesNotContain(Common.GetLogFileContent(), strLine => strLine.Contains(strNextVolume));
			foreach (FileDirInfo objAdded in colAdded)
			{
				// Clearing up to the temp path removes each extraction folder.
				Processing.Action.ClearSourcePath(objAdded.File.DirectoryName, Path.GetTempPath());
				Assert.False(Directory.Exists(objAdded.SourcePath));
			}

			Settings.DeleteLockedArchiveFiles = true;
			Dispatch(strSource);
			Assert.False(File.Exists(strLocked));
		}

		[Fact]
		public void ClearSourcePath_RemovesEmptyFoldersButNeverTheRoot()
		{
			string strSource = Dir("src");
			MakeFile("src/a/b/info.nfo");
			MakeFile("src/a/keep.avi");
			Dir("src/c/d");

			// Clearing a/b is expected to remove b even though it still holds info.nfo, and to
			// keep a while keep.avi is in it.
			Processing.Action.ClearSourcePath(Path.Combine(strSource, "a/b"), strSource);
			Assert.False(Directory.Exists(Path.Combine(strSource, "a/b")));
			Assert.True(Directory.Exists(Path.Combine(strSource, "a")));

			File.Delete(Path.Combine(strSource, "a/keep.avi"));
			Processing.Action.ClearSourcePath(Path.Combine(strSource, "a"), strSource);
			Assert.False(Directory.Exists(Path.Combine(strSource, "a")));

			// With no stop folder the empty c/d chain is removed, which leaves src itself empty.
			Processing.Action.ClearSourcePath(strSource);
			Assert.Empty(Directory.GetFileSystemEntries(strSource));
			// When the folder is the stop folder itself, it is kept.
			Processing.Action.ClearSourcePath(strSource, strSource);
			Assert.True(Directory.Exists(strSource));
		}

		[Fact]
		public void ClearBackupBin_DropsDaysOlderThanTheCount()
		{
			// Bin files are placed by day. With BackupDayCount 2, the day three days back is
			// dropped and the day two days back is kept.
			string strOld = Processing.Action.GetBackupBinFile(MakeFile("old.avi"), DateTime.Today.AddDays(-3));
			string strKept = Processing.Action.GetBackupBinFile(MakeFile("kept.avi"), DateTime.Today.AddDays(-2));
			foreach (string strFile in new[] { strOld, strKept })
			{
				Directory.CreateDirectory(Path.GetDirectoryName(strFile));
				File.WriteAllText(strFile, "x");
			}
			Settings.BackupDayCount = 2;

			Processing.Action.ClearBackupBin();

			Assert.False(File.Exists(strOld));
			Assert.True(File.Exists(strKept));
			// GetOriginalFile maps a bin path back to the file's original path.
			Assert.Equal(Path.Combine(mstrRoot, "kept.avi"), Processing.Action.GetOriginalFile(strKept));
			// The bin is removed so that later tests start without it.
			Directory.Delete(Common.BACKUP_BIN_PATH, true);
		}

		[Fact]
		public void Settings_AreSavedAndReadBack()
		{
			AddTask("Movies", "avi,mkv", "/films", FileAction.Copy, "x", InterpretAs.Wildcard, Location.Both).CommandList.Add(new Command("run", "{FILE}", true));
			Settings.TaskList[0].ReplacementList.Add(new Replacement("a", "b", true, true));
			Settings.SourcePathList = new List<string> { "/one", "/two" };
			Settings.BackupDayCount = 12;
			AppProperties<Settings>.Settings.Save();
			// Clearing the list in memory proves that the reload reads the file.
			Settings.TaskList.Clear();

			AppProperties<Settings>.Settings.ReLoad();

			Task objTask = Settings.TaskList.Single();
			Assert.Equal(new[] { "/one", "/two" }, Settings.SourcePathList);
			Assert.Equal(12, Settings.BackupDayCount);
			Assert.Equal(new[] { "avi", "mkv" }, objTask.Types);
			Assert.Equal(FileAction.Copy, objTask.Action);
			Assert.Equal(Location.Both, objTask.Location);
			Assert.True(objTask.CommandList.Single().IsDosCommand);
			Assert.True(objTask.ReplacementList.Single().CaseSensitive);
		}

		[Fact]
		public void Settings_DefaultsHoldTheFourMediaTasks()
		{
			// FirstRun is true on a fresh store, and the four tasks are compared without regard to
			// order.
			Assert.True(Settings.FirstRun);
			AppProperties<Settings>.Settings.ReLoad();
			Assert.Equal(new[] { "Movies", "Tv Shows", "Music", "Photos" }.OrderBy(strName => strName), Settings.TaskList.Select(objTask => objTask.Name).OrderBy(strName => strName));
		}

		[Fact]
		public void ConvertLegacySettings_ConvertsTheOlderLayoutOnce()
		{
			LegacySettings objLegacy = new LegacySettings(true) { SourcePathList = new List<string> { "/in" }, DeleteInvalidFiles = true };
			objLegacy.TaskList.Add(new LegacyTask("Old", true, @"\d+", true, Location.FolderName, new List<string> { "avi" }, 1, 9, "/out", new List<LegacyReplacement> { new LegacyReplacement("a", "b", false, true) }));
			string strFile = Path.Combine(Common.CONFIG_PATH, Common.SETTINGS_FILENAME);
			using (FileStream objStream = File.Create(strFile))
			{
				// The file is written under the root name Settings, at the path where the current
				// settings file is read.
				new System.Xml.Serialization.XmlSerializer(typeof(LegacySettings), new System.Xml.Serialization.XmlRootAttribute("Settings")).Serialize(objStream, objLegacy);
			}

			Common.ConvertLegacySettings();
			string strConverted = File.ReadAllText(strFile);
			// A second conversion is expected to leave the file unchanged, so the conversion
			// applies only once.
			Common.ConvertLegacySettings();

			Assert.Equal(strConverted, File.ReadAllText(strFile));
			Assert.Equal(new[] { "/in" }, Settings.SourcePathList);
			Assert.True(Settings.DeleteInvalidFiles);
			Task objTask = Settings.TaskList.Single();
			// The legacy task is expected to become a Regex task that keeps its location,
			// destination and replacement.
			Assert.Equal(InterpretAs.Regex, objTask.InterpretAs);
			Assert.Equal(Location.FolderName, objTask.Location);
			Assert.Equal("/out", objTask.DestinationPath);
			Assert.Equal("b", objTask.ReplacementList.Single().ToText);
		}

		[Fact]
		public void Log_IsWrittenAndReadBackAsTheViewerParsesIt()
		{
			Common.ClearLogFile();
			Common.WriteToLog("first line", LogLevel.Basic);
			// A message with a line break is expected to be stored on one line, with the break
			// turned into a space.
			Common.WriteToLog("broken" + Environment.NewLine + "in two", LogLevel.ERROR);
			Common.DumpLogToFile();

			List<string> colLine = Common.GetLogFileContent();
			Match objMatch = new Regex(Common.LOG_LINE_REGEX).Match(colLine[1]);

			Assert.Equal(2, colLine.Count);
			// Group 1 holds the level, used as an index into the severity names for "en", and
			// group 3 holds the message.
			Assert.Equal("Error", Common.SEVERITY_SETS["en"][Convert.ToInt16(objMatch.Groups[1].Value)]);
			Assert.Equal("broken in two", objMatch.Groups[3].Value);
			Common.ClearLogFile();
			Assert.Empty(Common.GetLogFileContent());
		}
	}
}
