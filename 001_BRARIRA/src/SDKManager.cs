/*
 * Persistent singleton that connects GMGSDK purchase orders and ads to the game. MissionOrders
 * applies a JSON order map to inventory and save data, then pushes a RecoverBuyThingsContext. The
 * ad methods first check GMGSDK.hasAdType, and video results come back through success and failure
 * delegates.
 */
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

	/// <summary>
	/// Result code of the most recent video callback whose type is VIDEO or GIFT.
	/// </summary>
	public AdPlayResultCode adResType;

	/// <summary>
	/// Collects each order id that granted something; nothing in this class clears it.
	/// </summary>
	public List<int> textID;

	/// <summary>
	/// Set by the ad callback and returned by OnVideoGiftPackgeClick.
	/// </summary>
	private bool isLookSuccess;

	private void Awake()
	{
		// The most recent Awake takes the static instance, and DontDestroyOnLoad keeps it across
		// scene loads.
		instance = this;
		UnityEngine.Object.DontDestroyOnLoad(this);
	}

	public void MissionOrders(string data)
	{
		StartCoroutine(WaitDoMissionOrders(data));
	}

	private IEnumerator WaitDoMissionOrders(string data)
	{
		// Orders are applied one second after MissionOrders is called.
		yield return new WaitForSeconds(1f);
		Dictionary<string, object> dictionary = Json.Deserialize(data) as Dictionary<string, object>;
		// Data that is not a JSON object stops here, before any save or context push.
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
			// Each key must parse as an integer order id and its value as an integer; an entry
			// that fails either parse is skipped.
			if (!int.TryParse(chargeIdStr, out chargeId))
			{
				continue;
			}
			if (!int.TryParse(chargeCountStr, out chargeCount))
			{
				continue;
			}
			Debug.Log(chargeId);
			// Ids 1 to 3, 5 and 6 grant one item only if it isn't owned, and record the id only
			// then. Ids 7 and 8 grant each missing item of a set and always record the id. Ids 4
			// and 17 add 2 to the max HP of the current player or pet upgrade slot. Id 9 sets the
			// awaken status, and ids 10 to 16 add fixed diamond or coin amounts. Other ids are
			// ignored.
			switch (chargeId)
			{
			case 1:
				if (LItemManager.Instance.GetItem((int)ItemID.Player2).Count <= 0)
				{
					LItemManager.Instance.AddItem((int)ItemID.Player2, 1);
					textID.Add(chargeId);
				}
				break;
			case 2:
				if (LItemManager.Instance.GetItem((int)ItemID.Player3).Count <= 0)
				{
					LItemManager.Instance.AddItem((int)ItemID.Player3, 1);
					textID.Add(chargeId);
				}
				break;
			case 3:
				if (LItemManager.Instance.GetItem((int)ItemID.Player4).Count <= 0)
				{
					LItemManager.Instance.AddItem((int)ItemID.Player4, 1);
					textID.Add(chargeId);
				}
				break;
			case 4:
				Data.MaxHP[Data.self.playerUpdataId] += 2;
				textID.Add(chargeId);
				break;
			case 5:
				if (LItemManager.Instance.GetItem((int)ItemID.Pet3).Count <= 0)
				{
					LItemManager.Instance.AddItem((int)ItemID.Pet3, 1);
					textID.Add(chargeId);
				}
				break;
			case 6:
				if (LItemManager.Instance.GetItem((int)ItemID.Pet5).Count <= 0)
				{
					LItemManager.Instance.AddItem((int)ItemID.Pet5, 1);
					textID.Add(chargeId);
				}
				break;
			case 7:
				if (LItemManager.Instance.GetItem((int)ItemID.Pet1).Count <= 0)
				{
					LItemManager.Instance.AddItem((int)ItemID.Pet1, 1);
				}
				if (LItemManager.Instance.GetItem((int)ItemID.Pet2).Count <= 0)
				{
					LItemManager.Instance.AddItem((int)ItemID.Pet2, 1);
				}
				if (LItemManager.Instance.GetItem((int)ItemID.Pet3).Count <= 0)
				{
					LItemManager.Instance.AddItem((int)ItemID.Pet3, 1);
				}
				if (LItemManager.Instance.GetItem((int)ItemID.Pet4).Count <= 0)
				{
					LItemManager.Instance.AddItem((int)ItemID.Pet4, 1);
				}
				if (LItemManager.Instance.GetItem((int)ItemID.Pet5).Count <= 0)
				{
					LItemManager.Instance.AddItem((int)ItemID.Pet5, 1);
				}
				textID.Add(chargeId);
				break;
			case 8:
				if (LItemManager.Instance.GetItem((int)ItemID.Player2).Count <= 0)
				{
					LItemManager.Instance.AddItem((int)ItemID.Player2, 1);
				}
				if (LItemManager.Instance.GetItem((int)ItemID.Player3).Count <= 0)
				{
					LItemManager.Instance.AddItem((int)ItemID.Player3, 1);
				}
				if (LItemManager.Instance.GetItem((int)ItemID.Player4).Count <= 0)
				{
					LItemManager.Instance.AddItem((int)ItemID.Player4, 1);
				}
				textID.Add(chargeId);
				break;
			case 9:
				Data.self.savePlayers[Data.self.playerUpdataId].hasAakening = (int)LitJson.AwakenStatus.awaken;
				textID.Add(chargeId);
				break;
			case 10:
				LItemManager.Instance.AddItem(ConstString.diamondId, 200);
				textID.Add(chargeId);
				break;
			case 11:
				LItemManager.Instance.AddItem(ConstString.diamondId, 500);
				textID.Add(chargeId);
				break;
			case 12:
				LItemManager.Instance.AddItem(ConstString.diamondId, 800);
				textID.Add(chargeId);
				break;
			case 13:
				LItemManager.Instance.AddItem(ConstString.coinThingId, 10000);
				textID.Add(chargeId);
				break;
			case 14:
				LItemManager.Instance.AddItem(ConstString.coinThingId, 50000);
				textID.Add(chargeId);
				break;
			case 15:
				LItemManager.Instance.AddItem(ConstString.coinThingId, 1000);
				textID.Add(chargeId);
				break;
			case 16:
				LItemManager.Instance.AddItem(ConstString.diamondId, 15);
				textID.Add(chargeId);
				break;
			case 17:
				Data.MaxPetHP[Data.self.petUpdataId] += 2;
				textID.Add(chargeId);
				break;
			}
		}
		// Saving and pushing the recovery context run once after the loop, even when no entry
		// matched.
		Data.self.SetSaveData();
		Singleton<ContextManager>.Instance.Push(new RecoverBuyThingsContext());
	}

	public void OpenScreenAdvertisement(int pos)
	{
		// The ad is shown only when a GIFT ad is available, and its result is ignored.
		if (instance.GetADType(PushType.GIFT))
		{
			GMGSDK.GMGSDK.ShowAdAndVideo(pos, delegate
			{
			});
		}
	}

	/// <summary>
	/// Returns isLookSuccess as it stands when the call returns. The SDK callback updates it only
	/// when it runs, so unless that happens during ShowAdAndVideo, the value comes from an earlier
	/// ad.
	/// </summary>
	public bool OnVideoGiftPackgeClick(int pos, Action callback, Action failueAct = null)
	{
		Debug.Log("视频广告");
		if (instance.GetADType(PushType.VIDEO))
		{
			// In the Windows editor no ad is shown: the call fails at once, runs failueAct and
			// returns false.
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
					// Callbacks of other push types are ignored and change nothing.
					if (type == PushType.VIDEO || type == PushType.GIFT)
					{
						// Every code other than SUCCESS records itself, clears isLookSuccess and
						// runs failueAct if one was given.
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
							// callback runs before isLookSuccess is set, so code inside it still
							// sees the previous value.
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
		// When no VIDEO ad is available, returns false without calling either delegate.
		return false;
	}

	public bool GetADType(PushType type)
	{
		return GMGSDK.GMGSDK.hasAdType(type);
	}
}
