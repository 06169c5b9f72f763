/*
 * A pickup coin that can scatter outward, wait, then home in on the player, adding coins when it
 * touches the player. CoinExplode tweens it with DOTween and sets stayForMove. Update counts the
 * wait and then switches on homing toward Player.self.bodyCenterV3. While stayForMove is set, both
 * pickup and SetCoinMove are ignored. OnEnable resets this state so pooled coins start idle.
 */
using UnityEngine;
using DG.Tweening;

public class Coin : MonoBehaviour
{
    //========================
    public CoinEnum _coinEnum;

    private Transform ThisTF;

    public AudioClip coinAC;

    public bool IsCanCoinMove;

    public float ExplodeRadiusMin;

    public float ExplodeRadiusMax;

    public float ExplodeHighMin;

    public float ExplodeHighMax;

    public float WaitForMoveTm;
    private float tempWaitTm;

    public bool stayForMove;


    //========================
    public enum CoinEnum
    {
        GoldCoin,
        SilverCoin,
        FruitCoin,
        StarCoin,
    }
    //===============================================
    void Awake()
    {
        ThisTF = transform;
        //增加自身重新刷新时的渲染器
        if (GetComponent<MeshRenderer>() == null)
        {
            gameObject.AddComponent<MeshRenderer>();
        }
    }

    void OnBecameVisible()
    {
        // Rotation runs only while a camera can see the coin.
        if (GetComponent<DoRotate>() != null)
        {
            GetComponent<DoRotate>().enabled = true;
        }
    }

    void OnBecameInvisible()
    {
        if (GetComponent<DoRotate>() != null)
        {
            GetComponent<DoRotate>().enabled = false;
        }
    }

    void OnEnable()
    {
        IsCanCoinMove = false;
        stayForMove = false;
        tempWaitTm = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (Player.self == null)
            return;
        if (IsCanCoinMove)
        {
            // Homing speed is 25 units per second, scaled by TimeMgr.deltaTime.
            ThisTF.position = Vector3.MoveTowards(ThisTF.position, Player.self.bodyCenterV3, 25 * TimeMgr.deltaTime);
        }
        else if (stayForMove)
        {
            // The check happens before the increment, so homing starts one frame after the wait is
            // reached.
            if (tempWaitTm >= WaitForMoveTm)
            {
                IsCanCoinMove = true;
                stayForMove = false;
            }
            tempWaitTm += TimeMgr.deltaTime;
        }

    }

    void OnTriggerStay(Collider other)
    {
        if (stayForMove)
            return;
        if (other.gameObject.layer == Data.self.playerLayer)
        {
            // A silver coin adds 1 coin; every other kind adds 3.
            if (_coinEnum == CoinEnum.SilverCoin)
            {
                Player.self.SetAddCoin(1);
            }
            else
            {
                Player.self.SetAddCoin(3);
            }
            // The coin is deactivated rather than destroyed, and OnEnable resets it on reuse.
            gameObject.SetActive(false);
        }
    }
    //=========================
    public void CoinExplode()
    {
        int tempR = Random.Range(0, 100);
        // Picks forward or backward on z with equal odds. For example, with z=10, min 1 and max 3,
        // the target falls in 11–13 or 7–9.
        float targetZ = (tempR >= 50) ? Random.Range(ThisTF.position.z + ExplodeRadiusMin, ThisTF.position.z + ExplodeRadiusMax) : Random.Range(ThisTF.position.z - ExplodeRadiusMin, ThisTF.position.z - ExplodeRadiusMax);
        stayForMove = true;
        tempWaitTm = 0;
        ThisTF.DOMoveZ(targetZ, 0.5f);
        ThisTF.DOMoveY(ThisTF.position.y + Random.Range(ExplodeHighMin, ExplodeHighMax), 0.5f);
    }

    public void SetCoinMove()
    {
        if (stayForMove)
            return;
        IsCanCoinMove = true;
    }
    //========================
}
