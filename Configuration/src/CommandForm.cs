/*
 * A dialog for entering one command: an executable path, its arguments and a flag that marks it as
 * a DOS command. The second constructor fills the fields from an existing list entry, and the
 * first starts them blank. On load a menu of placeholder tags is built, and picking one inserts
 * its tag into the arguments box through a shared helper. Browse picks the executable with a file
 * dialog. Test runs the command after a series of checks. OK trims the fields, asks for
 * confirmation when the file is missing, and builds the result before closing with
 * DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Strings = Configuration.Resources.Strings;

namespace Configuration
{
    /// <summary>
    /// Edits one command. The list passed in is only read here; the result is left in
    /// CurrentCommand, which is set only when OK succeeds.
    /// </summary>
    public class CommandForm : Form
    {
        private IContainer components;
        private TextBox txtExecutable;
        private TextBox txtArguments;
        private Label label2;
        private GroupBox groupBox1;
        private Button btnBrowse;
        private Button btnTest;
        private Button btnOK;
        private Button btnCancel;
        private Button btnInsertTag;
        private ContextMenuStrip mnuContextTag;
        private CheckBox chkDosCommand;
        /// <summary>
        /// Stays null after Cancel or after closing the window, so a caller checks the dialog
        /// result before reading it.
        /// </summary>
        public Processing.Command CurrentCommand;
        private List<Processing.Command> colCommand;
        /// <summary>
        /// Position in colCommand of the command being edited.
        /// </summary>
        private int intCurrentCommandIndex;

        protected override void Dispose(bool disposing)
        {
            // The context menu was created with this container, so disposing the container frees
            // that menu too.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout, captions and sizes come from the form's resource file through ApplyResources.
        /// Only names, event wiring and the accept and cancel roles are set in code. Cancel carries
        /// DialogResult.Cancel, so it closes the dialog without running any handler and leaves
        /// CurrentCommand unset.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof (CommandForm));
            this.txtExecutable = new TextBox();
            this.txtArguments = new TextBox();
            this.label2 = new Label();
            this.groupBox1 = new GroupBox();
            this.chkDosCommand = new CheckBox();
            this.btnInsertTag = new Button();
            this.btnBrowse = new Button();
            this.btnTest = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.mnuContextTag = new ContextMenuStrip(this.components);
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtExecutable
            // 
            resources.ApplyResources(this.txtExecutable, "txtExecutable");
            this.txtExecutable.Name = "txtExecutable";
            // 
            // txtArguments
            // 
            resources.ApplyResources(this.txtArguments, "txtArguments");
            this.txtArguments.Name = "txtArguments";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.chkDosCommand);
            this.groupBox1.Controls.Add(this.btnInsertTag);
            this.groupBox1.Controls.Add(this.btnBrowse);
            this.groupBox1.Controls.Add(this.txtExecutable);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtArguments);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // chkDosCommand
            // 
            resources.ApplyResources(this.chkDosCommand, "chkDosCommand");
            this.chkDosCommand.Name = "chkDosCommand";
            this.chkDosCommand.UseVisualStyleBackColor = true;
            // 
            // btnInsertTag
            // 
            resources.ApplyResources(this.btnInsertTag, "btnInsertTag");
            this.btnInsertTag.Name = "btnInsertTag";
            this.btnInsertTag.TabStop = false;
            this.btnInsertTag.UseVisualStyleBackColor = true;
            this.btnInsertTag.Click += new EventHandler(this.btnInsertTag_Click);
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // btnTest
            // 
            resources.ApplyResources(this.btnTest, "btnTest");
            this.btnTest.Name = "btnTest";
            this.btnTest.TabStop = false;
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new EventHandler(this.btnTest_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // mnuContextTag
            // 
            resources.ApplyResources(this.mnuContextTag, "mnuContextTag");
            this.mnuContextTag.Name = "mnuContextTag";
            this.mnuContextTag.ItemClicked +=
                new ToolStripItemClickedEventHandler(this.mnuContextTag_ItemClicked);
            // 
            // CommandForm
            // 
            AcceptButton = btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.groupBox1);
            this.MinimizeBox = false;
            this.Name = "CommandForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.CommandForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        public CommandForm(List<Processing.Command> acolCommand)
        {
            // Controls must exist before anything else touches the form.
            this.InitializeComponent();
            // Only the reference is stored; the caller's list object is shared, not copied.
            this.colCommand = acolCommand;
            // An index equal to Count marks a new command with no slot in the list yet.
            this.intCurrentCommandIndex = acolCommand.Count;
        }

        /// <summary>
        /// The index must be within the list, or the list indexer throws before the form is usable.
        /// </summary>
        public CommandForm(List<Processing.Command> acolCommand, int aintCommandIndex)
        {
            // InitializeComponent runs first so the text boxes and the check box exist before they
            // are filled from the entry.
            this.InitializeComponent();
            this.txtExecutable.Text = acolCommand[aintCommandIndex].Executable;
            this.txtArguments.Text = acolCommand[aintCommandIndex].Arguments;
            this.chkDosCommand.Checked = acolCommand[aintCommandIndex].IsDosCommand;
            this.colCommand = acolCommand;
            this.intCurrentCommandIndex = aintCommandIndex;
        }

        private void CommandForm_Load(object sender, EventArgs e)
        {
            int i = 0;
            // Only every second entry of the placeholder list becomes a menu item: indices 0, 2, 4
            // and so on.
            while (i < Processing.Common.EXECUTE_PLACE_HOLDERS.Count)
            {
                this.mnuContextTag.Items.Add(Strings.MsgInsertSpecialTag + " " +
                                             Processing.Common.EXECUTE_PLACE_HOLDERS[i]);
                // The Tag holds the bare placeholder, so the inserted text leaves out the menu
                // caption.
                mnuContextTag.Items[mnuContextTag.Items.Count - 1].Tag = Processing.Common.EXECUTE_PLACE_HOLDERS[i];
                i += 2;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The trimmed values are written back into the boxes, so the user sees exactly what is
            // saved, and the checks below test the trimmed path.
            txtExecutable.Text = txtExecutable.Text.Trim();
            txtArguments.Text = txtArguments.Text.Trim();
            // An empty or blank executable makes OK do nothing, and the dialog stays open.
            if (!string.IsNullOrEmpty(txtExecutable.Text))
            {
                // Starts as Yes so that a DOS command, or an executable that exists, goes straight
                // to saving without a prompt.
                DialogResult result = DialogResult.Yes;
                // DOS commands skip the file check. A missing file only asks for confirmation, and
                // answering No keeps the dialog open.
                if (!chkDosCommand.Checked && !File.Exists(txtExecutable.Text))
                {
                    // The check box caption and a newline fill the message's format slots.
                    result = MessageBox.Show(
                        string.Format(Strings.MsgWarningExecutable, chkDosCommand.Text, Environment.NewLine),
                        Strings.TitleCommand, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                }
                if (result == DialogResult.Yes)
                {
                    if (string.IsNullOrEmpty(txtExecutable.Text))
                    {
                        Processing.Common.PopError(txtExecutable, Strings.TitleCommand, Strings.MsgInvalidCommand);
                        txtExecutable.Focus();
                    }
                    else
                    {
                        // Builds a fresh Command from the current box values.
                        CurrentCommand = new Processing.Command(txtExecutable.Text, txtArguments.Text.Trim(),
                                                                chkDosCommand.Checked);
                        // On a modal form, setting DialogResult already ends ShowDialog with that
                        // result. Close then shuts the window.
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                }
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            var openFileDialog = new OpenFileDialog
            {
                Filter = Strings.FilterBrowseExecutable,
                Title = Strings.TitleBrowseExecutable,
                FilterIndex = 0,
                Multiselect = false
            };
            // For example, "c:\tools\app.exe" gives the folder "c:\tools", which becomes the start
            // folder if it exists. A blank box starts at the fallback folder.
            if (!string.IsNullOrEmpty(this.txtExecutable.Text.Trim()))
            {
                // For a root such as "c:\" this gives null, and Directory.Exists(null) is false,
                // so the fallback folder is used.
                var strFolder = Path.GetDirectoryName(this.txtExecutable.Text.Trim());
                if (Directory.Exists(strFolder))
                {
                    openFileDialog.InitialDirectory = strFolder;
                }
                else
                {
                    openFileDialog.InitialDirectory = "c:\\";
                }
            }
            else
            {
                openFileDialog.InitialDirectory = "c:\\";
            }
            // The box changes only when the user confirms a file. Cancelling the file dialog keeps
            // the old text.
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                txtExecutable.Text = openFileDialog.FileName;
            }
            // The file dialog is not in the components container, so it is disposed here after
            // use.
            openFileDialog.Dispose();
        }

        private void btnInsertTag_Click(object sender, EventArgs e)
        {
            // Drops the menu from the button's bottom-left corner, converted to screen
            // coordinates.
            mnuContextTag.Show(btnInsertTag.PointToScreen(new Point(0, btnInsertTag.Height)));
        }

        private void mnuContextTag_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The tag goes into the arguments box only. The executable box never receives tags.
            Processing.Common.InsertSpecialTag(this.txtArguments, e.ClickedItem.Tag.ToString());
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            // Trimming is written back here, just as it is in OK, so the test runs the same values
            // that OK would save.
            txtExecutable.Text = txtExecutable.Text.Trim();
            txtArguments.Text = txtArguments.Text.Trim();
            // The checks run in order: the executable is present, the arguments hold no
            // placeholder, then the file exists unless this is a DOS command.
            if (string.IsNullOrEmpty(this.txtExecutable.Text.Trim()))
            {
                MessageBox.Show(Strings.MsgEmptyExecutable, Strings.TitleCommand, MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);
            }
            else if (Processing.Common.EXECUTE_PLACE_HOLDERS.Any(this.txtArguments.Text.ToUpper().Contains))
            {
                // Matching upper-cases the arguments and checks every list entry, not only those
                // offered in the menu. Placeholder arguments have no values to substitute during a
                // test.
                MessageBox.Show(Strings.MsgCannotTestArguments, Strings.TitleCommand, MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);
            }
            else if (!this.chkDosCommand.Checked && !File.Exists(this.txtExecutable.Text))
            {
                // A DOS command skips this existence check, as it does in OK.
                MessageBox.Show(Strings.MsgInvalidExecutable, Strings.TitleCommand, MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);
            }
            else
            {
                try
                {
                    // This really runs the command. Success only means ExecuteProcess returned
                    // without throwing.
                    Processing.Common.ExecuteProcess(new Processing.Command(this.txtExecutable.Text, this.txtArguments.Text, this.chkDosCommand.Checked));
                    // Reports success only after ExecuteProcess returns.
                    MessageBox.Show(Strings.MsgTestWorking, Strings.TitleCommand, MessageBoxButtons.OK,
                                    MessageBoxIcon.Asterisk);
                }
                catch (Exception ex)
                {
                    // A null inner exception formats as empty text.
                    MessageBox.Show(string.Format(Strings.MsgTestCommandError, ex.Message, ex.InnerException),
                                    Strings.TitleCommand, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }
    }
}
