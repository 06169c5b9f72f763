/*
 * Shows the child objects of a skill effect one step at a time, in step with the parent Biont's
 * "Skill" + skillI animation. Update does nothing unless that animation state is current. A step
 * appears either at a normalized time or after the previous step's object has gone inactive. Shown
 * steps either hide at a normalized time or loop a slice of the animation. Once every step has
 * been shown, the animation has reached its end and no step object is still active, the effect
 * deactivates itself, and OnDisable hides all steps.
 */
using UnityEngine;
using System;

// 技能特效，用于控制父物体的子物体们按顺序出现
public class SkillParent : MonoBehaviour
{
    private Biont parentBiont;
    [NonSerialized]
    public GameObject myObj;

    public int skillI;
    [Serializable]
    public class Step
    {
        public GameObject Obj;

        public ShowType showType;
        [Range(0, 1)]
        public float showTypeAinm;

        public bool isHideWithAinm;
        [Range(0, 1)]
        public float hideWithAinm;

        public bool isLoopAnim;
        [Serializable]
        public class LoopAnim
        {
            [Range(0, 1)]
            public float start, end;
        }
        public LoopAnim loopAnim;
        public enum ShowType
        {
            WithAinm,//与动画一起
            WaitLastHide,//等上一个销毁再出现
            WaitAndPlayAnim,//等上一个销毁再出现并播放动画
        }
    }
    public Step[] steps;

    private int curStepI;

    void Awake()
    {
        myObj = gameObject;
        parentBiont = GetComponentInParent<Biont>();
    }
    private void OnEnable()
    {
        // Restarting from step 0 lets the effect replay each time it is enabled.
        curStepI = 0;
    }
    private void OnDisable()
    {
        for (int i = 0; i < steps.Length; i++)
        {
            steps[i].Obj.SetActive(false);
        }
        gameObject.SetActive(false);
    }

    public bool curIsControlMove;
    public float curControlMoveSpeed;
    private void Update()
    {
        if (parentBiont.curAnimatorStateInfo.IsName("Skill" + skillI))
        {
            if (curStepI < steps.Length)
            {
                if (steps[curStepI].showType == Step.ShowType.WithAinm)
                {
                    if (parentBiont.curAnimatorStateInfo.normalizedTime >= steps[curStepI].showTypeAinm)
                    {
                        SetStep();
                    }
                }
                else
                {
                    if (curStepI == 0 || !steps[curStepI - 1].Obj.activeSelf)
                    {
                        if (steps[curStepI].showType == Step.ShowType.WaitAndPlayAnim)
                        {
                            // Jumps the parent animation to showTypeAinm so that it resumes from
                            // the point this step belongs to.
                            parentBiont.myAnimator.Play("Skill" + skillI, 0, steps[curStepI].showTypeAinm);
                        }
                        SetStep();
                    }
                }
            }
            else
            {
                if (parentBiont.curAnimatorStateInfo.normalizedTime >= 1)
                {
                    // Deactivates this effect only when every step object is already inactive;
                    // otherwise the check runs again next frame.
                    SetCheckAllStepHide();
                }
            }
            for (int i = 0; i < curStepI; i++)
            {
                if (steps[i].Obj.activeSelf)
                {
                    // A due hide takes priority over looping. A looping step sends the animation
                    // back from loopAnim.end to loopAnim.start, for example from 0.6 back to 0.3,
                    // for as long as its object stays active.
                    if (steps[i].isHideWithAinm &&
                        parentBiont.curAnimatorStateInfo.normalizedTime >= steps[i].hideWithAinm)
                    {
                        steps[i].Obj.SetActive(false);
                    }
                    else if (steps[i].isLoopAnim &&
                        parentBiont.curAnimatorStateInfo.normalizedTime >= steps[i].loopAnim.end)
                    {
                        parentBiont.myAnimator.Play("Skill" + skillI, 0, steps[i].loopAnim.start);
                    }
                }
            }
        }
    }

    private void SetStep()
    {
        steps[curStepI].Obj.SetActive(true);

        curStepI++;
    }
    private void SetCheckAllStepHide()
    {
        for (int i = 0; i < steps.Length; i++)
        {
            if (steps[i].Obj.activeSelf)
            {
                return;
            }
        }
        gameObject.SetActive(false);
    }
}
