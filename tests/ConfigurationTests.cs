/*
 * Drives the Configuration forms in process. The tests set their private controls, click them and
 * answer dialogs through handlers that are registered before the action that opens the dialog.
 * They then check the saved settings, files, log and the visible lists. The batch-run test instead
 * launches Configuration.exe under mono and waits for it to exit, so that test sees only what
 * reached disk.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Configuration;
using Configuration.Forms;
using Processing;
using Xunit;

namespace Tests
{
	public class ConfigurationTests : TestBase
	{
		/// <summary>
		/// DoEvents pumps the pending messages so that work queued when the form is shown runs
		/// before the test reads any control.
		/// </summary>
		private MainForm OpenMainForm()
		{
			MainForm frmMain = new MainForm();
			frmMain.Show();
			Application.DoEvents();
			return frmMain;
		}

		[Fact]
		public void MainForm_EditsTheTaskListAndSavesIt()
		{
			// Turning both flags off keeps opening the form from showing the wizard or starting a
			// version check, which other tests cover.
			Settings.FirstRun = false;
			Settings.CheckNewVersion = false;
			AddTask("A", "avi", "/a");
			AddTask("B", "mp3", "/b");
			MainForm frmMain = OpenMainForm();
			ListView lsvTask = Field<ListView>(frmMain, "lsvTaskList");

			// The handler is registered first because the task dialog opens modally inside the
			// click.
			OnDialog("TaskForm", frmTask => { Field<TextBox>(frmTask, "txtName").Text = "C"; Field<TextBox>(frmTask, "txtDestination").Text = "/c"; Click(frmTask, "btnOK"); });
			Click(frmMain, "mnuAddTask");
			OnDialog("TaskForm", frmTask => { Field<TextBox>(frmTask, "txtName").Text = "D"; Click(frmTask, "btnOK"); });
			Click(frmMain, "mnuDuplicateTask");
			// The duplicate is expected to be selected and last in the list, so moving it down is
			// disabled.
			Assert.False(Field<ToolStripMenuItem>(frmMain, "mnuMoveDownTask").Enabled);
			Click(frmMain, "mnuMoveUpTask");
			lsvTask.Items[0].Selected = true;
			// With the top row selected, moving up is expected to be disabled.
			Assert.False(Field<ToolStripMenuItem>(frmMain, "mnuMoveUpTask").Enabled);
			Click(frmMain, "mnuMoveDownTask");
			OnDialog("TaskForm", frmTask => { Field<TextBox>(frmTask, "txtName").Text = "E"; Click(frmTask, "btnOK"); });
			Click(frmMain, "mnuEditTask");
			// Unchecking B marks that task inactive, and the save must keep this.
			lsvTask.Items[0].Checked = false;
			lsvTask.Items[3].Selected = true;
			OnDialog("MessageBoxForm", frmMessage => frmMessage.DialogResult = DialogResult.Yes);
			Click(frmMain, "mnuDeleteTask");
			Click(frmMain, "mnuSave");
			frmMain.Close();

			AppProperties<Settings>.Settings.ReLoad();
			// The expected order traces as A,B → A,B,C → A,B,C,D (duplicate of C renamed) →
			// A,B,D,C → B,A,D,C → B,E,D,C → B,E,D after deleting C.
			Assert.Equal(new[] { "B", "E", "D" }, Settings.TaskList.Select(objTask => objTask.Name));
			// The list view is read after Close to show that the visible order matches the stored
			// one. Column 1 holds the name.
			Assert.Equal(new[] { "B", "E", "D" }, lsvTask.Items.Cast<ListViewItem>().Select(objItem => objItem.SubItems[1].Text));
			Assert.False(Settings.TaskList[0].IsActive);
			// D keeps C's destination, /c, because it was duplicated from C before it was renamed.
			Assert.Equal("/c", Settings.TaskList[2].DestinationPath);
		}

		[Fact]
		public void MainForm_AsksToSaveOnExitAndKeepsItsPlace()
		{
			Settings.FirstRun = false;
			Settings.CheckNewVersion = false;
			AddTask("A", "avi", "/a");
			MainForm frmMain = OpenMainForm();
			frmMain.Size = new System.Drawing.Size(600, 450);
			Field<ListView>(frmMain, "lsvTaskList").Items[0].Checked = false;

			// Cancel on the save prompt is expected to abort closing, so the form stays visible.
			OnDialog("MessageBoxForm", frmMessage => frmMessage.DialogResult = DialogResult.Cancel);
			frmMain.Close();
			Assert.True(frmMain.Visible);
			// Yes saves the unchecked task before the form closes.
			OnDialog("MessageBoxForm", frmMessage => frmMessage.DialogResult = DialogResult.Yes);
			frmMain.Close();

			AppProperties<Settings>.Settings.ReLoad();
			AppProperties<FormSettings>.Settings.ReLoad();
			Assert.False(Settings.TaskList[0].IsActive);
			// The size is stored in FormSettings on close and applied again to a newly opened
			// MainForm.
			Assert.Equal(new System.Drawing.Size(600, 450), AppProperties<FormSettings>.Settings.Default.FormSize);
			MainForm frmReopened = OpenMainForm();
			Assert.Equal(new System.Drawing.Size(600, 450), frmReopened.Size);
			frmReopened.Close();
		}

		[Fact]
		public void MainForm_FirstRunWizardSetsTheMediaTasks()
		{
			// FirstRun is not set here, so the default, true, makes opening the form show the
			// wizard.
			AppProperties<Settings>.Settings.ReLoad();
			Settings.CheckNewVersion = false;
			OnDialog("WizardForm", frmWizard =>
			{
				Field<ListBox>(frmWizard, "lstSourcePath").Items.Add("/in");
				// Music is left empty, so its task is expected to stay inactive.
				Field<TextBox>(frmWizard, "txtMovies").Text = "/movies";
				Click(frmWizard, "btnOK");
			});

			OpenMainForm().Close();

			AppProperties<Settings>.Settings.ReLoad();
			Assert.False(Settings.FirstRun);
			Assert.Equal(new[] { "/in" }, Settings.SourcePathList);
			Task objMovies = Settings.TaskList.Single(objTask => objTask.Name == "Movies");
			Assert.True(objMovies.IsActive);
			Assert.Equal("/movies", objMovies.DestinationPath);
			Assert.False(Settings.TaskList.Single(objTask => objTask.Name == "Music").IsActive);
		}

		[Fact]
		public void MainForm_ShowsANewerVersionFromTheFeed()
		{
			// The update check is expected to take the version 9.05 from the second item's setup
			// link and to skip the first item.
			File.WriteAllText("/tmp/dispatch-tests-feed.xml", "<rss><channel><item><link>https://sourceforge.net/news</link></item><item><link>https://sourceforge.net/files/setup_9.05.exe</link></item></channel></rss>");
			File.WriteAllText("/tmp/dispatch-tests-features.txt", "Faster dispatch");
			Settings.FirstRun = false;
			// CheckNewVersion is left as it is, so opening the form runs the check.
			string strShown = null;
			OnDialog("NewVersionForm", frmVersion => { strShown = Field<Label>(frmVersion, "lblNewVersion").Text + Field<TextBox>(frmVersion, "txtFeatures").Text; frmVersion.Close(); });

			OpenMainForm().Close();

			Assert.Contains("9.05", strShown);
			Assert.Contains("Faster dispatch", strShown);
			// After a check, the next check date is expected to lie in the future, compared in
			// ticks.
			Assert.True(AppProperties<FormSettings>.Settings.Default.NextUpdateCheckDate > DateTime.Now.Ticks);
		}

		[Fact]
		public void MainForm_HelpOpensTheShippedHelpFile()
		{
			Settings.FirstRun = false;
			Settings.CheckNewVersion = false;
			MainForm frmMain = OpenMainForm();

			// Without the file, Help shows its missing-file message instead of opening it.
			Assert.True(File.Exists(Common.HELP_FULLPATH_FILENAME));
			// Mono cannot open a document here (README), so the opening itself throws.
			Assert.Throws<System.ComponentModel.Win32Exception>(() => Click(frmMain, "mnuHelp"));
			frmMain.Close();
		}

		[Fact]
		public void LogViewForm_ListsTheLogByLevelAndClearsIt()
		{
			// Dumping and then clearing starts the test from an empty file, whatever earlier
			// writes left buffered.
			Common.DumpLogToFile();
			Common.ClearLogFile();
			Common.WriteToLog("one", LogLevel.Basic);
			Common.WriteToLog("two", LogLevel.Medium);
			Common.WriteToLog("three", LogLevel.ERROR);
			// Writing the same error twice is still expected to give a single Error row.
			Common.WriteToLog("three", LogLevel.ERROR);
			Common.DumpLogToFile();
			LogViewForm frmLog = new LogViewForm();
			frmLog.Show();
			ListView lsvLog = Field<ListView>(frmLog, "lsvLogView");

			Assert.Equal(new[] { "Basic", "Medium", "Error" }, lsvLog.Items.Cast<ListViewItem>().Select(objItem => objItem.Text));
			// Filter index 1 hides the Basic entry and leaves the Medium and Error lines. Column 2
			// holds the message.
			Field<ComboBox>(frmLog, "cboLogFilter").SelectedIndex = 1;
			Assert.Equal(new[] { "two", "three" }, lsvLog.Items.Cast<ListViewItem>().Select(objItem => objItem.SubItems[2].Text));
			// Clearing asks first, and Yes empties the log file.
			OnDialog("MessageBoxForm", frmMessage => frmMessage.DialogResult = DialogResult.Yes);
			Click(frmLog, "btnClearLog");
			// Index 2 keeps only errors, and the cleared file has none.
			Field<ComboBox>(frmLog, "cboLogFilter").SelectedIndex = 2;
			Assert.Empty(lsvLog.Items);
			Common.WriteToLog("four", LogLevel.ERROR);
			Common.DumpLogToFile();
			// Refresh rereads the file, so the newly dumped error appears.
			Click(frmLog, "btnRefresh");
			Assert.Single(lsvLog.Items);
			// Emptied by another program, the file shows no row after a refresh.
			Common.ClearLogFile();
			Click(frmLog, "btnRefresh");
			Assert.Empty(lsvLog.Items);
			frmLog.Close();

			Assert.Empty(Common.GetLogFileContent());
			// The last chosen filter is stored as ERROR, and the form reports that the settings
			// changed.
			Assert.Equal(LogLevel.ERROR, Settings.LogFilter);
			Assert.True(frmLog.SettingsHasChanged);
		}

		[Fact]
		public void TaskForm_BuildsTheTaskAndRefusesOneWithoutName()
		{
			TaskForm frmTask = new TaskForm();
			frmTask.Show();
			// OK with no name shows a message and leaves CurrentTask null.
			OnDialog("MessageBoxForm", frmMessage => frmMessage.DialogResult = DialogResult.OK);
			Click(frmTask, "btnOK");
			Assert.Null(frmTask.CurrentTask);

			Field<TextBox>(frmTask, "txtName").Text = "Tv";
			Field<TextBox>(frmTask, "txtContaining").Text = "S01";
			// The combo indexes are cast from the enums, so each list must follow its enum's
			// order.
			Field<ComboBox>(frmTask, "cboInterpretAs").SelectedIndex = (int)InterpretAs.Wildcard;
			Field<ComboBox>(frmTask, "cboLocation").SelectedIndex = (int)Location.Both;
			// Types are split on the comma and trimmed while their case is kept: "avi, MKV" gives
			// avi and MKV.
			Field<TextBox>(frmTask, "txtTypes").Text = "avi, MKV";
			Field<NumericUpDown>(frmTask, "numMaxSize").Value = 5;
			Field<ComboBox>(frmTask, "cboAction").SelectedIndex = (int)FileAction.Copy;
			Field<TextBox>(frmTask, "txtDestination").Text = "/tv";
			// The fourth cell, true, is expected to come back as CaseSensitive.
			Field<DataGridView>(frmTask, "dgvReplacement").Rows.Add(".", " ", false, true);
			// The command dialog opens inside the click and is answered with an executable and the
			// DOS flag.
			OnDialog("CommandForm", frmCommand => { Field<TextBox>(frmCommand, "txtExecutable").Text = "run"; Field<CheckBox>(frmCommand, "chkDosCommand").Checked = true; Click(frmCommand, "btnOK"); });
			Click(frmTask, "btnAddCommand");
			Click(frmTask, "btnOK");

			Task objTask = frmTask.CurrentTask;
			Assert.Equal(DialogResult.OK, frmTask.DialogResult);
			Assert.Equal(new object[] { "Tv", "S01", InterpretAs.Wildcard, Location.Both, 5, FileAction.Copy, "/tv" }, new object[] { objTask.Name, objTask.Containing, objTask.InterpretAs, objTask.Location, objTask.MaxSize, objTask.Action, objTask.DestinationPath });
			Assert.Equal(new[] { "avi", "MKV" }, objTask.Types);
			Assert.True(objTask.ReplacementList.Single().CaseSensitive);
			Assert.Equal("run", objTask.CommandList.Single().Executable);
		}

		[Fact]
		public void TaskForm_PreviewsWhereTheFilesWouldGo()
		{
			// Only the configured source folders are previewed.
			Settings.SourcePathList = new List<string> { Dir("src") };
			string strFile = MakeFile("src/show/a.avi");
			MakeFile("src/b.txt");
			MakeZip("src/set.zip", "inner/c.avi");
			TaskForm frmTask = new TaskForm();
			Field<TextBox>(frmTask, "txtTypes").Text = "avi";
			Field<TextBox>(frmTask, "txtDestination").Text = "/dst";

			Click(frmTask, "btnPreview");

			// Each row joins source, destination and archive name with '>'. A plain file keeps its
			// subfolder under /dst and has an empty archive column, while the zip entry shows its
			// inner path and set.zip. b.txt matches no type, so it has no row. The rows are sorted
			// so the check does not depend on preview order.
			Assert.Equal(new[] { strFile + ">/dst/show/a.avi>", "inner/c.avi>/dst/inner/c.avi>set.zip" },
				Field<ListView>(frmTask, "lsvPreview").Items.Cast<ListViewItem>().Select(objItem => string.Join(">", objItem.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(objSub => objSub.Text))).OrderBy(strRow => strRow, StringComparer.Ordinal));
		}

		[Fact]
		public void CommandForm_TestRunsTheCommandAndADosCommand()
		{
			CommandForm frmCommand = new CommandForm(new List<Command>());
			frmCommand.Show();
			Field<TextBox>(frmCommand, "txtExecutable").Text = "/usr/bin/touch";
			// touch runs directly with the path as its argument and creates the file.
			Field<TextBox>(frmCommand, "txtArguments").Text = Path.Combine(mstrRoot, "direct");
			// Each test run is expected to end with a message box that is answered OK.
			OnDialog("MessageBoxForm", frmMessage => frmMessage.DialogResult = DialogResult.OK);
			Click(frmCommand, "btnTest");
			// With the DOS flag, the executable and arguments are expected to form one shell line,
			// so the redirection writes "dos" into the file.
			Field<TextBox>(frmCommand, "txtExecutable").Text = "echo dos >";
			Field<TextBox>(frmCommand, "txtArguments").Text = Path.Combine(mstrRoot, "dos");
			Field<CheckBox>(frmCommand, "chkDosCommand").Checked = true;
			OnDialog("MessageBoxForm", frmMessage => frmMessage.DialogResult = DialogResult.OK);
			Click(frmCommand, "btnTest");

			Assert.True(File.Exists(Path.Combine(mstrRoot, "direct")));
			Assert.Equal("dos", File.ReadAllText(Path.Combine(mstrRoot, "dos")).Trim());
		}

		[Fact]
		public void SourcePathForm_StoresTheEditedList()
		{
			Settings.SourcePathList = new List<string> { "/one", "/two" };
			SourcePathForm frmSource = new SourcePathForm();
			Field<ListBox>(frmSource, "lstSourcePath").SelectedIndex = 0;

			// Remove drops the selected first path, and OK stores the rest in Settings.
			Click(frmSource, "btnRemove");
			Click(frmSource, "btnOK");

			Assert.Equal(new[] { "/two" }, Settings.SourcePathList);
		}

		[Fact]
		public void OptionForm_WarnsOnInvalidFileDeletionAndStoresTheOptions()
		{
			OptionForm frmOption = new OptionForm();
			frmOption.Show();
			bool blnWarned = false;
			// Checking deletion of invalid files shows a warning. Ticking its skip box is expected
			// to set SkipWarning in FormSettings.
			OnDialog("WarningForm", frmWarning => { blnWarned = true; Field<CheckBox>(frmWarning, "chkSkipMessage").Checked = true; frmWarning.Close(); });
			Field<CheckBox>(frmOption, "chkDeleteInvalidFiles").Checked = true;
			Assert.True(blnWarned);
			// Toggling again leaves the box checked for the save.
			Field<CheckBox>(frmOption, "chkDeleteInvalidFiles").Checked = false;
			Field<CheckBox>(frmOption, "chkDeleteInvalidFiles").Checked = true;
			Field<NumericUpDown>(frmOption, "numBackupDayCount").Value = 7;
			Field<ComboBox>(frmOption, "cboActionOnDuplicate").SelectedIndex = 2;

			Click(frmOption, "btnOK");

			Assert.True(AppProperties<FormSettings>.Settings.Default.SkipWarning);
			Assert.True(Settings.DeleteInvalidFiles);
			Assert.Equal(7, Settings.BackupDayCount);
			Assert.Equal(2, Settings.ActionOnDuplicate);
		}

		[Fact]
		public void BackupBinForm_RestoresAFileToItsPlace()
		{
			// A Delete task with no destination sends x.tmp to the backup bin, where the bin form
			// can restore it from.
			AddTask("Junk", "tmp", "", FileAction.Delete);
			string strFile = MakeFile("src/x.tmp");
			Dispatch(Path.Combine(mstrRoot, "src"));
			Assert.False(File.Exists(strFile));
			BackupBinForm frmBin = new BackupBinForm();
			frmBin.Show();
			ListView lsvBin = Field<ListView>(frmBin, "lsvBackupBin");

			// Each row is found by the original path in its first column.
			lsvBin.Items.Cast<ListViewItem>().Single(objItem => objItem.Text == strFile).Selected = true;
			Click(frmBin, "btnRestore");

			Assert.True(File.Exists(strFile));
			Assert.DoesNotContain(lsvBin.Items.Cast<ListViewItem>(), objItem => objItem.Text == strFile);
		}

		[Fact]
		public void ErrorForm_ShowsTheMessageAndTheStack()
		{
			Exception objError;
			// Throwing and catching gives the exception a stack trace that names this test method,
			// which the form must show.
			try
			{
				throw new InvalidOperationException("broken settings");
			}
			catch (Exception ex)
			{
				objError = ex;
			}
			ErrorForm frmError = new ErrorForm(objError);
			frmError.Show();

			Assert.Contains("broken settings", Field<TextBox>(frmError, "txtErrorText").Text);
			Assert.Contains(nameof(ErrorForm_ShowsTheMessageAndTheStack), Field<TextBox>(frmError, "txtErrorText").Text);
			frmError.Close();
		}

		[Fact]
		public void BatchRun_DispatchesOneFolderOrAllAndLogsAWrongFolder()
		{
			Settings.SourcePathList = new List<string> { Dir("one"), Dir("two") };
			AddTask("Movies", "avi", Path.Combine(mstrRoot, "movies"));
			// The settings are saved to disk because the run happens in a separate process that
			// reads them from there.
			AppProperties<Settings>.Settings.Save();
			MakeFile("one/sub/a.avi");
			MakeFile("two/b.avi");

			// /RUN with a folder dispatches only that folder: one/sub/a.avi moves with its
			// subfolder, the emptied sub is removed and two is left untouched.
			RunConfiguration("/RUN \"" + Path.Combine(mstrRoot, "one") + "\"");
			Assert.True(File.Exists(Path.Combine(mstrRoot, "movies/sub/a.avi")));
			Assert.False(Directory.Exists(Path.Combine(mstrRoot, "one/sub")));
			Assert.True(File.Exists(Path.Combine(mstrRoot, "two/b.avi")));

			// -run without a folder dispatches every source folder. The tests expect the switch to
			// match with either prefix and in any case.
			RunConfiguration("-run");
			Assert.True(File.Exists(Path.Combine(mstrRoot, "movies/b.avi")));

			MakeFile("two/c.avi");
			// A folder that does not exist dispatches nothing, not even the other folders, and its
			// path is logged.
			RunConfiguration("/run \"" + Path.Combine(mstrRoot, "missing") + "\"");
			Assert.True(File.Exists(Path.Combine(mstrRoot, "two/c.avi")));
			Assert.Contains(Common.GetLogFileContent(), strLine => strLine.Contains(Path.Combine(mstrRoot, "missing")));
		}

		private static void RunConfiguration(string astrArguments)
		{
			// UseShellExecute false starts mono directly, and the working directory is the test
			// output folder. WaitForExit makes the assertions see the finished run.
			using (Process objProcess = Process.Start(new ProcessStartInfo("mono", "Configuration.exe " + astrArguments) { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory }))
			{
				objProcess.WaitForExit();
			}
		}
	}
}
