/*
 * Static helpers for device information, mostly thin getters over Cross.Android.UserData. It also
 * adds persistence. GenerateId keeps an ID in a text file under SaveStorageDirectory. DeviceId
 * falls back from the platform device ID to the MAC address and then to a value saved in
 * PlayerPrefs. Japanese is derived from the country code.
 */
using UnityEngine;
using Cross;

/// <summary>
/// ユーティリティクラス.
/// </summary>
public static class Utility
{
	#region プロパティ
	/// <summary>
	/// 端末とは無関係に不変なデバイスIDを保存するときに使うキー.
	/// </summary>
	private const string DeviceIdKey = "Utility.DeviceIdKey";

	/// <summary>
	/// 独自の一意IDを生成して保持しておくファイル名.
	/// </summary>
	private const string GenerateIdFile = "GenerateId.txt";

	/// <summary>
	/// This holds the last value the GenerateId getter read; the setter writes only the file and
	/// does not update it.
	/// </summary>
	private static string generateId = string.Empty;					/// 独自の一意ID
	#endregion

	#region プロパティ
	/// <summary>
	/// 日本語か.
	/// </summary>
	public static bool Japanese
	{
		get
		{
			// The code is lowered before comparing, so "JP" and "jp" both count; every other code
			// returns false.
			return Utility.CountryCode.ToLower() == "jp";
		}
	}

	/// <summary>
	/// 広告ID.
	/// </summary>
	public static string AdvertisingId
	{
		get
		{
			return Cross.Android.UserData.DeviceModel;
		}
	}
	
	/// <summary>
	/// 独自の一意ID.
	/// </summary>
	public static string GenerateId
	{
		get
		{
			// The directory and file name are joined with no separator added, so
			// SaveStorageDirectory must end with one.
			string filePath = Utility.SaveStorageDirectory + Utility.GenerateIdFile;
			Debug.Log("GenerateId Read : " + filePath);


			// 保存ファイルが存在しているか
			if ( System.IO.File.Exists (filePath) == true)
			{
				// Every get rereads the whole file. A missing file returns null, while an empty
				// file returns "".
				using (System.IO.StreamReader sr = new System.IO.StreamReader (filePath)) 
				{
					Utility.generateId = sr.ReadToEnd ();
					
					// Close
					sr.Close ();
				}

				return Utility.generateId;
			}
			
			// ないよ
			return null;
		}
		set
		{
			// Null is stored as an empty file, so a later get returns "" rather than null.
			if (value == null) 
			{
				value = string.Empty;
			}

			// The file is created with FileCustom.Create, closed and then overwritten; if Create
			// returns null, nothing is written.
			string filePath = Utility.SaveStorageDirectory + Utility.GenerateIdFile;
			Debug.Log("GenerateId Write : " + filePath);

			// ファイルの作成
			System.IO.FileStream fileStream = Cross.FileCustom.Create(filePath);
			
			// 作成できた場合
			if( fileStream != null )
			{
				// Closeして
				fileStream.Close();
				
				// 上書きで書き込む
				using( System.IO.StreamWriter sw = new System.IO.StreamWriter(filePath, false) )
				{
					for (int i = 0, max = value.Length; i < max; i++) 
					{
						// 一文字ずつ書き込む
						sw.Write (value [i]);
					}
					
					// Close
					sw.Close();
				}
			}			
		}
	}
	
	/// <summary>
	/// デバイスID.
	/// </summary>
	public static string DeviceId
	{
		get
		{
			// The sources are tried in order: device ID, then MAC address, then the PlayerPrefs
			// value; the result is "" when all are empty.
			string deviceId = string.Empty;

			// 端末のデバイスID
			deviceId = Cross.Android.UserData.DeviceId;

			// 取得できた場合
			if( string.IsNullOrEmpty(deviceId) == false )
			{
				return deviceId;
			}

			// MACアドレス
			deviceId = Cross.Android.UserData.MacAddress;

			// 取得できた場合
			if( string.IsNullOrEmpty(deviceId) == false )
			{
				return deviceId;
			}

			// 保存済みのID
			deviceId = PlayerPrefs.GetString(DeviceIdKey, string.Empty);
			return deviceId;
		}
		set
		{
			// The saved value is read back only when the device ID and MAC address are both empty.
			PlayerPrefs.SetString(DeviceIdKey, value);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// デバイスモデル.
	/// </summary>
	public static string DeviceModel
	{
		get
		{
			return Cross.Android.UserData.DeviceModel;
		}
	}

	/// <summary>
	/// 国コードの読み込みプロパティ.
	/// </summary>
	public static string CountryCode
	{
		get
		{
			return Cross.Android.UserData.CountryCode;
		}
	}
	
	/// <summary>
	/// SIM国コードの読み込みプロパティ.
	/// </summary>
	public static string CountryCodeSim
	{
		get
		{
			return Cross.Android.UserData.CountryCodeSim;
		}
	}
	
	/// <summary>
	/// SIM国コード＆言語名の読み込みプロパティ.
	/// </summary>
	public static string CountryCodeSimOrLanguage
	{
		get
		{
			return Cross.Android.UserData.CountryCodeSimOrLanguage;
		}
	}
	
	/// <summary>
	/// バージョンコードの読み込みプロパティ.
	/// </summary>
	public static int VersionCode
	{
		get
		{
			return Cross.Android.UserData.VersionCode;
		}
	}

	/// <summary>
	/// バージョンネームの読み込みプロパティ.
	/// </summary>
	public static string VersionName
	{
		get
		{
			return Cross.Android.UserData.VersionName;
		}
	}

	/// <summary>
	/// 保存保管場所のパス.
	/// </summary>
	public static string SaveStorageDirectory
	{
		get
		{
			return Cross.Android.UserData.SaveStorageDirectory;
		}
	}

	/// <summary>
	/// データベースファイルのパス取得.
	/// </summary>
	/// <returns>データベース名.</returns>
	public static string GetDatabasesDirectory(string dbName)
	{
		// dbName is passed through unchanged.
		return Cross.Android.UserData.GetDatabasesDirectory(dbName);
	}
	#endregion
}
