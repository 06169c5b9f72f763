using System;
using System.Collections;
using System.Collections.Generic;
using GMGSDK;
using MiniJSON;
using UnityEngine;

public class SDKManager : MonoBehaviour
{
	public static SDKManager instance;

	private Action<bool, PushType, AdPlayResultCode, int> callback;

	public AdPlayResultCode adResType;

	public List<int> textID;

	private bool isLookSuccess;

	private void Awake()
	{
		instance = this;
		UnityEngine.Object.DontDestroyOnLoad(this);
	}

	public void MissionOrders(string data)
	{
		StartCoroutine(WaitDoMissionOrders(data));
	}

	private IEnumerator WaitDoMissionOrders(string data)
	{
		yield return new WaitForSeconds(1f);
		Dictionary<string, object> dictionary = Json.Deserialize(data) as Dictionary<string, object>;
		if (dictionary == null)
		{
			yield break;
		}
		IEnumerator<string> ie = dictionary.Keys.GetEnumerator();
		while (ie.MoveNext())
		{
			string chargeIdStr = ie.Current;
			string chargeCountStr = dictionary[chargeIdStr].ToString();
			int chargeId = 0;
			int chargeCount = 0;
			if (!int.TryParse(chargeIdStr, out chargeId))
			{
				continue;
			}
			if (!int.TryParse(chargeCountStr, out chargeCount))
			{
				continue;
			}
			Debug.Log(chargeId);
			switch (chargeId)
			{
			case 1:
				if (LItemManager.Instance.GetItem(102).Count <= 0)
				{
					LItemManager.Instance.AddItem(102, 1);
					textID.Add(chargeId);
				}
				break;
			case 2:
				if (LItemManager.Instance.GetItem(103).Count <= 0)
				{
					LItemManager.Instance.AddItem(103, 1);
					textID.Add(chargeId);
				}
				break;
			case 3:
				if (LItemManager.Instance.GetItem(104).Count <= 0)
				{
					LItemManager.Instance.AddItem(104, 1);
					textID.Add(chargeId);
				}
				break;
			case 4:
				Data.MaxHP[Data.self.playerUpdataId] += 2;
				textID.Add(chargeId);
				break;
			case 5:
				if (LItemManager.Instance.GetItem(203).Count <= 0)
				{
					LItemManager.Instance.AddItem(203, 1);
					textID.Add(chargeId);
				}
				break;
			case 6:
				if (LItemManager.Instance.GetItem(205).Count <= 0)
				{
					LItemManager.Instance.AddItem(205, 1);
					textID.Add(chargeId);
				}
				break;
			case 7:
				if (LItemManager.Instance.GetItem(201).Count <= 0)
				{
					LItemManager.Instance.AddItem(201, 1);
				}
				if (LItemManager.Instance.GetItem(202).Count <= 0)
				{
					LItemManager.Instance.AddItem(202, 1);
				}
				if (LItemManager.Instance.GetItem(203).Count <= 0)
				{
					LItemManager.Instance.AddItem(203, 1);
				}
				if (LItemManager.Instance.GetItem(204).Count <= 0)
				{
					LItemManager.Instance.AddItem(204, 1);
				}
				if (LItemManager.Instance.GetItem(205).Count <= 0)
				{
					LItemManager.Instance.AddItem(205, 1);
				}
				textID.Add(chargeId);
				break;
			case 8:
				if (LItemManager.Instance.GetItem(102).Count <= 0)
				{
					LItemManager.Instance.AddItem(102, 1);
				}
				if (LItemManager.Instance.GetItem(103).Count <= 0)
				{
					LItemManager.Instance.AddItem(103, 1);
				}
				if (LItemManager.Instance.GetItem(104).Count <= 0)
				{
					LItemManager.Instance.AddItem(104, 1);
				}
				textID.Add(chargeId);
				break;
			case 9:
				Data.self.savePlayers[Data.self.playerUpdataId].hasAakening = 1;
				textID.Add(chargeId);
				break;
			case 10:
				LItemManager.Instance.AddItem(1, 200);
				textID.Add(chargeId);
				break;
			case 11:
				LItemManager.Instance.AddItem(1, 500);
				textID.Add(chargeId);
				break;
			case 12:
				LItemManager.Instance.AddItem(1, 800);
				textID.Add(chargeId);
				break;
			case 13:
				LItemManager.Instance.AddItem(2, 10000);
				textID.Add(chargeId);
				break;
			case 14:
				LItemManager.Instance.AddItem(2, 50000);
				textID.Add(chargeId);
				break;
			case 15:
				LItemManager.Instance.AddItem(2, 1000);
				textID.Add(chargeId);
				break;
			case 16:
				LItemManager.Instance.AddItem(1, 15);
				textID.Add(chargeId);
				break;
			case 17:
				Data.MaxPetHP[Data.self.petUpdataId] += 2;
				textID.Add(chargeId);
				break;
			}
		}
		Data.self.SetSaveData();
		Singleton<ContextManager>.Instance.Push(new RecoverBuyThingsContext());
	}

	public void OpenScreenAdvertisement(int pos)
	{
		if (instance.GetADType(PushType.GIFT))
		{
			GMGSDK.GMGSDK.ShowAdAndVideo(pos, delegate
			{
			});
		}
	}

	public bool OnVideoGiftPackgeClick(int pos, Action callback, Action failueAct = null)
	{
		Debug.Log("视频广告");
		if (instance.GetADType(PushType.VIDEO))
		{
			if (Application.platform == RuntimePlatform.WindowsEditor)
			{
				isLookSuccess = false;
				Debug.Log("pc上看鬼哦！");
				if (failueAct != null)
				{
					failueAct();
				}
			}
			else
			{
				GMGSDK.GMGSDK.ShowAdAndVideo(pos, delegate(bool success, PushType type, AdPlayResultCode resultCode, int cdTm)
				{
					Debug.Log("type" + type);
					Debug.Log("resultCode" + resultCode);
					if (type == PushType.VIDEO || type == PushType.GIFT)
					{
						switch (resultCode)
						{
						case AdPlayResultCode.ERROR:
							adResType = resultCode;
							isLookSuccess = false;
							if (failueAct != null)
							{
								failueAct();
							}
							break;
						case AdPlayResultCode.PLAY_FILED:
							adResType = resultCode;
							isLookSuccess = false;
							if (failueAct != null)
							{
								failueAct();
							}
							break;
						case AdPlayResultCode.SUCCESS:
							adResType = resultCode;
							callback();
							isLookSuccess = true;
							break;
						case AdPlayResultCode.ERR_RUMTIME:
							adResType = resultCode;
							isLookSuccess = false;
							if (failueAct != null)
							{
								failueAct();
							}
							break;
						case AdPlayResultCode.NO_VIDEO:
							adResType = resultCode;
							isLookSuccess = false;
							if (failueAct != null)
							{
								failueAct();
							}
							break;
						case AdPlayResultCode.TIMEOUT:
							adResType = resultCode;
							isLookSuccess = false;
							if (failueAct != null)
							{
								failueAct();
							}
							break;
						case AdPlayResultCode.CANCEL:
							adResType = resultCode;
							isLookSuccess = false;
							if (failueAct != null)
							{
								failueAct();
							}
							break;
						case AdPlayResultCode.NET_ERROR:
							adResType = resultCode;
							isLookSuccess = false;
							if (failueAct != null)
							{
								failueAct();
							}
							break;
						}
					}
				});
			}
			return isLookSuccess;
		}
		return false;
	}

	public bool GetADType(PushType type)
	{
		return GMGSDK.GMGSDK.hasAdType(type);
	}
}
