/*
 * Tests drive the real main window and its Configure Project dialog end to end, then check what
 * reaches hkDataStore and the main window's labels. Each test calls Program.CreateMainForm, which
 * replaces the store's objects and so resets it between tests, seeds the asset locations, shows
 * the window and clicks the configure button. Because the dialog is modal, the edits are queued
 * first through WhenShown and run from a timer tick while the dialog's message loop is running. A
 * failure inside a tick is captured and rethrown once the dialog has closed. Several private
 * handlers of the dialog are invoked by reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using FileReferenceEditor;
using LanroRen;
using Xunit;

namespace LanroRen.Tests
{
    /// <summary>
    /// Drives the Configure Project dialog from the program's main window. A modal dialog is
    /// handled by a timer that waits for it to show, then acts on its controls.
    /// </summary>
    public class ConfigureProjectTests
    {
        /// <summary>
        /// The temp folder, made absolute and stripped of its trailing separator, is the project
        /// folder, so that label text and Path.Combine results compare equal to it.
        /// </summary>
        private static readonly string Project = Path.GetFullPath( Path.GetTempPath() ).TrimEnd( Path.DirectorySeparatorChar );

        private static T Find<T>( Form form, string name ) where T : Control
        {
            // Searches nested containers too; Single throws when the name is absent or used twice,
            // so a renamed control fails the test instead of acting on the wrong one.
            return (T)form.Controls.Find( name, true ).Single();
        }

        /// <summary>
        /// Runs act on the first form shown from now on that fits, while a modal dialog is open.
        /// </summary>
        private static void WhenShown( Func<Form, bool> fits, Action<Form> act )
        {
            // Forms already open are skipped so that the main window or an enclosing dialog is
            // never matched; this list is taken now, which is why WhenShown must be called before
            // the click that opens the dialog.
            Form[] before = Application.OpenForms.Cast<Form>().ToArray();
            Timer timer = new Timer();
            timer.Interval = 50;
            // A Windows Forms timer ticks on the UI thread from the message loop that ShowDialog
            // runs, so the tick may touch the modal dialog's controls.
            timer.Tick += delegate
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault( f => f.Visible && !before.Contains( f ) && fits( f ) );
                if( form != null )
                {
                    // Stopped before act, because act may open another modal dialog whose loop
                    // would keep ticking and act on the same form again.
                    timer.Stop();
                    act( form );
                }
            };
            timer.Start();
        }

        private static void WhenShown<T>( Action<Form> act ) where T : Form
        {
            WhenShown( f => f is T, act );
        }

        /// <summary>
        /// Starts the program on the project folder, opens the dialog from the main window, runs
        /// edit on it, then closes it with the named button.
        /// </summary>
        private static hkMainForm Configure( string[] args, Action<hkAssetLocationInfo> seed, Action<Form> edit, string closeButton )
        {
            hkMainForm main = Program.CreateMainForm( args );
            // Runs after CreateMainForm, which replaces AssetLocationInfo, and before the dialog
            // reads the store.
            seed( hkDataStore.AssetLocationInfo );
            main.Show();
            ConfigureAgain( main, edit, closeButton );
            return main;
        }

        private static void ConfigureAgain( hkMainForm main, Action<Form> edit, string closeButton )
        {
            // A failed check still closes the dialog, so the next test starts clean.
            ExceptionDispatchInfo failure = null;
            WhenShown<hkConfigureProjectForm>( dlg =>
            {
                try
                {
                    edit( dlg );
                }
                catch( Exception e )
                {
                    // Capture keeps the original stack trace so the exception can be rethrown on
                    // the test's own call stack after the modal loop ends.
                    failure = ExceptionDispatchInfo.Capture( e );
                }
                // On failure Cancel is clicked, so nothing of a half-done edit is stored.
                Find<Button>( dlg, failure == null ? closeButton : "cancelButton" ).PerformClick();
            } );
            // Blocks until the dialog closes, since the click handler runs ShowDialog; the queued
            // tick does the work meanwhile.
            Find<Button>( main, "configureProjectButton" ).PerformClick();
            if( failure != null )
            {
                // The main window is closed before rethrowing, so a failing test leaves no window
                // open.
                main.Close();
                failure.Throw();
            }
        }

        private static void Select( Form dlg, string assetType )
        {
            // Assigning a string picks the list entry equal to it; the dialog is expected to
            // switch its fields to that asset type.
            Find<ListBox>( dlg, "assetTypesListBox" ).SelectedItem = assetType;
        }

        [Fact]
        public void OkStoresTheEditAndCancelStoresNothing()
        {
            // The dialog is expected to open on Character Assets, so the typed "anims" should
            // become the one-entry CharacterAssetsIncludePaths.
            hkMainForm main = Configure( new[] { Project }, info => { }, dlg =>
            {
                Find<TextBox>( dlg, "assetTextBox" ).Text = "anims";
            }, "okButton" );
            Assert.Equal( new[] { "anims" }, hkDataStore.AssetLocationInfo.CharacterAssetsIncludePaths );
            Assert.True( hkDataStore.ProjectConfig.Dirty );
            Assert.Equal( "Project folder: " + Project, Find<Label>( main, "projectFolderLabel" ).Text );

            // Reset by hand, so the checks after Cancel show that Cancel neither stores the edits
            // nor marks the project dirty.
            hkDataStore.ProjectConfig.Dirty = false;
            ConfigureAgain( main, dlg =>
            {
                Find<TextBox>( dlg, "assetTextBox" ).Text = "other";
                Find<TextBox>( dlg, "binaryFileExtensionTextBox" ).Text = "bin";
            }, "cancelButton" );
            Assert.Equal( new[] { "anims" }, hkDataStore.AssetLocationInfo.CharacterAssetsIncludePaths );
            Assert.Equal( "", hkDataStore.PlatformExportConfig.CharacterAssetsItem.BinaryExtension );
            Assert.False( hkDataStore.ProjectConfig.Dirty );
            main.Close();
        }

        [Fact]
        public void OkWithoutEditsReportsNoChange()
        {
            // A seeded path with no edits must not count as a change, so Dirty stays false and the
            // label says unchanged.
            hkMainForm main = Configure( new[] { Project }, info => info.AnimationsIncludePaths = new[] { "a" }, dlg => { }, "okButton" );
            Assert.False( hkDataStore.ProjectConfig.Dirty );
            Assert.Equal( "Project settings unchanged", Find<Label>( main, "dirtyLabel" ).Text );
            main.Close();
        }

        [Fact]
        public void InputFolderTurnsRelativeAndAbsolute()
        {
            // The absolute form of Project/chars; after the relative radio is clicked it should
            // read "chars", as MakeRelative gives against the project folder.
            string absolute = Path.Combine( Project, "chars" );
            hkMainForm main = Configure( new[] { Project }, info => { }, dlg =>
            {
                Select( dlg, "Characters" );
                Find<TextBox>( dlg, "assetTextBox" ).Text = absolute;
                // Typing a rooted path is expected to select the absolute radio by itself.
                Assert.True( Find<RadioButton>( dlg, "assetAbsoluteRadioButton" ).Checked );
                Find<RadioButton>( dlg, "assetRelativeRadioButton" ).PerformClick();
                Assert.Equal( "chars", Find<TextBox>( dlg, "assetTextBox" ).Text );
            }, "okButton" );
            Assert.Equal( new[] { "chars" }, hkDataStore.AssetLocationInfo.CharactersIncludePaths );
            main.Close();
        }

        [Fact]
        public void ExportOptionsAreStoredForTheSelectedType()
        {
            hkMainForm main = Configure( new[] { Project }, info => { }, dlg =>
            {
                Select( dlg, "Animations" );
                Find<CheckBox>( dlg, "exportBinaryFilesCheckBox" ).Checked = true;
                Find<TextBox>( dlg, "binaryFileExtensionTextBox" ).Text = "hkx";
                Find<CheckBox>( dlg, "exportXMLFilesCheckBox" ).Checked = true;
                Find<TextBox>( dlg, "exportToFolderTextBox" ).Text = "out";
                // "out" with the absolute radio is expected to be resolved against the project
                // folder, giving Project/out as asserted below.
                Find<RadioButton>( dlg, "absoluteRadio" ).PerformClick();
                // Switching to Terrains and back checks that each asset type keeps its own export
                // fields.
                Select( dlg, "Terrains" );
                Assert.Equal( "", Find<TextBox>( dlg, "exportToFolderTextBox" ).Text );
                Select( dlg, "Animations" );
                Assert.True( Find<RadioButton>( dlg, "absoluteRadio" ).Checked );
            }, "okButton" );
            hkPlatformExportConfigItem item = hkDataStore.PlatformExportConfig.AnimationsItem;
            Assert.True( item.ExportBinary && item.ExportXML );
            Assert.Equal( "hkx", item.BinaryExtension );
            Assert.Equal( Path.Combine( Project, "out" ), item.ExportFolder );
            // The overloaded == compares by value, so this checks that Terrains kept every
            // default.
            Assert.True( hkDataStore.PlatformExportConfig.TerrainsItem == new hkPlatformExportConfigItem() );
            main.Close();
        }

        [Fact]
        public void PostExportCommandIsEnabledPreviewedAndChosen()
        {
            string command = Path.Combine( Project, "post.sh" );
            // The file has to exist for the file prompt to accept it.
            File.WriteAllText( command, "" );
            hkMainForm main = Configure( new[] { Project }, info => { }, dlg =>
            {
                TextBox box = Find<TextBox>( dlg, "postExportTextBox" );
                Assert.False( box.Enabled );
                Find<CheckBox>( dlg, "enablePostExportCommandCheckBox" ).Checked = true;
                Assert.True( box.Enabled && Find<Button>( dlg, "macrosButton" ).Enabled );

                box.Text = "run $(PROJECT_FOLDER)";
                // A macro in the command shows the preview; $(PROJECT_FOLDER) comes from
                // GetInternalEnvars and expands to Project.
                Assert.True( Find<TextBox>( dlg, "envarPreviewTextBox" ).Visible );
                Assert.Equal( "run " + Project, Find<TextBox>( dlg, "envarPreviewTextBox" ).Text );

                // A name picked from the Macros menu goes in at the caret.
                box.Select( 4, 0 );
                // No menu is opened, so a menu item carrying the name in Tag is built by hand and
                // the private click handler is invoked; the caret at 4 sits right after "run ".
                MenuItem macro = new MenuItem( "CHARACTERS_FOLDER" );
                macro.Tag = "CHARACTERS_FOLDER";
                typeof( hkConfigureProjectForm ).GetMethod( "onContextMenuClick", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( dlg, new object[] { macro, EventArgs.Empty } );
                Assert.Equal( "run $(CHARACTERS_FOLDER)$(PROJECT_FOLDER)", box.Text );

                // Queued before the double-click, whose handler opens the chooser modally and
                // returns only after this tick has picked the file.
                WhenShown( f => f.Text == "Choose Post Export Command", chooser =>
                {
                    // The file name box stands level with the Open button.
                    Control open = (Control)chooser.AcceptButton;
                    chooser.Controls.OfType<ComboBox>().Single( c => c.Top == open.Top ).Text = command;
                    chooser.AcceptButton.PerformClick();
                } );
                typeof( hkConfigureProjectForm ).GetMethod( "postExportTextBox_DoubleClick", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( dlg, new object[] { box, EventArgs.Empty } );
                Assert.Equal( command, box.Text );
            }, "okButton" );
            Assert.True( hkDataStore.PlatformExportConfig.EnablePostExportCommand );
            Assert.Equal( command, hkDataStore.PlatformExportConfig.PostExportCommand );

            // Clearing only the box is a change too.
            hkDataStore.ProjectConfig.Dirty = false;
            // Only the checkbox is cleared; this alone is expected to count as an export change
            // and set Dirty.
            ConfigureAgain( main, dlg => Find<CheckBox>( dlg, "enablePostExportCommandCheckBox" ).Checked = false, "okButton" );
            Assert.False( hkDataStore.PlatformExportConfig.EnablePostExportCommand );
            Assert.True( hkDataStore.ProjectConfig.Dirty );
            main.Close();
        }

        [Fact]
        public void IncludeExcludeEditorSetsTheSearchPaths()
        {
            // "--multi-paths" makes the dialog show include and exclude lists instead of one
            // folder box.
            hkMainForm main = Configure( new[] { Project, "--multi-paths" }, info =>
            {
                info.CharacterAssetsIncludePaths = new[] { "a", "b" };
                info.CharacterAssetsExcludePaths = new[] { "x" };
            }, dlg =>
            {
                WhenShown<hkIncludeExcludeForm>( editor =>
                {
                    Find<ListBox>( editor, "includeListBox" ).SelectedIndex = 0;
                    Find<Button>( editor, "removeIncludeButton" ).PerformClick();
                    Find<ListBox>( editor, "excludeListBox" ).SelectedIndex = 0;
                    Find<Button>( editor, "removeExcludeButton" ).PerformClick();
                    Find<Button>( editor, "okButton" ).PerformClick();
                } );
                // With search paths on, this button is expected to open hkIncludeExcludeForm on
                // the Character Assets lists; its tick was queued just above.
                Find<Button>( dlg, "assetChooseFolderButton" ).PerformClick();
                // Removing the first of "a" and "b" leaves "b", and removing the only exclude "x"
                // leaves none.
                Assert.Equal( new object[] { "b" }, Find<ListBox>( dlg, "includePathsListBox" ).Items.Cast<object>() );
            }, "okButton" );
            Assert.Equal( new[] { "b" }, hkDataStore.AssetLocationInfo.CharacterAssetsIncludePaths );
            Assert.Empty( hkDataStore.AssetLocationInfo.CharacterAssetsExcludePaths );
            main.Close();
        }

        [Fact]
        public void F1ShowsTheDialogsHelp()
        {
            bool shown = false;
            hkMainForm main = Configure( new[] { Project }, info => { }, dlg =>
            {
                // MonitorGlobalF1Key titles the message box with the form's Text plus " Help", so
                // the dialog's Text is expected to be "Configure Project".
                WhenShown( f => f.Text == "Configure Project Help", help =>
                {
                    shown = true;
                    help.Close();
                } );
                // OnKeyDown is raised by reflection, so KeyDown handlers run without a real key
                // press or focus; the help box is modal and is closed by the tick above.
                typeof( Control ).GetMethod( "OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( dlg, new object[] { new KeyEventArgs( Keys.F1 ) } );
            }, "cancelButton" );
            Assert.True( shown );
            main.Close();
        }
    }
}
