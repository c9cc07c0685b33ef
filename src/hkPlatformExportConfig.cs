/*
 * The export settings of a project: one item per asset type (binary and/or XML output, the binary
 * file extension and the folder the files are written to) and a command run after an export.
 * Items compare by value, so the Configure Project dialog can tell whether anything was edited.
 */
using System;

namespace LanroRen
{
    public class hkPlatformExportConfigItem
    {
        public bool ExportBinary = false;
        public string BinaryExtension = "";
        public bool ExportXML = false;
        public string ExportFolder = "";

        public void CopyFrom( hkPlatformExportConfigItem other )
        {
            ExportBinary = other.ExportBinary;
            BinaryExtension = other.BinaryExtension;
            ExportXML = other.ExportXML;
            ExportFolder = other.ExportFolder;
        }

        public override bool Equals( object obj )
        {
            hkPlatformExportConfigItem other = obj as hkPlatformExportConfigItem;
            return other != null
                && ExportBinary == other.ExportBinary
                && BinaryExtension == other.BinaryExtension
                && ExportXML == other.ExportXML
                && ExportFolder == other.ExportFolder;
        }

        public override int GetHashCode()
        {
            return (BinaryExtension ?? "").GetHashCode() ^ (ExportFolder ?? "").GetHashCode() ^ (ExportBinary ? 1 : 0) ^ (ExportXML ? 2 : 0);
        }

        public static bool operator ==( hkPlatformExportConfigItem a, hkPlatformExportConfigItem b )
        {
            return ReferenceEquals( a, null ) ? ReferenceEquals( b, null ) : a.Equals( b );
        }

        public static bool operator !=( hkPlatformExportConfigItem a, hkPlatformExportConfigItem b )
        {
            return !(a == b);
        }
    }

    public class hkPlatformExportConfig
    {
        public hkPlatformExportConfigItem AnimationsItem = new hkPlatformExportConfigItem();
        public hkPlatformExportConfigItem BehaviorsItem = new hkPlatformExportConfigItem();
        public hkPlatformExportConfigItem CharacterAssetsItem = new hkPlatformExportConfigItem();
        public hkPlatformExportConfigItem CharactersItem = new hkPlatformExportConfigItem();
        public hkPlatformExportConfigItem TerrainsItem = new hkPlatformExportConfigItem();
        public hkPlatformExportConfigItem ProjectItem = new hkPlatformExportConfigItem();
        public string PostExportCommand = "";
        public bool EnablePostExportCommand = false;

        /// <summary>
        /// Copies every item into this config's own items, so the two configs share no object.
        /// </summary>
        public void CopyFrom( hkPlatformExportConfig other )
        {
            AnimationsItem.CopyFrom( other.AnimationsItem );
            BehaviorsItem.CopyFrom( other.BehaviorsItem );
            CharacterAssetsItem.CopyFrom( other.CharacterAssetsItem );
            CharactersItem.CopyFrom( other.CharactersItem );
            TerrainsItem.CopyFrom( other.TerrainsItem );
            ProjectItem.CopyFrom( other.ProjectItem );
            PostExportCommand = other.PostExportCommand;
            EnablePostExportCommand = other.EnablePostExportCommand;
        }
    }
}
