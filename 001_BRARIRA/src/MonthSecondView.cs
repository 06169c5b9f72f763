/*
 * Confirmation popup for a purchase or month-card offer. SetInfo fills the texts and stores the
 * yes and lose callbacks in static fields. SetDone and SetExit pop the view and then run the
 * matching callback. On enter, the title image is chosen from UiMgr.self.tempBuyItemId, and a
 * consume label is built once from UiMgr's consume type and item when its show flag is set.
 * SetDetial opens the month gift detail popup on top.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonthSecondContext : BaseContext
{
    public MonthSecondContext() : base(UIType.MonthSecond)
    {
    }
}

public class MonthSecondPopupView : BaseView
{
    public Text tipTitle;
    public Text tipText;
    /// <summary>
    /// Static, so both callbacks outlive the view; each SetInfo call replaces both, and the lose
    /// callback becomes null when omitted.
    /// </summary>
    static CallBack_Void yesCallBack = null;
    static CallBack_Void loseCallBack = null;
    public Text consumeText;
    public GameObject[] titleImgs;
    public GameObject btnBuy;
    public Text tipMonth;
    public GameObject btnBuyMonth;
    public GameObject btnBuyMonth_Special;//特许用户使用老版本手机图片
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !_isPause)
        {
            Close();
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
        SetShowTitleImg();
        SetShowTargetInfo();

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

    public void Close()
    {
        Singleton<ContextManager>.Instance.Pop();
    }

    /// <summary>
    /// 设置月度等级礼包差值
    /// </summary>
    /// <param name="tiptitle"></param>
    /// <param name="tiptext"></param>
    /// <param name="succ"></param>
    /// <param name="lose"></param>
    public void SetInfo(CallBack_Void succ, string tiptitle, string tiptext, CallBack_Void lose = null, string _tipMonth = "")
    {
        yesCallBack = succ;
        loseCallBack = lose;
        tipTitle.text = tiptitle;
        tipText.text = tiptext;
        // An empty month text only hides the month label and leaves the buttons as they are;
        // otherwise the label shows, the normal or special month button is chosen by
        // isSpecialUser, and btnBuy hides.
        if (_tipMonth.Equals(string.Empty))
        {
            tipMonth.gameObject.SetActive(false);
        }
        else
        {
            tipMonth.text = _tipMonth;
            btnBuyMonth.SetActive(!UiMgr.self.isSpecialUser);
            btnBuyMonth_Special.SetActive(UiMgr.self.isSpecialUser);
            btnBuy.SetActive(false);
        }
    }

    public void SetDone()
    {
        // The popup is popped before the callback runs, so the callback sees the stack without
        // this view.
        Close();
        if (yesCallBack != null)
            yesCallBack();
    }

    public void SetExit()
    {
        Close();
        if (loseCallBack != null)
            loseCallBack();
    }

    public void SetDetial()
    {
        Singleton<ContextManager>.Instance.Push(new MonthGiftDetialContext());
    }

    void SetShowTitleImg()
    {
        for (int i = 0; i < titleImgs.Length; i++)
        {
            titleImgs[i].SetActive(false);
        }
        // Coin picks title 0, diamond picks 1 and every other item picks 2, so titleImgs needs
        // three entries.
        if (UiMgr.self.tempBuyItemId == ConstString.coinThingId)
        {
            titleImgs[0].SetActive(true);
        }
        else if (UiMgr.self.tempBuyItemId == ConstString.diamondId)
        {
            titleImgs[1].SetActive(true);
        }
        else
        {
            titleImgs[2].SetActive(true);
        }
    }

    void SetShowTargetInfo()
    {
        if (UiMgr.self.isShowConsumeTargetName)
        {
            // The flag is cleared as soon as it is read, so the label shows only once per request.
            // Consume types other than the three below get no prefix, only the item name.
            UiMgr.self.isShowConsumeTargetName = false;
            consumeText.gameObject.SetActive(true);
            string tempConsume = "";

            if (UiMgr.self.consumeType == ConsumeType.Exchange)
            {
                tempConsume = "兑换";
            }
            else if (UiMgr.self.consumeType == ConsumeType.Upgrade)
            {
                tempConsume = "升级";
            }
            else if (UiMgr.self.consumeType == ConsumeType.OnKeyFullLevel)
            {
                tempConsume = "一键满级";
            }

            tempConsume += LItemManager.Instance.GetItem(UiMgr.self.consumeItemId).name;
            consumeText.text = tempConsume;
        }
        else
        {
            consumeText.gameObject.SetActive(false);
        }
    }
}
