/*
 * Edits project settings in a modal Windows Forms dialog, working on private copies of the asset
 * location info and the platform export config that Init makes from the caller's objects. Init
 * must run before the form is shown, because Load reads the export copy straight away. The
 * selected entry in the asset type list decides which per-type include paths and export item the
 * controls show and where each edit is written. The m_initializing flag is raised while code fills
 * controls, so the change handlers return early instead of writing back or converting paths. On OK
 * the copies are compared with hkDataStore, the two change flags are set and the project config is
 * marked dirty when either flag is set. The caller reads the results through the public
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Linq;
using FileReferenceEditor;


namespace LanroRen
{
    public class hkConfigureProjectForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox projectFolderTextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.CheckBox exportBinaryFilesCheckBox;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox binaryFileExtensionTextBox;
        private System.Windows.Forms.ListBox assetTypesListBox;
        private System.Windows.Forms.Button chooseExportFolderButton;
        private System.Windows.Forms.TextBox exportToFolderTextBox;
        private System.Windows.Forms.Button assetChooseFolderButton;
        private System.Windows.Forms.CheckBox exportXMLFilesCheckBox;
        private System.Windows.Forms.Label varPreviewLabel;
        private System.Windows.Forms.TextBox envarPreviewTextBox;
        private System.Windows.Forms.ListBox includePathsListBox;
        private System.Windows.Forms.TextBox assetTextBox;
        private System.Windows.Forms.RadioButton assetAbsoluteRadioButton;
        private System.Windows.Forms.RadioButton assetRelativeRadioButton;
        private System.Windows.Forms.RadioButton absoluteRadio;
        private System.Windows.Forms.RadioButton relativeToProjectFolderRadio;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label inputFolderGroupBoxLabel;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox inputFolderGroupBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox postExportTextBox;
        private System.Windows.Forms.CheckBox enablePostExportCommandCheckBox;
        private System.Windows.Forms.Button macrosButton;

        /// <summary>
        /// Set true around each block where code, not the user, changes a control. Every guarded
        /// handler returns at once while it is set, and each block resets it to false afterwards.
        /// </summary>
        private bool m_initializing = false;
        /// <summary>
        /// A new object filled by CopyFrom in Init. All input folder edits in this dialog go here,
        /// never to the object the caller passed in.
        /// </summary>
        private hkAssetLocationInfo m_assetLocationInfo = null;
        private hkPlatformExportConfig m_platformExportConfig = null;
        /// <summary>
        /// Both flags are written only by buttonOK_Click, so they stay false when the dialog is
        /// cancelled.
        /// </summary>
        private bool m_foldersHaveChanged = false;
        private bool m_exportStuffHasChanged = false;

        /// <summary>
        /// Project path given to Init. It is shown read-only and is the base for the export folder
        /// relative/absolute conversions in the radio handlers.
        /// </summary>
        private string m_projectPath = "";
        /// <summary>
        /// One tooltip is reused for every preview, so each ShowEnvPreviewer call replaces the
        /// previous tip text.
        /// </summary>
        private ToolTip m_tooltip = new ToolTip();
        /// <summary>
        /// The last menu the Macros button showed. It is disposed when the next one is made and
        /// when the form is disposed.
        /// </summary>
        private ContextMenu m_macrosMenu = null;


        /// <summary>
        /// Disposes the designer container, the tooltip and the last Macros menu only when called
        /// from Dispose(), not from the finalizer, then lets the base form release its own resources.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            if( disposing )
            {
                m_tooltip.Dispose();
                if( m_macrosMenu != null )
                {
                    m_macrosMenu.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer layout and event wiring. The asset type strings added here must match the
        /// literals tested in GetExportItem, GetInclPaths, GetExclPaths, SetInclAndExclPaths and
        /// the selection handler exactly, or a type maps to nothing.
        /// </summary>
        private void InitializeComponent()
        {
            this.projectFolderTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.exportXMLFilesCheckBox = new System.Windows.Forms.CheckBox();
            this.binaryFileExtensionTextBox = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.exportBinaryFilesCheckBox = new System.Windows.Forms.CheckBox();
            this.absoluteRadio = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.exportToFolderTextBox = new System.Windows.Forms.TextBox();
            this.chooseExportFolderButton = new System.Windows.Forms.Button();
            this.relativeToProjectFolderRadio = new System.Windows.Forms.RadioButton();
            this.envarPreviewTextBox = new System.Windows.Forms.TextBox();
            this.varPreviewLabel = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.button1 = new System.Windows.Forms.Button();
            this.assetTypesListBox = new System.Windows.Forms.ListBox();
            this.assetTextBox = new System.Windows.Forms.TextBox();
            this.assetAbsoluteRadioButton = new System.Windows.Forms.RadioButton();
            this.assetChooseFolderButton = new System.Windows.Forms.Button();
            this.assetRelativeRadioButton = new System.Windows.Forms.RadioButton();
            this.includePathsListBox = new System.Windows.Forms.ListBox();
            this.inputFolderGroupBoxLabel = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.inputFolderGroupBox = new System.Windows.Forms.GroupBox();
            this.postExportTextBox = new System.Windows.Forms.TextBox();
            this.enablePostExportCommandCheckBox = new System.Windows.Forms.CheckBox();
            this.macrosButton = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.inputFolderGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // projectFolderTextBox
            // 
            this.projectFolderTextBox.Location = new System.Drawing.Point( 90, 11 );
            this.projectFolderTextBox.Name = "projectFolderTextBox";
            this.projectFolderTextBox.ReadOnly = true;
            this.projectFolderTextBox.Size = new System.Drawing.Size( 767, 20 );
            this.projectFolderTextBox.TabIndex = 12;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point( 9, 14 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 75, 13 );
            this.label1.TabIndex = 35;
            this.label1.Text = "Project Folder:";
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point( 756, 328 );
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size( 76, 23 );
            this.cancelButton.TabIndex = 40;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler( this.buttonCancel_Click );
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point( 674, 328 );
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size( 76, 23 );
            this.okButton.TabIndex = 39;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler( this.buttonOK_Click );
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point( 11, 75 );
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size( 84, 13 );
            this.label4.TabIndex = 59;
            this.label4.Text = "Export to Folder:";
            // 
            // exportXMLFilesCheckBox
            // 
            this.exportXMLFilesCheckBox.AutoSize = true;
            this.exportXMLFilesCheckBox.Location = new System.Drawing.Point( 13, 46 );
            this.exportXMLFilesCheckBox.Name = "exportXMLFilesCheckBox";
            this.exportXMLFilesCheckBox.Size = new System.Drawing.Size( 105, 17 );
            this.exportXMLFilesCheckBox.TabIndex = 57;
            this.exportXMLFilesCheckBox.Text = "Export XML Files";
            this.exportXMLFilesCheckBox.UseVisualStyleBackColor = true;
            this.exportXMLFilesCheckBox.CheckedChanged += new System.EventHandler( this.platformXMLCheckBox_CheckedChanged );
            // 
            // binaryFileExtensionTextBox
            // 
            this.binaryFileExtensionTextBox.Location = new System.Drawing.Point( 244, 19 );
            this.binaryFileExtensionTextBox.Name = "binaryFileExtensionTextBox";
            this.binaryFileExtensionTextBox.Size = new System.Drawing.Size( 101, 20 );
            this.binaryFileExtensionTextBox.TabIndex = 51;
            this.binaryFileExtensionTextBox.TextChanged += new System.EventHandler( this.PlatformExtension_TextChanged );
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point( 131, 22 );
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size( 107, 13 );
            this.label8.TabIndex = 50;
            this.label8.Text = "Binary File Extension:";
            // 
            // exportBinaryFilesCheckBox
            // 
            this.exportBinaryFilesCheckBox.AutoSize = true;
            this.exportBinaryFilesCheckBox.Location = new System.Drawing.Point( 13, 21 );
            this.exportBinaryFilesCheckBox.Name = "exportBinaryFilesCheckBox";
            this.exportBinaryFilesCheckBox.Size = new System.Drawing.Size( 112, 17 );
            this.exportBinaryFilesCheckBox.TabIndex = 47;
            this.exportBinaryFilesCheckBox.Text = "Export Binary Files";
            this.exportBinaryFilesCheckBox.UseVisualStyleBackColor = true;
            this.exportBinaryFilesCheckBox.CheckedChanged += new System.EventHandler( this.exportBinaryFilesCheckBox_CheckedChanged );
            // 
            // absoluteRadio
            // 
            this.absoluteRadio.AutoSize = true;
            this.absoluteRadio.Location = new System.Drawing.Point( 568, 101 );
            this.absoluteRadio.Name = "absoluteRadio";
            this.absoluteRadio.Size = new System.Drawing.Size( 66, 17 );
            this.absoluteRadio.TabIndex = 46;
            this.absoluteRadio.TabStop = true;
            this.absoluteRadio.Text = "Absolute";
            this.absoluteRadio.UseVisualStyleBackColor = true;
            this.absoluteRadio.CheckedChanged += new System.EventHandler( this.absoluteRadio_CheckedChanged );
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.MediumBlue;
            this.label2.Location = new System.Drawing.Point( 6, -2 );
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size( 76, 13 );
            this.label2.TabIndex = 44;
            this.label2.Text = "Export Options";
            // 
            // exportToFolderTextBox
            // 
            this.exportToFolderTextBox.Location = new System.Drawing.Point( 101, 72 );
            this.exportToFolderTextBox.Name = "exportToFolderTextBox";
            this.exportToFolderTextBox.Size = new System.Drawing.Size( 530, 20 );
            this.exportToFolderTextBox.TabIndex = 54;
            this.exportToFolderTextBox.TextChanged += new System.EventHandler( this.platformPathTextBox_TextChanged );
            this.exportToFolderTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler( this.Validate_Keypress );
            // 
            // chooseExportFolderButton
            // 
            this.chooseExportFolderButton.Location = new System.Drawing.Point( 640, 72 );
            this.chooseExportFolderButton.Name = "chooseExportFolderButton";
            this.chooseExportFolderButton.Size = new System.Drawing.Size( 24, 20 );
            this.chooseExportFolderButton.TabIndex = 55;
            this.chooseExportFolderButton.Text = "...";
            this.chooseExportFolderButton.UseVisualStyleBackColor = true;
            this.chooseExportFolderButton.Click += new System.EventHandler( this.platformChooseFolderButton_Click );
            // 
            // relativeToProjectFolderRadio
            // 
            this.relativeToProjectFolderRadio.AutoSize = true;
            this.relativeToProjectFolderRadio.Location = new System.Drawing.Point( 405, 101 );
            this.relativeToProjectFolderRadio.Name = "relativeToProjectFolderRadio";
            this.relativeToProjectFolderRadio.Size = new System.Drawing.Size( 144, 17 );
            this.relativeToProjectFolderRadio.TabIndex = 45;
            this.relativeToProjectFolderRadio.TabStop = true;
            this.relativeToProjectFolderRadio.Text = "Relative to Project Folder";
            this.relativeToProjectFolderRadio.UseVisualStyleBackColor = true;
            this.relativeToProjectFolderRadio.CheckedChanged += new System.EventHandler( this.relativeToProjectFolderRadio_CheckedChanged );
            // 
            // envarPreviewTextBox
            // 
            this.envarPreviewTextBox.Location = new System.Drawing.Point( 166, 330 );
            this.envarPreviewTextBox.Name = "envarPreviewTextBox";
            this.envarPreviewTextBox.ReadOnly = true;
            this.envarPreviewTextBox.Size = new System.Drawing.Size( 502, 20 );
            this.envarPreviewTextBox.TabIndex = 58;
            this.envarPreviewTextBox.Visible = false;
            // 
            // varPreviewLabel
            // 
            this.varPreviewLabel.AutoSize = true;
            this.varPreviewLabel.Location = new System.Drawing.Point( 9, 333 );
            this.varPreviewLabel.Name = "varPreviewLabel";
            this.varPreviewLabel.Size = new System.Drawing.Size( 151, 13 );
            this.varPreviewLabel.TabIndex = 57;
            this.varPreviewLabel.Text = "Environment Variable Preview:";
            this.varPreviewLabel.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.MediumBlue;
            this.label3.Location = new System.Drawing.Point( 9, 40 );
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size( 65, 13 );
            this.label3.TabIndex = 45;
            this.label3.Text = "Asset Types";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add( this.button1 );
            this.groupBox1.Location = new System.Drawing.Point( 82, 41 );
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size( 65, 8 );
            this.groupBox1.TabIndex = 44;
            this.groupBox1.TabStop = false;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point( 525, 395 );
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size( 104, 24 );
            this.button1.TabIndex = 7;
            this.button1.Text = "Restore Defaults";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // assetTypesListBox
            // 
            this.assetTypesListBox.FormattingEnabled = true;
            this.assetTypesListBox.Items.AddRange( new object[] {
            "Character Assets",
            "Characters",
            "Animations",
            "Behaviors",
            "Terrains",
            "Project"} );
            this.assetTypesListBox.Location = new System.Drawing.Point( 10, 60 );
            this.assetTypesListBox.Name = "assetTypesListBox";
            this.assetTypesListBox.Size = new System.Drawing.Size( 137, 225 );
            this.assetTypesListBox.TabIndex = 54;
            this.assetTypesListBox.SelectedIndexChanged += new System.EventHandler( this.AssetListBox_SelectedIndexChanged );
            this.assetTypesListBox.DoubleClick += new System.EventHandler( this.assetTypesListBox_DoubleClick );
            // 
            // assetTextBox
            // 
            this.assetTextBox.Location = new System.Drawing.Point( 12, 81 );
            this.assetTextBox.Name = "assetTextBox";
            this.assetTextBox.Size = new System.Drawing.Size( 619, 20 );
            this.assetTextBox.TabIndex = 60;
            this.assetTextBox.TextChanged += new System.EventHandler( this.assetTextBox_TextChanged );
            this.assetTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler( this.Validate_Keypress );
            // 
            // assetAbsoluteRadioButton
            // 
            this.assetAbsoluteRadioButton.AutoSize = true;
            this.assetAbsoluteRadioButton.Location = new System.Drawing.Point( 12, 51 );
            this.assetAbsoluteRadioButton.Name = "assetAbsoluteRadioButton";
            this.assetAbsoluteRadioButton.Size = new System.Drawing.Size( 66, 17 );
            this.assetAbsoluteRadioButton.TabIndex = 59;
            this.assetAbsoluteRadioButton.Text = "Absolute";
            this.assetAbsoluteRadioButton.UseVisualStyleBackColor = true;
            this.assetAbsoluteRadioButton.CheckedChanged += new System.EventHandler( this.assetAbsoluteRadioButton_CheckedChanged );
            // 
            // assetChooseFolderButton
            // 
            this.assetChooseFolderButton.Location = new System.Drawing.Point( 640, 81 );
            this.assetChooseFolderButton.Name = "assetChooseFolderButton";
            this.assetChooseFolderButton.Size = new System.Drawing.Size( 24, 20 );
            this.assetChooseFolderButton.TabIndex = 3;
            this.assetChooseFolderButton.Text = "...";
            this.assetChooseFolderButton.UseVisualStyleBackColor = true;
            this.assetChooseFolderButton.Click += new System.EventHandler( this.choosePathsButton_Click );
            // 
            // assetRelativeRadioButton
            // 
            this.assetRelativeRadioButton.AutoSize = true;
            this.assetRelativeRadioButton.Checked = true;
            this.assetRelativeRadioButton.Location = new System.Drawing.Point( 12, 23 );
            this.assetRelativeRadioButton.Name = "assetRelativeRadioButton";
            this.assetRelativeRadioButton.Size = new System.Drawing.Size( 144, 17 );
            this.assetRelativeRadioButton.TabIndex = 58;
            this.assetRelativeRadioButton.TabStop = true;
            this.assetRelativeRadioButton.Text = "Relative to Project Folder";
            this.assetRelativeRadioButton.UseVisualStyleBackColor = true;
            this.assetRelativeRadioButton.CheckedChanged += new System.EventHandler( this.assetRelativeRadioButton_CheckedChanged );
            // 
            // includePathsListBox
            // 
            this.includePathsListBox.FormattingEnabled = true;
            this.includePathsListBox.Location = new System.Drawing.Point( 11, 19 );
            this.includePathsListBox.Name = "includePathsListBox";
            this.includePathsListBox.Size = new System.Drawing.Size( 620, 82 );
            this.includePathsListBox.TabIndex = 4;
            this.includePathsListBox.DoubleClick += new System.EventHandler( this.includePathsListBox_DoubleClick );
            // 
            // inputFolderGroupBoxLabel
            // 
            this.inputFolderGroupBoxLabel.AutoSize = true;
            this.inputFolderGroupBoxLabel.ForeColor = System.Drawing.Color.MediumBlue;
            this.inputFolderGroupBoxLabel.Location = new System.Drawing.Point( 6, -1 );
            this.inputFolderGroupBoxLabel.Name = "inputFolderGroupBoxLabel";
            this.inputFolderGroupBoxLabel.Size = new System.Drawing.Size( 63, 13 );
            this.inputFolderGroupBoxLabel.TabIndex = 45;
            this.inputFolderGroupBoxLabel.Text = "Input Folder";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add( this.label5 );
            this.groupBox3.Controls.Add( this.label4 );
            this.groupBox3.Controls.Add( this.exportXMLFilesCheckBox );
            this.groupBox3.Controls.Add( this.binaryFileExtensionTextBox );
            this.groupBox3.Controls.Add( this.label8 );
            this.groupBox3.Controls.Add( this.exportBinaryFilesCheckBox );
            this.groupBox3.Controls.Add( this.absoluteRadio );
            this.groupBox3.Controls.Add( this.label2 );
            this.groupBox3.Controls.Add( this.exportToFolderTextBox );
            this.groupBox3.Controls.Add( this.chooseExportFolderButton );
            this.groupBox3.Controls.Add( this.relativeToProjectFolderRadio );
            this.groupBox3.Location = new System.Drawing.Point( 158, 158 );
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size( 674, 127 );
            this.groupBox3.TabIndex = 43;
            this.groupBox3.TabStop = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point( 347, 103 );
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size( 52, 13 );
            this.label5.TabIndex = 60;
            this.label5.Text = "Show As:";
            // 
            // inputFolderGroupBox
            // 
            this.inputFolderGroupBox.Controls.Add( this.inputFolderGroupBoxLabel );
            this.inputFolderGroupBox.Controls.Add( this.assetTextBox );
            this.inputFolderGroupBox.Controls.Add( this.assetAbsoluteRadioButton );
            this.inputFolderGroupBox.Controls.Add( this.assetChooseFolderButton );
            this.inputFolderGroupBox.Controls.Add( this.assetRelativeRadioButton );
            this.inputFolderGroupBox.Controls.Add( this.includePathsListBox );
            this.inputFolderGroupBox.Location = new System.Drawing.Point( 158, 41 );
            this.inputFolderGroupBox.Name = "inputFolderGroupBox";
            this.inputFolderGroupBox.Size = new System.Drawing.Size( 674, 111 );
            this.inputFolderGroupBox.TabIndex = 55;
            this.inputFolderGroupBox.TabStop = false;
            // 
            // postExportTextBox
            // 
            this.postExportTextBox.Location = new System.Drawing.Point( 166, 298 );
            this.postExportTextBox.Name = "postExportTextBox";
            this.postExportTextBox.Size = new System.Drawing.Size( 594, 20 );
            this.postExportTextBox.TabIndex = 59;
            this.postExportTextBox.DoubleClick += new System.EventHandler( this.postExportTextBox_DoubleClick );
            this.postExportTextBox.TextChanged += new System.EventHandler( this.postExportTextBox_TextChanged );
            this.postExportTextBox.Leave += new System.EventHandler( this.postExportTextBox_Leave );
            this.postExportTextBox.Enter += new System.EventHandler( this.postExportTextBox_Enter );
            // 
            // enablePostExportCommandCheckBox
            // 
            this.enablePostExportCommandCheckBox.AutoSize = true;
            this.enablePostExportCommandCheckBox.Location = new System.Drawing.Point( 12, 301 );
            this.enablePostExportCommandCheckBox.Name = "enablePostExportCommandCheckBox";
            this.enablePostExportCommandCheckBox.Size = new System.Drawing.Size( 133, 17 );
            this.enablePostExportCommandCheckBox.TabIndex = 61;
            this.enablePostExportCommandCheckBox.Text = "Post Export Command:";
            this.enablePostExportCommandCheckBox.UseVisualStyleBackColor = true;
            this.enablePostExportCommandCheckBox.CheckedChanged += new System.EventHandler( this.enablePostExportCommandCheckBox_CheckedChanged );
            // 
            // macrosButton
            // 
            this.macrosButton.Location = new System.Drawing.Point( 766, 297 );
            this.macrosButton.Name = "macrosButton";
            this.macrosButton.Size = new System.Drawing.Size( 66, 22 );
            this.macrosButton.TabIndex = 62;
            this.macrosButton.Text = "Macros...";
            this.macrosButton.UseVisualStyleBackColor = true;
            this.macrosButton.Click += new System.EventHandler( this.macrosButton_Click );
            // 
            // hkConfigureProjectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 844, 359 );
            this.Controls.Add( this.macrosButton );
            this.Controls.Add( this.enablePostExportCommandCheckBox );
            this.Controls.Add( this.postExportTextBox );
            this.Controls.Add( this.inputFolderGroupBox );
            this.Controls.Add( this.assetTypesListBox );
            this.Controls.Add( this.envarPreviewTextBox );
            this.Controls.Add( this.groupBox1 );
            this.Controls.Add( this.label3 );
            this.Controls.Add( this.varPreviewLabel );
            this.Controls.Add( this.groupBox3 );
            this.Controls.Add( this.projectFolderTextBox );
            this.Controls.Add( this.label1 );
            this.Controls.Add( this.cancelButton );
            this.Controls.Add( this.okButton );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "hkConfigureProjectForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configure Project";
            this.Load += new System.EventHandler( this.hkConfigureProjectForm_Load );
            this.groupBox1.ResumeLayout( false );
            this.groupBox3.ResumeLayout( false );
            this.groupBox3.PerformLayout();
            this.inputFolderGroupBox.ResumeLayout( false );
            this.inputFolderGroupBox.PerformLayout();
            this.ResumeLayout( false );
            this.PerformLayout();

        }


        #endregion

        /// <summary>
        /// Read by the caller after the dialog closes. They return the working copies, including
        /// any edits made before Cancel.
        /// </summary>
        public string ProjectPath { get { return m_projectPath; } }
        public hkAssetLocationInfo AssetLocationInfo { get { return m_assetLocationInfo; } }
        public hkPlatformExportConfig PlatformExportConfig { get { return m_platformExportConfig; } }

        // readonly
        public bool FoldersHaveChanged { get { return m_foldersHaveChanged; } }
        public bool ExportStuffHasChanged { get { return m_exportStuffHasChanged; } }

        /// <summary>
        /// Copies the caller's settings into fresh objects so edits stay local until the caller
        /// takes them. Undo recording is switched off for the duration of the copies.
        /// </summary>
        public void Init( string projectPath, hkAssetLocationInfo assetLocationInfo, hkPlatformExportConfig platformExportConfig )
        {
            // Enable returns the earlier state, which is kept so it can be put back below.
            bool undoEnabled = hkUndoSystem.Enable( false );

            m_projectPath = projectPath;

            m_assetLocationInfo = new hkAssetLocationInfo();
            m_assetLocationInfo.CopyFrom( assetLocationInfo );

            m_platformExportConfig = new hkPlatformExportConfig();
            m_platformExportConfig.CopyFrom( platformExportConfig );

            hkUndoSystem.Enable( undoEnabled ); // restore previous setting
        }

        // 
        // events
        //

        public hkConfigureProjectForm()
        {
            InitializeComponent();

            // Attaches the handler returned by hkLayoutManager.MonitorGlobalF1Key so it runs when
            // this form closes.
            FormClosed += hkLayoutManager.MonitorGlobalF1Key( this );
        }

        /// <summary>
        /// Fills every control from the working copies. The post-export state is set first, then
        /// the mode-dependent visibility, then the first asset type is selected to load the
        /// per-type controls.
        /// </summary>
        private void hkConfigureProjectForm_Load( object sender, EventArgs e )
        {
            projectFolderTextBox.Text = ProjectPath;

            // Setting Text raises postExportTextBox_TextChanged, which writes the same command
            // back and refreshes the preview, because m_initializing is false here.
            postExportTextBox.Text = m_platformExportConfig.PostExportCommand;
            enablePostExportCommandCheckBox.Checked = m_platformExportConfig.EnablePostExportCommand;
            // Called explicitly because setting Checked raises no event when the value does not
            // change. For example, with the flag already false, a fresh unchecked box stays
            // unchecked and the enables would otherwise never be applied.
            updatePostExportEnables();

            // hide selection UI when we are in single folder mode
            bool multiMode = hkDataStore.MultipleSearchPathsEnabled;
            // Multi-path mode shows only the include list. Single-folder mode shows the text box
            // and the two radios. The folder button stays visible in both modes.
            includePathsListBox.Visible = multiMode;
            assetAbsoluteRadioButton.Visible = !multiMode;
            assetRelativeRadioButton.Visible = !multiMode;
            assetTextBox.Visible = !multiMode;
            inputFolderGroupBoxLabel.Text = multiMode ? "Include Paths" : "Input Folder";

            assetTypesListBox.SelectedItem = "Character Assets";
            // The handler ignores its arguments, so passing null is fine. This call forces the
            // per-type controls to be filled for the selection just made.
            AssetListBox_SelectedIndexChanged( null, null );
        }

        private void buttonCancel_Click( object sender, EventArgs e )
        {
            // The copies keep any edits, but the change flags stay false, so a caller testing only
            // the flags sees no change.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void buttonOK_Click( object sender, EventArgs e )
        {
            // Both tests always run, so both flags are set even when the first one already found a
            // difference.
            m_foldersHaveChanged = PathsDifferFromDataStore();
            m_exportStuffHasChanged = CheckPlatformOptionsChanged();
            if( m_foldersHaveChanged || m_exportStuffHasChanged ) 
            {
                // Only marks the project dirty. This method does not copy the working settings
                // into hkDataStore.
                hkDataStore.ProjectConfig.Dirty = true; 
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Compares the include and exclude lists of the five asset types that have input folders
        /// with those held by hkDataStore. Project has no paths and is not part of the test. The
        /// lists are compared entry by entry, and the test stops at the first list that differs.
        /// </summary>
        public bool PathsDifferFromDataStore()
        {
            // are the settings in this dlg different from hkDataStore? if so, record a change
            return !m_assetLocationInfo.AnimationsIncludePaths.SequenceEqual( hkDataStore.AssetLocationInfo.AnimationsIncludePaths )
                || !m_assetLocationInfo.AnimationsExcludePaths.SequenceEqual( hkDataStore.AssetLocationInfo.AnimationsExcludePaths )
                || !m_assetLocationInfo.BehaviorsIncludePaths.SequenceEqual( hkDataStore.AssetLocationInfo.BehaviorsIncludePaths )
                || !m_assetLocationInfo.BehaviorsExcludePaths.SequenceEqual( hkDataStore.AssetLocationInfo.BehaviorsExcludePaths )
                || !m_assetLocationInfo.CharactersIncludePaths.SequenceEqual( hkDataStore.AssetLocationInfo.CharactersIncludePaths )
                || !m_assetLocationInfo.CharactersExcludePaths.SequenceEqual( hkDataStore.AssetLocationInfo.CharactersExcludePaths )
                || !m_assetLocationInfo.CharacterAssetsIncludePaths.SequenceEqual( hkDataStore.AssetLocationInfo.CharacterAssetsIncludePaths )
                || !m_assetLocationInfo.CharacterAssetsExcludePaths.SequenceEqual( hkDataStore.AssetLocationInfo.CharacterAssetsExcludePaths )
                || !m_assetLocationInfo.TerrainsIncludePaths.SequenceEqual( hkDataStore.AssetLocationInfo.TerrainsIncludePaths )
                || !m_assetLocationInfo.TerrainsExcludePaths.SequenceEqual( hkDataStore.AssetLocationInfo.TerrainsExcludePaths )
                ;
        }

        /// <summary>
        /// Tests the six per-type export items, the post-export command and its enable flag against
        /// hkDataStore, stopping at the first difference.
        /// </summary>
        private bool CheckPlatformOptionsChanged()
        {
            // are the settings in this dlg different from hkDataStore? if so, record a change
            if( m_platformExportConfig.AnimationsItem != hkDataStore.PlatformExportConfig.AnimationsItem
                || m_platformExportConfig.BehaviorsItem != hkDataStore.PlatformExportConfig.BehaviorsItem
                || m_platformExportConfig.CharacterAssetsItem != hkDataStore.PlatformExportConfig.CharacterAssetsItem
                || m_platformExportConfig.CharactersItem != hkDataStore.PlatformExportConfig.CharactersItem
                || m_platformExportConfig.TerrainsItem != hkDataStore.PlatformExportConfig.TerrainsItem 
                || m_platformExportConfig.ProjectItem != hkDataStore.PlatformExportConfig.ProjectItem 
                || m_platformExportConfig.PostExportCommand != hkDataStore.PlatformExportConfig.PostExportCommand
                || m_platformExportConfig.EnablePostExportCommand != hkDataStore.PlatformExportConfig.EnablePostExportCommand )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Maps the selected label to its export item. It returns null when nothing is selected or
        /// the label is unknown. Every caller dereferences the result directly, so a valid
        /// selection is a precondition.
        /// </summary>
        private hkPlatformExportConfigItem GetExportItem()
        {
            switch( assetTypesListBox.SelectedItem as string )
            {
                case "Characters":          return m_platformExportConfig.CharactersItem;
                case "Character Assets":    return m_platformExportConfig.CharacterAssetsItem;
                case "Behaviors":           return m_platformExportConfig.BehaviorsItem;
                case "Animations":          return m_platformExportConfig.AnimationsItem;
                case "Terrains":            return m_platformExportConfig.TerrainsItem;
                case "Project":             return m_platformExportConfig.ProjectItem;
                default: break;
            }
            return null;
        }

        /// <summary>
        /// Reloads all per-type controls for the selected asset type: the input folder area (list
        /// or text box, depending on mode) and then the export options. The flag is set around each
        /// part so the loading does not feed back into the data.
        /// </summary>
        private void AssetListBox_SelectedIndexChanged( object sender, EventArgs e )
        {
            string selectionText = assetTypesListBox.SelectedItem as string;

            if( hkDataStore.MultipleSearchPathsEnabled )
            {
                // GetInclPaths returns a new list, so filling the list box cannot change
                // m_assetLocationInfo.
                List<string> inclPaths = GetInclPaths();
                List<string> exclPaths = GetExclPaths();
                UpdateIncludePathsListBox( inclPaths, exclPaths );
            }
            else
            {
                // init the asset locations
                m_initializing = true;

                if( selectionText == "Characters" )
                {
                    // Single-folder mode shows only entry 0. An empty array shows "", and any
                    // further entries are not shown.
                    assetTextBox.Text = (m_assetLocationInfo.CharactersIncludePaths.Length > 0) ? m_assetLocationInfo.CharactersIncludePaths[ 0 ] : "";
                }
                else if( selectionText == "Character Assets" )
                {
                    assetTextBox.Text = (m_assetLocationInfo.CharacterAssetsIncludePaths.Length > 0) ? m_assetLocationInfo.CharacterAssetsIncludePaths[ 0 ] : "";
                }
                else if( selectionText == "Behaviors" )
                {
                    assetTextBox.Text = (m_assetLocationInfo.BehaviorsIncludePaths.Length > 0) ? m_assetLocationInfo.BehaviorsIncludePaths[ 0 ] : "";
                }
                else if( selectionText == "Animations" )
                {
                    assetTextBox.Text = (m_assetLocationInfo.AnimationsIncludePaths.Length > 0) ? m_assetLocationInfo.AnimationsIncludePaths[ 0 ] : "";
                }
                else if( selectionText == "Terrains" )
                {
                    assetTextBox.Text = (m_assetLocationInfo.TerrainsIncludePaths.Length > 0) ? m_assetLocationInfo.TerrainsIncludePaths[ 0 ] : "";
                }
                else if( selectionText == "Project" )
                {
                    // Project has no input folder, so the box is cleared and its group is disabled
                    // below.
                    assetTextBox.Text = "";
                }
                m_initializing = false;
                // Runs after the flag is reset. It raises the flag itself while it sets the
                // radios.
                UpdateAssetRadioButtons();
            }

            // enable / disable input folder area
            inputFolderGroupBox.Enabled = (selectionText != "Project");

            // init the export options
            m_initializing = true;

            // Loaded for every type, including Project, which has an export item. A null result
            // here means the selection matched no known label.
            hkPlatformExportConfigItem exportItem = GetExportItem();
            exportBinaryFilesCheckBox.Checked = exportItem.ExportBinary;
            binaryFileExtensionTextBox.Text = exportItem.BinaryExtension;
            exportXMLFilesCheckBox.Checked = exportItem.ExportXML;
            exportToFolderTextBox.Text = exportItem.ExportFolder;
            // The export radios are derived from the stored folder text and set under the flag, so
            // neither radio handler rewrites the folder while it loads.
            bool isAbsolute = hkDirectoryUtils.IsAbsolutePath( exportItem.ExportFolder );
            relativeToProjectFolderRadio.Checked = !isAbsolute;
            absoluteRadio.Checked = isAbsolute;

            m_initializing = false;
        }

        /// <summary>
        /// Checks exactly one of the two asset radios, according to whether the current text is an
        /// absolute path.
        /// </summary>
        private void UpdateAssetRadioButtons()
        {
            m_initializing = true;
            assetAbsoluteRadioButton.Checked = hkDirectoryUtils.IsAbsolutePath( assetTextBox.Text );
            assetRelativeRadioButton.Checked = !hkDirectoryUtils.IsAbsolutePath( assetTextBox.Text );
            m_initializing = false;
        }

        /// <summary>
        /// Guarantees that entry 0 exists before UpdateInternalFolder writes to it. A null or empty
        /// include array is replaced by a one-element array holding null. Non-empty arrays and
        /// their extra entries are left alone, and Project changes nothing.
        /// </summary>
        private void MakeSureIncludePathsHasAtLeastOneSlot( string selectionText )
        {
            if( selectionText == "Characters" )
            {
                if( m_assetLocationInfo.CharactersIncludePaths == null || m_assetLocationInfo.CharactersIncludePaths.Length == 0 )
                {
                    m_assetLocationInfo.CharactersIncludePaths = new string[ 1 ];
                }
            }
            if( selectionText == "Character Assets" )
            {
                if( m_assetLocationInfo.CharacterAssetsIncludePaths == null || m_assetLocationInfo.CharacterAssetsIncludePaths.Length == 0 )
                {
                    m_assetLocationInfo.CharacterAssetsIncludePaths = new string[ 1 ];
                }
            }
            if( selectionText == "Behaviors" )
            {
                if( m_assetLocationInfo.BehaviorsIncludePaths == null || m_assetLocationInfo.BehaviorsIncludePaths.Length == 0 )
                {
                    m_assetLocationInfo.BehaviorsIncludePaths = new string[ 1 ];
                }
            }
            if( selectionText == "Animations" )
            {
                if( m_assetLocationInfo.AnimationsIncludePaths == null || m_assetLocationInfo.AnimationsIncludePaths.Length == 0 )
                {
                    m_assetLocationInfo.AnimationsIncludePaths = new string[ 1 ];
                }
            }
            if( selectionText == "Terrains" )
            {
                if( m_assetLocationInfo.TerrainsIncludePaths == null || m_assetLocationInfo.TerrainsIncludePaths.Length == 0 )
                {
                    m_assetLocationInfo.TerrainsIncludePaths = new string[ 1 ];
                }
            }
        }

        /// <summary>
        /// Stores the text box content as entry 0 of the selected type's include array. Any entries
        /// after 0 are kept, and Project stores nothing.
        /// </summary>
        private void UpdateInternalFolder( string selectionText )
        {
            MakeSureIncludePathsHasAtLeastOneSlot( selectionText );

            if( selectionText == "Characters" )
            {
                m_assetLocationInfo.CharactersIncludePaths[ 0 ] = assetTextBox.Text;
            }
            else if( selectionText == "Character Assets" )
            {
                m_assetLocationInfo.CharacterAssetsIncludePaths[ 0 ] = assetTextBox.Text;
            }
            else if( selectionText == "Behaviors" )
            {
                m_assetLocationInfo.BehaviorsIncludePaths[ 0 ] = assetTextBox.Text;
            }
            else if( selectionText == "Animations" )
            {
                m_assetLocationInfo.AnimationsIncludePaths[ 0 ] = assetTextBox.Text;
            }
            else if( selectionText == "Terrains" )
            {
                m_assetLocationInfo.TerrainsIncludePaths[ 0 ] = assetTextBox.Text;
            }
        }

        private void assetRelativeRadioButton_CheckedChanged( object sender, EventArgs e )
        {
            if( m_initializing ) { return; }

            string selectionText = assetTypesListBox.SelectedItem as string;

            // Converts against the project path held by hkDataStore.AssetLocationInfo, not
            // m_projectPath. Setting Text raises assetTextBox_TextChanged, which already stores
            // the text and re-syncs the radios.
            assetTextBox.Text = hkDirectoryUtils.MakeRelative( assetTextBox.Text, hkDataStore.AssetLocationInfo.ProjectPath );
            UpdateInternalFolder( selectionText );
        }

        private void assetAbsoluteRadioButton_CheckedChanged( object sender, EventArgs e )
        {
            if( m_initializing ) { return; }

            string selectionText = assetTypesListBox.SelectedItem as string;

            // The absolute counterpart of the relative handler above, using the same base path.
            assetTextBox.Text = hkDirectoryUtils.MakeAbsolute( assetTextBox.Text, hkDataStore.AssetLocationInfo.ProjectPath );
            UpdateInternalFolder( selectionText );
        }

        /// <summary>
        /// Runs for each user edit. Every keystroke is written to entry 0, and the radios follow
        /// whether the partial text is absolute.
        /// </summary>
        private void assetTextBox_TextChanged( object sender, EventArgs e )
        {
            if( m_initializing ) { return; }

            string selectionText = assetTypesListBox.SelectedItem as string;
            UpdateInternalFolder( selectionText );
            UpdateAssetRadioButtons();
        }

        /// <summary>
        /// The checkbox and extension handlers below copy the control value straight into the
        /// selected type's export item. They are skipped while controls are being loaded.
        /// </summary>
        private void platformXMLCheckBox_CheckedChanged( object sender, EventArgs e )
        {
            if( m_initializing ) { return; }

            hkPlatformExportConfigItem exportItem = GetExportItem();
            exportItem.ExportXML = exportXMLFilesCheckBox.Checked;
        }

        private void exportBinaryFilesCheckBox_CheckedChanged( object sender, EventArgs e )
        {
            if( m_initializing ) { return; }

            hkPlatformExportConfigItem exportItem = GetExportItem();
            exportItem.ExportBinary = exportBinaryFilesCheckBox.Checked;
        }

        private void PlatformExtension_TextChanged( object sender, EventArgs e )
        {
            if( m_initializing ) { return; }

            hkPlatformExportConfigItem exportItem = GetExportItem();
            exportItem.BinaryExtension = binaryFileExtensionTextBox.Text;
        }

        /// <summary>
        /// Acts only on the radio that became checked. The flag stays up for the whole body, so the
        /// text assignment does not rerun platformPathTextBox_TextChanged and the absolute radio's
        /// handler does not convert the path back.
        /// </summary>
        private void relativeToProjectFolderRadio_CheckedChanged( object sender, EventArgs e )
        {
            if( m_initializing ) { return; }

            m_initializing = true;
            if( relativeToProjectFolderRadio.Checked )
            {
                hkPlatformExportConfigItem exportItem = GetExportItem();
                string origStr = exportItem.ExportFolder;
                string str = hkDirectoryUtils.MakeRelative( origStr, ProjectPath );
                // The item and the text box are updated only when the conversion changed the
                // string, which avoids a redundant TextChanged.
                if( str != origStr )
                {
                    exportItem.ExportFolder = str;
                    exportToFolderTextBox.Text = str;
                }

                // if we've reverted to an absolute path under the scenes folder, then we need to reflect that in the radio buttons
                if( hkDirectoryUtils.IsAbsolutePath( str ) )
                {
                    absoluteRadio.Checked = true;
                }
            }
            m_initializing = false;
        }

        /// <summary>
        /// Converts the stored export folder to an absolute path against m_projectPath. It has the
        /// same flag handling and unchanged-string check as the relative handler.
        /// </summary>
        private void absoluteRadio_CheckedChanged( object sender, EventArgs e )
        {
            if( m_initializing ) { return; }

            m_initializing = true;
            if( absoluteRadio.Checked )
            {
                hkPlatformExportConfigItem exportItem = GetExportItem();
                string origStr = exportItem.ExportFolder;
                string str = hkDirectoryUtils.MakeAbsolute( origStr, ProjectPath );
                if( str != origStr )
                {
                    exportItem.ExportFolder = str;
                    exportToFolderTextBox.Text = str;
                }
            }
            m_initializing = false;
        }

        private void platformPathTextBox_TextChanged( object sender, EventArgs e )
        {
            // Runs before the guard, so the preview tracks the folder text even when code sets it
            // during loading. Only user edits reach the export item.
            MaybeShowEnvPreviewer( exportToFolderTextBox.Text, false );

            if( m_initializing ) { return; }

            hkPlatformExportConfigItem exportItem = GetExportItem();
            exportItem.ExportFolder = exportToFolderTextBox.Text;
        }

        /// <summary>
        /// Shows the expanded string only when the text contains '$'. For example, "C:\out" hides
        /// the preview without calling ReplaceEnvars. A true result from ReplaceEnvars means no
        /// replacement, which also hides it. Internal variables are looked up only when requested,
        /// which is for the post-export command.
        /// </summary>
        private void MaybeShowEnvPreviewer( string origStr, bool includeInternalVars )
        {
            if( origStr.Contains( "$" ) )
            {
                Hashtable internalVars = null;
                if( includeInternalVars )
                {
                    internalVars = hkDataStore.GetInternalEnvars( m_assetLocationInfo, m_platformExportConfig );
                }

                string newStr = "";
                bool didNotReplaceEnvars = hkDataStore.ReplaceEnvars( origStr, ref newStr, internalVars );
                if( !didNotReplaceEnvars )
                {
                    ShowEnvPreviewer( newStr );
                }
                else
                {
                    HideEnvPreviewer();
                }
            }
            else
            {
                HideEnvPreviewer();
            }
        }

        /// <summary>
        /// Delays are in milliseconds: the tip appears after half a second and stays for five. The
        /// tooltip repeats the text because the expanded string can be wider than the box.
        /// </summary>
        private void ShowEnvPreviewer( string txt )
        {
            m_tooltip.AutoPopDelay = 5000;
            m_tooltip.InitialDelay = 500;
            m_tooltip.ReshowDelay = 500;
            m_tooltip.SetToolTip( envarPreviewTextBox, txt );

            envarPreviewTextBox.Text = txt;
            varPreviewLabel.Visible = true;
            envarPreviewTextBox.Visible = true;
        }

        private void HideEnvPreviewer()
        {
            varPreviewLabel.Visible = false;
            envarPreviewTextBox.Visible = false;
        }

        /// <summary>
        /// Makes the export radios match the stored folder without converting it. For example, a
        /// relative folder "out" with Absolute checked gives false != true, so Relative is checked
        /// under the flag.
        /// </summary>
        private void UpdateExportRelAbs()
        {
            // update relative/absolute
            hkPlatformExportConfigItem exportItem = GetExportItem();
            string origStr = exportItem.ExportFolder;
            bool newRadioState = absoluteRadio.Checked;
            if( hkDirectoryUtils.IsAbsolutePath( origStr ) != newRadioState )
            {
                m_initializing = true;
                if( newRadioState )
                {
                    relativeToProjectFolderRadio.Checked = true;
                }
                else
                {
                    absoluteRadio.Checked = true;
                }
                m_initializing = false;
            }
        }

        private void platformChooseFolderButton_Click( object sender, EventArgs e )
        {
            // Opens the folder prompt, passing the export text box and the project folder text.
            // The conversion below runs on whatever text the box then holds.
            hkDirectoryUtils.ChooseFolder( this, "Choose Export Folder", exportToFolderTextBox, projectFolderTextBox.Text );

            // The flag keeps platformPathTextBox_TextChanged and both radio handlers from acting
            // on the intermediate text. The item is stored explicitly after the conversion. The
            // conversion uses hkDataStore.AssetLocationInfo.ProjectPath as its base.
            m_initializing = true;
            if( relativeToProjectFolderRadio.Checked )
            {
                exportToFolderTextBox.Text = hkDirectoryUtils.MakeRelative( exportToFolderTextBox.Text, hkDataStore.AssetLocationInfo.ProjectPath );
            }
            else
            {
                exportToFolderTextBox.Text = hkDirectoryUtils.MakeAbsolute( exportToFolderTextBox.Text, hkDataStore.AssetLocationInfo.ProjectPath );
            }
            hkPlatformExportConfigItem exportItem = GetExportItem();
            exportItem.ExportFolder = exportToFolderTextBox.Text;
            UpdateExportRelAbs();
            m_initializing = false;
        }

        // 
        // internal stuff
        //

        protected List<string> GetInclPaths()
        {
            // Returns a new list built from the selected type's include array. Callers can add to
            // or replace entries in it without touching m_assetLocationInfo until
            // SetInclAndExclPaths. Project and an empty selection give an empty list.
            string selection = assetTypesListBox.SelectedItem as string;
            switch( selection )
            {
                case "Animations":
                {
                    return new List<string>( m_assetLocationInfo.AnimationsIncludePaths );
                }
                case "Behaviors":
                {
                    return new List<string>( m_assetLocationInfo.BehaviorsIncludePaths );
                }
                case "Characters":
                {
                    return new List<string>( m_assetLocationInfo.CharactersIncludePaths );
                }
                case "Character Assets":
                {
                    return new List<string>( m_assetLocationInfo.CharacterAssetsIncludePaths );
                }
                case "Terrains":
                {
                    return new List<string>( m_assetLocationInfo.TerrainsIncludePaths );
                }
                case "Project":
                {
                    return new List<string>();
                }
            }

            return new List<string>();
        }

        protected List<string> GetExclPaths()
        {
            // Exclude counterpart of GetInclPaths, with the same copying and the same empty
            // results.
            string selection = assetTypesListBox.SelectedItem as string;
            switch( selection )
            {
                case "Animations":
                {
                    return new List<string>( m_assetLocationInfo.AnimationsExcludePaths );
                }
                case "Behaviors":
                {
                    return new List<string>( m_assetLocationInfo.BehaviorsExcludePaths );
                }
                case "Characters":
                {
                    return new List<string>( m_assetLocationInfo.CharactersExcludePaths );
                }
                case "Character Assets":
                {
                    return new List<string>( m_assetLocationInfo.CharacterAssetsExcludePaths );
                }
                case "Terrains":
                {
                    return new List<string>( m_assetLocationInfo.TerrainsExcludePaths );
                }
                case "Project":
                {
                    return new List<string>();
                }
            }

            return new List<string>();
        }

        protected void SetInclAndExclPaths( List<string> inclPaths, List<string> exclPaths )
        {
            // Stores both lists as new arrays for the selected type. Because the default label
            // shares the Animations branch, any label not listed, Project included, writes the
            // Animations lists.
            string selection = assetTypesListBox.SelectedItem as string;
            switch( selection )
            {
                case "Animations":
                default:
                {
                    m_assetLocationInfo.AnimationsIncludePaths = inclPaths.ToArray();
                    m_assetLocationInfo.AnimationsExcludePaths = exclPaths.ToArray();
                    break;
                }
                case "Behaviors":
                {
                    m_assetLocationInfo.BehaviorsIncludePaths = inclPaths.ToArray();
                    m_assetLocationInfo.BehaviorsExcludePaths = exclPaths.ToArray();
                    break;
                }
                case "Characters":
                {
                    m_assetLocationInfo.CharactersIncludePaths = inclPaths.ToArray();
                    m_assetLocationInfo.CharactersExcludePaths = exclPaths.ToArray();
                    break;
                }
                case "Character Assets":
                {
                    m_assetLocationInfo.CharacterAssetsIncludePaths = inclPaths.ToArray();
                    m_assetLocationInfo.CharacterAssetsExcludePaths = exclPaths.ToArray();
                    break;
                }
                case "Terrains":
                {
                    m_assetLocationInfo.TerrainsIncludePaths = inclPaths.ToArray();
                    m_assetLocationInfo.TerrainsExcludePaths = exclPaths.ToArray();
                    break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the list box from scratch with the include paths only. The exclude list is not
        /// displayed.
        /// </summary>
        private void UpdateIncludePathsListBox( List<string> inclPaths, List<string> exclPaths )
        {
            includePathsListBox.Items.Clear();
            foreach( string path in inclPaths )
            {
                includePathsListBox.Items.Add( path );
            }
        }

        private void choosePathsButton_Click( object sender, EventArgs e )
        {
            // Multi-path mode edits both lists in the include/exclude dialog, seeded with copies.
            // The results are stored and shown only when that dialog returns OK, and the dialog is
            // disposed in either case.
            if( hkDataStore.MultipleSearchPathsEnabled )
            {
                hkIncludeExcludeForm include = new hkIncludeExcludeForm();
                List<string> inclPaths = GetInclPaths();
                List<string> exclPaths = GetExclPaths();
                include.Init( ProjectPath, inclPaths, exclPaths );
                if( include.ShowDialog() == DialogResult.OK )
                {
                    SetInclAndExclPaths( include.IncludePaths, include.ExcludePaths );
                    UpdateIncludePathsListBox( include.IncludePaths, include.ExcludePaths );
                }
                include.Dispose();
            }
            else
            {
                string selection = assetTypesListBox.SelectedItem as string;
                string descr = "Choose " + selection + " Folder";
                List<string> inclPaths = GetInclPaths();
                // Single-folder mode seeds the prompt with the first include path, or "" when
                // there is none. A null or empty result, such as a cancelled prompt, leaves
                // everything unchanged.
                string chosenPath = hkDirectoryUtils.ChooseFolder( this, descr, inclPaths.Count > 0 ? inclPaths[ 0 ] : "", m_projectPath );
                if( chosenPath != null && chosenPath != "" )
                {
                    // Only entry 0 is set. An empty list becomes [chosen], while ["a","b"] becomes
                    // [chosen,"b"], keeping the later entries.
                    if( inclPaths.Count == 0 )
                    {
                        inclPaths.Add( chosenPath );
                    }
                    else
                    {
                        inclPaths[ 0 ] = chosenPath;
                    }
                    // The exclude paths are written back unchanged, because SetInclAndExclPaths
                    // always replaces both arrays together.
                    List<string> exclPaths = GetExclPaths();
                    SetInclAndExclPaths( inclPaths, exclPaths );
                    // Reloads the selection so the text box and asset radios show the stored
                    // result.
                    AssetListBox_SelectedIndexChanged( null, null );
                }
            }
        }

        /// <summary>
        /// Swallows six characters in the two path boxes by marking them handled. The backslash,
        /// ':', '$', '(' and ')' are still accepted, so drive paths and $(NAME) macros can be
        /// typed. The forward slash is rejected.
        /// </summary>
        private void Validate_Keypress( object sender, KeyPressEventArgs e )
        {
            switch( e.KeyChar )
            {
                case '*':
                case '/':
                case '<':
                case '>':
                case '?':
                case '|': e.Handled = true; break;
                default: break;
            }
        }

        /// <summary>
        /// PerformClick raises Click only when the button can be selected. Double-clicking
        /// therefore does nothing while the input folder group is disabled for Project.
        /// </summary>
        private void assetTypesListBox_DoubleClick( object sender, EventArgs e )
        {
            // mimic a click on the folder button
            assetChooseFolderButton.PerformClick();
        }

        /// <summary>
        /// Same action as double-clicking an asset type: it opens the folder chooser or the
        /// include/exclude editor for the selected type.
        /// </summary>
        private void includePathsListBox_DoubleClick( object sender, EventArgs e )
        {
            // mimic a click on the folder button
            assetChooseFolderButton.PerformClick();
        }

        // 
        // Post export
        //
        private void postExportTextBox_DoubleClick( object sender, EventArgs e )
        {
            postExportChooseButton_Click( sender, e );
        }

        private void postExportChooseButton_Click( object sender, EventArgs e )
        {
            // The chosen file replaces the command, and TextChanged stores it. Cancel changes
            // nothing.
            using( OpenFileDialog dlg = new OpenFileDialog() )
            {
                dlg.Title = "Choose Post Export Command";
                if( dlg.ShowDialog( this ) == DialogResult.OK )
                {
                    postExportTextBox.Text = dlg.FileName;
                }
            }
        }

        private void postExportTextBox_TextChanged( object sender, EventArgs e )
        {
            // The command preview includes the internal variables built from the working copies.
            // The preview runs before the guard, and only user edits are stored.
            MaybeShowEnvPreviewer( postExportTextBox.Text, true );

            if( m_initializing ) { return; }

            m_platformExportConfig.PostExportCommand = postExportTextBox.Text;
        }

        private void postExportTextBox_Enter( object sender, EventArgs e )
        {
            // While the command box has focus the preview shows the command. On leaving, it
            // reverts to the export folder preview.
            MaybeShowEnvPreviewer( postExportTextBox.Text, true );
        }

        private void postExportTextBox_Leave( object sender, EventArgs e )
        {
            MaybeShowEnvPreviewer( exportToFolderTextBox.Text, false );
        }

        /// <summary>
        /// Stores the flag, then updates the enables. Those are driven by the stored config value
        /// rather than by the checkbox.
        /// </summary>
        private void enablePostExportCommandCheckBox_CheckedChanged( object sender, EventArgs e )
        {
            if( m_initializing ) { return; }

            m_platformExportConfig.EnablePostExportCommand = enablePostExportCommandCheckBox.Checked;

            updatePostExportEnables();
        }

        /// <summary>
        /// The command box and Macros button follow m_platformExportConfig, so the config must be
        /// set before this runs, as Load does.
        /// </summary>
        private void updatePostExportEnables()
        {
            bool val = m_platformExportConfig.EnablePostExportCommand;
            macrosButton.Enabled = val;
            postExportTextBox.Enabled = val;
        }

        /// <summary>
        /// Builds a popup menu listing the sorted internal variable names first. When the process
        /// has environment variables, a separator follows, then a submenu of their sorted names.
        /// Each item's Tag holds the bare name for onContextMenuClick.
        /// </summary>
        private void macrosButton_Click( object sender, EventArgs e )
        {
            Hashtable internalVars = hkDataStore.GetInternalEnvars( m_assetLocationInfo, m_platformExportConfig );

            List<string> internalNames = new List<string>();
            foreach( string key in internalVars.Keys )
            {
                internalNames.Add( key );
            }
            internalNames.Sort();

            IDictionary envVars = Environment.GetEnvironmentVariables( EnvironmentVariableTarget.Process );

            List<string> envNames = new List<string>();
            foreach( string key in envVars.Keys )
            {
                envNames.Add( key );
            }
            envNames.Sort();

            if( m_macrosMenu != null )
            {
                m_macrosMenu.Dispose();
            }
            ContextMenu menu = m_macrosMenu = new ContextMenu();

            foreach( string name in internalNames )
            {
                menu.MenuItems.Add( name, new EventHandler( onContextMenuClick ) );
                menu.MenuItems[ menu.MenuItems.Count - 1 ].Tag = name;
            }

            if( envNames.Count > 0 )
            {
                menu.MenuItems.Add( "-" );
                MenuItem[] items = new MenuItem[ envNames.Count ];
                for( int i = 0; i < envNames.Count; i++ )
                {
                    string name = envNames[ i ];
                    items[ i ] = new MenuItem( name, new EventHandler( onContextMenuClick ) );
                    items[ i ].Tag = name;
                }
                menu.MenuItems.Add( "Environment Variables", items );
            }

            // The menu is anchored to the main form from hkLayoutManager. The cursor position is
            // converted to its client coordinates and moved 10 pixels up and left so the menu
            // opens under the pointer.
            Form main = hkLayoutManager.CurrentLayout.GetMainForm();
            System.Drawing.Point p = main.PointToClient( Cursor.Position );
            p.X -= 10;
            p.Y -= 10;
            menu.Show( main, p );
        }

        /// <summary>
        /// Inserts "$(NAME)" at the caret. For example, "copy " with the caret at 5 and name OUT
        /// becomes "copy $(OUT)" with the caret moved to 11.
        /// </summary>
        private void onContextMenuClick( object sender, EventArgs e ) 
        {
            MenuItem menuItem = sender as MenuItem;
            if( menuItem != null )
            {
                string name = menuItem.Tag as string;
                if( name != null )
                {
                    name = "$(" + name + ")";
                    // Read before Text is replaced, because assigning Text resets the selection.
                    // The assignment also raises TextChanged, which stores the command and
                    // refreshes the preview.
                    int selStart = postExportTextBox.SelectionStart;
                    postExportTextBox.Text = postExportTextBox.Text.Insert( selStart, name );
                    // Focus comes first so the caret placed by Select is visible. ScrollToCaret
                    // then keeps the caret in view.
                    postExportTextBox.Focus();
                    postExportTextBox.Select( selStart + name.Length, 0 );
                    postExportTextBox.Update();
                    postExportTextBox.ScrollToCaret();
                }
            }
        }

    } // end class hkConfigureProjectForm
}
