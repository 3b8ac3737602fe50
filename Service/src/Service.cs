/*
 * Runs a Windows service that queues eligible files found under the configured local source paths
 * and hands them one at a time to Action.ProcessFile on a background worker thread.
 * StartServiceProcess prunes inactive tasks and missing or non-local paths, seeds the queue by
 * scanning, then starts the worker and one FileSystemWatcher per path. Watcher callbacks and scans
 * add to the shared list mcolFileToProcess under a semaphore and skip paths already queued, while
 * the worker takes entries from the front. A change to the settings file is debounced by a 200 ms
 * timer, which stops, reloads and restarts the whole process. StopServiceProcess clears the flag
 * the loops poll, then waits for the worker and joins the logger.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Timers;

using Processing;
using Action = Processing.Action;
using Timer = System.Timers.Timer;

namespace Service
{
    internal class Service : ServiceBase
    {
        // working Declarations
        private static bool mblnServiceIsActive = false;
        /// <summary>
        /// Starts signaled, so StopServiceProcess returns at once if no worker ever ran;
        /// FileProcessing resets it on entry and sets it on exit.
        /// </summary>
        private static ManualResetEvent mobjStopTrigger = new ManualResetEvent(true);
        private static Thread mobjLogThread;
        /// <summary>
        /// Guards mcolFileToProcess; every add and removal in this class takes it with WaitOne and
        /// releases it right after.
        /// </summary>
        private static Semaphore mobjFileListLock = Common.CreateSharedSemaphore(Common.SEMAPHORE_FILE);
        private static List<FileDirInfo> mcolFileToProcess = new List<FileDirInfo>();
        private static List<FileSystemWatcher> mcolFileWatcher = new List<FileSystemWatcher>();
        /// <summary>
        /// Debounce timers keyed by the settings file's full path; an entry is removed once its
        /// timer fires.
        /// </summary>
        private static Dictionary<string, Timer> mcolConfigTimer = new Dictionary<string, Timer>();
        /// <summary>
        /// Static and never disposed, so the same config watcher survives every restart; only
        /// LastWrite changes are reported.
        /// </summary>
        private static FileSystemWatcher mobjConfigFileWatcher = new FileSystemWatcher(Common.CONFIG_PATH) { NotifyFilter = NotifyFilters.LastWrite };

        public Service()
        {
            this.ServiceName = Common.SERVICE_NAME;
        }

        /// <summary>
        /// ServiceBase.Run blocks for the service's lifetime and calls OnStart and OnStop on the
        /// single instance.
        /// </summary>
        static void Main(string[] args)
        {
            ServiceBase[] ServicesToRun;

            ServicesToRun = new ServiceBase[] 
			{ 
				new Service() 
			};

            Run(ServicesToRun);
        }

        protected override void OnStart(string[] args)
        {
            StartServiceProcess();
        }

        protected override void OnStop()
        {
            StopServiceProcess();
        }

        #region Service Processing
        private static void StartServiceProcess()
        {
            mblnServiceIsActive = true;

            // The logger starts even when no task is active, so log output is flushed in every
            // configuration.
            mobjLogThread = new Thread(LogUpdating);
            mobjLogThread.Start();

            // Start regular service process (check for files to move)
            try
            {
                // The loaded settings are pruned in place, so all later code sees only active
                // tasks and existing local paths.
                AppProperties<Settings>.Settings.Default.TaskList.RemoveAll(objTask => !objTask.IsActive);
                AppProperties<Settings>.Settings.Default.SourcePathList = AppProperties<Settings>.Settings.Default.SourcePathList.Where(strPath => Directory.Exists(strPath) && Common.IsPathLocal(strPath)).ToList();

                // With no active task nothing is scanned or watched; only the config watcher below
                // is armed.
                if (AppProperties<Settings>.Settings.Default.TaskList.Count > 0)
                {
                    ScanSourcePathsForFiles();

                    if (AppProperties<Settings>.Settings.Default.SourcePathList.Count > 0)
                    {
                        // The worker thread is not kept; it ends on its own once
                        // mblnServiceIsActive turns false.
                        new Thread(FileProcessing).Start();

                        //# File System Watcher on local source paths to identify new files that arrived.
                        IEnumerable<string> colLocalSourcePath = AppProperties<Settings>.Settings.Default.SourcePathList.Where(strPath => Common.IsPathLocal(strPath));

                        foreach (string strLocalSourcePath in colLocalSourcePath)
                        {
                            // Watching directory names and subdirectories lets a folder copied in
                            // raise one Created event, which New_File_Trigger expands into its
                            // files.
                            FileSystemWatcher objFileWatcher = new FileSystemWatcher(strLocalSourcePath) { NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName, IncludeSubdirectories = true, EnableRaisingEvents = true };

                            mcolFileWatcher.Add(objFileWatcher);
                            objFileWatcher.Created += new FileSystemEventHandler(New_File_Trigger);
                        }
                    }
                }

                //# Watch out for config file changes.
                // Detached first, so each reload leaves one handler attached.
                mobjConfigFileWatcher.Changed -= new FileSystemEventHandler(New_Config_Trigger);
                mobjConfigFileWatcher.Changed += new FileSystemEventHandler(New_Config_Trigger);
                mobjConfigFileWatcher.EnableRaisingEvents = true;
            }
            catch (Exception ex)
            {
                // An exception here skips the rest of setup, including arming the config watcher,
                // and is only logged.
                Common.WriteToLog(String.Format(Resources.Strings.LogServiceException, ex.ToString()), LogLevel.ERROR);
            }
        }

        private static void StopServiceProcess()
        {
            // The worker and logger loops poll this flag, so clearing it ends both.
            mblnServiceIsActive = false;

            // The watchers are released; StartServiceProcess creates new ones.
            foreach (FileSystemWatcher objFileWatcher in mcolFileWatcher)
            {
                objFileWatcher.EnableRaisingEvents = false;
                objFileWatcher.Dispose();
            }
            mcolFileWatcher.Clear();

            mobjConfigFileWatcher.EnableRaisingEvents = false;
            // Waits up to SERVICE_STOP_TIMEOUT for the worker to finish its current file and
            // signal; processing continues past a timeout.
            mobjStopTrigger.WaitOne(Common.SERVICE_STOP_TIMEOUT);
            // The logging thread ends before a restart starts the next one, and what it had not
            // written yet is written now.
            mobjLogThread.Join();
            Common.DumpLogToFile();
        }

        private static void New_File_Trigger(Object sender, FileSystemEventArgs e)
        {
            try
            {
                // A settings flag, separate from mblnServiceIsActive; while it is false, arrivals
                // are ignored.
                if (AppProperties<Settings>.Settings.Default.ServiceIsActive)
                {
                    if ((File.GetAttributes(e.FullPath) & FileAttributes.Directory) != 0)
                        foreach (string strFile in Action.GetAllFiles(e.FullPath, Common.ALL_FILES_WILDCARD))
                            try
                            {
                                // NFO files, directories and files that fail IsHarvestable are
                                // skipped; the watcher's root path is stored as the file's source
                                // path. The per-file try means one unreadable file does not stop
                                // the rest of the folder.
                                if (Path.GetExtension(strFile).TrimStart('.').ToUpper() != Common.NFO_FILE_EXT && (File.GetAttributes(strFile) & FileAttributes.Directory) != FileAttributes.Directory && Common.IsHarvestable(strFile))
                                {
                                    // The duplicate check and the add happen under one lock, so
                                    // two events for the same path queue it once.
                                    mobjFileListLock.WaitOne();

                                    if (!IsInListToProcess(strFile))
                                        mcolFileToProcess.Add(new FileDirInfo(new FileInfo(strFile), ((FileSystemWatcher)sender).Path));

                                    mobjFileListLock.Release();
                                }
                            }
                            catch (Exception ex)
                            {
                                Common.WriteToLog(String.Format(Resources.Strings.LogServiceException, ex.ToString()), LogLevel.ERROR);
                            }
                    else if (Path.GetExtension(e.FullPath).TrimStart('.').ToUpper() != Common.NFO_FILE_EXT && (File.GetAttributes(e.FullPath) & FileAttributes.Directory) != FileAttributes.Directory && Common.IsHarvestable(e.FullPath))
                    {
                        mobjFileListLock.WaitOne();

                        if (!IsInListToProcess(e.FullPath))
                            mcolFileToProcess.Add(new FileDirInfo(new FileInfo(e.FullPath), ((FileSystemWatcher)sender).Path));

                        mobjFileListLock.Release();
                    }

                    // After each event, every source path is rescanned and any eligible file not
                    // yet queued is added.
                    ScanSourcePathsForFiles();
                }
            }
            catch (Exception ex)
            {
                Common.WriteToLog(String.Format(Resources.Strings.LogServiceException, ex.ToString()), LogLevel.ERROR);
            }
        }

        private static void New_Config_Trigger(Object sender, FileSystemEventArgs e)
        {
            if (e.Name.ToLower() == Common.SETTINGS_FILENAME)
                if (e.ChangeType == WatcherChangeTypes.Created || e.ChangeType == WatcherChangeTypes.Changed)
                    lock (mcolConfigTimer)
                    {
                        Timer objTimer;

                        // Writes at 0, 50 and 120 ms reuse one timer and restart it each time, so
                        // Config_Single_Trigger fires once, at about 320 ms.
                        if (mcolConfigTimer.ContainsKey(e.FullPath))
                            objTimer = mcolConfigTimer[e.FullPath];
                        else
                        {
                            // Timer to cover the specific config file save process, settings.xml is changed several times
                            objTimer = new Timer() { Interval = 200, AutoReset = false };
                            mcolConfigTimer.Add(e.FullPath, objTimer);

                            objTimer.Elapsed += new ElapsedEventHandler(Config_Single_Trigger);
                        }

                        objTimer.Stop();
                        objTimer.Start();
                    }
        }

        /// <summary>
        /// Runs on a timer thread; the restart blocks until the worker stops (or the timeout
        /// passes) and the logger is joined, then starts again with the reloaded settings.
        /// </summary>
        private static void Config_Single_Trigger(Object sender, ElapsedEventArgs e)
        {
            //# Save that object was changed - then reload it!
            StopServiceProcess();
            AppProperties<Settings>.Settings.ReLoad();
            StartServiceProcess();

            lock (mcolConfigTimer)
                mcolConfigTimer.Remove(mcolConfigTimer.First(a => a.Value == sender as Timer).Key);
            ((Timer)sender).Dispose();
        }

        /// <summary>
        /// Exact, case-sensitive comparison of full paths by linear scan; callers in this class
        /// hold the semaphore.
        /// </summary>
        public static bool IsInListToProcess(string astrFile)
        {
            return mcolFileToProcess.Where(objFile => objFile.File.FullName == astrFile).Count() > 0;
        }

        private static void FileProcessing()
        {
            mobjStopTrigger.Reset();

            // The emptiness check is unlocked; an empty queue sleeps PROCESSING_DELAY before
            // polling again.
            while (mblnServiceIsActive)
                if (mcolFileToProcess.Count > 0)
                    try
                    {
                        mobjFileListLock.WaitOne();
                        // The queue may have emptied since the unlocked check above.
                        if (mcolFileToProcess.Count == 0)
                        {
                            mobjFileListLock.Release();
                            continue;
                        }
                        // The head entry is copied with a fresh FileInfo and removed while locked.
                        FileDirInfo objFile = new FileDirInfo(new FileInfo(mcolFileToProcess[0].File.FullName), mcolFileToProcess[0].SourcePath);
                        mcolFileToProcess.RemoveAt(0);
                        // The lock is released before processing, so watchers can keep queueing
                        // during long file work.
                        mobjFileListLock.Release();

                        Action.ProcessFile(objFile.File.FullName, objFile.SourcePath, ref mcolFileToProcess);

                        // Folders are cleared only once the queue is empty, so a folder is not
                        // removed while queued files may still sit in it.
                        if (AppProperties<Settings>.Settings.Default.DeleteEmptyFolders && mcolFileToProcess.Count == 0)
                            Action.ClearSourcePath(Path.GetDirectoryName(objFile.File.FullName), objFile.SourcePath);
                    }
                    catch (Exception ex)
                    {
                        Common.WriteToLog(String.Format(Resources.Strings.LogServiceException, ex.ToString()), LogLevel.ERROR);
                    }
                else if (mblnServiceIsActive)
                    Thread.Sleep(Common.PROCESSING_DELAY);

            mobjStopTrigger.Set();
        }

        /// <summary>
        /// Flushes the log buffer every LOGGING_DELAY until the flag clears; StopServiceProcess
        /// does the last flush after Join.
        /// </summary>
        private static void LogUpdating()
        {
            while (mblnServiceIsActive)
            {
                Common.DumpLogToFile();
                Thread.Sleep(Common.LOGGING_DELAY);
            }
        }

        /// <summary>
        /// Scans each source path recursively and queues each file that is not NFO, passes
        /// IsHarvestable and is not yet queued, recording that path as its source.
        /// </summary>
        private static void ScanSourcePathsForFiles()
        {
            IEnumerable<string> colAllowedFilesInDir;

            //# Initial scanning of source paths
            foreach (string strPath in AppProperties<Settings>.Settings.Default.SourcePathList)
            {
                //# Only allow supported file extensions.
                colAllowedFilesInDir = Action.GetAllFiles(strPath, Common.ALL_FILES_WILDCARD).Where(strAllowedFile => Path.GetExtension(strAllowedFile).TrimStart('.').ToUpper() != Common.NFO_FILE_EXT && Common.IsHarvestable(strAllowedFile));

                foreach (string strAllowedFile in colAllowedFilesInDir)
                {
                    mobjFileListLock.WaitOne();

                    if (!IsInListToProcess(strAllowedFile))
                        mcolFileToProcess.Add(new FileDirInfo(new FileInfo(strAllowedFile), strPath));

                    mobjFileListLock.Release();
                }
            }
        }
        #endregion
    }
}
