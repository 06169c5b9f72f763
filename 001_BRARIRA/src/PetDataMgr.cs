using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Pet table read from Resources/Data/PetData, and the chosen pet; the pet counterpart of
/// PlayerDataMgr.
/// </summary>
public class PetDataMgr : MonoBehaviour
{
	public static PetDataMgr instance;

	public Dictionary<int, PetProperty> allPetProperties = new Dictionary<int, PetProperty>();

	/// <summary>
	/// The pet being browsed.
	/// </summary>
	public int curTempPetId;

	public static int maxGrade = 5;

	/// <summary>
	/// The chosen pet, -1 for none, stored through LPlayerUtils.
	/// </summary>
	public int curPetId
	{
		get
		{
			return LPlayerUtils.GetInt("curPetId", -1);
		}
		set
		{
			LPlayerUtils.Save("curPetId", value);
		}
	}

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		SetLoadPetProperty();
	}

	private void SetLoadPetProperty()
	{
		allPetProperties.Clear();
		TextAsset text = (TextAsset)Resources.Load("Data/PetData");
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(text.text);
		foreach (XmlNode node in xmlDoc.DocumentElement.ChildNodes)
		{
			PetProperty pp = new PetProperty();
			pp.itemId = int.Parse(node["itemId"].InnerText);
			pp.petId = int.Parse(node["petId"].InnerText);
			pp.petName = node["petName"].InnerText;
			pp.hpBase = int.Parse(node["hpBase"].InnerText);
			pp.hpMax = int.Parse(node["hpMax"].InnerText);
			SetParseList(node["petPower"], pp.petPower);
			SetParseList(node["petHp"], pp.petHp);
			SetParseList(node["petAttack"], pp.petAttack);
			SetParseList(node["addPercent"], pp.addPercent);
			allPetProperties.Add(pp.petId, pp);
		}
	}

	/// <summary>
	/// Comma-separated ints, one per level.
	/// </summary>
	private void SetParseList(XmlNode node, List<int> list)
	{
		foreach (string value in node.InnerText.Split(','))
		{
			list.Add(int.Parse(value));
		}
	}

	public PetProperty GetPetData(int petid)
	{
		return allPetProperties[petid];
	}

	public PetProperty GetCurPetData()
	{
		return allPetProperties[curPetId];
	}

	/// <summary>
	/// The pet item's level, clamped to maxGrade.
	/// </summary>
	public int GetCurLevel(int petid)
	{
		return Mathf.Min(LItemManager.Instance.GetItem(allPetProperties[petid].itemId).Level, maxGrade);
	}
}
