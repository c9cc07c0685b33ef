/*
 * Where the project's assets are read from: the project folder, and for each asset type that has
 * input folders a list of include paths and a list of exclude paths. The arrays are never null.
 */
using System;

namespace LanroRen
{
    public class hkAssetLocationInfo
    {
        public string ProjectPath = "";

        public string[] AnimationsIncludePaths { get; set; } = new string[ 0 ];
        public string[] AnimationsExcludePaths { get; set; } = new string[ 0 ];
        public string[] BehaviorsIncludePaths { get; set; } = new string[ 0 ];
        public string[] BehaviorsExcludePaths { get; set; } = new string[ 0 ];
        public string[] CharactersIncludePaths { get; set; } = new string[ 0 ];
        public string[] CharactersExcludePaths { get; set; } = new string[ 0 ];
        public string[] CharacterAssetsIncludePaths { get; set; } = new string[ 0 ];
        public string[] CharacterAssetsExcludePaths { get; set; } = new string[ 0 ];
        public string[] TerrainsIncludePaths { get; set; } = new string[ 0 ];
        public string[] TerrainsExcludePaths { get; set; } = new string[ 0 ];

        /// <summary>
        /// Copies every field of other. The arrays are cloned, so later edits of either object
        /// do not reach the other.
        /// </summary>
        public void CopyFrom( hkAssetLocationInfo other )
        {
            ProjectPath = other.ProjectPath;
            AnimationsIncludePaths = (string[])other.AnimationsIncludePaths.Clone();
            AnimationsExcludePaths = (string[])other.AnimationsExcludePaths.Clone();
            BehaviorsIncludePaths = (string[])other.BehaviorsIncludePaths.Clone();
            BehaviorsExcludePaths = (string[])other.BehaviorsExcludePaths.Clone();
            CharactersIncludePaths = (string[])other.CharactersIncludePaths.Clone();
            CharactersExcludePaths = (string[])other.CharactersExcludePaths.Clone();
            CharacterAssetsIncludePaths = (string[])other.CharacterAssetsIncludePaths.Clone();
            CharacterAssetsExcludePaths = (string[])other.CharacterAssetsExcludePaths.Clone();
            TerrainsIncludePaths = (string[])other.TerrainsIncludePaths.Clone();
            TerrainsExcludePaths = (string[])other.TerrainsExcludePaths.Clone();
        }
    }
}
