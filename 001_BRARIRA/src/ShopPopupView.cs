/*
 * Shop popup with five fixed packs: two coin amounts and three diamond amounts. SetBuyThing stores
 * the pack index in tempIndex and starts the purchase through UiMgr. OnBuyResult reads that index
 * back to show the matching gain panel, so the indexes and amounts in both switches have to stay
 * in step. OnEnter and OnExit open and close an attached Popup component when one is present.
 */
using UnityEngine;
using UnityEngine.UI;
using GMGSDK;

public class ShopPopupView : BaseView
{
    /// <summary>
    /// Pack index of the last purchase started; OnBuyResult reads it back.
    /// </summary>
    private int tempIndex;

    private void OnEnable()
    {
        // Requests a screen advertisement each time the popup is enabled.
        SDKManager.instance.OpenScreenAdvertisement(6);
    }

    public void Close()
    {
        // Only pops, so the screen underneath becomes current again.
        Singleton<ContextManager>.Instance.Pop();
    }

    //初始化视图，完成之后就显示这个视图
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
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!_isPause)
            {
                Close();
            }
        }
    }

    public void SetBuyThing(int id)
    {
        tempIndex = id;

        // Example: id 3 buys 500 diamonds, and OnBuyResult then shows 500 diamonds gained. Ids
        // outside 0..4 start no purchase but still overwrite tempIndex.
        switch (id)
        {
            case 0:
                UiMgr.self.SetBuyThingPassSDK(ConstString.coinThingId, 10000, false, OnBuyResult);
                break;
            case 1:
                UiMgr.self.SetBuyThingPassSDK(ConstString.coinThingId, 50000, false, OnBuyResult);
                break;
            case 2:
                UiMgr.self.SetBuyThingPassSDK(ConstString.diamondId, 200, false, OnBuyResult);
                break;
            case 3:
                UiMgr.self.SetBuyThingPassSDK(ConstString.diamondId, 500, false, OnBuyResult);
                break;
            case 4:
                UiMgr.self.SetBuyThingPassSDK(ConstString.diamondId, 800, false, OnBuyResult);
                break;
            default:
                break;
        }

    }

    private void SetBuyAction_First()
    {
        UiMgr.self.SetBuyThingPassSDK(ConstString.coinThingId, 10000, false, OnBuyResult);
    }

    private void SetBuyAction_Second()
    {
        UiMgr.self.SetBuyThingPassSDK(ConstString.coinThingId, 50000, false, OnBuyResult);
    }

    private void SetBuyAction_Third()
    {
        UiMgr.self.SetBuyThingPassSDK(ConstString.diamondId, 200, false, OnBuyResult);
    }

    private void SetBuyAction_Forth()
    {
        UiMgr.self.SetBuyThingPassSDK(ConstString.diamondId, 500, false, OnBuyResult);
    }

    private void SetBuyAction_Fifth()
    {
        UiMgr.self.SetBuyThingPassSDK(ConstString.diamondId, 800, false, OnBuyResult);
    }


    private void OnBuyResult(LSDK.PayResult result, int param1, int payType)
    {
        // No gain panel is shown for a failed payment.
        if (result.code == LSDK.PayResultCode.计费成功)
        {
            switch (tempIndex)
            {
                case 0:
                    UiMgr.self.SetGainThingItem(ConstString.coinThingId, 10000, 1);
                    break;
                case 1:
                    UiMgr.self.SetGainThingItem(ConstString.coinThingId, 50000, 1);
                    break;
                case 2:
                    UiMgr.self.SetGainThingItem(ConstString.diamondId, 200, 1);
                    break;
                case 3:
                    UiMgr.self.SetGainThingItem(ConstString.diamondId, 500, 1);
                    break;
                case 4:
                    UiMgr.self.SetGainThingItem(ConstString.diamondId, 800, 1);
                    break;
                default:
                    break;
            }
        }
    }


}
