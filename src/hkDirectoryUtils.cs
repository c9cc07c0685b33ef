/*
 * Folder helpers for the dialogs: absolute/relative conversion against a base folder, and the
 * folder prompt.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace LanroRen
{
    public static class hkDirectoryUtils
    {
        public static bool IsAbsolutePath( string path )
        {
            return !string.IsNullOrEmpty( path ) && Path.IsPathRooted( path );
        }

        /// <summary>
        /// Returns path relative to basePath, for example "/p/out" against "/p/scenes" gives
        /// "../out". A path that is not absolute, or that shares no root with basePath, is
        /// returned unchanged.
        /// </summary>
        public static string MakeRelative( string path, string basePath )
        {
            if( !IsAbsolutePath( path ) || !IsAbsolutePath( basePath ) )
            {
                return path;
            }
            char[] separators = new char[] { '/', '\\' };
            string[] parts = Path.GetFullPath( path ).TrimEnd( separators ).Split( separators );
            string[] baseParts = Path.GetFullPath( basePath ).TrimEnd( separators ).Split( separators );
            StringComparison comparison = (Path.DirectorySeparatorChar == '\\') ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

            int common = 0;
            while( common < parts.Length && common < baseParts.Length && string.Equals( parts[ common ], baseParts[ common ], comparison ) )
            {
                common++;
            }
            if( common == 0 )
            {
                return path;
            }

            List<string> result = new List<string>();
            for( int i = common; i < baseParts.Length; i++ )
            {
                result.Add( ".." );
            }
            for( int i = common; i < parts.Length; i++ )
            {
                result.Add( parts[ i ] );
            }
            return (result.Count == 0) ? "." : string.Join( Path.DirectorySeparatorChar.ToString(), result.ToArray() );
        }

        /// <summary>
        /// Returns path resolved against basePath. An absolute path, or an empty base, leaves it
        /// unchanged.
        /// </summary>
        public static string MakeAbsolute( string path, string basePath )
        {
            if( IsAbsolutePath( path ) || string.IsNullOrEmpty( basePath ) )
            {
                return path;
            }
            return Path.GetFullPath( Path.Combine( basePath, path ?? "" ) );
        }

        /// <summary>
        /// Prompts for a folder, starting from the box's folder, and puts the chosen folder into
        /// the box. Cancel leaves the box as it was.
        /// </summary>
        public static void ChooseFolder( Form owner, string description, TextBox box, string projectFolder )
        {
            string chosenPath = ChooseFolder( owner, description, box.Text, projectFolder );
            if( chosenPath != null )
            {
                box.Text = chosenPath;
            }
        }

        /// <summary>
        /// Prompts for a folder, starting from initialPath resolved against projectPath. Returns
        /// the chosen folder, or null when the prompt is cancelled.
        /// </summary>
        public static string ChooseFolder( Form owner, string description, string initialPath, string projectPath )
        {
            using( FolderBrowserDialog dlg = new FolderBrowserDialog() )
            {
                dlg.Description = description;
                string start = MakeAbsolute( initialPath, projectPath );
                if( !string.IsNullOrEmpty( start ) && Directory.Exists( start ) )
                {
                    dlg.SelectedPath = start;
                }
                return (dlg.ShowDialog( owner ) == DialogResult.OK) ? dlg.SelectedPath : null;
            }
        }
    }
}
