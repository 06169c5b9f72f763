/*
 * Makes a Unity pet that trails the player and fires its gun at nearby enemies. Every frame Update
 * first eases the pet toward an offset from the player's body centre and mirrors its facing. It
 * then picks a target with a physics overlap sphere and switches the gun's Weapon on or off.
 * SetSkill is a separate entry point: it freezes normal time, moves the pet near the camera, then
 * restores time and activates the skill object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Pet : Biont
{
    /// <summary>
    /// Assigned in Awake, so it points at the most recently awakened Pet.
    /// </summary>
    public static Pet self;

    /// <summary>
    /// id: 宠物编号
    /// </summary>
    public int id;

    /// <summary>
    /// 主动技能
    /// cd：冷却时间
    /// skillObj:特效技能预制体
    /// </summary>
    [System.Serializable]
    public class Skill
    {
        public GameObject skillObj;
        public float cd;
    }
    public Skill skill;
    Animator animator;

    public Buff[] buffs;

    /// <summary>
    /// 被动技能
    /// </summary>
    [System.Serializable]
    public class PassiveSkill
    {
        public enum Type
        {
            HurtMultiple, RecoverHp, CoinAttach, CritDamageMultiple, Revive
        }
        public Type type;
        public float baseNum;
        public float addNumWithLevel;
    }
    public PassiveSkill passiveSkill;
    /// <summary>
    /// Not read or written by any method shown here.
    /// </summary>
    private float curPassiveSkillCdTime;

    public AudioClip skillEffectAC;

    public Vector3 _followPositionOffset;

    [SerializeField]
    GameObject _gun;

    Vector3 targetV3;

    public Transform bodyEffect;

    /// <summary>
    /// Used as the radius of the enemy search sphere in GetCanAttackedEnemy.
    /// </summary>
    public float test;

    private void Awake()
    {
        self = this;
        myTF = transform;
        animator = GetComponentInChildren<Animator>();
        
    }

    // Use this for initialization
    void Start()
    {
        myTF.position = Player.self.myTF.position + _followPositionOffset;
    }

    void Update()
    {
        SetFollowPlayer();
        Attack();
    }

    public void SetFollowPlayer()
    {
        if (!Player.self.curIsCollideGround)
        {
            // While the player is airborne in a jump, roll or run attack, the pet keeps its own
            // height instead of tracing the arc. Other airborne states follow the full position.
            if (Player.self.curStateType == Player.StateType.Jump || Player.self.curStateType == Player.StateType.Roll || Player.self.curStateType == Player.StateType.RunAttack)
            {
                targetV3 = new Vector3(Player.self.bodyCenterV3.x + _followPositionOffset.x, myTF.position.y,
                        Player.self.bodyCenterV3.z + _followPositionOffset.z);
            }
            else
            {
                targetV3 = Player.self.bodyCenterV3 + _followPositionOffset;
            }
        }
        else
        {
            targetV3 = Player.self.bodyCenterV3 + _followPositionOffset;
        }

        if (Player.self.isLookRight)
            myTF.eulerAngles = Vector3.zero;
        else
            myTF.eulerAngles = new Vector3(0f, 180f, 0f);

        // With t = deltaTime × 5, a 0.02 s frame closes 10% of the remaining gap. This gives an
        // easing follow rather than a snap.
        myTF.position = Vector3.Lerp(myTF.position, targetV3, TimeMgr.deltaTime * 5f);
    }
    
    public void SetSkill()
    {
        TimeScaleTool.SetNormalTimeScale(0);
        // Saved so the pet can return here after the skill pose.
        Vector3 petV3 = myTF.position;
        // SetUpdate(true) lets this tween run on unscaled time while the normal time scale is 0.
        myTF.DOMove(Camera.main.transform.position + Vector3.left * 3, 0.1f).SetUpdate(true);
        bodyEffect.gameObject.SetActive(true);
        // Without unscaled mode the animator would stay frozen along with normal time.
        animator.updateMode = AnimatorUpdateMode.UnscaledTime;
        Tool.SetCoroutine(this, () =>
        {
            TimeScaleTool.SetNormalTimeScale(1.0f);
            bodyEffect.gameObject.SetActive(false);
            animator.updateMode = AnimatorUpdateMode.Normal;
            // This tween does not call SetUpdate(true), so it runs on scaled time, which the line
            // above has restored to 1.
            myTF.DOMove(petV3, 0.1f).OnComplete(() =>
            {
                // The skill effect appears only once the pet is back at its saved position.
                skill.skillObj.SetActive(true);
            });
        }, 1.5f, true);
    }

    /// <summary>
    /// 获取附近一定半径范围内可攻击的对象
    /// </summary>
    /// <returns></returns>
    public GameObject GetCanAttackedEnemy()
    {
        GameObject outGo = null;
        Collider[] overLaps = Physics.OverlapSphere(transform.position, test, Data.self.enemyLayerMask);
        float close = 0;
        int minCloseEnemyIndex = -1;
        if (overLaps.Length > 0)
        {
            //检测是否有飞行目标
            List<GameObject> flyGos = new List<GameObject>();
            // The nearest ground enemy is found with >=, so on equal distances the later collider
            // wins.
            close = Vector3.Distance(transform.position, overLaps[0].transform.position);
            for (int i = 0; i < overLaps.Length; i++)
            {
                float curClose = Vector3.Distance(transform.position, overLaps[i].transform.position);
                SceneEnemy flyEnemy = overLaps[i].GetComponent<SceneEnemy>();
                //获取优先飞行目标
                if (flyEnemy && flyEnemy._curEnemyTYpe == SceneEnemy.EnemyType.FLY)
                {
                    flyGos.Add(overLaps[i].gameObject);
                }
                else if (close >= curClose)
                {
                    close = curClose;
                    minCloseEnemyIndex = i;
                }
            }
            //优先飞行目标
            if (flyGos.Count > 0)
            {
                close = Vector3.Distance(transform.position, flyGos[0].transform.position);
                for (int i = 0; i < flyGos.Count; i++)
                {
                    float curClose = Vector3.Distance(transform.position, flyGos[i].transform.position);
                    if (close >= curClose)
                    {
                        close = curClose;
                        // The index is reused here and now counts into flyGos, not overLaps.
                        minCloseEnemyIndex = i;
                    }
                }

                return flyGos[minCloseEnemyIndex];
            }
        }

        // Stays -1 when there are no overlaps, or when no ground enemy beat the starting distance.
        if (minCloseEnemyIndex != -1)
        {
            outGo = overLaps[minCloseEnemyIndex].gameObject;
        }

        return outGo;
    }
    /// <summary>
    /// Runs every frame, so the weapon's attacking flag and aim are refreshed continuously. The
    /// Weapon component is fetched on each call.
    /// </summary>
    public void Attack()
    {
        GameObject targetGo = GetCanAttackedEnemy();
        if (targetGo)
        {
            Weapon weapon = _gun.GetComponent<Weapon>();
            if (weapon)
            {
                weapon.Attacking(true);
                weapon.SetWeaponLookTarget(targetGo);
            }
        }
        else
        {
            Weapon weapon = _gun.GetComponent<Weapon>();
            if (weapon)
            {
                weapon.Attacking(false);
            }
        }
    }
}
