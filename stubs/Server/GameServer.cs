// Stand-in for the game's web server, run in-process (the real server is not rebuilt): it logs
// and records every request and answers JSON text. It counts each device's tweet reports per type
// ("tweet"), stores posted stages ("insertPostingStage") and adds their likes
// ("updatePostingStage"); every other path answers {"result":"ok"}. Posted stages, tweet counts
// and likes are kept in server.json in the data folder, so a later run sees them.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public static class GameServer
{
	public class Request
	{
		public Request(string path, Dictionary<string, string> parameters)
		{
			Path = path;
			Parameters = parameters;
		}

		/// <summary>The last segment of the URL, e.g. insertUserAction.</summary>
		public string Path { get; private set; }
		public Dictionary<string, string> Parameters { get; private set; }
	}

	public class PostedStage
	{
		public int Id { get; set; }
		public string DeviceId { get; set; }
		public string StageData { get; set; }
		public int Likes { get; set; }
	}

	/// <summary>What is kept in server.json.</summary>
	class Store
	{
		public List<PostedStage> Stages { get; set; } = new List<PostedStage>();
		/// <summary>Tweet reports: device id, then tweet type, then count.</summary>
		public Dictionary<string, Dictionary<string, int>> TweetCounts { get; set; } = new Dictionary<string, Dictionary<string, int>>();
	}

	/// <summary>Every request handled in this run, oldest first.</summary>
	public static readonly List<Request> Requests = new List<Request>();

	static Store store;
	static string storePath;

	/// <summary>The stage posted last; null when none has been posted.</summary>
	public static PostedStage LatestPostedStage
	{
		get
		{
			var stages = Data.Stages;
			return stages.Count == 0 ? null : stages.OrderBy(s => s.Id).Last();
		}
	}

	/// <summary>Handles one request and returns the answer as JSON text.</summary>
	public static string Handle(string url, IDictionary<string, string> parameters)
	{
		var copy = parameters == null ? new Dictionary<string, string>() : new Dictionary<string, string>(parameters);
		string path = PathOf(url);
		Debug.Log("[server] " + path + string.Concat(copy.Select(p => " " + p.Key + "=" + OneLine(p.Value))));
		Requests.Add(new Request(path, copy));

		switch (path)
		{
			case "tweet": return Tweet(Get(copy, "device_id"), Get(copy, "type"));
			case "insertPostingStage": return InsertPostingStage(Get(copy, "device_id"), Get(copy, "stage_data"));
			case "updatePostingStage": return UpdatePostingStage(Get(copy, "psId"), Get(copy, "good"));
			default: return Answer("result", "ok");
		}
	}

	static string Tweet(string deviceId, string type)
	{
		Dictionary<string, int> counts;
		if (!Data.TweetCounts.TryGetValue(deviceId, out counts))
		{
			counts = new Dictionary<string, int>();
			Data.TweetCounts[deviceId] = counts;
		}
		int count;
		counts.TryGetValue(type, out count);
		count++;
		counts[type] = count;
		Save();
		return Answer("count", count);
	}

	static string InsertPostingStage(string deviceId, string stageData)
	{
		var stages = Data.Stages;
		var stage = new PostedStage
		{
			Id = stages.Count == 0 ? 1 : stages.Max(s => s.Id) + 1,
			DeviceId = deviceId,
			StageData = stageData,
		};
		stages.Add(stage);
		Save();
		return Answer("id", stage.Id);
	}

	static string UpdatePostingStage(string psId, string good)
	{
		int id;
		PostedStage stage = int.TryParse(psId, out id) ? Data.Stages.FirstOrDefault(s => s.Id == id) : null;
		if (stage == null)
		{
			return JsonSerializer.Serialize(new Dictionary<string, string> { { "result", "error" }, { "message", "no posted stage " + psId } });
		}
		int likes;
		if (int.TryParse(good, out likes) && likes != 0)
		{
			stage.Likes += likes;
			Save();
		}
		return Answer("result", "ok");
	}

	static Store Data
	{
		get
		{
			string path = Path.Combine(Application.persistentDataPath, "server.json");
			if (store == null || path != storePath)
			{
				store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : null;
				store = store ?? new Store();
				store.Stages = store.Stages ?? new List<PostedStage>();
				store.TweetCounts = store.TweetCounts ?? new Dictionary<string, Dictionary<string, int>>();
				storePath = path;
			}
			return store;
		}
	}

	static void Save()
	{
		File.WriteAllText(storePath, JsonSerializer.Serialize(store, new JsonSerializerOptions { WriteIndented = true }));
	}

	static string Answer(string name, object value)
	{
		return JsonSerializer.Serialize(new Dictionary<string, object> { { name, value } });
	}

	static string Get(Dictionary<string, string> parameters, string name)
	{
		string value;
		return parameters.TryGetValue(name, out value) && value != null ? value : string.Empty;
	}

	/// <summary>The last segment of the URL, without a query.</summary>
	static string PathOf(string url)
	{
		string path = url ?? string.Empty;
		int query = path.IndexOfAny(new[] { '?', '#' });
		if (query >= 0)
		{
			path = path.Substring(0, query);
		}
		path = path.TrimEnd('/');
		return path.Substring(path.LastIndexOf('/') + 1);
	}

	static string OneLine(string value)
	{
		return (value ?? string.Empty).Replace("\r", "\\r").Replace("\n", "\\n");
	}
}
