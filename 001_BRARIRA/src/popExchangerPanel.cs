/*
 * Trades donuts for coins, diamonds or a pet from a popup that shows the live donut count every
 * frame. SetExchanger checks the balance, deducts and saves, then shows the gain and adds the
 * item, or pushes the tips popup when short. The pet buttons are swapped once the pet is owned,
 * checked from the inventory on enable and from saved data at Start. A paid path sends a coin
 * purchase through UiMgr and OnBuyResult shows the matching gain on success.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using LSDK;
using GMGSDK;

public class ExchangerPopupContext : BaseContext
{
	public ExchangerPopupContext() : base(UIType.Exchanger){}
}

public class ExchangerPopupView : BaseView
{
    public GameObject exchanger50;
    public GameObject exchanger100;
    public GameObject exchanger300;

    public GameObject buyPetBtn;
    public GameObject CantBuyPetBtn;

    public GameObject btnExit;

    public Text totalDonutCount;

    void OnEnable()
    {
        // Start also does this check from saved data, but only once; OnEnable repeats it each time
        // the popup shows.
        if(LItemManager.Instance.GetItem((int)ItemID.Pet4).Count > 0)
        {
            buyPetBtn.SetActive(false);
            CantBuyPetBtn.SetActive(true);
        }
    }

    private void Start()
    {
        Data.self.SetLoadData();
        if (Data.self.isBuyPet)
        {
            buyPetBtn.SetActive(false);
            CantBuyPetBtn.SetActive(true);
        }
    }
    
    void Update()
	{
        // Refreshed every frame so exchanges and purchases show at once.
        totalDonutCount.text = Data.self.donutCount + string.Empty;
        if (Input.GetKeyDown(KeyCode.Escape) && !_isPause)
		{
			Close();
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
		ContextManager.Instance.Pop ();
	}

    void SetBuyAction_First()
    {
        UiMgr.self.SetBuyThingPassSDK(ConstString.coinThingId, 1000, false, OnBuyResult, true);
    }
    void OnBuyResult(PayResult result, int param1, int payType)
    {
        if (result.code == PayResultCode.计费成功)
        {
            // exchangeIndex is whatever SetExchanger last stored: 0 shows 1000 coins, 2 shows 50
            // diamonds, other values nothing.
            switch (exchangeIndex)
            {
                case 0:
                    UiMgr.self.SetGainThingItem(ConstString.coinThingId, 1000, 1);
                    break;
                case 2:
                    UiMgr.self.SetGainThingItem(ConstString.diamondId, 50, 1);
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Set by SetExchanger and read by OnBuyResult to choose the reward.
    /// </summary>
    int exchangeIndex;
    /// <summary>
    /// 兑换金币 钻石 猪
    /// </summary>
    public void SetExchanger(int index)
    {
        this.exchangeIndex = index;
        // Each tier needs at least its cost: with 120 donuts, index 2 leaves 20; with 99 it pushes
        // the tips popup instead and nothing changes.
        switch (index)
        {
            case 1:
                if (Data.self.donutCount >= 50)
                {
                    Data.self.donutCount -= 50;
                    // The deduction is saved before the reward is shown and added.
                    Data.self.SetSaveData();
                    UiMgr.self.SetGainThingItem(ConstString.coinThingId, 1000, 1);
                    LItemManager.Instance.AddItem(ConstString.coinThingId, 1000);
                }
                else
                {
                    ContextManager.Instance.Push(new ExchangerTipsContext());
                }
                break;
            case 2:
                if (Data.self.donutCount >= 100)
                {
                    Data.self.donutCount -= 100;
                    Data.self.SetSaveData();
                    UiMgr.self.SetGainThingItem(ConstString.diamondId, 50, 1);
                    LItemManager.Instance.AddItem(ConstString.diamondId, 50);
                }
                else
                {
                    ContextManager.Instance.Push(new ExchangerTipsContext());
                }
                break;
            case 3:
                if (Data.self.donutCount >= 300)
                {
                    Data.self.donutCount -= 300;
                    Data.self.SetSaveData();
                    UiMgr.self.SetGainThingItem((int)ItemID.Pet4, 1, 1);
                    LItemManager.Instance.AddItem((int)ItemID.Pet4, 1);
                    // isBuyPet is saved so Start can hide the buy button on later openings.
                    Data.self.isUpdate = true;
                    Data.self.isBuyPet = true;
                    Data.self.SetSaveData();
                    buyPetBtn.SetActive(false);
                    CantBuyPetBtn.SetActive(true);
                }
                else
                {
                    ContextManager.Instance.Push(new ExchangerTipsContext());
                }
                break;
            default:
                break;
        }
    }
}
