// Stand-in for the platform SDK (LSDK items): the item table, its saved counts and levels, and the item events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>One entry of the item table (SDKData/items.json).</summary>
public class LItem
{
	public int itemId;
	public string name;
	public int Count;
	public int Level = 1;
	public string spriteName => "item_" + itemId;
}

namespace LSDK
{
	/// <summary>Item counts and levels, saved through LPlayerUtils under one key.</summary>
	public class LItemManager
	{
		private const string SaveKey = "LSDK_items";
		private static LItemManager _instance;
		private Dictionary<int, LItem> items;

		public static LItemManager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new LItemManager();
					_instance.Intialize();
				}
				return _instance;
			}
		}

		/// <summary>Reads the table, then the saved "id_count_level" list over it.</summary>
		public void Intialize()
		{
			items = LSDKData.Load<List<LItem>>("items.json").ToDictionary(i => i.itemId);
			foreach (string s in LPlayerUtils.GetString(SaveKey, "").Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] v = s.Split('_');
				if (items.TryGetValue(int.Parse(v[0]), out LItem item))
				{
					item.Count = int.Parse(v[1]);
					item.Level = int.Parse(v[2]);
				}
			}
		}

		/// <summary>null for an id that is not in the table.</summary>
		public LItem GetItem(int itemId)
		{
			items.TryGetValue(itemId, out LItem item);
			return item;
		}

		/// <summary>Adds num (negative takes away) and raises LItemCountChangeEvent with the change.</summary>
		public void AddItem(int itemId, int num, LogData data = null)
		{
			LItem item = GetItem(itemId);
			if (item == null)
			{
				return;
			}
			item.Count += num;
			Save();
			LGameEventDispatcher.dispatch(new LItemCountChangeEvent { itemId = itemId, nums = num, mLogData = data });
		}

		/// <summary>Takes num (its size: the server sends it negative too) away; false, and nothing changes, when there are fewer.</summary>
		public bool UseItem(int itemId, int num, LogData data = null)
		{
			num = Math.Abs(num);
			LItem item = GetItem(itemId);
			if (item == null || item.Count < num)
			{
				return false;
			}
			AddItem(itemId, -num, data);
			return true;
		}

		/// <summary>Raises the level by num and raises LItemUpgradeEvent.</summary>
		public void UpgradeItem(int itemId, int num)
		{
			LItem item = GetItem(itemId);
			if (item == null)
			{
				return;
			}
			item.Level += num;
			Save();
			LGameEventDispatcher.dispatch(new LItemUpgradeEvent { itemId = itemId, nums = num });
		}

		/// <summary>Every item as "id_count_level", comma separated.</summary>
		public string GetItemDataString()
		{
			return string.Join(",", items.Values.Select(i => i.itemId + "_" + i.Count + "_" + i.Level));
		}

		private void Save()
		{
			LPlayerUtils.Save(SaveKey, GetItemDataString());
		}
	}
}

/// <summary>Saved values, over the engine's PlayerPrefs.</summary>
public static class LPlayerUtils
{
	public static void Save(string key, int value) => PlayerPrefs.SetInt(key, value);
	public static void Save(string key, string value) => PlayerPrefs.SetString(key, value);
	public static int GetInt(string key, int defaultValue) => PlayerPrefs.GetInt(key, defaultValue);
	public static string GetString(string key, string defaultValue) => PlayerPrefs.GetString(key, defaultValue);
}

public class LGameEvent
{
}

public class LItemCountChangeEvent : LGameEvent
{
	public int itemId;
	/// <summary>The change: negative when items were taken.</summary>
	public int nums;
	public LogData mLogData;
}

public class LItemUpgradeEvent : LGameEvent
{
	public int itemId;
	public int nums;
}

/// <summary>Listeners by event name; an event goes out under its class name.</summary>
public static class LGameEventDispatcher
{
	private static readonly Dictionary<string, Action<object, LGameEvent>> listeners = new Dictionary<string, Action<object, LGameEvent>>();

	public static void addListener(string name, Action<object, LGameEvent> listener)
	{
		listeners.TryGetValue(name, out Action<object, LGameEvent> all);
		listeners[name] = all + listener;
	}

	public static void removeListener(string name, Action<object, LGameEvent> listener)
	{
		if (listeners.TryGetValue(name, out Action<object, LGameEvent> all))
		{
			listeners[name] = all - listener;
		}
	}

	public static void dispatch(LGameEvent evt)
	{
		if (listeners.TryGetValue(evt.GetType().Name, out Action<object, LGameEvent> all) && all != null)
		{
			all(null, evt);
		}
	}
}

/// <summary>Reads the SDK's data files from SDKData/ beside the assembly.</summary>
internal static class LSDKData
{
	private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };

	internal static T Load<T>(string file)
	{
		return JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "SDKData", file)), options);
	}
}
