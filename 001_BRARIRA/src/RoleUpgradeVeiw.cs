/*
 * Provides the awakening screen for the current role, plus its context type. OnEnter shows only
 * the current role's upgrade model. A role not yet awakened gets the awaken button with its price;
 * an awakened role gets the awakened image instead. Awakening buys that role's awaken item through
 * UiMgr and, on success, saves the awakened status, which the role selection screen reads to pick
 * the awakened model.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using GMG;
using DG.Tweening;

public class RoleUpgradeContext : BaseContext
{
    public RoleUpgradeContext() : base(UIType.RoleUpgrade)
    {

    }
}

public class RoleUpgradeView : BaseView
{
    public GameObject[] _upGradeRoles;
    public GameObject _imgAwaked;
    public GameObject _btnAwakening;

    public PlayerAttributeController _playerAttribute;

    public Image awakenPriceImg;
    public Text awakenPriceText;
    public GameObject awakenStrictObj;
    public GameObject awakenLooseObj;

    public GameObject _awakenEffect;
    public AudioClip _awakenAc;

    public Transform _upgradeSuccess;

    public void Close()
    {
        // Returns to role selection by replacing this context instead of stacking on it.
        Singleton<ContextManager>.Instance.Pop();
        Singleton<ContextManager>.Instance.Push(new RoleSelectContext());
    }

    public void Awakening()
    {
        // Records and saves which role is being awakened before the purchase starts.
        Data.self.playerUpdataId = PlayerDataMgr.instance.curPlayerId;
        Data.self.SetSaveData();
        SetAwakeningAction();
    }

    private void SetAwakeningAction()
    {
        UiMgr.self.SetBuyThingPassSDK(GetCurPlayerAwakeItemId(), 1, true, OnBuyResult);
    }

    public void OnBuyResult(LSDK.PayResult result, int param1, int payType)
    {
        if (result.code == LSDK.PayResultCode.计费成功)
        {
            // The status is saved first; then the button gives way to the awakened image, and the
            // effect and the optional sound play.
            Data.self.savePlayers[PlayerDataMgr.instance.curPlayerId].hasAakening = (int)LitJson.AwakenStatus.awaken;
            Data.self.SetSaveData();
            _btnAwakening.SetActive(false);
            _imgAwaked.SetActive(true);
            _awakenEffect.SetActive(true);
            if (_awakenAc)
            {
                Data.self.SetPlayEffectAC(_awakenAc);
            }
            ShowAwakenSuccess();
        }
    }

    private void ShowAwakenSuccess()
    {
        _upgradeSuccess.gameObject.SetActive(true);
    }

    //初始化视图，完成之后就显示这个视图
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        for (int i = 0; i < _upGradeRoles.Length; i++)
        {
            _upGradeRoles[i].SetActive(false);
        }
        // curPlayerId indexes _upGradeRoles directly, so it has to be below that array's length.
        _upGradeRoles[PlayerDataMgr.instance.curPlayerId].SetActive(true);

        // Only noAwaken shows the purchase button; any other saved value is treated as awakened.
        if (Data.self.savePlayers[PlayerDataMgr.instance.curPlayerId].hasAakening == (int)LitJson.AwakenStatus.noAwaken)
        {
            _btnAwakening.SetActive(true);
            _imgAwaked.SetActive(false);

            LPayItem payItem = LPaymentConfigManager.GetPayConfigItem(GetCurPlayerAwakeItemId(), 1, DealPayReason.unlock, true);//获取需要的钻石数量

            UiMgr.self.SetShowThingPrice(awakenPriceImg, awakenPriceText, payItem);
            ShowBtUI.instance.SetJudgeIsLooseUI(ShowBtUI.instance.isLooseUI, awakenStrictObj, awakenLooseObj);
        }
        else
        {
            _btnAwakening.SetActive(false);
            _imgAwaked.SetActive(true);
        }

        _playerAttribute.RefreshAttribute(PlayerDataMgr.instance.curPlayerId);
    }


    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        DestroySelf();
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

    private int GetCurPlayerAwakeItemId()
    {
        // Maps role indexes 0..3 to their awaken items; any other index yields 0.
        int itemId = 0;
        switch (PlayerDataMgr.instance.curPlayerId)
        {
            case 0:
                itemId = (int)ItemID.Player1Awaken;
                break;
            case 1:
                itemId = (int)ItemID.Player2Awaken;
                break;
            case 2:
                itemId = (int)ItemID.Player3Awaken;
                break;
            case 3:
                itemId = (int)ItemID.Player4Awaken;
                break;
            default:
                break;
        }
        return itemId;
    }
}
