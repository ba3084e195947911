using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Which world is played, which stage and map page are chosen, and the stars earned per stage in
/// each world.
/// </summary>
public static class WorldManager
{
	public enum Mode
	{
		Normal,
		Difficult,
		Event1,
		Saturday_Sunday,
		Monday,
		Tuesday,
		Wednesday,
		Thursday,
		Friday,
		World = Normal,
	}

	public static Mode worldMode = Mode.Normal;
	private static Mode prevWorldMode = Mode.Normal;
	private static int stageNumber = 1;
	private static int worldNumber = -1;

	public static void SetWorld(Mode mode)
	{
		prevWorldMode = worldMode;
		worldMode = mode;
	}

	public static void SetPrevWorld()
	{
		worldMode = prevWorldMode;
	}

	/// <summary>The chosen stage, from 1.</summary>
	public static int GetStageNumber()
	{
		return stageNumber;
	}

	public static void SetStageNumber(int number)
	{
		stageNumber = number;
	}

	/// <summary>The map page shown; -1 until one is chosen.</summary>
	public static int GetWorldNumber()
	{
		return worldNumber;
	}

	public static void SetWorldNumber(int number)
	{
		worldNumber = number;
	}

	/// <summary>The stage number as the server counts it: each world has its own thousand.</summary>
	public static int GetStageNumberAsServer()
	{
		return (int)worldMode * 1000 + stageNumber;
	}

	/// <summary>The stars of the world played: the normal world's are data.stageStars.</summary>
	public static List<int> GetStageStars()
	{
		SaveData.Data data = SaveData.instance.data;
		if (worldMode == Mode.Normal)
		{
			return data.stageStars;
		}
		string key = worldMode.ToString();
		if (!data.worldStageStars.ContainsKey(key))
		{
			data.worldStageStars[key] = new List<int>();
		}
		return data.worldStageStars[key];
	}

	public static int GetStageStarsCount()
	{
		return GetStageStars().Count;
	}

	public static int GetStageTotal()
	{
		return StageData.StageTotal;
	}

	/// <summary>Stores the rebuilt star list of the world played and saves it.</summary>
	public static void SaveStarData(List<int> stageStars, int stageNumber, int starTotal)
	{
		if (worldMode == Mode.Normal)
		{
			SaveData.instance.data.stageStars = stageStars;
		}
		else
		{
			SaveData.instance.data.worldStageStars[worldMode.ToString()] = stageStars;
		}
		SaveData.instance.Save();
	}

	/// <summary>Stars earned on the stages of the map page shown.</summary>
	public static int getStageStarsNum()
	{
		int stageMax = StageMapManager.CurrentStageMap.stageMax;
		List<int> stars = GetStageStars();
		int total = 0;
		for (int i = worldNumber * stageMax; i < (worldNumber + 1) * stageMax && i < stars.Count; i++)
		{
			if (i >= 0)
			{
				total += stars[i];
			}
		}
		return total;
	}

	/// <summary>Stars earned on all stages of every world.</summary>
	public static int getStageStarsNumAll()
	{
		SaveData.Data data = SaveData.instance.data;
		int total = data.stageStars.Sum();
		foreach (List<int> stars in data.worldStageStars.Values)
		{
			total += stars.Sum();
		}
		return total;
	}
}
