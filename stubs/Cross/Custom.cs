// Stand-in for the maker's plugin library (Cross): its small wrappers around Unity's Destroy and
// around creating a file.
using System;
using System.IO;

namespace Cross
{
	public static class GameObjectCustom
	{
		public static void Destroy(UnityEngine.GameObject gameObject)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public static class FileCustom
	{
		/// <summary>Creates (or empties) the file, making its folder first; null when it cannot be
		/// created.</summary>
		public static FileStream Create(string path)
		{
			try
			{
				string dir = Path.GetDirectoryName(Path.GetFullPath(path));
				if (!string.IsNullOrEmpty(dir))
				{
					Directory.CreateDirectory(dir);
				}
				return File.Create(path);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
			{
				UnityEngine.Debug.LogWarning("FileCustom.Create failed for " + path + ": " + e.Message);
				return null;
			}
		}
	}
}
