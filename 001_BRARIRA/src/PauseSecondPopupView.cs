/*
 * Confirms leaving the level from the pause popup. Close re-enables the pause popup's exit button
 * and pops back to it. SetDone clears the boss camera flag, blocks clicks, unpauses and sends the
 * game back to the role select view; LoadingView.StartLoadScene sets canClickBtn back to true when
 * it pushes a follow-up context.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseSecondPopupContext : BaseContext
{

    public PauseSecondPopupContext()
        : base(UIType.PauseSecondView)
    {

    }

}
public class PauseSecondPopupView : BaseView
{

    void OnEnable()
    {
        SDKManager.instance.OpenScreenAdvertisement(7);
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

    public void Close()
    {
        // The pause view is looked up through UIManager, so it must still exist under this popup.
        Singleton<UIManager>.Instance.GetSingleUI(UIType.PauseGame).GetComponent<PauseGamePopupView>().exitbtn.interactable = true;
        Singleton<ContextManager>.Instance.Pop();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!_isPause)
            {
                Close();
            }
        }
    }


    public void SetDone()
    {
        Data.self.isInBossSpecialCamera = false;
        UiMgr.self.canClickBtn = false;
        // Unpausing before the scene change keeps the new scene from starting with time frozen.
        TimeScaleTool.SetPause(false);
        ChapterMgr.self.LevelSceneBackToRoleSelectView();
    }
}
