// Stand-in for the maker's Android plugin (Cross.Android.UserData): facts about the device, read
// from this machine. GAME_DEVICE_ID and GAME_MAC_ADDRESS, when set, replace the device id and the
// MAC address read from the machine; the value "none" means the device has none.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Cross.Android
{
	public static class UserData
	{
		/// <summary>The machine id (/etc/machine-id); empty when there is none.</summary>
		public static string DeviceId
		{
			get
			{
				string setting = Setting("GAME_DEVICE_ID");
				if (setting != null)
				{
					return setting;
				}
				try
				{
					return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : string.Empty;
				}
				catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
				{
					return string.Empty;
				}
			}
		}

		/// <summary>The first up, non-loopback network interface's address as AA:BB:CC:DD:EE:FF;
		/// empty when there is none.</summary>
		public static string MacAddress
		{
			get
			{
				string setting = Setting("GAME_MAC_ADDRESS");
				if (setting != null)
				{
					return setting;
				}
				try
				{
					foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
					{
						if (nic.OperationalStatus != OperationalStatus.Up || nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
						{
							continue;
						}
						byte[] bytes = nic.GetPhysicalAddress().GetAddressBytes();
						if (bytes.Length > 0)
						{
							return string.Join(":", bytes.Select(b => b.ToString("X2")));
						}
					}
				}
				catch (NetworkInformationException)
				{
				}
				return string.Empty;
			}
		}

		public static string DeviceModel { get { return RuntimeInformation.OSDescription; } }

		/// <summary>The region of the locale (LC_ALL, else LANG), e.g. "JP" for ja_JP.UTF-8; else the
		/// system's region; "US" when neither names one (C, POSIX).</summary>
		public static string CountryCode
		{
			get
			{
				string locale = Environment.GetEnvironmentVariable("LC_ALL");
				if (string.IsNullOrEmpty(locale))
				{
					locale = Environment.GetEnvironmentVariable("LANG");
				}
				string region = RegionOf(locale);
				if (region != null)
				{
					return region;
				}
				try
				{
					region = RegionInfo.CurrentRegion.TwoLetterISORegionName;
				}
				catch (ArgumentException)
				{
					region = null;
				}
				return IsRegion(region) && region != "IV" ? region.ToUpperInvariant() : "US";
			}
		}

		public static string CountryCodeSim { get { return CountryCode; } }
		public static string CountryCodeSimOrLanguage { get { return CountryCode; } }
		public static int VersionCode { get { return 1; } }
		public static string VersionName { get { return "1.0"; } }

		/// <summary>The data folder, ending with a directory separator.</summary>
		public static string SaveStorageDirectory
		{
			get
			{
				string dir = Application.persistentDataPath;
				return dir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? dir : dir + Path.DirectorySeparatorChar;
			}
		}

		/// <summary>The path of the database file in the databases folder of the data folder.</summary>
		public static string GetDatabasesDirectory(string dbName)
		{
			string dir = Path.Combine(Application.persistentDataPath, "databases");
			Directory.CreateDirectory(dir);
			return Path.Combine(dir, dbName);
		}

		/// <summary>A testing setting: null when unset, empty for "none".</summary>
		static string Setting(string name)
		{
			string value = Environment.GetEnvironmentVariable(name);
			if (value == null)
			{
				return null;
			}
			return value == "none" ? string.Empty : value;
		}

		/// <summary>"JP" from "ja_JP.UTF-8" or "ja_JP@variant"; null when the locale has no region.</summary>
		static string RegionOf(string locale)
		{
			if (string.IsNullOrEmpty(locale))
			{
				return null;
			}
			int end = locale.IndexOfAny(new[] { '.', '@' });
			if (end >= 0)
			{
				locale = locale.Substring(0, end);
			}
			int separator = locale.IndexOfAny(new[] { '_', '-' });
			if (separator < 0)
			{
				return null;
			}
			string region = locale.Substring(separator + 1);
			return IsRegion(region) ? region.ToUpperInvariant() : null;
		}

		static bool IsRegion(string code)
		{
			return code != null && code.Length == 2 && code.All(c => (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z'));
		}
	}
}
