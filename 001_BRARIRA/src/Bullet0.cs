/*
 * A configurable projectile or area attack that computes its damage on each activation, moves
 * forward each frame and hits in one of three modes. Once hits everything in an overlap sphere at
 * activation. Loop hits through trigger-stay on a cooldown, or, for enemy bullets, through a timed
 * overlap. Collider sweeps a sphere ahead each frame. Scene hits, non-penetrating hits and the
 * optional lifetime end the bullet, with optional effects, sound and camera shake.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using DarkTonic.MasterAudio;
using Kit;
using BRARIRA.EditorTool;

/// <summary>
/// Reset makes the box a trigger and adds a gravity-free Rigidbody so that trigger callbacks fire.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class Bullet0 : Bullet
{
    #region AutoDestory
    public bool isAutoDestroy = false;
    [VisibilityWithBool("isAutoDestroy", true)]
    public float autoDestroyDelayTime;
    /// <summary>
    /// Absolute time on TimeMgr's clock at which the bullet expires.
    /// </summary>
    private float curAutoDestroyDelayTime;
    #endregion
    #region Sound
    public bool isCameraShake = false;
    public AudioClip bornAC;
    public AudioClip hitBiontAC;
    public GameObject hitBiontEffectObj;
    #endregion
    #region Attack
    public bool isAttackOneHp = false;
    [VisibilityWithBool("isAttackOneHp", false)]
    public int attackBase = 0;
    [VisibilityWithBool("isAttackOneHp", false)]
    public int attackAddWithLevel = 0;
    [VisibilityWithBool("isAttackOneHp", false)]
    public float weaponAttackMultiple = 1;
    /// <summary>
    /// Damage set at each initialisation. Each hit passes it through GetAddRandom.
    /// </summary>
    private int attack;
    public float attackRadius;
    public bool isPenetrateTarget = false;
    public enum SceneAffectMode
	{
        Null,
        Destroy,
        Stay
    }
    public SceneAffectMode sceneAffectMode = SceneAffectMode.Null;
    public enum AttackMode
	{
        Once,
        Loop,
        Collider
    }
    public AttackMode attackMode = AttackMode.Once;
    [VisibilityWithEnum("attackMode", true, new int[] { 1 })]
    public float attackCd;
    public float triggerDelayTime = 0;
    [VisibilityWithEnum("attackMode", false, new int[] { 0 })]
    public bool isAutoStopTrigger = false 		;
    [VisibilityWithBoolAndEnum("isAutoStopTrigger", true, "attackMode", false, new int[] { 0 })]
    public float autoStopTriggerTime;
    /// <summary>
    /// For player and pet bullets, this holds the time of the next allowed hit. For enemy bullets,
    /// it is a countdown in seconds.
    /// </summary>
    private float curAttackCdTime;
    private bool curIsPauseAttack;
    #endregion
    #region Move
    public float speed = 0;
    private float curSpeed;
    /// <summary>
    /// Set at the first scene hit from the forward raycast. After that the bullet stops moving and
    /// stops raycasting.
    /// </summary>
    private bool isColliderScene;
    public enum ForceType {
        RelativeWorld,
        RelativeSelf,
        RandomZ
    }
    public ForceType forceType = ForceType.RelativeWorld;
    public Vector3 forceV3;
    #endregion
    public GameObject destroyEffectObj;   

    private bool isStarted;
    void Reset()
    {
        GetComponent<BoxCollider>().isTrigger = true;
        if (GetComponent<Rigidbody>() == null) { gameObject.AddComponent<Rigidbody>(); }
        GetComponent<Rigidbody>().useGravity = false;            
    }
    void Awake()
    {
        thisTF = transform;
        SetCheckTargetLayerMask();  
    }

    void OnEnable()
    {
        // The first activation is handled by Start and later pooled re-enables by OnEnable, so
        // each activation initialises once.
        if (isStarted)
        {
            SetInit();
        }
    }
    void Start()
    {
        isStarted = true;
        SetInit();
    }
    private void SetInit()
    {
        if (bornAC != null)
        {
            Data.self.SetPlayEffectAC(bornAC);
        }
        if (isAttackOneHp)
        {
            attack = 1;
        }
        else if (selfType == SelfType.Player)
        {
            // Example: base 5, 2 per level at level 3, weapon attack 10 and multiple 1.5 give 5 +
            // 6 + 15 = 26. The weapon share is truncated.
            attack = attackBase + attackAddWithLevel * Data.self.savePlayers[Data.self.curPlayerI].level + (int)(Player.self.curWeaponAttack * weaponAttackMultiple);
        }
        else if (selfType == SelfType.Enemy)
        {
            attack = attackBase + attackAddWithLevel * Data.self.curEnemyLevelI;
        }
        else if (selfType == SelfType.Pet)
        {
            attack = attackBase + attackAddWithLevel * Data.self.savePetLevels[Data.self.curPetI];
        }
        if (attackMode == AttackMode.Once)
        {
            SetAttack();
            if (isCameraShake && CameraMove.self != null)
            {
                CameraMove.self.shakeScreen();
            }
            else if (isCameraShake && CameraMgr.self != null)
            {
                CameraMgr.self.SetShake();
            }
        }

        // Measured from this activation, so a reused bullet gets its full lifetime again.
        curAutoDestroyDelayTime = autoDestroyDelayTime + TimeMgr.time;
        if (attackMode == AttackMode.Loop)
        {
            // Loop bullets start paused until Update opens a hit window.
            curIsPauseAttack = true;
        }
        else
        {
            curIsPauseAttack = false;
        }
        curSpeed = speed;
        isColliderScene = false;

    }

    private void SetAttack()
    {
        // Every collider found must carry a Biont component. A non-penetrating bullet turns off at
        // the first hit and hits no more.
        Collider[] colliders = Physics.OverlapSphere(thisTF.position, attackRadius, attackTargetLayer);
        if (colliders.Length > 0)
        {
            for (int i = 0; i < colliders.Length; i++)
            {
                Biont tempBiont = colliders[i].GetComponent<Biont>();
                tempBiont.SetReceiveAttack(attack.GetAddRandom(), GetForceV3());
                if (hitBiontAC != null)
                {
                    Data.self.SetPlayEffectAC(hitBiontAC);
                }
                if (!isPenetrateTarget)
                {
                    if (destroyEffectObj != null)
                    {
                        Data.self.objectPool.SetSpawn(destroyEffectObj, thisTF.position, Quaternion.identity,null,true);
                    }
                    gameObject.SetActive(false);
                    break;
                }

            }
        }
    }
    void Update()
    {
        if (attackMode == AttackMode.Loop)
        {
            if(selfType == SelfType.Player || selfType == SelfType.Pet)
            {
                // The pause clears only in the frame where the cooldown time has passed, and the
                // next cooldown starts at once. Trigger-stay contacts are therefore processed only
                // in a short window every attackCd seconds.
                if (curAttackCdTime <= TimeMgr.time)
                {
                    curAttackCdTime = attackCd + TimeMgr.time;
                    curIsPauseAttack = false;
                }
                else
                {
                    curIsPauseAttack = true;
                }
            }
            else if(selfType == SelfType.Enemy)
            {
               // Enemy loop bullets stay paused for triggers and instead repeat the overlap-sphere
               // attack whenever the countdown runs out. On a new instance the countdown starts at
               // zero, so the first hit lands on the first frame.
               curAttackCdTime -= TimeMgr.deltaTime;
               if (curAttackCdTime <= 0)
               {
                   curAttackCdTime = attackCd;
                   SetAttack();
                   if (isCameraShake && CameraMove.self != null)
                   {
                       CameraMove.self.shakeScreen();
                   }
                   else if (isCameraShake && CameraMgr.self != null)
                   {
                       CameraMgr.self.SetShake();
                   }
               }
            }
            
        }
        else if(attackMode == AttackMode.Collider)
        {
            SetColliderAttack();
        }
        if (!isColliderScene)
        {
            if (sceneAffectMode != SceneAffectMode.Null)
            {
                // The ray reaches as far as this frame's move at full speed, so a surface is
                // detected before the bullet crosses it.
                if (Physics.Raycast(thisTF.position, thisTF.forward, speed * TimeMgr.deltaTime, Data.self.sceneLayerMask))
                {
                    isColliderScene = true;
                    if (sceneAffectMode == SceneAffectMode.Destroy)
                    {
                        if (destroyEffectObj != null)
                        {
                            Data.self.objectPool.SetSpawn(destroyEffectObj, thisTF.position, Quaternion.identity,null,true);
                        }
                        gameObject.SetActive(false);
                    }
                    if (isCameraShake && CameraMove.self != null)
                    {
                        CameraMove.self.shakeScreen();
                    }
                    else if (isCameraShake && CameraMgr.self != null)
                    {
                        CameraMgr.self.SetShake();
                    }
                }
            }
            // Movement is along local forward. Stay bullets stopped by the trigger keep calling
            // this with curSpeed 0.
            thisTF.Translate(Vector3.forward * curSpeed * TimeMgr.deltaTime);
           
        }
        if (isAutoDestroy)
        {
            if (curAutoDestroyDelayTime <= TimeMgr.time)
            {
                if (destroyEffectObj != null)
                {
                    Data.self.objectPool.SetSpawn(destroyEffectObj, thisTF.position, Quaternion.identity,null,true);
                }
                Pool.SetRecycleOrDestroy(gameObject);
            }
        }

    }

    void OnTriggerStay(Collider other)
    {
        // Loop bullets hit through stay contacts only while unpaused. The other modes hit once per
        // contact through enter.
        if (attackMode != AttackMode.Loop || curIsPauseAttack) { return; }        
        SetTriggerOperate(other.gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        if (attackMode == AttackMode.Loop) { return; }        
        SetTriggerOperate(other.gameObject);       
    }

    private void SetTriggerOperate(GameObject other)
    {
        // Trigger hits damage only enemy-layer objects, which must carry a Biont, and only from
        // non-enemy bullets. Enemy bullets damage only through the overlap and sweep paths.
        if (other.layer == Data.self.enemyLayer && selfType != SelfType.Enemy)
        {
            other.GetComponent<Biont>().SetReceiveAttack(attack.GetAddRandom(), GetForceV3());

            if (hitBiontAC != null)
            {
                Data.self.SetPlayEffectAC(hitBiontAC);
            }
            if (hitBiontEffectObj != null)
            {
                Data.self.objectPool.SetSpawn(hitBiontEffectObj, other.transform.position, Quaternion.identity,null,true);
            }
            if (!isPenetrateTarget)
            {
                if (destroyEffectObj != null)
                {
                    Data.self.objectPool.SetSpawn(destroyEffectObj, thisTF.position, Quaternion.identity,null,true);
                }
                Pool.SetRecycleOrDestroy(gameObject);
            }
        }
        else if (other.layer == Data.self.sceneLayer && sceneAffectMode != SceneAffectMode.Null)
        {
            if (sceneAffectMode == SceneAffectMode.Destroy)
            {
                if (destroyEffectObj != null)
                {
                    Data.self.objectPool.SetSpawn(destroyEffectObj, thisTF.position, Quaternion.identity,null,true);
                }
                Pool.SetRecycleOrDestroy(gameObject);
            }
            else if (sceneAffectMode == SceneAffectMode.Stay)
            {
                // A Stay bullet halts on contact but remains active.
                curSpeed = 0;
            }
            if (isCameraShake && CameraMove.self != null)
            {
                CameraMove.self.shakeScreen();
            }
            else if (isCameraShake && CameraMgr.self != null)
            {
                CameraMgr.self.SetShake();
            }
        }
    }

    /// <summary>
    /// Force given to each hit target. Example: RandomZ with forceV3 (0, 5, 3) gives (0, 5, z),
    /// with z drawn between -3 and 3.
    /// </summary>
    private Vector3 GetForceV3()
    {
        switch (forceType)
        {
            case ForceType.RelativeWorld:
                return forceV3;
            case ForceType.RelativeSelf:
                // Rotates the vector by the bullet's rotation, so (0, 0, 1) pushes along its
                // forward.
                return thisTF.TransformDirection(forceV3);
            case ForceType.RandomZ:
                return new Vector3(forceV3.x,forceV3.y,Random.Range(-forceV3.z, forceV3.z));
            default:
                break;
        }
        return forceV3;
    }
    void OnDrawGizmos()
    {
        Gizmos.color = Color.gray;
        Gizmos.DrawSphere(transform.position, attackRadius);
    }

    private void SetColliderAttack()
    {
        RaycastHit[] rayHits;
        // The sweep covers this frame's move at speed, not curSpeed, so fast bullets do not skip
        // targets between frames. The results are unsorted, so a non-penetrating bullet damages
        // whichever hit comes first in the array.
        rayHits = Physics.SphereCastAll(thisTF.position, attackRadius, thisTF.forward, speed * TimeMgr.deltaTime, attackTargetLayer);
        for (int i = 0; i < rayHits.Length; i++)
        {
            Biont tempBiont = rayHits[i].transform.GetComponent<Biont>();
            tempBiont.SetReceiveAttack(attack.GetAddRandom(), GetForceV3());

            if (hitBiontAC != null)
            {
                Data.self.SetPlayEffectAC(hitBiontAC);
            }
            if (!isPenetrateTarget)
            {
                if (destroyEffectObj != null)
                {
                    Data.self.objectPool.SetSpawn(destroyEffectObj, thisTF.position, Quaternion.identity,null,true);
                }
                gameObject.SetActive(false);
                break;
            }

        }
    }
}
