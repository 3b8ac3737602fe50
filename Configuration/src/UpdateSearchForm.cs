/*
 * Polls a flag on the UI thread: a timer, running from construction, ticks every 100 ms and, once
 * the flag is true, stops itself and closes the form. With no control box the user cannot dismiss
 * the dialog, so only the flag ends it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Configuration
{
	/// <summary>
	/// A small wait dialog that closes itself once another thread sets ShouldCloseNow.
	/// </summary>
	public class UpdateSearchForm : Form
	{
		#region Declarations
		public volatile bool ShouldCloseNow;
		#endregion

		#region Constructor
		public UpdateSearchForm()
		{
			this.InitializeComponent();
		}
		#endregion

		#region Control events
		private void tmrClose_Tick(object sender, EventArgs e)
		{
			if (this.ShouldCloseNow)
			{
				// The timer is stopped first so that no later tick acts on a form that is closing.
				this.tmrClose.Stop();
				this.Close();
			}
		}
		#endregion

		#region Designer
		private IContainer components;
		private Timer tmrClose;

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
			this.components = new Container();
			this.tmrClose = new Timer(this.components) { Interval = 100, Enabled = true };
			this.SuspendLayout();
			this.tmrClose.Tick += new EventHandler(this.tmrClose_Tick);
			// 
			// UpdateSearchForm
			// 
			this.ClientSize = new Size(300, 70);
			this.Controls.AddRange(new Control[] {
				new Label { Text = "Looking for a new version...", Location = new Point(12, 12), Size = new Size(276, 20) },
				new ProgressBar { Location = new Point(12, 38), Size = new Size(276, 18), Style = ProgressBarStyle.Marquee } });
			this.ControlBox = false;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Name = "UpdateSearchForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = Processing.Common.APP_NAME;
			this.ResumeLayout(false);
		}
		#endregion
	}
}
