/*
 * Builds the stage editor scene under a root named "CreateStage". The scene holds a camera, the
 * CreateStageModeManager, a grid whose block manager holds one block template, a palette of block
 * kinds, three action buttons, and two windows. The try window holds the export input and its
 * preview. Objects are made first and then set into each other's fields by hand. Kit.Fill runs
 * last, so it makes only the manager fields still empty, apart from five fields it is told to
 * leave null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameHost
{
	/// <summary>
	/// The CreateStage scene: the stage editor.
	/// </summary>
	public static class CreateStageScene
	{
		public static void Build()
		{
			Transform root = Kit.Obj("CreateStage", null).transform;
			Kit.Add<Camera>("UICamera", root);
			var manager = Kit.Add<CreateStageModeManager>("CreateStageModeManager", root);

			// The grid: one cell is made from the base for each place of the 14 by 17 stage.
			Transform grid = Kit.Obj("Grid", root).transform;
			var blockManager = Kit.Add<CreateBlockManager>("CreateBlockManager", grid);
			// The template gets a sprite and a collider on its own object, and a particle system
			// and a hidden bomb sprite as children.
			var blockBase = Kit.Add<CreateBlock>("BlockBase", grid, -215, 322);
			blockBase.sprite = blockBase.gameObject.AddComponent<UISprite>();
			blockBase.gameObject.AddComponent<BoxCollider>();
			blockBase.particle = Kit.Add<ParticleSystem>("Particle", blockBase.transform);
			blockBase.bombSprite = Kit.Sprite("Bomb", blockBase.transform, "ef_ball5_1");
			blockBase.bombSprite.gameObject.SetActive(false);
			blockManager.blockBase = blockBase;
			manager.blockManager = blockManager;
			manager.blockNumLabel = Kit.Label("BlockNumLabel", root, "0", 180, 370);

			// The palette: lives 1 to 9, the other kinds and the four directions.
			Transform palettes = Kit.Obj("Palettes", root, 0, -300).transform;
			for (int life = 1; life <= 9; life++)
			{
				// The x position is -200 + life * 40, so lives 1 to 9 sit from -160 to 160 on the
				// row at y 0.
				AddPalette(palettes, "PaletteLife" + life, CreateBlock.Mode.Normal, life, 1, -200 + life * 40, 0);
			}
			AddPalette(palettes, "PaletteBottomHard", CreateBlock.Mode.BottomHard, 1, 1, -200, -50);
			AddPalette(palettes, "PaletteHard", CreateBlock.Mode.Hard, 1, 1, -160, -50);
			AddPalette(palettes, "PaletteWarp", CreateBlock.Mode.Warp, 1, 1, -120, -50);
			AddPalette(palettes, "PaletteBumper", CreateBlock.Mode.Bumper, 1, 1, -80, -50);
			AddPalette(palettes, "PaletteBomb", CreateBlock.Mode.Bomb, 1, 1, -40, -50);
			string[] directions = { "Up", "Down", "Left", "Right" };
			for (int i = 0; i < directions.Length; i++)
			{
				// The direction values are i + 1, so Up is 1, Down 2, Left 3 and Right 4; these
				// sit at x 40 to 160 on the row at y -50.
				AddPalette(palettes, "Palette" + directions[i], CreateBlock.Mode.Direction, 1, i + 1, 40 + i * 40, -50);
			}
			Kit.Button("ExportButton", root, manager, "ExportStage", 150, -380);
			Kit.Button("ClearButton", root, blockManager, "Clear", 0, -380);
			Kit.Button("EndButton", root, manager, "End", -150, -380);

			// The windows: an export error, and the try window with the stage text.
			manager.errorWindow = Kit.Window("ErrorWindow", root);
			manager.errorLabel = manager.errorWindow.label;
			// The close button calls Close on the error window itself, not on the manager.
			Kit.Button("CloseButton", manager.errorWindow.window.transform, manager.errorWindow, "Close", 0, -100);
			manager.tryMessageWindow = Kit.Window("TryWindow", root);
			Transform tryBody = manager.tryMessageWindow.window.transform;
			manager.tryMessageWindow.text = "Try this stage?";
			GameObject tryButton = Kit.Button("TryButton", tryBody, manager, "SendActionTestStage", 60, -150);
			// Besides sending SendActionTestStage to the manager, the try button carries a
			// TouchMessage with NewStage as its next scene.
			tryButton.AddComponent<TouchMessage>().nextSceneName = "NewStage";
			Kit.Button("CancelButton", tryBody, manager.tryMessageWindow, "Close", -60, -150);
			manager.stageDataExport = Kit.Add<UIInput>("StageDataExport", tryBody, 0, 0);
			manager.stageDataExport.label = Kit.Label("Label", manager.stageDataExport.transform);
			var checkIllegal = manager.stageDataExport.gameObject.AddComponent<UIInputCheckIllegal>();
			// Each change of the input's text calls CheckIllegal on the component added to the
			// same object.
			manager.stageDataExport.onChange.Add(new EventDelegate(checkIllegal, "CheckIllegal"));
			var preview = Kit.Add<InputName>("StageDataPreview", tryBody, 0, -60);
			// The preview reads the same label that the export input writes to.
			preview.uiLabel = manager.stageDataExport.label;
			preview.textMesh = preview.gameObject.AddComponent<UILabel>();
			preview.gameObject.AddComponent<LabelEraseNewLine>();

			// The five named fields stay null; Fill throws for any other unset field whose type it
			// cannot make.
			Kit.Fill(manager, "levelUpManager", "levelMeter", "score", "lifeBuyButton", "starManager");
		}

		static void AddPalette(Transform parent, string name, CreateBlock.Mode mode, int life, int direction, float x, float y)
		{
			var palette = Kit.Add<Palette>(name, parent, x, y);
			// Normal palettes use "block_" plus the life, for example "block_3"; every other
			// palette uses its lowercased name, for example "palettebomb" or "paletteup".
			palette.gameObject.AddComponent<UISprite>().spriteName = mode == CreateBlock.Mode.Normal ? "block_" + life : name.ToLower();
			palette.gameObject.AddComponent<BoxCollider>();
			palette.check = Kit.Sprite("Check", palette.transform, "check");
			palette.mode = mode;
			palette.life = life;
			palette.direction = direction;
		}
	}
}
