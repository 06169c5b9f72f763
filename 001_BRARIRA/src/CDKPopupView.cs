using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;
using System.Text;

/// <summary>
/// Pop-up where the player types a redeem code. The server reply is turned into rewards, and a
/// toast lists what was granted.
/// </summary>
public class CDKPopupView : BaseView
{
    public Text cdkInputField;

    // Update is called once per frame
    void Update ()
    {
        // Escape closes the pop-up only while the view is not paused.
        if (Input.GetKeyDown(KeyCode.Escape) && !_isPause)
        {
            Close();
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

    /// <summary>
    /// Popping the context leads to OnExit, which plays the Popup close animation if that component
    /// is attached.
    /// </summary>
    public void Close()
    {
        ContextManager.Instance.Pop();

    }

    /// <summary>
    /// Empty input shows a prompt and sends no request. Any other text goes to the server, with
    /// SetCDKFunc as the callback.
    /// </summary>
    public void SetDoneFunc()
    {
        string str = cdkInputField.text;

        if (str == string.Empty)
        {
            MessageController.SetShowMessage("请输入兑换码！", Color.red,"middle");
            return;
        }
        else
        {
            LAldenia.Instance.GetCDKeyData(str, SetCDKFunc);
        }
    }

    /// <summary>
    /// success false means the request itself failed. A status other than 1 means the server
    /// refused the code. Only status 1 grants rewards and closes the pop-up.
    /// </summary>
    public void SetCDKFunc(bool success,string data)
    {
        if (success)
        {
            StringBuilder sb = new StringBuilder();
            JsonData jdata = JsonMapper.ToObject(data);
            int result = (int)jdata["status"];
            if (result == 1)
            {
                JsonData rewards = jdata["data"];

                // Each entry of "data" is a string "type_id_count"; for example, "1_7_1" is type
                // 1, id 7, count 1. Only types 1 and 3 are handled, and other types add nothing.
                // An entry needs three integer parts, or the indexing and int.Parse throw.
                for (int i = 0; i < rewards.Count; i++)
                {
                    string reward = rewards[i].ToString();
                    string[] rewardParts = reward.Split('_');
                    if (rewardParts[0] == "1")
                    {
                        sb.AppendFormat("{0}",SetConvertThing(int.Parse(rewardParts[0]), int.Parse(rewardParts[1]), int.Parse(rewardParts[2])));
                    }
                    else if (rewardParts[0] == "3")
                    {
                        sb.AppendFormat("{0}", SetConvertThing(int.Parse(rewardParts[0]), int.Parse(rewardParts[1]), int.Parse(rewardParts[2])));
                    }
                }
                // All reward lines from one code are shown together in a single toast.
                MessageController.SetShowMessage(sb.ToString(), Color.red, "middle");
                Close();
            }
            else
            {
                MessageController.SetShowMessage("兑换失败！", Color.red, "middle");
                //兑换失败
            }
        }
        else
        {
            MessageController.SetShowMessage("兑换失败！", Color.red, "middle");
            //兑换超时失败
        }
    }


    /// <summary>
    /// Grants one reward and returns its text line, which starts with the congratulation prefix.
    /// Type 1 grants goods and type 3 unlocks levels, as the list below describes.
    /// </summary>
    private string SetConvertThing(int cdktype,int itemid,int count)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat("{0}", "恭喜获得 ");
        //[ 1 : 商品_道具id_数量 | 2 : 商品_雪花数量(无用) | 3 : 关卡_关卡数 | 4 : 商品_关卡数(无用) ]
        if (cdktype == 1)
        {
            // Ids 5 and 6 add one of each group member only when its count is zero, so redeeming
            // again never stacks copies. The count is used only in the text.
            if (itemid == (int)ItemID.RolePackage)
            {
                if (LItemManager.Instance.GetItem((int)ItemID.Player2).Count <= 0)
                {
                    LItemManager.Instance.AddItem((int)ItemID.Player2, 1);
                }
                if (LItemManager.Instance.GetItem((int)ItemID.Player3).Count <= 0)
                {
                    LItemManager.Instance.AddItem((int)ItemID.Player3, 1);
                }
                if (LItemManager.Instance.GetItem((int)ItemID.Player4).Count <= 0)
                {
                    LItemManager.Instance.AddItem((int)ItemID.Player4, 1);
                }
                sb.AppendFormat("{0}{1}{2}{3}", LItemManager.Instance.GetItem(itemid).name, "x", count.ToString(), "\n");
            }
            else if (itemid == (int)ItemID.PetPackage)
            {
                if (LItemManager.Instance.GetItem((int)ItemID.Pet1).Count <= 0)
                {
                    LItemManager.Instance.AddItem((int)ItemID.Pet1, 1);
                }
                if (LItemManager.Instance.GetItem((int)ItemID.Pet2).Count <= 0)
                {
                    LItemManager.Instance.AddItem((int)ItemID.Pet2, 1);
                }
                if (LItemManager.Instance.GetItem((int)ItemID.Pet3).Count <= 0)
                {
                    LItemManager.Instance.AddItem((int)ItemID.Pet3, 1);
                }
                if (LItemManager.Instance.GetItem((int)ItemID.Pet4).Count <= 0)
                {
                    LItemManager.Instance.AddItem((int)ItemID.Pet4, 1);
                }
                if (LItemManager.Instance.GetItem((int)ItemID.Pet5).Count <= 0)
                {
                    LItemManager.Instance.AddItem((int)ItemID.Pet5, 1);
                }
                sb.AppendFormat("{0}{1}{2}{3}", LItemManager.Instance.GetItem(itemid).name, "x", count.ToString(), "\n");
            }
            else if (itemid == (int)ItemID.NewComerPackage)
            {
                // Ids 7 and 8 grant fixed amounts whatever the count says.
                LItemManager.Instance.AddItem(ConstString.diamondId, 15);
                sb.AppendFormat("{0}{1}{2}{3}", LItemManager.Instance.GetItem(itemid).name, "x", count.ToString(), "\n");
            }
            else if (itemid == (int)ItemID.PennyPackage)
            {
                LItemManager.Instance.AddItem(ConstString.coinThingId, 1000);
                sb.AppendFormat("{0}{1}{2}{3}", LItemManager.Instance.GetItem(itemid).name, "x", count.ToString(), "\n");
            }
            else if (itemid == (int)ItemID.Player1Awaken)
            {
                // Ids 301-304 set the flag on player slots 0-3 and save straight away.
                Data.self.savePlayers[0].hasAakening = (int)LitJson.AwakenStatus.awaken;
                Data.self.SetSaveData();
                sb.AppendFormat("{0}{1}{2}{3}", LItemManager.Instance.GetItem(itemid).name, "x",  count.ToString(), "\n");
            }
            else if (itemid == (int)ItemID.Player2Awaken)
            {
                Data.self.savePlayers[1].hasAakening = (int)LitJson.AwakenStatus.awaken;
                Data.self.SetSaveData();
                sb.AppendFormat("{0}{1}{2}{3}", LItemManager.Instance.GetItem(itemid).name, "x",  count.ToString(), "\n");
            }
            else if (itemid == (int)ItemID.Player3Awaken)
            {
                Data.self.savePlayers[2].hasAakening = (int)LitJson.AwakenStatus.awaken;
                Data.self.SetSaveData();
                sb.AppendFormat("{0}{1}{2}{3}", LItemManager.Instance.GetItem(itemid).name, "x",  count.ToString(), "\n");
            }
            else if (itemid == (int)ItemID.Player4Awaken)
            {
                Data.self.savePlayers[3].hasAakening = (int)LitJson.AwakenStatus.awaken;
                Data.self.SetSaveData();
                sb.AppendFormat("{0}{1}{2}{3}", LItemManager.Instance.GetItem(itemid).name, "x",count.ToString(), "\n");
            }
            else if (itemid == 401)
            {
                // Ids 401-409 raise items 101-104 and 201-205 to maxGrade and mirror the level in
                // the UI. The text uses the upgraded item's name, not the code id's.
                LItemManager.Instance.UpgradeItem((int)ItemID.Player1, PlayerDataMgr.maxGrade);
                UiMgr.self.SetThingCurLevel((int)ItemID.Player1, PlayerDataMgr.maxGrade);
                sb.AppendFormat("{0}{1}{2}{3}", LItemManager.Instance.GetItem((int)ItemID.Player1).name, "一键满级x", count.ToString(), "\n");
            }
            else if (itemid == 402)
            {
                LItemManager.Instance.UpgradeItem((int)ItemID.Player2, PlayerDataMgr.maxGrade);
                UiMgr.self.SetThingCurLevel((int)ItemID.Player2, PlayerDataMgr.maxGrade);
                sb.AppendFormat("{0}{1}{2}{3}", LItemManager.Instance.GetItem((int)ItemID.Player2).name, "一键满级x", count.ToString(), "\n");
            }
            else if (itemid == 403)
            {
                LItemManager.Instance.UpgradeItem((int)ItemID.Player3, PlayerDataMgr.maxGrade);
                UiMgr.self.SetThingCurLevel((int)ItemID.Player3, PlayerDataMgr.maxGrade);
                sb.AppendFormat("{0}{1}{2}{3}", LItemManager.Instance.GetItem((int)ItemID.Player3).name, "一键满级x", count.ToString(), "\n");
            }
            else if (itemid == 404)
            {
                LItemManager.Instance.UpgradeItem((int)ItemID.Player4, PlayerDataMgr.maxGrade);
                UiMgr.self.SetThingCurLevel((int)ItemID.Player4, PlayerDataMgr.maxGrade);
                sb.AppendFormat("{0}{1}{2}{3}", LItemManager.Instance.GetItem((int)ItemID.Player4).name, "一键满级x", count.ToString(), "\n");
            }
            else if (itemid == 405)
            {
                LItemManager.Instance.UpgradeItem((int)ItemID.Pet1, PlayerDataMgr.maxGrade);
                UiMgr.self.SetThingCurLevel((int)ItemID.Pet1, PlayerDataMgr.maxGrade);
                sb.AppendFormat("{0}{1}{2}{3}", LItemManager.Instance.GetItem((int)ItemID.Pet1).name, "一键满级x", count.ToString(), "\n");
            }
            else if (itemid == 406)
            {
                LItemManager.Instance.UpgradeItem((int)ItemID.Pet2, PlayerDataMgr.maxGrade);
                UiMgr.self.SetThingCurLevel((int)ItemID.Pet2, PlayerDataMgr.maxGrade);
                sb.AppendFormat("{0}{1}{2}{3}", LItemManager.Instance.GetItem((int)ItemID.Pet2).name, "一键满级x", count.ToString(), "\n");
            }
            else if (itemid == 407)
            {
                LItemManager.Instance.UpgradeItem((int)ItemID.Pet3, PlayerDataMgr.maxGrade);
                UiMgr.self.SetThingCurLevel((int)ItemID.Pet3, PlayerDataMgr.maxGrade);
                sb.AppendFormat("{0}{1}{2}{3}", LItemManager.Instance.GetItem((int)ItemID.Pet3).name, "一键满级x", count.ToString(), "\n");
            }
            else if (itemid == 408)
            {
                LItemManager.Instance.UpgradeItem((int)ItemID.Pet4, PlayerDataMgr.maxGrade);
                UiMgr.self.SetThingCurLevel((int)ItemID.Pet4, PlayerDataMgr.maxGrade);
                sb.AppendFormat("{0}{1}{2}{3}", LItemManager.Instance.GetItem((int)ItemID.Pet4).name, "一键满级x", count.ToString(), "\n");
            }
            else if (itemid == 409)
            {
                LItemManager.Instance.UpgradeItem((int)ItemID.Pet5, PlayerDataMgr.maxGrade);
                UiMgr.self.SetThingCurLevel((int)ItemID.Pet5, PlayerDataMgr.maxGrade);
                sb.AppendFormat("{0}{1}{2}{3}", LItemManager.Instance.GetItem((int)ItemID.Pet5).name, "一键满级x", count.ToString(), "\n");
            }
            else if (itemid == 501)
            {
                // Ids 501-505 grant fixed amounts, and the text hard-codes the same numbers, so
                // change both together.
                LItemManager.Instance.AddItem(ConstString.coinThingId, 10000);
                sb.AppendFormat("{0}{1}{2}", LItemManager.Instance.GetItem(ConstString.coinThingId).name, "x10000", "\n");
            }
            else if (itemid == 502)
            {
                LItemManager.Instance.AddItem(ConstString.coinThingId, 50000);
                sb.AppendFormat("{0}{1}{2}", LItemManager.Instance.GetItem(ConstString.coinThingId).name, "x50000", "\n");
            }
            else if (itemid == 503)
            {
                LItemManager.Instance.AddItem(ConstString.diamondId, 200);
                sb.AppendFormat("{0}{1}{2}", LItemManager.Instance.GetItem(ConstString.diamondId).name, "x200", "\n");
            }
            else if (itemid == 504)
            {
                LItemManager.Instance.AddItem(ConstString.diamondId, 500);
                sb.AppendFormat("{0}{1}{2}", LItemManager.Instance.GetItem(ConstString.diamondId).name, "x500", "\n");
            }
            else if (itemid == 505)
            {
                LItemManager.Instance.AddItem(ConstString.diamondId, 800);
                sb.AppendFormat("{0}{1}{2}", LItemManager.Instance.GetItem(ConstString.diamondId).name, "x800", "\n");
            }
            else
            {
                // Any other id adds count to donutCount through PlayerPrefs. The id is used only
                // for the name in the text.
                PlayerPrefs.SetInt("donutCount", Data.self.donutCount + count);
                sb.AppendFormat("{0}{1}{2}{3}", LItemManager.Instance.GetItem(itemid).name, "x", count.ToString(), "\n");
            }
        }
        else if (cdktype == 3)
        {
            if (itemid == -1)
            {
                // Id -1 unlocks 30 levels. Id 1 unlocks as many as count.
                Data.self.UnLockLevel(30);
                sb.AppendFormat("{0}{1}{2}", "解锁全部关卡x", count.ToString(), "\n");
            }
            else if (itemid == 1)
            {
                Data.self.UnLockLevel(count);
                sb.AppendFormat("{0}{1}{2}", "解锁关卡数x", count.ToString(), "\n");
            }
            else
            {
                // Replaces the whole builder, prefix included, so the line is only the failure
                // text.
                sb.Replace(sb.ToString(), "无法解锁指定关卡\n");
            }
        }
        return sb.ToString();
    }
}
