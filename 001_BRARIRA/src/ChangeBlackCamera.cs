/*
 * Plays a timed list of camera show/hide toggles each time the object is enabled, then hides or
 * recycles the object. OnEnable arms the first deadline on TimeMgr.time, and Update fires one step
 * per frame once the deadline passes, timing the next step from that moment.
 */
using UnityEngine;

public class ChangeBlackCamera : MonoBehaviour {
    public enum DestroyType{
        Null = 0,
        Hide = 1,
        RecycleOrDestroy = 2,
    }

    /// <summary>
    /// 相机播放
    /// </summary>
    [System.Serializable]
    public class Step{
        public float delayTime = 0;//等待时间
        public bool  isShow = false;
    }
    public Step[] steps;
    int curStepI = 0;
    float curDelayTime = 0;
    public DestroyType destroyType;
    void OnEnable()
    {
        curStepI = 0;
        if (steps.Length > 0)
        {
            // Delays chain: with delays 0.5 and 1.0 and enabling at time 10, step 0 fires at 10.5
            // and step 1 at 11.5.
            curDelayTime = steps[0].delayTime + TimeMgr.time;
        }
        else
        {
            // With no steps the deadline is already past, so the first Update goes straight to the
            // end-of-list branch.
            curDelayTime = 0;
        }
    }
    void Update()
    {
        if(Data.self.curGameMode == GameMode.RunAttack)
            hideClearLayer();
        if(curDelayTime <= TimeMgr.time) 
        {
            if (curStepI < steps.Length)
            {
                if (CameraMove.self != null)
                {
                    Camera.main.GetComponent<CameraMove>().skillCameraOpen(steps[curStepI].isShow);
                }
                curStepI++;
                if (curStepI < steps.Length)
                {
                    curDelayTime = steps[curStepI].delayTime + TimeMgr.time;
                }
            }
            else
            {
                // With DestroyType.Null the object stays active and reaches this branch again
                // every frame.
                if (destroyType == DestroyType.RecycleOrDestroy)
                {
                    Pool.SetRecycleOrDestroy(this.gameObject);
                }
                else if (destroyType == DestroyType.Hide)
                {
                    this.gameObject.SetActive(false);
                }
            }
        }
    }
    public void hideClearLayer()
    {
        // Hides only layer 11 from the main camera; Update reapplies this every frame in RunAttack
        // mode.
        Camera.main.cullingMask = ~(1 << 11);
        
    }
}
