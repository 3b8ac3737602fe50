using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Processing;
using Strings = Configuration.Resources.Strings;

namespace Configuration
{
	/// <summary>
	/// Edits the list of source folders; OK assigns the whole list to the settings.
	/// </summary>
	public class SourcePathForm : Form
	{
		#region Constructor
		public SourcePathForm()
		{
			this.InitializeComponent();
			this.lstSourcePath.Items.AddRange(AppProperties<Settings>.Settings.Default.SourcePathList.ToArray());
		}
		#endregion

		#region Control events
		private void btnAdd_Click(object sender, EventArgs e)
		{
			AddSourcePath(this.lstSourcePath);
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			RemoveSourcePath(this.lstSourcePath);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			AppProperties<Settings>.Settings.Default.SourcePathList = this.lstSourcePath.Items.Cast<string>().ToList();
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
		#endregion

		#region Internal Methods
		/// <summary>
		/// Adds a folder chosen in a folder browser, once; the wizard's list uses it too.
		/// </summary>
		internal static void AddSourcePath(ListBox alstSourcePath)
		{
			using (FolderBrowserDialog objDialog = new FolderBrowserDialog { Description = Strings.MsgSelectFolder })
			{
				if (objDialog.ShowDialog() == DialogResult.OK && !alstSourcePath.Items.Contains(objDialog.SelectedPath))
				{
					alstSourcePath.Items.Add(objDialog.SelectedPath);
				}
			}
		}

		internal static void RemoveSourcePath(ListBox alstSourcePath)
		{
			if (alstSourcePath.SelectedIndex >= 0)
			{
				alstSourcePath.Items.RemoveAt(alstSourcePath.SelectedIndex);
			}
		}
		#endregion

		#region Designer
		private IContainer components;
		private ListBox lstSourcePath;
		private Button btnAdd;
		private Button btnRemove;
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

		private void InitializeComponent()
		{
			this.lstSourcePath = new ListBox { Location = new Point(12, 12), Size = new Size(350, 238), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, IntegralHeight = false };
			this.btnAdd = new Button { Text = "Add...", Location = new Point(373, 12), Size = new Size(75, 25), Anchor = AnchorStyles.Top | AnchorStyles.Right };
			this.btnRemove = new Button { Text = "Remove", Location = new Point(373, 43), Size = new Size(75, 25), Anchor = AnchorStyles.Top | AnchorStyles.Right };
			this.btnOK = new Button { Text = "OK", Location = new Point(373, 194), Size = new Size(75, 25), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
			this.btnCancel = new Button { Text = "Cancel", Location = new Point(373, 225), Size = new Size(75, 25), Anchor = AnchorStyles.Bottom | AnchorStyles.Right, DialogResult = DialogResult.Cancel };
			this.SuspendLayout();
			this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
			this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			// 
			// SourcePathForm
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(460, 262);
			this.MinimumSize = new Size(360, 220);
			this.Controls.AddRange(new Control[] { this.lstSourcePath, this.btnAdd, this.btnRemove, this.btnOK, this.btnCancel });
			this.MinimizeBox = false;
			this.Name = "SourcePathForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Source Folders";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
