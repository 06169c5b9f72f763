using UnityEngine;
using System.Collections.Generic;

public class ShowGiftBox : MonoBehaviour
{
    public static ShowGiftBox instance;
    public string showGiftsbox = string.Empty;
    private string isShowCostConfirm = string.Empty;
    private string showNotHaveRole = string.Empty;
    private string moveRoleGift = string.Empty;
    private string showRoleGiftFighting = string.Empty;
    private string generalControl = string.Empty;
    public int[][] giftParams;   //礼包类型(1角色音乐2神兽3新人礼包4月礼)_礼包界面(1角色2神兽3关卡选择)_显示概率_显示次数
    private int[] giftsShowTimes = null;
    public List<int> hadShowGiftTypes;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Reads the gift settings from server params. Channel and offline defaults come first.
    /// GeneralControl "0" or "1" then overrides them, and it also overwrites ShowBtUI.isLooseUI, so
    /// run this after GetShowBtUIParam.
    /// </summary>
    public void GetPackageParams()
    {
        showGiftsbox = LBaseData.GetServerParamS("ShowGiftsbox", string.Empty);
        if(UiMgr.self.isBlockGift)
        {
            //先屏蔽礼包功能
            showGiftsbox = string.Empty;
        }
        string channel = LAldenia.Instance.getChannelID();
        Debug.Log("getChannelID:" + channel);
        if (channel == "1000000" || channel == "2000000" || channel == "0001582" || channel == "0002160")
        {
            showGiftsbox = string.Empty;
            UiMgr.self.isShowCostConfirm = true;
            UiMgr.self.showNotHaveRole = false;
            UiMgr.self.moveRoleGift = false;
            UiMgr.self.showRoleGiftFighting = false;
        }
        else
        {
            if (!LAldenia.Instance.IsHaveInternet)
            {
                showGiftsbox = string.Empty;
                UiMgr.self.isShowCostConfirm = true;
                UiMgr.self.showNotHaveRole = false;
                UiMgr.self.moveRoleGift = false;
                UiMgr.self.showRoleGiftFighting = false;
            }
            else
            {
                isShowCostConfirm = LBaseData.GetServerParamS("isShowCostConfirm", string.Empty);
                // Only "0" turns the confirm off, so a missing param leaves it on. The three
                // params below read the other way: "0" turns them on.
                if (isShowCostConfirm == "0")
                {
                    UiMgr.self.isShowCostConfirm = false;
                }
                else
                {
                    UiMgr.self.isShowCostConfirm = true;
                }
                showNotHaveRole = LBaseData.GetServerParamS("showNotHaveRole", string.Empty);
                if (showNotHaveRole == "0")
                {
                    UiMgr.self.showNotHaveRole = true;
                }
                else
                {
                    UiMgr.self.showNotHaveRole = false;
                }
                moveRoleGift = LBaseData.GetServerParamS("moveRoleGift", string.Empty);
                if (moveRoleGift == "0")
                {
                    UiMgr.self.moveRoleGift = true;
                }
                else
                {
                    UiMgr.self.moveRoleGift = false;
                }
                showRoleGiftFighting = LBaseData.GetServerParamS("showRoleGiftFighting", string.Empty);
                if (showRoleGiftFighting == "0")
                {
                    UiMgr.self.showRoleGiftFighting = true;
                }
                else
                {
                    UiMgr.self.showRoleGiftFighting = false;
                }
            }
        }
        generalControl = LBaseData.GetServerParamS("GeneralControl", string.Empty);
        Debug.Log(generalControl);
        if (generalControl == "0")
        {
            UiMgr.self.moveRoleGift = false;
            UiMgr.self.showRoleGiftFighting = false;
            UiMgr.self.showNotHaveRole = false;
            ShowBtUI.instance.isLooseUI = false;
            showGiftsbox = string.Empty;
        }
        else if (generalControl == "1")
        {
            UiMgr.self.moveRoleGift = true;
            UiMgr.self.showRoleGiftFighting = true;
            UiMgr.self.showNotHaveRole = true;
            ShowBtUI.instance.isLooseUI = true;
        }
        SetAnalyGiftParam(showGiftsbox);
    }

    private void SetAnalyGiftParam(string gdata)
    {
        // Entries are separated by commas, and each is "type_panel_percent_times", e.g.
        // "1_3_45_10,3_1_100_1". An empty or "0" string leaves giftParams as it was.
        if (gdata != string.Empty && gdata != "0")
        {
            if (gdata.Contains(","))
            {
                string[] gbox = gdata.Split(',');
                giftParams = new int[gbox.Length][];
                for (int i = 0; i < gbox.Length; i++)
                {
                    giftParams[i] = GetIntData(gbox[i]);
                }
            }
            else
            {
                //1_3_45_10。解析礼包显示
                giftParams = new int[1][];
                giftParams[0] = GetIntData(gdata);
            }
        }
        // The show counters reset to zero on every parse.
        if (giftParams != null && giftParams.Length > 0)
        {
            giftsShowTimes = new int[giftParams.Length];
            for (int j = 0; j < giftsShowTimes.Length; j++)
            {
                giftsShowTimes[j] = 0;
            }
        }
    }

    /// <summary>
    /// A string without "_" returns null instead of an array.
    /// </summary>
    private int[] GetIntData(string idata)
    {
        if(idata.Contains("_"))
        {
            string[] str = idata.Split('_');
            int[] values = new int[str.Length];
            for (int k = 0; k < str.Length; k++)
            {
                values[k] = int.Parse(str[k]);
            }
            return values;
        }
        return null;
    }

    /// <summary>
    /// Scans the entries in order. The first entry that matches the panel, is under its show limit,
    /// has a type not yet shown and passes the roll is returned. hadShowGiftTypes holds gift
    /// types and must be non-null.
    /// </summary>
    public GiftType GetGiftAutoShow(GiftPath panelpath)
    {
        if (giftParams == null)
        {
            return GiftType.None;
        }
        else
        {
            for (int i = 0; i < giftParams.Length; i++)
            {
                if (giftParams[i][1] == (int)panelpath && giftParams[i][3] > giftsShowTimes[i])
                {
                    //相同礼包不重复显示
                    if (hadShowGiftTypes.Count != 0)
                    {
                        bool hadShowSameGiftType = false;
                        for (int j = 0; j < hadShowGiftTypes.Count; j++)
                        {
                            if (hadShowGiftTypes[j] == giftParams[i][0])
                            {
                                hadShowSameGiftType = true;
                                break;
                            }
                        }
                        if (hadShowSameGiftType)
                        {
                            continue;
                        }
                    }
                    // Range(1, 101) on ints yields 1-100, so a percent of 45 passes 45% of the
                    // time, 100 always passes and 0 never does.
                    int roll = UnityEngine.Random.Range(1, 101);
                    if (roll <= giftParams[i][2])
                    {
                        switch(giftParams[i][0])
                        {
                            case 1:
                                giftsShowTimes[i] ++;
                                hadShowGiftTypes.Add((int)GiftType.RolePackage);
                                return GiftType.RolePackage;
                            case 2:
                                giftsShowTimes[i] ++;
                                hadShowGiftTypes.Add((int)GiftType.petPackage);
                                return GiftType.petPackage;
                            case 3:
                                giftsShowTimes[i] ++;
                                hadShowGiftTypes.Add((int)GiftType.NewComerPackage);
                                return GiftType.NewComerPackage;
                            case 4:
                                giftsShowTimes[i] ++;
                                hadShowGiftTypes.Add((int)GiftType.MonthPackage);
                                return GiftType.MonthPackage;
                            // An unknown type is not counted, and the scan moves on.
                            default:
                                break;
                        }
                    }
                }
            }
        }
        return GiftType.None;
    }
}
