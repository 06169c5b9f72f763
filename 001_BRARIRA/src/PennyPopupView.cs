using UnityEngine;

public class PennyPopupView : BaseView
{
    public GameObject strictObj;
    public GameObject looseObj;

    /// <summary>
    /// Special users always get the strict background. Everyone else follows ShowBtUI.isLooseUI.
    /// </summary>
    void OnEnable()
    {
        if (UiMgr.self.isSpecialUser == true)
        {
            ShowBtUI.instance.SetJudgeIsLooseUI(false, strictObj, looseObj);
        }
        else
        {
            ShowBtUI.instance.SetJudgeIsLooseUI(ShowBtUI.instance.isLooseUI, strictObj, looseObj);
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
        ContextManager.Instance.Pop();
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

    public void SetBuyPennyGift()
    {
        // Buys thing 8 through UiMgr's SDK path.
        UiMgr.self.SetBuyThingPassSDK(
            (int)ItemID.PennyPackage,
            1,
            true,
            OnBuyResult,
            true
            );
    }

    private void OnBuyResult(PayResult result, int param1, int payType)
    {
        // On success the pop-up closes and the level-select penny button is hidden. The gain
        // display shows thing 2 x1000.
        if (result.code == PayResultCode.计费成功)
        {
            Close();
            if (UIManager.Instance.HasSingleUI(UIType.LevelSelect))
            {
                UIManager.Instance.GetSingleUI(UIType.LevelSelect).
                GetComponent<LevelSelectView>().btnPenny.SetActive(false);
            }
            UiMgr.self.SetGainThingItem(ConstString.coinThingId, 1000, 1);
        }
    }
}
