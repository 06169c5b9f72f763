/*
 * Pause popup for a running level. OnEnter opens the Popup animation, pauses through
 * TimeScaleTool, pauses the background music and stops the speech source. OnExit unpauses and
 * resumes the music, but the speech is not restarted. ExitGame stacks a second confirmation popup,
 * which re-enables exitbtn when it closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseGamePopupContext : BaseContext
{

    public PauseGamePopupContext()
        : base(UIType.PauseGame)
    {

    }

}
public class PauseGamePopupView : BaseView
{
    public AnimatedButton exitbtn;
    void OnEnable()
    {
        SDKManager.instance.OpenScreenAdvertisement(7);
    }




    public void ContinueGame()
    {
        Singleton<ContextManager>.Instance.Pop();

    }

    public void ReStartGame()
    {
        ChapterMgr.self.RestartGame();
    }

    public void ExitGame()
    {
        Singleton<ContextManager>.Instance.Push(new PauseSecondPopupContext());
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

        Data.self.bgAS.Pause();
        Data.self.speakAS.Stop();
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        Popup popup = GetComponent<Popup>();
        if (popup)
        {
            popup.Close();
        }



        TimeScaleTool.SetPause(false);
        Data.self.bgAS.Play();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!_isPause)
            {
                // Escape resumes the game only when this popup is the active one and not paused
                // under another.
                ContinueGame();
            }
        }
    }
}
