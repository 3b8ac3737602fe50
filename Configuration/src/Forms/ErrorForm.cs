/*
 * Shows an exception in a fixed-size dialog. The constructor stores the exception, and on load the
 * caption, the bug-report link text, the error text and a system error icon are filled in. The
 * close button is both the accept and the cancel button, so Enter and Escape each dismiss the
 * dialog. Clicking the link starts the report address through the shell.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Processing;
using Settings = Processing.AppProperties<Processing.FormSettings>.Settings;
using Strings = Configuration.Resources.Strings;

namespace Configuration.Forms
{
    public class ErrorForm : Form
    {
        private IContainer components;
        private Label lblErrorMsg;
        private LinkLabel lblLnkBugReport;
        private Label lblError;
        private Button btnClose;
        private PictureBox picErrorImage;
        private TextBox txtErrorText;
        /// <summary>
        /// Held from construction until the Load handler formats it into the text box.
        /// </summary>
        private Exception mobjException;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof (ErrorForm));
            this.lblErrorMsg = new Label();
            this.lblLnkBugReport = new System.Windows.Forms.LinkLabel();
            this.lblError = new Label();
            this.btnClose = new Button();
            this.picErrorImage = new PictureBox();
            this.txtErrorText = new TextBox();
            ((ISupportInitialize)(this.picErrorImage)).BeginInit();
            this.SuspendLayout();
            // 
            // lblErrorMsg
            // 
            resources.ApplyResources(this.lblErrorMsg, "lblErrorMsg");
            this.lblErrorMsg.Name = "lblErrorMsg";
            // 
            // lblLnkBugReport
            // 
            resources.ApplyResources(this.lblLnkBugReport, "lblLnkBugReport");
            this.lblLnkBugReport.Name = "lblLnkBugReport";
            this.lblLnkBugReport.TabStop = true;
            this.lblLnkBugReport.LinkClicked +=
                new LinkLabelLinkClickedEventHandler(this.lblLnkBugReport_LinkClicked);
            // 
            // lblError
            // 
            resources.ApplyResources(this.lblError, "lblError");
            this.lblError.Name = "lblError";
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // picErrorImage
            // 
            resources.ApplyResources(this.picErrorImage, "picErrorImage");
            this.picErrorImage.Name = "picErrorImage";
            this.picErrorImage.TabStop = false;
            // 
            // txtErrorText
            // 
            resources.ApplyResources(this.txtErrorText, "txtErrorText");
            this.txtErrorText.Name = "txtErrorText";
            this.txtErrorText.ReadOnly = true;
            // 
            // ErrorForm
            // 
            AcceptButton = btnClose;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnClose;
            this.Controls.Add(this.txtErrorText);
            this.Controls.Add(this.picErrorImage);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.lblLnkBugReport);
            this.Controls.Add(this.lblErrorMsg);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "ErrorForm";
            this.Load += new EventHandler(this.ErrorForm_Load);
            ((ISupportInitialize)(this.picErrorImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The exception must not be null: the Load handler reads its Message and ToString.
        /// </summary>
        public ErrorForm(Exception aobjException)
        {
            this.mobjException = aobjException;
            // The exception is stored before the controls are built but is read only in the Load
            // handler, after they exist.
            this.InitializeComponent();
        }

        private void ErrorForm_Load(object sender, EventArgs e)
        {
            // The caption and link text come from application constants at load time, replacing
            // whatever the resources set.
            this.Text = Processing.Common.APP_NAME;
            this.lblLnkBugReport.Text = Processing.Common.BUG_REPORT_LINK;
            // Shows the message, then the full ToString text, which repeats the message and adds
            // the type and stack trace.
            this.txtErrorText.Text = string.Format("{1} {2}", Strings.TitleError, this.mobjException.Message,
                this.mobjException.ToString());
            // The system icon is converted to a bitmap because the picture box shows an Image.
            this.picErrorImage.Image = SystemIcons.Error.ToBitmap();
        }

        private void lblLnkBugReport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The link string is handed to the shell, which opens it with the default handler.
            Process.Start(Processing.Common.BUG_REPORT_LINK);
        }
    }
}
