using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sound, music, language and the device id; kept across scenes.
/// </summary>
public class MainManager : MonoBehaviour
{
	public enum SoundType
	{
		SE1,
		SE2,
		PowerUp,
		LevelUp,
		NextButton,
		BookFlip,
		StageLockOpen,
	}

	public enum BgmType
	{
		BgmMap,
		BgmNewGame,
	}

	public static MainManager instance;

	/// <summary>One sound per SoundType, in its order.</summary>
	public List<AudioSource> seList = new List<AudioSource>();
	/// <summary>One music per BgmType, in its order.</summary>
	public List<AudioSource> bgmList = new List<AudioSource>();
	/// <summary>Set in the scene: the cat features are on.</summary>
	public bool catFlag;

	void Awake()
	{
		instance = this;
		// A device with neither id nor MAC address keeps an id made once.
		if (string.IsNullOrEmpty(Utility.DeviceId))
		{
			string id = Utility.GenerateId;
			if (string.IsNullOrEmpty(id))
			{
				id = System.Guid.NewGuid().ToString("N");
				Utility.GenerateId = id;
			}
			Utility.DeviceId = id;
		}
		Global.deviceId = Utility.DeviceId;
	}

	public void PlaySound(SoundType type)
	{
		if (SaveData.instance.data.muteSEFlag)
		{
			return;
		}
		seList[(int)type].Play();
	}

	public void SetBGM(BgmType type)
	{
		for (int i = 0; i < bgmList.Count; i++)
		{
			if (i == (int)type)
			{
				bgmList[i].Play();
			}
			else
			{
				bgmList[i].Stop();
			}
		}
	}

	public bool GetLanguageIsJapanese(bool atlas = false)
	{
		return Japanese(atlas);
	}

	/// <summary>Whether the device is Japanese, for texts and for sprites ("atlas").</summary>
	public static bool Japanese(bool atlas = false)
	{
		return Utility.Japanese;
	}

	/// <summary>Sprites named "..._jp" show their other-language art when not Japanese.</summary>
	public void AllSpriteTranslationInit()
	{
		if (Japanese(true))
		{
			return;
		}
		foreach (UISprite sprite in FindObjectsOfType<UISprite>(true))
		{
			if (sprite.spriteName.EndsWith("_jp"))
			{
				sprite.spriteName = sprite.spriteName.Substring(0, sprite.spriteName.Length - 3);
			}
		}
	}

	/// <summary>Shows the information the server has for this place; the server sends none.</summary>
	public void OpenInformationDialog(int no)
	{
		Debug.Log("Information " + no + ": none");
	}

	/// <summary>Plays the rewarded video of that button.</summary>
	public void PlaySpecialAd(int no)
	{
		AdmobVideoMediationManager.instance.SetAction(() => Debug.Log("Special ad " + no + " watched"));
		AdmobVideoMediationManager.instance.Show();
	}
}
