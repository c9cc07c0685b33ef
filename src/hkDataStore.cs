/*
 * The program's data for the open project: where its assets are, how they are exported, whether
 * the project has unsaved changes, and the $(NAME) macros that the export settings may use.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace LanroRen
{
    public class hkProjectConfig
    {
        /// <summary>
        /// Set when the project's settings were changed and not yet saved.
        /// </summary>
        public bool Dirty = false;
    }

    public static class hkDataStore
    {
        /// <summary>
        /// When set, each asset type has lists of include and exclude paths; otherwise one input
        /// folder.
        /// </summary>
        public static bool MultipleSearchPathsEnabled = false;
        public static hkAssetLocationInfo AssetLocationInfo = new hkAssetLocationInfo();
        public static hkPlatformExportConfig PlatformExportConfig = new hkPlatformExportConfig();
        public static hkProjectConfig ProjectConfig = new hkProjectConfig();

        /// <summary>
        /// The program's own macros, by name without "$(" and ")": the project folder, the first
        /// include folder of each asset type and the export folder of each type.
        /// </summary>
        public static Hashtable GetInternalEnvars( hkAssetLocationInfo assetInfo, hkPlatformExportConfig exportConfig )
        {
            Hashtable vars = new Hashtable();
            vars[ "PROJECT_FOLDER" ] = assetInfo.ProjectPath ?? "";
            vars[ "ANIMATIONS_FOLDER" ] = FirstPath( assetInfo.AnimationsIncludePaths );
            vars[ "BEHAVIORS_FOLDER" ] = FirstPath( assetInfo.BehaviorsIncludePaths );
            vars[ "CHARACTERS_FOLDER" ] = FirstPath( assetInfo.CharactersIncludePaths );
            vars[ "CHARACTER_ASSETS_FOLDER" ] = FirstPath( assetInfo.CharacterAssetsIncludePaths );
            vars[ "TERRAINS_FOLDER" ] = FirstPath( assetInfo.TerrainsIncludePaths );
            vars[ "ANIMATIONS_EXPORT_FOLDER" ] = exportConfig.AnimationsItem.ExportFolder ?? "";
            vars[ "BEHAVIORS_EXPORT_FOLDER" ] = exportConfig.BehaviorsItem.ExportFolder ?? "";
            vars[ "CHARACTERS_EXPORT_FOLDER" ] = exportConfig.CharactersItem.ExportFolder ?? "";
            vars[ "CHARACTER_ASSETS_EXPORT_FOLDER" ] = exportConfig.CharacterAssetsItem.ExportFolder ?? "";
            vars[ "TERRAINS_EXPORT_FOLDER" ] = exportConfig.TerrainsItem.ExportFolder ?? "";
            vars[ "PROJECT_EXPORT_FOLDER" ] = exportConfig.ProjectItem.ExportFolder ?? "";
            return vars;
        }

        private static string FirstPath( string[] paths )
        {
            return (paths != null && paths.Length > 0 && paths[ 0 ] != null) ? paths[ 0 ] : "";
        }

        /// <summary>
        /// Expands each $(NAME) in orig into newStr, from internalVars when it holds the name, else
        /// from the process's environment variables. An unknown name is left as it is. Returns
        /// true when nothing was replaced.
        /// </summary>
        public static bool ReplaceEnvars( string orig, ref string newStr, Hashtable internalVars )
        {
            bool replaced = false;
            newStr = Regex.Replace( orig, @"\$\(([^)]+)\)", delegate( Match m )
            {
                string name = m.Groups[ 1 ].Value;
                string value = (internalVars != null) ? internalVars[ name ] as string : null;
                if( value == null )
                {
                    value = Environment.GetEnvironmentVariable( name );
                }
                if( value == null )
                {
                    return m.Value;
                }
                replaced = true;
                return value;
            } );
            return !replaced;
        }
    }
}
