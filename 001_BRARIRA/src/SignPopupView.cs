/*
 * Shows the daily sign-in reward popup, lighting one frame and one check image per day counted in
 * Data.self._awardDays. It swaps the claim button for a claimed label once Data.self reports the
 * award as taken. Claiming closes the popup, grants the item listed for the current day count,
 * records the claim through Data.self and redraws.
 */
using GMGSDK;
using System;
using LitJson;
using UnityEngine.UI;
using LSDK;
using DG.Tweening;
using AttributeTool;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

//签到积分界面
public class SignPopupView : BaseView
{

    public GameObject[] _imgGetFrames;
    public GameObject[] _imgGets;
    public GameObject _btnGet; //按钮
    public GameObject _imgGeted; //已领，信息文字
    /// <summary>
    /// Indexed by Data.self._awardDays, so entry n is the reward handed out when n days have been
    /// counted. An awardId of 0 marks a day with no item.
    /// </summary>
    public Awardinfo[] awardinfos; //奖励信息

    [Serializable]
    public class Awardinfo
    {
        public int awardId;
        public int awardCount;
    }

    private void Start()
    {
        RefreshFrame();
    }

    private void RefreshFrame()
    {
        // When the day count exceeds the frame count, the images are left as they are. With
        // _awardDays 3 and seven frames, frames 0 to 2 show and 3 to 6 hide. _imgGets must be at
        // least as long as _imgGetFrames.
        if (Data.self._awardDays <= _imgGetFrames.Length)
        {
            for (int i = 0; i < Data.self._awardDays; i++)
            {
                _imgGetFrames[i].SetActive(true);
                _imgGets[i].SetActive(true);
            }
            for (int i = Data.self._awardDays; i < _imgGetFrames.Length; i++)
            {
                _imgGetFrames[i].SetActive(false);
                _imgGets[i].SetActive(false);
            }
        }
        if (Data.self.IsGetAward())
        {
            _btnGet.SetActive(false);
            _imgGeted.SetActive(true);
        }
        else
        {
            _btnGet.SetActive(true);
            _imgGeted.SetActive(false);
        }
    }

    public void Close()
    {
        Singleton<ContextManager>.Instance.Pop();
    }

    //领取系统
    public void Get()
    {
        Close();

        // Runs before Data.self.GetAward, so the reward is picked using the day count as it stood
        // before the claim is recorded.
        GetAward();

        Data.self.GetAward();
        RefreshFrame();
    }

    private void GetAward()
    {
        if (awardinfos[Data.self._awardDays].awardId != 0)
        {
            LItemManager.Instance.AddItem(awardinfos[Data.self._awardDays].awardId, awardinfos[Data.self._awardDays].awardCount);
            UiMgr.self.SetGainThingItem(awardinfos[Data.self._awardDays].awardId, awardinfos[Data.self._awardDays].awardCount, 1);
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

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !_isPause)
        {
            Close();
        }
    }
}
