using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on the UI canvas: the views are built under its transform. It loads scenes behind the
/// loading view and holds the text and bundle of the buy tips popup.
/// </summary>
public class UIDataMgr : MonoBehaviour
{
	public static UIDataMgr Instance;

	/// <summary>
	/// The menu effects, hidden during a run.
	/// </summary>
	public GameObject uiEffect;

	public string _tips;

	public BundleInfo _budle;

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Shows the loading view, which loads the scene, clears the stack and pushes context.
	/// </summary>
	public IEnumerator LoadSecene(string sceneName, BaseContext context)
	{
		Singleton<ContextManager>.Instance.Push(new LoadingViewContext());
		LoadingView loadingView = Singleton<UIManager>.Instance.GetSingleUI(UIType.Loading).GetComponent<LoadingView>();
		yield return StartCoroutine(loadingView.StartLoadScene(sceneName, context));
	}

	public void SetUIEffectEnable(bool enable)
	{
		uiEffect.SetActive(enable);
	}

	public void ShowBuyTips(string tips, BundleInfo bundle)
	{
		_tips = tips;
		_budle = bundle;
		Singleton<ContextManager>.Instance.Push(new BuyTipsPopupContext());
	}
}
