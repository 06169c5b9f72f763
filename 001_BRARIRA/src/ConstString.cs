/*
 * Static readonly values shared across the game: three vibration position keys, text pieces for a
 * spend prompt, page and gift labels grouped under 打点, and item ids. Callers read them by name;
 * nothing here changes them.
 */
using UnityEngine;

public class ConstString {
	/// <summary>
	/// 短震动 摇一摇  轻柔
	/// </summary>
	public static readonly string messageUpPos = "up";
	/// <summary>
	/// 中震动 直接播震动  轻柔
	/// </summary>
	public static readonly string messageMiddlePos = "middle";
	/// <summary>
	/// 长震动 延长震动  剧烈
	/// </summary>
	public static readonly string messageDownPos = "down";

	/// <summary>
	/// 文本
	/// </summary>
	public static readonly string whetherSpend="是否花费";
	public static readonly string buy="购买";
	public static readonly string yuan="元";
	
	/// <summary>
	/// 打点
	/// </summary>
	public static readonly string homePage="首页";//退出

	/// <summary>
	/// Each sub-label starts with its page's label, so every label from one page shares that page's
	/// prefix, e.g. 角色界面 and 角色界面角色礼包.
	/// </summary>
	public static readonly string  selectRolePage="角色界面";//退出
	public static readonly string  selectRolePage_RoleGift="角色界面角色礼包";//角色界面角色礼包
	public static readonly string  selectRolePage_Awaken="角色界面觉醒";//角色界面觉醒

	public static readonly string  selectPetPage="宠物界面";//退出
	public static readonly string  selectPetPage_PetGift="宠物界面宠物礼包";//宠物界面宠物礼包

	public static readonly string  selectLevelPage="选关界面";//退出
	public static readonly string  selectLevelPage_NewComerGift="选关界面新手礼包";//选关界面新手礼包
	public static readonly string  selectLevelPage_PennyGift="选关界面金币礼包";//选关界面金币礼包
	public static readonly string  selectLevelPage_RoleGift="选关界面角色礼包";//选关界面角色礼包
	public static readonly string  selectLevelPage_PetGift="选关界面宠物礼包";//选关界面宠物礼包

	public static readonly string roleGiftPage ="角色礼包界面";
	public static readonly string petGiftPage="宠物礼包界面";
	public static readonly string newComerPage="新手礼包界面";
	public static readonly string pennyPage="金币礼包界面";
	public static readonly string revivePage="复活界面";
	public static readonly string revivePage_RoleGift="复活界面较色礼包";

	/// <summary>
	/// Cast from the ItemID enum once, when the class is first used, so these ints always match the
	/// enum values.
	/// </summary>
	public static readonly int diamondId = (int)ItemID.Diamond;
	public static readonly int coinThingId = (int)ItemID.Coin;

}
