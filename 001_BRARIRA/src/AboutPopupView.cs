/*
 * Pairs a context carrying UIType.AboutView with a view that fills its text from the payment SDK's
 * about string on Start. On enter and exit it plays the attached Popup's open or close. Escape
 * pops the context stack unless the view is paused.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关于界面
/// </summary>
public class AboutPopupContext : BaseContext
{
	public AboutPopupContext():base(UIType.AboutView)
	{}
}

/// <summary>
/// 关于界面
/// </summary>
public class AboutPopupView : BaseView
{
	public Text AboutText;

	void Start()
	{
		AboutText.text = LPayment.Instance.paySDK.GetAbout();
	}

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape) && !_isPause) 
		{
			Close ();
		}
	}

	public override void OnEnter(BaseContext context)
	{
		base.OnEnter (context);
		Popup popup = GetComponent<Popup> ();
		if (popup) {
			popup.Open();
		}
	}

	public override void OnExit(BaseContext context)
	{
		base.OnExit (context);
		Popup popup = GetComponent<Popup> ();
		if (popup) {
			popup.Close();
		}
	}

	public void Close()
	{
		Singleton<ContextManager>.Instance.Pop ();
	}
}
