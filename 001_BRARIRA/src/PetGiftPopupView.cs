/*
 * Shows the pet gift package popup and, when a monthly membership offer applies, replaces its
 * normal buy layout with a tip that bundles the pet package into that offer. OnEnable works out
 * whether the offer applies, and Refresh lays out buttons and the tip from that flag;
 * SetBuyMonthGift lets other screens force the flag. Close either starts a purchase or pops the
 * popup and hands control back to whichever selection screen is open. Buy picks a payment path by
 * the same flag, and both paths report to OnBuyResult, which closes the popup and updates the pet
 * and level screens.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetGiftPopupView : BaseView 
{
    /// <summary>
    /// Optional clip; OnEnter plays it only when one is assigned.
    /// </summary>
    public AudioClip _petGiftAc;
	/// <summary>
	/// Alternate layouts toggled by ShowBtUI.SetJudgeIsLooseUI; the month-offer branch of Refresh
	/// hides both.
	/// </summary>
	public GameObject strictObj;
	public GameObject looseObj;
	/// <summary>
	/// Every entry is hidden once the pet package counts as bought.
	/// </summary>
	public GameObject[] btnsBuy;
	public GameObject btnBuied;
	/// <summary>
	/// OnEnter plays its first animation once and queues the second to loop, so the skeleton data
	/// needs at least two animations.
	/// </summary>
	public SkeletonAnimation skeletonAnim;
    public Text tips;
	public GameObject btnBuyMonth;
	public GameObject btnBuyMonth_Special;
    /// <summary>
    /// True while the month offer replaces the normal buy flow; Refresh, Close and Buy all branch
    /// on it.
    /// </summary>
    private bool beBuyMonthGift;

    void OnEnable()
    {
        // The offer applies only when the month-gift button may show, the pet package price is
        // inside the month-gift range, and no month gift has been bought yet.
        beBuyMonthGift = (BuyMonthGiftManager.instance.BeShowBuyMonthGiftBtn()
		                  && BuyMonthGiftManager.instance.BeInBuyMonthGiftPriceRange((int)ItemID.PetPackage)
                          && !LMonthGiftManager.GetIsMonthGiftHasBuy());

        Refresh();
    }

    /// <summary>
    /// Forces the offer on or off and redraws at once.
    /// </summary>
    public void SetBuyMonthGift(bool beBuy)
    {
        beBuyMonthGift = beBuy;
        Refresh();
    }

    void Refresh()
    {
        // Special users always get the strict layout, whatever the global loose flag says.
        if (UiMgr.self.isSpecialUser)
            ShowBtUI.instance.SetJudgeIsLooseUI(false, strictObj, looseObj);
        else
            ShowBtUI.instance.SetJudgeIsLooseUI(ShowBtUI.instance.isLooseUI, strictObj, looseObj);

		// When the package is owned, every buy button is hidden and the bought marker shown;
		// otherwise only the marker is hidden and the buy buttons keep their current state.
		if (UiMgr.self.SetJudgePackageIsBuide((int)ItemID.PetPackage))
		{
			for (int i = 0; i < btnsBuy.Length; i++)
			{
				btnsBuy[i].SetActive(false);
				btnBuied.SetActive(true);
			}
		}
		else
		{
			btnBuied.SetActive(false);
		}

        // The tip stays hidden unless the month branch below shows it again.
        tips.gameObject.SetActive(false);

        if (beBuyMonthGift)
        {
            // Chooses the month gift by price tier: 1 gives 金牌会员礼包, 2 gives 铂金会员礼包, any other
            // value keeps VIP会员礼包.
            int itemID = (int)ItemID.VIP会员礼包;
            if (1 == LMonthGiftManager.MonthGiftPriceUse)
                itemID = (int)ItemID.金牌会员礼包;
            else if (2 == LMonthGiftManager.MonthGiftPriceUse)
                itemID = (int)ItemID.铂金会员礼包;

            LPayItem payItem = LPaymentConfigManager.GetPayConfigItem(itemID, 1,  DealPayReason.unlock, false);
            // Format slots: {0} is the chosen month gift's name, {1} the pet package's name, {2}
            // the monthly price in RMB from the count-1 unlock price entry.
            tips.text = string.Format("购买{0}即可获赠{1}，费用{2}元每月，每天可领取大量道具奖励，点击确认立即购买", LItemManager.Instance.GetItem(itemID).name, LItemManager.Instance.GetItem((int)ItemID.PetPackage).name, payItem.priceInRMB); 
            tips.gameObject.SetActive(true);
            // Non-special users get the plain month button and special users the alternate one;
            // both layouts are then hidden so only the tip and the month button remain.
            btnBuyMonth.SetActive(!UiMgr.self.isSpecialUser);
            btnBuyMonth_Special.SetActive(UiMgr.self.isSpecialUser);
            looseObj.SetActive(false);
            strictObj.SetActive(false);
        }
    }
	
	public void Close()
	{
        // With a pending offer for a non-special user, closing does not dismiss the popup: the
        // flag is cleared and the normal layout restored before Buy, so Buy takes its plain pet
        // package path.
        if (beBuyMonthGift && !UiMgr.self.isSpecialUser)
        {
            beBuyMonthGift = false;
            Refresh();
            Buy();
        }
		else
		{
            beBuyMonthGift = false;
			// In every other case, including a pending offer for a special user, the popup is
			// popped from the context stack and the flag is cleared.
			Singleton<ContextManager>.Instance.Pop ();

			// Unless the purchase happened during revive, and only while autoShowGift is set, the
			// first open screen in the order RoleSelect, PetSelect, LevelSelect, GiftBox, Relive
			// is asked to check its next auto gift panel; at most one is notified.
			if (!UiMgr.self.buyPackageWhenRevive)
			{
				if (UiMgr.self.autoShowGift && Singleton<UIManager>.Instance.HasSingleUI (UIType.RoleSelect)) {

					var role = Singleton<UIManager>.Instance.GetSingleUI(UIType.RoleSelect).GetComponent<RoleSelectView>();
					
					role.SetJudgeAutoEnterGiftPanel();
				}
				else if (UiMgr.self.autoShowGift && Singleton<UIManager>.Instance.HasSingleUI (UIType.PetSelect)) {
					
					var pet = Singleton<UIManager>.Instance.GetSingleUI(UIType.PetSelect).GetComponent<PetSelectView>();
					
					pet.SetJudgeAutoEnterGiftPanel();
				}
				else if (UiMgr.self.autoShowGift && Singleton<UIManager>.Instance.HasSingleUI (UIType.LevelSelect)) {
					
					var level = Singleton<UIManager>.Instance.GetSingleUI(UIType.LevelSelect).GetComponent<LevelSelectView>();
					
					level.SetJudgeAutoEnterGiftPanel();
				}
				else if (UiMgr.self.autoShowGift && Singleton<UIManager>.Instance.HasSingleUI (UIType.GiftBox)) {
					
					var giftBox = Singleton<UIManager>.Instance.GetSingleUI(UIType.GiftBox).GetComponent<GiftBoxView>();
					
					giftBox.SetJudgeAutoEnterGiftPanel();
				}
				else if (UiMgr.self.autoShowGift && Singleton<UIManager>.Instance.HasSingleUI (UIType.Relive)) {
					
					var relive = Singleton<UIManager>.Instance.GetSingleUI(UIType.Relive).GetComponent<RelivePopupView>();
					
					relive.SetJudgeAutoEnterGiftPanel();
				}
			}
			else
			{
				// After a revive-time purchase, the record of gift types already shown is cleared
				// instead.
				ShowGiftBox.instance.hadShowGiftTypes.Clear();
			}

			// State 1 is reset to 0 and Time.timeScale restored to 1; OnBuyResult changes 1 to 2
			// before calling Close, so after a successful purchase this restore is skipped.
			if (UiMgr.self.enterPetGiftFighting == 1)
			{
                UiMgr.self.enterPetGiftFighting = 0;
				Time.timeScale = 1;
			}
		}
	}
	
	/// <summary>
	/// Without the offer, the pet package is bought through LPayment with a gift log record; with
	/// it, through UiMgr.SetBuyThingPassSDK.
	/// </summary>
	public void Buy()
	{
        if (!beBuyMonthGift)
        {
            LPayment.Instance.StartBuyItem((int)ItemID.PetPackage, 1, (result, code, num) => {
                                OnBuyResult(result, code, num);
                            }, LogData.Get(LPayReason.PayReason_Gift, (int)ItemID.PetPackage, 1, -1), true, false);
        }
        else
        {
			UiMgr.self.SetBuyThingPassSDK((int)ItemID.PetPackage, 1, true, OnBuyResult, true);
        }
	}
	
	private void OnBuyResult(PayResult result, int param1, int payType)
	{
        // Only a 计费成功 result acts; any other result leaves the popup as it is.
        if (result.code == PayResultCode.计费成功)
		{
            // A purchase made in game with no HP left is flagged as a revive purchase, which makes
            // Close clear shown gift types instead of chaining to an auto gift panel.
            if (Data.self.IsInGame && PlayerDataMgr.instance.hpShowNum <= 0)
                UiMgr.self.buyPackageWhenRevive = true;
            if (UiMgr.self.enterPetGiftFighting == 1)
            {
                UiMgr.self.enterPetGiftFighting = 2;
            }

            // Cleared before Close so Close dismisses the popup instead of starting another
            // purchase.
            beBuyMonthGift = false;
            Close();
			// Each of the five pets is passed with count 1 and a third argument of 5.
			UiMgr.self.SetGainThingItem((int)ItemID.Pet1, 1, 5);
            UiMgr.self.SetGainThingItem((int)ItemID.Pet2, 1, 5);
            UiMgr.self.SetGainThingItem((int)ItemID.Pet3, 1, 5);
            UiMgr.self.SetGainThingItem((int)ItemID.Pet4, 1, 5);
            UiMgr.self.SetGainThingItem((int)ItemID.Pet5, 1, 5);

			// An open pet screen hides its gift button and redraws its selection; an open level
			// screen rechecks its package state.
			if (Singleton<UIManager>.Instance.HasSingleUI (UIType.PetSelect)) {
				var pet = Singleton<UIManager>.Instance.GetSingleUI(UIType.PetSelect).GetComponent<PetSelectView>();
				pet.SetRefreshPetGiftBtn();
				pet.ShowSelectFrame();
			}

			if(Singleton<UIManager>.Instance.HasSingleUI (UIType.LevelSelect))
			{
				Singleton<UIManager>.Instance.GetSingleUI(UIType.LevelSelect).GetComponent<LevelSelectView>().SetJudgePackage();
			}
		}
	}
	
	public override void OnEnter (BaseContext context)
	{
		base.OnEnter (context);

		Popup popup = this.GetComponent<Popup>();
		if (popup)
			popup.Open();

        if (_petGiftAc)
            Data.self.SetPlayEffectAC(_petGiftAc);

		// Track 0 plays animation 0 once, then animation 1 follows as a loop with no delay.
		skeletonAnim.state.SetAnimation(0, skeletonAnim.skeleton.Data.Animations[0],false);
		skeletonAnim.state.AddAnimation(0, skeletonAnim.skeleton.Data.Animations[1],true,0);
	}
	
	public override void OnExit (BaseContext context)
	{
		base.OnExit (context);

		Popup popup = this.GetComponent<Popup>();
		if (popup)
			popup.Close();
	}
	
	void Update()
	{
		// Escape behaves like the close button while not paused, so it can also start the purchase
		// path in Close.
		if(Input.GetKeyDown(KeyCode.Escape) && !this._isPause)
		{
			Close();
		}
	}
}
