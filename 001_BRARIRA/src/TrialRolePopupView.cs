/*
 * Pauses the game while offering the fourth role, titled as a purchase after a win and as a trial
 * otherwise. Continuing, or pressing Escape, pops the popup and sets id 3 as the temporary trial
 * role. Buying it through the payment SDK pops the popup, grants the item and marks the matching
 * slot on the win screen as bought.
 */
using UnityEngine;
using UnityEngine.UI;
using GMGSDK;

public class TrialRolePopupContext : BaseContext
{
    public TrialRolePopupContext() : base(UIType.TrialRoleView)
    {
    }
}

//trial gift view
public class TrialRolePopupView : BaseView
{
    public GameObject trialTitle;
    public GameObject buyRoleTitle;

    public void ContinueGame()
    {
        Singleton<ContextManager>.Instance.Pop();

        PlayerDataMgr.instance.curTempPlayerId = 3;
        Data.self.SetTrialRole(3);
    }

    public void SetBuyRole()
    {
        UiMgr.self.SetBuyThingPassSDK((int)ItemID.Player4, 1, true, OnBuyPlayerResult, true);
    }

    private void OnBuyPlayerResult(PayResult result, int param1, int payType)
    {
        if (result.code == PayResultCode.计费成功)
        {
            // The win view is fetched from UIManager, so it must already exist. Slot 2 is the
            // fourth role's slot in WinPopupView.
            Singleton<ContextManager>.Instance.Pop();
            UiMgr.self.SetGainThingItem((int)ItemID.Player4, 1, 1);


            var winpop = Singleton<UIManager>.Instance.GetSingleUI(UIType.Win).GetComponent<WinPopupView>();
            winpop.btnsBuy[2].SetActive(false);
            winpop.btnsBuied[2].SetActive(true);

            PlayerDataMgr.instance.curPlayerId = 3;
        }
    }

    public void Close()
    {
        Singleton<ContextManager>.Instance.Pop();
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        Popup popup = GetComponent<Popup>();
        if (popup)
        {
            popup.Open();
        }
        TimeScaleTool.SetPause(true);

        if (Data.self.isGameWin)
        {
            buyRoleTitle.SetActive(true);
        }
        else
        {
            trialTitle.SetActive(true);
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
        // Undoes the pause set in OnEnter, so time resumes on every exit: Close, ContinueGame or a
        // successful purchase.
        TimeScaleTool.SetPause(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !_isPause)
        {
            ContinueGame();
        }
    }
}
