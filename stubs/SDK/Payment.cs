// Stand-in for the platform SDK (LSDK payment): pay config, purchases in diamonds/coins, the billing stand-in, month gift.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LSDK
{
	public class PayResult
	{
		public PayResultCode code;

		public PayResult(PayResultCode code)
		{
			this.code = code;
		}
	}

	public enum PayResultCode
	{
		计费成功, Failed, Cancel,
	}
}

/// <summary>What a price is for: buying (unlock), one level up, or up to full level.</summary>
public enum DealPayReason
{
	unlock, oneLevel, fullLevel,
}

/// <summary>Why something was paid, for the logs: an item bought, or a gift pack.</summary>
public enum LPayReason
{
	购买物品 = 1, PayReason_Gift = 2,
}

public class LogData
{
	public LPayReason type;
	public int forItemId;
	public int count;
	public int pageName;

	public static LogData Get(LPayReason type, int forItemId, int count, int pageName)
	{
		return new LogData { type = type, forItemId = forItemId, count = count, pageName = pageName };
	}

	public static bool IsNullOrEmpty(LogData data)
	{
		return data == null || data.type < 0 || data.forItemId < 0;
	}
}

/// <summary>A pay-config entry (SDKData/payconfig.json).</summary>
public class LPayItem
{
	public int itemId;
	/// <summary>unlock: how many are bought; fullLevel: the level reached; oneLevel: the level asked for.</summary>
	public int count = 1;
	public DealPayReason reason;
	/// <summary>1 diamonds or 2 coins (price of them); 3 real money (money, charged under chargeId through billing).</summary>
	public int priceItemId;
	public int price;
	public float money;
	public int chargeId;
	/// <summary>Items granted besides the item itself: "id_count,id_count".</summary>
	public string items = "";

	public float priceInRMB => money;

	internal LPayItem Copy() => (LPayItem)MemberwiseClone();
}

public static class LPaymentConfigManager
{
	private static List<LPayItem> all;
	internal static List<LPayItem> All => all ??= LSDKData.Load<List<LPayItem>>("payconfig.json");

	/// <summary>The price of count of itemId (unlock), of its level "level" (oneLevel: the entry's price per
	/// level, times level - 1), or of its full level; null when not for sale. The last argument changes nothing.</summary>
	public static LPayItem GetPayConfigItem(int itemId, int level, DealPayReason reason, bool forShow = false)
	{
		LPayItem p = All.Find(x => x.itemId == itemId && x.reason == reason && (reason != DealPayReason.unlock || x.count == level));
		if (p == null)
		{
			return null;
		}
		p = p.Copy();
		if (reason == DealPayReason.oneLevel)
		{
			p.count = level;
			p.price *= Math.Max(1, level - 1);
		}
		return p;
	}

	/// <summary>The real-money entry charged under chargeId, or null.</summary>
	public static LPayItem GetCharge(int chargeId)
	{
		return All.Find(x => x.chargeId == chargeId);
	}
}

/// <summary>Billing stand-in: every charge stays unpaid unless a test's own call sets testPays.</summary>
public static class LBilling
{
	/// <summary>Test hook only; the game, the host and the settings never set it.</summary>
	public static bool testPays;

	internal static bool Pay(LPayItem charge)
	{
		LLog.d("billing: charge " + charge.chargeId + " of " + charge.money + " yuan " + (testPays ? "paid" : "not paid"));
		return testPays;
	}
}

/// <summary>The SDK's own pages and the player's kind; nothing of the carrier's on this machine.</summary>
public class LPaySDK
{
	public bool IsCMCard;
	public bool IsSpecialUser;

	public void StartMoreGame()
	{
		LLog.d("StartMoreGame: no more-games page here");
	}

	public string GetAbout()
	{
		return "版本 1.0";
	}

	public string GetHelp()
	{
		return "金币和钻石可以解锁、升级角色和宠物。";
	}
}

public class LPayment
{
	private const string TotalKey = "LSDK_totalPay", TodayKey = "LSDK_todayPay", DayKey = "LSDK_payDay";

	public static readonly LPayment Instance = new LPayment();
	public readonly LPaySDK paySDK = new LPaySDK();

	/// <summary>(paid, chargeId, money, log data) after every real-money charge.</summary>
	public event Action<bool, int, float, LogData> OnPayEvent;

	private static string Today => DateTime.Now.ToString("yyyy-MM-dd");
	public float TotalPay => PlayerPrefs.GetFloat(TotalKey, 0);
	public float TodayPay => PlayerPrefs.GetString(DayKey, "") == Today ? PlayerPrefs.GetFloat(TodayKey, 0) : 0;

	public int GetPaySuccessTimes(int chargeId)
	{
		return LPlayerUtils.GetInt("LSDK_payTimes_" + chargeId, 0);
	}

	/// <summary>
	/// Buys count of itemId (reason unlock) or its level "count" (oneLevel, fullLevel) at the pay config's
	/// price. Real money goes to billing. Diamonds or coins are taken when there are enough; with too few,
	/// the game's OnConfirmBuyCurrenty offers a real-money charge for more (skipped when confirm or
	/// LBaseData.isNeedCurrencyConfirm is false), and when billing pays, the purchase goes on.
	/// callback(result, itemId, priceItemId): Success, Failed (not paid, too few), Cancel (declined).
	/// </summary>
	public void StartBuyItem(int itemId, int count, Action<PayResult, int, int> callback, LogData data = null, bool confirm = true, bool unused = false, DealPayReason reason = DealPayReason.unlock)
	{
		LPayItem p = LPaymentConfigManager.GetPayConfigItem(itemId, count, reason);
		if (p == null || p.chargeId > 0)
		{
			Finish(callback, p, p != null && Charge(p, data), true);
			return;
		}
		if (Spend(p, data))
		{
			Finish(callback, p, true, true);
			return;
		}
		LPayItem[] packs = LPaymentConfigManager.All.Where(x => x.itemId == p.priceItemId && x.chargeId > 0).OrderBy(x => x.count).ToArray();
		LPayItem c = packs.FirstOrDefault(x => x.count >= p.price - LItemManager.Instance.GetItem(p.priceItemId).Count) ?? packs.LastOrDefault();
		Action<bool> go = ok => Finish(callback, p, ok && c != null && Charge(c, data) && Spend(p, data), ok);
		LSDKInf inf = LAldenia.Instance != null ? LAldenia.Instance.mInf : null;
		if (c != null && inf != null && confirm && LBaseData.isNeedCurrencyConfirm)
		{
			inf.OnConfirmBuyCurrenty(p.priceItemId, c.count, c.chargeId, c.money, go);
		}
		else
		{
			go(true);
		}
	}

	/// <summary>Charges chargeId through billing; its items are granted when paid.</summary>
	public void StartBuyCharge(int chargeId, Action<PayResult, int, int> callback, object extra, LogData data, bool confirm = true)
	{
		LPayItem c = LPaymentConfigManager.GetCharge(chargeId);
		Finish(callback, c, c != null && Charge(c, data), true);
	}

	private static void Finish(Action<PayResult, int, int> callback, LPayItem p, bool paid, bool confirmed)
	{
		if (callback != null)
		{
			callback(new PayResult(paid ? PayResultCode.计费成功 : confirmed ? PayResultCode.Failed : PayResultCode.Cancel), p != null ? p.itemId : 0, p != null ? p.priceItemId : 0);
		}
	}

	private static bool Spend(LPayItem p, LogData data)
	{
		if (!LItemManager.Instance.UseItem(p.priceItemId, p.price, data))
		{
			return false;
		}
		Grant(p);
		return true;
	}

	private bool Charge(LPayItem c, LogData data)
	{
		bool paid = LBilling.Pay(c);
		if (paid)
		{
			PlayerPrefs.SetFloat(TodayKey, TodayPay + c.money);
			PlayerPrefs.SetString(DayKey, Today);
			PlayerPrefs.SetFloat(TotalKey, TotalPay + c.money);
			LPlayerUtils.Save("LSDK_payTimes_" + c.chargeId, GetPaySuccessTimes(c.chargeId) + 1);
			Grant(c);
		}
		if (OnPayEvent != null)
		{
			OnPayEvent(paid, c.chargeId, c.money, data);
		}
		return paid;
	}

	/// <summary>A buy adds the item and its extra items; a level-up raises it one level, a full level up to count.</summary>
	private static void Grant(LPayItem p)
	{
		LItemManager m = LItemManager.Instance;
		if (p.reason == DealPayReason.unlock)
		{
			m.AddItem(p.itemId, p.count);
		}
		else
		{
			m.UpgradeItem(p.itemId, p.reason == DealPayReason.oneLevel ? 1 : Math.Max(0, p.count - m.GetItem(p.itemId).Level));
		}
		foreach (string s in p.items.Split(',', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] v = s.Split('_');
			m.AddItem(int.Parse(v[0]), int.Parse(v[1]));
		}
	}
}

public enum MonthGiftStatusType
{
	NO_BUY, CAN_GET, HAD_GET,
}

/// <summary>The month gift (items 10, 11, 12): bought through billing, good for 30 days.</summary>
public static class LMonthGiftManager
{
	private const string BuyDayKey = "LSDK_monthGiftDay";

	/// <summary>Which gift is offered: 0 item 10, 1 item 11, 2 item 12 (server param MonthGiftPriceUse).</summary>
	public static int MonthGiftPriceUse => int.TryParse(LBaseData.GetServerParamS("MonthGiftPriceUse", "0"), out int v) ? v : 0;

	/// <summary>NO_BUY without a gift in force; HAD_GET on the day it was bought (that day's share came with it); CAN_GET later.</summary>
	public static MonthGiftStatusType MonthGiftStatus => !GetIsMonthGiftHasBuy() ? MonthGiftStatusType.NO_BUY
		: LPlayerUtils.GetString(BuyDayKey, "") == DateTime.Today.ToString("yyyy-MM-dd") ? MonthGiftStatusType.HAD_GET : MonthGiftStatusType.CAN_GET;

	public static bool GetIsMonthGiftHasBuy()
	{
		return DateTime.TryParse(LPlayerUtils.GetString(BuyDayKey, ""), out DateTime day) && (DateTime.Today - day).TotalDays < 30;
	}

	public static void OnBuyMonthGiftButtonClick()
	{
		LPayment.Instance.StartBuyItem(10 + MonthGiftPriceUse, 1, (result, itemId, payType) =>
		{
			if (result.code == PayResultCode.计费成功)
			{
				LPlayerUtils.Save(BuyDayKey, DateTime.Today.ToString("yyyy-MM-dd"));
			}
		}, LogData.Get(LPayReason.购买物品, 10 + MonthGiftPriceUse, 1, -1));
	}
}

/// <summary>An item and a count, as the month gift lists them.</summary>
public class GetItem
{
	public int itemId;
	public int count;
}
