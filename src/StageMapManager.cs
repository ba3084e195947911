using UnityEngine;

/// <summary>
/// The stage map under the stage-select screen: its page size, the page turn when the world or the
/// page changes, and the move on to the next stage after a first clear.
/// </summary>
public class StageMapManager : MonoBehaviour
{
	public enum Mode
	{
		Normal,
		Difficult,
	}

	/// <summary>Stages on one map page, and how many map scenes the pages cycle through.</summary>
	public class StageMap
	{
		public int stageMax;
		public int mapMax;
	}

	private static readonly StageMap[] stageMaps =
	{
		new StageMap { stageMax = 3, mapMax = 1 },
		new StageMap { stageMax = 3, mapMax = 2 },
	};

	/// <summary>Frames the page turn and the move to the next stage take.</summary>
	private const int MotionFrames = 30;

	public static Mode CurrentMode = Mode.Normal;
	public static bool autoNextStageOpen;
	public static StageSelectManager stageSelectManager;

	private bool shown;
	private WorldManager.Mode shownMode;
	private int shownWorld;
	private int motionFrame;

	public static StageMap CurrentStageMap
	{
		get { return stageMaps[(int)CurrentMode]; }
	}

	/// <summary>After the stage select opens, the map moves on to the next stage and opens its ready
	/// window.</summary>
	public static void SetNextStageMotion()
	{
		autoNextStageOpen = true;
	}

	void Update()
	{
		// The stage in view stays among the stages that exist: with every stage cleared, the last.
		if (WorldManager.GetStageNumber() > WorldManager.GetStageTotal())
		{
			WorldManager.SetStageNumber(WorldManager.GetStageTotal());
		}
		if (!shown)
		{
			shown = true;
			shownMode = WorldManager.worldMode;
			shownWorld = WorldManager.GetWorldNumber();
		}
		if (WorldManager.worldMode != shownMode || WorldManager.GetWorldNumber() != shownWorld)
		{
			// The page turns, then the map opens on the new page with its first stage in view.
			if (++motionFrame >= MotionFrames)
			{
				if (WorldManager.GetWorldNumber() != shownWorld)
				{
					WorldManager.SetStageNumber(WorldManager.GetWorldNumber() * CurrentStageMap.stageMax + 1);
				}
				SceneManager2.instance.Load(Application.loadedLevelName);
			}
			return;
		}
		if (autoNextStageOpen && stageSelectManager != null && ++motionFrame >= MotionFrames)
		{
			autoNextStageOpen = false;
			motionFrame = 0;
			stageSelectManager.SendMessage("SetNextStageReadyWindow");
		}
	}
}
