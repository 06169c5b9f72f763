/*
 * Drives a button highlight in one of two modes chosen by isLightScal. In that mode a single image
 * loops a DOTween scale-up and fade on unscaled time, and it is restored when disabled. Otherwise
 * Update steps through the lightMask images one per intervalTime on TimeMgr's unscaled clock:
 * first it turns each one on, then turns each one off, then pauses for lightFlashTime before
 * repeating.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Btnmask : MonoBehaviour
{
    public Image[] lightMask;
    private float intervalCreatTime;
    public float intervalTime = 0.1f;
    public float lightFlashTime = 2f;

    public float time = 1f;

    public bool isLightScal = false;
    public Image lightScal;

    public Vector3 ScaleV3;

    /// <summary>
    /// InitV3 and color are captured once in Awake so every OnEnable and OnDisable restarts from
    /// the same scale and color.
    /// </summary>
    private Vector3 InitV3;

    private Color color;

    private bool isShow;
    private int i;
    private int j;
    private float tempLightMoveTime;
    private bool isLightMove = true;

    private void Awake()
    {
        if (isLightScal)
        {
            InitV3 = lightScal.transform.localScale;
            color = lightScal.color;
        }
    }

    /// <summary>
    /// Resetting the interval clock makes the first mask step wait a full intervalTime after
    /// enabling.
    /// </summary>
    private void OnEnable()
    {
        intervalCreatTime = TimeMgr.unscaledTime;

        if (isLightScal)
        { 
            lightScal.color = color;
            lightScal.transform.localScale = InitV3;
            // SetUpdate(true) runs both loops on unscaled time, so they keep animating while
            // Time.timeScale is zero.
            lightScal.transform.DOScale(ScaleV3, time).SetEase(Ease.Linear).SetUpdate(true).SetLoops(-1);
            lightScal.DOColor(new Color(255, 255, 255, 0), time).SetUpdate(true).SetLoops(-1);
        }
    }

    private void OnDisable()
    {
        if (isLightScal)
        {
            // The loops are killed before restoring, otherwise the infinite tweens would keep
            // overwriting the scale and color.
            lightScal.transform.DOKill();
            lightScal.DOKill();
            lightScal.transform.localScale = InitV3;
            lightScal.color = color;
            
        }
    }

    private void Update()
    {
        if (isLightScal) return;
        showLightMask();
    }

    /// <summary>
    /// Example with three masks and intervalTime 0.1: masks turn on at about 0.1, 0.2 and 0.3 s,
    /// turn off at 0.4, 0.5 and 0.6 s, then the pause phase adds up lightFlashTime.
    /// </summary>
    void showLightMask()
    {

        // After the pause, a new turn-on pass starts; intervalCreatTime is still old, so the first
        // mask appears on the next frame.
        if (tempLightMoveTime >= lightFlashTime)
        {
            isLightMove = true;
            isShow = false;
            tempLightMoveTime = 0;
        }
        if (isLightMove)
        {
            if (isShow)
            {
                if (TimeMgr.unscaledTime > intervalCreatTime + intervalTime)
                {
                    lightMask[i].gameObject.SetActive(false);
                    i++;
                    intervalCreatTime = TimeMgr.unscaledTime;
                }
            }
            else
            {
                if (TimeMgr.unscaledTime > intervalCreatTime + intervalTime)
                {
                    lightMask[i].gameObject.SetActive(true);
                    i++;
                    intervalCreatTime = TimeMgr.unscaledTime;
                }
            }
            // The end of the turn-on pass switches to turning off; the end of the turn-off pass
            // starts the pause.
            if (i == lightMask.Length)
            {
                if (isShow)
                {
                    isLightMove = false;
                }
                else
                {
                    isShow = !isShow;
                }
                i = 0;
            }
        }
        else
        {
            tempLightMoveTime += TimeMgr.unscaledDeltaTime;

        }
    }
}
