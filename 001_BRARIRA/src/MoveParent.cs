/*
 * Activates the listed child objects one after another and can hide each one after its own delay.
 * Update shows the step at curMoveStepI either when its timed delay has passed or when the
 * previous step's object has gone inactive. It then checks every step already shown for a hide
 * time that has passed. SetStep is the one place that activates a step, records its hide time,
 * advances the index and starts the next step's show timer, so a delayed step's delay counts from
 * the moment the previous step appeared. Disabling the component hides every step and the holder
 * itself.
 */
using UnityEngine;
using System;

// 移动，用于控制父物体的子物体们按顺序出现
public class MoveParent : MonoBehaviour
{
    [Serializable]
    public class MoveStep
    {
        public GameObject Obj;

        [Tooltip("不勾，上一个Step隐藏后这个Step执行")]
        public bool isShowWithDelayTime;
        public float showDelayTime;

        public bool isHideWithDelayTime;
        public float hideDelayTime;
        [NonSerialized]
        public float curHideDelayTime;
    }
    public MoveStep[] moveSteps;

    private int curMoveStepI;
    private float curShowDelayTime;
    private void OnEnable()
    {
        // Restarting from step 0 on each enable lets the sequence replay; only the first step's
        // timer is set here, and later steps get theirs from SetStep.
        curMoveStepI = 0;
        if (curMoveStepI < moveSteps.Length)
        {
            if (moveSteps[curMoveStepI].isShowWithDelayTime)
            {
                curShowDelayTime = moveSteps[curMoveStepI].showDelayTime + TimeMgr.time;
            }
        }
    }
    private void OnDisable()
    {
        for (int i = 0; i < moveSteps.Length; i++)
        {
            moveSteps[i].Obj.SetActive(false);
        }
        gameObject.SetActive(false);
    }

    private void Update()
    {
        if (curMoveStepI < moveSteps.Length)
        {
            if (moveSteps[curMoveStepI].isShowWithDelayTime)
            {
                if (curShowDelayTime <= TimeMgr.time)
                {
                    SetStep();
                }
            }
            else
            {
                // Step 0 has no predecessor, so an untimed first step shows on the first Update.
                if (curMoveStepI == 0 || !moveSteps[curMoveStepI - 1].Obj.activeSelf)
                {
                    SetStep();
                }
            }
        }
        for (int i = 0; i < curMoveStepI; i++)
        {
            if (moveSteps[i].isHideWithDelayTime &&
                moveSteps[i].Obj.activeSelf &&
                moveSteps[i].curHideDelayTime <= TimeMgr.time)
            {
                moveSteps[i].Obj.SetActive(false);
            }
        }
    }

    private void SetStep()
    {
        if (moveSteps[curMoveStepI].isHideWithDelayTime)
        {
            moveSteps[curMoveStepI].curHideDelayTime = moveSteps[curMoveStepI].hideDelayTime + TimeMgr.time;
        }
        moveSteps[curMoveStepI].Obj.SetActive(true);

        curMoveStepI++;
        if (curMoveStepI < moveSteps.Length)
        {
            curShowDelayTime = moveSteps[curMoveStepI].showDelayTime + TimeMgr.time;
        }
    }
}
