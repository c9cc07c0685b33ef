/*
 * Unit tests for three behaviours: CopyFrom on the asset location and export config types must
 * leave the copy independent of its source, ReplaceEnvars must expand $(NAME) tokens from a table
 * and the process environment, and the directory utilities must convert paths between relative and
 * absolute forms against a project folder.
 */
using System;
using System.Collections;
using System.IO;
using LanroRen;
using Xunit;

namespace LanroRen.Tests
{
    public class RulesTests
    {
        [Fact]
        public void CopyFromKeepsTheCopiesApart()
        {
            hkAssetLocationInfo info = new hkAssetLocationInfo();
            info.TerrainsExcludePaths = new string[] { "t" };
            hkAssetLocationInfo copy = new hkAssetLocationInfo();
            copy.CopyFrom( info );
            // Changing the copy's array must not reach the source, so CopyFrom has to give the
            // copy its own array.
            copy.TerrainsExcludePaths[ 0 ] = "changed";
            Assert.Equal( "t", info.TerrainsExcludePaths[ 0 ] );

            hkPlatformExportConfig config = new hkPlatformExportConfig();
            config.TerrainsItem.ExportFolder = "out";
            hkPlatformExportConfig configCopy = new hkPlatformExportConfig();
            configCopy.CopyFrom( config );
            // Equality must compare contents here: the items match right after copying, but differ
            // once the copy's folder changes while the source keeps "out".
            Assert.True( configCopy.TerrainsItem == config.TerrainsItem );
            configCopy.TerrainsItem.ExportFolder = "other";
            Assert.Equal( "out", config.TerrainsItem.ExportFolder );
            Assert.True( configCopy.TerrainsItem != config.TerrainsItem );
            Assert.True( config.TerrainsItem != null );
        }

        [Fact]
        public void ReplaceEnvarsExpandsKnownNamesAndReportsWhetherAnyWas()
        {
            // Process-wide variable, so the lookup can fall back to the environment for names
            // missing from the table.
            Environment.SetEnvironmentVariable( "LANROREN_TEST_VAR", "env" );
            Hashtable vars = new Hashtable();
            vars[ "OUT" ] = "internal";
            string result = "";
            // NOPE is in neither the table nor the environment, so its token stays as written and
            // the call returns false.
            Assert.False( hkDataStore.ReplaceEnvars( "$(OUT)/$(LANROREN_TEST_VAR)/$(NOPE)", ref result, vars ) );
            Assert.Equal( "internal/env/$(NOPE)", result );
            Assert.True( hkDataStore.ReplaceEnvars( "$(OUT)", ref result, null ) );
            Assert.Equal( "$(OUT)", result );
        }

        [Fact]
        public void PathsConvertBetweenRelativeAndAbsolute()
        {
            // Building every path from the temp path's root keeps the test valid on both
            // drive-letter and slash-rooted systems.
            string root = Path.GetPathRoot( Path.GetTempPath() );
            string project = Path.Combine( root, "proj", "scenes" );
            string outside = Path.Combine( root, "proj", "out" );
            string relative = Path.Combine( "..", "out" );
            Assert.Equal( relative, hkDirectoryUtils.MakeRelative( outside, project ) );
            Assert.Equal( ".", hkDirectoryUtils.MakeRelative( project, project ) );
            // A path that is already relative comes back unchanged.
            Assert.Equal( "out", hkDirectoryUtils.MakeRelative( "out", project ) );
            Assert.Equal( outside, hkDirectoryUtils.MakeAbsolute( relative, project ) );
            Assert.Equal( outside, hkDirectoryUtils.MakeAbsolute( outside, project ) );
        }
    }
}
