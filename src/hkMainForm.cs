/*
 * The program's main window. It shows the open project's folder and whether its settings have
 * unsaved changes, and opens the Configure Project dialog on the program's data.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanroRen
{
    public class hkMainForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button configureProjectButton;
        private System.Windows.Forms.Label projectFolderLabel;
        private System.Windows.Forms.Label dirtyLabel;

        public hkMainForm()
        {
            InitializeComponent();
            // The labels are filled once here from hkDataStore, so CreateMainForm must set the
            // project path before making the form; later changes show only when UpdateLabels runs
            // again.
            UpdateLabels();
        }

        private void InitializeComponent()
        {
            this.configureProjectButton = new System.Windows.Forms.Button();
            this.projectFolderLabel = new System.Windows.Forms.Label();
            this.dirtyLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // configureProjectButton
            // 
            this.configureProjectButton.Location = new System.Drawing.Point( 12, 12 );
            this.configureProjectButton.Name = "configureProjectButton";
            this.configureProjectButton.Size = new System.Drawing.Size( 140, 24 );
            this.configureProjectButton.TabIndex = 0;
            this.configureProjectButton.Text = "Configure Project...";
            this.configureProjectButton.Click += new System.EventHandler( this.configureProjectButton_Click );
            // 
            // projectFolderLabel
            // 
            this.projectFolderLabel.AutoSize = true;
            this.projectFolderLabel.Location = new System.Drawing.Point( 12, 48 );
            this.projectFolderLabel.Name = "projectFolderLabel";
            // 
            // dirtyLabel
            // 
            this.dirtyLabel.AutoSize = true;
            this.dirtyLabel.Location = new System.Drawing.Point( 12, 72 );
            this.dirtyLabel.Name = "dirtyLabel";
            // 
            // hkMainForm
            // 
            this.ClientSize = new System.Drawing.Size( 480, 100 );
            this.Controls.Add( this.configureProjectButton );
            this.Controls.Add( this.projectFolderLabel );
            this.Controls.Add( this.dirtyLabel );
            this.Name = "hkMainForm";
            this.Text = "LanroRen";
            this.ResumeLayout( false );
            this.PerformLayout();
        }

        private void UpdateLabels()
        {
            projectFolderLabel.Text = "Project folder: " + hkDataStore.AssetLocationInfo.ProjectPath;
            // Dirty is only read here, each time the labels are refreshed.
            dirtyLabel.Text = hkDataStore.ProjectConfig.Dirty ? "Project settings changed, not saved" : "Project settings unchanged";
        }

        /// <summary>
        /// Opens the dialog on the program's data. On OK the dialog's copies are stored, each only
        /// when the dialog found it changed; Cancel stores nothing.
        /// </summary>
        private void configureProjectButton_Click( object sender, EventArgs e )
        {
            using( hkConfigureProjectForm dlg = new hkConfigureProjectForm() )
            {
                // The store's own objects are passed in; on OK their fields are overwritten
                // through CopyFrom, so the store keeps the same objects and anything holding them
                // sees the new values.
                dlg.Init( hkDataStore.AssetLocationInfo.ProjectPath, hkDataStore.AssetLocationInfo, hkDataStore.PlatformExportConfig );
                if( dlg.ShowDialog( this ) == DialogResult.OK )
                {
                    if( dlg.FoldersHaveChanged )
                    {
                        hkDataStore.AssetLocationInfo.CopyFrom( dlg.AssetLocationInfo );
                    }
                    if( dlg.ExportStuffHasChanged )
                    {
                        hkDataStore.PlatformExportConfig.CopyFrom( dlg.PlatformExportConfig );
                    }
                }
            }
            // Runs after Cancel too, so the labels always show what the store holds once the
            // dialog has closed.
            UpdateLabels();
        }
    }
}
