// Stand-in for the maker's analytics plugins (Cross.Android.Analytics and GrowthPush): events are
// written to the log instead of being sent.
using UnityEngine;

namespace Cross.Android.Analytics
{
	public class AnalyticsButton : UnityEngine.MonoBehaviour
	{
		public string category;
		public string action;
		public string label;

		void OnClick()
		{
			AnalyticsManager.SendEvent(category, action, label);
		}
	}

	public static class AnalyticsManager
	{
		public static void SendEvent(string category, string action, string label)
		{
			Debug.Log("[analytics] category=" + category + " action=" + action + " label=" + label);
		}
	}
}

public static class GrowthPush
{
	public static void TrackEvent(string name)
	{
		Debug.Log("[growthpush] " + name);
	}
}
