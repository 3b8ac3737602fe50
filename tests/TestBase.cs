/*
 * Gives each xUnit test its own temporary folder and resets the shared settings before it runs.
 * The constructor deletes both stored settings files, reloads both settings objects and empties
 * the task list. Helpers then build files, zip archives and tasks under that folder, and run a
 * batch-style dispatch over it. Other helpers drive forms through reflection and answer modal
 * dialogs with a polling timer. Parallel runs are turned off because every test shares the same
 * static settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Processing;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Each test gets its own folder and the shipped default settings, with no task.
	/// </summary>
	public abstract class TestBase : IDisposable
	{
		/// <summary>
		/// The "N" format gives 32 hex digits with no hyphens, so each test instance gets a folder
		/// no other instance uses.
		/// </summary>
		protected readonly string mstrRoot = Path.Combine(Path.GetTempPath(), "dispatch-tests-" + Guid.NewGuid().ToString("N"));

		protected TestBase()
		{
			Directory.CreateDirectory(mstrRoot);
			// These deletes must come before the ReLoad calls, so the reload finds no file from an
			// earlier test.
			File.Delete(Path.Combine(Common.CONFIG_PATH, Common.SETTINGS_FILENAME));
			File.Delete(Path.Combine(Common.CONFIG_PATH, "formsettings.xml"));
			AppProperties<Settings>.Settings.ReLoad();
			AppProperties<FormSettings>.Settings.ReLoad();
			Settings.TaskList.Clear();
		}

		protected static Settings Settings
		{
			get { return AppProperties<Settings>.Settings.Default; }
		}

		protected string Dir(string astrRelative)
		{
			// CreateDirectory also returns an existing folder, so a test can ask for the same
			// folder twice.
			return Directory.CreateDirectory(Path.Combine(mstrRoot, astrRelative)).FullName;
		}

		protected string MakeFile(string astrRelative, int aintLength = 1)
		{
			string strFile = Path.Combine(mstrRoot, astrRelative);
			Directory.CreateDirectory(Path.GetDirectoryName(strFile));
			// The file holds aintLength zero bytes; the default of one byte keeps it from being
			// empty.
			File.WriteAllBytes(strFile, new byte[aintLength]);
			return strFile;
		}

		protected Task AddTask(string astrName, string astrTypes, string astrDestination, FileAction aenuAction = FileAction.Move, string astrContaining = "", InterpretAs aenuInterpretAs = InterpretAs.Text, Location aenuLocation = Location.FileName)
		{
			// Empty entries are dropped, so "txt,,jpg" gives two types and "" gives none.
			Task objTask = new Task(astrName, true, astrContaining, aenuInterpretAs, aenuLocation, new List<string>(astrTypes.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)), 0, 0, astrDestination, aenuAction, new List<Command>(), new List<Replacement>());
			Settings.TaskList.Add(objTask);
			return objTask;
		}

		/// <summary>
		/// Dispatches every file under the folder as the batch run does.
		/// </summary>
		protected List<FileDirInfo> Dispatch(string astrSource)
		{
			List<FileDirInfo> colFile = new List<FileDirInfo>(Common.GetAllFilesFromPaths(new[] { astrSource }));
			List<FileDirInfo> colAdded = new List<FileDirInfo>();
			while (colFile.Count > 0)
			{
				FileDirInfo objFile = colFile[0];
				colFile.RemoveAt(0);
				// ProcessFile may append files to the list it gets by ref. For example, with one
				// file left the count is 1; if one file is appended the count becomes 2, so
				// GetRange(1, 1) records the new file, which a later pass also processes.
				int intCount = colFile.Count;
				Processing.Action.ProcessFile(objFile.File.FullName, objFile.SourcePath, ref colFile);
				colAdded.AddRange(colFile.GetRange(intCount, colFile.Count - intCount));
			}
			return colAdded;
		}

		protected string MakeZip(string astrRelative, string astrEntry)
		{
			string strZip = Path.Combine(mstrRoot, astrRelative);
			using (ZipArchive objZip = ZipFile.Open(strZip, ZipArchiveMode.Create))
			{
				// The writer is disposed before the archive, so the entry's content is written
				// before the zip is closed.
				using (StreamWriter objWriter = new StreamWriter(objZip.CreateEntry(astrEntry).Open()))
				{
					objWriter.Write("content");
				}
			}
			return strZip;
		}
		/// <summary>
		/// A control or field of a form, by its name in the form's code.
		/// </summary>
		protected static T Field<T>(object aobjForm, string astrName)
		{
			// If no field has this name, GetField returns null and the call throws.
			return (T)aobjForm.GetType().GetField(astrName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(aobjForm);
		}

		protected static void Click(object aobjForm, string astrName)
		{
			object objControl = Field<object>(aobjForm, astrName);
			// ToolStripItem does not derive from Control, so it gets PerformClick instead of
			// OnClick.
			if (objControl is ToolStripItem)
			{
				((ToolStripItem)objControl).PerformClick();
			}
			else
			{
				// Raised as a click does, also on a tab page or a form not shown.
				typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(objControl, new object[] { EventArgs.Empty });
			}
		}

		/// <summary>
		/// Acts on the next modal form whose type is named so (a message box included) once it shows.
		/// </summary>
		protected static void OnDialog(string astrTypeName, Action<Form> aobjAction)
		{
			// A Windows Forms timer ticks on the UI thread, so it keeps firing inside the dialog's
			// modal loop and checks every 50 ms.
			Timer objTimer = new Timer { Interval = 50 };
			objTimer.Tick += (sender, e) =>
			{
				Form frmDialog = Application.OpenForms.Cast<Form>().FirstOrDefault(frmOpen => frmOpen.GetType().Name == astrTypeName && frmOpen.Visible);
				if (frmDialog != null)
				{
					// The timer stops before the action runs, so a later tick cannot act on the
					// same dialog again.
					objTimer.Stop();
					objTimer.Dispose();
					aobjAction(frmDialog);
				}
			};
			objTimer.Start();
		}

		public virtual void Dispose()
		{
			Directory.Delete(mstrRoot, true);
		}
	}
}
