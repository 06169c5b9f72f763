using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MessageController : MonoBehaviour
{
    public static MessageController instance;
    public GameObject messagePrefab;
    public float moveTime = 1f;
    public float moveDelayTime = 1f;
    public float doFadeTime = 1f;
    public float doFadeDelayTime = 1f;

    void Awake()
    {
        instance = this;
        // Kept across scene loads so the static SetShowMessage keeps a live instance.
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// Needs Awake to have set instance first. The toast starts at the centre of UIDataMgr. It
    /// rises 100 units over moveTime after moveDelayTime, fades over doFadeTime after
    /// doFadeDelayTime, and is destroyed when the fade completes.
    /// </summary>
    public static void SetShowMessage(string message, Color color,string posstr="middle")
    {
        GameObject go = Instantiate(instance.messagePrefab);
        go.transform.SetParent(UIDataMgr.Instance.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.GetComponent<Text>().color = color;
        go.GetComponent<Text>().text = message;
        go.transform.DOLocalMoveY(go.transform.localPosition.y + 100, instance.moveTime)
        .SetDelay(instance.moveDelayTime);
        go.GetComponent<Text>().DOFade(0, instance.doFadeTime).SetDelay(instance.doFadeDelayTime).OnComplete(() =>
        {
            Destroy(go);
        });
    }

}
