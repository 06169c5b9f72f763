using System.Collections.Generic;
using System.Linq;
using LMiniJSON;

/// <summary>
/// SDK帐号
/// </summary>
public class SDKAccount
{
    /// <summary>
    /// 用户ID
    /// </summary>
    public string uid;
    /// <summary>
    /// 用户名
    /// </summary>
    public string username;
    /// <summary>
    /// 昵称 可能为空
    /// </summary>
    public string nickname;

    /// <summary>
    /// 解析SDK帐号字符串数据
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static SDKAccount Parse(string data)
    {
        // Absent keys become empty strings rather than null, so callers see "" for a missing
        // nickname.
        SDKAccount account = new SDKAccount();

        // MiniJSON gives a string-to-object map; its values are taken as text.
        Dictionary<string, string> dataMap = (Json.Deserialize(data) as Dictionary<string, object>).ToDictionary(p => p.Key, p => p.Value + "");

        account.uid = dataMap.ContainsKey("uid") ? dataMap["uid"] : "";
        account.username = dataMap.ContainsKey("username") ? dataMap["username"] : "";
        account.nickname = dataMap.ContainsKey("nickname") ? dataMap["nickname"] : "";

        return account;
    }
}
