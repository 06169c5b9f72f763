/// <summary>
/// Serializable enumeration of three membership gift packages whose names also appear in ItemID.
/// </summary>
[System.Serializable]
public enum BuyMonthGiftType
{
    VIP会员礼包,
    金牌会员礼包,
    铂金会员礼包,
}
