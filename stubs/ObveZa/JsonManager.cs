// Stand-in for the maker's network library (ObveZa.MonoBehaviour.WWW.Json): a request to the game
// server made from a URL and name/value pairs; Start sends it to the in-process server stand-in
// (GameServer).
using System;
using System.Collections.Generic;
using System.IO;

namespace ObveZa.MonoBehaviour.WWW.Json
{
	public static class JsonManager
	{
		/// <summary>A request to url with the parameters given as name, value, name, value...</summary>
		public static JsonOperation Create(string url, params string[] nameValuePairs)
		{
			return new JsonOperation(url, nameValuePairs ?? new string[0]);
		}
	}

	public class JsonOperation
	{
		readonly string url;
		readonly Dictionary<string, string> parameters = new Dictionary<string, string>();

		internal JsonOperation(string url, string[] nameValuePairs)
		{
			this.url = url;
			for (int i = 0; i < nameValuePairs.Length; i += 2)
			{
				parameters[nameValuePairs[i]] = i + 1 < nameValuePairs.Length ? nameValuePairs[i + 1] : string.Empty;
			}
		}

		/// <summary>Sends the request; a failure is logged, as the game does not wait for it.</summary>
		public void Start()
		{
			try
			{
				GameServer.Handle(url, parameters);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is System.Text.Json.JsonException)
			{
				UnityEngine.Debug.LogWarning("[network] request to " + url + " failed: " + e.Message);
			}
		}
	}
}
