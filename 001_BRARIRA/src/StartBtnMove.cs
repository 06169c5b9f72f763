/*
 * On enable, slides this object to local x 0 over one second. Update then steps through
 * lightTrans, activating one image every intervalTime and deactivating the previous one, and
 * afterwards does the same over lightMask. Both phases share curLightI and intervalCreatTime.
 * Start loops a yoyo color tween on LightImage.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StartBtnMove : MonoBehaviour {
    /*页面开启的时候执行从左试剂划入的效果，然后开启灯光序列,按序列，设置每个灯光的active状态，结束后开启灯光mask从左至右运动，之外做个灯光渐变的动画*/
    public Image[] lightTrans;
    public Image[] lightMask;
    public Image LightImage;
    public float intervalTime = 0.1f;
    float intervalCreatTime;
    public float ColorTime;    
    bool isTrans;
    bool isShow;
    int curLightI;
    int j;

    void Start()
    {
        LightImage.DOColor(new Color(255,255,255,1),ColorTime).SetEase(Ease.InQuart).SetLoops(-1,LoopType.Yoyo);
    }

    void OnEnable()
    {        
        intervalCreatTime = Time.time;       
        curLightI = 0;
        isTrans = false;
        isShow = false;
        // isTrans is set only when the slide finishes, so the light sequence never starts before
        // the panel is in place.
        this.transform.DOLocalMoveX(0, 1).OnComplete(()=> { isTrans=true; });
    }

    void Update()
    {
        if (isTrans)
        {
            if (curLightI<lightTrans.Length)
            {
                if (Time.time > intervalCreatTime + intervalTime)
                {
                    lightTrans[curLightI].gameObject.SetActive(true);
                    if (curLightI > 0)
                    {
                        lightTrans[curLightI-1].gameObject.SetActive(false);
                    }
                    curLightI++;
                    intervalCreatTime = Time.time;
                }
            }
            else
            {
                // The last lightTrans image stays on. curLightI restarts at 0 for the mask phase,
                // whose first step comes intervalTime after the last light step.
                isShow = true;
                isTrans = false;
                curLightI = 0;
            }
            
        }

        if (isShow && curLightI < lightMask.Length)
        {
            if (Time.time > intervalCreatTime + intervalTime)
            {
                lightMask[curLightI].gameObject.SetActive(true);
                if (curLightI > 0)
                {
                    lightMask[curLightI - 1].gameObject.SetActive(false);
                }
                curLightI++;
                intervalCreatTime = Time.time;
            }
        }
    }
}
