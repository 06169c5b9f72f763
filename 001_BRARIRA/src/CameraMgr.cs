/*
 * Follow camera rig. Each LateUpdate eases toward the target position plus an attach offset, and
 * that offset can itself be animated over a duration. When it follows the player, small rises
 * within maxFollowLimitY are ignored unless the player has lost control or is grounded. A shake
 * bumps the parent transform up and back down.
 */
using UnityEngine;
using DG.Tweening;

public class CameraMgr : MonoBehaviour
{
    public static CameraMgr self;

    /// <summary>
    /// Length of each leg of a shake: 0.05 seconds.
    /// </summary>
    const float shakingTime = 0.1f * 0.5f;

    Transform myTF;
    public Transform cameraParentTF;
    public Transform mainCameraTF;
    public Transform skillCameraTF;

    public Vector3 attachV3;
    public float maxFollowLimitY;
    Vector3 followV3;
    public float cameraMove;
    Vector3 moveV3;
    public Transform followTargetTF;

    Tween changeTargetTween;
    Vector3 fromAttachV3;
    Vector3 toAttachV3;
    float changeAttachV3Duration;
    float curChangeAttachV3Duration;
    bool isShaking;

    void Awake()
    {
        self = this;
        myTF = transform;
    }

    void LateUpdate()
    {
        if (followTargetTF == null)
        {
            return;
        }

        // Advances the offset animation. With a duration of 0.5, attachV3 is halfway from start to
        // end after 0.25 seconds.
        if (curChangeAttachV3Duration < changeAttachV3Duration)
        {
            curChangeAttachV3Duration += TimeMgr.deltaTime;
            attachV3 = Vector3.Lerp(fromAttachV3, toAttachV3, curChangeAttachV3Duration / changeAttachV3Duration);
        }

        followV3 = followTargetTF.position + attachV3;
        if (Player.self != null && followTargetTF == Player.self.myTF)
        {
            // The rise must be positive, no greater than maxFollowLimitY, and happen while the
            // player is airborne and still in control. In that case height is held so small hops
            // don't bob the camera.
            if (followV3.y - myTF.position.y <= maxFollowLimitY && followV3.y - myTF.position.y > 0f && !Player.self.curIsDisControl && !Player.self.curIsCollideGround)
            {
                followV3.y = myTF.position.y;
            }
            // The interpolation factor cameraMove × deltaTime is not clamped, so a large value can
            // snap or overshoot.
            myTF.position = Vector3.Lerp(myTF.position, followV3, cameraMove * TimeMgr.deltaTime);
        }
        else
        {
            myTF.position = Vector3.Lerp(myTF.position, followV3, cameraMove * TimeMgr.deltaTime);
        }
    }

    public void SetFollowTarget(Transform targetTF)
    {
        followTargetTF = targetTF;
    }

    /// <summary>
    /// 设置位置(看到的目标点，非摄像机位置)
    /// </summary>
	public void SetLookPosition(Vector3 position,float duration = 0,bool isIgnoreTimescale = false)
	{
		if (duration <= 0) {
			myTF.position = position + attachV3;
		} else {
			myTF.DOMove (position + attachV3, duration).SetEase (Ease.Linear).SetUpdate(isIgnoreTimescale);
		}
	}

	public void SetAttachV3(Vector3 attachV3,float duration = 0)
	{
		if (duration <= 0) {
			this.attachV3 = attachV3;
		} else {
			fromAttachV3 = this.attachV3;
			toAttachV3 = attachV3;
		}
		// A duration of 0 makes the LateUpdate condition 0 < 0 false, so no interpolation runs.
		changeAttachV3Duration = duration;
		curChangeAttachV3Duration = 0;
	}

	public void SetAttachX(float attachX,float duration = 0)
	{
		if (duration <= 0) {
			attachV3.x = attachX;
		} else {
			// Only x changes target; y and z keep their current values.
			fromAttachV3 = attachV3;
			toAttachV3 = attachV3;
			toAttachV3.x = attachX;
		}
		changeAttachV3Duration = duration;
		curChangeAttachV3Duration = 0;
	}

    /// <summary>
    /// 设置显示技能摄像机
    /// </summary>
	public void SetShowSkillCamera(bool isShow)
	{
        print(1111);
		skillCameraTF.gameObject.SetActive(isShow);
	}

    public void SetShake()
    {
        if (isShaking)
        {
            return;
        }
        isShaking = true;

		// SetLoops(1, Yoyo) is a single pass. The camera rises 0.15, then the second tween drops
		// 0.15 from there, and the flag clears only at the end.
		cameraParentTF.DOLocalMoveY(cameraParentTF.localPosition.y + 0.15f, shakingTime).SetLoops(1, LoopType.Yoyo).OnComplete(() => {
            cameraParentTF.DOLocalMoveY(cameraParentTF.localPosition.y - 0.15f, shakingTime).SetLoops(1, LoopType.Yoyo).OnComplete(()=> {
                isShaking = false;
            });
        });
    }
}
