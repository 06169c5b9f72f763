using UnityEngine;
using UnityEngine.UI;

public class GainThingItem : MonoBehaviour
{
    public Image thingImg;
    public Text thingInfo;

    /// <summary>
    /// Ids 1 and 2 use the sprite with the "_get" suffix, and other ids use the base sprite. The
    /// text is the name, a newline, then "x" and the count, e.g. "x15".
    /// </summary>
    public void SetInfo(int thingitemid, int thingcount)
    {
        if (thingitemid == ConstString.diamondId || thingitemid == ConstString.coinThingId)
        {
            GameHelper.SetSprite(thingImg, LItemManager.Instance.GetItem(thingitemid).spriteName + "_get");
        }
        else
        {
            GameHelper.SetSprite(thingImg, LItemManager.Instance.GetItem(thingitemid).spriteName);
        }
        thingInfo.text = LItemManager.Instance.GetItem(thingitemid).name + "\nx" + thingcount.ToString();
    }
}
