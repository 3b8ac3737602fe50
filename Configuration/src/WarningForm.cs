using System;
using System.ComponentModel;
using System.Windows.Forms;
using Processing;
using Settings = Processing.AppProperties<Processing.FormSettings>.Settings;

namespace Configuration
{
    public class WarningForm : Form
    {
        private IContainer components;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private CheckBox chkSkipMessage;
        private Button btnOK;
        private Label label6;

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof (WarningForm));
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.chkSkipMessage = new CheckBox();
            this.btnOK = new Button();
            this.label6 = new Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // chkSkipMessage
            // 
            resources.ApplyResources(this.chkSkipMessage, "chkSkipMessage");
            this.chkSkipMessage.Name = "chkSkipMessage";
            this.chkSkipMessage.UseVisualStyleBackColor = true;
            this.chkSkipMessage.CheckedChanged += new EventHandler(this.chkSkipMessage_CheckedChanged);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = DialogResult.Cancel;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // WarningForm
            // 
            AcceptButton = btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnOK;
            this.Controls.Add(this.label6);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.chkSkipMessage);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WarningForm";
            this.Load += new EventHandler(this.WarningForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public WarningForm()
        {
            this.InitializeComponent();
        }

        private void chkSkipMessage_CheckedChanged(object sender, EventArgs e)
        {
            // The setting changes as soon as the box is toggled, however the dialog is closed
            // afterwards.
            Settings.Default.SkipWarning = chkSkipMessage.Checked;
        }

        private void WarningForm_Load(object sender, EventArgs e)
        {
            // If this changes Checked, CheckedChanged fires and writes the same value back.
            chkSkipMessage.Checked = Settings.Default.SkipWarning;
        }
    }
}
