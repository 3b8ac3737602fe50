/*
 * Shows an about dialog whose title is the application name and whose version label holds the
 * executing assembly's version, and opens the website link through the shell when clicked. The
 * constructor builds the controls first, so the Load handler can fill them in.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using Configuration.Properties;
using Processing;

namespace Configuration
{
	public class AboutForm : Form
	{
		private IContainer components;
		private GroupBox groupBox1;
		private Button btnOk;
		private PictureBox pictureBox1;
		private GroupBox groupBox2;
		private Label lblAppVersion;
		private LinkLabel lblWebsiteLink;

		public AboutForm()
		{
			this.InitializeComponent();
		}

		#region Form events

		private void AboutForm_Load(Object sender, EventArgs e)
		{
			this.Text = Common.APP_NAME;
			// The full four-part version is shown, for example 1.2.0.0.
			Version objVers = Assembly.GetExecutingAssembly().GetName().Version;
			this.lblAppVersion.Text = objVers.ToString();
		}

		#endregion

		#region Control events

		private void lblWebsiteLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start(Common.WEBSITE_LINK);
		}

		#endregion

		#region Designer

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// btnOk is both AcceptButton and CancelButton and returns Cancel, so Enter and Esc both
		/// close the dialog.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(AboutForm));
			this.groupBox1 = new GroupBox();
			this.lblAppVersion = new Label();
			this.btnOk = new Button();
			this.pictureBox1 = new PictureBox();
			this.groupBox2 = new GroupBox();
			this.lblWebsiteLink = new LinkLabel();
			this.groupBox1.SuspendLayout();
			((ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.lblAppVersion);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// lblAppVersion
			// 
			resources.ApplyResources(this.lblAppVersion, "lblAppVersion");
			this.lblAppVersion.Name = "lblAppVersion";
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = DialogResult.Cancel;
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.Name = "btnOk";
			this.btnOk.UseVisualStyleBackColor = true;
			// 
			// pictureBox1
			// 
			this.pictureBox1.BorderStyle = BorderStyle.FixedSingle;
			this.pictureBox1.Image = Properties.Resources.AppImg;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.pictureBox1);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// lblWebsiteLink
			// 
			resources.ApplyResources(this.lblWebsiteLink, "lblWebsiteLink");
			this.lblWebsiteLink.Name = "lblWebsiteLink";
			this.lblWebsiteLink.TabStop = true;
			this.lblWebsiteLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lblWebsiteLink_LinkClicked);
			// 
			// AboutForm
			// 
			this.AcceptButton = this.btnOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnOk;
			this.Controls.Add(this.lblWebsiteLink);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.ShowIcon = false;
			this.Load += new EventHandler(this.AboutForm_Load);
			this.groupBox1.ResumeLayout(false);
			((ISupportInitialize)(this.pictureBox1)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

	}
}
