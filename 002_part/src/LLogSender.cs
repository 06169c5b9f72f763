/*
 * Collects fields for several kinds of game log and forwards them to a static Java log API on
 * Android. Whether each kind is actually sent depends on per-type switches fetched at startup.
 * Initialize must run first: it requests the switch list (answered in onGotInitLog), subscribes to
 * payment results and item-count events, and creates the Java handle on Android. Every send method
 * follows the same order: InitLog starts a record of one type, a run of CallMethod setters fills
 * it, and SendLog triggers the Java send only if that type's switch is on. logData mirrors the
 * setter calls so SendLog can print them for debugging.
 */
using System;
using System.Collections.Generic;
using LMiniJSON;
using UnityEngine;


/// <summary>
/// 日志发送器
/// </summary>
public class LLogSender
{
    /// <summary>
/// 日志发送标识数组
/// </summary>
    int[] logsFlag;

    /// <summary>
    /// 日志SDK对应的Java实例
    /// </summary>
    AndroidJavaClass mLogJavaCls;

    /// <summary>
    /// Maps each Java setter name to the last value passed to it. InitLog replaces it at the start
    /// of every record and CallMethod writes into it, so a record must begin with InitLog before
    /// any CallMethod.
    /// </summary>
    private Dictionary<string, object> logData;


    /// <summary>
    /// 初始化
    /// </summary>
    internal void Initialize()
    {
        //查询日志开关
        LAldenia.Instance.initLogFlag(onGotInitLog);

        //支付回调
        LPayment.Instance.OnPayEvent += OnPayResult;

        //侦听道具数量变化
        LGameEventDispatcher.addListener("LItemCountChangeEvent", OnItemCountChanged);

        // On other platforms mLogJavaCls stays null, so every Java call is skipped while logData
        // is still filled and printed.
        if (Application.platform == RuntimePlatform.Android)
        {
            mLogJavaCls = new AndroidJavaClass("com.dorteza.gamecenter.sdk.offline.api.LogAPI");
            LLog.d("mLogJavaCls:" + mLogJavaCls);
        }
    }

    /// <summary>
    /// 各类型日志是否开启，通过 LAldenia.Instance.initLogFlag(Action<string>) 方法获得
    /// </summary>
    /// <param name="logType"></param>
    /// <returns></returns>
    bool IsLogOn(LLogType logType)
    {
        // Log type values act as 1-based indexes into logsFlag. With flags [1,0,1], type 3 reads
        // logsFlag[2]=1 and is on, while type 4 exceeds the length and is off. If no valid switch
        // reply has arrived, logsFlag is null and every type is off.
        return logsFlag != null && (int)logType <= logsFlag.Length && logsFlag[(int)logType - 1] == 1;
    }  

    /// <summary>
    /// 获取是否打开日志状态
    /// /// </summary>
    /// <param name="data"></param>
    internal void onGotInitLog(string data)
    {
        // A null or empty reply leaves logsFlag as it was, which is null if no earlier reply
        // succeeded.
        if (string.IsNullOrEmpty(data))
        {
            return;
        }
        Dictionary<string, object> dataMap = Json.Deserialize(data) as Dictionary<string, object>;
        // A missing key, a wrong shape or a non-numeric entry throws here and is silently
        // swallowed. If int.Parse fails partway, the array has already been assigned, so the
        // entries after the failure stay 0 (off).
        try
        {
            // The status is compared as text, so a JSON number 1 and a string "1" both pass.
            if (("" + dataMap["status"]) == "1")
            {
                List<object> switcher = dataMap["data"] as List<object>;

                // An empty list keeps the previous flags.
                if (switcher.Count > 0)
                {
                    logsFlag = new int[switcher.Count];
                    for (int i = 0; i < switcher.Count; i++)
                    {
                        // Each entry is parsed through its text form, for example 1 becomes "1"
                        // and then 1. Only the value 1 counts as on in IsLogOn.
                        logsFlag[i] = int.Parse(switcher[i] + "");
                    }
                }
            }
        }
        catch (Exception)
        {
        }
    }


    #region 基础方法

    /// <summary>
    /// 调用Java侧的类发送日志
    /// </summary>
    /// <param name="type"></param>
    void InitLog(LLogType type)
    {
        // The debug map is reset before the null check, so it starts fresh even when there is no
        // Java class. initLogT then opens a record of this type on the Java side.
        logData = new Dictionary<string, object>();

        if (mLogJavaCls == null)
            return;

        mLogJavaCls.CallStatic("initLogT", (int)type);
    }


    /// <summary>
    /// 调用Java侧的类发送日志
    /// </summary>
    /// <param name="type"></param>
    void SendLog(LLogType type)
    {
        // When the type is off, nothing is sent or printed, although the setter calls have already
        // reached the Java side.
        if (!IsLogOn(type))
        {
            return;
        }
        if (mLogJavaCls != null)
        {
            // The Java side is given the name of the callback to report back to; OnSendLogResult
            // ignores the result.
            mLogJavaCls.CallStatic("sendLogT", (int)type, "OnSendLogResult");
        }
        if (logData == null)
        {
            LLog.d("日志信息为空?");
        }
        else
        {
            LLog.d("sendLog : " + Json.Serialize(logData));
        }
    }

    void OnSendLogResult(string result)
    {

    }


    /// <summary>
    /// 调用Java侧类发送日志数据
    /// </summary>
    /// <param name="method"></param>
    /// <param name="param"></param>
    void CallMethod(string method, string param)
    {
        if (mLogJavaCls != null)
        {
            try
            {
                // Errors from the Java call are logged and not rethrown, so one failing setter
                // does not stop the rest of the record.
                mLogJavaCls.CallStatic(method, param);
            }
            catch (Exception e)
            {
                LLog.e("调用日志方法(string) :: " + method + " 发生了错误。" + (e == null ? "" : e.Message));
            }
        }
        // The value is recorded even if the Java call failed, so the debug print shows what was
        // attempted.
        logData[method] = param;
    }

    /// <summary>
    /// 调用Java侧类发送日志数据
    /// </summary>
    /// <param name="method"></param>
    /// <param name="param"></param>
    void CallMethod(string method, int param)
    {
        if (mLogJavaCls != null)
        {
            try
            {
                mLogJavaCls.CallStatic(method, param);
            }
            catch (Exception e)
            {
                LLog.e("调用日志方法(int) :: " + method + " 发生了错误。" + (e == null ? "" : e.Message));

            }
        }
        logData[method] = param;
    }

    /// <summary>
    /// 调用Java侧类发送日志数据
    /// </summary>
    /// <param name="method"></param>
    /// <param name="param"></param>
    void CallMethod(string method, float param)
    {
        // The float overload is used for money, so the Java side receives a float argument rather
        // than an int.
        if (mLogJavaCls != null)
        {
            try
            {
                mLogJavaCls.CallStatic(method, param);
            }
            catch (Exception e)
            {
                LLog.e("调用日志方法(float) :: " + method + " 发生了错误。" + (e == null ? "" : e.Message));
            }
        }
        logData[method] = param;
    }
    #endregion

    /// <summary>
    /// 发送开始游戏日志
    /// </summary>
    public void SendStartGameLog()
    {
        // The start-of-game log reuses the death log with result code -100 and placeholder values,
        // which keeps it apart from win (1) and loss (0).
        sendPlayLog(-100, -1, -1, -1, 0, 0);
    }

    /// <summary>
    /// 发送游戏（死亡）日志
    /// </summary>
    public void sendPlayLog(bool isWin, int revieveCount, float distance, float score, int gameTimeSeconds, int coinCollection)
    {
        sendPlayLog(isWin ? 1 : 0, revieveCount, distance, score, gameTimeSeconds, coinCollection);
    }

    /// <summary>
    /// 发送游戏（死亡）日志
    /// </summary>
    void sendPlayLog(int code, int revieveCount, float distance, float score, int gameTimeSeconds, int coinCollection)
    {
        // With no internet connection, no record is started at all.
        if (!LAldenia.Instance.IsHaveInternet)
        {
            return;
        }

        InitLog(LLogType.死亡日志); //死亡日志

        // Score and distance are truncated toward zero, for example 123.9 is sent as 123.
        CallMethod("setDeathScore", (int)score);
        CallMethod("setDeathDistance", (int)distance);
        CallMethod("setDeathRoadName", LAldenia.Instance.mInf.GetGameLevel(false));
        CallMethod("setDeathRevieveCount", revieveCount);
        CallMethod("setDeathCoinCollection", coinCollection);
        CallMethod("setDeathGameTime", gameTimeSeconds);
        CallMethod("setDeathResult", code);

        SendLog(LLogType.死亡日志);
    }


    /// <summary>
    /// 发送道具消费日志
    /// </summary>
    /// <param name="costCoinOrDiamondCount"></param>
    /// <param name="costItemId"></param>
    /// <param name="data"></param>
    public void sendConsumeLog(int costCoinOrDiamondCount, int costItemId, LogData data)
    {
        if (!LAldenia.Instance.IsHaveInternet)
        {
            return;
        }

        // Malformed data is reported but still sent. Null data is replaced with a placeholder
        // built from -1 values, so the later reads of data.forItemId and data.pageName have an
        // object to read from.
        if (LogData.IsNullOrEmpty(data))
        {
            LLog.e("调用消费 " + costCoinOrDiamondCount + "个" + LItemManager.Instance.GetItem(costItemId).name + " 的日志数据不规范，请检查输出LOG");
            if (data == null)
            {
                data = LogData.Get((LPayReason)(-1), -1, -1, -1);
            }
        }
        InitLog(LLogType.消费日志); //消费日志

        // The field is sent as "type_forItemId".
        CallMethod("setConsumeHeroId", GetData(data));
        CallMethod("setConsumeCardNum", costItemId);
        CallMethod("setConsumeItemId", data.forItemId);
        CallMethod("setConsumeDistance", LAldenia.Instance.mInf.GetGameLevel(false));
        CallMethod("setConsumeDiamondNum", costCoinOrDiamondCount);
        CallMethod("setConsumePath", data.pageName);
        CallMethod("setConsumeMaxLevel", LAldenia.Instance.mInf.GetGameLevel(true));

        SendLog(LLogType.消费日志);
    }

    /// <summary>
    /// 发送计费日志
    /// </summary>
    /// <param name="chargeId"></param>
    /// <param name="data"></param>
    public void sendPaymentLog(int chargeId, LogData data)
    {
        if (!LAldenia.Instance.IsHaveInternet)
        {
            return;
        }

        if (LogData.IsNullOrEmpty(data))
        {
            LLog.e("调用计费点" + chargeId + " 的日志数据不规范，请检查输出LOG");
            if (data == null)
            {
                data = LogData.Get((LPayReason)(-1), -1, -1, -1);
            }
        }
        try
        {
            // The charge is looked up before InitLog, so an unknown chargeId throws before any
            // record begins; the exception is only written to the debug log.
            float money = LPaymentConfigManager.GetCharge(chargeId).money;


            InitLog(LLogType.计费日志); //计费日志

            CallMethod("setChargeId", chargeId);
            CallMethod("setChargeHeroId", GetData(data));
            CallMethod("setChargeMoney", money);
            CallMethod("setChargeLevel", LAldenia.Instance.mInf.GetGameLevel(false));
            CallMethod("setChargePath", data.pageName);
            CallMethod("setChargeMaxLevel", LAldenia.Instance.mInf.GetGameLevel(true));

            SendLog(LLogType.计费日志);
        }
        catch (Exception e)
        {
            LLog.d("sendPaymentLog Exception ====" + e.StackTrace);

        }
    }

    internal void SendPageShownLog(Dictionary<int, int> data)
    {
    }

    /// <summary>
    /// 发送界面日志
    /// </summary>
    /// <param name="isPage"></param>
    /// <param name="from"></param>
    /// <param name="to"></param>
    /// <param name="mark"></param>
    public void SendPageLog(bool isPage, string from, string to, string mark)
    {
        // Unlike the play, consume and payment logs, this one does not check for an internet
        // connection.
        LLog.d("发送界面跳转日志 ： " + from + "__" + to + "__" + mark);
        InitLog(LLogType.页面跳转日志); //界面跳转日志

        // The page type is 1 when isPage is true and 2 otherwise.
        CallMethod("setPageType", isPage ? 1 : 2);
        CallMethod("setPageFrom", from);
        CallMethod("setPageTo", to);
        CallMethod("setPageRemark", mark);
        SendLog(LLogType.页面跳转日志);//界面跳转日志
    }

    private string GetData(LogData data)
    {
        // Falls back to the same "-1_-1" shape as the placeholder data.
        if (data == null)
            return "-1_-1";

        return data.type + "_" + data.forItemId;
    }

    #region 307 专属的日志

    /// <summary>
    /// 发送307消费日志
    /// </summary>
    /// <param name="costType"></param>
    /// <param name="costForItem"></param>
    /// <param name="costCount"></param>
    /// <param name="costItemId"></param>
    /// <param name="countAfterCost"></param>
    /// <param name="levelAfterCost"></param>
    /// <param name="pageId"></param>
    public void send307ConsumeLog(LPayReason costType, int costForItem, int costCount, int costItemId, int countAfterCost, int levelAfterCost, int pageId)
    {
        if (!LAldenia.Instance.IsHaveInternet)
            return;

        InitLog(LLogType.消费日志); //消费日志
        string hero = "";
        // The prefix is 1 for 购买物品 and 0 for any other reason, for example purchasing for item 5
        // gives "1_5".
        if (costType == LPayReason.购买物品)
            hero = "1_" + costForItem;
        else
            hero = "0_" + costForItem;

        CallMethod("setConsumeCardNum", costItemId);
        CallMethod("setConsumeItemId", costForItem);
        CallMethod("setConsumeHeroId", hero);
        CallMethod("setConsumeDiamondNum", costCount);
        // The 307 consume log reuses the generic setters with different contents: the count
        // remaining goes into setConsumeDistance, the level into setConsumeMaxLevel, and the int
        // page id into setConsumePath.
        CallMethod("setConsumeDistance", countAfterCost);
        CallMethod("setConsumeMaxLevel", levelAfterCost);
        CallMethod("setConsumePath", pageId);

        SendLog(LLogType.消费日志);
    }

    /// <summary>
    /// 发送307 死亡、暂停日志
    /// </summary>
    /// <param name="result"></param>
    /// <param name="costItemId"></param>
    /// <param name="itemCostCount"></param>
    /// <param name="modeName"></param>
    /// <param name="diamondNumRemain"></param>
    /// <param name="roleIds"></param>
    /// <param name="playerLevel"></param>
    /// <param name="gameTimeSeconds">时长.</param>
    public void send307PlayLog(int result, int costItemId, int itemCostCount, int modeName, int diamondNumRemain, string roleIds, int playerLevel, int gameTimeSeconds)
    {
        if (!LAldenia.Instance.IsHaveInternet)
        {
            return;
        }

        InitLog(LLogType.死亡日志); //死亡日志

        // The item id is sent as a string. The revive-count setter carries the item cost count,
        // and setDeathPath carries playerLevel.
        CallMethod("setDeathItemCosts", costItemId + "");
        CallMethod("setDeathRevieveCount", itemCostCount);
        CallMethod("setDeathRoadName", modeName);
        CallMethod("setDeathResult", result);
        CallMethod("setDeathDiamondNum", diamondNumRemain);
        CallMethod("setDeathItems", roleIds);
        CallMethod("setDeathGameTime", gameTimeSeconds);
        CallMethod("setDeathPath", playerLevel);

        SendLog(LLogType.死亡日志);
    }

    /// <summary>
    /// 发送307产出日志
    /// </summary>
    /// <param name="type"></param>
    /// <param name="items"></param>
    /// <param name="param1">充值id.</param>
    /// <param name="param2">金额.</param>
    public void send307ProductLog(int type, string items, string param1, string param2)
    {
        // Like the page log, the output log is sent without an internet check.
        InitLog(LLogType.产出日志); //产出日志

        CallMethod("setOutPutType", type);
        CallMethod("setOutPutItems", items);
        CallMethod("setOutPutParam", param1);
        CallMethod("setOutPutParam2", param2);
        SendLog(LLogType.产出日志);
    }

    #endregion


    /// <summary>
    /// Only successful payments are logged. sendPaymentLog takes the amount from the payment config
    /// by charge id, not from this callback's money argument.
    /// </summary>
    private void OnPayResult(bool result, int charId, float money, LogData data)
    {
        if (result)
        {
            sendPaymentLog(charId, data);
        }
    }

    private void OnItemCountChanged(object sender, LGameEvent evt)
    {
        LItemCountChangeEvent itemEvt =  (LItemCountChangeEvent)evt;

        // Only decreases of item ids 1 and 2 produce consume logs, with the sign flipped: nums -30
        // logs a cost of 30.
        if ((itemEvt.itemId == 2 || itemEvt.itemId == 1) && itemEvt.nums < 0)
        {
            sendConsumeLog(-itemEvt.nums, itemEvt.itemId, itemEvt.mLogData);
        }
    }

    /// <summary>
    /// 当道具数量变化时
    /// </summary>
    private void OnItemCountChangeEvt(int itemId, int changeNum, LogData data)
    {
        // Applies the same rule as OnItemCountChanged to raw arguments instead of an event object.
        if ((itemId == 2 || itemId == 1) && changeNum < 0)
        {
            sendConsumeLog(-changeNum, itemId, data);
        }
    }


}
