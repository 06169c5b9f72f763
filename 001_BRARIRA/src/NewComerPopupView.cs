using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Newcomer gift (thing 7) pop-up. It can open first as a month-gift offer.
/// </summary>
public class NewComerpopupView : BaseView
{
    public GameObject strictObj;
    public GameObject looseObj;
    public Text tips;
    public GameObject btnBuyMonth;
    public GameObject btnBuyMonth_Special;
    private bool beBuyMonthGift = false;

    void OnEnable()
    {
        // Worked out again on every enable. The offer shows only if the month button is allowed,
        // price range 7 applies and the month gift is not yet bought.
        beBuyMonthGift = BuyMonthGiftManager.instance.BeShowBuyMonthGiftBtn() && BuyMonthGiftManager.instance.BeInBuyMonthGiftPriceRange((int)ItemID.NewComerPackage) && !(LMonthGiftManager.GetIsMonthGiftHasBuy());
        Refresh();
    }

    public void SetBuyMonthGift(bool beBuy)
    {
        this.beBuyMonthGift = beBuy;
        Refresh();
    }

    void Refresh()
    {
        //1.自动判断背景显示使用哪一个
        if (UiMgr.self.isSpecialUser == true)
        {
            ShowBtUI.instance.SetJudgeIsLooseUI(false, strictObj, looseObj);
        }
        else
        {
            ShowBtUI.instance.SetJudgeIsLooseUI(ShowBtUI.instance.isLooseUI, strictObj, looseObj);
        }
        //2.把文本恢复
        tips.gameObject.SetActive(false);
        //3.判断是否需要转换为月礼，以及UI显示
        if (this.beBuyMonthGift)
        {
            // MonthGiftPriceUse 1 maps to thing 11, 2 maps to thing 12, and anything else to thing
            // 10. The shown price comes from that thing's pay config.
            int thingID = (int)ItemID.VIP会员礼包;
            if (LMonthGiftManager.MonthGiftPriceUse == 1)
            {
                thingID = (int)ItemID.金牌会员礼包;
            }
            else if (LMonthGiftManager.MonthGiftPriceUse == 2)
            {
                thingID = (int)ItemID.铂金会员礼包;
            }
            LPayItem item = LPaymentConfigManager.GetPayConfigItem(thingID, 1, DealPayReason.unlock, false);
            tips.text = string.Format("购买{0}即可获赠{1}，费用{2}元每月，每天可领取大量道具奖励，点击确认立即购买", LItemManager.Instance.GetItem(thingID).name, LItemManager.Instance.GetItem((int)ItemID.NewComerPackage).name, item.priceInRMB);
            tips.gameObject.SetActive(true);
            btnBuyMonth.SetActive(!UiMgr.self.isSpecialUser);
            btnBuyMonth_Special.SetActive(UiMgr.self.isSpecialUser);

            //两个背景图都隐藏。
            looseObj.SetActive(false);
            strictObj.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !_isPause)
        {
            Close();
        }
    }

    public void Close()
    {
        // For non-special users, closing the month offer switches to the plain newcomer view and
        // starts the newcomer purchase instead of closing. Special users close directly.
        if (this.beBuyMonthGift && !UiMgr.self.isSpecialUser)
        {
            this.beBuyMonthGift = false;
            Refresh();
            this.SetBuyNewComerGift();
            return;
        }
        this.beBuyMonthGift = false;
        ContextManager.Instance.Pop();
        // After the pop, and only when autoShowGift is set, the first open screen in this order is
        // asked to auto-show its gift panel.
        if (UiMgr.self.autoShowGift && UIManager.Instance.HasSingleUI(UIType.RoleSelect))
        {
            UIManager.Instance.GetSingleUI(UIType.RoleSelect).GetComponent<RoleSelectView>().
                SetJudgeAutoEnterGiftPanel();
        }
        else if (UiMgr.self.autoShowGift && UIManager.Instance.HasSingleUI(UIType.PetSelect))
        {
            UIManager.Instance.GetSingleUI(UIType.PetSelect).GetComponent<PetSelectView>().
                SetJudgeAutoEnterGiftPanel();
        }
        else if (UiMgr.self.autoShowGift && UIManager.Instance.HasSingleUI(UIType.LevelSelect))
        {
            UIManager.Instance.GetSingleUI(UIType.LevelSelect).GetComponent<LevelSelectView>().
                SetJudgeAutoEnterGiftPanel();
        }
        else if (UiMgr.self.autoShowGift && UIManager.Instance.HasSingleUI(UIType.GiftBox))
        {
            UIManager.Instance.GetSingleUI(UIType.GiftBox).GetComponent<GiftBoxView>().
                SetJudgeAutoEnterGiftPanel();
        }
        else if (UiMgr.self.autoShowGift && UIManager.Instance.HasSingleUI(UIType.Relive))
        {
            UIManager.Instance.GetSingleUI(UIType.Relive).GetComponent<RelivePopupView>().
                SetJudgeAutoEnterGiftPanel();
        }
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        Popup popup = GetComponent<Popup>();
        if (popup)
        {
            popup.Open();
        }
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        Popup popup = GetComponent<Popup>();
        if (popup)
        {
            popup.Close();
        }

    }

    public void SetBuyNewComerGift()
    {
        // Outside the offer, item 7 is bought directly and logged as a newcomer gift. During the
        // offer it goes through UiMgr's SDK path.
        if (!this.beBuyMonthGift)
        {
            LPayment.Instance.StartBuyItem(
                (int)ItemID.NewComerPackage,
                1,
                (PayResult result, int code, int num) =>
                {
                    OnBuyResult(result, code, num);
                },
                LogData.Get(
                    LPayReason.PayReason_Gift, (int)ItemID.NewComerPackage, 1, -1),
                true,
                false
                );
        }
        else
        {
            UiMgr.self.SetBuyThingPassSDK(
                (int)ItemID.NewComerPackage,
                1,
                true,
                OnBuyResult,
                true
                );
        }
    }

    /// <summary>
    /// The flag is cleared before Close, so Close pops the view rather than restarting a purchase.
    /// The gain display shows thing 1 x15, the same grant that id 7 gives in CDKPopupView.
    /// </summary>
    private void OnBuyResult(PayResult result, int param1, int payType)
    {
        if (result.code == PayResultCode.计费成功)
        {
            this.beBuyMonthGift = false;
            Close();
            if (UIManager.Instance.HasSingleUI(UIType.LevelSelect))
            {
                UIManager.Instance.GetSingleUI(UIType.LevelSelect).
                GetComponent<LevelSelectView>().btnNewComer.SetActive(false);
            }
            UiMgr.self.SetGainThingItem(ConstString.diamondId, 15, 1);
        }
    }
}
