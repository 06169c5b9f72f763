/*
 * Answers the LSDKInf calls from local game state. Level and item queries read Data and
 * LItemManager, the gaming ids and mode return fixed values, and several notifications do nothing.
 * A purchase request either opens a buy-tips dialog or approves at once, depending on
 * UiMgr.self.isShowCostConfirm. Callers learn of item count changes by having their callback
 * wrapped in a listener for LItemCountChangeEvent.
 */
using System;
public class DefaultSDKInfImpl : LSDKInf
{

    public bool ChangeItemCount(int itemId, int count, bool state)
    {
        return true;
    }

    public int GetCoinCollection()
    {
        return 0;
    }

    /// <summary>
    /// With isMaxLevel set, this returns savePassChapterI + 2, capped at 30; for example, 27 gives
    /// 29 and 29 gives 30. Otherwise it returns the current chapter plus one while in a game, or
    /// -9999 outside one.
    /// </summary>
    public int GetGameLevel(bool isMaxLevel)
    {
        if (isMaxLevel) {
            return Data.self.savePassChapterI + 2 > 30 ? 30 : Data.self.savePassChapterI + 2;
        }
        return Data.self.IsInGame ? Data.self.curChapterI + 1 : -9999;
    }

    /// <summary>
    /// Id, name, count and level are copied into a new LItem, so the caller never holds the
    /// manager's own item object.
    /// </summary>
    public LItem GetPlayerItemInfo(int itemId)
    {
        LItem returnLitem = new LItem();
        LItem item = LItemManager.Instance.GetItem(itemId);
        returnLitem.itemId = itemId;
        returnLitem.name = item.name;
        returnLitem.Count = item.Count;
        returnLitem.Level = item.Level;
        return returnLitem;
    }

    public void OpenLevel(int levelCount , LOpenLevelType type)
    {
        
    }

    public void ShowAlertTip(string tip)
    {
    }

    public void UpgradeItem(int itemId, int changeLevel, bool isBasicDataAlreadyChanged)
    {
    }

    public string getPackageData()
    {
        return LItemManager.Instance.GetItemDataString();
    }

    /// <summary>
    /// The prompt text is built from the item name, the price and the count. The callback goes into
    /// the bundle for the dialog to use, or it is called with true at once when cost confirmation
    /// is off.
    /// </summary>
    public void OnConfirmBuyCurrenty(int itemId, int count, int chargeId, float moeny, Action<bool> callback)
    {
        BundleInfo bundle = new BundleInfo();
        string TipInfo = GetPlayerItemInfo(itemId).name + "不足，是否花费<size=40>" + moeny + "</size>元购买\n" + count + GetPlayerItemInfo(itemId).name + "?";
        bundle.tipInfo = TipInfo;
        bundle.SetAddParam(callback);

        if (UiMgr.self.isShowCostConfirm) {
            UIDataMgr.Instance.ShowBuyTips(TipInfo, bundle);
        } else {
            callback(true);
        }
        // This runs after either branch, so for special users the pending item id and count are
        // recorded even when the purchase was already approved.
        if (UiMgr.self.isSpecialUser) {
            UiMgr.self.tempBuyItemId = itemId;
            UiMgr.self.tempBuyItemCount = count;
        }
    }

    public int GetGamingMode()
    {
        return 1;
    }

    public int GetGamingPetId()
    {
        return -1;
    }

    public int GetGamingRiderId()
    {
        return -1;
    }

    public int GetGamingRoleId()
    {
        return -1;
    }

    public int getGamingWeaponId()
    {
        return -1;
    }

    /// <summary>
    /// Each call adds one more listener, and nothing here removes it. The listener forwards the
    /// event's item id and count with null log data.
    /// </summary>
    public void RegisterItemCountChanged(Action<int, int, LogData> callback)
    {
        LGameEventDispatcher.addListener("LItemCountChangeEvent", delegate (object sender, LGameEvent e)
        {
            LItemCountChangeEvent li = (LItemCountChangeEvent)e;
            if (callback != null) {
                callback(li.itemId, li.nums, null);
            }
        });
    }

    public void OnGotServerItemReward(string serverData)
    {
    }
}
