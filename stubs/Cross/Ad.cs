// Stand-in for the maker's ad plugins: the interstitial (Cross.Android.Ad.AdController) and the
// banner (BannerController), where no ad is ever shown, and the rewarded video managers
// (AdmobVideoMediationManager, UnityAdsManager), where the video counts as watched on the next
// frame.
using System;
using UnityEngine;

namespace Cross.Android.Ad
{
	public class AdController : UnityEngine.MonoBehaviour
	{
		public void Load()
		{
			Debug.Log("[ad] interstitial load: there is no ad");
		}

		/// <summary>There is no ad to show, so onClosed is called at once with false.</summary>
		public void Show(Action<bool> onClosed)
		{
			Debug.Log("[ad] interstitial show: there is no ad");
			if (onClosed != null)
			{
				onClosed(false);
			}
		}
	}

	public class BannerController
	{
		public void Play()
		{
			Debug.Log("[ad] banner shown");
		}

		public void Close()
		{
			Debug.Log("[ad] banner closed");
		}
	}
}

public class AdmobVideoMediationManager
{
	public static readonly AdmobVideoMediationManager instance = new AdmobVideoMediationManager();

	Action action;

	/// <summary>The reward to run once the video has been watched.</summary>
	public void SetAction(Action action)
	{
		this.action = action;
	}

	/// <summary>Plays the video: it has been watched by the next frame, which runs the reward.</summary>
	public void Show()
	{
		Debug.Log("[ad] rewarded video playing");
		new GameObject("RewardedVideo").AddComponent<RewardedVideo>().reward = action;
	}

	class RewardedVideo : MonoBehaviour
	{
		public Action reward;

		void Update()
		{
			Debug.Log("[ad] rewarded video watched");
			Destroy(gameObject);
			if (reward != null)
			{
				reward();
			}
		}
	}
}

public static class UnityAdsManager
{
	/// <summary>Seconds the game waits for a video before giving up.</summary>
	public static float TimeLimit = 10f;
}
