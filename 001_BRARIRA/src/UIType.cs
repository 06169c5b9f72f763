/*
 * Defines a fixed set of UI screens and popups as shared UIType instances, each holding a
 * resource-style path and a short name taken from that path. Contexts pass one of these instances
 * to their base constructor to say which view they belong to. Instances cannot change after
 * construction, so the same static objects can be shared freely and compared by reference.
 */
using System;
using UnityEngine;

public class UIType
{
	/// <summary>
	/// Each entry below is created once during static initialisation; its Name is the segment after
	/// the last slash, for example StartGameView here.
	/// </summary>
	public static readonly UIType StartGameMenu = new UIType("View/StartGameView");
	public static readonly UIType RoleSelect = new UIType("View/RoleSelectView");
	public static readonly UIType PetSelect = new UIType("View/PetSelectView");
	public static readonly UIType LevelSelect = new UIType("View/LevelSelectView");
	public static readonly UIType Loading = new UIType("View/LoadingView");
    public static readonly UIType MainMenu = new UIType("View/MainMenuView");
    public static readonly UIType BuyTips = new UIType("View/BuyTipsPopup");
    public static readonly UIType Relive = new UIType("View/RelivePopupView");
	public static readonly UIType Win = new UIType("View/WinPopupView");
	public static readonly UIType PetGift = new UIType("View/PetGiftPopupView");
	public static readonly UIType Shop = new UIType("View/ShopPopupView");
    public static readonly UIType RoleUpgrade = new UIType("View/RoleUpgradeView");
    public static readonly UIType PetUpgrade = new UIType("View/PetUpgradeView");
    public static readonly UIType PauseGame = new UIType("View/PausePopupView");
	public static readonly UIType Achieves = new UIType("View/ArchievesPopupView");
	public static readonly UIType GiftBox = new UIType("View/GiftBoxView");
	public static readonly UIType Sign = new UIType("View/SignPopupView");
	public static readonly UIType RoleGift = new UIType("View/RoleGiftPopupView");
	public static readonly UIType HelpView = new UIType("View/HelpPopupView");
	public static readonly UIType AboutView = new UIType("View/AboutPopupView");
    public static readonly UIType CDKView = new UIType("View/CDKPopupView");
	public static readonly UIType WhetherContinueView = new UIType("View/WhetherContinuePopupView");
	public static readonly UIType NewComerView = new UIType("View/NewComerPopupView");
	public static readonly UIType PennyView = new UIType("View/PennyPopupView");
	public static readonly UIType PauseSecondView = new UIType("View/PauseSecondPopupView");
	public static readonly UIType TrialRoleView = new UIType("View/TrialRolePopupView");
    public static readonly UIType SpecialSecond = new UIType("View/SpecialSecondPopupView");
    public static readonly UIType GameTip = new UIType("View/GameTipPopupView");
	public static readonly UIType Festival = new UIType("View/FestivalPopupView");
    public static readonly UIType Exchanger = new UIType("View/ExchangerPopupView");
	public static readonly UIType ExchangerTips = new UIType("View/ExchangerTipsPopup");
	public static readonly UIType BuyMonthGift = new UIType("View/BuyMonthGiftPopupView");
	public static readonly UIType MonthSecond = new UIType("View/MonthSecondPopupView");
	public static readonly UIType MonthGiftDetial = new UIType("View/MonthGiftDetialView");
	public static readonly UIType RecoverBuyThing = new UIType("View/RecoverBuyThingsPanel");

    public string Path { get; private set;}
	
	public string Name { get; private set; }

	public UIType(string path)
	{
		Path = path;
		// LastIndexOf finds the final slash: for "View/LoadingView" it is 4, so the name starts at
		// 5 and becomes "LoadingView"; a path with no slash gives -1 + 1 = 0 and keeps the whole
		// string.
		Name = path.Substring(path.LastIndexOf('/') + 1);
	}

	/// <summary>
	/// Used for logging; prints both the full path and the derived name.
	/// </summary>
	public override string ToString()
	{
		return String.Format("path : {0} name : {1}", Path, Name);
	}
}
