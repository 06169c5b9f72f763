/*
 * Shows the monthly gift subscription popup for the gift type chosen in BuyMonthGiftManager.
 * OnEnter opens the popup animation, plays an optional sound and calls Refresh, which fills the
 * price labels from the payment config, the title sprite, the buy or claim state and three reward
 * lists. Buying is handed to LMonthGiftManager, and OnBuyResult refreshes the view when a payment
 * reports success.
 */
using UnityEngine;
using DG.Tweening;
using GMGSDK;
using LSDK;
using UnityEngine.UI;
using System.Collections.Generic;

public class BuyMonthGiftPopupContext : BaseContext
{
	public BuyMonthGiftPopupContext() : base(UIType.BuyMonthGift){}
}

public class BuyMonthGiftPopupView : BaseView
{
	public AudioClip _petGiftAc;

    public Image giftTitle;
	
    public GameObject btnBuy;
    public GameObject btnGet;
    public GameObject hasGet;

    public Text buyPriceText;
    public Text needPriceText;
    public Text allDayGet;
    public Text firstGet;
    public Text everyDayGet;

    public void Refresh()
    {
        BuyMonthGiftAttr buyAttr = BuyMonthGiftManager.instance.GetBuyMonthGiftAttr(BuyMonthGiftManager.instance.buyMonthGiftType);

        LPayItem payItem = LPaymentConfigManager.GetPayConfigItem((int)buyAttr.itemId, 1, DealPayReason.unlock);
        buyPriceText.text = string.Format("{0}元/月", payItem.priceInRMB);
        needPriceText.text = string.Format("{0}元/月", payItem.priceInRMB);

        giftTitle.sprite = buyAttr.giftTitleSprite;

        // Status drives the buttons: NO_BUY shows only Buy, CAN_GET shows Get, HAD_GET shows the
        // claimed marker, and any other status shows neither of the last two.
        btnBuy.SetActive(LMonthGiftManager.MonthGiftStatus == MonthGiftStatusType.NO_BUY);
        if (LMonthGiftManager.MonthGiftStatus != MonthGiftStatusType.NO_BUY)
        {
            btnGet.SetActive(LMonthGiftManager.MonthGiftStatus == MonthGiftStatusType.CAN_GET);
            hasGet.SetActive(LMonthGiftManager.MonthGiftStatus == MonthGiftStatusType.HAD_GET);
        }
        else
        {
            btnGet.SetActive(false);
            hasGet.SetActive(false);
        }

        allDayGet.text = "每月累计可以领取：" + ShowGetText(BuyMonthGiftManager.instance.GetAllDayGetItem(BuyMonthGiftManager.instance.buyMonthGiftType));
        firstGet.text = "第一天可以领取：" + ShowGetText(BuyMonthGiftManager.instance.GetFirstGetItem(BuyMonthGiftManager.instance.buyMonthGiftType));
        everyDayGet.text = "订购期间每天可领取" + ShowGetText(BuyMonthGiftManager.instance.GetEveryDayGetItem(BuyMonthGiftManager.instance.buyMonthGiftType));
    }

    /// <summary>
    /// Joins entries as name, " * ", count, with the separator only between entries, e.g. two items
    /// give "A * 1、B * 2"; an empty list yields an empty string.
    /// </summary>
    string ShowGetText(List<GetItem> getList)
    {
        string result = string.Empty;
        for (int i = 0; i < getList.Count; i++)
        {
            result += LItemManager.Instance.GetItem(getList[i].itemId).name;
            result += " * ";
            result += getList[i].count;
            if(i < getList.Count - 1)
            {
                result += "、";
            }
        }
        return result;
    }

	public void Close()
	{
        ContextManager.Instance.Pop();
    }

    public void Buy()
    {
        LMonthGiftManager.OnBuyMonthGiftButtonClick();
    }

    /// <summary>
    /// Any result code other than success leaves the view unchanged.
    /// </summary>
    void OnBuyResult(PayResult result, int param1, int payType)
    {
        if(result.code == PayResultCode.计费成功)
        {
            Refresh();
        }
    }

    /// <summary>
    /// Opens the details popup on top of this one, leaving this view on the stack.
    /// </summary>
    public void OnDetials()
    {
        ContextManager.Instance.Push(new MonthGiftDetialContext());
    }

    public override void OnEnter(BaseContext context)
	{
        print("打开");
		base.OnEnter(context);
		Popup p = GetComponent<Popup>();
		if (p != null) 
		{
			p.Open ();	
		}

        // The sound plays before Refresh on every entry, so status is re-read whenever the popup
        // reopens.
        if (_petGiftAc != null)							
            Data.self.SetPlayEffectAC(_petGiftAc);
        Refresh();
	}
	
	public override void OnExit(BaseContext context)
	{
		base.OnExit(context);
		Popup p = GetComponent<Popup>();
		if (p != null) 
		{
			p.Close ();	
		}
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && !_isPause)
		{
			Close();
		}
	}
}
