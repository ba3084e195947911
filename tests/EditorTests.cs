/*
 * Drives the stage editor through clicks and messages sent by object name, then checks the
 * exported stage text, the StageData rows and PlayerPrefs entry it fills, the error messages, a
 * try run in NewStage, the posting request to the game server and the layout kept between visits.
 * Place chooses a palette entry and then clicks cells, so one palette choice applies to every cell
 * after it. Most tests start directly on CreateStage and run one frame before the first click; the
 * grid cells are named BlockRow_Column over 14 columns and 17 rows.
 */
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

/// <summary>
/// The stage editor: editing the grid, exporting it, trying it out and posting it.
/// </summary>
public class EditorTests : GameTest
{
	/// <summary>
	/// Looked up again on every use, so it always gives the manager of the scene loaded at that
	/// moment.
	/// </summary>
	static CreateStageModeManager Manager
	{
		get { return Find<CreateStageModeManager>("CreateStageModeManager"); }
	}

	/// <summary>
	/// The palette click must come first: the cell clicks that follow all use the choice it made,
	/// and clicking a cell again with the same choice erases it.
	/// </summary>
	static void Place(string palette, params string[] cells)
	{
		Click(palette);
		foreach (string cell in cells)
		{
			Click(cell);
		}
	}

	[Fact]
	public void ExportWritesThePlacedBlocksAsStageText()
	{
		Start();
		Click("CreateButton");
		Frames(2);
		Assert.Equal("CreateStage", Application.loadedLevelName);
		// One CreateBlock per cell of the 14 by 17 grid; the BlockBase object also carries the
		// component and is left out of the count.
		Assert.Equal(14 * 17, UnityEngine.Object.FindObjectsOfType<CreateBlock>().Count(b => b.name != "BlockBase"));

		Place("PaletteLife3", "Block0_0");
		Place("PaletteBomb", "Block1_2");
		Send("CreateStageModeManager", "ExportStage");

		// The blocks string is row-major, 14 characters a row: Block1_2 lands at index 14 × 1 + 2
		// = 16, which is why the bomb's 'B' is read there.
		string blocks = StageData.Get(0, StageData.DataOffset.Blocks);
		Assert.Equal(14 * 17, blocks.Length);
		Assert.Equal('3', blocks[0]);
		Assert.Equal('B', blocks[14 + 2]);
		// The star scores are 120 and 150 for each counted block; here only the life-3 block
		// counts, since the bomb is not counted, so both scores are for one block.
		Assert.Equal("120", StageData.Get(0, StageData.DataOffset.TwoStarScore));
		Assert.Equal("150", StageData.Get(0, StageData.DataOffset.ThreeStarScore));
		// The export text starts with the quoted width, height and the two scores, then the rows,
		// each joined by "+" and a newline: the first row is the life 3 and thirteen empty cells
		// as '0'.
		Assert.StartsWith("\"14\",\n\"17\",\n\"120\",\n\"150\",\n\"30000000000000\"+\n", Manager.stageDataExport.value);
		Assert.True(Manager.tryMessageWindow.window.activeSelf);
		// The same export text is kept in PlayerPrefs under ReadCreateStageKey.
		Assert.Equal(Manager.stageDataExport.value, PlayerPrefs.GetString(CreateStageModeManager.ReadCreateStageKey));
		Frames(1);
		// The preview label is filled one frame later, with the newlines taken out of the export
		// text.
		Assert.Equal(Manager.stageDataExport.value.Replace("\n", string.Empty), Find<UILabel>("StageDataPreview").text);
	}

	[Fact]
	public void ClicksPlaceOverwriteAndEraseCells()
	{
		Start("CreateStage");
		Frames(1);
		CreateBlock cell = Find<CreateBlock>("Block2_2");
		// Both cells get life 2; the count label shows 2 only after a frame, and only the chosen
		// palette entry shows its check mark.
		Place("PaletteLife2", "Block2_2", "Block2_3");
		Frames(1);
		Assert.Equal("2", Manager.blockNumLabel.text);
		Assert.True(Find<Palette>("PaletteLife2").check.gameObject.activeSelf);
		Assert.False(Find<Palette>("PaletteLife3").check.gameObject.activeSelf);

		// Another life overwrites, the same choice again erases.
		Place("PaletteLife3", "Block2_2");
		Assert.Equal(3, cell.life);
		// Overwriting a cell keeps the count, since the cell was already placed; only the erase
		// below lowers it.
		Assert.Equal(2, CreateBlock.blockNum);
		Click("Block2_2");
		Assert.Equal(CreateBlock.Mode.None, cell.blockmode);
		Assert.Equal(1, CreateBlock.blockNum);
		Place("PaletteLeft", "Block2_2");
		Frames(1);
		// A left arrow uses the block_arrow_2 sprite turned 90 degrees about z.
		Assert.Equal("block_arrow_2", cell.sprite.spriteName);
		Assert.Equal(new Vector3(0, 0, 90), cell.transform.eulerAngles);
		Assert.True(Find<Palette>("PaletteLeft").check.gameObject.activeSelf);

		// Clear empties every cell and the count label reads 0 after a frame.
		Send("CreateBlockManager", "Clear");
		Frames(1);
		Assert.Equal("0", Manager.blockNumLabel.text);
		Assert.Equal(CreateBlock.Mode.None, Find<CreateBlock>("Block2_3").blockmode);
	}

	[Fact]
	public void ExportChecksTheWarpsAndTheCountedBlocks()
	{
		Start("CreateStage");
		Frames(1);
		Place("PaletteWarp", "Block0_0");
		Send("CreateStageModeManager", "ExportStage");
		// A single warp is refused: the error window opens and no try window follows.
		Assert.True(Manager.errorWindow.window.activeSelf);
		Assert.Equal("Please arragng two warps.", Manager.errorLabel.text);
		Assert.False(Manager.tryMessageWindow.window.activeSelf);

		// Three warps give the second error; the click on Block0_2 after it, with the warp still
		// chosen, erases that cell and leaves the two needed.
		Place("PaletteWarp", "Block0_1", "Block0_2");
		Send("CreateStageModeManager", "ExportStage");
		Assert.Equal("You cannot arrang two more warps.", Manager.errorLabel.text);

		// Two warps and the other kinds, none of them counted.
		Click("Block0_2");
		Place("PaletteHard", "Block1_0");
		Place("PaletteBumper", "Block1_1");
		Place("PaletteBomb", "Block1_2");
		Place("PaletteUp", "Block1_3");
		Send("CreateStageModeManager", "ExportStage");
		// Hard, bumper, bomb, up and the warps are all placed, yet none counts, so the export is
		// refused for want of a counted block.
		Assert.Equal("Please arrage more than one block.", Manager.errorLabel.text);
		Assert.False(Manager.tryMessageWindow.window.activeSelf);

		Place("PaletteLife1", "Block2_0");
		Place("PaletteBottomHard", "Block2_1");
		Send("CreateStageModeManager", "ExportStage");
		Assert.True(Manager.tryMessageWindow.window.activeSelf);
		// Life 1 and bottom-hard both count: 2 × 120 = 240 and 2 × 150 = 300.
		Assert.Equal("240", StageData.Get(0, StageData.DataOffset.TwoStarScore));
		Assert.Equal("300", StageData.Get(0, StageData.DataOffset.ThreeStarScore));
		Assert.StartsWith("ww00", StageData.Get(0, StageData.DataOffset.Blocks));
		// Row 1 starts at index 14 and reads hard, bumper, bomb and up as 'h', 'b', 'B' and '↑';
		// row 0 starts with the two warps as 'w'.
		Assert.Equal("hbB↑", StageData.Get(0, StageData.DataOffset.Blocks).Substring(14, 4));
	}

	[Fact]
	public void TheExportInputDropsAmpersandsAndUnderscores()
	{
		Start("CreateStage");
		Frames(1);
		Place("PaletteLife1", "Block0_0");
		Send("CreateStageModeManager", "ExportStage");
		// Typing "a&1_b2&c" into the export input leaves "a1b2c", both in the reply and in the
		// input's label.
		Assert.Equal("StageDataExport: a1b2c", Commands.Type("StageDataExport", "a&1_b2&c"));
		Assert.Equal("a1b2c", Manager.stageDataExport.label.text);
	}

	[Fact]
	public void ATriedStageIsPostedAfterItsClear()
	{
		Start("CreateStage");
		Frames(1);
		Place("PaletteLife1", "Block8_6");
		Send("CreateStageModeManager", "ExportStage");
		string stageText = Manager.stageDataExport.value;
		Click("TryButton");
		Frames(2);
		Assert.Equal("NewStage", Application.loadedLevelName);
		// The try loads NewStage with TryFlag set, "Test" as the stage label and the one placed
		// block.
		Assert.True(NewStageModeManager.TryFlag);
		Assert.Equal("Test", Find<UILabel>("StageNoLabel").text);
		// Five chance points are left at the start of the try; the test then lowers them to 4 to
		// see the point that posting gives back.
		Assert.Equal(5, Data.chancePoint);
		Assert.Equal(1, Find<BlockManager>("BlockManager").numBlock);

		Data.chancePoint = 4;
		Launch();
		PlayUntil(() => NewStageModeManager.gameMode != NewStageModeManager.GameMode.Game, 5000);
		Frames(300);
		var manager = Find<NewStageModeManager>("NewStageModeManager");
		Assert.Equal("CLEAR", manager.resultLabel2.text);
		Assert.True(manager.stagedataWindow.window.activeSelf);
		// A cleared try saves no stars.
		Assert.Empty(Data.stageStars);

		Click("PostingButton");
		Assert.False(manager.stagedataWindow.window.activeSelf);
		// The last insertPostingStage request carries the exported text unchanged as stage_data,
		// and the server keeps it as the latest posted stage.
		GameServer.Request posted = GameServer.Requests.Last(r => r.Path == "insertPostingStage");
		Assert.Equal(stageText, posted.Parameters["stage_data"]);
		Assert.Equal(stageText, GameServer.LatestPostedStage.StageData);
		Assert.Equal(5, Data.chancePoint);
		// Posting gives back one chance point, 4 to 5, and counts one stage created today.
		Assert.Equal(1, Data.stageCreateDaily);

		// Back in the editor the grid is empty again.
		Click("BackButton");
		Frames(2);
		Assert.Equal("CreateStage", Application.loadedLevelName);
		Assert.Equal(0, CreateBlock.blockNum);
	}

	[Fact]
	public void PostingGivesALifeOnlyUnderTheDailyLimit()
	{
		Start("NewStage");
		var manager = Find<NewStageModeManager>("NewStageModeManager");
		// With the daily count already at the limit, posting gives no life and does not raise the
		// count.
		Data.stageCreateDaily = DiamondShop.CreatesStageAddHaertNum;
		int lives = Data.chancePoint;
		manager.SendMessage("PostingStage");
		Assert.Equal(lives, Data.chancePoint);
		Assert.Equal(DiamondShop.CreatesStageAddHaertNum, Data.stageCreateDaily);
	}

	[Fact]
	public void AGameOverInATryReturnsToTheEditor()
	{
		Start("CreateStage");
		Frames(1);
		// A life-9 block is used so the stage is not cleared before the lives run out.
		Place("PaletteLife9", "Block0_0");
		Send("CreateStageModeManager", "ExportStage");
		Click("TryButton");
		Frames(2);
		// Each round launches the ball, loses it and taps to go on, using up the three lives.
		for (int life = 0; life < 3; life++)
		{
			Launch();
			LoseBall();
			Engine.Touch(240, 100);
			Frames(1);
			Engine.Release();
			Frames(2);
		}
		Frames(60);
		var manager = Find<NewStageModeManager>("NewStageModeManager");
		Assert.Equal("GAMEOVER", manager.resultLabel2.text);
		// After a game over in a try, the result window's back button leads to CreateStage.
		Assert.Equal("CreateStage", manager.createResultWindowBackButton.nextSceneName);
		Click("BackButton");
		Frames(2);
		Assert.Equal("CreateStage", Application.loadedLevelName);
		// StageData still holds the exported layout, life 9 in the first cell.
		Assert.Equal('9', StageData.Get(0, StageData.DataOffset.Blocks)[0]);
	}

	[Fact]
	public void EndKeepsTheLayoutForTheNextVisit()
	{
		Start("CreateStage");
		Frames(1);
		Place("PaletteLife1", "Block0_0");
		Place("PaletteHard", "Block3_3");
		// After an export the scores still count only the blocks that break.
		Send("CreateStageModeManager", "ExportStage");
		Frames(1);
		// Cancel closes the window opened by the export before End is clicked.
		Click("CancelButton");
		Click("EndButton");
		Frames(2);
		Assert.Equal("StageSelect000", Application.loadedLevelName);
		// The static createStageData keeps the export text after leaving the editor; its scores
		// count only the life-1 block, not the hard one.
		Assert.StartsWith("\"14\",\n\"17\",\n\"120\",\n\"150\",\n", CreateStageModeManager.createStageData);
		Click("CreateButton");
		Frames(2);
		Assert.Equal(CreateBlock.Mode.Hard, Find<CreateBlock>("Block3_3").blockmode);
		// The block count, unlike the scores, includes the hard block: both placed cells give 2.
		Assert.Equal(2, CreateBlock.blockNum);

		// Loading the layout again keeps the same cells in the grid.
		var grid = Find<CreateBlockManager>("CreateBlockManager");
		CreateBlock cell = grid.blocks[3, 3];
		// Loading the layout again reuses the cell objects already in the grid instead of making
		// new ones, and keeps them active with their modes.
		grid.StartCreate();
		Assert.Same(cell, grid.blocks[3, 3]);
		Assert.True(cell.gameObject.activeInHierarchy);
		Assert.Equal(CreateBlock.Mode.Hard, cell.blockmode);
	}
}
