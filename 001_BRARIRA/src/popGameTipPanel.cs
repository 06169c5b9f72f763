/*
 * Tip popup that shows a first part, swaps to a second part with an exit button after two seconds,
 * and on close asks the start view to show the sign panel.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using LSDK;

public class GameTipPopupContext : BaseContext
{
	public GameTipPopupContext() : base(UIType.GameTip){}
}

public class GameTipPopupView : BaseView
{
    public GameObject part1Obj;
    public GameObject part2obj;
    public GameObject btnExit;

    private void Start()
    {
        part1Obj.SetActive(true);
        part2obj.SetActive(false);
        btnExit.SetActive(false);
        StartCoroutine(SetDelayShowPart2());
    }

    IEnumerator SetDelayShowPart2()
    {
        // WaitForSeconds follows Time.timeScale, and Start runs only once, so the swap is not
        // replayed on a later showing.
        yield return new WaitForSeconds(2.0f);
        part1Obj.SetActive(false);
        part2obj.SetActive(true);
        btnExit.SetActive(true);
    }

    public override void OnEnter(BaseContext context)
	{
		base.OnEnter(context);
		Popup p = GetComponent<Popup>();
		if (p != null) 
		{
			p.Open ();	
		}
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
	
	public void Close()
	{
		ContextManager.Instance.Pop ();
        StartCoroutine(UIManager.Instance.GetSingleUI(UIType.StartGameMenu).GetComponent<StartGameView>().SetDelayShowSignPanel(0.2f));
    }

    void OnDisable()
    {
        // Set whenever the view is disabled, including after Close.
        Data.self.isStartGamePanelShowAD = true;
    }

}
