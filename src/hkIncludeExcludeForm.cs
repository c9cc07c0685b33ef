/*
 * Edits the include and exclude search paths of one asset type in a modal dialog. Init seeds the
 * two lists; Add prompts for a folder, Remove drops the selected entry. The caller reads the
 * edited lists through IncludePaths and ExcludePaths after OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LanroRen;

namespace FileReferenceEditor
{
    /// <summary>
    /// The paths live only in the two list boxes, so what the caller reads back is exactly what the
    /// boxes hold when it asks.
    /// </summary>
    public class hkIncludeExcludeForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label includeLabel;
        private System.Windows.Forms.ListBox includeListBox;
        private System.Windows.Forms.Button addIncludeButton;
        private System.Windows.Forms.Button removeIncludeButton;
        private System.Windows.Forms.Label excludeLabel;
        private System.Windows.Forms.ListBox excludeListBox;
        private System.Windows.Forms.Button addExcludeButton;
        private System.Windows.Forms.Button removeExcludeButton;
        /// <summary>
        /// OK and Cancel are also AcceptButton and CancelButton, so Enter and Esc go through the
        /// same click handlers.
        /// </summary>
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;

        /// <summary>
        /// Project path given to Init, where the folder prompt starts.
        /// </summary>
        private string m_projectPath = "";

        /// <summary>
        /// Init must follow construction and come before ShowDialog, or both lists open empty.
        /// </summary>
        public hkIncludeExcludeForm()
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// The Click handlers wired here are the only way the editing methods run; the tab order
        /// goes down the include list and its buttons, then the exclude list and its buttons, then
        /// OK and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.includeLabel = new System.Windows.Forms.Label();
            this.includeListBox = new System.Windows.Forms.ListBox();
            this.addIncludeButton = new System.Windows.Forms.Button();
            this.removeIncludeButton = new System.Windows.Forms.Button();
            this.excludeLabel = new System.Windows.Forms.Label();
            this.excludeListBox = new System.Windows.Forms.ListBox();
            this.addExcludeButton = new System.Windows.Forms.Button();
            this.removeExcludeButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // includeLabel
            // 
            this.includeLabel.AutoSize = true;
            this.includeLabel.Location = new System.Drawing.Point( 12, 9 );
            this.includeLabel.Name = "includeLabel";
            this.includeLabel.Text = "Include Paths";
            // 
            // includeListBox
            // 
            this.includeListBox.Location = new System.Drawing.Point( 12, 27 );
            this.includeListBox.Name = "includeListBox";
            this.includeListBox.Size = new System.Drawing.Size( 360, 95 );
            this.includeListBox.TabIndex = 0;
            // 
            // addIncludeButton
            // 
            this.addIncludeButton.Location = new System.Drawing.Point( 380, 27 );
            this.addIncludeButton.Name = "addIncludeButton";
            this.addIncludeButton.Size = new System.Drawing.Size( 75, 23 );
            this.addIncludeButton.TabIndex = 1;
            this.addIncludeButton.Text = "Add...";
            this.addIncludeButton.Click += new System.EventHandler( this.addIncludeButton_Click );
            // 
            // removeIncludeButton
            // 
            this.removeIncludeButton.Location = new System.Drawing.Point( 380, 56 );
            this.removeIncludeButton.Name = "removeIncludeButton";
            this.removeIncludeButton.Size = new System.Drawing.Size( 75, 23 );
            this.removeIncludeButton.TabIndex = 2;
            this.removeIncludeButton.Text = "Remove";
            this.removeIncludeButton.Click += new System.EventHandler( this.removeIncludeButton_Click );
            // 
            // excludeLabel
            // 
            this.excludeLabel.AutoSize = true;
            this.excludeLabel.Location = new System.Drawing.Point( 12, 132 );
            this.excludeLabel.Name = "excludeLabel";
            this.excludeLabel.Text = "Exclude Paths";
            // 
            // excludeListBox
            // 
            this.excludeListBox.Location = new System.Drawing.Point( 12, 150 );
            this.excludeListBox.Name = "excludeListBox";
            this.excludeListBox.Size = new System.Drawing.Size( 360, 95 );
            this.excludeListBox.TabIndex = 3;
            // 
            // addExcludeButton
            // 
            this.addExcludeButton.Location = new System.Drawing.Point( 380, 150 );
            this.addExcludeButton.Name = "addExcludeButton";
            this.addExcludeButton.Size = new System.Drawing.Size( 75, 23 );
            this.addExcludeButton.TabIndex = 4;
            this.addExcludeButton.Text = "Add...";
            this.addExcludeButton.Click += new System.EventHandler( this.addExcludeButton_Click );
            // 
            // removeExcludeButton
            // 
            this.removeExcludeButton.Location = new System.Drawing.Point( 380, 179 );
            this.removeExcludeButton.Name = "removeExcludeButton";
            this.removeExcludeButton.Size = new System.Drawing.Size( 75, 23 );
            this.removeExcludeButton.TabIndex = 5;
            this.removeExcludeButton.Text = "Remove";
            this.removeExcludeButton.Click += new System.EventHandler( this.removeExcludeButton_Click );
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point( 299, 258 );
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size( 75, 23 );
            this.okButton.TabIndex = 6;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler( this.buttonOK_Click );
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point( 380, 258 );
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size( 75, 23 );
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler( this.buttonCancel_Click );
            // 
            // hkIncludeExcludeForm
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size( 467, 293 );
            this.Controls.Add( this.includeLabel );
            this.Controls.Add( this.includeListBox );
            this.Controls.Add( this.addIncludeButton );
            this.Controls.Add( this.removeIncludeButton );
            this.Controls.Add( this.excludeLabel );
            this.Controls.Add( this.excludeListBox );
            this.Controls.Add( this.addExcludeButton );
            this.Controls.Add( this.removeExcludeButton );
            this.Controls.Add( this.okButton );
            this.Controls.Add( this.cancelButton );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "hkIncludeExcludeForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Include / Exclude Paths";
            this.ResumeLayout( false );
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// The edited lists, read by the caller after the dialog closes.
        /// </summary>
        public List<string> IncludePaths { get { return ItemsOf( includeListBox ); } }
        /// <summary>
        /// Each read builds a new list, so changing it leaves the dialog alone; a read after Cancel
        /// still returns the edited lists, so the caller must check DialogResult.
        /// </summary>
        public List<string> ExcludePaths { get { return ItemsOf( excludeListBox ); } }

        public void Init( string projectPath, List<string> includePaths, List<string> excludePaths )
        {
            m_projectPath = projectPath;
            // AddRange appends and keeps duplicates, so a second Init would add to the first one's
            // entries; both lists must be non-null for ToArray.
            includeListBox.Items.AddRange( includePaths.ToArray() );
            excludeListBox.Items.AddRange( excludePaths.ToArray() );
        }

        private static List<string> ItemsOf( ListBox listBox )
        {
            List<string> paths = new List<string>();
            foreach( object item in listBox.Items )
            {
                // Items come only from Init and AddFolder, both strings; any other item would be
                // read back as null.
                paths.Add( item as string );
            }
            return paths;
        }

        /// <summary>
        /// Prompts for a folder, starting at the project folder, and adds it to the list. A
        /// cancelled prompt adds nothing.
        /// </summary>
        private void AddFolder( ListBox listBox, string description )
        {
            // The project folder is both the start and the base; ChooseFolder drops it as a start
            // when it does not exist, and the chosen path is stored as the prompt returns it, not
            // made relative.
            string chosenPath = hkDirectoryUtils.ChooseFolder( this, description, m_projectPath, m_projectPath );
            // An empty result is refused as well, but the same folder can be added twice.
            if( chosenPath != null && chosenPath != "" )
            {
                listBox.Items.Add( chosenPath );
            }
        }

        private static void RemoveSelected( ListBox listBox )
        {
            // With nothing selected SelectedIndex is -1, so Remove does nothing.
            if( listBox.SelectedIndex >= 0 )
            {
                listBox.Items.RemoveAt( listBox.SelectedIndex );
            }
        }

        private void addIncludeButton_Click( object sender, EventArgs e )
        {
            AddFolder( includeListBox, "Add Include Path" );
        }

        private void removeIncludeButton_Click( object sender, EventArgs e )
        {
            RemoveSelected( includeListBox );
        }

        private void addExcludeButton_Click( object sender, EventArgs e )
        {
            AddFolder( excludeListBox, "Add Exclude Path" );
        }

        private void removeExcludeButton_Click( object sender, EventArgs e )
        {
            RemoveSelected( excludeListBox );
        }

        private void buttonOK_Click( object sender, EventArgs e )
        {
            // Setting DialogResult ends ShowDialog with OK; the lists stay as edited for the
            // caller.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click( object sender, EventArgs e )
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
