/*
 * Loads player definitions from the Resources XML Data/PlayerData into allPlayerProperties, keyed
 * by playerId, and answers level, power, add-percent and HP queries. The selected id is persisted
 * through LPlayerUtils under "curPlayerId"; curTempPlayerId is an unsaved selection seeded from it
 * at start. Levels come from the owning item in LItemManager, capped at maxGrade, and index the
 * per-level lists at level minus one. The object survives scene loads.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml; // for xmlDoc

public class PlayerProperty
{
	public int itemId;
	public int playerId;
	public string playerName;
	public int hpBase;
	public int hpMax;
	public List<int> playerPower = new List<int> ();
	public List<int> playerHp = new List<int> ();
	public List<int> addPercent = new List<int> ();

}

public class PlayerDataMgr : MonoBehaviour
{

	public static PlayerDataMgr instance;

	public Dictionary<int, PlayerProperty> allPlayerProperties = new Dictionary<int, PlayerProperty> ();

	public int hpShowNum;	//增加后血量

	public int curTempPlayerId;

	[HideInInspector]
	public int _curStarCount;

	public static int maxGrade = 5;
	public int curPlayerId {
		get {
			return LPlayerUtils.GetInt ("curPlayerId", 0);
		}
		set{
			LPlayerUtils.Save ("curPlayerId", value); 
		}
	}



	/// <summary>
	/// DontDestroyOnLoad keeps this manager and its loaded tables alive across scene changes.
	/// </summary>
	void Awake ()
	{
		instance = this;
		DontDestroyOnLoad (gameObject);
	}

	void Start ()
	{

		SetLoadPlayerProperty ();
		SetInitInfo ();
	}

	/// <summary>
	/// Grants one unit of player 0's item if none is owned. It needs a playerId 0 entry, so it must
	/// run after SetLoadPlayerProperty, as Start does.
	/// </summary>
	void SetInitInfo ()
	{
		if (LItemManager.Instance.GetItem (allPlayerProperties [0].itemId).Count == 0) {
			LItemManager.Instance.AddItem (allPlayerProperties [0].itemId, 1);
		}
		curTempPlayerId = curPlayerId;
	}

	/// <summary>
	/// Each child of the root needs itemId, playerId, playerName, hpBase, hpMax, playerPower,
	/// playerHp and addPercent; the last three are comma lists, so "10,20,30" gives [10, 20, 30]. A
	/// missing element, a non-integer or a repeated playerId throws.
	/// </summary>
	private void SetLoadPlayerProperty ()
	{
		allPlayerProperties.Clear ();
		TextAsset text = (TextAsset)Resources.Load ("Data/PlayerData");
		XmlDocument xmlDoc = new XmlDocument ();
		xmlDoc.LoadXml (text.text);
		XmlElement root = xmlDoc.DocumentElement;
		XmlNodeList nodes = root.ChildNodes;
		foreach (XmlNode node in nodes) {
			PlayerProperty pp = new PlayerProperty ();
			pp.itemId = int.Parse (node ["itemId"].InnerText);
			pp.playerId = int.Parse (node ["playerId"].InnerText);
			pp.playerName = node ["playerName"].InnerText;
			pp.hpBase = int.Parse (node ["hpBase"].InnerText);
			pp.hpMax = int.Parse (node ["hpMax"].InnerText);
			string value = node ["playerPower"].InnerText;
			string[] power_string = value.Split (',');
			for (int i = 0; i < power_string.Length; i++) {
				pp.playerPower.Add (int.Parse (power_string [i]));
			}
			value = node ["playerHp"].InnerText;
			string[] hp_string = value.Split (',');
			for (int i = 0; i < hp_string.Length; i++) {
				pp.playerHp.Add (int.Parse (hp_string [i]));
			}
			value = node ["addPercent"].InnerText;
			string[] addpercent_string = value.Split (',');
			for (int i = 0; i < addpercent_string.Length; i++) {
				pp.addPercent.Add (int.Parse (addpercent_string [i]));
			}
			allPlayerProperties.Add (pp.playerId, pp);
		}
	}

	public PlayerProperty GetPlayerData (int playerid)
	{
		return allPlayerProperties [playerid];
	}

	public PlayerProperty GetCurPlayerData ()
	{
		return allPlayerProperties [curPlayerId];
	}

	public int GetPlayerCurLevel (int playerid)
	{
		int level = LItemManager.Instance.GetItem (allPlayerProperties [playerid].itemId).Level;
		if (level > maxGrade) {
			level = maxGrade;
		}
		return level;
	}

	public int GetCurPlayerId ()
	{
		return curPlayerId;
	}


	/// <summary>
	/// Uses the unsaved curTempPlayerId, whereas GetPlayerTruePower uses the saved curPlayerId; at
	/// level 2 it returns playerPower[1].
	/// </summary>
	public int GetCurPlayerPower ()
	{
		int level = GetPlayerCurLevel (curTempPlayerId);
		return allPlayerProperties [curTempPlayerId].playerPower [level - 1];
	}

	public int GetPlayerTruePower ()
	{
		int level = GetPlayerCurLevel (curPlayerId);
		return allPlayerProperties [curPlayerId].playerPower [level - 1];
	}

	public int GetCurPlayerAddPercent ()
	{
		int level = GetPlayerCurLevel (curTempPlayerId);
		return allPlayerProperties [curTempPlayerId].addPercent [level - 1];
	}

	/// <summary>
	/// With maxGrade 5, level 4 gives hpBase and level 5 gives hpMax.
	/// </summary>
	public int GetCurPlayerHp ()
	{
		int baseHp = 0;
		if (GetPlayerCurLevel (curPlayerId) < PlayerDataMgr.maxGrade) {
			baseHp = allPlayerProperties [curPlayerId].hpBase;
		} else {
			baseHp = allPlayerProperties [curPlayerId].hpMax;
		}
		return baseHp;
	}
}
