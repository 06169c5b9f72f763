/*
 * Runs an enemy that plays its Start animation when the player comes within _distance, takes hits,
 * and on death turns into one of three little animals the player can collect. Each frame,
 * UpdateState advances Animator-driven states using normalizedTime, and CheckPositionWithPlayer
 * fires Start once. SetLittleAnimalLogic then lifts, spins and flies the collected animal to a
 * spot in front of the main camera before destroying it. A player touch does one of three things:
 * kills it outright during sprint or big skill, counts as a hit, or collects the animal after
 * death.
 */
using UnityEngine;
using DG.Tweening;

public class Enemy_new : MonoBehaviour {

    public GameObject _normalObj;
    public GameObject[] _changeObj;
    public GameObject _effectSmok;
    public GameObject _effectChangeObj;
    public Animator _animator;
    //显示具体效果的部分
    public GameObject _heartObj;
    public GameObject _deadEffectObj;
    public GameObject _hurtNeedHideObj;
    /// <summary>
    ///当前替换的小动物物体
    /// </summary> 
    private GameObject _curLittleAnimal;

    /// <summary>
    ///获得到小动物的音效
    /// </summary> 
    public AudioClip _getAc;
    public AudioClip _hurtAc;
    public int _hp = 1;
    /// <summary>
    ///trigger 用播动画
    /// </summary> 
    private bool _hasTrigger;
    /// <summary>
    /// Starts as None, so UpdateState does nothing until the player first comes within _distance.
    /// </summary>
    private Enemy_new_State _curNormalEnemyState;
    public float _distance = 10;
    /// <summary>
    /// Loaded with Resources.Load at death, so the prefab must sit at this path under a Resources
    /// folder.
    /// </summary>
    private string changeEffectPath = "Effects/qipaobaoyan";
    /// <summary>
    ///获得到小动物的状态     1 ：向上移动表演部分   2 ：旋转状态  3向UI相机坐标点移动  4：最终状态
    ///</summary> 
    private int littleAnimalState = 0;
    /// <summary>
    /// Progress of the spin phase. It grows by 2 per second, so the spin lasts about 0.5 s.
    /// </summary>
    private float moveTimer;
    private Vector3 curTempPos;
    private Transform littleAnimalParent;
    /// <summary>
    /// Chosen at death from 0 to 2. It picks the animal and scales the collection score.
    /// </summary>
    private int _animalIndex = 0;
    /// <summary>
    /// Keeps the change effect from spawning more than once while Dead plays.
    /// </summary>
    private bool _hasChangeEffect;
    /// <summary>
    /// SetState passes these values to the Animator's state integer, so reordering members changes
    /// which transitions fire.
    /// </summary>
    private enum Enemy_new_State
    {
        None,
        Start,   //调用start动画状态
        Idle,     //idle状态
        Dead,       //死亡状态
        Hurt,       //受伤状态
        Over,       //结束
    }

    void Start()
    {
        //设置父物体不旋转
        _heartObj.transform.parent.GetComponent<Rigidbody>().freezeRotation = true;
        _heartObj.SetActive(false);
        // Indexes _changeObj[0], so the array must not be empty. ChangeToLittleAnimal turns this
        // parent back on.
        _changeObj[0].transform.parent.gameObject.SetActive(false);
        for (int i = 0; i < _changeObj.Length; i++)
        {
            _changeObj[i].SetActive(false);
        }
        if (_deadEffectObj)
        {
            GameObjectPoolController.AddEntry(_deadEffectObj.name, _deadEffectObj, 5, 10);
        }
    }

    void Update()
    {
        UpdateState();
        CheckPositionWithPlayer();
        SetLittleAnimalLogic();
    }

    private void CheckPositionWithPlayer()
    {
        // Fires once per enemy, only when a Player exists and the enemy is not Dead; e.g. with
        // _distance 10, a player 9.5 units away triggers it.
        if (!_hasTrigger && _curNormalEnemyState != Enemy_new_State.Dead && Player.self && Vector3.Distance(transform.position, Player.self.transform.position) < _distance)
        {
            SetState(Enemy_new_State.Start);
            _hasTrigger = true;
        }
    }

    /// <summary>
    /// 设置状态
    /// </summary>
    /// <param name="state"></param>
    private void SetState(Enemy_new_State state)
    {
        // While the animator's object is inactive the whole call is skipped, so
        // _curNormalEnemyState also stays unchanged.
        if (!_animator.gameObject.activeSelf)
        {
            return;
        }
        _curNormalEnemyState = state;
        _animator.SetInteger("state", (int)state);
    }

    /// <summary>
    /// 设置动画逻辑
    /// </summary>
    private void UpdateState()
    {
        switch (_curNormalEnemyState)
        {
            case Enemy_new_State.Start:
                // Also checking the clip name keeps a previous clip's late normalizedTime from
                // ending Start before the Animator has switched to it.
                if (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.9f)
                {
                    if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Start"))
                    {
                        SetState(Enemy_new_State.Idle);
                    }
                }
                break;
            case Enemy_new_State.Dead:
                if (_hurtNeedHideObj)
                {
                    _hurtNeedHideObj.SetActive(false);
                }
                AnimatorStateInfo animatorStateInfo = _animator.GetCurrentAnimatorStateInfo(0);
                // From 0.5 on while "Dead" plays, the change effect is shown once.
                if (animatorStateInfo.normalizedTime >= 0.5f && !_hasChangeEffect)
                {
                    if (animatorStateInfo.IsName("Dead"))
                    {
                        _hasChangeEffect = true;
                        GameObject changeEffect = Resources.Load(changeEffectPath) as GameObject;
                        UIObjectPool.instance.GetObjectByName(changeEffect, null, true, false, transform.position, true);
                    }
                }
                // Sets Over directly instead of through SetState, so the Animator keeps the Dead
                // integer. UpdateState then has no case for this enemy, and hits are ignored.
                if (animatorStateInfo.normalizedTime >= 0.7f)
                {
                    if (animatorStateInfo.IsName("Dead"))
                    {
                        _curNormalEnemyState = Enemy_new_State.Over;
                        ChangeToLittleAnimal();
                    }
                }
                break;
            case Enemy_new_State.Hurt:
                {
                    // The Hurt clip is treated as finished at 90%, then the enemy returns to Idle.
                    if (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.9f)
                    {
                        if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Hurt"))
                        {
                            if (_hurtNeedHideObj)
                            {
                                _hurtNeedHideObj.SetActive(false);
                            }
                            SetState(Enemy_new_State.Idle);
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 改变成小动物
    /// </summary>
    private void ChangeToLittleAnimal()
    {
        // Random.Range(0, 3) gives 0, 1 or 2, so _changeObj needs at least three entries and only
        // those three are used.
        _animalIndex = Random.Range(0, 3);
        _curLittleAnimal = _changeObj[_animalIndex];
        _curLittleAnimal.transform.parent.gameObject.SetActive(true);
        _curLittleAnimal.SetActive(true);
        _normalObj.SetActive(false);
        _effectSmok.SetActive(true);
        Singleton<UIManager>.Instance.GetSingleUI(UIType.MainMenu).GetComponent<MainMenuView>().SetShowBang();
    }



    /// <summary>
    /// 玩家获得小动物   动画事件调用
    /// </summary>
    public void PlayerGetLittleAnimal()
    {
        // Does nothing before death, because _curLittleAnimal is set only in ChangeToLittleAnimal.
        if (_curLittleAnimal)
        {
            Animator animator = _curLittleAnimal.GetComponent<Animator>();
            if (animator)
            {
                animator.SetTrigger("Get");
            }
            _heartObj.SetActive(true);
            // Score is 100 × (index + 1); e.g. index 2 adds 300.
            Data.self.spawnScoreAddEffectByNum(100 * (_animalIndex + 1));
            Data.self.SetPlayEffectAC(MusicMgr.instance.fightClips[(int)FightClips.接到动物]);
            UIObjectPool.instance.GetObjectByName(UiMgr.self.getAnimalEffect, null, true, false, this.transform.position, true);
            littleAnimalState = 1;
            littleAnimalParent = _heartObj.transform.parent;
            // Gravity is off so the rise is not pulled down. curTempPos records where the 2-unit
            // rise starts.
            littleAnimalParent.GetComponent<Rigidbody>().useGravity = false;
            curTempPos = littleAnimalParent.position;
        }
    }

    /// <summary>
    /// 设置拿到小动物的逻辑
    /// 1:上升阶段
    /// 2:旋转阶段
    /// 3: 移动阶段
    /// 4: 最终阶段
    /// </summary>
    private void SetLittleAnimalLogic()
    {
        if (littleAnimalState == 1)
        {
            // Rises 2 units over 0.3 s. Completion resets moveTimer and enters the spin phase.
            littleAnimalParent.DOMove(curTempPos + new Vector3(0, 2, 0), 0.3f).OnComplete(() =>
            {
                moveTimer = 0;
                littleAnimalState = 2;
            });
        }
        else if (littleAnimalState == 2)
        {
            // Spins at 1500°/s. With moveTimer at 2 per second, the phase ends after about 0.5 s,
            // roughly 750°.
            moveTimer += Time.deltaTime * 2;
            littleAnimalParent.Rotate(Vector3.up * 1500 * Time.deltaTime);
            if (moveTimer >= 1)
            {
                // After reparenting to the main camera, the next move is in camera space. The
                // animal always flies to (3.3, 3.3, 14.7) relative to the view, wherever the
                // camera is.
                littleAnimalParent.SetParent(Camera.main.transform);
                moveTimer = 0;
                littleAnimalState = 3;
                curTempPos = littleAnimalParent.position;
                // After the one-second move, the score image on MainMenuView is scaled and the
                // whole parent, heart included, is destroyed. State 4 has no branch, so logic
                // stops.
                littleAnimalParent.DOLocalMove(new Vector3(3.3f, 3.3f, 14.7f), 1).OnComplete(() =>
                {
                    MainMenuView mainMenuView = Singleton<UIManager>.Instance.GetSingleUI(UIType.MainMenu).GetComponent<MainMenuView>();
                    mainMenuView.SetChangeScoreImgScale();
                    moveTimer = 0;
                    littleAnimalState = 4;
                    Destroy(littleAnimalParent.gameObject);
                });
            }
        }
        else if (littleAnimalState == 3)
        {
            // During the flight the parent keeps spinning and is tweened toward 0.4 scale.
            moveTimer = Time.deltaTime * 20;
            littleAnimalParent.Rotate(Vector3.up * 1500 * Time.deltaTime);
            littleAnimalParent.DOScale(new Vector3(0.4f, 0.4f, 0.4f), 1);
        }
    }

    /// <summary>
    /// 使用魔法攻击怪物
    /// return: 检查是否需要调用   磁场魔法游荡
    /// </summary>
    /// <returns></returns>
    public bool MagicAttackByPlayer()
    {
        // Returns false with no effect once Dead or Over. Otherwise it takes one hp and returns
        // true, even for the killing hit; e.g. _hp 1 becomes 0 and the enemy enters Dead.
        if (_curNormalEnemyState == Enemy_new_State.Dead || _curNormalEnemyState == Enemy_new_State.Over)
        {
            return false;
        }
        _hp--;
        if (_hp > 0)
        {
            SetState(Enemy_new_State.Hurt);
        }
        else
        {
            SetState(Enemy_new_State.Dead);
        }

        // One of two clips, each with about equal chance. The same sounds play for hurt and death.
        if (UnityEngine.Random.value < 0.5f)
        {
            Data.self.SetPlayEffectAC(MusicMgr.instance.fightClips[(int)FightClips.小怪死亡1]);
        }
        else
        {
            Data.self.SetPlayEffectAC(MusicMgr.instance.fightClips[(int)FightClips.小怪死亡2]);
        }
        return true;

    }

    /// <summary>
    /// trigger
    /// </summary>
    /// <param name="otherCollider"></param>
    private void OnTriggerEnter(Collider otherCollider)
    {
        // Only the player layer counts. The sprint and big-skill path calls Dead, which
        // deactivates the enemy, so no animal is left to collect.
        if (otherCollider.gameObject.layer == Data.self.playerLayer)
        {
            if (_curNormalEnemyState == Enemy_new_State.Dead || _curNormalEnemyState == Enemy_new_State.Over)
            {
                PlayerGetLittleAnimal();
            }
            else
            {
                if (Player.self.curStateType == Player.StateType.Sprint || Player.self._isInBigSkill)
                {
                    Dead();
                }
                else
                {
                    MagicAttackByPlayer();
                    BoxCollider boxCollider = GetComponent<BoxCollider>();
                    if (boxCollider)
                    {
                        boxCollider.enabled = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 在所有模式下面死亡
    /// </summary>
    private void Dead()
    {
        // Shows the dead effect here from GameObjectPoolTools and schedules its removal after 1.5
        // s. Deactivating the enemy then stops its Update and triggers.
        GameObject deadEffect = GameObjectPoolTools.Instance.ShowGameObject(_deadEffectObj, transform.position);
        GameObjectPoolTools.Instance.DelayDestroy(1.5f, deadEffect);
        this.gameObject.SetActive(false);
    }
}
