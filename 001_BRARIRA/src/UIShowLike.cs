/*
 * ShowLikeByLevel hides every likesGroup image, then shows likeBg and the image for level, which
 * must be at least 1. Levels above 5 map to index 5, so level 3 shows likesGroup[2] and level 8
 * shows likesGroup[5].
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UIShowLike : MonoBehaviour
{
    private Vector3 TFScreenPosition;
    private Vector3 TFWorldPosition;
    public float showTime;
    public float deadTime;
    public float Xmove;
    public float Ymove;
    public Image[] likesGroup;
    public Image likeBg;
    float distanceX;
    void Awake()
    {
    }

    void OnEnable()
    {
        TFWorldPosition = transform.position;
    }

    public void ShowLikeByLevel(int level)
    {
        for (int i = 0; i < likesGroup.Length; i++)
        {
            likesGroup[i].gameObject.SetActive(false);
        }
        if (level > 5)
        {
            level = 6;
        }
        likeBg.gameObject.SetActive(true);
        likesGroup[level - 1].gameObject.SetActive(true);
    }
}
