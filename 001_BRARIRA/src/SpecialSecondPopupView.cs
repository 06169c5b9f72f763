/*
 * Runs a confirmation popup that is pushed onto the context stack. SetInfo fills its texts and
 * stores the confirm and cancel callbacks. OnEnter opens the Popup animation and picks the title
 * image and consume line from state left on UiMgr.self. SetDone or SetExit pop the view and then
 * run the stored callback. When a month tip is given, the month purchase buttons replace the
 * general buy button, chosen by whether the user is flagged special.
 */
using System;
using UnityEngine;
using LSDK;
using GMGSDK;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class SpecialSecondContext : BaseContext
{
    public SpecialSecondContext() : base(UIType.SpecialSecond)
    {
    }
}

//support or see VIP service view
public class SpecialSecondPopupView : BaseView
{
    public Text tipTitle;
    public Text tipText;

    public Text consumeText;
    public GameObject[] titleImgs;

    public GameObject btnBuy; //more service btn
    public Text tipMonth;
    public GameObject btnBuyMonth; //month service btn
    public GameObject btnBuyMonth_Special;
    //CALL BACK 只针对兑换或者升级或者满级时，点击取消按钮
    private static CallBack_Void yesCallBack = null;
    /// <summary>
    /// Both callbacks are static, so every instance shares them, and each SetInfo call replaces the
    /// pair left by the previous one.
    /// </summary>
    private static CallBack_Void loseCallBack = null;

    // Update is called once per frame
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

    public void SetInfo(CallBack_Void succ, string tiptitle, string tiptext, CallBack_Void lose = null, String _tipMonth = "")
    {

        yesCallBack = succ;
        loseCallBack = lose;
        tipTitle.text = tiptitle;
        tipText.text = tiptext;

        // _tipMonth must not be null, since Equals is called on it. An empty string only hides the
        // month tip and leaves the three buy buttons as they are.
        if (_tipMonth.Equals(string.Empty))
        {
            tipMonth.gameObject.SetActive(false);
        }
        else
        {
            tipMonth.text = _tipMonth;
            // Exactly one of the two month buttons is shown: the special one when
            // UiMgr.self.isSpecialUser is true, the other one otherwise.
            btnBuyMonth.SetActive(UiMgr.self.isSpecialUser == false);
            btnBuyMonth_Special.SetActive(UiMgr.self.isSpecialUser == true);
            btnBuy.SetActive(false);
        }
    }

    public void SetDone()
    {
        // The view is popped first, so the callback runs only once this popup has been popped.
        Close();
        if (yesCallBack != null)
        {
            yesCallBack();
        }
    }

    public void SetExit()
    {
        Close();
        if (loseCallBack != null)
        {
            loseCallBack();
        }
    }

    public void SetDetial()
    {
        Singleton<ContextManager>.Instance.Push(new MonthGiftDetialContext());
    }

    private void SetShowTitleImg()
    {
        for (int i = 0; i < titleImgs.Length; i++)
        {
            titleImgs[i].SetActive(false);
        }

        // The coin id shows the first title and the diamond id the second; every other id falls
        // back to the third, so titleImgs needs at least three entries.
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

    private void SetShowTargetInfo()
    {
        if (UiMgr.self.isShowConsumeTargetName)
        {
            // The flag is cleared as soon as it is read. The consume line therefore shows for one
            // opening only, and the flag must be set again before each push.
            UiMgr.self.isShowConsumeTargetName = false;
            consumeText.gameObject.SetActive(true);
            // Consume types other than the three handled below leave the prefix empty, so only the
            // item name is shown.
            string str = string.Empty;
            if (UiMgr.self.consumeType == ConsumeType.Change)
            {
                str = "兑换";
            }
            else if (UiMgr.self.consumeType == ConsumeType.Upgrade)
            {
                str = "升级";
            }
            else if (UiMgr.self.consumeType == ConsumeType.OnKeyFullLevel)
            {
                str = "一键满级";
            }

            var item = LItemManager.Instance.GetItem(UiMgr.self.consumeItemId);
            str += item.name;
            consumeText.text = str;
        }
        else
        {
            consumeText.gameObject.SetActive(false);
        }
    }
}
