using UnityEngine;

/// <summary>
/// 渠道识别
/// </summary>
public static class LChannelID
{
    /// <summary>
    /// 返回当前渠道名
    /// </summary>
    public static string Current
    {
        // Read fresh on every access, so each Is* check asks the SDK again instead of using a
        // cached value.
        get { return LAldenia.Instance.getChannelID();}
    }

    /// <summary>
    /// 判断当前渠道是否是360
    /// </summary>
    public static bool IsQihoo
    {
        // Codes are matched as exact strings, so leading zeros must be kept.
        get { return Current == "0000843"; }
    }

    /// <summary>
    /// 百度
    /// </summary>
    public static bool IsBaidu
    {
        // One channel can own several codes, and any one of them matches.
        get { return Current == "0001214" || Current == "0002150" || Current == "0000700"; }
    }

    /// <summary>
    /// Oppo
    /// </summary>
    public static bool IsOppo
    {
        get { return Current == "0002275" || Current == "0001142"; }
    }

    /// <summary>
    /// 移动符带
    /// </summary>
    public static bool IsCM
    {
        get { return Current == "1000000"; } 
    }

    /// <summary>
    /// 移动MM
    /// </summary>
    public static bool IsCMMM
    {
        get { return Current == "0001582"; }
    }

    /// <summary>
    /// 联通
    /// </summary>
    public static bool IsCU
    {
        get { return Current == "2000000"; }
    }

    /// <summary>
    /// 电信
    /// </summary>
    public static bool IsCT
    {
        get { return Current == "3000000" || Current == "0002160"; }
    }

    /// <summary>
    /// 4399平台
    /// </summary>
    public static bool Is4399
    {
        get { return Current == "0001062"; }
    }

    /// <summary>
    /// 华为
    /// </summary>
    public static bool IsHuawei
    {
        get { return Current == "0000699"; }
    }

    /// <summary>
    /// Vivo智合
    /// </summary>
    public static bool IsVIVO
    {
        get { return Current == "0002427"; }
    }

    /// <summary>
    /// PPS众乐
    /// </summary>
    public static bool IsPPS
    {
        // Any of these five codes counts as this channel.
        get { return Current == "0002195" || Current == "0002196" || Current == "0002197" || Current == "0002341" || Current == "0002343"; }
    }

    /// <summary>
    /// AliOS
    /// </summary>
    public static bool IsAliOS
    {
        get { return Current == "0002490"; }
    }


    /// <summary>
    /// 运营商
    /// </summary>
    public static bool IsOperators
    {
        // True for any of the four carrier checks, so adding a code to one of them changes this
        // result too.
        get { return IsCT || IsCM || IsCMMM || IsCU; }
    }
}
