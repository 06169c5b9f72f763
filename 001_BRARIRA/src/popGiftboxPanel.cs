/*
 * Gift box popup: pressing OK plays the box opening animation, then grants a random coin and
 * diamond reward and reports both gains through UiMgr. It also marks autoBackToMainCity, which the
 * achieves popup reads to call SetJudgeAutoEnterGiftPanel, handing UiMgr four gift popup openers
 * and a back-to-city action.
 */
using UnityEngine;
using DG.Tweening;

public class GiftBoxContext : BaseContext
{
	public GiftBoxContext() : base(UIType.GiftBox){}
}

public class GiftBoxView : BaseView
{
	public Animator _boxAniamtor;

	public void OkButtonCallback(AnimatedButton button)
	{
		// The button is disabled so a second press cannot start the reward again; Invoke waits 0.8
		// scaled seconds.
		button.interactable = false;
		_boxAniamtor.SetTrigger("Open");
		Invoke("OpenAchieveView", 0.8f);
    }

    void OpenAchieveView()
    {
        UiMgr.self.autoBackToMainCity = true;

        // Integer Random.Range excludes the upper bound: coins are 200 to 399, diamonds 2 to 4.
        var coinCount = UnityEngine.Random.Range(200, 400);
        var diamondCount = UnityEngine.Random.Range(2, 5);

        LSDK.LItemManager.Instance.AddItem(ConstString.coinThingId, coinCount);
        LSDK.LItemManager.Instance.AddItem(ConstString.diamondId, diamondCount);

        UiMgr.self.SetGainThingItem(ConstString.coinThingId, coinCount, 2);
        UiMgr.self.SetGainThingItem(ConstString.diamondId, diamondCount, 2);
    }

    public override void OnEnter(BaseContext context)
	{
		base.OnEnter(context);
	}
	
	public override void OnExit(BaseContext context)
	{
        base.OnExit(context);
        // DestroySelf runs on every exit.
        DestroySelf();
	}

    public void ShowRoleGift()
    {
         ContextManager.Instance.Push(new RoleGiftContext());
    }

    void ShowPetGift()
    {
        ContextManager.Instance.Push(new PetGiftPopupContext());
    }

    void ShowNewComerGift()
    {
        ContextManager.Instance.Push(new NewComerPopupContext());
    }

    void ShowBuyMontGift()
    {
        ContextManager.Instance.Push(new BuyMonthGiftPopupContext());
    }

    public void SetJudgeAutoEnterGiftPanel()
    {
        UiMgr.self.SetJudgeAutoEnterGiftPanel(UiMgr.self.tempGiftPanelPath, ShowRoleGift, ShowPetGift, ShowNewComerGift, ShowBuyMontGift, UiMgr.self.SetBackToMainCity);
    }

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && !_isPause)
		{
            LSDK.LSDKManager.Instance.sdkInstance.ExitGame();
		}
	}
}
