/*
 * Edits first-run setup. The constructor copies the given WizardData into a source-folder list, a
 * service check box and four destination boxes, and OK builds a new WizardData from the controls.
 * Cancel leaves ReturnWizardData null, because only OK sets it. The path rows are built in code,
 * and each browse button carries its text box in Tag so that one handler serves all four rows.
 */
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
	/// Shows the wizard data it is given; on OK the edited values are in ReturnWizardData.
	/// </summary>
	public class WizardForm : Form
	{
		#region Properties
		public WizardData ReturnWizardData { get; private set; }
		#endregion

		#region Constructor
		public WizardForm(WizardData aobjWizardData)
		{
			this.InitializeComponent();
			// The list box holds its own copy of the paths, so edits reach the caller only through
			// ReturnWizardData on OK.
			this.lstSourcePath.Items.AddRange(aobjWizardData.SourcePathList.ToArray());
			this.chkServiceIsActive.Checked = aobjWizardData.ServiceIsActive;
			this.txtMovies.Text = aobjWizardData.MoviesDestinationPath;
			this.txtTvShows.Text = aobjWizardData.TvShowsDestinationPath;
			this.txtMusic.Text = aobjWizardData.MusicDestinationPath;
			this.txtPhotos.Text = aobjWizardData.PhotosDestinationPath;
		}
		#endregion

		#region Control events
		private void btnAddSource_Click(object sender, EventArgs e)
		{
			SourcePathForm.AddSourcePath(this.lstSourcePath);
		}

		private void btnRemoveSource_Click(object sender, EventArgs e)
		{
			SourcePathForm.RemoveSourcePath(this.lstSourcePath);
		}

		/// <summary>
		/// Each browse button holds the box that it fills in its Tag.
		/// </summary>
		private void btnBrowse_Click(object sender, EventArgs e)
		{
			// The cast fails unless the sender is a Button whose Tag is a TextBox, which
			// AddPathRow always sets.
			TextBox txtPath = (TextBox)((Button)sender).Tag;
			// Starting from the box's current text opens the browser at the path already entered.
			using (FolderBrowserDialog objDialog = new FolderBrowserDialog { Description = Strings.MsgSelectFolder, SelectedPath = txtPath.Text })
			{
				if (objDialog.ShowDialog() == DialogResult.OK)
				{
					txtPath.Text = objDialog.SelectedPath;
				}
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// The destination paths are trimmed so that stray spaces around a typed path are not
			// stored, while the source list is kept as entered.
			this.ReturnWizardData = new WizardData(this.lstSourcePath.Items.Cast<string>().ToList(), this.chkServiceIsActive.Checked,
				this.txtMovies.Text.Trim(), this.txtTvShows.Text.Trim(), this.txtMusic.Text.Trim(), this.txtPhotos.Text.Trim());
			// A ShowDialog caller sees OK and can then read ReturnWizardData.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
		#endregion

		#region Designer
		private IContainer components;
		private ListBox lstSourcePath;
		private Button btnAddSource;
		private Button btnRemoveSource;
		private CheckBox chkServiceIsActive;
		private TextBox txtMovies;
		private TextBox txtTvShows;
		private TextBox txtMusic;
		private TextBox txtPhotos;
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

		/// <summary>
		/// A label, a path box and its browse button on one row.
		/// </summary>
		private TextBox AddPathRow(string astrLabel, int aintY)
		{
			// The row is placed by aintY: the button sits two pixels higher and the label three
			// lower so that their text lines up with the box.
			TextBox txtPath = new TextBox { Location = new Point(130, aintY), Size = new Size(340, 20) };
			Button btnBrowse = new Button { Text = "...", Location = new Point(476, aintY - 2), Size = new Size(30, 23), Tag = txtPath };
			btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
			this.Controls.AddRange(new Control[] { new Label { Text = astrLabel, Location = new Point(12, aintY + 3), AutoSize = true }, txtPath, btnBrowse });
			return txtPath;
		}

		/// <summary>
		/// Cancel needs no handler, because its DialogResult closes a modal form with Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			this.lstSourcePath = new ListBox { Location = new Point(12, 56), Size = new Size(410, 95), IntegralHeight = false };
			this.btnAddSource = new Button { Text = "Add...", Location = new Point(431, 56), Size = new Size(75, 25) };
			this.btnRemoveSource = new Button { Text = "Remove", Location = new Point(431, 87), Size = new Size(75, 25) };
			this.chkServiceIsActive = new CheckBox { Text = "Dispatch files as they arrive (service active)", Location = new Point(12, 160), Size = new Size(494, 20) };
			this.btnOK = new Button { Text = "OK", Location = new Point(350, 343), Size = new Size(75, 25) };
			this.btnCancel = new Button { Text = "Cancel", Location = new Point(431, 343), Size = new Size(75, 25), DialogResult = DialogResult.Cancel };
			this.SuspendLayout();
			this.btnAddSource.Click += new EventHandler(this.btnAddSource_Click);
			this.btnRemoveSource.Click += new EventHandler(this.btnRemoveSource_Click);
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.Controls.AddRange(new Control[] {
				new Label { Text = "Choose the folders where new files arrive, then where each kind of media goes. A kind left empty is not dispatched.", Location = new Point(12, 9), Size = new Size(494, 30) },
				new Label { Text = "Source folders:", Location = new Point(12, 40), AutoSize = true },
				this.lstSourcePath, this.btnAddSource, this.btnRemoveSource, this.chkServiceIsActive });
			this.txtMovies = this.AddPathRow("Movies:", 200);
			this.txtTvShows = this.AddPathRow("Tv Shows:", 230);
			this.txtMusic = this.AddPathRow("Music:", 260);
			this.txtPhotos = this.AddPathRow("Photos:", 290);
			// 
			// WizardForm
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(518, 380);
			this.Controls.AddRange(new Control[] { this.btnOK, this.btnCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WizardForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Wizard";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
