using UnityEngine;

/// <summary>
/// Decides between the loose and strict UI and whether the user counts as special.
/// </summary>
public class ShowBtUI : MonoBehaviour
{
    public static ShowBtUI instance;
    public bool isLooseUI = false;
    private bool showBtUI = true;

    void Awake()
    {
        instance = this;
        isLooseUI = false;
    }

    public void GetShowBtUIParam()
    {
        showBtUI = LAldenia.Instance.UseValidateUI();
        string channel = LAldenia.Instance.getChannelID();
        // Listed channels always get the strict UI. Others get the loose UI only with internet and
        // with the validate UI off.
        if (channel == "0001142" ||
            channel == "0002427" ||
            channel == "0000699" ||
            channel == "0001062" ||
            channel == "1000000" ||
            channel == "2000000" ||
            channel == "0001582" ||
            channel == "0002160"
            )
        {
            isLooseUI = false;
        }
        else
        {
            if (!LAldenia.Instance.IsHaveInternet)
            {
                isLooseUI = false;
            }
            else
            {
                isLooseUI = !showBtUI;
            }
        }
        // In the recharge-amount mode the flag is only ever set to true here, never cleared.
        if (UiMgr.self.userType == UiMgr.UserType.根据充值金额判断)
        {
            if (LPayment.Instance.paySDK.IsSpecialUser == true)
            {
                UiMgr.self.isSpecialUser = true;
            }
        }
        else if (UiMgr.self.userType == UiMgr.UserType.默认非特殊用户)
        {
            UiMgr.self.isSpecialUser = false;
        }
        else if (UiMgr.self.userType == UiMgr.UserType.默认特殊用户)
        {
            UiMgr.self.isSpecialUser = true;
        }
        // Checked last, so it forces the strict UI over everything above.
        // ShowGiftBox.GetPackageParams can still overwrite isLooseUI afterwards.
        if (UiMgr.self.isBlockGift)
        {
            isLooseUI = false;
        }
        Debug.Log("是否特殊用户：" + UiMgr.self.isSpecialUser);
    }

    public void SetJudgeIsLooseUI(bool isloose, GameObject strictObj, GameObject LooseObj)
    {
        // Exactly one of the two backgrounds is active.
        strictObj.SetActive(!isloose);
        LooseObj.SetActive(isloose);
    }

}
