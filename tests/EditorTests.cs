using Xunit;

public class EditorTests : GameTest
{
	[Fact]
	public void ExportWritesThePlacedBlocksAsStageText()
	{
		Start("CreateStage");
		Click("PaletteLife3");
		Click("Block0_0");
		Click("PaletteBomb");
		Click("Block1_2");
		Send("CreateStageModeManager", "ExportStage");

		string blocks = StageData.Get(0, StageData.DataOffset.Blocks);
		Assert.Equal(14 * 17, blocks.Length);
		Assert.Equal('3', blocks[0]);
		Assert.Equal('B', blocks[14 + 2]);
		Assert.Equal("120", StageData.Get(0, StageData.DataOffset.TwoStarScore));
		Assert.Equal("150", StageData.Get(0, StageData.DataOffset.ThreeStarScore));
	}
}
