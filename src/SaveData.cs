using System;
using System.Collections.Generic;
using UnityEngine;
using ORMAccessMst;

/// <summary>
/// The player's saved data, kept across scenes; stored as JSON in PlayerPrefs. Each frame it counts
/// down the life refill and the play-lock timer.
/// </summary>
public class SaveData : MonoBehaviour
{
	public enum PlayUnlockType
	{
		Star,
		Stroke,
		Time,
		Diamond,
		Ticket,
	}

	[Serializable]
	public class Data
	{
		public int chancePoint = MaxChancePoint;
		public int diamondPoint;
		public int coinNum = 100;
		public int level = 1;
		/// <summary>The normal world's stars per stage.</summary>
		public List<int> stageStars = new List<int>();
		/// <summary>The other worlds' stars per stage, by the name of their WorldManager.Mode.</summary>
		public Dictionary<string, List<int>> worldStageStars = new Dictionary<string, List<int>>();
		public float addChanceTimer;
		public int lazerItem;
		public int barrierItem;
		public int bigItem;
		public int hammerPoint;
		public int itemPack;
		public int continuePoint;
		public int eventContinueTicket;
		public int playLockStage = FirstPlayLockStage;
		public float playLockTimer = -1f;
		public int battleNum;
		public int unlockBattle;
		public int loginTotal;
		public int newUser = 1;
		public int catCapacityCurrent = 10;
		public int unityAdsHeartNum;
		public int unityAdsDaily;
		public int stageCreateDaily;
		public string dailyDate = string.Empty;
		public bool muteSEFlag;
		public string user_id = string.Empty;
	}

	/// <summary>Lives refill one at a time up to this count.</summary>
	public const int MaxChancePoint = 5;
	/// <summary>Seconds for one life to refill.</summary>
	public const float ChanceRecoverSeconds = 30 * 60;
	/// <summary>The first stage behind the play lock: its 15-stage blocks pass stage 35, where
	/// the block is 25 stages (5, 20, 35, 60).</summary>
	public const int FirstPlayLockStage = 5;
	/// <summary>Seconds before the time unlock opens the lock.</summary>
	public const float PlayLockSeconds = 60 * 60;
	private const string SaveKey = "SaveData";

	public static SaveData instance;
	public Data data;
	public ORMAccess oRMAccess;
	public Mst_Level currentLevel;
	public Mst_Level nextLevel;
	public bool levelMax;
	public bool playLockFlag;
	public bool playUnlockFlag;

	void Awake()
	{
		instance = this;
		Load();
		data.loginTotal++;
		Save();
		oRMAccess = new ORMAccess();
		LoadLevel();
	}

	void Update()
	{
		ResetDaily();
		if (data.chancePoint < MaxChancePoint)
		{
			if (data.addChanceTimer <= 0f)
			{
				data.addChanceTimer = ChanceRecoverSeconds;
			}
			data.addChanceTimer -= Time.deltaTime;
			if (data.addChanceTimer <= 0f)
			{
				data.chancePoint++;
				data.addChanceTimer = data.chancePoint < MaxChancePoint ? ChanceRecoverSeconds : 0f;
				Save();
			}
		}
		else
		{
			data.addChanceTimer = 0f;
		}

		if (data.playLockTimer > 0f)
		{
			data.playLockTimer = Mathf.Max(0f, data.playLockTimer - Time.deltaTime);
		}
	}

	void OnApplicationQuit()
	{
		Save();
	}

	/// <summary>The daily counts start again on a new day.</summary>
	void ResetDaily()
	{
		string today = DateTime.Now.ToString("yyyyMMdd");
		if (data.dailyDate != today)
		{
			data.dailyDate = today;
			data.unityAdsDaily = 0;
			data.stageCreateDaily = 0;
		}
	}

	public void Save()
	{
		PlayerPrefs.SetString(SaveKey, LitJson.JsonMapper.ToJson(data));
		PlayerPrefs.Save();
	}

	public void Load()
	{
		string json = PlayerPrefs.GetString(SaveKey, string.Empty);
		data = string.IsNullOrEmpty(json) ? new Data() : LitJson.JsonMapper.ToObject<Data>(json);
	}

	/// <summary>Looks up this level's and the next level's rows of the level table.</summary>
	public void LoadLevel()
	{
		currentLevel = Mst_Level.Find(data.level);
		nextLevel = Mst_Level.Find(data.level + 1);
		levelMax = nextLevel == null;
	}

	/// <summary>Stages the lock moves on by from this lock stage.</summary>
	public static int PlayLockBlockSize(int playLockStage)
	{
		return playLockStage == 35 ? 25 : 15;
	}

	/// <summary>First stage of the block before the lock.</summary>
	public int CheckPlayLockStageMinNum()
	{
		int min = 1;
		for (int lockStage = FirstPlayLockStage; lockStage < data.playLockStage; lockStage += PlayLockBlockSize(lockStage))
		{
			min = lockStage;
		}
		return min;
	}

	/// <summary>Number of stages in the block before the lock.</summary>
	public int CheckPlayLockStageMaxNum()
	{
		return data.playLockStage - CheckPlayLockStageMinNum();
	}

	/// <summary>Stars earned on the stages of the block before the lock.</summary>
	public int CalcPlayLockStageStarNum()
	{
		int total = 0;
		for (int stage = CheckPlayLockStageMinNum(); stage < data.playLockStage && stage <= data.stageStars.Count; stage++)
		{
			total += data.stageStars[stage - 1];
		}
		return total;
	}

	/// <summary>Two stars a stage of the block open the lock.</summary>
	public int CalcNeedPlayLockStageStarNum()
	{
		return CheckPlayLockStageMaxNum() * 2;
	}

	public float GetPlayLockTime()
	{
		return PlayLockSeconds;
	}

	/// <summary>Frees the next block of stages.</summary>
	public void AddPlayLockStage(PlayUnlockType type)
	{
		data.playLockStage += PlayLockBlockSize(data.playLockStage);
		data.playLockTimer = -1f;
		playUnlockFlag = true;
		if (type == PlayUnlockType.Stroke)
		{
			data.unlockBattle++;
		}
		Save();
	}
}
