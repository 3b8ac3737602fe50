/*
 * Runs the main configuration window, which shows the tasks in the shared Settings store as a list
 * with checkboxes and lets the user add, edit, duplicate, reorder, delete and activate them. Each
 * edit is applied at once to AppProperties<Settings>.Settings.Default.TaskList and to the list
 * view, keeping list row i paired with TaskList[i]. The edit then sets mblnSettingsHasChanged,
 * which enables Save and refreshes the status label. Settings reach disk through SaveSettings, the
 * exit prompt, the first-run wizard and the FirstRun flag in MainForm_Shown. On load, a background
 * thread may read a release feed while a modal wait form blocks, and a newer release brings up a
 * download dialog.
 */
namespace Configuration
{
    using Configuration.Forms;
    using Configuration.Properties;
    using global::Resources;
    using Processing;
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Runtime.InteropServices;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml.Linq;

    public class MainForm : Form
    {
        #region Designer Definitions
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Rows appear in the same order as TaskList, so a row index is also a TaskList index.
        /// Column 0 holds only the checkbox and column 1 holds the task name.
        /// </summary>
        private TaskListView lsvTaskList;
        private ContextMenuStrip mnuContextTask;
        private ToolStripMenuItem mnuContextAddTask;
        private ToolStripMenuItem mnuContextEditTask;
        private ToolStripSeparator mnuContextDuplicateSpacer;
        private ToolStripMenuItem mnuContextDuplicateTask;
        private ToolStripSeparator mnuContextMoveSpacer;
        private ToolStripMenuItem mnuContextMoveUpTask;
        private ToolStripMenuItem mnuContextMoveDownTask;
        private ToolStripMenuItem mnuContextDeleteTask;
        private MenuStrip mnuMainMenu;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem mnuSave;
        private ToolStripSeparator toolStripMenuItem7;
        private ToolStripSeparator toolStripMenuItem6;
        private ToolStripMenuItem mnuExit;
        private ToolStripMenuItem taskToolStripMenuItem;
        private ToolStripMenuItem mnuAddTask;
        private ToolStripMenuItem mnuEditTask;
        private ToolStripSeparator toolStripMenuItem8;
        private ToolStripMenuItem mnuDuplicateTask;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem mnuMoveUpTask;
        private ToolStripMenuItem mnuMoveDownTask;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem mnuDeleteTask;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem mnuHelp;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem mnuBugReport;
        private ToolStripMenuItem mnuSuggestions;
        private ToolStripMenuItem mnuAbout;
        private StatusStrip mnuStatusMenu;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ToolStripMenuItem mnuSourcePaths;
        private ToolStripSeparator toolStripMenuItem9;
        private ToolStripMenuItem mnuOptions;
        private ToolStripSeparator toolStripMenuItem10;
        private ToolStripMenuItem mnuOpenLog;
        private ToolStripSeparator toolStripMenuItem11;
        private ToolStripMenuItem mnuContributions;
        private ToolStripStatusLabel lblServiceStatus;
        private ToolStripSeparator toolStripMenuItem12;
        private ToolStripStatusLabel toolStripLikeFacebook;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem followOnToolStripMenuItem;
        private ToolStripMenuItem mnuFollowOnFacebook;
        private ToolStripMenuItem mnuFollowOnTwitter;
        private ToolStripMenuItem mnuFollowOnGooglePlus;
        private ToolStripSeparator toolStripMenuItem14;
        private ToolStripMenuItem mnuFollowOnRSSFeed;
        private ToolStripMenuItem mnuFollowOnWordpress;
        private ToolStripSeparator toolStripMenuItem13;
        private ToolStripMenuItem mnuFollowOnSourceforge;
        private ToolStripMenuItem shareViaToolStripMenuItem;
        private ToolStripMenuItem mnuShareViaFacebook;
        private ToolStripMenuItem mnuShareViaTwitter;
        private ToolStripMenuItem mnuShareViaGooglePlus;
        private ToolStripMenuItem openBackupBinToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem15;
        private ToolStripSeparator mnuContextDeleteSpacer;
        private ToolStripMenuItem mnuWizard;
        private ToolStripMenuItem mnuReview;
        #endregion

        #region Private Definitions
        /// <summary>
        /// Backing field for mblnSettingsHasChanged. UpdateStatusBar reads it directly so that
        /// reading it has no side effects.
        /// </summary>
        private bool mblnChangesPending;
        /// <summary>
        /// Stays false until Load. Until then lsvTaskList_ItemChecked ignores checkbox events, such
        /// as those raised when the constructor fills the list from the stored IsActive values.
        /// </summary>
        private bool mblnIsloaded;
        /// <summary>
        /// Shared with the version-check thread, which sets ShouldCloseNow on it when the check
        /// ends. It is created before that thread starts, so the thread never finds it null.
        /// </summary>
        private UpdateSearchForm mfrmWaitForm;
        /// <summary>
        /// Written only by the background check, and read on the UI thread after the wait dialog
        /// returns. It stays null when no feed link matches or the check fails.
        /// </summary>
        private string mstrDownloadLink;
        /// <summary>
        /// Used once: it fires a single time after WELCOME_STATUS_DELAY to put the service state in
        /// the status label.
        /// </summary>
        private System.Timers.Timer objStatusTimer;
        /// <summary>
        /// Backing field for mblnResizing.
        /// </summary>
        private bool mblnWhileResizing;
        #endregion

        #region User Properties Definitions
        /// <summary>
        /// Pending-change flag. Its setter also enables the Save menu and redraws the status label,
        /// so every handler that edits settings sets it through here and not through the field.
        /// </summary>
        private bool mblnSettingsHasChanged
        {
            get
            {
                return mblnChangesPending;
            }
            set
            {
                mblnChangesPending = value;
                mnuSave.Enabled = value;
                UpdateStatusBar();
            }
        }
        /// <summary>
        /// Last window position seen while not maximized. FormClosing stores it, so a maximized
        /// window still reopens at its normal position.
        /// </summary>
        private Point mpntLastLocation { get; set; }
        /// <summary>
        /// Last size seen while not maximized, stored on close together with the position.
        /// </summary>
        private Size msizLastSize { get; set; }
        /// <summary>
        /// Status refreshes are skipped while this is true. Setting it back to false runs the
        /// refresh that was held back.
        /// </summary>
        private bool mblnResizing
        {
            get
            {
                return mblnWhileResizing;
            }
            set
            {
                mblnWhileResizing = value;
                if (value == false)
                {
                    UpdateStatusBar();
                }
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent must run first because every later step uses its controls. After it,
        /// the window bounds are restored, the list is filled and the window is brought forward.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            // Set form caption with version.
            this.Text = String.Format(Common.APP_TITLE_FORMAT, Common.APP_NAME, Common.APP_VERSION_STR);

            // Save the maxi size of a form.
            Common.DEFAULT_FORM_LOCATION = Common.GetWindowLocation(this);

            // Set form size and location from previous run if form is not maximised.
            Point objFormLocation = AppProperties<FormSettings>.Settings.Default.FormLocation;

            // The saved position is applied only when both coordinates are non-negative. For
            // example, (-1, 200) leaves the position from the resource file in place.
            if (objFormLocation.X >= 0 && AppProperties<FormSettings>.Settings.Default.FormLocation.Y >= 0)
            {
                Location = AppProperties<FormSettings>.Settings.Default.FormLocation;
            }

            Size objSize = AppProperties<FormSettings>.Settings.Default.FormSize;

            if (objSize.Width >= -1 && AppProperties<FormSettings>.Settings.Default.FormSize.Height >= -1)
            {
                this.Width = AppProperties<FormSettings>.Settings.Default.FormSize.Width;
                this.Height = AppProperties<FormSettings>.Settings.Default.FormSize.Height;
            }

            // Maximized is set last, after the width and height, so the window has its normal size
            // in place beneath the maximized state.
            if (AppProperties<FormSettings>.Settings.Default.FormMaximized)
            {
                WindowState = FormWindowState.Maximized;
            }

            // Display the task list.
            DisplayTaskList();

            // Reading Handle creates the native window if it does not exist yet. The User32 call
            // then asks Windows to bring that window to the front.
            SetForegroundWindow(base.Handle.ToInt32());
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Releases the components container, which owns the context menu created with it in
        /// InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the menus, status strip and task list. Text, layout and images come from the
        /// form's resource file through ApplyResources, and the click, key, resize and form events
        /// are wired to the handlers below.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.mnuContextTask = new ContextMenuStrip(this.components);
            this.mnuContextAddTask = new ToolStripMenuItem();
            this.mnuContextEditTask = new ToolStripMenuItem();
            this.mnuContextDuplicateSpacer = new ToolStripSeparator();
            this.mnuContextDuplicateTask = new ToolStripMenuItem();
            this.mnuContextMoveSpacer = new ToolStripSeparator();
            this.mnuContextMoveUpTask = new ToolStripMenuItem();
            this.mnuContextMoveDownTask = new ToolStripMenuItem();
            this.mnuContextDeleteSpacer = new ToolStripSeparator();
            this.mnuContextDeleteTask = new ToolStripMenuItem();
            this.mnuStatusMenu = new StatusStrip();
            this.lblServiceStatus = new ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            this.toolStripLikeFacebook = new ToolStripStatusLabel();
            this.mnuMainMenu = new MenuStrip();
            this.fileToolStripMenuItem = new ToolStripMenuItem();
            this.mnuSave = new ToolStripMenuItem();
            this.toolStripMenuItem7 = new ToolStripSeparator();
            this.mnuSourcePaths = new ToolStripMenuItem();
            this.toolStripMenuItem9 = new ToolStripSeparator();
            this.openBackupBinToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem15 = new ToolStripSeparator();
            this.mnuOptions = new ToolStripMenuItem();
            this.mnuWizard = new ToolStripMenuItem();
            this.toolStripMenuItem6 = new ToolStripSeparator();
            this.mnuExit = new ToolStripMenuItem();
            this.taskToolStripMenuItem = new ToolStripMenuItem();
            this.mnuAddTask = new ToolStripMenuItem();
            this.mnuEditTask = new ToolStripMenuItem();
            this.toolStripMenuItem8 = new ToolStripSeparator();
            this.mnuDuplicateTask = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.mnuMoveUpTask = new ToolStripMenuItem();
            this.mnuMoveDownTask = new ToolStripMenuItem();
            this.toolStripMenuItem2 = new ToolStripSeparator();
            this.mnuDeleteTask = new ToolStripMenuItem();
            this.helpToolStripMenuItem = new ToolStripMenuItem();
            this.mnuHelp = new ToolStripMenuItem();
            this.toolStripMenuItem10 = new ToolStripSeparator();
            this.mnuOpenLog = new ToolStripMenuItem();
            this.toolStripMenuItem4 = new ToolStripSeparator();
            this.mnuBugReport = new ToolStripMenuItem();
            this.mnuSuggestions = new ToolStripMenuItem();
            this.toolStripMenuItem12 = new ToolStripSeparator();
            this.mnuContributions = new ToolStripMenuItem();
            this.mnuReview = new ToolStripMenuItem();
            this.toolStripMenuItem5 = new ToolStripSeparator();
            this.followOnToolStripMenuItem = new ToolStripMenuItem();
            this.mnuFollowOnFacebook = new ToolStripMenuItem();
            this.mnuFollowOnTwitter = new ToolStripMenuItem();
            this.mnuFollowOnGooglePlus = new ToolStripMenuItem();
            this.toolStripMenuItem14 = new ToolStripSeparator();
            this.mnuFollowOnRSSFeed = new ToolStripMenuItem();
            this.mnuFollowOnWordpress = new ToolStripMenuItem();
            this.toolStripMenuItem13 = new ToolStripSeparator();
            this.mnuFollowOnSourceforge = new ToolStripMenuItem();
            this.shareViaToolStripMenuItem = new ToolStripMenuItem();
            this.mnuShareViaFacebook = new ToolStripMenuItem();
            this.mnuShareViaTwitter = new ToolStripMenuItem();
            this.mnuShareViaGooglePlus = new ToolStripMenuItem();
            this.toolStripMenuItem11 = new ToolStripSeparator();
            this.mnuAbout = new ToolStripMenuItem();
            this.lsvTaskList = new TaskListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.mnuContextTask.SuspendLayout();
            this.mnuStatusMenu.SuspendLayout();
            this.mnuMainMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // mnuContextTask
            // 
            resources.ApplyResources(this.mnuContextTask, "mnuContextTask");
            this.mnuContextTask.Items.AddRange(new ToolStripItem[] {
            this.mnuContextAddTask,
            this.mnuContextEditTask,
            this.mnuContextDuplicateSpacer,
            this.mnuContextDuplicateTask,
            this.mnuContextMoveSpacer,
            this.mnuContextMoveUpTask,
            this.mnuContextMoveDownTask,
            this.mnuContextDeleteSpacer,
            this.mnuContextDeleteTask});
            this.mnuContextTask.Name = "mnuContextTask";
            // 
            // mnuContextAddTask
            // 
            resources.ApplyResources(this.mnuContextAddTask, "mnuContextAddTask");
            this.mnuContextAddTask.Name = "mnuContextAddTask";
            this.mnuContextAddTask.Click += new EventHandler(this.mnuContextAddTask_Click);
            // 
            // mnuContextEditTask
            // 
            resources.ApplyResources(this.mnuContextEditTask, "mnuContextEditTask");
            this.mnuContextEditTask.Name = "mnuContextEditTask";
            this.mnuContextEditTask.Click += new EventHandler(this.mnuContextEditTask_Click);
            // 
            // mnuContextDuplicateSpacer
            // 
            resources.ApplyResources(this.mnuContextDuplicateSpacer, "mnuContextDuplicateSpacer");
            this.mnuContextDuplicateSpacer.Name = "mnuContextDuplicateSpacer";
            // 
            // mnuContextDuplicateTask
            // 
            resources.ApplyResources(this.mnuContextDuplicateTask, "mnuContextDuplicateTask");
            this.mnuContextDuplicateTask.Name = "mnuContextDuplicateTask";
            this.mnuContextDuplicateTask.Click += new EventHandler(this.mnuContextDuplicateTask_Click);
            // 
            // mnuContextMoveSpacer
            // 
            resources.ApplyResources(this.mnuContextMoveSpacer, "mnuContextMoveSpacer");
            this.mnuContextMoveSpacer.Name = "mnuContextMoveSpacer";
            // 
            // mnuContextMoveUpTask
            // 
            resources.ApplyResources(this.mnuContextMoveUpTask, "mnuContextMoveUpTask");
            this.mnuContextMoveUpTask.Name = "mnuContextMoveUpTask";
            this.mnuContextMoveUpTask.Click += new EventHandler(this.mnuContextMoveUpTask_Click);
            // 
            // mnuContextMoveDownTask
            // 
            resources.ApplyResources(this.mnuContextMoveDownTask, "mnuContextMoveDownTask");
            this.mnuContextMoveDownTask.Name = "mnuContextMoveDownTask";
            this.mnuContextMoveDownTask.Click += new EventHandler(this.mnuContextMoveDownTask_Click);
            // 
            // mnuContextDeleteSpacer
            // 
            resources.ApplyResources(this.mnuContextDeleteSpacer, "mnuContextDeleteSpacer");
            this.mnuContextDeleteSpacer.Name = "mnuContextDeleteSpacer";
            // 
            // mnuContextDeleteTask
            // 
            resources.ApplyResources(this.mnuContextDeleteTask, "mnuContextDeleteTask");
            this.mnuContextDeleteTask.Name = "mnuContextDeleteTask";
            this.mnuContextDeleteTask.Click += new EventHandler(this.mnuContextDeleteTask_Click);
            // 
            // mnuStatusMenu
            // 
            resources.ApplyResources(this.mnuStatusMenu, "mnuStatusMenu");
            this.mnuStatusMenu.Items.AddRange(new ToolStripItem[] {
            this.lblServiceStatus,
            this.toolStripStatusLabel1,
            this.toolStripLikeFacebook});
            this.mnuStatusMenu.Name = "mnuStatusMenu";
            // 
            // lblServiceStatus
            // 
            resources.ApplyResources(this.lblServiceStatus, "lblServiceStatus");
            this.lblServiceStatus.Name = "lblServiceStatus";
            // 
            // toolStripStatusLabel1
            // 
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Spring = true;
            // 
            // toolStripLikeFacebook
            // 
            resources.ApplyResources(this.toolStripLikeFacebook, "toolStripLikeFacebook");
            this.toolStripLikeFacebook.IsLink = true;
            this.toolStripLikeFacebook.Name = "toolStripLikeFacebook";
            this.toolStripLikeFacebook.Click += new EventHandler(this.toolStripLikeFacebook_Click);
            // 
            // mnuMainMenu
            // 
            resources.ApplyResources(this.mnuMainMenu, "mnuMainMenu");
            this.mnuMainMenu.Items.AddRange(new ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.taskToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.mnuMainMenu.Name = "mnuMainMenu";
            // 
            // fileToolStripMenuItem
            // 
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.mnuSave,
            this.toolStripMenuItem7,
            this.mnuSourcePaths,
            this.toolStripMenuItem9,
            this.openBackupBinToolStripMenuItem,
            this.toolStripMenuItem15,
            this.mnuOptions,
            this.mnuWizard,
            this.toolStripMenuItem6,
            this.mnuExit});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            // 
            // mnuSave
            // 
            resources.ApplyResources(this.mnuSave, "mnuSave");
            this.mnuSave.Name = "mnuSave";
            this.mnuSave.Click += new EventHandler(this.mnuSave_Click);
            // 
            // toolStripMenuItem7
            // 
            resources.ApplyResources(this.toolStripMenuItem7, "toolStripMenuItem7");
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            // 
            // mnuSourcePaths
            // 
            resources.ApplyResources(this.mnuSourcePaths, "mnuSourcePaths");
            this.mnuSourcePaths.Name = "mnuSourcePaths";
            this.mnuSourcePaths.Click += new EventHandler(this.mnuSourcePaths_Click);
            // 
            // toolStripMenuItem9
            // 
            resources.ApplyResources(this.toolStripMenuItem9, "toolStripMenuItem9");
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            // 
            // openBackupBinToolStripMenuItem
            // 
            resources.ApplyResources(this.openBackupBinToolStripMenuItem, "openBackupBinToolStripMenuItem");
            this.openBackupBinToolStripMenuItem.Name = "openBackupBinToolStripMenuItem";
            this.openBackupBinToolStripMenuItem.Click += new EventHandler(this.openBackupBinToolStripMenuItem_Click);
            // 
            // toolStripMenuItem15
            // 
            resources.ApplyResources(this.toolStripMenuItem15, "toolStripMenuItem15");
            this.toolStripMenuItem15.Name = "toolStripMenuItem15";
            // 
            // mnuOptions
            // 
            resources.ApplyResources(this.mnuOptions, "mnuOptions");
            this.mnuOptions.Name = "mnuOptions";
            this.mnuOptions.Click += new EventHandler(this.mnuOptions_Click);
            // 
            // mnuWizard
            // 
            resources.ApplyResources(this.mnuWizard, "mnuWizard");
            this.mnuWizard.Name = "mnuWizard";
            this.mnuWizard.Click += new EventHandler(this.mnuWizard_Click);
            // 
            // toolStripMenuItem6
            // 
            resources.ApplyResources(this.toolStripMenuItem6, "toolStripMenuItem6");
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            // 
            // mnuExit
            // 
            resources.ApplyResources(this.mnuExit, "mnuExit");
            this.mnuExit.Name = "mnuExit";
            this.mnuExit.Click += new EventHandler(this.mnuExit_Click);
            // 
            // taskToolStripMenuItem
            // 
            resources.ApplyResources(this.taskToolStripMenuItem, "taskToolStripMenuItem");
            this.taskToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.mnuAddTask,
            this.mnuEditTask,
            this.toolStripMenuItem8,
            this.mnuDuplicateTask,
            this.toolStripMenuItem1,
            this.mnuMoveUpTask,
            this.mnuMoveDownTask,
            this.toolStripMenuItem2,
            this.mnuDeleteTask});
            this.taskToolStripMenuItem.Name = "taskToolStripMenuItem";
            // 
            // mnuAddTask
            // 
            resources.ApplyResources(this.mnuAddTask, "mnuAddTask");
            this.mnuAddTask.Name = "mnuAddTask";
            this.mnuAddTask.Click += new EventHandler(this.mnuAddTask_Click);
            // 
            // mnuEditTask
            // 
            resources.ApplyResources(this.mnuEditTask, "mnuEditTask");
            this.mnuEditTask.Name = "mnuEditTask";
            this.mnuEditTask.Click += new EventHandler(this.mnuEditTask_Click);
            // 
            // toolStripMenuItem8
            // 
            resources.ApplyResources(this.toolStripMenuItem8, "toolStripMenuItem8");
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            // 
            // mnuDuplicateTask
            // 
            resources.ApplyResources(this.mnuDuplicateTask, "mnuDuplicateTask");
            this.mnuDuplicateTask.Name = "mnuDuplicateTask";
            this.mnuDuplicateTask.Click += new EventHandler(this.mnuDuplicateTask_Click);
            // 
            // toolStripMenuItem1
            // 
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // 
            // mnuMoveUpTask
            // 
            resources.ApplyResources(this.mnuMoveUpTask, "mnuMoveUpTask");
            this.mnuMoveUpTask.Name = "mnuMoveUpTask";
            this.mnuMoveUpTask.Click += new EventHandler(this.mnuMoveUpTask_Click);
            // 
            // mnuMoveDownTask
            // 
            resources.ApplyResources(this.mnuMoveDownTask, "mnuMoveDownTask");
            this.mnuMoveDownTask.Name = "mnuMoveDownTask";
            this.mnuMoveDownTask.Click += new EventHandler(this.mnuMoveDownTask_Click);
            // 
            // toolStripMenuItem2
            // 
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            // 
            // mnuDeleteTask
            // 
            resources.ApplyResources(this.mnuDeleteTask, "mnuDeleteTask");
            this.mnuDeleteTask.Name = "mnuDeleteTask";
            this.mnuDeleteTask.Click += new EventHandler(this.mnuDeleteTask_Click);
            // 
            // helpToolStripMenuItem
            // 
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            this.helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.mnuHelp,
            this.toolStripMenuItem10,
            this.mnuOpenLog,
            this.toolStripMenuItem4,
            this.mnuBugReport,
            this.mnuSuggestions,
            this.toolStripMenuItem12,
            this.mnuContributions,
            this.mnuReview,
            this.toolStripMenuItem5,
            this.followOnToolStripMenuItem,
            this.shareViaToolStripMenuItem,
            this.toolStripMenuItem11,
            this.mnuAbout});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            // 
            // mnuHelp
            // 
            resources.ApplyResources(this.mnuHelp, "mnuHelp");
            this.mnuHelp.Name = "mnuHelp";
            this.mnuHelp.Click += new EventHandler(this.mnuHelp_Click);
            // 
            // toolStripMenuItem10
            // 
            resources.ApplyResources(this.toolStripMenuItem10, "toolStripMenuItem10");
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            // 
            // mnuOpenLog
            // 
            resources.ApplyResources(this.mnuOpenLog, "mnuOpenLog");
            this.mnuOpenLog.Name = "mnuOpenLog";
            this.mnuOpenLog.Click += new EventHandler(this.mnuOpenLog_Click);
            // 
            // toolStripMenuItem4
            // 
            resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            // 
            // mnuBugReport
            // 
            resources.ApplyResources(this.mnuBugReport, "mnuBugReport");
            this.mnuBugReport.Name = "mnuBugReport";
            this.mnuBugReport.Click += new EventHandler(this.mnuBugReport_Click);
            // 
            // mnuSuggestions
            // 
            resources.ApplyResources(this.mnuSuggestions, "mnuSuggestions");
            this.mnuSuggestions.Name = "mnuSuggestions";
            this.mnuSuggestions.Click += new EventHandler(this.mnuSuggestions_Click);
            // 
            // toolStripMenuItem12
            // 
            resources.ApplyResources(this.toolStripMenuItem12, "toolStripMenuItem12");
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            // 
            // mnuContributions
            // 
            resources.ApplyResources(this.mnuContributions, "mnuContributions");
            this.mnuContributions.Name = "mnuContributions";
            this.mnuContributions.Click += new EventHandler(this.mnuContributions_Click);
            // 
            // mnuReview
            // 
            resources.ApplyResources(this.mnuReview, "mnuReview");
            this.mnuReview.Name = "mnuReview";
            this.mnuReview.Click += new EventHandler(this.mnuReview_Click);
            // 
            // toolStripMenuItem5
            // 
            resources.ApplyResources(this.toolStripMenuItem5, "toolStripMenuItem5");
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            // 
            // followOnToolStripMenuItem
            // 
            resources.ApplyResources(this.followOnToolStripMenuItem, "followOnToolStripMenuItem");
            this.followOnToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.mnuFollowOnFacebook,
            this.mnuFollowOnTwitter,
            this.mnuFollowOnGooglePlus,
            this.toolStripMenuItem14,
            this.mnuFollowOnRSSFeed,
            this.mnuFollowOnWordpress,
            this.toolStripMenuItem13,
            this.mnuFollowOnSourceforge});
            this.followOnToolStripMenuItem.Name = "followOnToolStripMenuItem";
            // 
            // mnuFollowOnFacebook
            // 
            resources.ApplyResources(this.mnuFollowOnFacebook, "mnuFollowOnFacebook");
            this.mnuFollowOnFacebook.Name = "mnuFollowOnFacebook";
            this.mnuFollowOnFacebook.Click += new EventHandler(this.mnuFollowOnFacebook_Click);
            // 
            // mnuFollowOnTwitter
            // 
            resources.ApplyResources(this.mnuFollowOnTwitter, "mnuFollowOnTwitter");
            this.mnuFollowOnTwitter.Name = "mnuFollowOnTwitter";
            this.mnuFollowOnTwitter.Click += new EventHandler(this.mnuFollowOnTwitter_Click);
            // 
            // mnuFollowOnGooglePlus
            // 
            resources.ApplyResources(this.mnuFollowOnGooglePlus, "mnuFollowOnGooglePlus");
            this.mnuFollowOnGooglePlus.Name = "mnuFollowOnGooglePlus";
            this.mnuFollowOnGooglePlus.Click += new EventHandler(this.mnuFollowOnGooglePlus_Click);
            // 
            // toolStripMenuItem14
            // 
            resources.ApplyResources(this.toolStripMenuItem14, "toolStripMenuItem14");
            this.toolStripMenuItem14.Name = "toolStripMenuItem14";
            // 
            // mnuFollowOnRSSFeed
            // 
            resources.ApplyResources(this.mnuFollowOnRSSFeed, "mnuFollowOnRSSFeed");
            this.mnuFollowOnRSSFeed.Name = "mnuFollowOnRSSFeed";
            this.mnuFollowOnRSSFeed.Click += new EventHandler(this.mnuFollowOnRSSFeed_Click);
            // 
            // mnuFollowOnWordpress
            // 
            resources.ApplyResources(this.mnuFollowOnWordpress, "mnuFollowOnWordpress");
            this.mnuFollowOnWordpress.Name = "mnuFollowOnWordpress";
            this.mnuFollowOnWordpress.Click += new EventHandler(this.mnuFollowOnWordpress_Click);
            // 
            // toolStripMenuItem13
            // 
            resources.ApplyResources(this.toolStripMenuItem13, "toolStripMenuItem13");
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            // 
            // mnuFollowOnSourceforge
            // 
            resources.ApplyResources(this.mnuFollowOnSourceforge, "mnuFollowOnSourceforge");
            this.mnuFollowOnSourceforge.Name = "mnuFollowOnSourceforge";
            this.mnuFollowOnSourceforge.Click += new EventHandler(this.mnuFollowOnSourceforge_Click);
            // 
            // shareViaToolStripMenuItem
            // 
            resources.ApplyResources(this.shareViaToolStripMenuItem, "shareViaToolStripMenuItem");
            this.shareViaToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.mnuShareViaFacebook,
            this.mnuShareViaTwitter,
            this.mnuShareViaGooglePlus});
            this.shareViaToolStripMenuItem.Name = "shareViaToolStripMenuItem";
            // 
            // mnuShareViaFacebook
            // 
            resources.ApplyResources(this.mnuShareViaFacebook, "mnuShareViaFacebook");
            this.mnuShareViaFacebook.Name = "mnuShareViaFacebook";
            this.mnuShareViaFacebook.Click += new EventHandler(this.mnuShareViaFacebook_Click);
            // 
            // mnuShareViaTwitter
            // 
            resources.ApplyResources(this.mnuShareViaTwitter, "mnuShareViaTwitter");
            this.mnuShareViaTwitter.Name = "mnuShareViaTwitter";
            this.mnuShareViaTwitter.Click += new EventHandler(this.mnuShareViaTwitter_Click);
            // 
            // mnuShareViaGooglePlus
            // 
            resources.ApplyResources(this.mnuShareViaGooglePlus, "mnuShareViaGooglePlus");
            this.mnuShareViaGooglePlus.Name = "mnuShareViaGooglePlus";
            this.mnuShareViaGooglePlus.Click += new EventHandler(this.mnuShareViaGooglePlus_Click);
            // 
            // toolStripMenuItem11
            // 
            resources.ApplyResources(this.toolStripMenuItem11, "toolStripMenuItem11");
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            // 
            // mnuAbout
            // 
            resources.ApplyResources(this.mnuAbout, "mnuAbout");
            this.mnuAbout.Name = "mnuAbout";
            this.mnuAbout.Click += new EventHandler(this.mnuAbout_Click);
            // 
            // lsvTaskList
            // 
            resources.ApplyResources(this.lsvTaskList, "lsvTaskList");
            this.lsvTaskList.CheckBoxes = true;
            this.lsvTaskList.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lsvTaskList.ContextMenuStrip = this.mnuContextTask;
            this.lsvTaskList.FullRowSelect = true;
            this.lsvTaskList.GridLines = true;
            this.lsvTaskList.HideSelection = false;
            this.lsvTaskList.MultiSelect = false;
            this.lsvTaskList.Name = "lsvTaskList";
            this.lsvTaskList.UseCompatibleStateImageBehavior = false;
            this.lsvTaskList.View = View.Details;
            this.lsvTaskList.ItemChecked += new ItemCheckedEventHandler(this.lsvTaskList_ItemChecked);
            this.lsvTaskList.SelectedIndexChanged += new EventHandler(this.lsvTaskList_SelectedIndexChanged);
            this.lsvTaskList.KeyDown += new KeyEventHandler(this.lsvTaskList_KeyDown);
            this.lsvTaskList.MouseDoubleClick += new MouseEventHandler(this.lsvTaskList_MouseDoubleClick);
            this.lsvTaskList.Resize += new EventHandler(this.lsvTaskList_Resize);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lsvTaskList);
            this.Controls.Add(this.mnuStatusMenu);
            this.Controls.Add(this.mnuMainMenu);
            this.Name = "MainForm";
            this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new EventHandler(this.MainForm_Load);
            this.Shown += new EventHandler(this.MainForm_Shown);
            this.ResizeBegin += new EventHandler(this.MainForm_ResizeBegin);
            this.ResizeEnd += new EventHandler(this.MainForm_ResizeEnd);
            this.Move += new EventHandler(this.MainForm_Move);
            this.Resize += new EventHandler(this.MainForm_Resize);
            this.mnuContextTask.ResumeLayout(false);
            this.mnuStatusMenu.ResumeLayout(false);
            this.mnuStatusMenu.PerformLayout();
            this.mnuMainMenu.ResumeLayout(false);
            this.mnuMainMenu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Display
        /// <summary>
        /// Rebuilds every row from TaskList in order, so it also resynchronizes the list view after
        /// the list is replaced in bulk, as the wizard does.
        /// </summary>
        private void DisplayTaskList()
        {
            // Clear the listview.
            lsvTaskList.Items.Clear();

            // Display all tasks.
            for (int intIndex = 0; intIndex < AppProperties<Settings>.Settings.Default.TaskList.Count; intIndex++)
            {
                // The first cell is empty because column 0 shows only the checkbox. The task name
                // goes in the second cell.
                ListViewItem objListViewItem = new ListViewItem(new string[] { string.Empty, AppProperties<Settings>.Settings.Default.TaskList[intIndex].Name });

                objListViewItem.Checked = AppProperties<Settings>.Settings.Default.TaskList[intIndex].IsActive;

                lsvTaskList.Items.Add(objListViewItem);
            }

            // Select the first item if exists.
            if (lsvTaskList.Items.Count > 0)
            {
                // Selecting the first row raises SelectedIndexChanged, which sets the task menu
                // items to match.
                lsvTaskList.Items[0].Selected = true;
                lsvTaskList.Items[0].Focused = true;
            }
        }

        /// <summary>
        /// Native import used by the constructor. It takes the window handle as an int, so the
        /// constructor passes Handle.ToInt32().
        /// </summary>
        [DllImport("User32.dll")]
        public static extern int SetForegroundWindow(int hWnd);
        #endregion

        #region Events
        /// <summary>
        /// Starts the delayed status message and, on the first run only, opens the setup wizard
        /// after the window is visible.
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            // Set delayed messages.
            objStatusTimer = new System.Timers.Timer(Common.WELCOME_STATUS_DELAY);
            // Elapsed is raised on the window's thread, which owns the status label.
            objStatusTimer.SynchronizingObject = this;
            // With SynchronizingObject set to this form, the handler runs on the UI thread and may
            // touch lblServiceStatus.
            objStatusTimer.Elapsed += new System.Timers.ElapsedEventHandler(objStatusTimer_Elapsed);
            objStatusTimer.Enabled = true;
            objStatusTimer.Start();

            // Display the Wizard if this is the first run.
            if (AppProperties<Settings>.Settings.Default.FirstRun)
            {
                // DisplayWizard runs while FirstRun is still true, so it saves its own results and
                // clears the pending flag. FirstRun is cleared and saved afterwards, so the wizard
                // does not open on its own at the next start.
                DisplayWizard();
                AppProperties<Settings>.Settings.Default.FirstRun = false;
                AppProperties<Settings>.Settings.Save();
            }
        }
        /// <summary>
        /// Stops the timer after the first tick, so the status label is set once after the delay
        /// and the timer does not fire again.
        /// </summary>
        private void objStatusTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            UpdateStatusBar();
            objStatusTimer.Stop();
        }
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Set before any other step so that checkbox changes from here on count as user edits.
            mblnIsloaded = true;
            // Delete all content to the backup bin.
            Processing.Action.ClearBackupBin();

            // Check if a new version is available.
            if (AppProperties<Settings>.Settings.Default.CheckNewVersion)
            {
                // Runs only when checking is enabled and the stored next-check time, in ticks, is
                // already past. After every attempt, whether or not a link was found,
                // NextUpdateCheckDate is moved seven days ahead in FormSettings, and it reaches
                // disk when the window closes.
                if (AppProperties<FormSettings>.Settings.Default.NextUpdateCheckDate < DateTime.Now.Ticks)
                {
                    // Create the wait window before the thread can signal it.
                    mfrmWaitForm = new UpdateSearchForm();

                    // Check a new version in a thread.
                    Thread objThread = new Thread(new ThreadStart(CheckForNewVersionThread));
                    // A background thread does not keep the process alive if the window closes
                    // while the feed is still loading.
                    objThread.IsBackground = true;
                    objThread.Start();

                    // Display a wait window while in process.
                    mfrmWaitForm.ShowDialog();

                    // Compare Local version with remote version.
                    if (!string.IsNullOrEmpty(mstrDownloadLink))
                    {
                        // Group 2 of REGEX_VERSION_LINK is taken as the whole version number and
                        // the optional group 3 as the digits after the point.
                        Match m = new Regex(Common.REGEX_VERSION_LINK).Match(mstrDownloadLink);
                        if (m.Groups.Count > 2)
                        {
                            Double DownloadVersion = Convert.ToDouble(m.Groups[2].Captures[0].Value);
                            if (m.Groups.Count > 3 && !String.IsNullOrEmpty(m.Groups[3].Captures[0].Value))
                            {
                                // The digits after the point are scaled by their own length. If
                                // group 2 holds 2 and group 3 holds 15, this adds 15 / 10^2 =
                                // 0.15, giving 2.15. If group 3 holds 5, it adds 0.5.
                                DownloadVersion += Math.Round(Convert.ToDouble(m.Groups[3].Captures[0].Value) / Math.Pow(10, m.Groups[3].Captures[0].Value.Length), m.Groups[3].Captures[0].Value.Length);
                            }

                            // Only a strictly newer version opens the dialog. The feature text is
                            // fetched synchronously at this point, after the wait form has already
                            // closed.
                            if (DownloadVersion > Common.APP_VERSION)
                            {
                                new NewVersionForm(DownloadVersion, mstrDownloadLink, GetVersionFeatures()).ShowDialog();
                            }
                        }
                    }

                    // Store next date to check for a new release.
                    AppProperties<FormSettings>.Settings.Default.NextUpdateCheckDate = DateTime.Now.AddDays(7).Ticks;
                }
            }

            // Resize column width after a delay to avoid flickering.
            lsvTaskList.Columns[1].Width = lsvTaskList.Width - (lsvTaskList.Columns[0].Width + SystemInformation.VerticalScrollBarWidth + Common.SCROLLBAR_GAP);
        }
        /// <summary>
        /// Records the size only in the normal state, so maximizing does not overwrite the size to
        /// restore.
        /// </summary>
        private void MainForm_Resize(object sender, EventArgs e)
        {
            if (WindowState != FormWindowState.Maximized)
            {
                msizLastSize = this.Size;
            }
        }
        /// <summary>
        /// Records the position only in the normal state, for the same reason as MainForm_Resize.
        /// </summary>
        private void MainForm_Move(object sender, EventArgs e)
        {
            if (WindowState != FormWindowState.Maximized)
            {
                mpntLastLocation = this.Location;
            }
        }
        /// <summary>
        /// Window placement is saved before the prompt, so it is stored even if the user then
        /// cancels the exit.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            AppProperties<FormSettings>.Settings.Default.FormMaximized = WindowState == FormWindowState.Maximized;
            AppProperties<FormSettings>.Settings.Default.FormLocation = mpntLastLocation;
            AppProperties<FormSettings>.Settings.Default.FormSize = msizLastSize;

            // Display a wait cursor
            Cursor = Cursors.WaitCursor;

            AppProperties<FormSettings>.Settings.Save();

            // Ask user confirmation if there is pending change
            if (mblnSettingsHasChanged)
            {
                // Cancel keeps the window open. Yes writes the task settings. No closes without
                // writing them, so the in-memory edits are lost.
                switch (MessageBox.Show(Strings.MsgSaveChanges, Strings.TitleExit, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Cancel:
                        e.Cancel = true;
                        break;
                    case DialogResult.Yes:
                        AppProperties<Settings>.Settings.Save();
                        break;
                    default:
                        // Do nothing because the program will close and not save the changes
                        break;
                }
            }

            // Restore cursor.
            Cursor = Cursors.Arrow;
        }
        #endregion

        #region Main Menu
        private void mnuSave_Click(object sender, EventArgs e)
        {
            SaveSettings();
        }
        /// <summary>
        /// Only an OK result marks settings as pending. Closing the dialog any other way leaves the
        /// flag as it was.
        /// </summary>
        private void mnuSourcePaths_Click(object sender, EventArgs e)
        {
            SourcePathForm objForm = new SourcePathForm();
            objForm.ShowDialog();

            // Notify pending change if OK was pressed
            if (objForm.DialogResult == DialogResult.OK)
            {
                mblnSettingsHasChanged = true;
            }
        }
        private void mnuOptions_Click(object sender, EventArgs e)
        {
            OptionForm objForm = new OptionForm();
            objForm.ShowDialog();

            // Notify pending change if OK was pressed
            if (objForm.DialogResult == DialogResult.OK)
            {
                mblnSettingsHasChanged = true;
            }
        }
        private void mnuWizard_Click(object sender, EventArgs e)
        {
            DisplayWizard();
        }
        private void mnuExit_Click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// The row index is used directly as the TaskList index, which works only while both stay
        /// in the same order. Events raised before Load are ignored.
        /// </summary>
        private void lsvTaskList_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (mblnIsloaded)
            {
                AppProperties<Settings>.Settings.Default.TaskList[e.Item.Index].IsActive = e.Item.Checked;
                mblnSettingsHasChanged = true;
            }
        }
        private void openBackupBinToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new BackupBinForm().ShowDialog();
        }
        private void mnuHelp_Click(object sender, EventArgs e)
        {
            // Checks for the help file first, so a missing file shows a message box instead of a
            // shell error.
            if (File.Exists(Common.HELP_FULLPATH_FILENAME))
            {
                Process.Start(Common.HELP_FULLPATH_FILENAME);
            }
            else
            {
                MessageBox.Show(Strings.MsgHelpFileMissing, Strings.TitleHelp, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void mnuOpenLog_Click(object sender, EventArgs e)
        {
            LogViewForm objLogViewForm = new LogViewForm();
            objLogViewForm.ShowDialog();
            // OR keeps a change that was already pending when the log viewer reports nothing new.
            mblnSettingsHasChanged = mblnSettingsHasChanged || objLogViewForm.SettingsHasChanged;
        }
        private void mnuBugReport_Click(object sender, EventArgs e)
        {
            // Process.Start with a link string hands it to the shell's default handler, normally
            // the browser. The other link handlers below work the same way.
            Process.Start(Common.BUG_REPORT_LINK);
        }
        private void mnuSuggestions_Click(object sender, EventArgs e)
        {
            Process.Start(Common.SUGGESTIONS_LINK);
        }
        private void mnuContributions_Click(object sender, EventArgs e)
        {
            Process.Start(Common.CONTRIBUTIONS_LINK);
        }
        private void mnuReview_Click(object sender, EventArgs e)
        {
            Process.Start(Common.REVIEW_LINK);
        }
        private void mnuAbout_Click(object sender, EventArgs e)
        {
            new AboutForm().ShowDialog();
        }
        private void mnuLikeFacebook_Click(object sender, EventArgs e)
        {
            Process.Start(Common.LIKE_FACEBOOK_LINK);
        }
        private void mnuShareViaFacebook_Click(object sender, EventArgs e)
        {
            Process.Start(Common.SHARE_FACEBOOK_LINK);
        }
        private void mnuShareViaTwitter_Click(object sender, EventArgs e)
        {
            Process.Start(Common.SHARE_TWITTER_LINK);
        }
        private void mnuShareViaGooglePlus_Click(object sender, EventArgs e)
        {
            Process.Start(Common.SHARE_GOOGLEPLUS_LINK);
        }
        private void mnuFollowOnFacebook_Click(object sender, EventArgs e)
        {
            Process.Start(Common.FOLLOW_FACEBOOK_LINK);
        }
        private void mnuFollowOnTwitter_Click(object sender, EventArgs e)
        {
            Process.Start(Common.FOLLOW_TWITTER_LINK);
        }
        private void mnuFollowOnGooglePlus_Click(object sender, EventArgs e)
        {
            Process.Start(Common.FOLLOW_GOOGLEPLUS_LINK);
        }
        private void mnuFollowOnRSSFeed_Click(object sender, EventArgs e)
        {
            Process.Start(Common.FOLLOW_RSSFEED_LINK);
        }
        private void mnuFollowOnWordpress_Click(object sender, EventArgs e)
        {
            Process.Start(Common.FOLLOW_WORDPRESS_LINK);
        }
        private void mnuFollowOnSourceforge_Click(object sender, EventArgs e)
        {
            Process.Start(Common.FOLLOW_SOURCEFORGE_LINK);
        }
        #endregion

        #region Task Menu
        private void mnuAddTask_Click(object sender, EventArgs e)
        {
            AddTask();
        }
        private void mnuEditTask_Click(object sender, EventArgs e)
        {
            EditSelectedTask();
        }
        private void mnuDuplicateTask_Click(object sender, EventArgs e)
        {
            DuplicateTask();
        }
        private void mnuMoveUpTask_Click(object sender, EventArgs e)
        {
            MoveUpSelectedTask(true);
        }
        private void mnuMoveDownTask_Click(object sender, EventArgs e)
        {
            MoveDownSelectedTask(true);
        }
        private void mnuDeleteTask_Click(object sender, EventArgs e)
        {
            DeleteSelectedTask();
        }
        #endregion

        #region Contextual Task Menu
        private void mnuContextAddTask_Click(object sender, EventArgs e)
        {
            AddTask();
        }
        private void mnuContextEditTask_Click(object sender, EventArgs e)
        {
            EditSelectedTask();
        }
        private void mnuContextDuplicateTask_Click(object sender, EventArgs e)
        {
            DuplicateTask();
        }
        private void mnuContextMoveUpTask_Click(object sender, EventArgs e)
        {
            MoveUpSelectedTask(true);
        }
        private void mnuContextMoveDownTask_Click(object sender, EventArgs e)
        {
            MoveDownSelectedTask(true);
        }
        private void mnuContextDeleteTask_Click(object sender, EventArgs e)
        {
            DeleteSelectedTask();
        }
        #endregion

        #region TaskList Events
        /// <summary>
        /// Return and F2 edit the selected task, Delete removes it, Ctrl+Up and Ctrl+Down reorder
        /// it, Ctrl+N adds a task and Ctrl+S saves. Modifiers must equal Control exactly, so
        /// Ctrl+Shift+S does nothing.
        /// </summary>
        private void lsvTaskList_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    if (lsvTaskList.SelectedIndices.Count > 0) EditSelectedTask();
                    break;
                case Keys.F2:
                    if (lsvTaskList.SelectedIndices.Count > 0) EditSelectedTask();
                    break;
                case Keys.Delete:
                    if (lsvTaskList.SelectedIndices.Count > 0) DeleteSelectedTask();
                    break;
                case Keys.Up:
                    // The bound checks here repeat those in MoveUpSelectedTask. Passing false
                    // leaves the focus to the list view's own arrow-key handling, which still runs
                    // because e.Handled is not set.
                    if (e.Modifiers == Keys.Control && lsvTaskList.SelectedIndices.Count > 0)
                    {
                        if (lsvTaskList.SelectedIndices[0] > 0) MoveUpSelectedTask(false);
                    }
                    break;
                case Keys.Down:
                    if (e.Modifiers == Keys.Control && lsvTaskList.SelectedIndices.Count > 0)
                    {
                        if (lsvTaskList.SelectedIndices[0] < lsvTaskList.Items.Count - 1) MoveDownSelectedTask(false);
                    }
                    break;
                case Keys.N:
                    if (e.Modifiers == Keys.Control) AddTask();
                    break;
                case Keys.S:
                    if (e.Modifiers == Keys.Control) SaveSettings();
                    break;
                default:
                    break;
            }
        }
        private void lsvTaskList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            EditSelectedTask();
        }
        private void lsvTaskList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Main-menu items are disabled and context-menu items are hidden for the same
            // conditions. MultiSelect is off, so SelectedIndices[0] is the only selection.
            mnuEditTask.Enabled = lsvTaskList.SelectedIndices.Count > 0;
            mnuContextEditTask.Visible = lsvTaskList.SelectedIndices.Count > 0;

            mnuDeleteTask.Enabled = lsvTaskList.SelectedIndices.Count > 0;
            mnuContextDeleteTask.Visible = lsvTaskList.SelectedIndices.Count > 0;
            mnuContextDeleteSpacer.Visible = lsvTaskList.SelectedIndices.Count > 0;

            // With three rows and row 0 selected, Move Up is unavailable and Move Down is
            // available. With row 2 selected, the opposite holds.
            mnuMoveUpTask.Enabled = (lsvTaskList.SelectedIndices.Count > 0) && (lsvTaskList.SelectedIndices[0] != 0);
            mnuContextMoveUpTask.Visible = (lsvTaskList.SelectedIndices.Count > 0) && (lsvTaskList.SelectedIndices[0] != 0);

            mnuMoveDownTask.Enabled = (lsvTaskList.SelectedIndices.Count > 0) && (lsvTaskList.SelectedIndices[0] != (lsvTaskList.Items.Count - 1));
            mnuContextMoveDownTask.Visible = (lsvTaskList.SelectedIndices.Count > 0) && (lsvTaskList.SelectedIndices[0] != (lsvTaskList.Items.Count - 1));
            mnuContextMoveSpacer.Visible = (lsvTaskList.SelectedIndices.Count > 0) && (lsvTaskList.SelectedIndices[0] != 0 || (lsvTaskList.SelectedIndices[0] != (lsvTaskList.Items.Count - 1)));

            mnuDuplicateTask.Enabled = (lsvTaskList.SelectedIndices.Count > 0);
            mnuContextDuplicateTask.Visible = (lsvTaskList.SelectedIndices.Count > 0);
            mnuContextDuplicateSpacer.Visible = (lsvTaskList.SelectedIndices.Count > 0);
        }
        /// <summary>
        /// Column 1 takes the width left after column 0, the scroll bar and SCROLLBAR_GAP. For
        /// example, a 400-pixel list with a 30-pixel first column and a 17-pixel scroll bar gives
        /// 353 minus the gap.
        /// </summary>
        private void lsvTaskList_Resize(object sender, EventArgs e)
        {
            lsvTaskList.Columns[1].Width = lsvTaskList.Width - (lsvTaskList.Columns[0].Width + SystemInformation.VerticalScrollBarWidth + Common.SCROLLBAR_GAP);
        }
        private void MainForm_ResizeBegin(object sender, EventArgs e)
        {
            // Holds back status refreshes for as long as the user drags the window border.
            mblnResizing = true;
        }
        private void MainForm_ResizeEnd(object sender, EventArgs e)
        {
            // Subtracts SCROLLBAR_GAP twice, so after a drag the name column is one gap narrower
            // than lsvTaskList_Resize makes it. Clearing mblnResizing then runs the status refresh
            // that was held back.
            lsvTaskList.Columns[1].Width = lsvTaskList.Width - (lsvTaskList.Columns[0].Width + SystemInformation.VerticalScrollBarWidth + Common.SCROLLBAR_GAP + Common.SCROLLBAR_GAP);
            mblnResizing = false;
        }
        #endregion

        #region Functions
        /// <summary>
        /// Adds a task only when the dialog returns OK. The new task is appended to the end of both
        /// lists and then selected and scrolled into view.
        /// </summary>
        private void AddTask()
        {
            TaskForm objTaskForm = new TaskForm();
            if (objTaskForm.ShowDialog() == DialogResult.OK)
            {
                // Store the new task.
                AppProperties<Settings>.Settings.Default.TaskList.Add(objTaskForm.CurrentTask);

                // Add the item in the task list.
                ListViewItem objListViewItem = new ListViewItem(new string[] { string.Empty, objTaskForm.CurrentTask.Name });

                // The TaskList entry is added before the row. Any ItemChecked raised for the new
                // row then finds an entry at the same index and copies this default into its
                // IsActive.
                objListViewItem.Checked = Common.DEFAULT_ACTIVE_STATUS;

                lsvTaskList.Items.Add(objListViewItem);

                // Select the new task
                lsvTaskList.Items[lsvTaskList.Items.Count - 1].Selected = true;
                lsvTaskList.Items[lsvTaskList.Items.Count - 1].Focused = true;
                lsvTaskList.Items[lsvTaskList.Items.Count - 1].EnsureVisible();

                mblnSettingsHasChanged = true;
            }
        }
        /// <summary>
        /// Expects a selected row, since it reads SelectedIndices[0] without a check. The dialog is
        /// modal, so the index is the same before and after ShowDialog.
        /// </summary>
        private void EditSelectedTask()
        {
            // TaskForm gets the row index and a flag, false here and true in DuplicateTask. The
            // edited task replaces the entry at that index, and only the name cell of the row is
            // updated.
            TaskForm objTaskForm = new TaskForm(lsvTaskList.SelectedIndices[0], false);

            if (objTaskForm.ShowDialog() == DialogResult.OK)
            {
                // Store the modified task.
                AppProperties<Settings>.Settings.Default.TaskList[lsvTaskList.SelectedIndices[0]] = objTaskForm.CurrentTask;

                // Modify the item in the task list.
                lsvTaskList.Items[lsvTaskList.SelectedIndices[0]].SubItems[Common.TASK_NAME_COLUMN_INDEX].Text = objTaskForm.CurrentTask.Name;

                mblnSettingsHasChanged = true;
            }
        }
        /// <summary>
        /// The copy is appended at the end of the list, not placed next to the task it came from.
        /// </summary>
        private void DuplicateTask()
        {
            if (lsvTaskList.SelectedIndices.Count > 0)
            {
                TaskForm objTaskForm = new TaskForm(lsvTaskList.SelectedIndices[0], true);

                if (objTaskForm.ShowDialog() == DialogResult.OK)
                {
                    // Store the new task.
                    AppProperties<Settings>.Settings.Default.TaskList.Add(objTaskForm.CurrentTask);

                    // Add the item in the task list.
                    ListViewItem objListViewItem = new ListViewItem(new string[] { string.Empty, objTaskForm.CurrentTask.Name });

                    objListViewItem.Checked = Common.DEFAULT_ACTIVE_STATUS;

                    lsvTaskList.Items.Add(objListViewItem);

                    // Select the new task
                    lsvTaskList.Items[lsvTaskList.Items.Count - 1].Selected = true;
                    lsvTaskList.Items[lsvTaskList.Items.Count - 1].Focused = true;
                    lsvTaskList.Items[lsvTaskList.Items.Count - 1].EnsureVisible();

                    mblnSettingsHasChanged = true;
                }
            }
        }
        /// <summary>
        /// Inserts a second reference one place higher, then removes the old one, which has moved
        /// down by one. For example, selecting C in [A, B, C] gives intNewPos 1: Insert gives [A,
        /// C, B, C] and RemoveAt(3) gives [A, C, B].
        /// </summary>
        private void MoveUpSelectedTask(bool blnFromMenu)
        {
            if (lsvTaskList.SelectedIndices.Count > 0 && lsvTaskList.SelectedIndices[0] > 0)
            {
                int intNewPos = lsvTaskList.SelectedIndices[0] - 1;

                // Modify the settings file
                AppProperties<Settings>.Settings.Default.TaskList.Insert(intNewPos, AppProperties<Settings>.Settings.Default.TaskList[lsvTaskList.SelectedIndices[0]]);
                AppProperties<Settings>.Settings.Default.TaskList.RemoveAt(lsvTaskList.SelectedIndices[0] + 1);

                // Move it in the graphic list
                ListViewItem objItem = lsvTaskList.SelectedItems[0];
                // The row is taken out and put back at intNewPos. It keeps its Selected state, so
                // the selection moves with it.
                lsvTaskList.Items.Remove(lsvTaskList.SelectedItems[0]);
                lsvTaskList.Items.Insert(intNewPos, objItem);

                // Assign focus according to source form
                if (blnFromMenu)
                {
                    lsvTaskList.Items[intNewPos].Focused = true;
                }
                else
                {
                    // Called from Ctrl+Up, the focus is set one row below. The list view's own Up
                    // handling then moves it onto the moved row.
                    lsvTaskList.Items[intNewPos + 1].Focused = true;
                }
                lsvTaskList.Items[intNewPos].EnsureVisible();

                mblnSettingsHasChanged = true;
            }
        }
        /// <summary>
        /// Inserts a reference two places ahead, then removes the original, so the task ends one
        /// place lower. For example, selecting B in [A, B, C] gives Insert(3) → [A, B, C, B] and
        /// RemoveAt(1) → [A, C, B].
        /// </summary>
        private void MoveDownSelectedTask(bool blnFromMenu)
        {
            if (lsvTaskList.SelectedIndices.Count > 0 && lsvTaskList.SelectedIndices[0] < lsvTaskList.Items.Count - 1)
            {
                int intNewPos = lsvTaskList.SelectedIndices[0] + 2;

                // Modify the settings file
                AppProperties<Settings>.Settings.Default.TaskList.Insert(intNewPos, AppProperties<Settings>.Settings.Default.TaskList[lsvTaskList.SelectedIndices[0]]);
                AppProperties<Settings>.Settings.Default.TaskList.RemoveAt(lsvTaskList.SelectedIndices[0]);

                // Move it in the graphic list
                ListViewItem objItem = lsvTaskList.SelectedItems[0];
                lsvTaskList.Items.Remove(lsvTaskList.SelectedItems[0]);
                // After the row is removed the list is one shorter, so intNewPos - 1 is the old
                // index plus one.
                lsvTaskList.Items.Insert(intNewPos - 1, objItem);

                // Assign focus according to source form
                if (blnFromMenu)
                {
                    // Called from Ctrl+Down, the focus is left to the list view's own Down
                    // handling.
                    lsvTaskList.Items[intNewPos - 1].Focused = true;
                }
                lsvTaskList.Items[intNewPos - 1].EnsureVisible();

                mblnSettingsHasChanged = true;
            }
        }
        private void DeleteSelectedTask()
        {
            // Asks first, with No as the default button. Nothing changes unless a row is selected
            // and the user answers Yes.
            if (lsvTaskList.SelectedIndices.Count > 0 && MessageBox.Show(Strings.MsgConfirmation, Strings.TitleDeleteTask, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                // Define selected item index
                int intSelectedItemIndex = lsvTaskList.SelectedIndices[0];

                // Delete the task.
                AppProperties<Settings>.Settings.Default.TaskList.RemoveAt(intSelectedItemIndex);
                // The same index is removed from TaskList and from the rows, which keeps them
                // paired.
                lsvTaskList.Items.RemoveAt(intSelectedItemIndex);

                // Select the previous one in the list.
                if (lsvTaskList.Items.Count > 0)
                {
                    // The selection goes to the row that moved into the deleted slot, or to the
                    // new last row when the last one was deleted. For example, deleting index 2 of
                    // 3 rows leaves 2 rows, so index 1 is selected.
                    if (lsvTaskList.Items.Count > intSelectedItemIndex)
                    {
                        lsvTaskList.Items[intSelectedItemIndex].Selected = true;
                        lsvTaskList.Items[intSelectedItemIndex].Focused = true;
                        lsvTaskList.Items[intSelectedItemIndex].EnsureVisible();
                    }
                    else
                    {
                        lsvTaskList.Items[lsvTaskList.Items.Count - 1].Selected = true;
                        lsvTaskList.Items[lsvTaskList.Items.Count - 1].Focused = true;
                        lsvTaskList.Items[lsvTaskList.Items.Count - 1].EnsureVisible();
                    }
                }

                mblnSettingsHasChanged = true;
            }
        }
        /// <summary>
        /// Writes the task settings only when changes are pending. Clearing the flag also
        /// re-enables nothing: the setter disables Save and redraws the status label.
        /// </summary>
        public void SaveSettings()
        {
            if (mblnSettingsHasChanged)
            {
                // Display a wait cursor
                Cursor = Cursors.WaitCursor;

                // Save settings.
                AppProperties<Settings>.Settings.Save();

                // Restore cusor.
                Cursor = Cursors.Arrow;

                mblnSettingsHasChanged = false;
                UpdateStatusBar();
            }
        }
        /// <summary>
        /// Does nothing while the window is being resized. Otherwise pending changes show yellow,
        /// an active service green and a stopped service red, with pending changes taking
        /// precedence over the service state.
        /// </summary>
        private void UpdateStatusBar()
        {
            if (!mblnResizing)
            {
                // The replaced LED bitmap is released below.
                Image objOldImage = lblServiceStatus.Image;
                if (mblnChangesPending)
                {
                    lblServiceStatus.Text = Strings.MsgChangesNotEffective;
                    lblServiceStatus.Image = new Bitmap(Properties.Resources.YellowLed);
                }
                else if (AppProperties<Settings>.Settings.Default.ServiceIsActive)
                {
                    lblServiceStatus.Text = Strings.MsgServiceIsActive;
                    lblServiceStatus.Image = new Bitmap(Properties.Resources.GreenLed);
                }
                else
                {
                    lblServiceStatus.Text = Strings.MsgServiceIsStopped;
                    lblServiceStatus.Image = new Bitmap(Properties.Resources.RedLed);
                }
                // The bitmap that was replaced is disposed only after the new one is assigned, so
                // the label never holds a disposed image.
                if (objOldImage != null)
                    objOldImage.Dispose();
            }
        }

        #region Version Checking
        /// <summary>
        /// Runs on the background thread. It reads the feed at NEW_VERSION_LINK and keeps the first
        /// channel/item/link value, in document order, that matches REGEX_VERSION_LINK.
        /// </summary>
        private void CheckForNewVersion()
        {
            try
            {
                XDocument objFeed = XDocument.Load(Common.NEW_VERSION_LINK);

                // Read <link> elements of the <item> elements from feed.
                var objElements = objFeed.Root.Descendants("channel");
                // Each level is checked for elements before the path goes one level deeper. A feed
                // without channel or item elements leaves mstrDownloadLink unset.
                if (objElements.ToList().Count > 0)
                {
                    objElements = objFeed.Root.Descendants("channel").Descendants("item");
                    if (objElements.ToList().Count > 0)
                    {
                        objElements = objFeed.Root.Descendants("channel").Descendants("item").Descendants("link");
                        if (objElements.ToList().Count > 0)
                        {
                            foreach (XElement link in objElements)
                            {
                                if (new Regex(Common.REGEX_VERSION_LINK).IsMatch(link.Value))
                                {
                                    mstrDownloadLink = link.Value;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a network or XML error, is only logged. mstrDownloadLink
                // stays unset, so MainForm_Load skips the comparison.
                Common.WriteToLog(string.Format(Strings.MsgErrorVersionCheck, ex.Message), LogLevel.Medium);
            }
        }
        /// <summary>
        /// Thread entry point. CheckForNewVersion catches its own exceptions, so this line is
        /// always reached.
        /// </summary>
        private void CheckForNewVersionThread()
        {
            CheckForNewVersion();
            // Signals the wait form after the check, whether or not it succeeded. That lets
            // ShowDialog in MainForm_Load return.
            mfrmWaitForm.ShouldCloseNow = true;
        }
        /// <summary>
        /// Downloads the whole body at NEW_VERSION_FEATURES_LINK as one string. The using blocks
        /// release the reader, the stream and the response.
        /// </summary>
        private string GetVersionFeatures()
        {
            String strVersionTable = "";

            using (WebResponse objWebResponse = WebRequest.Create(Common.NEW_VERSION_FEATURES_LINK).GetResponse())
            {
                using (Stream objResponseStream = objWebResponse.GetResponseStream())
                {
                    using (StreamReader objStreamReader = new StreamReader(objResponseStream))
                    {
                        strVersionTable = objStreamReader.ReadToEnd();
                    }
                }
            }

            return strVersionTable;
        }
        #endregion

        #region Wizard
        /// <summary>
        /// The wizard opens with data from PrepareWizardData. On OK it replaces the source paths,
        /// updates four task groups by name prefix, stores the service flag and rebuilds the list.
        /// Outside the first run this method saves nothing.
        /// </summary>
        private void DisplayWizard()
        {
            WizardForm objForm = new WizardForm(PrepareWizardData());
            if (objForm.ShowDialog() == DialogResult.OK)
            {
                // Update data
                AppProperties<Settings>.Settings.Default.SourcePathList = objForm.ReturnWizardData.SourcePathList;

                for (int intTaskIndex = 0; intTaskIndex < AppProperties<Settings>.Settings.Default.TaskList.Count; intTaskIndex++)
                {
                    // Matching is by name prefix, so a task such as "Movies HD" also matches. A
                    // non-empty path sets the destination and activates the task, and an empty
                    // path deactivates it. Tasks matching no prefix are left as they are.
                    if (AppProperties<Settings>.Settings.Default.TaskList[intTaskIndex].Name.StartsWith("Movies"))
                    {
                        if (!string.IsNullOrEmpty(objForm.ReturnWizardData.MoviesDestinationPath))
                        {
                            AppProperties<Settings>.Settings.Default.TaskList[intTaskIndex].DestinationPath = objForm.ReturnWizardData.MoviesDestinationPath;
                            AppProperties<Settings>.Settings.Default.TaskList[intTaskIndex].IsActive = true;
                        }
                        else
                        {
                            AppProperties<Settings>.Settings.Default.TaskList[intTaskIndex].IsActive = false;
                        }
                    }
                    if (AppProperties<Settings>.Settings.Default.TaskList[intTaskIndex].Name.StartsWith("Tv Shows"))
                    {
                        if (!string.IsNullOrEmpty(objForm.ReturnWizardData.TvShowsDestinationPath))
                        {
                            AppProperties<Settings>.Settings.Default.TaskList[intTaskIndex].DestinationPath = objForm.ReturnWizardData.TvShowsDestinationPath;
                            AppProperties<Settings>.Settings.Default.TaskList[intTaskIndex].IsActive = true;
                        }
                        else
                        {
                            AppProperties<Settings>.Settings.Default.TaskList[intTaskIndex].IsActive = false;
                        }
                    }
                    if (AppProperties<Settings>.Settings.Default.TaskList[intTaskIndex].Name.StartsWith("Music"))
                    {
                        if (!string.IsNullOrEmpty(objForm.ReturnWizardData.MusicDestinationPath))
                        {
                            AppProperties<Settings>.Settings.Default.TaskList[intTaskIndex].DestinationPath = objForm.ReturnWizardData.MusicDestinationPath;
                            AppProperties<Settings>.Settings.Default.TaskList[intTaskIndex].IsActive = true;
                        }
                        else
                        {
                            AppProperties<Settings>.Settings.Default.TaskList[intTaskIndex].IsActive = false;
                        }
                    }
                    if (AppProperties<Settings>.Settings.Default.TaskList[intTaskIndex].Name.StartsWith("Photos"))
                    {
                        if (!string.IsNullOrEmpty(objForm.ReturnWizardData.PhotosDestinationPath))
                        {
                            AppProperties<Settings>.Settings.Default.TaskList[intTaskIndex].DestinationPath = objForm.ReturnWizardData.PhotosDestinationPath;
                            AppProperties<Settings>.Settings.Default.TaskList[intTaskIndex].IsActive = true;
                        }
                        else
                        {
                            AppProperties<Settings>.Settings.Default.TaskList[intTaskIndex].IsActive = false;
                        }
                    }
                }

                // Notify the program if the service is active
                AppProperties<Settings>.Settings.Default.ServiceIsActive = objForm.ReturnWizardData.ServiceIsActive;

                // Refresh the list of task.
                DisplayTaskList();

                // Save settings if it is the first run.
                if (AppProperties<Settings>.Settings.Default.FirstRun)
                {
                    // On the first run the wizard's results are written at once and the pending
                    // flag is cleared, so the user is not asked again at exit.
                    AppProperties<Settings>.Settings.Save();
                    mblnSettingsHasChanged = false;
                }
            }
            // Runs whether or not the wizard was confirmed, so the label reflects the current
            // service state.
            UpdateStatusBar();
        }
        /// <summary>
        /// Each path comes from the first task whose name starts with the given prefix, and is null
        /// when no task matches.
        /// </summary>
        private WizardData PrepareWizardData()
        {
            // Get destination paths.
            string strMoviesPath = (from objTask in AppProperties<Settings>.Settings.Default.TaskList where objTask.Name.StartsWith("Movies") select objTask.DestinationPath).FirstOrDefault();
            string strTvShowsPath = (from objTask in AppProperties<Settings>.Settings.Default.TaskList where objTask.Name.StartsWith("Tv Shows") select objTask.DestinationPath).FirstOrDefault();
            string strMusicPath = (from objTask in AppProperties<Settings>.Settings.Default.TaskList where objTask.Name.StartsWith("Music") select objTask.DestinationPath).FirstOrDefault();
            string strPhotosPath = (from objTask in AppProperties<Settings>.Settings.Default.TaskList where objTask.Name.StartsWith("Photos") select objTask.DestinationPath).FirstOrDefault();

            // On the first run the service flag passed in is DEFAULT_SERVICE_IS_ACTIVE instead of
            // the stored value.
            return new WizardData(AppProperties<Settings>.Settings.Default.SourcePathList,
                                  AppProperties<Settings>.Settings.Default.FirstRun ? Common.DEFAULT_SERVICE_IS_ACTIVE : AppProperties<Settings>.Settings.Default.ServiceIsActive,
                                  strMoviesPath,
                                  strTvShowsPath,
                                  strMusicPath,
                                  strPhotosPath);
        }
        #endregion
        #endregion

        /// <summary>
        /// Handler for the link label in the status bar. It opens LIKE_FACEBOOK_LINK in the same
        /// way as the Help menu links.
        /// </summary>
        private void toolStripLikeFacebook_Click(object sender, EventArgs e)
        {
            Process.Start(Common.LIKE_FACEBOOK_LINK);
        }
    }
}
