using UnityEngine;

public class AldeniaManager : MonoBehaviour
{
    public static AldeniaManager instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// True only for these four channel ids. ShowBtUI and ShowGiftBox test the same list, so keep
    /// all three in step.
    /// </summary>
    public bool CheckMainChannel()
    {
        string channel = LAldenia.Instance.getChannelID();
        if (channel == "1000000" || channel == "2000000" || channel == "0001582" || channel == "0002160" )
        {
            return true;
        }
        return false;
    }
}
