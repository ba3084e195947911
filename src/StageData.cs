/// <summary>
/// The stages: the built-in ones, written in the stage editor's export format (width, height, the
/// two-star and three-star scores, then the block rows), the stage being tried out in the editor,
/// and the user stage being played.
/// </summary>
public static class StageData
{
	public enum DataOffset
	{
		numX,
		numY,
		TwoStarScore,
		ThreeStarScore,
		Blocks,
		Total,
	}

	public static bool EndlessEventFlag;
	public static bool EventTicketFlag;
	public static bool NotUpdateFlag;
	public static bool OldMapEventFlag;
	public static bool OldMapFlag;

	private static string[] tryStageData;
	private static string[] createStageData;

	/// <summary>Block characters: 0 empty, 1-9 a block with that life, u bottom-hard, h hard, w warp
	/// (in pairs), b bumper, B bomb, ↑ ↓ ← → direction arrows.</summary>
	private static readonly string[] stageData =
	{
		// Stage 1
		"14",
		"17",
		"720",
		"900",
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00001111110000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000",
		// Stage 2
		"14",
		"17",
		"3240",
		"4050",
		"00000000000000"+
		"00000000000000"+
		"00123456789000"+
		"00000000000000"+
		"00111111111100"+
		"000uuuuuuuu000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000",
		// Stage 3
		"14",
		"17",
		"1920",
		"2400",
		"00000000000000"+
		"00000000000000"+
		"000h000000h000"+
		"00222222222200"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00003333330000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000",
		// Stage 4
		"14",
		"17",
		"2400",
		"3000",
		"000→000000↓000"+
		"w000000000000w"+
		"00000000000000"+
		"00000000000000"+
		"00111111111100"+
		"00000000000000"+
		"00000000000000"+
		"00222222222200"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000",
		// Stage 5
		"14",
		"17",
		"5520",
		"6900",
		"00000000000000"+
		"00000000000000"+
		"00111111111100"+
		"001B11111B1100"+
		"00111111111100"+
		"00222B22B22200"+
		"00222222222200"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000",
		// Stage 6
		"14",
		"17",
		"3360",
		"4200",
		"0000↓00000←000"+
		"00000000000000"+
		"00000000000000"+
		"00112233221100"+
		"00B1111111B100"+
		"w000000000000w"+
		"000↓0000000000"+
		"00333333333300"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000",
		// Stage 7
		"14",
		"17",
		"3360",
		"4200",
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00333333333300"+
		"00222B22B22200"+
		"00111111111100"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000",
		// Stage 8
		"14",
		"17",
		"3360",
		"4200",
		"00000000000000"+
		"00000000000000"+
		"00111111111100"+
		"00uuuuuuuuuu00"+
		"00000000000000"+
		"w000000000000w"+
		"00000000000000"+
		"00022222222000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000",
		// Stage 9
		"14",
		"17",
		"4560",
		"5700",
		"00000000000000"+
		"0↓0000000000↓0"+
		"00000000000000"+
		"00333333333300"+
		"002B222222B200"+
		"00111111111100"+
		"00000000000000"+
		"00111111111100"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000"+
		"00000000000000",

	};

	public static int StageTotal
	{
		get { return stageData.Length / (int)DataOffset.Total; }
	}

	/// <summary>A field of a stage: the try stage in the editor's test play, the user stage while one
	/// is played, else the built-in stage of that index.</summary>
	public static string Get(int stageIndex, DataOffset offset)
	{
		if (NewStageModeManager.TryFlag)
		{
			return (tryStageData ?? Parse(EmptyStage))[(int)offset];
		}
		if (NewStageModeManager.CreateFlag)
		{
			return createStageData[(int)offset];
		}
		return stageData[stageIndex * (int)DataOffset.Total + (int)offset];
	}

	public static void SetTryStageData(string text)
	{
		tryStageData = Parse(text);
	}

	public static void SetCreateStageData(string text)
	{
		createStageData = Parse(text);
	}

	public static void ClearTryStageData()
	{
		tryStageData = null;
	}

	/// <summary>An empty 14 by 17 grid in the export format.</summary>
	private static string EmptyStage
	{
		get { return "\"14\",\n\"17\",\n\"0\",\n\"0\",\n\"" + new string('0', 14 * 17) + "\",\n"; }
	}

	/// <summary>Splits export text into its fields, as UserStage.Init does.</summary>
	private static string[] Parse(string text)
	{
		return text.Replace("\n", string.Empty).Replace("+", string.Empty).Replace("\"", string.Empty).Split(',');
	}
}
