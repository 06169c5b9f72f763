/*
 * Runs the role gift package popup and its purchase. On enable it decides whether to offer a month
 * gift upsell instead. Refresh lays out the strict or loose button sets, the bought state and, for
 * the upsell, a tip naming the month package and its price. Close with the upsell active for
 * non-special users drops the upsell and starts a buy; otherwise it pops the popup, resets the
 * fighting flag and re-runs the auto gift check on an open view. A successful purchase selects
 * player id 3, grants three player items and refreshes the selection views.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RoleGiftPoputView : BaseView
{
    public AudioClip _roleGiftAc;
    public GameObject strictObj;
    public GameObject looseObj;
    public GameObject[] btnsBuy;
    public GameObject btnBuied;
    public SkeletonAnimation skeletonAnim;
    public Text tips;

    public GameObject btnMonthBuy;
    public GameObject btnMonthBuy_Special;

    /// <summary>
    /// True only when the month gift button may show, its price range covers the role package and
    /// no month gift is owned yet. While it is true, Refresh hides both layouts and shows a month
    /// buy button.
    /// </summary>
    bool beBuyMonthGift;
    Action<bool> callBack;

    void OnEnable()
    {
        beBuyMonthGift = BuyMonthGiftManager.instance.BeShowBuyMonthGiftBtn() && BuyMonthGiftManager.instance.BeInBuyMonthGiftPriceRange((int)ItemID.RolePackage) && !LMonthGiftManager.GetIsMonthGiftHasBuy();
        Refresh();
    }

    void Refresh()
    {
        tips.gameObject.SetActive(false);
        // Special users always pass false as the loose flag, while other users follow
        // ShowBtUI.instance.isLooseUI.
        if (UiMgr.self.isSpecialUser)
        {
            ShowBtUI.instance.SetJudgeIsLooseUI(false, strictObj, looseObj);
        }
        else
        {
            ShowBtUI.instance.SetJudgeIsLooseUI(ShowBtUI.instance.isLooseUI, strictObj, looseObj);
        }

        // When the role package is already bought, every buy button is hidden and the bought
        // marker is shown. The other branch hides only the marker and leaves btnsBuy as they are.
        if (UiMgr.self.SetJudgePackageIsBuide((int)ItemID.RolePackage))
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

        if (beBuyMonthGift)
        {
            // MonthGiftPriceUse selects the package: 1 gives 金牌会员礼包, 2 gives 铂金会员礼包 and any other
            // value keeps VIP会员礼包. Its pay config supplies priceInRMB for the tip.
            int monthKey = (int)ItemID.VIP会员礼包;

            if (LMonthGiftManager.MonthGiftPriceUse == 1)
            {
                monthKey = (int)ItemID.金牌会员礼包;
            }
            else if (LMonthGiftManager.MonthGiftPriceUse == 2)
            {
                monthKey = (int)ItemID.铂金会员礼包;
            }
            LPayItem payCorrespondItemMont = LPaymentConfigManager.GetPayConfigItem(monthKey, 1, DealPayReason.unlock, false);

            tips.text = string.Format("购买{0}即可获赠{1}，费用{2}元每月，每天可领取大量道具奖励，点击确认立即购买", LItemManager.Instance.GetItem(monthKey).name, LItemManager.Instance.GetItem((int)ItemID.RolePackage).name, payCorrespondItemMont.priceInRMB.ToString());

            tips.gameObject.SetActive(true);

            btnMonthBuy.SetActive(!UiMgr.self.isSpecialUser);
            btnMonthBuy_Special.SetActive(UiMgr.self.isSpecialUser);
            looseObj.SetActive(false);
            strictObj.SetActive(false);
        }
        else
        {
            btnMonthBuy.SetActive(false);
            btnMonthBuy_Special.SetActive(false);
        }
    }

    public void SetBuyMonthGift(bool beBuy)
    {
        beBuyMonthGift = beBuy;
        Refresh();
    }

    public void Close()
    {
        // The upsell is cleared and redrawn before Buy, so Buy takes the plain LPayment path for
        // the role package.
        if (beBuyMonthGift && !UiMgr.self.isSpecialUser)
        {
            beBuyMonthGift = false;
            Refresh();
            Buy();
        }
        else
        {
            beBuyMonthGift = false;
            Singleton<ContextManager>.Instance.Pop();
            // An enterRoleGiftFighting value of 1 is reset to 0 and time resumes; a value of 2,
            // set by a successful purchase, skips this step.
            if (UiMgr.self.enterRoleGiftFighting == 1)
            {
                UiMgr.self.enterRoleGiftFighting = 0;
                Time.timeScale = 1f;
            }
            // After a purchase made during a revive, the auto gift chain is not resumed and the
            // record of gifts already shown is cleared instead.
            if (!UiMgr.self.buyPackageWhenRevive)
            {
                // The views are checked in the order RoleSelect, PetSelect, LevelSelect, GiftBox,
                // Relive. Only the first open one resumes its gift check, and none does when
                // autoShowGift is false.
                if (UiMgr.self.autoShowGift && UIManager.Instance.HasSingleUI(UIType.RoleSelect))
                {
                    UIManager.Instance.GetSingleUI(UIType.RoleSelect).GetComponent<RoleSelectView>().SetJudgeAutoEnterGiftPanel();
                }
                else if (UiMgr.self.autoShowGift && UIManager.Instance.HasSingleUI(UIType.PetSelect))
                {
                    UIManager.Instance.GetSingleUI(UIType.PetSelect).GetComponent<PetSelectView>().SetJudgeAutoEnterGiftPanel();
                }
                else if (UiMgr.self.autoShowGift && UIManager.Instance.HasSingleUI(UIType.LevelSelect))
                {
                    UIManager.Instance.GetSingleUI(UIType.LevelSelect).GetComponent<LevelSelectView>().SetJudgeAutoEnterGiftPanel();
                }
                else if (UiMgr.self.autoShowGift && UIManager.Instance.HasSingleUI(UIType.GiftBox))
                {
                    UIManager.Instance.GetSingleUI(UIType.GiftBox).GetComponent<GiftBoxView>().SetJudgeAutoEnterGiftPanel();
                }
                else if (UiMgr.self.autoShowGift && UIManager.Instance.HasSingleUI(UIType.Relive))
                {
                    UIManager.Instance.GetSingleUI(UIType.Relive).GetComponent<RelivePopupView>().SetJudgeAutoEnterGiftPanel();
                }
            }
            else
            {
                ShowGiftBox.instance.hadShowGiftTypes.Clear();
            }
        }
    }

    public void Buy()
    {
        // Without the upsell the package goes to LPayment with a PayReason_Gift log; with it, the
        // purchase passes through UiMgr's SDK path. Both end in OnBuyResult.
        if (!beBuyMonthGift)
        {
            LPayment.Instance.StartBuyItem((int)ItemID.RolePackage, 1, (s, i, o) => { OnBuyResult(s, i, o); }, 
                LogData.Get(LPayReason.PayReason_Gift, 6, 1, -1), true, false);
        }
        else
        {
            UiMgr.self.SetBuyThingPassSDK((int)ItemID.RolePackage, 1, true, OnBuyResult, true);
        }
    }

    void OnBuyResult(PayResult result, int param1, int payType)
    {
        if (result.code == PayResultCode.计费成功)
        {
            PlayerDataMgr.instance.curPlayerId = 3;//这里比较特殊    选中的id
            PlayerDataMgr.instance.curTempPlayerId = PlayerDataMgr.instance.curPlayerId;
            // In game with hpShowNum at or below zero, the purchase counts as made during a
            // revive, which makes Close skip the auto gift chain.
            if (Data.self.IsInGame && PlayerDataMgr.instance.hpShowNum <= 0)
            {
                UiMgr.self.buyPackageWhenRevive = true;
            }
            if (UiMgr.self.enterRoleGiftFighting == 1)
            {
                UiMgr.self.enterRoleGiftFighting = 2;
            }
            // Clearing the upsell before Close makes Close pop the popup instead of starting
            // another Buy.
            beBuyMonthGift = false;

            Close();

            // The items are granted only after the popup has been closed.
            UiMgr.self.SetGainThingItem((int)ItemID.Player2, 1, 3);
            UiMgr.self.SetGainThingItem((int)ItemID.Player3, 1, 3);
            UiMgr.self.SetGainThingItem((int)ItemID.Player4, 1, 3);

            if (UIManager.Instance.HasSingleUI(UIType.RoleSelect))
            {
                RoleSelectView roleSelectView = UIManager.Instance.GetSingleUI(UIType.RoleSelect).GetComponent<RoleSelectView>();
                roleSelectView.SetRefreshRoleGiftBtn();
                roleSelectView.ShowSelectFrame();
            }
            if (UIManager.Instance.HasSingleUI(UIType.LevelSelect))
            {
                UIManager.Instance.GetSingleUI(UIType.LevelSelect).GetComponent<LevelSelectView>().SetJudgePackage();
            }
            UiMgr.self.tempChangeRoleId = 3;
        }
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        Popup popupAppear = GetComponent<Popup>();
        if (popupAppear)
        {
            popupAppear.Open();
        }
        if (_roleGiftAc)
        {
            Data.self.SetPlayEffectAC(_roleGiftAc);
        }
        // Animation 0 plays once, then animation 1 is queued to loop, so the skeleton data needs
        // at least two animations.
        skeletonAnim.state.SetAnimation(0, skeletonAnim.skeleton.Data.Animations[0], false);
        skeletonAnim.state.AddAnimation(0, skeletonAnim.skeleton.Data.Animations[1], true, 0);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);

        Popup popupAppear = GetComponent<Popup>();
        if (popupAppear)
        {
            popupAppear.Close();
        }
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // As in the revive popup, Escape closes only while the view is not paused.
            if (!_isPause)
            {
                Close();
            }
        }
    }
}
