using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using GameHost;
using Microsoft.Data.Sqlite;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh, as a new run of the program: the scripts' static state set
/// back, its own data folder, a fixed random seed and English; it fails if a script threw.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Directory.CreateDirectory(dataDir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		Environment.SetEnvironmentVariable("LC_ALL", null);
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
		Environment.SetEnvironmentVariable("GAME_TWITTER_APP", null);
		Environment.SetEnvironmentVariable("GAME_DEVICE_ID", "test-device");
		Environment.SetEnvironmentVariable("GAME_MAC_ADDRESS", null);
		NewRun();
		UnityEngine.Random.InitState(1);
	}

	/// <summary>As a new process: the objects of a run before are gone, the static fields are as
	/// a fresh process has them.</summary>
	static void NewRun()
	{
		foreach (GameObject go in Engine.AllObjects)
		{
			UnityEngine.Object.Destroy(go);
		}
		ResetStatics(typeof(Engine).Assembly);
		ResetStatics(typeof(Boot).Assembly);
		Engine.Log = TextWriter.Null;
	}

	static void ResetStatics(Assembly assembly)
	{
		foreach (Type type in assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition && !t.Name.Contains('<')))
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!field.IsLiteral && !field.IsInitOnly)
				{
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
				}
			}
			if (type.TypeInitializer != null)
			{
				// The field initializers run again, as they run once in a new process.
				var rerun = new DynamicMethod("Rerun" + type.Name, null, Type.EmptyTypes, type.Module, true);
				ILGenerator il = rerun.GetILGenerator();
				il.Emit(OpCodes.Call, type.TypeInitializer);
				il.Emit(OpCodes.Ret);
				rerun.Invoke(null, null);
			}
		}
	}

	/// <summary>Starts the game on that scene and runs its first frame.</summary>
	protected static void Start(string scene = Boot.FirstScene)
	{
		Boot.Start(scene);
		Frames(1);
	}

	/// <summary>Quits the game and starts it again on the same data, as a second run.</summary>
	protected static void Restart(string scene = Boot.FirstScene)
	{
		Engine.Quit();
		NewRun();
		Start(scene);
	}

	/// <summary>What the game logs from now on.</summary>
	protected static StringWriter CaptureLog()
	{
		var log = new StringWriter();
		Engine.Log = log;
		return log;
	}

	protected static void Frames(int count)
	{
		Engine.RunFrames(count);
	}

	protected static void Click(string name)
	{
		Assert.StartsWith("clicked", Commands.Click(name));
	}

	protected static void Send(string name, string method, string argument = null)
	{
		Assert.StartsWith("sent", Commands.Send(name, method, argument));
	}

	/// <summary>The component on the live object of that name (active ones first).</summary>
	protected static T Find<T>(string name) where T : Component
	{
		return Engine.AllObjects.Where(o => o.name == name).OrderBy(o => o.activeInHierarchy ? 0 : 1)
			.Select(o => o.GetComponent<T>()).First(c => c != null);
	}

	protected static Ball MainBall
	{
		get { return Find<Ball>("Ball"); }
	}

	/// <summary>A tap at the middle of the screen: the ball is launched.</summary>
	protected static void Launch()
	{
		Engine.Touch(240, 100);
		Frames(1);
		Engine.Release();
		Frames(1);
	}

	/// <summary>Plays as a player would: the finger keeps the paddle under the ball, a little to the
	/// side, so that the ball goes towards a block still standing.</summary>
	protected static void PlayUntil(System.Func<bool> done, int maxFrames)
	{
		for (int i = 0; i < maxFrames && !done(); i++)
		{
			Block target = UnityEngine.Object.FindObjectsOfType<Block>().FirstOrDefault(b => b.sprite.enabled && b.name != "BlockBase");
			float ballX = MainBall.transform.localPosition.x;
			float aim = target == null ? 0 : Mathf.Clamp((target.transform.localPosition.x - ballX) * 0.3f, -30, 30);
			Engine.Touch(ballX - aim + 240, 100);
			Frames(1);
		}
		Engine.Release();
	}

	/// <summary>Keeps the paddle away from the ball until it is lost.</summary>
	protected static void LoseBall()
	{
		for (int i = 0; i < 600 && NewStageModeManager.gameMode == NewStageModeManager.GameMode.Game; i++)
		{
			Engine.Touch(MainBall.transform.localPosition.x > 0 ? 20 : 460, 100);
			Frames(1);
		}
		Engine.Release();
		Frames(1);
	}

	protected static SaveData.Data Data
	{
		get { return SaveData.instance.data; }
	}

	public void Dispose()
	{
		var thrown = Engine.Exceptions.ToList();
		SqliteConnection.ClearAllPools();
		try
		{
			Directory.Delete(dataDir, true);
		}
		catch (IOException)
		{
		}
		Assert.Empty(thrown);
	}
}
