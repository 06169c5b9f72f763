/*
 * Plays a power-up result sequence each time it is enabled. OnEnable splits the current total
 * power into four digits, works out an exceeded-players count and shows the big power display.
 * Update then rolls in one power digit per intervalTime, followed by two exceed digits if there is
 * a count, while stars appear separately when showUp got true. The panel finally deactivates
 * itself and runs UiMgr.self.autoToNextPanel.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class UpPanel : MonoBehaviour
{
    public RectTransform[] powerNumIma;
    public RectTransform[] exceedNumIma;
    public RectTransform[] lightSatrs;
    public RectTransform upIma;
    public RectTransform left;
    public RectTransform right;
    public RectTransform win;
    public Transform successEffect;
    public Transform exceedPanel;
    public Transform bigPower;
    public Image[] bigPowerIma;
    int rolePower;   
    float intervalShowTime;
    float fontIntervalShowTime;
    bool isShowAdvance;
    bool showPlayerPower;
    bool showPlayerExceedNum;
    bool canShowExceed;
    int showStarNum;
    public AudioClip starBomb;

    /// <summary>
    /// Thresholds must be in ascending power order, because the scan in showRolePower stops at the
    /// first one above the current power.
    /// </summary>
    public Exceed[] exceedPlayerNum;

    List<int> powerNumber = new List<int>();
    List<int> exceedNumber = new List<int>();

    /// <summary>
    /// Index of the digit currently rolling, shared by the power phase and then the exceed phase,
    /// and reset to 0 between them.
    /// </summary>
    int showNum;
    public float intervalTime = 0.2f;

    void OnEnable()
    {
        StartCoroutine(ShowUp());
        intervalShowTime = TimeMgr.unscaledTime;
        fontIntervalShowTime = TimeMgr.unscaledTime;
        // Digits are computed before showPlayerPower is set, so Update never reads an empty
        // powerNumber.
        showRolePower();
        showPlayerPower = true;
        showBigPower();
    }

    /// <summary>
    /// True shows the star sequence and hides upIma; false shows upIma and no stars. The flag is
    /// set before activation, so Update sees it from the first frame.
    /// </summary>
    public void showUp(bool b)
    {
        isShowAdvance = b;
        if (!isShowAdvance)
        {
            upIma.gameObject.SetActive(true);
        }
        else
        {
            upIma.gameObject.SetActive(false);
        }

        gameObject.SetActive(true);
    }     

    void showRolePower()
    {
        rolePower = UiMgr.self.GetCurTrueTotalPower();
        // Splits the power into four digit slots, so 2357 gives 2, 3, 5 and 7. A power of 10000 or
        // more leaves the whole upper part in the first slot, such as 12 for 12345.
        int thousands = rolePower / 1000;
        int hundreds = (rolePower % 1000) / 100;
        int tens = (rolePower % 1000 % 100) / 10;
        int ones = (rolePower % 1000 % 100 % 10);
        powerNumber.Clear();
        powerNumber.Add(thousands);
        powerNumber.Add(hundreds);
         powerNumber.Add(tens);
        powerNumber.Add(ones);
        int exceedNum = 0;
        // Only the highest threshold reached counts, and only if the old power was below it. For
        // thresholds 1000→10, 2000→25 and 3000→40 with old power 1500 and new 2500, the result is
        // 25. With old power 2200 it is 0.
        for (int i = 0; i < exceedPlayerNum.Length; i++)
        {
            if (rolePower >= exceedPlayerNum[i].power)
            {
                if (UiMgr.self.playerOldPower[Data.self.curPlayerI] < exceedPlayerNum[i].power)
                {
                    exceedNum = exceedPlayerNum[i].playerNum;
                }
                else
                {
                    exceedNum = 0;
                }
            }
            else
            {
                break;
            }
        }
        if (exceedNum != 0)
        {
            canShowExceed = true;
            exceedNumber.Clear();
            int exceedTens = exceedNum / 10;
            int exceedOnes = (exceedNum % 10);
            exceedNumber.Add(exceedTens);           
            exceedNumber.Add(exceedOnes);
        }
        else
        {
            canShowExceed = false;
            exceedNumber.Clear();
        }
    }

    /// <summary>
    /// 展示战力面板
    /// </summary>
    IEnumerator ShowUp()
    {
        // Waits 0.2 s of TimeMgr time before turning on the success effect and both side pieces.
        float tempTime = TimeMgr.unscaledTime + 0.2f;
        while (TimeMgr.unscaledTime < tempTime)
        {
            yield return null;
        }
        successEffect.gameObject.SetActive(true);
        left.gameObject.SetActive(true);
        right.gameObject.SetActive(true);

    }
   
    void Update()
    {
        if (showPlayerPower)
        {
            showPlayerPowerNum();
        }
        if (showPlayerExceedNum&&canShowExceed)
        {
            showExceedPlayerNum();
        }
        if (isShowAdvance)
        {
            showFont();
        }
    }
    /// <summary>
    /// 展示星星
    /// </summary>
    void showFont()
    {
        // Shows one star per intervalTime, each with the starBomb sound and a screen shake when a
        // CameraMove exists. This runs alongside the digit phases.
        if (showStarNum < lightSatrs.Length)
        {
            if (TimeMgr.unscaledTime > fontIntervalShowTime + intervalTime)
            {
                lightSatrs[showStarNum].gameObject.SetActive(true);
                showStarNum++;
                fontIntervalShowTime = TimeMgr.unscaledTime;
                if (CameraMove.self)
                {
                    CameraMove.self.shakeScreen();
                }
                Data.self.SetPlayEffectAC(starBomb);
            }
        }
        
    }

    void showPlayerPowerNum()
    {
        if (showNum < powerNumIma.Length)
        {
            if (TimeMgr.unscaledTime > intervalShowTime + intervalTime)
            {
                RectTransform rectT = powerNumIma[showNum];
                int curI = powerNumber[showNum];
                // Only the first slot hides a zero, so a leading thousands zero vanishes but later
                // zeros still show.
                if (showNum == 0 && curI == 0)
                {
                    rectT.gameObject.SetActive(false);
                }
                else
                {
                    rectT.gameObject.SetActive(true);
                }
                rectT.anchoredPosition3D = new Vector3(0f, 0f, 0f);
                // Each digit rises to y 270, then snaps to 0 and settles at digit × 30, such as y
                // 210 for a 7. SetUpdate(true) makes both tweens ignore Time.timeScale.
                rectT.DOAnchorPos3D(new Vector3(0f, 270f, 0f), intervalTime).SetLoops(1, LoopType.Yoyo).SetUpdate(true).OnComplete(() => {
                    rectT.anchoredPosition3D = new Vector3(0f, 0f, 0f);
                    rectT.DOAnchorPos3D(new Vector3(0f, curI * 30f, 0f), intervalTime).SetUpdate(true);

                });

                showNum++;
                intervalShowTime = TimeMgr.unscaledTime;

            }
            
        }
        else
        {
            showNum = 0;
            showPlayerPower = false;
            if (canShowExceed)
            {
                // Adds one second to the last step time, so the first exceed digit appears about
                // 1.3 s after the last power digit.
                intervalShowTime++;
                showPlayerExceedNum = true;
            }
            else
            {
                StartCoroutine(ClosePanel(1f));
            }


        }
    }


    void showExceedPlayerNum()
    {
        if (showNum < exceedNumber.Count)
        {
            if (TimeMgr.unscaledTime > intervalShowTime + 0.3f)
            {
                // On the first exceed digit, the big power display fades out and the exceed panel
                // appears. bigPower turns inactive after its 0.2 s fade, before the next digit 0.3
                // s later.
                if (bigPower.gameObject.activeSelf)
                {
                    exceedPanel.gameObject.SetActive(true);
                    hideBigpower();
                }
                RectTransform rectT = exceedNumIma[showNum];
                int curI = exceedNumber[showNum];
                if (showNum == 0 && curI == 0)
                {
                    rectT.gameObject.SetActive(false);
                }
                else
                {
                    rectT.gameObject.SetActive(true);
                }
                rectT.anchoredPosition3D = new Vector3(0f, 0f, 0f);

                rectT.DOAnchorPos3D(new Vector3(0f, 270f, 0f), 0.3f).SetLoops(1, LoopType.Yoyo).SetUpdate(true).OnComplete(() => {
                    rectT.anchoredPosition3D = new Vector3(0f, 0f, 0f);
                    rectT.DOAnchorPos3D(new Vector3(0f, curI * 30f, 0f), 0.3f).SetUpdate(true);

                });

                showNum++;
                intervalShowTime = TimeMgr.unscaledTime;
            }

        }
        else
        {
            showNum = 0;
            showPlayerExceedNum = false;
            StartCoroutine(ClosePanel(2f));
        }
    }


    /// <summary>
    /// autoToNextPanel is cleared after running, so a later close cannot trigger it again.
    /// </summary>
    IEnumerator ClosePanel(float t)
    {
        float tempTime1 = TimeMgr.unscaledTime + t;
        while (TimeMgr.unscaledTime < tempTime1)
        {
            yield return null;
        }
        gameObject.SetActive(false);
        if (UiMgr.self.autoToNextPanel != null)
        {
            UiMgr.self.autoToNextPanel.Invoke();
            UiMgr.self.autoToNextPanel = null;
        }
    }

    /// <summary>
    /// Restores full alpha on the big power images and on every child image of the power digits,
    /// undoing hideBigpower's fade from a previous showing.
    /// </summary>
    void showBigPower()
    {
        for (int i = 0; i < bigPowerIma.Length; i++)
        {
            bigPowerIma[i].color = new Color(255f, 255f, 255f, 1f);
        }
        for (int i = 0; i < powerNumIma.Length; i++)
        {
            for (int j = 0; j < powerNumIma[i].childCount; j++)
            {
                powerNumIma[i].GetChild(j).GetComponent<Image>().color = new Color(255f, 255f, 255f, 1f);
            }
        }
        bigPower.gameObject.SetActive(true);
    }

    void hideBigpower()
    {
        for (int i = 0; i < bigPowerIma.Length; i++)
        {
            bigPowerIma[i].DOColor(new Color(255f, 255f, 255f, 0f), 0.2f).OnComplete(() => { bigPower.gameObject.SetActive(false); });
        }
        for (int i = 0; i < powerNumIma.Length; i++)
        {
            for (int j = 0; j < powerNumIma[i].childCount; j++)
            {
                powerNumIma[i].GetChild(j).GetComponent<Image>().DOColor(new Color(255f, 255f, 255f, 0f), 0.2f);
            }
        }
    }


    void OnDisable()
    {
        successEffect.gameObject.SetActive(false);
        left.gameObject.SetActive(false);
        right.gameObject.SetActive(false);
        for (int i = 0; i < UiMgr.self.rolePowers.Length; i++)
        {
            // Recording the current powers here makes the next showing compare against them, so a
            // threshold counts only the first time it is crossed.
            UiMgr.self.playerOldPower[i] = UiMgr.self.rolePowers[i].FightingPower;
        }
        for(int i=0;i<lightSatrs.Length;i++)
        {
            lightSatrs[i].gameObject.SetActive(false);
           
        }
        showStarNum = 0;

        isShowAdvance = false;
        exceedPanel.gameObject.SetActive(false);
    }

    [Serializable]
    public class Exceed
    {
        public int power;
        public int playerNum;
    }
}
