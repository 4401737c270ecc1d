/*
 * Each test calls TestHost.Init and then ShaderPropertyTable.InitShaderProperty before checking
 * the loaded table. The checks cover its halo groups and lookups by name, the ShaderPropertyItem
 * rules for clamping and opening, and an empty table when the asset folder is missing.
 */
using System.IO;
using Xunit;

namespace Tests.Boot
{
    // BOOT-3: the Halo shader property table from TextFile/ShaderProperty10.
    public class ShaderPropertyTableTests
    {
        [Fact]
        public void LoadsGroupsAndLooksUpProperties()
        {
            TestHost.Init();
            ShaderPropertyTable.InitShaderProperty();

            // Five groups means valid indices 0 to 4, so index 5 gives null rather than throwing.
            Assert.Equal(5, ShaderPropertyTable.GetHaloGroupNums());
            Assert.Equal(ShaderPropertyType.BaseGroup, ShaderPropertyTable.GetHaloGroup(0).BaseProperty.ShaderType);
            Assert.Null(ShaderPropertyTable.GetHaloGroup(5));
            // The property is looked up without its leading underscore, while SelfName carries it.
            ShaderPropertyBase cutoff = ShaderPropertyTable.GetShaderProperty("Cutoff");
            Assert.Equal("_Cutoff", cutoff.SelfName);
            Assert.Equal(ShaderPropertyValueType.Float, cutoff.ValueType);
            Assert.Equal(ShaderPropertyType.MaskGroup, ShaderPropertyTable.GetShaderProperty("mask_r").ShaderType);
            Assert.Equal(ShaderPropertyType.Keyword, ShaderPropertyTable.GetShaderProperty("use_Emiss").ShaderType);
            Assert.Equal(ShaderPropertyOpen.Disable, ShaderPropertyTable.GetShaderProperty("BumpScale").ShaderOpen);
            // Names missing from the table give null.
            Assert.Null(ShaderPropertyTable.GetShaderProperty("BumpOffset"));
            Assert.Null(ShaderPropertyTable.GetShaderProperty("Gloss"));
            Assert.True(ShaderPropertyTable.BelongToHaloShader("Halo/FX/Cotton"));
            Assert.False(ShaderPropertyTable.BelongToHaloShader("Standard"));
        }

        [Fact]
        public void ItemClampsFloatsAndOnlyNormalOnesToggle()
        {
            TestHost.Init();
            ShaderPropertyTable.InitShaderProperty();
            ShaderPropertyItem cutoff = new ShaderPropertyItem(ShaderPropertyTable.GetShaderProperty("Cutoff"), 0.5f);
            // 3 comes back as 1, the top of Cutoff's range.
            cutoff.Value = 3f;
            Assert.Equal(1f, (float)cutoff.Value);
            cutoff.IsOpen = true;
            // Clone copies the open state.
            Assert.True(cutoff.Clone().IsOpen);

            ShaderPropertyItem bumpScale = new ShaderPropertyItem(ShaderPropertyTable.GetShaderProperty("BumpScale"), 1f);
            // BumpScale's entry is Disable, so turning it on has no effect.
            bumpScale.IsOpen = true;
            Assert.False(bumpScale.IsOpen);
            // The base entry reads as open without being set.
            Assert.True(new ShaderPropertyItem(ShaderPropertyTable.GetShaderProperty("base"), 1).IsOpen);
        }

        [Fact]
        public void MissingFileLeavesTheTableEmpty()
        {
            string temp = TestHost.Init();
            // Init is called again on a NoAssets folder under the temp folder it returned, so the
            // table file is not found.
            TestHost.Init(Path.Combine(temp, "NoAssets"));
            ShaderPropertyTable.InitShaderProperty();
            Assert.Equal(0, ShaderPropertyTable.GetHaloGroupNums());
            Assert.Null(ShaderPropertyTable.GetShaderProperty("Cutoff"));
        }
    }
}
