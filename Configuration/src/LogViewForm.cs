using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Configuration.Resources;
using Processing;
using Settings = Processing.AppProperties<Processing.Settings>.Settings;

namespace Configuration
{
	/// <summary>The configuration log viewing form</summary>
	public class LogViewForm : Form
	{
		/// <summary>A value indicating whether configuration settings were changed in this form</summary>
		private bool mblnSettingsHasChanged;

		/// <summary>A value indicating whether configuration settings were changed in this form</summary>
		public bool SettingsHasChanged
		{
			get { return this.mblnSettingsHasChanged; }
			set { this.mblnSettingsHasChanged = value; }
		}

		/// <summary>Collection of log lines to display</summary>
		private List<String> mcolLogLine = new List<String>();

		#region Constructor

		/// <summary>LogViewForm class default constructor</summary>
		public LogViewForm()
		{
			this.InitializeComponent();
		}

		#endregion

		#region Events

		#region Form Events

		#region LogViewForm_Load

		/// <summary>Current actions before the form is displayed initially.</summary>
		/// <param name="sender">The object invoking the event.</param>
		/// <param name="e">A system generated object containing details about the event being called.</param>
		private void LogViewForm_Load(object sender, EventArgs e)
		{
			this.mblnSettingsHasChanged = false;
			this.mcolLogLine = Common.GetLogFileContent();
			// Column 2 takes the remaining width. For example, a 600-pixel list with columns of 80
			// and 140, a 17-pixel scrollbar and a gap of 4 leaves 359.
			this.lsvLogView.Columns[2].Width = this.lsvLogView.Width - (this.lsvLogView.Columns[0].Width + this.lsvLogView.Columns[1].Width + SystemInformation.VerticalScrollBarWidth + Common.SCROLLBAR_GAP);
			// Setting the index fires cboLogFilter_SelectedIndexChanged, which fills the list. The
			// lines must already be loaded at this point. The stored filter value doubles as the
			// combo index, and there are three entries, 0 to 2.
			this.cboLogFilter.SelectedIndex = (Int32)Settings.Default.LogFilter;
		}

		#endregion

		#region LogViewForm_FormClosed

		/// <summary>Current actions before the form is closed.</summary>
		/// <param name="sender">The object invoking the event.</param>
		/// <param name="e">A system generated object containing details about the event being called.</param>
		private void LogViewForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// The combo index is cast straight to LogLevel, so the item order must match the enum
			// values.
			Settings.Default.LogFilter = (LogLevel) this.cboLogFilter.SelectedIndex;
		}

		#endregion

		#region LogViewForm_SizeChanged

		/// <summary>Current actions when the form is resized.</summary>
		/// <param name="sender">The object invoking the event.</param>
		/// <param name="e">A system generated object containing details about the event being called.</param>
		private void LogViewForm_SizeChanged(object sender, EventArgs e)
		{
			this.lsvLogView.Columns[2].Width = this.lsvLogView.Width - (this.lsvLogView.Columns[0].Width + this.lsvLogView.Columns[1].Width + SystemInformation.VerticalScrollBarWidth + Common.SCROLLBAR_GAP);
		}

		#endregion

		#endregion

		#region Control Events

		#region lsvLogView_SelectedIndexChanged

		/// <summary>Current actions when a log line is selected or deselected.</summary>
		/// <param name="sender">The object invoking the event.</param>
		/// <param name="e">A system generated object containing details about the event being called.</param>
		private void lsvLogView_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Copy is offered only while at least one row is selected.
			this.mnuCopyToClipboard.Enabled = (this.lsvLogView.SelectedItems.Count > 0);
		}

		#endregion

		#region lsvLogView_KeyDown

		/// <summary>Current actions when the Ctrl+A, Ctrl+C or F5 key is pressed while the log list has focus.</summary>
		/// <param name="sender">The object invoking the event.</param>
		/// <param name="e">A system generated object containing details about the event being called.</param>
		private void lsvLogView_KeyDown(object sender, KeyEventArgs e)
		{
			// Check to see if the Ctrl+A key combination was pressed.
			if (e.KeyData == (Keys.Control | Keys.A))
			{
				// Select all the items in the list.
				foreach (ListViewItem lviItem in this.lsvLogView.Items)
				{
					lviItem.Selected = true;
				}
			}

			// Check to see if the Ctrl+C key combination was pressed.
			if (e.KeyData == (Keys.Control | Keys.C))
			{
				// Copy the selected log lines to the clipboard.
				String strCopyText = String.Empty;
				foreach (ListViewItem lviSelectedItem in this.lsvLogView.SelectedItems)
				{
					// Each copied line is "[column 1] column 2" plus CRLF. The severity column is
					// left out.
					strCopyText += $"[{lviSelectedItem.SubItems[1].Text}] {lviSelectedItem.SubItems[2].Text}\r\n";
				}

				// Clipboard.SetText rejects an empty string, so nothing is copied when no row is
				// selected.
				if (!String.IsNullOrEmpty(strCopyText))
				{
					Clipboard.SetText(strCopyText);
				}
			}
			else if (e.KeyCode == Keys.F5)
			{
				this.mcolLogLine = Common.GetLogFileContent();
				this.DisplayLogLines();
			}
		}

		#endregion

		#region mnuCopyToClipboard_Click

		/// <summary>Current actions when the copy to clipboard menu item is selected.</summary>
		/// <param name="sender">The object invoking the event.</param>
		/// <param name="e">A system generated object containing details about the event being called.</param>
		private void mnuCopyToClipboard_Click(object sender, EventArgs e)
		{
			// Copy the selected log lines to the clipboard.
			String strCopyText = String.Empty;
			foreach (ListViewItem lviSelectedItem in this.lsvLogView.SelectedItems)
			{
				strCopyText += $"[{lviSelectedItem.SubItems[1].Text}] {lviSelectedItem.SubItems[2].Text}\r\n";
			}

			if (!String.IsNullOrEmpty(strCopyText))
			{
				Clipboard.SetText(strCopyText);
			}
		}

		#endregion

		#region btnClearLog_Click

		/// <summary>Current actions when the Clear Log button is clicked.</summary>
		/// <param name="sender">The object invoking the event.</param>
		/// <param name="e">A system generated object containing details about the event being called.</param>
		private void btnClearLog_Click(object sender, EventArgs e)
		{
			// Confirm that the user wishes to continue.
			if (MessageBox.Show(Strings.MsgConfirmation, Strings.TitleClearLog, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				// Rows and cached lines are removed before the file is cleared.
				this.lsvLogView.Items.Clear();
				this.mcolLogLine.Clear();
				Common.ClearLogFile();
			}
		}

		#endregion

		#region btnRefresh_Click

		/// <summary>Current actions when the Refresh button is clicked.</summary>
		/// <param name="sender">The object invoking the event.</param>
		/// <param name="e">A system generated object containing details about the event being called.</param>
		private void btnRefresh_Click(object sender, EventArgs e)
		{
			// If the file now holds no lines, DisplayLogLines leaves the list empty.
			this.mcolLogLine = Common.GetLogFileContent();
			this.DisplayLogLines();
		}

		#endregion

		#region cboLogFilter_SelectedIndexChanged

		/// <summary>Current actions when the log filter level is changed.</summary>
		/// <param name="sender">The object invoking the event.</param>
		/// <param name="e">A system generated object containing details about the event being called.</param>
		private void cboLogFilter_SelectedIndexChanged(object sender, EventArgs e)
		{
			// True only while the choice differs from the stored setting, so switching back clears
			// it.
			this.mblnSettingsHasChanged = (this.cboLogFilter.SelectedIndex != (Int32) Settings.Default.LogFilter);

			this.DisplayLogLines();
			// DisplayLogLines disables the combo box while it rebuilds, which can move focus off
			// it.
			this.cboLogFilter.Focus();
		}

		#endregion

		#endregion

		#region KeyDown Events

		#region btnClose_KeyDown

		/// <summary>Current actions when a keyboard key is pressed while the control has focus.</summary>
		/// <param name="sender">The object invoking the event.</param>
		/// <param name="e">A system generated object containing details about the event being called.</param>
		private void btnClose_KeyDown(object sender, KeyEventArgs e)
		{
			// The form does not set KeyPreview, so every focusable control handles F5 itself.
			if (e.KeyCode == Keys.F5)
			{
				this.mcolLogLine = Common.GetLogFileContent();
				this.DisplayLogLines();
			}
		}

		#endregion

		#region btnRefresh_KeyDown

		/// <summary>Current actions when a keyboard key is pressed while the control has focus.</summary>
		/// <param name="sender">The object invoking the event.</param>
		/// <param name="e">A system generated object containing details about the event being called.</param>
		private void btnRefresh_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F5)
			{
				this.mcolLogLine = Common.GetLogFileContent();
				this.DisplayLogLines();
			}
		}

		#endregion

		#region btnClearLog_KeyDown

		/// <summary>Current actions when a keyboard key is pressed while the control has focus.</summary>
		/// <param name="sender">The object invoking the event.</param>
		/// <param name="e">A system generated object containing details about the event being called.</param>
		private void btnClearLog_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F5)
			{
				this.mcolLogLine = Common.GetLogFileContent();
				this.DisplayLogLines();
			}
		}

		#endregion

		#region cboLogFilter_KeyDown

		/// <summary>Current actions when a keyboard key is pressed while the control has focus.</summary>
		/// <param name="sender">The object invoking the event.</param>
		/// <param name="e">A system generated object containing details about the event being called.</param>
		private void cboLogFilter_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F5)
			{
				this.mcolLogLine = Common.GetLogFileContent();
				this.DisplayLogLines();
			}
		}

		#endregion

		#endregion

		#endregion

		#region Private Methods

		/// <summary>Display the lines in the private collection in the file viewer.</summary>
		private void DisplayLogLines()
		{
			// Clear any existing content, also when there is no line to display.
			this.lsvLogView.Items.Clear();

			// Verify that there are lines to display.
			if (this.mcolLogLine.Count > 0)
			{
				String strLastLine = String.Empty;

				this.cboLogFilter.Enabled = false;

				Regex objLogLine = new Regex(Common.LOG_LINE_REGEX);
				String strLanguageCode = "en";
				// Falls back to the "en" severity names when the current culture has none.
				if (Common.SEVERITY_SETS.ContainsKey(System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName))
				{
					strLanguageCode = System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
				}

				// Format and display each of the log lines.
				foreach (String strLine in this.mcolLogLine)
				{
					MatchCollection matLogData = objLogLine.Matches(strLine);
					// Lines the pattern does not match are skipped without notice.
					if (matLogData.Count > 0 && matLogData[0].Groups.Count > 1)
					{
						// Group 1 must be a number. It both indexes the severity names and is cast
						// to LogLevel. Convert.ToInt16 throws on text that is not numeric.
						String strSeverity = Common.SEVERITY_SETS[strLanguageCode][Convert.ToInt16(matLogData[0].Groups[1].Value)];
						LogLevel enuLogLevel = (LogLevel) Convert.ToInt16(matLogData[0].Groups[1].Value);
						// The filter index is the lowest level shown. Entries at that level or
						// above are listed.
						if (enuLogLevel >= (LogLevel) this.cboLogFilter.SelectedIndex)
						{
							// Only consecutive repeats are dropped, and only among entries that
							// pass the filter. Rows A, B (filtered out), A show A once, because B
							// never updates strLastLine.
							if (matLogData[0].Groups[3].Value != strLastLine)
							{
								this.lsvLogView.Items.Add(new ListViewItem(new[] {strSeverity, matLogData[0].Groups[2].Value, matLogData[0].Groups[3].Value}));
								// The level is kept on the row as an unboxed LogLevel in Tag.
								this.lsvLogView.Items[this.lsvLogView.Items.Count - 1].Tag = enuLogLevel;
								strLastLine = matLogData[0].Groups[3].Value;
							}
						}
					}
				}

				if (this.lsvLogView.Items.Count > 0)
				{
					// The list was just cleared, so only the newest row ends up selected and
					// scrolled into view. This also enables the copy menu item.
					this.lsvLogView.SelectedIndices.Add(this.lsvLogView.Items.Count - 1);
					this.lsvLogView.Items[this.lsvLogView.Items.Count - 1].Focused = true;
					this.lsvLogView.EnsureVisible(this.lsvLogView.Items.Count - 1);
				}

				this.cboLogFilter.Enabled = true;
			}
		}
		#endregion

		#region Designer

		private System.ComponentModel.IContainer components;
		private Button btnClose;
		private ListView lsvLogView;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader3;
		private ContextMenuStrip mnuContextLog;
		private ToolStripMenuItem mnuCopyToClipboard;
		private Button btnClearLog;
		private Label label1;
		private ComboBox cboLogFilter;
		private ColumnHeader columnHeader2;
		private Button btnRefresh;

		/// <summary>Clean up any resources being used.</summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>Creates and lays out the controls of the form.</summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogViewForm));
			this.btnClose = new Button();
			this.lsvLogView = new ListView();
			this.columnHeader2 = new ColumnHeader();
			this.columnHeader1 = new ColumnHeader();
			this.columnHeader3 = new ColumnHeader();
			this.mnuContextLog = new ContextMenuStrip(this.components);
			this.mnuCopyToClipboard = new ToolStripMenuItem();
			this.btnClearLog = new Button();
			this.label1 = new Label();
			this.cboLogFilter = new ComboBox();
			this.btnRefresh = new Button();
			this.mnuContextLog.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.DialogResult = DialogResult.Cancel;
			this.btnClose.Name = "btnClose";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.KeyDown += new KeyEventHandler(this.btnClose_KeyDown);
			// 
			// lsvLogView
			// 
			resources.ApplyResources(this.lsvLogView, "lsvLogView");
			this.lsvLogView.Columns.AddRange(new ColumnHeader[] {
				this.columnHeader2,
				this.columnHeader1,
				this.columnHeader3});
			this.lsvLogView.ContextMenuStrip = this.mnuContextLog;
			this.lsvLogView.FullRowSelect = true;
			this.lsvLogView.GridLines = true;
			this.lsvLogView.Name = "lsvLogView";
			this.lsvLogView.UseCompatibleStateImageBehavior = false;
			this.lsvLogView.View = View.Details;
			this.lsvLogView.SelectedIndexChanged += new EventHandler(this.lsvLogView_SelectedIndexChanged);
			this.lsvLogView.KeyDown += new KeyEventHandler(this.lsvLogView_KeyDown);
			// 
			// columnHeader2
			// 
			resources.ApplyResources(this.columnHeader2, "columnHeader2");
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// columnHeader3
			// 
			resources.ApplyResources(this.columnHeader3, "columnHeader3");
			// 
			// mnuContextLog
			// 
			this.mnuContextLog.Items.AddRange(new ToolStripItem[] {
				this.mnuCopyToClipboard});
			this.mnuContextLog.Name = "mnuContextLog";
			resources.ApplyResources(this.mnuContextLog, "mnuContextLog");
			// 
			// mnuCopyToClipboard
			// 
			resources.ApplyResources(this.mnuCopyToClipboard, "mnuCopyToClipboard");
			this.mnuCopyToClipboard.Name = "mnuCopyToClipboard";
			this.mnuCopyToClipboard.Click += new EventHandler(this.mnuCopyToClipboard_Click);
			// 
			// btnClearLog
			// 
			resources.ApplyResources(this.btnClearLog, "btnClearLog");
			this.btnClearLog.Name = "btnClearLog";
			this.btnClearLog.TabStop = false;
			this.btnClearLog.UseVisualStyleBackColor = true;
			this.btnClearLog.Click += new EventHandler(this.btnClearLog_Click);
			this.btnClearLog.KeyDown += new KeyEventHandler(this.btnClearLog_KeyDown);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// cboLogFilter
			// 
			resources.ApplyResources(this.cboLogFilter, "cboLogFilter");
			this.cboLogFilter.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboLogFilter.FormattingEnabled = true;
			this.cboLogFilter.Items.AddRange(new object[] {
				resources.GetString("cboLogFilter.Items"),
				resources.GetString("cboLogFilter.Items1"),
				resources.GetString("cboLogFilter.Items2")});
			this.cboLogFilter.Name = "cboLogFilter";
			this.cboLogFilter.SelectedIndexChanged += new EventHandler(this.cboLogFilter_SelectedIndexChanged);
			this.cboLogFilter.KeyDown += new KeyEventHandler(this.cboLogFilter_KeyDown);
			// 
			// btnRefresh
			// 
			resources.ApplyResources(this.btnRefresh, "btnRefresh");
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.UseVisualStyleBackColor = true;
			this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);
			this.btnRefresh.KeyDown += new KeyEventHandler(this.btnRefresh_KeyDown);
			// 
			// LogViewForm
			// 
			this.AcceptButton = this.btnClose;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.Controls.Add(this.btnClearLog);
			this.Controls.Add(this.btnRefresh);
			this.Controls.Add(this.lsvLogView);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.cboLogFilter);
			this.Controls.Add(this.label1);
			this.MinimizeBox = false;
			this.Name = "LogViewForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.FormClosed += new FormClosedEventHandler(this.LogViewForm_FormClosed);
			this.Load += new EventHandler(this.LogViewForm_Load);
			this.SizeChanged += new EventHandler(this.LogViewForm_SizeChanged);
			this.mnuContextLog.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
