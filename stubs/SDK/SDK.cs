// Stand-in for the platform SDK (LSDK): the game's interface, base data, rank, log, channel, archive files.
global using LItemManager = LSDK.LItemManager;
global using LSDKManager = LSDK.LSDKManager;
global using PayResult = LSDK.PayResult;
global using PayResultCode = LSDK.PayResultCode;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using SharpCompress.Compressors.LZMA;
using UnityEngine;

/// <summary>What the game gives the SDK (LAldenia.RegisterSDKInf).</summary>
public interface LSDKInf
{
	bool ChangeItemCount(int itemId, int count, bool state);
	int GetCoinCollection();
	int GetGameLevel(bool isMaxLevel);
	LItem GetPlayerItemInfo(int itemId);
	void OpenLevel(int levelCount, LOpenLevelType type);
	void ShowAlertTip(string tip);
	void UpgradeItem(int itemId, int changeLevel, bool isBasicDataAlreadyChanged);
	string getPackageData();
	void OnConfirmBuyCurrenty(int itemId, int count, int chargeId, float moeny, Action<bool> callback);
	int GetGamingMode();
	int GetGamingPetId();
	int GetGamingRiderId();
	int GetGamingRoleId();
	int getGamingWeaponId();
	void RegisterItemCountChanged(Action<int, int, LogData> callback);
	void OnGotServerItemReward(string serverData);
}

public enum LOpenLevelType
{
	解锁到指定关卡, 解锁后面关卡, 开启全关卡,
}

public enum LGameChannel
{
	移动MM, 移动, 联通, 电信,
}

/// <summary>Log kinds, numbered from 1 as the server's on/off list is.</summary>
public enum LLogType
{
	计费日志 = 1, 消费日志, 死亡日志, 页面跳转日志, 产出日志,
}

namespace LSDK
{
	/// <summary>The channel's account service; there is none on this machine, so its calls are only logged.</summary>
	public class LSDKManager
	{
		public static readonly LSDKManager Instance = new LSDKManager();
		public readonly Channel sdkInstance = new Channel();

		public void Initialize()
		{
			LLog.d("LSDKManager.Initialize");
		}

		public class Channel
		{
			public void Login()
			{
				LLog.d("channel login: no channel account here");
			}

			public void ExitGame()
			{
				LLog.d("channel exit game");
			}
		}
	}
}

/// <summary>The app's base data and the params LAldenia got from the server.</summary>
public static class LBaseData
{
	public static int appId;
	public static LGameChannel gameChannel;
	public static bool isNeedCurrencyConfirm = true;
	public static bool isOpenChannelIcon;
	/// <summary>The server's whole getPacksList answer.</summary>
	public static string serverControlData = "";
	/// <summary>The "param" entries of that answer, as text.</summary>
	public static Dictionary<string, string> serverDynamicData = new Dictionary<string, string>();

	public static string GetServerParamS(string key, string defaultValue)
	{
		return serverDynamicData.TryGetValue(key, out string v) ? v : defaultValue;
	}

	/// <summary>A number above 0 or "true" is true; a missing or other value gives defaultValue.</summary>
	public static bool GetServerParamB(string key, bool defaultValue)
	{
		string v = GetServerParamS(key, "");
		return int.TryParse(v, out int i) ? i > 0 : bool.TryParse(v, out bool b) ? b : defaultValue;
	}
}

/// <summary>The player's best run, read from the saved values "LRank_highestScore" and "LRank_highestDistance".</summary>
public static class LRank
{
	public static int highestScore;
	public static int highestDistance;

	public static void Initialize()
	{
		highestScore = LPlayerUtils.GetInt("LRank_highestScore", 0);
		highestDistance = LPlayerUtils.GetInt("LRank_highestDistance", 0);
	}
}

public static class LLog
{
	public static void d(string msg)
	{
		Console.WriteLine("[LSDK] " + msg);
	}

	public static void e(string msg)
	{
		Console.Error.WriteLine("[LSDK] " + msg);
	}
}

/// <summary>Receives one answer of the platform by its object name.</summary>
public class LSDK_StringCallback : MonoBehaviour
{
	public Action<string> callback;
}

public class FileItem
{
	public string path;
	/// <summary>true for the game's archive (the XML file), false for the other file.</summary>
	public bool isArchive;
}

public static class LUtil
{
	/// <summary>Unpacks a zip beside it; null when it is not a zip (ok false) or holds nothing (ok true).</summary>
	public static List<FileItem> unZipFile(string path, ref bool ok)
	{
		string dir = path + "_unzip";
		try
		{
			if (Directory.Exists(dir))
			{
				Directory.Delete(dir, true);
			}
			ZipFile.ExtractToDirectory(path, dir);
		}
		catch (InvalidDataException)
		{
			ok = false;
			return null;
		}
		ok = true;
		List<FileItem> items = new List<FileItem>();
		foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
		{
			items.Add(new FileItem { path = f, isArchive = File.ReadAllText(f).TrimStart().StartsWith("<") });
		}
		return items.Count > 0 ? items : null;
	}
}

/// <summary>LZMA files as the LZMA SDK writes them: 5 property bytes, the length (8 bytes), the data.</summary>
public static class CompressFileUtil
{
	public static void CompressFileLZMA(string inFile, string outFile)
	{
		using (FileStream input = File.OpenRead(inFile))
		using (FileStream output = File.Create(outFile))
		using (MemoryStream packed = new MemoryStream())
		{
			byte[] props;
			using (LzmaStream lzma = new LzmaStream(new LzmaEncoderProperties(), false, packed))
			{
				input.CopyTo(lzma);
				props = lzma.Properties;
			}
			output.Write(props, 0, props.Length);
			output.Write(BitConverter.GetBytes(input.Length), 0, 8);
			output.Write(packed.ToArray());
		}
	}

	public static void DecompressFileLZMA(string inFile, string outFile)
	{
		using (FileStream input = File.OpenRead(inFile))
		using (FileStream output = File.Create(outFile))
		{
			byte[] props = new byte[5];
			byte[] length = new byte[8];
			input.ReadExactly(props);
			input.ReadExactly(length);
			using (LzmaStream lzma = new LzmaStream(props, input, input.Length - 13, BitConverter.ToInt64(length, 0)))
			{
				lzma.CopyTo(output);
			}
		}
	}
}
