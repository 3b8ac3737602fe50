/*
 * Starts the program, first relaunching itself elevated through the "runas" verb when the user is
 * not an administrator. With no arguments it brings an already open main window to the front, or
 * else runs MainForm and writes the log once the form closes. With a first argument matching the
 * run pattern, it runs a batch instead: it gathers files from a given directory or from the
 * configured source paths, passes each through Processing.Action.ProcessFile, and can then clear
 * emptied folders. Any exception writes the log and shows ErrorForm.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text.RegularExpressions;
using Processing;
using Configuration.Forms;
namespace Configuration
{
    internal static class Program
    {

        /// <summary>
        /// With a null class name this matches any top-level window whose title equals the given
        /// text, returning IntPtr.Zero when none does.
        /// </summary>
        [DllImport("USER32.DLL", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindow(String lpClassName, String lpWindowName);

        [DllImport("USER32.DLL")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
                if (!principal.IsInRole(WindowsBuiltInRole.Administrator))
                {
                    ProcessStartInfo info = new ProcessStartInfo();
                    // "runas" asks Windows to start the new process elevated; this unelevated
                    // instance then returns without doing any work.
                    info.Verb = "runas";
                    info.FileName = Application.ExecutablePath;
                    // Each argument is quoted, its quotes and the backslashes before them escaped, so
                    // it reaches the elevated instance whole.
                    info.Arguments = string.Join(" ", Environment.GetCommandLineArgs().Skip(1).Select(strArg => "\"" + Regex.Replace(Regex.Replace(strArg, @"(\\*)""", @"$1$1\"""), @"(\\+)$", "$1$1") + "\"").ToArray());
                    try
                    {
                        // If the elevation prompt is declined or the start fails, the exception is
                        // swallowed and the program simply ends.
                        Process.Start(info);
                    }
                    catch
                    {
                        // Ignore exceptions
                    }
                    return;
                }

                string[] cmdArgs = Environment.GetCommandLineArgs().Skip(1).ToArray();
                // Legacy settings are converted before either mode reads them.
                Common.ConvertLegacySettings();
                #region Main
                if (cmdArgs.Length == 0)    // Only call MainForm if this is the only instance of the application
                {
                    // A running instance is recognised only by an exact match with this formatted
                    // title.
                    IntPtr formHandle = FindWindow(null, string.Format(Common.APP_TITLE_FORMAT, Common.APP_NAME, Common.APP_VERSION_STR));
                    if (formHandle != IntPtr.Zero)
                    {
                        SetForegroundWindow(formHandle);
                    }
                    else
                    {
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);
                        Application.Run(new MainForm());
                        // The log is written only after the main form has closed.
                        Common.DumpLogToFile();
                    }
                }
                else
                {
                    #region Command Line
                    // Only the first argument is tested; if it does not match, nothing runs and
                    // the program exits without a message.
                    if (new System.Text.RegularExpressions.Regex(Common.RUN_ARGUMENT_REGEX, System.Text.RegularExpressions.RegexOptions.IgnoreCase).IsMatch(cmdArgs[0]))
                    {
                        List<string> sourcePaths = new List<string>();
                        List<string> toProcess = new List<string>();
                        List<FileDirInfo> filesToProcess = new List<FileDirInfo>();
                        // A second argument replaces the configured source paths; if it is not an
                        // existing harvestable directory, only a log entry is written, toProcess
                        // stays empty and nothing is processed.
                        if (cmdArgs.Length > 1)
                        {
                            if (System.IO.Directory.Exists(cmdArgs[1]))
                            {
                                if (Common.IsHarvestable(cmdArgs[1]))
                                {
                                    toProcess.Add(cmdArgs[1]);
                                }
                                else
                                    Common.WriteToLog(string.Format(Resources.Strings.MsgInvalidSourcePath, cmdArgs[1]), LogLevel.Basic);
                            }
                            else
                                Common.WriteToLog(string.Format(Resources.Strings.MsgInvalidPathArgument, cmdArgs[1]), LogLevel.Basic);
                        }
                        else
                            toProcess.AddRange(AppProperties<Settings>.Settings.Default.SourcePathList);

                        filesToProcess.AddRange(Common.GetAllFilesFromPaths(toProcess));
                        if (filesToProcess.Count() > 0)
                        {
                            // The list works as a queue: ProcessFile receives it by ref and may
                            // append entries, which later passes then take from the front.
                            do
                            {
                                FileDirInfo fileInfo = filesToProcess[0];
                                filesToProcess.RemoveAt(0);
                                // NFO files (extension compared upper-case without its dot),
                                // directories and non-harvestable paths are skipped.
                                if (System.IO.Path.GetExtension(fileInfo.File.FullName).TrimStart('.').ToUpper() == Common.NFO_FILE_EXT ||
                               (System.IO.File.GetAttributes(fileInfo.File.FullName) & System.IO.FileAttributes.Directory) == System.IO.FileAttributes.Directory ||
                               !Common.IsHarvestable(fileInfo.File.FullName))
                                {
                                    continue;
                                }
                                // The size before the call locates any new entries: if count is 3
                                // and the list grows to 5, filesToProcess[3] is the first added
                                // entry, and only its folder is recorded.
                                int count = filesToProcess.Count();
                                Processing.Action.ProcessFile(fileInfo.File.FullName, fileInfo.SourcePath, ref filesToProcess);
                                if (filesToProcess.Count() > count)
                                {
                                    sourcePaths.Add(System.IO.Path.GetDirectoryName(filesToProcess[count].File.FullName));
                                }
                            } while (filesToProcess.Count() > 0);
                        }
                        if (AppProperties<Settings>.Settings.Default.DeleteEmptyFolders)
                        {
                            // Folders recorded during processing are cleared with the temp path as
                            // a second argument, while the original source roots use the
                            // one-argument overload.
                            string sOrphanFolder = System.IO.Path.GetTempPath();
                            foreach (string folder in sourcePaths)
                            {
                                Processing.Action.ClearSourcePath(folder, sOrphanFolder);
                            }
                            foreach (string sourcePath in toProcess)
                            {
                                Processing.Action.ClearSourcePath(sourcePath);
                            }
                        }
                        // The log is written once at the end of a batch run; after an exception
                        // the catch below writes it.
                        Common.DumpLogToFile();
                    }
                    #endregion
                }
                #endregion
            }
            catch (Exception err)
            {
                // The log is saved before the modal error dialog opens.
                Common.DumpLogToFile();
                new ErrorForm(err).ShowDialog();
            }
        }
    }
}
