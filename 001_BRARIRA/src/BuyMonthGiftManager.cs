using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One month gift: its pictures and what it gives on the first day and on each day after.
/// </summary>
[Serializable]
public class BuyMonthGiftAttr
{
	public BuyMonthGiftType type;
	public Sprite giftTitleSprite;
	public Sprite btnSprite;
	/// <summary>
	/// "id_count,id_count", as the pay config writes items.
	/// </summary>
	public string firstGetItems;
	public string everyDayGetItems;

	/// <summary>
	/// The thing sold, named as the type (ItemId.cs keeps the names matching).
	/// </summary>
	public ItemID itemId
	{
		get { return GetItemId(type); }
	}

	public static ItemID GetItemId(BuyMonthGiftType type)
	{
		return (ItemID)Enum.Parse(typeof(ItemID), type.ToString());
	}
}

/// <summary>
/// The month gift on offer (the price tier the SDK uses) and what each month gift gives.
/// </summary>
public class BuyMonthGiftManager : MonoBehaviour
{
	public static BuyMonthGiftManager instance;

	/// <summary>
	/// Days of one month's subscription.
	/// </summary>
	public const int monthDays = 30;

	public BuyMonthGiftAttr[] buyMonthGiftAttrs;

	[NonSerialized]
	public BuyMonthGiftType buyMonthGiftType;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Picks the gift of the SDK's price tier: 1 gold, 2 platinum, any other VIP.
	/// </summary>
	public void Init()
	{
		switch (LMonthGiftManager.MonthGiftPriceUse)
		{
			case 1:
				buyMonthGiftType = BuyMonthGiftType.金牌会员礼包;
				break;
			case 2:
				buyMonthGiftType = BuyMonthGiftType.铂金会员礼包;
				break;
			default:
				buyMonthGiftType = BuyMonthGiftType.VIP会员礼包;
				break;
		}
	}

	/// <summary>
	/// The money price of itemId, 0 when it is not sold.
	/// </summary>
	static float GetPrice(int itemId)
	{
		LPayItem payItem = LPaymentConfigManager.GetPayConfigItem(itemId, 1, DealPayReason.unlock);
		return payItem == null ? 0 : payItem.priceInRMB;
	}

	/// <summary>
	/// Shown when the pay config sells the current month gift and gifts are not blocked.
	/// </summary>
	public bool BeShowBuyMonthGiftBtn()
	{
		return !UiMgr.self.isBlockGift && GetPrice((int)BuyMonthGiftAttr.GetItemId(buyMonthGiftType)) > 0;
	}

	/// <summary>
	/// True when the pack costs no more than the month gift, which then gives the pack with it.
	/// </summary>
	public bool BeInBuyMonthGiftPriceRange(int packageId)
	{
		return GetPrice(packageId) <= GetPrice((int)BuyMonthGiftAttr.GetItemId(buyMonthGiftType));
	}

	public BuyMonthGiftAttr GetBuyMonthGiftAttr(BuyMonthGiftType type)
	{
		for (int i = 0; i < buyMonthGiftAttrs.Length; i++)
		{
			if (buyMonthGiftAttrs[i].type == type)
			{
				return buyMonthGiftAttrs[i];
			}
		}
		return null;
	}

	public Sprite GetBuyMonthGiftBtnSprite()
	{
		return GetBuyMonthGiftAttr(buyMonthGiftType).btnSprite;
	}

	public List<GetItem> GetFirstGetItem(BuyMonthGiftType type)
	{
		return AddGetItems(new List<GetItem>(), GetBuyMonthGiftAttr(type).firstGetItems, 1);
	}

	public List<GetItem> GetEveryDayGetItem(BuyMonthGiftType type)
	{
		return AddGetItems(new List<GetItem>(), GetBuyMonthGiftAttr(type).everyDayGetItems, 1);
	}

	/// <summary>
	/// The whole month: the first day's items and each later day's, summed per item.
	/// </summary>
	public List<GetItem> GetAllDayGetItem(BuyMonthGiftType type)
	{
		BuyMonthGiftAttr attr = GetBuyMonthGiftAttr(type);
		return AddGetItems(AddGetItems(new List<GetItem>(), attr.firstGetItems, 1), attr.everyDayGetItems, monthDays - 1);
	}

	/// <summary>
	/// Adds times the items of "id_count,id_count" to all, one entry per item.
	/// </summary>
	static List<GetItem> AddGetItems(List<GetItem> all, string items, int times)
	{
		foreach (string s in items.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] v = s.Split('_');
			int itemId = int.Parse(v[0]);
			GetItem sum = all.Find(x => x.itemId == itemId);
			if (sum == null)
			{
				sum = new GetItem();
				sum.itemId = itemId;
				all.Add(sum);
			}
			sum.count += int.Parse(v[1]) * times;
		}
		return all;
	}
}
