using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Processing;

namespace Configuration
{
	/// <summary>
	/// The options of the settings that no other screen edits.
	/// </summary>
	public class OptionForm : Form
	{
		#region Declarations
		private bool mblnIsLoaded;
		#endregion

		#region Constructor
		public OptionForm()
		{
			this.InitializeComponent();
			Settings objSettings = AppProperties<Settings>.Settings.Default;
			this.chkDeleteInvalidFiles.Checked = objSettings.DeleteInvalidFiles;
			this.chkMoveToRecycleBin.Checked = objSettings.MoveToRecycleBin;
			this.chkDeleteEmptyFolders.Checked = objSettings.DeleteEmptyFolders;
			this.chkExtractArchives.Checked = objSettings.ExtractArchives;
			this.chkDeleteLockedArchiveFiles.Checked = objSettings.DeleteLockedArchiveFiles;
			this.chkCheckNewVersion.Checked = objSettings.CheckNewVersion;
			this.chkServiceIsActive.Checked = objSettings.ServiceIsActive;
			this.numBackupDayCount.Value = Math.Min(this.numBackupDayCount.Maximum, objSettings.BackupDayCount);
			this.cboActionOnDuplicate.SelectedIndex = objSettings.ActionOnDuplicate;
			this.mblnIsLoaded = true;
		}
		#endregion

		#region Control events
		/// <summary>
		/// Ticking the option warns that files no task takes will be deleted, unless the user asked
		/// not to be warned again.
		/// </summary>
		private void chkDeleteInvalidFiles_CheckedChanged(object sender, EventArgs e)
		{
			if (this.mblnIsLoaded && this.chkDeleteInvalidFiles.Checked && !AppProperties<FormSettings>.Settings.Default.SkipWarning)
			{
				new WarningForm().ShowDialog();
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			Settings objSettings = AppProperties<Settings>.Settings.Default;
			objSettings.DeleteInvalidFiles = this.chkDeleteInvalidFiles.Checked;
			objSettings.MoveToRecycleBin = this.chkMoveToRecycleBin.Checked;
			objSettings.DeleteEmptyFolders = this.chkDeleteEmptyFolders.Checked;
			objSettings.ExtractArchives = this.chkExtractArchives.Checked;
			objSettings.DeleteLockedArchiveFiles = this.chkDeleteLockedArchiveFiles.Checked;
			objSettings.CheckNewVersion = this.chkCheckNewVersion.Checked;
			objSettings.ServiceIsActive = this.chkServiceIsActive.Checked;
			objSettings.BackupDayCount = this.numBackupDayCount.Value;
			objSettings.ActionOnDuplicate = this.cboActionOnDuplicate.SelectedIndex;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
		#endregion

		#region Designer
		private IContainer components;
		private CheckBox chkDeleteInvalidFiles;
		private CheckBox chkMoveToRecycleBin;
		private CheckBox chkDeleteEmptyFolders;
		private CheckBox chkExtractArchives;
		private CheckBox chkDeleteLockedArchiveFiles;
		private CheckBox chkCheckNewVersion;
		private CheckBox chkServiceIsActive;
		private NumericUpDown numBackupDayCount;
		private ComboBox cboActionOnDuplicate;
		private Button btnOK;
		private Button btnCancel;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private static CheckBox NewCheckBox(string astrText, int aintY)
		{
			return new CheckBox { Text = astrText, Location = new Point(12, aintY), Size = new Size(376, 20) };
		}

		private void InitializeComponent()
		{
			this.chkServiceIsActive = NewCheckBox("Dispatch files as they arrive (service active)", 12);
			this.chkDeleteInvalidFiles = NewCheckBox("Delete the files that no task takes", 38);
			this.chkMoveToRecycleBin = NewCheckBox("Move deleted files into the backup bin", 64);
			this.chkDeleteEmptyFolders = NewCheckBox("Delete empty folders in the source folders", 90);
			this.chkExtractArchives = NewCheckBox("Extract archives (zip, rar, 7z)", 116);
			this.chkDeleteLockedArchiveFiles = NewCheckBox("Delete read-only (locked) archive files after extraction", 142);
			this.chkCheckNewVersion = NewCheckBox("Check for a new version at start", 168);
			this.numBackupDayCount = new NumericUpDown { Location = new Point(250, 196), Size = new Size(70, 20), Maximum = 3650 };
			this.cboActionOnDuplicate = new ComboBox { Location = new Point(200, 226), Size = new Size(188, 21), DropDownStyle = ComboBoxStyle.DropDownList };
			this.btnOK = new Button { Text = "OK", Location = new Point(232, 263), Size = new Size(75, 25) };
			this.btnCancel = new Button { Text = "Cancel", Location = new Point(313, 263), Size = new Size(75, 25), DialogResult = DialogResult.Cancel };
			((ISupportInitialize)(this.numBackupDayCount)).BeginInit();
			this.SuspendLayout();
			this.cboActionOnDuplicate.Items.AddRange(new object[] { "Replace it", "Keep both", "Leave the new file" });
			this.chkDeleteInvalidFiles.CheckedChanged += new EventHandler(this.chkDeleteInvalidFiles_CheckedChanged);
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			// 
			// OptionForm
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(400, 300);
			this.Controls.AddRange(new Control[] {
				this.chkServiceIsActive, this.chkDeleteInvalidFiles, this.chkMoveToRecycleBin, this.chkDeleteEmptyFolders,
				this.chkExtractArchives, this.chkDeleteLockedArchiveFiles, this.chkCheckNewVersion,
				new Label { Text = "Days a file stays in the backup bin:", Location = new Point(12, 199), AutoSize = true }, this.numBackupDayCount,
				new Label { Text = "When the destination file exists:", Location = new Point(12, 229), AutoSize = true }, this.cboActionOnDuplicate,
				this.btnOK, this.btnCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Options";
			((ISupportInitialize)(this.numBackupDayCount)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
