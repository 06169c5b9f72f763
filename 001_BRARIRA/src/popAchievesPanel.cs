/*
 * Shows the popup listing gained items and, when it is dismissed, runs whatever follow-up steps
 * shared UiMgr flags have queued. Callers fill item slots through SetParams after the view is
 * enabled; OnEnable hides every slot so each showing starts empty. Dismissal runs Close first,
 * then a one-shot callback, an optional hand-off to the gift box view, a paid revive with role
 * change, and a return to the main menu gift display for role or pet gift fights.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using GMGSDK;
using LSDK;

public class AchievesPopupContext : BaseContext
{
	public AchievesPopupContext() : base(UIType.Achieves){}
}

public class AchievesPopupView : BaseView
{
	public GainThingItem[] thingsItem;

	public RectTransform viewTran;
	public Vector2[] viewDelta;

	bool hasEsc;

	void OnEnable()
	{
		hasEsc = false;
		for (int i = 0; i < thingsItem.Length; ++i)
		{
			thingsItem[i].gameObject.SetActive(false);
		}
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && !_isPause)
		{
			OkButtonCallback();
		}
	}
	
	/// <summary>
	/// Close must run before the gift-fighting flags are reset below, since it reads them to
	/// restore the time scale.
	/// </summary>
	public void OkButtonCallback()
	{
		Close();
        // The callback is cleared after it runs so a later dismissal cannot call it again.
        if (UiMgr.self.gainThingPanelYesCB != null)
        {
            UiMgr.self.gainThingPanelYesCB();
            UiMgr.self.gainThingPanelYesCB = null;
        }
        if (UiMgr.self.autoBackToMainCity)
        {
            UiMgr.self.tempGiftPanelPath = GiftPath.Path_SuccessPanel;
            // GiftBoxView reads tempGiftPanelPath, so it has to be set before this call.
            UIManager.Instance.GetSingleUI(UIType.GiftBox).GetComponent<GiftBoxView>().SetJudgeAutoEnterGiftPanel();
        }

        if (UiMgr.self.buyPackageWhenRevive)
        {
            UiMgr.self.buyPackageWhenRevive = false;
            Data.self.curPayReviveNum++;
            
            int _level = PlayerDataMgr.instance.GetPlayerCurLevel(PlayerDataMgr.instance.curPlayerId);
            PlayerProperty _playerHpData = PlayerDataMgr.instance.GetPlayerData(PlayerDataMgr.instance.curPlayerId);
            // Below maxGrade hpShowNum is set to hpBase, otherwise to hpMax.
            if (_level < PlayerDataMgr.maxGrade)
            {
                PlayerDataMgr.instance.hpShowNum = _playerHpData.hpBase;
            }
            else
            {
                PlayerDataMgr.instance.hpShowNum = _playerHpData.hpMax;
            }

            Player.self.SetRevive();

            // Ids 1 and 2 share a clip; any id other than 0 to 3 plays none.
            if (PlayerDataMgr.instance.curPlayerId == 0)
            {
                Data.self.SetPlayEffectAC(MusicMgr.instance.fightClips[(int)FightClips.熊大复活]);
            }
            else if (PlayerDataMgr.instance.curPlayerId == 1 || PlayerDataMgr.instance.curPlayerId == 2)
            {
                Data.self.SetPlayEffectAC(MusicMgr.instance.fightClips[(int)FightClips.熊二复活]);
            }
            else if (PlayerDataMgr.instance.curPlayerId == 3)
            {
                Data.self.SetPlayEffectAC(MusicMgr.instance.fightClips[(int)FightClips.小强复活]);
            }

            Data.self.SetPlayBgAC(UiMgr.self.gameBgAudioClip);

            // A second Pop also removes the relive popup beneath this one, when the pack was bought
            // there.
            if (ContextManager.Instance.TopView() is RelivePopupView)
            {
                ContextManager.Instance.Pop();
            }

            // -1 means no pending role change; it is reset after use.
            if (UiMgr.self.tempChangeRoleId != -1)
            {
                Data.self.ChangeRole(UiMgr.self.tempChangeRoleId);
                UiMgr.self.tempChangeRoleId = -1;
            }
        }

        if (UiMgr.self.enterRoleGiftFighting == 2)
        {
            UiMgr.self.enterRoleGiftFighting = 0;
            if (UiMgr.self.tempChangeRoleId != -1)
            {
                Data.self.ChangeRole(UiMgr.self.tempChangeRoleId);
                UiMgr.self.tempChangeRoleId = -1;
            }
            UIManager.Instance.GetSingleUI(UIType.MainMenu).GetComponent<MainMenuView>().SetShowGift();
        }
        if (UiMgr.self.enterPetGiftFighting == 2)
        {
            UiMgr.self.enterPetGiftFighting = 0;
            UIManager.Instance.GetSingleUI(UIType.MainMenu).GetComponent<MainMenuView>().SetShowGift();
        }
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
        // hasEsc makes Close pop only once per enable, even if Escape and the button both fire.
        if (hasEsc)
        {
            return;
        }
        hasEsc = true;

		ContextManager.Instance.Pop ();
        if (UiMgr.self.enterRoleGiftFighting == 2 || UiMgr.self.enterPetGiftFighting == 2)
        {
            Time.timeScale = 1;
        }
    }

	/// <summary>
	/// Fills the first hidden slot; if all are shown nothing is filled but the panel is still
	/// resized. itemnum picks the size: 1 uses viewDelta[0], and it must stay between 1 and
	/// viewDelta.Length.
	/// </summary>
	public void SetParams(int itemid, int count, int itemnum)
	{
		for (int i = 0; i < thingsItem.Length; ++i)
		{
			if(!thingsItem[i].gameObject.activeSelf)
			{
                thingsItem[i].gameObject.SetActive(true);
                thingsItem[i].SetInfo(itemid, count);
                break;
			}
		}

		viewTran.sizeDelta = viewDelta[(itemnum - 1)];
	}
}
