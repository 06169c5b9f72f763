/*
 * Connects the game to a native Android SDK class through static JNI calls and carries the SDK's
 * asynchronous string replies back into C# delegates. Awake registers the singleton, persists the
 * object and initializes items; Start then runs initSDK, which creates the Java class handle,
 * raises OnInit, maps the carrier channel and requests the server package list. Many request
 * methods follow one pattern: store the caller's delegate in a single field, pass the SDK the name
 * of a private handler on this object, and let that handler parse the JSON reply and invoke the
 * stored delegate. In the editor these requests are skipped, answered with fixed values, or posted
 * over HTTP by TestOnPC. Rewards from CD keys, mail and discount purchases all pass through
 * giveUserReward or ParseReward into LItemManager and the registered LSDKInf.
 */
using UnityEngine;
using System.Collections;
using LMiniJSON;
using System.IO;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using System.Security.Cryptography;
using System;
using System.Runtime.InteropServices;
using System.Xml;
using System.Linq;
/// <summary>
/// 点击游戏通过该类来访问游戏
/// </summary>
public class LAldenia : MonoBehaviour
{
    /// <summary>
    /// 游戏分配的ID
    /// </summary>
    public int appId = 0;

    /// <summary>
    /// Editor-only override. When it is non-empty, onGotPackageListData writes testParamValue under
    /// this key into the server param dictionary. That happens after ParseParam has already copied
    /// the dictionary into LBaseData.serverDynamicData, so the override only affects the
    /// isShowCostConfirm, appLog and channelIcon checks that follow.
    /// </summary>
    public string testParamKey = "";
    public string testParamValue = "";
    /// <summary>
    /// In the editor, IsHaveInternet returns this field instead of the platform reachability.
    /// Setting it to false sends TestOnPC and every connectivity-gated method down its offline
    /// branch.
    /// </summary>
    public bool testInternetPC = true;
    /// <summary>
    /// UID returns this value in the editor instead of querying the SDK.
    /// </summary>
    public string testUidOnPC = "***";

    /// <summary>
    /// 当前渠道号，该接口给SDK访问使用
    /// </summary>
    public string chanelId = "";

    public bool autoInitJavaSDK = true;
    /*游戏端向SDK端传递数据前，需要进行的配置*/
    #region 配置
    public LSDKInf mInf;
    #endregion
    /// <summary>
    /// Assigned in Awake; the Instance getter only searches the scene when this is still null.
    /// </summary>
    private static LAldenia _instance;
    /// <summary>
    /// Handle to the SDK's static Java class, created only by initAPI on Android. It stays null in
    /// the editor and on other platforms, which is why most SDK calls are wrapped in a null check
    /// and silently do nothing there.
    /// </summary>
    private AndroidJavaClass mJavaClass;
    public LLogSender logSender;
    /// <summary>
    /// Compares the current screen size, so a square screen counts as portrait.
    /// </summary>
    internal bool isLandscape
    {
        get
        {
            return Screen.width > Screen.height;
        }
    }

    /// <summary>
    /// Static flag set by initAPI right after onInit fires. OnInit's add accessor reads it so that
    /// late subscribers still get called.
    /// </summary>
    private static bool isAlreadyInited = false;
    /// <summary>
    /// 主控制访问
    /// </summary>
    public static LAldenia Instance
    {
        get
        {
            // Lazy lookup covers access before this component's Awake has run; it still yields
            // null if no LAldenia exists in the scene.
            if (_instance == null)
            {
                _instance = FindObjectOfType<LAldenia>();
            }
            return _instance;
        }
    }

    //=====================事件定义==============================
    #region 事件
    private static System.Action onGotPackageData;
    /// <summary>
    /// 成功获取到数据联网数据
    /// </summary>
    public static event System.Action OnGotPackageListData
    {
        // Raised from the finally block of onGotPackageListData once a non-empty server reply has
        // been handled.
        add { onGotPackageData += value; }
        remove { onGotPackageData -= value; }
    }

    private static System.Action onInit;
    /// <summary>
    /// 初始化的时候会调用该回调
    /// </summary>
    public static event System.Action OnInit
    {
        // A handler added before initialization runs when initAPI raises onInit. A handler added
        // afterwards is invoked at once here, so every subscriber runs exactly once no matter when
        // it subscribes.
        add {
            onInit += value;
            if (isAlreadyInited)
            {
                value();
            }
        }
        remove { onInit -= value; }
    }

    /// <summary>
    /// Backing delegate for OnActivityJumpEvent; JumpActivity raises it with the URL it receives.
    /// </summary>
    private static System.Action<string> _onActivityJump;
    /// <summary>
    /// 跳转activity的事件
    /// </summary>
    public static event System.Action<string> OnActivityJumpEvent
    {
        add { _onActivityJump += value; }
        remove { _onActivityJump -= value; }
    }

    #endregion


    /// <summary>
    /// Editor route for server requests. It posts the basic form plus any extParam fields to url,
    /// then hands the response text to the method named by callback through SendMessage. That is
    /// the same handler name the Android path passes to the SDK, so both routes end in the same
    /// parsing code. When the editor's simulated connection is off, the handler receives an empty
    /// string straight away.
    /// </summary>
    private IEnumerator TestOnPC(string url, string callback, Dictionary<string, string> extParam = null)
    {
        if (Application.isEditor) {
            if (!IsHaveInternet) {
                SendMessage(callback, "");
                yield break;
            }
        }
        WWWForm form = GetBasicForm();

        if (extParam != null)
        {
            // Each extra parameter becomes an additional form field after the fields from
            // GetBasicForm.
            IEnumerator<string> iterator = extParam.Keys.GetEnumerator();
            while (iterator.MoveNext())
            {
                form.AddField(iterator.Current, extParam[iterator.Current]);
            }
        }
        WWW www = new WWW(url, form);
        yield return www;
        // SendMessage resolves the handler by name on this GameObject, so the callback string must
        // exactly match a method name on this component.
        SendMessage(callback, www.text);
    }

    /// <summary>
    /// 获取一个调用SDK的java静态类
    /// </summary>
    /// <returns></returns>
    internal AndroidJavaClass GetSDKJavaClass()
    {
        // Returns null before initAPI has run and on every platform other than Android.
        return mJavaClass;
    }

    /// <summary>
    /// 将排行数据以及游戏数据传送给SDK
    /// </summary>
    private void SetParamJson()
    {
        //获取排行数据
        int score = LRank.highestScore;
        // The int casts drop any fractional part, so a pay total of 12.9 is sent as 12.
        int dayCharge = (int)LPayment.Instance.TodayPay;
        int totalPrice = (int)LPayment.Instance.TotalPay;
        int level = mInf.GetGameLevel(true);
        string packageJson = mInf.getPackageData();
        // Each value is pushed with a separate CallMethod call, so the SDK has the current score,
        // charges, level and package data before a page is opened. Off Android each call is a
        // no-op.
        CallMethod("setPlayerScore", score);
        CallMethod("setPlayerDayCharge", dayCharge);
        CallMethod("setPlayerTotalPrice", totalPrice);
        CallMethod("setPlayerLevel", level);
        CallMethod("setPlayerDropCount", packageJson);
    }

    /// <summary>
    /// Builds the same player values as SetParamJson, plus distance and linkType, as one JSON
    /// object. Here the pay totals are not cast to int.
    /// </summary>
    private string getParamJson(string linkType = "normal")
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param["distance"] = LRank.highestDistance;
        param["score"] = LRank.highestScore;
        param["dropCount"] = mInf.getPackageData();
        param["dayCharge"] = LPayment.Instance.TodayPay;
        param["totalPrice"] = LPayment.Instance.TotalPay;
        param["level"] = mInf.GetGameLevel(true);
        param["linkType"] = linkType;
        string result = Json.Serialize(param);
        LLog.d("getParamJson:" + result);
        return result;
    }

    /// <summary>
    /// Common fields for every editor HTTP request made through TestOnPC.
    /// </summary>
    private WWWForm GetBasicForm()
    {
        WWWForm result = new WWWForm();
        result.AddField("app_id", appId);
        // getChannelID may call into the SDK; in the editor it returns the channel set in the
        // inspector.
        result.AddField("channel_id", getChannelID());
        // Without a registered LSDKInf the request is still built, but the data field is left out.
        if (mInf == null) {
            Debug.LogError("mInf == null");
        } else {
            result.AddField("data", mInf.getPackageData());
        }
        // Today's pay total is truncated to an int, as in SetParamJson.
        result.AddField("payLimit", (int)LPayment.Instance.TodayPay);
        result.AddField("uid", "139843680");
        return result;
    }

    /// <summary>
    /// In the editor this returns testInternetPC. Elsewhere it is true for any reachability other
    /// than NotReachable, whether carrier or local network.
    /// </summary>
    public bool IsHaveInternet
    {
        get
        {
            if (Application.isEditor)
            {
                return testInternetPC;
            }
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }

    /// <summary>
    /// Runs before Start, so LBaseData.appId and the item manager are ready before initSDK and any
    /// reward parsing can touch them.
    /// </summary>
    void Awake()
    {
        // Keeps this object alive across scene loads, because the SDK addresses its replies to
        // handler names on it.
        DontDestroyOnLoad(this.gameObject);
        // Overwrites any earlier instance, so Instance refers to the most recently woken copy.
        _instance = this;
        LBaseData.appId = appId;
        //初始化道具管理类
        LItemManager.Instance.Intialize();
    }

    /// <summary>
    /// Unity calls Start after the Awake calls of the scene's objects, so items are initialized
    /// before initSDK runs.
    /// </summary>
    void Start()
    {
        initSDK();
    }

    /// <summary>
    /// Must be called before SetParamJson-based calls, OpenWebPage, GetGameRank, reduceUserItems or
    /// the item and level cases of ParseReward. Those dereference mInf without a null check.
    /// </summary>
    public void RegisterSDKInf(LSDKInf inf)
    {
        mInf = inf;
    }

    /// <summary>
    /// Order matters: initAPI has to create mJavaClass before getPackageListData calls
    /// getPacksListT on Android.
    /// </summary>
    internal void initSDK()
    {
        //初始化sdk
        initAPI();
        LRank.Initialize();

        logSender = new LLogSender();
        logSender.Initialize();
        getPackageListData();
    }

    private void initAPI()
    {
        LLog.d("initAPI");

        // Outside the editor the inspector channel is cleared, so getChannelID asks the SDK the
        // first time it is used.
        if (!Application.isEditor)
            chanelId = "";

        if (Application.platform == RuntimePlatform.Android)
        {
            // The handle lives for the component's lifetime and is used by every CallMethod and
            // CallStatic below.
            mJavaClass = new AndroidJavaClass("com.joym.gamecenter.sdk.offline.api.SdkAPI");
            LLog.d("mJavaClass:" + mJavaClass);
            // The using blocks dispose the temporary UnityPlayer and activity wrappers once
            // initAPIT has been called with the activity.
            using (AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    LLog.d("initAPIT start");
                    mJavaClass.CallStatic("initAPIT", currentActivity, appId, "");
                    LLog.d("InitSDK end");
                }
            }
        }
        Debug.Log("Init End");
        // onInit fires before isAlreadyInited is set, before LSDKManager is initialized and before
        // LBaseData.gameChannel is mapped. OnInit handlers therefore cannot rely on those yet.
        if (onInit != null)
        {
            onInit();
        }
        isAlreadyInited = true;
        LSDKManager.Instance.Initialize();
        // The first matching carrier check wins. If none match, LBaseData.gameChannel keeps its
        // previous value.
        if (LChannelID.IsCMMM) {
            LBaseData.gameChannel = LGameChannel.移动MM;
        } else if (LChannelID.IsCM) {
            LBaseData.gameChannel = LGameChannel.移动;
        } else if (LChannelID.IsCU) {
            LBaseData.gameChannel = LGameChannel.联通;
        } else if (LChannelID.IsCT) {
            LBaseData.gameChannel = LGameChannel.电信;
        }
        // Default is on. A later server reply can turn it off through the isShowCostConfirm
        // parameter.
        LBaseData.isNeedCurrencyConfirm = true;
    }

    /// <summary>
    /// Holds only one pending callback, so a second request made before the reply replaces the
    /// first.
    /// </summary>
    private System.Action<bool, string> mValidateVIPStatusCallback;
    public void ValidateVIPStatus(System.Action<bool, string> callback)
    {
        mValidateVIPStatusCallback = callback;
        Debug.LogError("本地获取当前是VIP状态，前往服务器验证");
        // With a connection but no Java class, nothing is sent and the callback is never invoked.
        if (IsHaveInternet)
        {
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("getMonthpaycodeT", "OnGotValidateVIPStatusData");
            }
        }
        else
        {
            // Offline, the empty reply makes the handler report VIP as true right away.
            OnGotValidateVIPStatusData("");
        }
    }

    /// <summary>
    /// Starts from isVip true, and only a parsed status of 2 clears it. Empty data, invalid JSON, a
    /// missing or non-numeric status, an exception, or any other status value all report true. For
    /// example, {"status":2} gives false, while {"status":3} gives true.
    /// </summary>
    private void OnGotValidateVIPStatusData(string data)
    {
        bool isVip = true;
        Debug.LogError("OnGotValidateVIPStatusData:" + data);
        try
        {
            // Returning inside the try still runs the finally block, so the callback fires exactly
            // once on every path.
            if (string.IsNullOrEmpty(data))
                return;
            Dictionary<string, object> dict = Json.Deserialize(data) as Dictionary<string, object>;
            if (dict == null)
                return;
            if (!dict.ContainsKey("status"))
                return;
            int status = -1;
            if (int.TryParse(dict["status"].ToString(), out status))
            {
                if (status == 2)//0:未购买，1：购买，2：暂停，3：终止
                {
                    isVip = false;
                }
            }
        }
        catch (Exception ex)
        {
        }
        finally
        {
            // The raw reply is passed along with the flag, so callers can inspect it themselves.
            if (mValidateVIPStatusCallback != null)
                mValidateVIPStatusCallback(isVip, data);
        }
    }

    public void addMemWatcher()
    {
        // Only calls addMemListener on a device with the Java class loaded.
        if (Application.isEditor)
            return;
        if (mJavaClass == null)
            return;
        mJavaClass.CallStatic("addMemListener");
    }

    //============================获取包列表数据===========================
    /// <summary>
    /// 异步获取在线列表数据
    /// </summary>
    public void getPackageListData()
    {
        // The reply goes to onGotPackageListData in both branches. On a non-Android device nothing
        // is requested, so OnGotPackageListData never fires.
        if (Application.isEditor)
        {
            StartCoroutine(TestOnPC("http://users.example:8100/bigbear/getPacksList/", "onGotPackageListData"));
        }
        else
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                // Not null-guarded, so on Android this depends on initAPI having created
                // mJavaClass first, as initSDK ensures.
                mJavaClass.CallStatic("getPacksListT", "onGotPackageListData");
            }
        }
    }

    /// <summary>
    /// Parses the server control reply. Only a positive status stores it and applies the param
    /// block. Once the empty check is passed, the finally block notifies OnGotPackageListData
    /// listeners whatever the outcome.
    /// </summary>
    private void onGotPackageListData(string data)
    {
        LLog.d("onGotPackageListData:" + data);
        // This return happens before the try, so an empty reply does not notify
        // OnGotPackageListData listeners.
        if (string.IsNullOrEmpty(data)) return ;
        try
        {
            Dictionary<string, object> dict = Json.Deserialize(data) as Dictionary<string, object>;
            // An unparseable reply becomes an empty dictionary, which leaves status at -1 and
            // leads to the early return below, with listeners still notified.
            if (dict == null)
                dict = new Dictionary<string, object>();
            int status = -1;
            if (dict.ContainsKey("status"))
            {
                // A non-integer status throws here; the catch logs it and the finally block still
                // notifies listeners.
                status = int.Parse(dict["status"].ToString());
            }
            // Zero, negative or missing status rejects the whole reply, and
            // LBaseData.serverControlData is left unchanged.
            if (status <= 0)
                return;

            // The raw reply is kept only after the status check has passed.
            LBaseData.serverControlData = data;

            if (dict.ContainsKey("param"))
            {
                // If param is not a JSON object this is null, and the exception raised inside
                // ParseParam lands in the catch below, skipping the flag checks.
                Dictionary<string, object> param = dict["param"] as Dictionary<string, object>;
                //服务器下发的其它参数
                ParseParam(param);

                //本地模式修改key
                if (Application.isEditor)
                {
                    if (!string.IsNullOrEmpty(testParamKey))
                    {
                        // Applied after ParseParam, so it affects only the specific checks below
                        // and not LBaseData.serverDynamicData.
                        param[testParamKey] = testParamValue;
                    }
                }

                if (param.ContainsKey("isShowCostConfirm"))
                {
                    // Any value above 0 turns confirmation on, and 0 or negative turns it off. A
                    // non-integer value throws, the remaining keys are skipped, and the catch logs
                    // the error.
                    int val = int.Parse(param["isShowCostConfirm"].ToString());
                    if (val > 0)
                    {
                        LBaseData.isNeedCurrencyConfirm = true;
                    }
                    else
                    {
                        LBaseData.isNeedCurrencyConfirm = false;
                    }
                }

                if (param.ContainsKey("appLog"))
                {
                    string logVal = param["appLog"].ToString();
                    int intVal = -1;
                    // If parsing fails, TryParse resets intVal to 0, so a non-numeric appLog is
                    // saved as 0 rather than -1.
                    int.TryParse(logVal, out intVal);
                    LPlayerUtils.Save("appLog", intVal);
                }
                if(param.ContainsKey("channelIcon")){
                    int intVal = 0;
                    // The icon flag changes only when the value parses; otherwise the previous
                    // setting stays. For example, "2" gives true and "0" gives false.
                    if(int.TryParse(param["channelIcon"].ToString(),out intVal)){
                        LBaseData.isOpenChannelIcon = intVal>0;
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            LLog.d("onGotPackageListData---"+ex.Message);
        }
        finally
        {
            if (onGotPackageData != null)
            {
                onGotPackageData();
            }
        }
    }

    /// <summary>
    /// Copies every server parameter into LBaseData.serverDynamicData as a string, overwriting
    /// existing keys. A JSON null value throws on ToString; keys already copied stay, and the
    /// exception propagates to onGotPackageListData's catch.
    /// </summary>
    private void ParseParam(Dictionary<string, object> json)
    {
        IEnumerator iter = json.Keys.GetEnumerator();
        while (iter.MoveNext())
        {
            string key = iter.Current.ToString();
            if (string.IsNullOrEmpty(key))
                continue;
            string value = json[key].ToString();
            LBaseData.serverDynamicData[key] = value;
            // Prints each pair only in the editor or when the current channel id equals "9999999".
            if(Application.isEditor || LChannelID.Current =="9999999"){
                Debug.Log(key+" ==> "+value);
            }
        }
    }
    //=========================================================================

    /// <summary>
    /// 获取渠道号
    /// </summary>
    /// <returns></returns>
    public string getChannelID()
    {
        // Caches the first non-empty channel id. An empty SDK result is not cached, so the next
        // call asks the SDK again.
        if (!string.IsNullOrEmpty(chanelId))
            return chanelId;
        if (mJavaClass != null)
        {
            chanelId = mJavaClass.CallStatic<string>("getChannelId");
        }
        // Logged on every call that gets past the cache check.
        Debug.LogError("CurrentChannel = " + chanelId);
        return chanelId;
    }

    /// <summary>
    /// 打开客服页面
    /// </summary>
    public void OpenKefu()
    {
        // The editor opens the support page in the system browser; on a device the SDK shows it.
        if (Application.isEditor)
        {
            Application.OpenURL("http://games.example:8100/bear/index.php?m=Top&a=kefu");
        }
        else
        {
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("showKefu");
            }
        }
    }

    /// <summary>
    /// Queries the SDK on every access without caching. Without a Java class it returns a fixed
    /// string.
    /// </summary>
    public string UID
    {
        get
        {
            if (Application.isEditor)
            {
                return testUidOnPC;
            }
            else
            {
                if (mJavaClass != null)
                {
                    return mJavaClass.CallStatic<string>("getUid");
                }
                return "******";
            }
        }
    }

    public string NickName
    {
        get
        {
            if (Application.isEditor)
            {
                // Uses a nickname saved by IsNameOK's editor branch, otherwise "PC_" followed by
                // the device name.
                return LPlayerUtils.GetString("nickname", "PC_" + SystemInfo.deviceName);
            }
            else
            {
                // Returned unchanged when there is no Java class.
                string result = "wan";
                if (mJavaClass != null)
                {
                    result = mJavaClass.CallStatic<string>("getNickNameT");
                }
                return result;
            }
        }
    }

    private System.Action<bool, string> mUpdateNicknameCallback;
    /// <summary>
    /// Offline, the caller gets (false, message) immediately and the callback is not stored.
    /// Otherwise the reply reaches IsNameOK: from LServerTest in the editor, or through the SDK's
    /// updateUserT on a device. In the editor without LServerTest it succeeds at once with an empty
    /// string.
    /// </summary>
    public void UpdateNickName(string nickName, string phoneNum, System.Action<bool, string> callback)
    {
        if (!IsHaveInternet)
        {
            if (mInf != null)
            {
                mInf.ShowAlertTip("网络无连接!");
            }
            if (callback != null)
            {
                callback(false, "网络无连接");
            }
            return;
        }
        mUpdateNicknameCallback = callback;
        if (Application.isEditor)
        {
            if (LServerTest.Instance != null)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param["nickname"] = nickName;
                param["phone"] = phoneNum;
                LServerTest.Instance.getFromServer_("user/updateUser", param, IsNameOK);
            }
            else
            {
                if (mUpdateNicknameCallback != null)
                {
                    mUpdateNicknameCallback(true, "");
                }
            }
        }
        else
        {
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("updateUserT", nickName, phoneNum, "IsNameOK");
            }
        }
    }

    /// <summary>
    /// Interprets the nickname update reply. Status "0" means rejected for sensitive words; status
    /// "1" means success and marks the nickname as modified. An empty reply, invalid JSON, a
    /// missing status or any other status reports failure with the raw reply.
    /// </summary>
    void IsNameOK(string res)
    {
        LLog.d("IsNameOK___" + res);
        if (string.IsNullOrEmpty(res))
        {
            if (mUpdateNicknameCallback != null)
            {
                mUpdateNicknameCallback(false, res);
            }
            return;
        }
        try
        {
            Dictionary<string, object> dict = Json.Deserialize(res) as Dictionary<string, object>;
            if (dict != null)
            {
                if (dict.ContainsKey("status"))
                {
                    // Concatenating with "" converts the status to a string, so a numeric 0 and a
                    // string "0" both match.
                    if (dict["status"] + "" == "0")
                    {
                        if (mInf != null)
                        {
                            mInf.ShowAlertTip("用户名带有敏感词，请重新输入！");
                        }
                        if (mUpdateNicknameCallback != null)
                        {
                            mUpdateNicknameCallback(false, res);
                        }
                        return;
                    }
                    else if (dict["status"] + "" == "1")
                    {
                        if (mUpdateNicknameCallback != null)
                        {
                            // The callback runs before the modified flag is saved, so code inside
                            // the callback that reads IsNicknameMofifed still sees the old value.
                            mUpdateNicknameCallback(true, res);
                        }
						// Same key as IsNicknameMofifed reads; the two must change together.
						LPlayerUtils.Save("is_user_nickname_has_modify___-1111", 1);
                        if (Application.isEditor)
                        {
                            if (dict.ContainsKey("nickname"))
                            {
                                LPlayerUtils.Save("nickname", dict["nickname"].ToString());
                            }
                        }
                        return;
                    }
                }
            }
        }
        catch
        {

        }
        // Reached by unmatched status values, a non-object reply and swallowed exceptions.
        if (mUpdateNicknameCallback != null)
        {
            mUpdateNicknameCallback(false, res);
        }
    }

	public bool IsNicknameMofifed
	{
		get
		{
            // True only after a successful nickname update has stored 1 under this key.
            return LPlayerUtils.GetInt("is_user_nickname_has_modify___-1111", 0) == 1;
		}
	}

    private System.Action<bool, string> mGotCDKeyResult;
    /// <summary>
    /// Offline, the caller gets an alert and (false, message), and the callback is not stored.
    /// Otherwise the code is redeemed over HTTP in the editor or through the SDK on Android, with
    /// the reply going to OnGotCDKeyData.
    /// </summary>
    public void GetCDKeyData(string cdKey, System.Action<bool, string> callback)
    {
        if (!IsHaveInternet)
        {
            if (mInf != null)
            {
                mInf.ShowAlertTip("网络异常，请检查你的网络！");
            }
            if (callback != null)
            {
                callback(false, "网络异常");
            }
            return;
        }
        mGotCDKeyResult = callback;
        if (Application.isEditor)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param["cdkey"] = cdKey;
            StartCoroutine(TestOnPC("http://users.example:8100/bigbear/getCDKey", "OnGotCDKeyData", param));
        }
        else
        {
            LLog.d("getCDKeyData.");
            if (Application.platform == RuntimePlatform.Android)
            {
                // Only on Android. On other device platforms the callback is stored but never
                // answered.
                mJavaClass.CallStatic("getCDKeyT", cdKey, "OnGotCDKeyData");
            }
        }
    }

    /// <summary>
    /// A redeemed code needs status "1". The reply, tagged with from=cdkey, is then handed to
    /// giveUserReward, and the callback reports true regardless of what the reward step did. Empty
    /// data shows an alert and fails; any other reply fails silently.
    /// </summary>
    private void OnGotCDKeyData(string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            if (mInf != null)
            {
                mInf.ShowAlertTip("无效的操作！");
            }
            if (mGotCDKeyResult != null)
            {
                mGotCDKeyResult(false, data);
            }
            return;
        }
        LLog.d("onGotCDKeyData:" + data);
        // This parse has no try block; a reply that is not a JSON object gives null and takes the
        // failure branch.
        Dictionary<string, object> dict = Json.Deserialize(data) as Dictionary<string, object>;
        if (dict != null && dict.ContainsKey("status") && dict["status"]+"" == "1")
        {
            //发放奖励
            dict["from"] = "cdkey";
            // Re-serializes the dictionary so giveUserReward and mInf.OnGotServerItemReward
            // receive the added from field.
            giveUserReward(Json.Serialize(dict));
            if (mGotCDKeyResult != null)
            {
                mGotCDKeyResult(true, data);
            }
        }
        else
        {
            if (mGotCDKeyResult != null)
            {
                mGotCDKeyResult(false, data);
            }
        }
    }

	public void GetAdPage()
	{
        // Pushes current player stats first so the SDK has them when it builds the page.
        SetParamJson();
		CallMethod("getAdPage");
	}

    //========================打开在线网页==============================
    /// <summary>
    /// 打开网页
    /// </summary>
    /// <param name="data"></param>
    public void OpenWebPage(string data = "", string linkType = "normal")
    {
        // Requires a registered mInf; offline, it only shows the alert.
        if (!IsHaveInternet)
        {
            mInf.ShowAlertTip("网络异常");
            return;
        }
        if (Application.isEditor)
        {
            // The editor opens a browser page with appid, uid and channel_id appended as query
            // parameters.
            string url = "http://games.example:8100/bear/index.php?m=Top";
            //通过webview打开页面
            url += "&appid=" + appId;
            url += "&uid=139843680";
            url += "&channel_id=" + getChannelID();
            Application.OpenURL(url);
        }
        else
        {
            // Stats are pushed before the page data and link type, so the page opens with fresh
            // values.
            SetParamJson();
            ShowWebPage(data, linkType);
        }
    }

    /// <summary>
    /// The second argument is the link type from OpenWebPage. setPlayerData must precede
    /// showWebPage so the page opens with the data already set.
    /// </summary>
    private void ShowWebPage(string data, string id)
    {
        CallMethod("setPlayerData", data);
        CallMethod("showWebPage",id);
    }
    //////~==========================打开在线网页

    /// <summary>
    /// 打开在线客服
    /// </summary>
    public void OpenOnlineChatRoom(int vipLevel)
    {
        // Nothing happens in the editor. On a device the VIP level is forwarded to the SDK's chat
        // room call.
        if (Application.isEditor)
        {
        }
        else
        {
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("onlineChatRoom", vipLevel);
            }
        }
    }

    private System.Action<int> mMailCountEvent;
    /// <summary>
    /// Reports the unread count synchronously right away. Later internal calls to
    /// GetNeverReadMailNum report it again through the same single listener.
    /// </summary>
    public void SetMailCountListener(System.Action<int> listener)
    {
        mMailCountEvent = listener;
        GetNeverReadMailNum();
    }

    public void ShowMailDialog(string linkType = "normal")
    {
        // Pushes current stats before asking the SDK to open the mail page.
        SetParamJson();
        CallMethod("getMailPage");
    }

    private int GetUnReadMailNum()
    {
        int result = 0;
        if (mJavaClass != null)
        {
            // Synchronous JNI call; the count stays 0 when no Java class is loaded.
            result = mJavaClass.CallStatic<int>("getNeverReadMailNum");
        }
        return result;
    }

    internal void GetNeverReadMailNum()
    {
        int count = GetUnReadMailNum();
        if (mMailCountEvent != null)
        {
            mMailCountEvent(count);
        }
    }

    //新增的邮件中的道具奖励
    private void addUserItem(string data)
    {
        // Routes mail item rewards through the same parsing and alerts as other server rewards.
        giveUserReward(data);
    }

    private System.Action<string> OnGetMailResultCallback = null;
    public void getMailList(System.Action<string> callback)
    {
        // In the editor this only logs, and the callback is neither stored nor invoked.
        if (Application.isEditor)
        {
            Debug.Log("getMailList 该接口需要在手机上可用！");
        }
        else
        {
            OnGetMailResultCallback = callback;
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("getAllMailListT", "OnGetMailResult");
            }
        }
    }

    private void OnGetMailResult(string data)
    {
        if (OnGetMailResultCallback != null)
            OnGetMailResultCallback(data);
    }

    /// <summary>
    /// Returns true only if the file parses as XML with a root element. On any failure, including a
    /// read or parse exception, the file is deleted and false is returned. Callers must pass a copy
    /// they can afford to lose.
    /// </summary>
    private bool checkArchiveValidate(string path)
    {
        try
        {
            string content = File.ReadAllText(path);
            XmlDocument document = new XmlDocument();
            // With no resolver, external DTDs or entities named in the file are not loaded.
            document.XmlResolver = null;
            document.LoadXml(content);
            if (document == null || document.DocumentElement == null)
            {
                if (File.Exists(path)) File.Delete(path);
                return false;
            }
            return true;
        }
        catch (System.Exception)
        {
            if (File.Exists(path)) File.Delete(path);
            return false;
        }
    }

    private System.Action<string> OnUploadGameArchiveFileResultCallback = null;
    /// <summary>
    /// The editor only logs and never calls back. On a device the upload runs as a coroutine so the
    /// retry waits below do not block the frame.
    /// </summary>
    public void uploadGameArchiveFile(int vipLevel,string binFilePath,System.Action<string> callback)
    {
        if (Application.isEditor)
        {
            Debug.Log("uploadGameArchiveFile 该接口需要在手机上可用！");
        }
        else
        {
            OnUploadGameArchiveFileResultCallback = callback;
            StartCoroutine(TryUploadGameArchive(vipLevel,binFilePath));
        }
    }

    /// <summary>
    /// Tries up to three times to produce a compressed archive, waiting 0.1 seconds after each
    /// failure, including the last. Three failures take about 0.3 seconds and then report an empty
    /// string to the callback; the first success starts the SDK upload.
    /// </summary>
    IEnumerator TryUploadGameArchive(int vipLevel,string binFilePath)
    {
        string filePath = "";
        int index = 0;
        while(index < 3){
            index++;
            filePath = getUploadArchivePath(binFilePath);
            if(string.IsNullOrEmpty(filePath)){
                yield return new WaitForSeconds(0.1f);
            } else {
                break;
            }
        }
        if (string.IsNullOrEmpty(filePath)){
            if (OnUploadGameArchiveFileResultCallback != null)OnUploadGameArchiveFileResultCallback("");
        } else {
            dealUploadGameArchive(filePath, vipLevel);
        }
        // The coroutine ends after this extra step; the upload result comes back later through
        // OnUploadGameArchiveFileResult.
        yield return 1;
    }

    /// <summary>
    /// Builds the upload file: it removes any stale compressed copy, snapshots the PlayerPrefs file
    /// to a temp file, validates the snapshot as XML, then LZMA-compresses it into
    /// playerprefs_back. Validating the copy matters, because checkArchiveValidate deletes invalid
    /// files and must not touch the live save. Any failed step returns an empty string.
    /// </summary>
    private string getUploadArchivePath(string binFilePath){
        string playerPrefsFile = getGameArchivePath();
        string backFile = Path.Combine(Path.GetDirectoryName(playerPrefsFile), "playerprefs_back");
        if (File.Exists(backFile)) File.Delete(backFile);

        if (!File.Exists(playerPrefsFile))//原档案不存在
            return "";
        string tmpFile = Path.Combine(Path.GetDirectoryName(playerPrefsFile), "playerprefs_tmp");
        if (File.Exists(tmpFile)) File.Delete(tmpFile);
		// Copying first means a save being written at this moment is checked and compressed as one
		// fixed snapshot.
		File.Copy(playerPrefsFile, tmpFile, true);
        if (!File.Exists(tmpFile))//复制出来的临时档案不存在
            return "";
        if (!checkArchiveValidate(tmpFile))
            return "";
        //开始压缩
        CompressFileUtil.CompressFileLZMA(tmpFile,backFile);
        if (!File.Exists(backFile))//压缩出来的档案不存在
            return "";
        return backFile;
    }

    /// <summary>
    /// Hands the compressed file path and VIP level to the SDK; the reply comes back through
    /// OnUploadGameArchiveFileResult. Without a Java class the upload callback is never invoked.
    /// </summary>
    private void dealUploadGameArchive(string filePath, int vipLevel)
    {
        //上传服务器
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("uploadGameArchiveFileT", filePath, vipLevel, "OnUploadGameArchiveFileResult");
        }
    }

    private void OnUploadGameArchiveFileResult(string data)
    {
        if (OnUploadGameArchiveFileResultCallback != null)
            OnUploadGameArchiveFileResultCallback(data);
    }

    private System.Action<bool, string> OnDownloadGameArchiveFileResultCallback = null;
    private string mBinFilePath = "";
    /// <summary>
    /// binFilePath is remembered for the download handler, which copies any non-archive entries of
    /// the downloaded zip there. Both fields hold one pending request at a time.
    /// </summary>
    public void downloadGameArchiveFile(string key, string binFilePath, System.Action<bool, string> callback)
    {
        if (Application.isEditor)
        {
            Debug.Log("downloadGameArchiveFile 该接口需要在手机上可用！");
        }
        else
        {
            OnDownloadGameArchiveFileResultCallback = callback;
            mBinFilePath = binFilePath;
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("downloadGameArchiveFileT", key, "OnDownloadGameArchiveFileResult");
            }
        }
    }

    /// <summary>
    /// Restores a save from the downloaded reply, which must carry a path and a key. The file is
    /// LZMA-decompressed, optionally unzipped, checked as XML and copied over the live PlayerPrefs
    /// file, after a backup copy of the old one is made. sdk_code reports the outcome: 1 ok, -100
    /// no path, -101 no key, -102 no decompressed file, -103 no or invalid XML, -104 zip without
    /// archive entry, -105 empty or non-JSON reply, -106 exception, -107 server notify failed.
    /// </summary>
    private void OnDownloadGameArchiveFileResult(string data)
    {
        string playerPrefsFile = getGameArchivePath();
        string backUp = Path.Combine(Path.GetDirectoryName(playerPrefsFile), "playerprefs_archiveBac");
        string decompressFile = Path.Combine(Path.GetDirectoryName(playerPrefsFile), "playerprefs_decompress");
        int code = 1;
        Dictionary<string, object> localResult = null;
        if (string.IsNullOrEmpty(data))
        {
            code = -105;
        }
        else
        {
            localResult = Json.Deserialize(data) as Dictionary<string, object>;
            if (localResult == null)
            {
                code = -105;
            }
            else
            {
                string filePath = localResult.ContainsKey("path") ? localResult["path"].ToString() : "";
                if (string.IsNullOrEmpty(filePath))
                {
                    code = -100;
                }
                else
                {
                    string key = localResult.ContainsKey("key") ? localResult["key"].ToString() : "";
                    if (string.IsNullOrEmpty(key))
                    {
                        code = -101;
                    }
                    else
                    {
                        // Stale files from an earlier download are removed first, so the
                        // File.Exists checks below only see output from this attempt.
                        if (File.Exists(backUp)) File.Delete(backUp);
                        if (File.Exists(decompressFile)) File.Delete(decompressFile);
                        try
                        {
                            CompressFileUtil.DecompressFileLZMA(filePath, decompressFile);
                            if (!File.Exists(decompressFile))
                            {
                                code = -102;
                            }
                            else
                            {
                                // The current save is copied to playerprefs_archiveBac before
                                // anything overwrites it.
                                File.Copy(playerPrefsFile, backUp, true);

                                string toDealPath = decompressFile;
                                bool isUnzipSuccess = false;
                                // A non-null list means the file was a zip. The last entry flagged
                                // isArchive becomes the save to restore, and every other entry is
                                // copied to mBinFilePath, each overwriting the one before. A null
                                // list with isUnzipSuccess set gives -104. A null list without it
                                // means the decompressed file itself is treated as the save.
                                List<FileItem> items = LUtil.unZipFile(decompressFile, ref isUnzipSuccess);
                                if (items != null) {
                                    toDealPath = "";
                                    for (int i=0;i < items.Count; i++) {
                                        if (items[i].isArchive) {
                                            toDealPath = items[i].path;
                                        } else {
                                            File.Copy(items[i].path, mBinFilePath, true);
                                        }
                                    }
                                    if (string.IsNullOrEmpty(toDealPath)) {
                                        code = -104;
                                        goto FIN;
                                    }
                                } else if (isUnzipSuccess) {
                                    toDealPath = "";
                                    code = -104;
                                    goto FIN;
                                }

                                if (string.IsNullOrEmpty(toDealPath))
                                {
                                    code = -103;
                                }
                                else
                                {
                                    //讲解压出来的文件内容保存到游戏存档目录

                                    string xmlFileContent = File.ReadAllText(toDealPath);
                                    // An empty file jumps to FIN with code still 1, so the caller
                                    // receives false together with sdk_code 1.
                                    if (string.IsNullOrEmpty(xmlFileContent)) goto FIN;
                                    XmlDocument document = new XmlDocument();
                                    document.XmlResolver = null;
                                    document.LoadXml(xmlFileContent);
                                    // The XML must have at least one child node before it may
                                    // replace the live save.
                                    if (document == null || !document.HasChildNodes)
                                    {
                                        code = -103;
                                    }
                                    else
                                    {
                                        // The live save is overwritten only after every check has
                                        // passed.
                                        File.Copy(toDealPath, playerPrefsFile, true);
                                        code = 1;
                                        //通知服务器
                                        NotifyArchiveToServer(key, delegate (bool ret) {
                                            if (!ret) code = -107;
                                            localResult["sdk_code"] = code;
                                            data = Json.Serialize(localResult);
                                            if (OnDownloadGameArchiveFileResultCallback != null) OnDownloadGameArchiveFileResultCallback(ret, data);
                                        });
                                        // Skips FIN so the caller is not called twice. If
                                        // NotifyArchiveToServer never answers, for example without
                                        // a Java class, the caller hears nothing.
                                        return;
                                    }
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            code = -106;
                            if (ex.Message != null) Debug.LogError(ex.Message);
                            if (ex.StackTrace != null) Debug.LogError(ex.StackTrace);
                            goto FIN;
                        }
                    }
                }
            }
        }

        // Every path that does not reach the notify step ends here and reports false, with
        // sdk_code added to the parsed reply, or to a new dictionary when the reply was unusable.
        FIN:
        if (localResult == null)
        {
            localResult = new Dictionary<string, object>();
        }
        localResult["sdk_code"] = code;
        data = Json.Serialize(localResult);
        if (OnDownloadGameArchiveFileResultCallback != null) OnDownloadGameArchiveFileResultCallback(false, data);
    }

    /// <summary>
    /// Reads a PlayerPrefs-style XML file in which the root's first child holds alternating key and
    /// value nodes. It writes each value with the PlayerPrefs setter matching the value node's
    /// name. For example, a key node coins followed by &lt;integer&gt;5&lt;/integer&gt; calls
    /// SetInt("coins", 5). Node names other than real, integer and string are skipped, as are
    /// values that fail to parse.
    /// </summary>
    private void saveArchiveJson(string path)
    {

        XmlDocument document = new XmlDocument();
        document.XmlResolver = null;
        document.Load(path);
        XmlElement documentElement = document.DocumentElement;
        XmlNode documentInnerNode = documentElement.FirstChild;
        XmlNode node = documentInnerNode.FirstChild;
        while (node != null)
        {
            string key = node.InnerText;
            // Assumes nodes come in pairs; a trailing key without a value node leaves node null,
            // and the next line throws.
            node = node.NextSibling;
            string value = node.InnerText;
            if ("real" == node.Name)
            {
                float val;
                if (float.TryParse(value, out val))
                {
                    PlayerPrefs.SetFloat(key, val);
                }
            }
            else if ("integer" == node.Name)
            {
                int val;
                if (int.TryParse(value, out val))
                {
                    PlayerPrefs.SetInt(key, val);
                }
            }
            else if ("string" == node.Name)
            {
                if (value != null)
                {
                    PlayerPrefs.SetString(key, value);
                }
            }
            node = node.NextSibling;
        }
        // Flushes every key written above to storage in one call.
        PlayerPrefs.Save();
    }

    private System.Action<bool> OnNotifyArchiveToServerResultCallback = null;
    /// <summary>
    /// Does nothing in the editor. On a device the callback is stored before the SDK is called and
    /// is answered by OnNotifyArchiveToServerResult.
    /// </summary>
    private void NotifyArchiveToServer(string key, System.Action<bool> callback)
    {
        if (Application.isEditor)
            return;
        OnNotifyArchiveToServerResultCallback = callback;
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("notifyGameArchiveFileT", key, "OnNotifyArchiveToServerResult");
        }
    }

    private void OnNotifyArchiveToServerResult(string data)
    {
        // Stays false unless the reply is a JSON object whose status parses to exactly 1. A
        // non-numeric status leaves status 0, so it is false.
        bool ret = false;
        if (string.IsNullOrEmpty(data))
        {
        }
        else
        {
            Dictionary<string, object> dict = Json.Deserialize(data) as Dictionary<string, object>;
            if (dict == null)
                goto FIN;
            if (!dict.ContainsKey("status"))
                goto FIN;
            int status = -1;
            int.TryParse(dict["status"].ToString(), out status);
            if (status != 1)
                goto FIN;
            ret = true;
        }
        FIN:
        if (OnNotifyArchiveToServerResultCallback != null) OnNotifyArchiveToServerResultCallback(ret);
    }

    private System.Action<string> OnGetArchiveStatusResultCallback = null;
    /// <summary>
    /// The editor returns without storing or calling the callback.
    /// </summary>
    public void getArchiveStatus(int type, System.Action<string> callback)
    {
        if (Application.isEditor)
            return;
        OnGetArchiveStatusResultCallback = callback;
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("getArchiveStatusT", type, "OnGetArchiveStatusResult");
        }
    }

    private void OnGetArchiveStatusResult(string data)
    {
        if (OnGetArchiveStatusResultCallback != null) OnGetArchiveStatusResultCallback(data);
    }

    /// <summary>
    /// 存档接口。
    /// </summary>
    public string getGameArchivePath()
    {
        // An empty result in the editor or without a Java class makes the upload and download
        // helpers that build paths from it fail or throw, so they are only used on devices.
        if (Application.isEditor)
        {
            Debug.Log("getGameArchivePath 该接口需要在手机上可用！");
            return "";
        } else {
            if (mJavaClass != null)
            {
                return mJavaClass.CallStatic<string>("getGameArchivePath");
            }
        }
        return "";
    }

    /// <summary>
    /// 重启游戏
    /// </summary>
    public void RestartGame()
    {
        if (Application.isEditor)
        {
            Debug.Log("RestartGame 该接口需要在手机上可用！");
        }
        else
        {
            if (mJavaClass != null)
            {
                // Asks the SDK to restart the app, passing 0.
                mJavaClass.CallStatic("doRestart", 0);
            }
        }
    }

    /// <summary>
    /// Takes "type_count", consumes that many of item type through LItemManager and shows a tip
    /// with the absolute count. For example, "5_2" uses two of item 5 and shows its name x 2. A
    /// type of 0 or less is ignored, and malformed input or a missing mInf is swallowed by the
    /// catch.
    /// </summary>
    private void reduceUserItems(string value)
    {
        LLog.d("reduceUserItems:" + value);
        if (string.IsNullOrEmpty(value))
        {
            return;
        }
        try
        {
            string[] values = value.Split('_');
            int type = int.Parse(values[0]);
            int count = int.Parse(values[1]);
            if (type > 0)
            {
                if (LItemManager.Instance.UseItem(type, count, null))
                {
                    LItem item = LItemManager.Instance.GetItem(type);
                    if (item != null)
                    {
                        mInf.ShowAlertTip("消耗" + item.name + " x " + Mathf.Abs(count));
                    }
                }
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// Same handling as giveUserReward.
    /// </summary>
    private void AddItem(string data)
    {
        giveUserReward(data);
    }

    /// <summary>
    /// Expects a JSON object with status and, on success, a data list of "type_id_num" reward
    /// strings. An empty reply or status "0" shows an alert. A non-object reply, or a data value
    /// that is not a list, returns without notifying mInf. Otherwise rewards are granted and
    /// mInf.OnGotServerItemReward receives the raw data.
    /// </summary>
    public void giveUserReward(string data)
    {
        LLog.d("giveUserReward:" + data);
        if (string.IsNullOrEmpty(data))
        {
            if (mInf != null)
            {
                mInf.ShowAlertTip("无效的操作！");
            }
            return;
        }

        Dictionary<string, object> dict = Json.Deserialize(data) as Dictionary<string, object>;
        if(dict == null){
            UnityEngine.Debug.LogError("解析出来的数据 = "+dict);
            return;
        }
        // The status key must exist; without it the dictionary indexer throws to the caller.
        // Comparing as a string makes a numeric 0 and "0" equivalent.
        if (dict["status"] + "" == "0")
        {
            if (mInf != null)
            {
                mInf.ShowAlertTip("无效的操作！");
            }
            return;
        }
        else
        {
            // With no data key nothing is granted, but mInf is still notified below.
            if (dict.ContainsKey("data"))
            {
                List<object> values = dict["data"] as List<object> ;
                if(values == null){
                    UnityEngine.Debug.Log("data value null?");
                    return;
                }
                //发放道具
                ParseReward(values.ToArray());
            }
            
        }

        if (mInf != null)
        {
            mInf.OnGotServerItemReward(data);
        }
    }

    //解析奖励数据并分发(类型_物品ID_数量)
    private void ParseReward(object[] datas)
    {
        if (datas == null)
            return;
        string tips = "";
        for(int i = 0 ;i< datas.Length; i++)
        {
            string val = datas[i].ToString();
            string[] rewardString = val.Split('_');
            // These -1 defaults never survive parsing, because TryParse writes 0 when it fails.
            // "1_x_5" therefore targets item 0.
            int type = -1;
            int id = -1;
            int num = -1;
            int.TryParse(rewardString[0], out type);
            int.TryParse(rewardString[1], out id);
            int.TryParse(rewardString[2], out num);
            switch (type)
            {
                case 1://道具
                    LItem tmpItem = LItemManager.Instance.GetItem(id);
                    if (tmpItem != null)
                    {
						// A non-positive count is still applied to the item, but adds no tip line.
						if (num > 0) {
							tips = tips + "恭喜你获得"+tmpItem.name+"x"+num+"\n";
						}
                        LItemManager.Instance.AddItem(id, num);
						// Both LItemManager and the game's LSDKInf are updated so game-side
						// counters stay in step; mInf must be registered here.
						mInf.ChangeItemCount(id, num, true);
                    }
                    break;
                case 2:
                    LItem upItem = LItemManager.Instance.GetItem(id);
                    if (upItem != null)
                    {
						if(num >0){
							tips = tips + "恭喜你升级"+upItem.name+" x "+num+"级\n";
						}
                        LItemManager.Instance.UpgradeItem(id, num);
						mInf.UpgradeItem(id, num, true);
                    }
                    break;
                case 3:
                    int currLevel = mInf.GetGameLevel(true);
                    // id 1 unlocks up to level num only if that is beyond the current level. With
                    // current level 7, "3_1_10" opens level 10 and reports 3 levels. id 0 unlocks
                    // num further levels, id -1 unlocks all, and any other id does nothing.
                    if (id == 1)
                    {
                        if (currLevel < num)
                        {
                            mInf.OpenLevel(num, LOpenLevelType.解锁到指定关卡);
							tips = tips +"恭喜你解锁了"+(num - currLevel)+"关卡\n";
                        }
                    } else if (id == 0)
                    {
                        mInf.OpenLevel(num, LOpenLevelType.解锁后面关卡);
						tips = tips + "恭喜你解锁了"+num+"关卡\n";
                    } else if (id == -1)
                    {
                        mInf.OpenLevel(-1, LOpenLevelType.开启全关卡);
						tips = tips + "恭喜你解锁所有关卡\n";
                    }
                    break;
            }
        }
		// The alert is shown even when no tip line was collected.
		if (mInf != null) {
			mInf.ShowAlertTip (tips);
		}
    }

    /// <summary>
    /// 调用SDK方法
    /// </summary>
    /// <param name="method"></param>
    private void CallMethod(string method)
    {
        // These overloads all do nothing without a Java class. The overload is chosen by the
        // argument's static type, so an int and a float reach different Java method signatures.
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic(method);
        }
    }

    private void CallMethod(string method, string param)
    {
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic(method, param);
        }
    }

    private void CallMethod(string method, int param)
    {
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic(method, param);
        }
    }

    private void CallMethod(string method, float param)
    {
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic(method, param);
        }
    }

	/// <summary>
	/// 活动页面
	/// </summary>
	/// <returns><c>true</c> if this instance show activity page; otherwise, <c>false</c>.</returns>
	public bool ShowActivityPage(bool autoAlertTip = true)
	{
		// Pushes stats, then asks the SDK synchronously whether an activity page could be shown.
		// The result is false without a Java class. On false, the optional alert uses different
		// wording when the device is offline.
		bool result = false;
        SetParamJson();
        if (mJavaClass != null)
        {
            result = mJavaClass.CallStatic<bool>("getActivityPage");
        }

        if(!result && autoAlertTip)
        {
            if (mInf != null)
            {
                if (IsHaveInternet)
                {
                    mInf.ShowAlertTip("活动暂未开启，敬请期待");
                }
                else
                {
                    mInf.ShowAlertTip("数据异常，请检查你的网络");
                }
            }
        }

		return result;
	}

    private System.Action<string> OnGotActivityPageDataCB;
    /// <summary>
    /// 获取本地活动数据接口
    /// </summary>
    /// <param name="callback"></param>
    public void GetActivityPageData(System.Action<string> callback)
    {
        // Without a Java class the callback receives an empty string immediately; otherwise the
        // SDK answers through OnGotActivityPageData.
        OnGotActivityPageDataCB = callback;
        if (mJavaClass == null)
        {
            OnGotActivityPageData("");
        } else {
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("getActivityPageData", "OnGotActivityPageData");
            }
        }
    }

    void OnGotActivityPageData(string data)
    {
        if (OnGotActivityPageDataCB != null)
        {
            OnGotActivityPageDataCB(data);
        }
    }

    /// <summary>
    /// 显示指定位置的查看广告引导页面
    /// </summary>
    /// <param name="position">指定位置</param>
    public void ShowInitAdBuyPosition(int position)
    {
        // Forwards the position to the SDK; there is no reply handler.
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("showInitAdByPositionT", position);
        }
    }

    /// <summary>
    /// Marks a purchase started through CallDiscount, so FeedBackPayResult knows there is a caller
    /// to report to. A direct discount call leaves it false.
    /// </summary>
    private bool isCallDiscount = false;
    private System.Action<bool> mOnCallDiscountCallback;
    public void CallDiscount(string data, System.Action<bool> callback)
    {
        // Sets the callback and flag before starting the purchase, because the result may arrive
        // through OnPayResult at any later point.
        mOnCallDiscountCallback = callback;
        isCallDiscount = true;
        discount(data);
    }

    public void discount(string data)
    {
        // Uses OnPayResult as the payment handler, so a successful purchase grants the reward
        // string stored by DealDiscount.
        DealDiscount(data, OnPayResult);
    }

    /// <summary>
    /// Filled from the discount JSON before the purchase starts; rewardItem is read by OnPayResult
    /// when the payment result arrives.
    /// </summary>
    int reqCode = 0;
    string rewardItem = "";
    /// <summary>
    /// Expects JSON such as {"chargeId":3,"data":"1_101_5,2_101_1","reqCode":7}. chargeId is
    /// required; data holds comma-separated reward entries. Invalid JSON, a non-integer field or
    /// any other exception is swallowed, and then no purchase starts and no result is reported.
    /// </summary>
    private void DealDiscount(string data, System.Action<PayResult,int,int> onPayResult)
    {
        try
        {
			Dictionary<string,object> json = Json.Deserialize (data) as Dictionary<string, object>;
			if (json.ContainsKey ("chargeId"))
            {
				int chargeId = int.Parse(json["chargeId"].ToString());
				if (json.ContainsKey ("data")) {
					rewardItem = json ["data"].ToString();
				}
				if (json.ContainsKey ("reqCode")) {
					reqCode = int.Parse(json["reqCode"].ToString());
				}
				// Starts the purchase for the given charge point with a fixed log reason, passing
				// the handler that will receive the payment result.
				LPayment.Instance.StartBuyCharge(chargeId, onPayResult, null, LogData.Get(LPayReason.购买物品, -1, -1, -2), true);
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// Grants rewards only on a successful charge. Every result, success or not, is reported onward
    /// through FeedBackPayResult.
    /// </summary>
    private void OnPayResult(PayResult result, int param1, int param2)
    {
        if (result.code == PayResultCode.计费成功)
        {
            if (!string.IsNullOrEmpty(rewardItem))
            {
                ParseReward(rewardItem);
            }
        }
        FeedBackPayResult(result.code == PayResultCode.计费成功);
    }

    /// <summary>
    /// Reports only to a caller that came through CallDiscount. Both the flag and the callback are
    /// then reset so a later direct discount cannot reach a stale callback.
    /// </summary>
    private void FeedBackPayResult(bool result)
    {
        if (isCallDiscount)
        {
            if (mOnCallDiscountCallback != null)
            {
                mOnCallDiscountCallback(result);
            }
        }
        isCallDiscount = false;
        mOnCallDiscountCallback = null;
    }

    /// <summary>
    /// Splits on commas, so "1_101_5,2_101_1" grants two entries through the object-array overload.
    /// </summary>
    private void ParseReward(string data)
    {
        string[] rewards = data.Split(',');
        ParseReward(rewards);
    }

    /// <summary>
    /// 检查是否具备口令红包领取条件
    /// type  条件类型（0无效条件  1物品数量  2物品等级  3物品购买次数*全码不能使用该类条件）
    /// param1  type=0  填0  type=1  填物品ID  type=2  填物品ID  type=3  填计费点ID
    /// param2  type=0  填0  type=1  填0  type=2  填物品等级要求  type=3  填0
    /// status  同  0条件不满足，1，条件满足
    /// </summary>
    /// <param name="data">类型_参数1_参数2_状态|类型_参数1_参数2_状态|类型_参数1_参数2_状态</param>
    public void IsCanDoCharge(string data)
    {
        // Expects "conditions|code|callbackName"; fewer than three parts throws. The result is
        // returned by calling the Java static method named in the third part with the code and the
        // check result. Without a Java class nothing happens.
        if (mJavaClass != null)
        {
            string[] all = data.Split('|');
            string param = all[0];
            string code = all[1];
            string callbackName = all[2];
            bool valueCheck = CheckChargeValidate(param);
            mJavaClass.CallStatic(callbackName, code, valueCheck);
        }
    }

    /// <summary>
    /// Empty input passes. The comma-separated conditions are checked in order, and the first one
    /// that holds returns true. Type 0 always holds; type 1 holds when the item count is 0 or
    /// below; type 2 holds when the item level is below num. Type 3 returns its own result at once:
    /// true only if the charge point has never been paid. Entries with fewer than three parts are
    /// skipped, and no match gives false.
    /// </summary>
    private bool CheckChargeValidate(string validateStr)
    {
        if (string.IsNullOrEmpty(validateStr))
        {
            return true;
        }
        string[] allValidates = validateStr.Split(',');
        int validateCount = allValidates.Length;
        int type = -1;
        int id = -1;
        int num = -1;
        try
        {

            for (int i = 0; i < validateCount; i++)
            {
                string val = allValidates[i];
                string[] vals = val.Split('_');
                if (vals.Length < 3)
                    continue;
                // A non-numeric type parses as 0 and therefore passes immediately.
                int.TryParse(vals[0], out type);
                int.TryParse(vals[1], out id);
                int.TryParse(vals[2], out num);
                switch (type)
                {
                    case 0://无限制
                        return true;
                    case 1://道具数量
                        // For example, "1_101_0,2_101_3" with item 101 at count 5 and level 2
                        // fails the first condition and passes the second, because 2 is below 3.
                        LItem item = LItemManager.Instance.GetItem(id);
                        // An id with no item makes this throw, and the catch below treats that as
                        // passing.
                        if (item.Count <= 0)
                        {
                            return true;
                        }
                        break;
                    case 2://道具等级
                        if (LItemManager.Instance.GetItem(id).Level < num)
                        {
                            return true;
                        }
                        break;
                    case 3://购买次数
                        //通过计费点查找购买次数
                        return LPayment.Instance.GetPaySuccessTimes(id) <= 0;
                }
            }
            return false;
        }
        catch
        {
            return true;
        }
    }

    private System.Action<string> OnGotRankDataCB;
    /// <summary>
    /// Offline, it shows an alert through mInf and neither stores nor calls the callback. Otherwise
    /// the ranking reply goes to OnGotRankInfo, over HTTP in the editor or through getAddRankT on
    /// Android.
    /// </summary>
    internal void GetGameRank(System.Action<string> callBack)
    {
        if (!IsHaveInternet)
        {
            mInf.ShowAlertTip("网络异常");
            return;
        }

        OnGotRankDataCB = callBack;
        if (Application.isEditor)
        {
            StartCoroutine(TestOnPC("http://users.example:8100/bigbear/getAddRank/?app_id=" + appId, "OnGotRankInfo", null));
        }
        else
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                mJavaClass.CallStatic("getAddRankT", "0","OnGotRankInfo");
            }
        }
    }

    private void OnGotRankInfo(string data)
    {
        if (OnGotRankDataCB != null)
        {
            OnGotRankDataCB(data);
        }
    }

    internal void submitRankScore(int score)
    {
        // Offline, the score is dropped silently.
        if (!IsHaveInternet)
            return;
        string serverTime = "0";

        Dictionary<string, object> data = new Dictionary<string, object>();
        data["score"] = score;
        data["startTime"] = serverTime;
        data["nickname"] = this.NickName;
        // The distance field carries the local time formatted as year-month-day
        // hours:minutes:seconds. startTime is always "0".
        data["distance"] = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        string json = Json.Serialize(data);
        LLog.d("uploadScore:" + json);
        // An empty handler name is passed, so no reply is processed.
        if (mJavaClass != null)
            mJavaClass.CallStatic("addRankDataT", json, "");
    }

    //游戏存档

    private System.Action<bool, string> OnGameArchiveCB = null;
    public void GameArchive(string data, string archive_type, System.Action<bool, string> callback)
    {
        // The callback is stored even in the editor, where no request is sent and it is never
        // called.
        OnGameArchiveCB = callback;
        if (Application.isEditor)
        {
        }
        else
        {
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("gameArchiveT", data, archive_type, "OnGameArchiveResult");
            }
        }
    }

    private System.Action<string> mOnGetGameArchiveCallback = null;
    public void getGameArchive(string archive_type, System.Action<string> callback)
    {
        mOnGetGameArchiveCallback = callback;
        if (Application.isEditor)
        {
        }
        else
        {
            if (mJavaClass != null)
            {
                // The reply goes to OnGetGameArchiveResult, which passes it through unparsed.
                mJavaClass.CallStatic("getgameArchiveT", archive_type, "OnGetGameArchiveResult");
            }
        }
    }

    void OnGetGameArchiveResult(string data)
    {
        if (mOnGetGameArchiveCallback == null)
            return;
        mOnGetGameArchiveCallback(data);
    }

    /// <summary>
    /// Success requires a JSON object with status "1". Empty replies, other statuses and parse or
    /// ToString exceptions all report false with the raw data.
    /// </summary>
    void OnGameArchiveResult(string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            if (OnGameArchiveCB != null)
            {
                OnGameArchiveCB(false, data);
            }
        }
        else
        {
            try
            {
                Dictionary<string, object> dict = Json.Deserialize(data) as Dictionary<string, object>;
                if (dict != null && dict.ContainsKey("status") && dict["status"].ToString() == "1")
                {
                    if (OnGameArchiveCB != null)
                    {
                        OnGameArchiveCB(true, data);
                    }
                }
                else
                {
                    if (OnGameArchiveCB != null)
                    {
                        OnGameArchiveCB(false, data);
                    }
                }
            }
            catch
            {
                if (OnGameArchiveCB != null)
                {
                    OnGameArchiveCB(false, data);
                }
            }
        }
    }

    /// <summary>
    /// type defaults to "0" and is passed to the SDK's rank page unchanged.
    /// </summary>
    public void ShowSDKRank(string type="0")
    {
        if (Application.isEditor)
        {
            Debug.Log("该排行榜需要在手机上可见！");
        }
        else
        {
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("getRankPage", type);
            }
        }
    }

    private System.Action<string> mOnGotTotelPriceFromServerCB;
    /// <summary>
    /// The editor answers "10" synchronously without storing the callback. On a device the dates
    /// are sent as year, month and day, with month and day zero-padded to two digits, so month 3
    /// becomes "03"; four-digit years give an eight-digit string.
    /// </summary>
    public void GetTotelPriceFromServer(System.DateTime start, System.DateTime end, System.Action<string> _getTotalPriceCallback)
    {
        if (Application.isEditor)
        {
            if (_getTotalPriceCallback != null)
            {
                _getTotalPriceCallback("10");
            }
        }
        else
        {
            mOnGotTotelPriceFromServerCB = _getTotalPriceCallback;
            string startDate = "" + start.Year + start.Month.ToString("D2") + start.Day.ToString("D2");
            string endDate = "" + end.Year + end.Month.ToString("D2") + end.Day.ToString("D2");
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("getTotelPriceT", startDate, endDate, "OnGotTotelPriceFromServer");
            }
        }
    }

    /// <summary>
    /// Extracts data.date_sum_pay as a string. An empty reply or any missing level gives "", while
    /// a parse exception gives "0". The callback is invoked on every path.
    /// </summary>
    private void OnGotTotelPriceFromServer(string data)
    {
        Debug.LogError("OnGotTotelPriceFromServer:" + data);
        string result = "";
        if (string.IsNullOrEmpty(data))
        {
            goto FIN;
        }
        try
        {
            Dictionary<string, object> dict = Json.Deserialize(data) as Dictionary<string, object>;
            if (dict == null)
                goto FIN;
            if (!dict.ContainsKey("data"))
                goto FIN;
            Dictionary<string, object> data_d = dict["data"] as Dictionary<string, object>;
            if (data_d == null)
                goto FIN;
            if (!data_d.ContainsKey("date_sum_pay"))
                goto FIN;
            result = data_d["date_sum_pay"].ToString();
        }
        catch
        {
            result = "0";
        }
        FIN:
        Debug.LogError("OnGotTotelPriceFromServer result:" + result);
        if (mOnGotTotelPriceFromServerCB != null)
        {
            mOnGotTotelPriceFromServerCB(result);
        }
    }

    System.Action<string> initLogFlagCallback;
    /// <summary>
    /// The editor answers synchronously with a fixed status-1 reply listing seven flags. On a
    /// device only the callback is stored, for onGotInitLog to use later.
    /// </summary>
    internal void initLogFlag(System.Action<string> callback)
    {
        initLogFlagCallback = callback;
        if (Application.isEditor)
        {
            string data = "{\"status\":1,\"data\":[1,1,1,1,1,1,1]}";
            onGotInitLog(data);
        }
    }

    private void onGotInitLog(string data)
    {
        // No null check here, so initLogFlag must have stored a callback before this handler runs.
        initLogFlagCallback(data);
    }
    /// <summary>
    /// Maps each method key to the latest callback registered for it. Repeating a key replaces its
    /// callback, and entries are never removed, so one registration can answer several replies.
    /// </summary>
    Dictionary<string, System.Action<string>> callbacks = new Dictionary<string, System.Action<string>>();
    /// <summary>
    /// The optional parameters are serialized to a JSON object; without them an empty string is
    /// sent. All replies share CallCommonMethodCallback, which routes them by name.
    /// </summary>
    public void CallCommonMethod(string methodKey, Dictionary<string, string> param, System.Action<string> callback)
    {
        callbacks[methodKey] = callback;
        string paramJson = "";
        if (param != null)
        {
            paramJson = LMiniJSON.Json.Serialize(param);
        }
        if (Application.isEditor)
        {
            LLog.d("调用SDK方法 :" + methodKey + "(" + paramJson + ")");
        }
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("commonMethodT", methodKey, paramJson, "CallCommonMethodCallback");
        }
    }

    /// <summary>
    /// Routes the reply to the callback whose key equals its name field, passing the whole reply.
    /// Replies with no name, an unknown name or invalid JSON are dropped, the last after logging.
    /// </summary>
    void CallCommonMethodCallback(string param)
    {
        if (param == null || string.IsNullOrEmpty(param))
        {
            Debug.LogError("param null");
            return;
        }
        try
        {
            Dictionary<string, object> dict = Json.Deserialize(param) as Dictionary<string, object>;
            if (dict != null && dict.ContainsKey("name"))
            {
                string key = dict["name"].ToString();
                if (callbacks.ContainsKey(key))
                {
                    if (callbacks[key] != null)
                    {
                        Debug.LogError("callback logic");
                        callbacks[key](param);
                    }
                }
            }
        }
        catch(System.Exception ex)
        {
           if(ex.Message!=null) Debug.LogError(ex.Message);
        }
    }

    internal void recordErrorLog(string msg)
    {
        if (mJavaClass != null)
        {
            // Forwards the message to the SDK's error log; without a Java class it is dropped.
            mJavaClass.CallStatic("recordErrorLog", msg);
        }
    }

    /// <summary>
    /// 是否显示幸运转盘
    /// </summary>
    /// <returns></returns>
    public bool IsShowLottery()
    {
        // Driven by the ShowCjGifts server parameter, and false when the server has not sent it.
        return LBaseData.GetServerParamB ("ShowCjGifts", false);
    }

    /// <summary>
    /// 获取签到天数
    /// </summary>
    /// <returns></returns>
    public int GetSignedDay()
    {
        // Always returns -1.
        return -1;
    }

    //是否使用验证界面，规则
    public bool UseValidateUI()
    {
        // The forced channels bypass the server parameter. Everywhere else ShowBtUI decides,
        // defaulting to true.
        if (IsForceValidateUIChannel)
            return true;
        return LBaseData.GetServerParamB("ShowBtUI", true);
    }
    /// <summary>
    /// True only for the four channel checks listed; every other channel returns false.
    /// </summary>
    internal bool IsForceValidateUIChannel
    {
        get
        {
            if (LChannelID.IsOppo)
                return true;
            if (LChannelID.Is4399)
                return true;
            if (LChannelID.IsHuawei)
                return true;
            if (LChannelID.IsVIVO)
                return true;
            return false;
        }
    }

    /// <summary>
    /// Shared by the three login handlers below, which differ only in how they read success.
    /// </summary>
    private static System.Action<bool> _onChannelLoginListener;
    public static event System.Action<bool> OnChannelLoginListener
    {
        add { _onChannelLoginListener += value; }
        remove { _onChannelLoginListener -= value; }
    }

    void LeShiLoginStatus(string status)
    {
        // Only a status that parses to 1 counts as a successful login; anything else, including
        // non-numeric text, is a failure.
        int val = 0;
        int.TryParse(status, out val);
        if (val == 1)
        {
            OnChannelLoginResult(true);
        }
        else
        {
            OnChannelLoginResult(false);
        }
    }

    /// <summary>
    /// This handler only ever reports success.
    /// </summary>
    void LoginQHSuccess()
    {
        OnChannelLoginResult(true);
    }

    void LoginAZSuccess()
    {
        OnChannelLoginResult(true);
    }
    private void OnChannelLoginResult(bool isLoginSuccess)
    {
        if (_onChannelLoginListener != null)
        {
            _onChannelLoginListener(isLoginSuccess);
        }
    }

    public bool IsPackageInstalled(string pkgName)
    {
        // False off Android or without a Java class; otherwise the SDK's synchronous answer.
        bool result = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (mJavaClass != null)
            {
                result = mJavaClass.CallStatic<bool>("isInstall", pkgName);
            }
        }
        return result;
    }

    public void OpenApp(string pkgName)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (mJavaClass != null)
            {
                // Passes the package name to the SDK's goToMarket call; nothing happens off
                // Android.
                mJavaClass.CallStatic("goToMarket", pkgName);
            }
        }
    }

    Action<string> mOnGotClipboardCallback;
    public void GetClipboardContent(System.Action<string> callback)
    {
        // Off Android the callback is stored but never answered.
        mOnGotClipboardCallback = callback;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("getClipboardStr", "OnGotClipboardResult");
            }
        }
    }
    void OnGotClipboardResult(string result)
    {
        if (mOnGotClipboardCallback != null)
        {
            mOnGotClipboardCallback(result);
        }
    }

    public string DesEncrypt(string text)
    {
        // Returns "" in the editor and without a Java class; otherwise the SDK's synchronous
        // result.
        if (Application.isEditor)
            return "";
        string result = "";
        if (mJavaClass != null)
        {
            result = mJavaClass.CallStatic<string>("getEncryptionData", text);
        }
        return result;
    }

    public void GetGameParam(string json)
    {
        if (Application.isEditor)
            return;
        if (mJavaClass == null)
            return;
        // Forwards the JSON to the SDK, with no reply handler.
        mJavaClass.CallStatic("getGameParam", json);
    }

    private void JumpActivity(string url)
    {
        if (_onActivityJump != null)
        {
            _onActivityJump(url);
        }
    }
    private System.Action<string> OnGetPvpUserListResultCallback = null;
    /// <summary>
    /// This and the PvP and 3V3 methods below share one shape. In the editor they do nothing and
    /// never call back; on a device they store the single callback for their request and pass the
    /// arguments unchanged with the name of the matching result handler. Each handler forwards the
    /// raw reply unparsed.
    /// </summary>
    public void getPvpUserList( string archive_type, System.Action<string> callback)
    {
        if (Application.isEditor)
        {
        }
        else
        {
            OnGetPvpUserListResultCallback = callback;
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("getPvpUserListT", archive_type, "OnGetPvpUserListResult");
            }
        }
    }

    private void OnGetPvpUserListResult(string data)
    {
        if (OnGetPvpUserListResultCallback != null)
            OnGetPvpUserListResultCallback(data);
    }	private System.Action<string> OnGetPvpUserDataResultCallback = null;
    /// <summary>
    /// fuid and archive_type are passed to the SDK as given; the reply reaches
    /// OnGetPvpUserDataResult.
    /// </summary>
    public void getPvpUserData( string fuid, string archive_type, System.Action<string> callback)
    {
        if (Application.isEditor)
        {
        }
        else
        {
            OnGetPvpUserDataResultCallback = callback;
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("getPvpUserDataT", fuid, archive_type, "OnGetPvpUserDataResult");
            }
        }
    }

    private void OnGetPvpUserDataResult(string data)
    {
        if (OnGetPvpUserDataResultCallback != null)
            OnGetPvpUserDataResultCallback(data);
    }	private System.Action<string> OnAddPvpScoreResultCallback = null;
    /// <summary>
    /// The four result values travel as strings in this fixed order.
    /// </summary>
    public void addPvpScore( string is_win, string rival_score, string max_count, string my_score, System.Action<string> callback)
    {
        if (Application.isEditor)
        {
        }
        else
        {
            OnAddPvpScoreResultCallback = callback;
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("addPvpScoreT", is_win, rival_score, max_count, my_score, "OnAddPvpScoreResult");
            }
        }
    }

    private void OnAddPvpScoreResult(string data)
    {
        if (OnAddPvpScoreResultCallback != null)
            OnAddPvpScoreResultCallback(data);
    }	private System.Action<string> OnGetPvpRankResultCallback = null;
    /// <summary>
    /// limit is a string here, unlike get3V3Rank, which takes an int and so reaches a different
    /// Java signature.
    /// </summary>
    public void getPvpRank( string limit, string archive_type, System.Action<string> callback)
    {
        if (Application.isEditor)
        {
        }
        else
        {
            OnGetPvpRankResultCallback = callback;
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("getPvpRankT", limit, archive_type, "OnGetPvpRankResult");
            }
        }
    }

    private void OnGetPvpRankResult(string data)
    {
        if (OnGetPvpRankResultCallback != null)
            OnGetPvpRankResultCallback(data);
    }	private System.Action<string> OnSave3V3ArchiveResultCallback = null;
    public void save3V3Archive( string data, System.Action<string> callback)
    {
        if (Application.isEditor)
        {
        }
        else
        {
            OnSave3V3ArchiveResultCallback = callback;
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("save3V3ArchiveT", data, "OnSave3V3ArchiveResult");
            }
        }
    }

    private void OnSave3V3ArchiveResult(string data)
    {
        if (OnSave3V3ArchiveResultCallback != null)
            OnSave3V3ArchiveResultCallback(data);
    }	private System.Action<string> OnGet3V3RandomByRangeResultCallback = null;
    public void get3V3RandomByRange( string group, string archive_type, System.Action<string> callback)
    {
        if (Application.isEditor)
        {
        }
        else
        {
            OnGet3V3RandomByRangeResultCallback = callback;
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("get3V3RandomByRangeT", group, archive_type, "OnGet3V3RandomByRangeResult");
            }
        }
    }

    private void OnGet3V3RandomByRangeResult(string data)
    {
        if (OnGet3V3RandomByRangeResultCallback != null)
            OnGet3V3RandomByRangeResultCallback(data);
    }	private System.Action<string> OnSave3V3ScoreResultCallback = null;
    public void save3V3Score( string vip, string is_win, string max_count, System.Action<string> callback)
    {
        if (Application.isEditor)
        {
        }
        else
        {
            OnSave3V3ScoreResultCallback = callback;
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("save3V3ScoreT", vip, is_win, max_count, "OnSave3V3ScoreResult");
            }
        }
    }

    private void OnSave3V3ScoreResult(string data)
    {
        if (OnSave3V3ScoreResultCallback != null)
            OnSave3V3ScoreResultCallback(data);
    }	private System.Action<string> OnGet3V3Top10ResultCallback = null;
    public void get3V3Top10( string archive_type, System.Action<string> callback)
    {
        if (Application.isEditor)
        {
        }
        else
        {
            OnGet3V3Top10ResultCallback = callback;
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("get3V3Top10T", archive_type, "OnGet3V3Top10Result");
            }
        }
    }

    private void OnGet3V3Top10Result(string data)
    {
        if (OnGet3V3Top10ResultCallback != null)
            OnGet3V3Top10ResultCallback(data);
    }	private System.Action<string> OnGet3V3RankResultCallback = null;
    /// <summary>
    /// The int limit is marshalled as a Java int.
    /// </summary>
    public void get3V3Rank( string archive_type, int limit, System.Action<string> callback)
    {
        if (Application.isEditor)
        {
        }
        else
        {
            OnGet3V3RankResultCallback = callback;
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("get3V3RankT", archive_type, limit, "OnGet3V3RankResult");
            }
        }
    }

    private void OnGet3V3RankResult(string data)
    {
        if (OnGet3V3RankResultCallback != null)
            OnGet3V3RankResultCallback(data);
    }	private System.Action<string> OnSetAllRanksResultCallback = null;
    /// <summary>
    /// Stores one pending callback; a second setAllRanks before the reply replaces the first.
    /// </summary>
    public void setAllRanks( string type, string value, System.Action<string> callback)
    {
        if (Application.isEditor)
        {
        }
        else
        {
            OnSetAllRanksResultCallback = callback;
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("setAllRanksT", type, value, "OnSetAllRanksResult");
            }
        }
    }

    private void OnSetAllRanksResult(string data)
    {
        if (OnSetAllRanksResultCallback != null)
            OnSetAllRanksResultCallback(data);
    }	private System.Action<string> OnGetAllRanksResultCallback = null;
    public void getAllRanks( string type, System.Action<string> callback)
    {
        if (Application.isEditor)
        {
        }
        else
        {
            OnGetAllRanksResultCallback = callback;
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("getAllRanksT", type, "OnGetAllRanksResult");
            }
        }
    }

    private void OnGetAllRanksResult(string data)
    {
        if (OnGetAllRanksResultCallback != null)
            OnGetAllRanksResultCallback(data);
    }

	public string getBasicWebParams()
	{
        // "" in the editor or without a Java class; otherwise the SDK's string.
        if (Application.isEditor)return "";
        if(mJavaClass==null){
            return "";
        }
        return mJavaClass.CallStatic<string>("getBasicWebParams");
	}
    private System.Action<string> OnCheckHeartResultCallback = null;
    /// <summary>
    /// The editor only logs; on a device the reply reaches OnCheckHeartResult unparsed.
    /// </summary>
    public void checkHeart(System.Action<string> callback)
    {
        if (Application.isEditor)
        {
            Debug.Log("checkHeart 该接口需要在手机上可用！");
        }
        else
        {
            OnCheckHeartResultCallback = callback;
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("checkHeartT","OnCheckHeartResult");
            }
        }
    }

    private void OnCheckHeartResult(string data)
    {
        if (OnCheckHeartResultCallback != null)OnCheckHeartResultCallback(data);
    }

    private System.Action<bool> mLoginResultListener;
    /// <summary>
    /// The editor only logs. On a device the listener is stored and later called by OnLoginResult.
    /// </summary>
    public void showLoginUI(System.Action<bool> loginResult)
    {
        if (Application.isEditor)
        {
            Debug.Log("showLoginUI 该接口需要在手机上可用！");
        }
        else
        {
            mLoginResultListener = loginResult;
            if(mJavaClass != null)
            {
                mJavaClass.CallStatic("loginUI");
            }
        }
    }
    /// <summary>
    /// Only a message that parses to 1 means success; non-numeric text counts as failure.
    /// </summary>
    private void OnLoginResult(string message)
    {
        if (mLoginResultListener == null)return;
        int id = -1;
        int.TryParse(message, out id);
        mLoginResultListener(id == 1);
    }

    private static System.Action<SDKAccount, SDKAccount> _onAccountChangedListener;
    public static event System.Action<SDKAccount,SDKAccount> OnAccountChangedListener
    {
        add { _onAccountChangedListener += value; }
        remove { _onAccountChangedListener -= value; }
    }

    //account 账号 platform平台标志 channel渠道标志 uid 当前账号的uid extern 其它额外信息
    private void OnUIDChanged(string data)
    {
        // Without listeners the reply is not parsed at all. Otherwise the reply must be a JSON
        // object, because a null from Deserialize makes ToDictionary throw. Each value is turned
        // into a string, with null values becoming "". Missing old or new entries are parsed from
        // "".
        if (_onAccountChangedListener == null)return;
        Dictionary<string,string> dict = (Json.Deserialize(data) as Dictionary<string,object>).ToDictionary(p => p.Key, p => p.Value + "");
        string od = dict.ContainsKey("old") ? dict["old"]:"";
        string nd = dict.ContainsKey("new") ? dict["new"]:"";
        SDKAccount oa = SDKAccount.Parse(od);
        SDKAccount na = SDKAccount.Parse(nd);
        _onAccountChangedListener(oa,na);
    }

    /// <summary>
    /// The editor returns a default SDKAccount; on a device the SDK string is parsed, as an empty
    /// string when there is no Java class.
    /// </summary>
    public SDKAccount getAccount()
    {
        if (Application.isEditor)
        {
            Debug.Log("getAccount 该接口需要在手机上可用！");
            return new SDKAccount();
        }
        else
        {
            string data = "";
            if (mJavaClass != null)
            {
                data = mJavaClass.CallStatic<string>("getAccount");
            }
            return SDKAccount.Parse(data);
        }
    }

	private System.Action<string> mDelMailCallback = null;
	/// <summary>
	/// Joins the ids with '|', so ["a","b","c"] becomes "a|b|c". An empty list returns after the
	/// callback was stored, so it is never invoked, and a null list throws.
	/// </summary>
	public void delMail(System.Collections.Generic.List<string> ids, System.Action<string> callback)
	{
		if (Application.isEditor)
		{
			Debug.Log("delMail 该接口需要在手机上可用！");
		}
		else
		{
			mDelMailCallback = callback;
			string paramString = "";
			if (ids.Count == 0) {
				return;
			}
			for (int i = 0; i < ids.Count; i++) {
				if (i == ids.Count - 1) {
					paramString += ids [i];
				} else {
					paramString += ids [i] + "|";
				}
			}
			if (mJavaClass != null)
			{
				mJavaClass.CallStatic("delMailT", paramString, "OnDelMailResultCallback");
			}
		}
	}

	private void OnDelMailResultCallback(string data)
	{
		if (mDelMailCallback != null)mDelMailCallback(data);
	}

    /// <summary>
    /// The editor reports data as present so the promotion flow can be exercised there; non-Android
    /// or no Java class reports none.
    /// </summary>
    public bool hasSDKPromotionData()
    {
        if (Application.isEditor)
            return true;
        if (Application.platform != RuntimePlatform.Android) return false;
        if (mJavaClass == null) return false;
        return mJavaClass.CallStatic<bool>("hasSpreadData");
    }

	/// <summary>
	/// The editor reports success at once, while non-Android or no Java class reports failure at
	/// once. Otherwise a new GameObject with an LSDK_StringCallback receives the reply, and a
	/// result of "1" becomes true.
	/// </summary>
	public void showSDKPromotionDialog(System.Action<bool> callback)
    {
        if (Application.isEditor)
        {
            if (callback != null) callback(true);
            return;
        }
        if (Application.platform != RuntimePlatform.Android)
        {
            if (callback != null) callback(false);
            return;
        }
        if (mJavaClass == null)
        {
            if (callback != null) callback(false);
            return;
        }
        // The tick count gives each call its own object name, so concurrent requests do not share
        // a receiver.
        string name = "" + DateTime.Now.Ticks;
        LSDK_StringCallback cb = new GameObject("showSpreadDialog_Result_Callback_" + name).AddComponent<LSDK_StringCallback>();
        cb.callback = (result) => {
            int val = -1;
            int.TryParse(result, out val);
			if (callback != null) callback(val == 1);
        };
        // Component.name returns the GameObject's name, so the SDK is told which object should
        // receive the result.
        mJavaClass.CallStatic("showSpreadDialog", cb.name);
    }
}
