/*
 * Drives an NPC character's animations through the integer animator parameter "State", and on the
 * role-select screen cycles the selected character between a show pose and idle. SetState is the
 * single entry point: it drops repeated or blocked requests, resets the timers and flags below,
 * and writes the enum value to the animator. Each frame the character moves forward once running,
 * and UpdateState advances the timers, calling SetState again to repeat the show and idle cycle
 * for the currently selected role.
 */
using UnityEngine;
using System.Collections;

public class NPCPlayer : MonoBehaviour 
{
	public Animator     _curAnimator;
	/// <summary>
	/// Starts as NONE, so the first request for any other state passes the same-state check.
	/// </summary>
	public State_Type   _curType; 
    bool _isRun;

    public bool _isUI;
    public AudioClip _startAc;

    public GameObject _modle;

    public float speed = 8f;
    float uiShowTimer;
    /// <summary>
    /// Minimum seconds in UISHOW before the finished show animation may switch to IDLE.
    /// </summary>
    float uiShowTime = 1;
    float idleTimer;
    
    /// <summary>
    /// False while the UISHOW minimum time is running.
    /// </summary>
    bool canIdle = true;
    /// <summary>
    /// False during the first second of IDLE, when show requests are turned away.
    /// </summary>
    bool canShow = true;

    float autoToShowTimer;
    /// <summary>
    /// Seconds the selected character waits in idle before showing again.
    /// </summary>
    float autoToShowTime = 5;
    public bool isAutoToShow;

    public enum State_Type
    {
        NONE = 0,
        IDLE,
        GAMESTART,
        RUN,
        UISHOW,
    }

	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
        SetMove();
        UpdateState();
	}
    public void SetStart()
    {
        SetState(State_Type.GAMESTART);
    }
    public void SetRun()
    {
        SetState(State_Type.RUN);
        // Nothing in this class resets this, so movement continues from here on.
        _isRun = true;
    }
    public void SetUIShow()
    {
        if (_modle)
        {
            // Resets the model to its parent's orientation before the show animation.
            _modle.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
        SetState(State_Type.UISHOW);
    }
    public void SetIdle()
    {
        SetState(State_Type.IDLE);
    }
    public void SetState(State_Type type)
    {
        // A show request during the first second of IDLE becomes a re-check of whether this
        // character is selected, which may arm the automatic show instead.
        if (type == State_Type.UISHOW && !canShow)
        {
            SetJudgeCurSelectedRole();
            return;
        }
        else if (_curType == type) return;
        else if (type == State_Type.UISHOW)
        {
            uiShowTimer = 0;
            canIdle = false;
            if (_startAc != null)
            {
                Data.self.SetPlaySpeakAC(_startAc);
            }
            if (Singleton<UIManager>.Instance.HasSingleUI(UIType.RoleSelect))
            {
                // For player ids 3, 1 and 2 when not awakened, the matching effects are hidden and
                // their delayed coroutine restarted, so quick reselects show the effect only once
                // after the full delay; stopping by name works because the coroutines are started
                // by name.
                if (PlayerDataMgr.instance.curTempPlayerId == 3 && Data.self.savePlayers[PlayerDataMgr.instance.curTempPlayerId].hasAakening != (int)LitJson.AwakenStatus.awaken)
                {
                    RoleSelectView roleselect = Singleton<UIManager>.Instance.GetSingleUI(UIType.RoleSelect).GetComponent<RoleSelectView>();
                    StopCoroutine("SetDelayShowPlayer4Effect");
                    if (roleselect.player4ShowEffect != null)
                    {
                        roleselect.player4ShowEffect.SetActive(false);
                    }
                    StartCoroutine("SetDelayShowPlayer4Effect");
                }
                else if (PlayerDataMgr.instance.curTempPlayerId == 1 && Data.self.savePlayers[PlayerDataMgr.instance.curTempPlayerId].hasAakening != (int)LitJson.AwakenStatus.awaken)
                {
                    RoleSelectView roleselect = Singleton<UIManager>.Instance.GetSingleUI(UIType.RoleSelect).GetComponent<RoleSelectView>();
                    StopCoroutine("SetDelayShowPlayer2Effect");
                    roleselect.player2ShowEffect1.SetActive(false);
                    roleselect.player2ShowEffect2.SetActive(false);

                    StartCoroutine("SetDelayShowPlayer2Effect");
                }
                else if (PlayerDataMgr.instance.curTempPlayerId == 2 && Data.self.savePlayers[PlayerDataMgr.instance.curTempPlayerId].hasAakening != (int)LitJson.AwakenStatus.awaken)
                {
                    RoleSelectView roleselect = Singleton<UIManager>.Instance.GetSingleUI(UIType.RoleSelect).GetComponent<RoleSelectView>();
                    StopCoroutine("SetDelayShowPlayer3Effect");
                    for (int i = 0; i < roleselect.player3ShowEffects.Length; i++)
                    {
                        if (roleselect.player3ShowEffects[i] != null)
                        {
                            roleselect.player3ShowEffects[i].SetActive(false);
                        }
                    }
                    StartCoroutine("SetDelayShowPlayer3Effect");
                }
            }
        }
        else if (type == State_Type.IDLE)
        {
            // Entering idle arms the five-second automatic show if this character is the selected
            // one.
            SetJudgeCurSelectedRole();
            canShow = false;
            idleTimer = 0;
        }

        _curType = type;
        _curAnimator.SetInteger("State", (int)type);
    }

    IEnumerator SetDelayShowPlayer3Effect()
    {
        // A zero wait still moves the re-enable to a later frame, after the hide in SetState.
        yield return new WaitForSeconds(0);

        RoleSelectView roleselect = Singleton<UIManager>.Instance.GetSingleUI(UIType.RoleSelect).GetComponent<RoleSelectView>();


        for (int i = 0; i < roleselect.player3ShowEffects.Length; i++)
        {
            if (roleselect.player3ShowEffects[i] != null)
            {
                roleselect.player3ShowEffects[i].SetActive(true);
            }
        }

    }

    IEnumerator SetDelayShowPlayer4Effect()
    {
        // Player id 3's effect appears 2.6 seconds after its show starts; id 1 waits 0.7 seconds.
        yield return new WaitForSeconds(2.6f);


        if (Singleton<UIManager>.Instance.GetSingleUI(UIType.RoleSelect).GetComponent<RoleSelectView>().player4ShowEffect != null)
        {
            Singleton<UIManager>.Instance.GetSingleUI(UIType.RoleSelect).GetComponent<RoleSelectView>().player4ShowEffect.SetActive(true);
        }

    }

    IEnumerator SetDelayShowPlayer2Effect()
    {
        yield return new WaitForSeconds(0.7f);

        RoleSelectView roleselect = Singleton<UIManager>.Instance.GetSingleUI(UIType.RoleSelect).GetComponent<RoleSelectView>();

        if (roleselect.player2ShowEffect1 != null)
        {
            roleselect.player2ShowEffect1.SetActive(true);
        }
        if (roleselect.player2ShowEffect2 != null)
        {
            roleselect.player2ShowEffect2.SetActive(true);
        }
    }

    /// <summary>
    /// Example for the selected character: UISHOW at t=0; when the "UIShow" clip has finished and
    /// at least one second has passed, IDLE is set and the automatic timer armed; show requests are
    /// refused for one second of idle; five seconds into idle UISHOW is requested again.
    /// </summary>
    void UpdateState()
    {
        if (_curType == State_Type.UISHOW && !canIdle)
        {
            uiShowTimer += Time.deltaTime;

            if (uiShowTimer >= uiShowTime)
            {
                canIdle = true;
            }
        }
        if (_curType == State_Type.IDLE)
        {
            idleTimer += Time.deltaTime;
            if (idleTimer >= 1)
            {
                if (!canShow)
                {

                    canShow = true;
                }
            }
        }

        AnimatorStateInfo stateinfo = _curAnimator.GetCurrentAnimatorStateInfo(0);
        if(stateinfo.IsName("UIShow"))
        {
            // normalizedTime reaches 1 once the clip has played through; canIdle keeps at least
            // uiShowTime seconds even for a shorter clip.
            if (stateinfo.normalizedTime >= 1 && canIdle)
            {
                SetState(State_Type.IDLE);
            }
        }

        if (isAutoToShow)
        {
            autoToShowTimer += Time.deltaTime;
            if (autoToShowTimer >= autoToShowTime)
            {
                // Cleared before the call so each arming produces one show.
                isAutoToShow = false;
                SetState(State_Type.UISHOW);
            }
        }
    }
    void SetMove()
    {
        if (_isRun)
        {
            // Translate moves along the object's local forward axis by default, at speed units per
            // second.
            transform.Translate(Vector3.forward * Time.deltaTime * speed);
        }
    }

    /// <summary>
    /// Returns true and arms the automatic show when this object is the currently selected role,
    /// looked up in the awakened or normal role list by that player's awaken status; otherwise
    /// cancels it. Returns false when the role-select view is not open.
    /// </summary>
    bool SetJudgeCurSelectedRole()
    {
        if (!Singleton<UIManager>.Instance.HasSingleUI(UIType.RoleSelect)) return false;
        RoleSelectView roleselectview = Singleton<UIManager>.Instance.GetSingleUI(UIType.RoleSelect).GetComponent<RoleSelectView>();

        if (Data.self.savePlayers[PlayerDataMgr.instance.curTempPlayerId].hasAakening == (int)LitJson.AwakenStatus.awaken)
        {
            // The loop body returns on its first pass, so a non-empty _roles gives one comparison;
            // an empty one falls through to false.
            for (int i = 0; i < roleselectview._roles.Length; i++)
            {
                if (roleselectview._wakeningRoles[PlayerDataMgr.instance.curTempPlayerId] == this.gameObject)
                {
                    isAutoToShow = true;
                    autoToShowTimer = 0;
                    return true;
                }
                else
                {
                    isAutoToShow = false;
                    return false;
                }
            }
        }
        else
        {
            if (roleselectview._roles[PlayerDataMgr.instance.curTempPlayerId] == this.gameObject)
            {
                isAutoToShow = true;
                autoToShowTimer = 0;
                return true;
            }
            else
            {
                isAutoToShow = false;
                return false;
            }
        }

        return false;
    }
}
