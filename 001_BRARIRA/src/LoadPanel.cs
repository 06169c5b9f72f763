/*
 * Drives a loading screen. Enabling it resets the slider and star marker and stops the background
 * and speech audio sources. A StartLoadScene coroutine, by build index or by scene name, loads the
 * scene asynchronously while easing the slider and star toward the reported progress, then fills
 * them to full and hides the panel. The two overloads differ only in how the scene is identified.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LoadPanel : MonoBehaviour {
    public Text TipText;
    [TextAreaAttribute(1, 2)]
    public string[] TipStrings;
    public Image progaressIma;
    public Slider progaressIma1;
    public Image starImg;

    private AsyncOperation async;
    /// <summary>
    /// This is the star's local X at zero progress; the loaders add 510 per unit of progress, so
    /// with the default -220 the star ends at 290.
    /// </summary>
    public float starBeginPosX=-220;
    public float starEndPosX = 290;
    void OnEnable()
    {
        progaressIma1.value = 0;
        //关闭场景音乐
        Data.self.bgAS.Stop();
        Data.self.speakAS.Stop();

        Tool.SetLocalPositionX(starImg.transform, starBeginPosX);
    }

    public IEnumerator StartLoadScene(int sceneI)
    {
        float DisplayProgress = 0;
        float ToProgress = 0;
        yield return new WaitForEndOfFrame();
        //获取异步加载句柄
        AsyncOperation SceneAsyncOperation = Application.LoadLevelAsync(sceneI);

        //循环加载当前已完成的工作
        while (!SceneAsyncOperation.isDone)
        {
            // While the load is not done, the bar only chases the progress value Unity reports.
            // Any gap left between that value and full is closed by the loop after isDone.
            ToProgress = SceneAsyncOperation.progress;
            while (DisplayProgress <ToProgress)
            {
                // Displayed progress rises by 0.008 per frame up to the load's progress, so going
                // from 0 to 1 takes at least about 125 frames, however fast the load is.
                DisplayProgress += 0.008f;
                progaressIma1.value = DisplayProgress;
                Tool.SetLocalPositionX(starImg.transform, starBeginPosX + 510f*DisplayProgress);
                yield return null; 
            }
            yield return null;
        }

        // Once the load is done, the bar runs up to 1 at the same 0.008-per-frame rate, so it
        // always finishes full before the panel hides.
        ToProgress = 1f;
        while (DisplayProgress < ToProgress) {
            DisplayProgress += 0.008f;
            progaressIma1.value = DisplayProgress;
            Tool.SetLocalPositionX(starImg.transform, starBeginPosX + 510f * DisplayProgress);
            yield return null;
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Follows the same steps as the build-index overload but loads the scene by name.
    /// </summary>
    public IEnumerator StartLoadScene(string sceneStr)
    {
        float DisplayProgress = 0;
        float ToProgress = 0;
        yield return new WaitForEndOfFrame();
        //获取异步加载句柄
        AsyncOperation SceneAsyncOperation = Application.LoadLevelAsync(sceneStr);

        //循环加载当前已完成的工作
        while (!SceneAsyncOperation.isDone)
        {
            ToProgress = SceneAsyncOperation.progress;
            while (DisplayProgress < ToProgress)
            {
                DisplayProgress += 0.008f;
                progaressIma1.value = DisplayProgress;
                Tool.SetLocalPositionX(starImg.transform, starBeginPosX + 510f * DisplayProgress);
                yield return null;
            }
            yield return null;
        }

        ToProgress = 1f;
        while (DisplayProgress < ToProgress)
        {
            DisplayProgress += 0.008f;
            progaressIma1.value = DisplayProgress;
            Tool.SetLocalPositionX(starImg.transform, starBeginPosX + 510f * DisplayProgress);
            yield return null;
        }
        gameObject.SetActive(false);

    }

}
