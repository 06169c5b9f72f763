/*
 * Implements a yes/no dialog: callers pack a tip text and an Action<bool> into a BundleInfo and
 * open the single panel. The panel calls the action once with the choice, then hides. Touch input
 * on clickmove is off while the panel is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class BundleInfo
{
	public string tipInfo;
	public Dictionary<string,object> param = new Dictionary<string, object>();

	/// <summary>
	/// Stores value under "CallBack" only the first time it is called. SetInfo later casts it to
	/// Action&lt;bool&gt;, so any other type throws there.
	/// </summary>
	public void SetAddParam<T>(T value) 
	{
		if (!param.ContainsKey ("CallBack")) {
			param.Add ("CallBack",value);
		} 
	}

}

public class SecondConfirmPanel : MonoBehaviour {
	#region member
	public static SecondConfirmPanel instance;
	public Text tipText;
	private Action<bool> successAction;
	#endregion

	public Dictionary<string,object> param = new Dictionary<string, object>();
	void Awake()
	{
		instance=this;
	}

	void OnEnable()
	{
		UiMgr.self.PanelAction.Add(SetExitSelf);
		clickmove._instance.SetToucheEnable (false);
	}

	void OnDisable()
	{
		clickmove._instance.SetToucheEnable (true);
		if (UiMgr.self.PanelAction.Count >= 1) {
			UiMgr.self.PanelAction.RemoveAt (UiMgr.self.PanelAction.Count - 1);
		}
	}

	#region method api
	public static void SetOpenSelf(BundleInfo bundle)
	{
		SetInfo (bundle);
		instance.gameObject.SetActive (true);
	}

	public static void SetInfo(BundleInfo bundle)
	{
		if (bundle == null) {
			return;
		}
		instance.tipText.text = bundle.tipInfo;
		instance.successAction = (Action<bool>)bundle.param["CallBack"];
	}
	#endregion

	#region ui api
	public void SetConfirm()
	{
		SetExcuteCallBack (true);
	}

	public void SetCancel()
	{
		SetExcuteCallBack (false);
	}

	private void SetExcuteCallBack(bool isconfirm)
	{
		if (successAction != null) {
			successAction (isconfirm);
			successAction = null;
		}
		SetExitSelf ();
	}

	public void SetExitSelf(){
		gameObject.SetActive (false);
	}

	#endregion

}
