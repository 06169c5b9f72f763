/*
 * Shows a loading screen while a scene loads. StartLoadScene, a coroutine, starts the async load
 * and fills _loadingImage by at most 0.008 per frame toward the load's progress. After the load
 * finishes it finishes the bar, the percentage text and the current role model's slide, then
 * clears the context stack and pushes the given context. OnEnter unloads unused assets, resets the
 * bar, shows the current role model and records its starting x.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingViewContext : BaseContext
{
    public LoadingViewContext() : base(UIType.Loading)
    {

    }
}
public class LoadingView : BaseView
{
    public Image _loadingImage;
    public Text loadingText;
    public GameObject[] roleModels;



    float[] originX;

    public IEnumerator StartLoadScene(string sceneStr, BaseContext context)
    {
        float DisplayProgress = 0;
        float ToPlayProgress = 0;
        yield return new WaitForEndOfFrame();
        AsyncOperation SceneAsyncOperation = Application.LoadLevelAsync(sceneStr);
        while (!SceneAsyncOperation.isDone)
        {
            ToPlayProgress = SceneAsyncOperation.progress;

            while (DisplayProgress < ToPlayProgress)
            {
                // The bar advances 0.008 per frame up to the load's progress, so a full fill takes
                // at least about 125 frames, however fast the load is.
                DisplayProgress += 0.008f;

                _loadingImage.fillAmount = DisplayProgress;

                yield return null;
            }
            yield return null;
        }
        // Once the scene is done, the bar runs on to 1 at the same rate; the percentage text and
        // the role slide update only in this phase.
        ToPlayProgress = 1f;
        while (DisplayProgress < ToPlayProgress)
        {
            DisplayProgress += 0.008f;
            _loadingImage.fillAmount = DisplayProgress;
            loadingText.text = (int)(DisplayProgress * 100f) + "%";
            // The role moves 550 units across the full bar; at progress 0.5 it stands at its
            // starting x + 275, keeping its y and z.
            roleModels[PlayerDataMgr.instance.curPlayerId].transform.localPosition = new Vector3(originX[PlayerDataMgr.instance.curPlayerId] + (DisplayProgress) * 550, roleModels[PlayerDataMgr.instance.curPlayerId].transform.localPosition.y, roleModels[PlayerDataMgr.instance.curPlayerId].transform.localPosition.z);
            yield return null;
        }

        // The whole stack is cleared; only a non-null context is pushed afterward and clicks
        // re-enabled, so with null the stack stays empty.
        Singleton<ContextManager>.Instance.PopAll();
        if (context != null)
        {
            UiMgr.self.canClickBtn = true;
            Singleton<ContextManager>.Instance.Push(context);
        }
    }


    public override void OnEnter(BaseContext context)
    {

        Resources.UnloadUnusedAssets();
        _loadingImage.fillAmount = 0;
        base.OnEnter(context);
        roleModels[PlayerDataMgr.instance.curPlayerId].SetActive(true);

        // Records the current role's starting x, which StartLoadScene offsets by the progress.
        originX = new float[roleModels.Length];
        for (int ii = 0; ii < roleModels.Length; ii++)
        {
            originX[ii] = roleModels[PlayerDataMgr.instance.curPlayerId].transform.localPosition.x;
        }
    }


    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        DestroySelf();
    }



}
