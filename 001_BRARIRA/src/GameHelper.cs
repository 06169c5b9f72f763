/*
 * Holds extension helpers: one sets an Image's sprite by name through ImageMgr, one logs only
 * inside the editor, and one turns a one- or two-digit number string into Chinese numerals.
 */
using UnityEngine;
using UnityEngine.UI;

public static class GameHelper {
    /// <summary>
    /// The sprite is set to null when ImageMgr has no sprite with that name.
    /// </summary>
    public static void SetSprite(this Image image, string str) {
        image.sprite = ImageMgr.instance.GetSprite(str);
    } //图片类，设置图片 


    /// <summary>
    /// The MonoBehaviour receiver only makes this callable as an extension and is not otherwise
    /// used. Output appears only when running in the editor.
    /// </summary>
    public static void PrintLog(this MonoBehaviour m, string str) {
        if (Application.isEditor) {
            Debug.Log(str);
        }
    }


    /// <summary>
    /// 设置星级字数字转换成中文
    /// </summary>
    public static string SetStringToChinese(this string str) {
        string chinese = string.Empty;
        // For two digits, a leading 1 becomes a bare 十 and a trailing 0 is dropped. So "15" gives
        // 十五, "10" gives 十 and "23" gives 二十三.
        if (str.Length == 2) {
            if (str[0].ToString() == "1") {
                chinese += "十";
            } else {
                chinese += StringToChinese(str[0].ToString()) + "十";
            }
            if (str[1].ToString() == "0") {

            } else {
                chinese += StringToChinese(str[1].ToString());
            }
        } else if(str.Length==1) {
            // A single digit maps directly, e.g. "7" gives 七. Strings of any other length match
            // neither branch and return empty.
            chinese += StringToChinese(str[0].ToString());
        }
        return chinese;
    }

    /// <summary>
    /// Maps one digit character to its numeral; any input other than "0" to "9" returns an empty
    /// string.
    /// </summary>
    private static string StringToChinese(string number) {
        string chinese = string.Empty;
        switch (number) {
            case "0":
                chinese = "零";
                break;
            case "1":
                chinese = "一";
                break;
            case "2":
                chinese = "二";
                break;
            case "3":
                chinese = "三";
                break;
            case "4":
                chinese = "四";
                break;
            case "5":
                chinese = "五";
                break;
            case "6":
                chinese = "六";
                break;
            case "7":
                chinese = "七";
                break;
            case "8":
                chinese = "八";
                break;
            case "9":
                chinese = "九";
                break;
            default:
                break;
        }
        return chinese;
    }
}
