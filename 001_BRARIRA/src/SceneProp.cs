/*
 * Hazard prop that damages the player on contact by an amount chosen by enemy level at each
 * activation. It can remove itself on contact, or once the player is far enough ahead. Removal
 * spawns an optional effect and sound, then destroys or pool-recycles dead.TF, or the prop's own
 * object if that is unset.
 */
using UnityEngine;
using BRARIRA.EditorTool;

public class SceneProp : MonoBehaviour
{
    /// <summary>
    /// Indexed by curEnemyLevelI, so it must cover every enemy level index.
    /// </summary>
    public int[] attackWithLevels = new int[5];
    private int curAttack;
    public bool isTriggerDead;
    public bool isAutoDead;
    public float autoDeadDistance;

    [System.Serializable]
    public class Dead
    {
        public GameObject EffectObj;
        public AudioClip AC;

        public Transform TF;
    }
    public Dead dead;

    private Transform myTF;
    private bool isStarted;

    void Awake()
    {
        myTF = transform;
    }

    void OnEnable()
    {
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
        curAttack = attackWithLevels[Data.self.curEnemyLevelI];
    }

    void Update()
    {
        if (isAutoDead && Player.self != null)
        {
            // Needs the player more than autoDeadDistance ahead in z and at most 100 units above.
            // Example: distance 20, with the player 25 ahead and 5 above, removes the prop.
            if (Player.self.myTF.position.z - myTF.position.z > autoDeadDistance)
            {
                if(Player.self.myTF.position.y - myTF.position.y <= 100)
                {
                    SetDead();
                }
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == Data.self.playerLayer)
        {
            other.GetComponent<Player>().SetReceiveAttack(curAttack, Vector3.zero);
            if (isTriggerDead)
            {
                SetDead();
            }
        }
    }

    public void SetDead()
    {
        if (dead.EffectObj != null)
        {
            Data.self.objectPool.SetSpawn(dead.EffectObj, myTF.position, Quaternion.identity,null,true);
        }
        if (dead.AC != null)
        {
            Data.self.SetPlayEffectAC(dead.AC);
        }
        // Objects under a PoolSpawnSign are recycled. Others are destroyed.
        if (gameObject.GetComponentInParent<PoolSpawnSign>() == null)
        {
            Destroy(dead.TF == null ? gameObject : dead.TF.gameObject);
        }
        else
        {
            Pool.SetRecycleOrDestroy(dead.TF == null ? gameObject : dead.TF.gameObject);
        }
    }
}
