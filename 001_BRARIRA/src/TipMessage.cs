/*
 * Each show method activates the dialog, sets its labels and message, and stores callbacks that
 * OnSure, diamondBuyBtn and OnBack run after hiding it. While active it appends an OnBack callback
 * to UiMgr.self.PanelAction. On disable it removes that list's last entry, which is its own only
 * if panels close in reverse order of opening.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TipMessage : MonoBehaviour
{
    public Text messageText;
    [NonSerialized]
    public Action actionSure;
    [NonSerialized]
    public Action actioNo;
    public Button sureBtn;
    public Button buyByDiamondBtn;
    public Text buyByDiamondText;
    public Text SureBtnText;
    Action diamondBuyAction;

    void OnEnable()
    {
        UiMgr.self.PanelAction.Add(() => { OnBack(); });
    }

    void OnDisable()
    {
        if (UiMgr.self.PanelAction.Count >= 1)
        {
            UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
        }
    }
    /// <summary>
    /// 货币购买道具
    /// </summary>
    public void showTips(string s, Action act, Action actno = null)
    {
        this.gameObject.SetActive(true);
        // Only the sure button is used here. diamondBuyAction keeps whatever an earlier call
        // stored, but its button is hidden.
        buyByDiamondBtn.gameObject.SetActive(false);
        SureBtnText.text = "购买";
        messageText.text = s;
        actionSure = act;
        actioNo = actno;
    }
    /// <summary>
    /// 钻石升级角色
    /// </summary>
    public void showDiamondBuy(bool isBuy, int costNum, string s, Action sureAct, Action diamondAct, Action actno = null)
    {
        this.gameObject.SetActive(true);
        buyByDiamondBtn.gameObject.SetActive(true);
        // isBuy picks the labels. True gives a buy button plus a continue-game button; false gives
        // a diamond-upgrade label containing costNum and a yes button.
        if (isBuy)
        {
            buyByDiamondText.text = "购买";
            SureBtnText.text = "继续游戏";
        }
        else
        {
            buyByDiamondText.text = "钻石升级(" + costNum.ToString() + "钻)";
            SureBtnText.text = "是";
        }

        messageText.text = s;
        actionSure = sureAct;
        diamondBuyAction = diamondAct;
        actioNo = actno;
    }

    public void showDownLoadTips(string s, Action sureAct, Action cancelAct = null, Action actno = null)
    {
        this.gameObject.SetActive(true);
        buyByDiamondBtn.gameObject.SetActive(true);
        buyByDiamondText.text = "确定";
        SureBtnText.text = "取消";
        messageText.text = s;
        // The roles swap here: the diamond button becomes confirm and runs sureAct, while the sure
        // button becomes cancel and runs cancelAct.
        actionSure = cancelAct;
        diamondBuyAction = sureAct;
        actioNo = actno;
    }

    public void diamondBuyBtn()
    {
        // Hiding before invoking lets a callback reopen this dialog with new content without it
        // being hidden right afterwards.
        this.gameObject.SetActive(false);
        if (diamondBuyAction != null)
        {
            diamondBuyAction.Invoke();
        }
    }

    public void OnSure()
    {
        this.gameObject.SetActive(false);
        if (actionSure != null)
        {
            actionSure.Invoke();
        }
    }

    public void OnBack()
    {
        this.gameObject.SetActive(false);
        if (actioNo != null)
        {
            actioNo.Invoke();
        }
    }
}
