/*
 * Runs Service.exe under mono-service as a real background process and polls the file system to
 * check that files in the source folders land in their task folders, that a task saved while
 * running takes effect, and that logging survives shutdown. The lock file holds the process id
 * passed to kill, and its removal marks the stop.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Processing;
using Xunit;

namespace Tests
{
	public class ServiceTests : TestBase
	{
		[Fact]
		public void Service_ScansWatchesReloadsLogsAndStops()
		{
			string strLock = Path.Combine(mstrRoot, "service.lock");
			Settings.SourcePathList = new System.Collections.Generic.List<string> { Dir("one"), Dir("two") };
			AddTask("Movies", "avi", Path.Combine(mstrRoot, "movies"));
			AddTask("Music", "mp3", Path.Combine(mstrRoot, "music"), FileAction.Copy);
			AppProperties<Settings>.Settings.Save();
			MakeFile("one/a.avi");
			MakeFile("two/album/b.mp3");
			Common.ClearLogFile();

			Run("mono-service", string.Format("-l:\"{0}\" -d:\"{1}\" Service.exe", strLock, AppDomain.CurrentDomain.BaseDirectory));
			try
			{
				WaitFor(Path.Combine(mstrRoot, "movies/a.avi"));
				WaitFor(Path.Combine(mstrRoot, "music/album/b.mp3"));

				// The file sits in a new subfolder, so the target must keep the relative path
				// new/c.avi.
				MakeFile("two/new/c.avi");
				WaitFor(Path.Combine(mstrRoot, "movies/new/c.avi"));

				AddTask("Texts", "txt", Path.Combine(mstrRoot, "texts"));
				AppProperties<Settings>.Settings.Save();
				// The pause lets the service pick up the saved Texts task before d.txt appears.
				Thread.Sleep(2000);
				MakeFile("one/d.txt");
				WaitFor(Path.Combine(mstrRoot, "texts/d.txt"));
				Assert.Contains(Common.GetLogFileContent(), strLine => strLine.Contains("c.avi"));
			}
			finally
			{
				Run("kill", File.ReadAllText(strLock).Trim());
			}
			// Polls up to 100 × 100 ms, about 10 s.
			for (int intWait = 0; intWait < 100 && File.Exists(strLock); intWait++)
			{
				Thread.Sleep(100);
			}
			Assert.False(File.Exists(strLock));
			// What was logged just before the stop is written too.
			Assert.Contains(Common.GetLogFileContent(), strLine => strLine.Contains("d.txt"));
		}

		private static void Run(string astrFile, string astrArguments)
		{
			// Waiting makes each command finish before the test goes on.
			using (Process objProcess = Process.Start(new ProcessStartInfo(astrFile, astrArguments) { UseShellExecute = false }))
			{
				objProcess.WaitForExit();
			}
		}

		private static void WaitFor(string astrFile)
		{
			// Polls up to 200 × 100 ms, about 20 s, then asserts with the path as message.
			for (int intWait = 0; intWait < 200 && !File.Exists(astrFile); intWait++)
			{
				Thread.Sleep(100);
			}
			Assert.True(File.Exists(astrFile), astrFile);
		}
	}
}
