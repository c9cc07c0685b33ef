/*
 * Starts the program: "LanroRen.exe [project folder] [--multi-paths]". The folder defaults to the
 * current one; --multi-paths gives each asset type include and exclude search paths instead of
 * one input folder.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace LanroRen
{
    public static class Program
    {
        [STAThread]
        public static void Main( string[] args )
        {
            Application.EnableVisualStyles();
            Application.Run( CreateMainForm( args ) );
        }

        /// <summary>
        /// Fills hkDataStore for the project folder named in args and makes the main window.
        /// </summary>
        public static hkMainForm CreateMainForm( string[] args )
        {
            string projectPath = Directory.GetCurrentDirectory();
            hkDataStore.MultipleSearchPathsEnabled = false;
            foreach( string arg in args )
            {
                if( arg == "--multi-paths" )
                {
                    hkDataStore.MultipleSearchPathsEnabled = true;
                }
                else
                {
                    projectPath = Path.GetFullPath( arg );
                }
            }
            hkDataStore.AssetLocationInfo = new hkAssetLocationInfo();
            hkDataStore.AssetLocationInfo.ProjectPath = projectPath;
            hkDataStore.PlatformExportConfig = new hkPlatformExportConfig();
            hkDataStore.ProjectConfig = new hkProjectConfig();

            hkMainForm mainForm = new hkMainForm();
            hkLayoutManager.CurrentLayout = new hkLayoutManager( mainForm );
            return mainForm;
        }
    }
}
