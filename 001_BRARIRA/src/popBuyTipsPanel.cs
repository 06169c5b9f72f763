/*
 * Confirmation popup that shows a tip text and, on Buy, closes itself and invokes a bool callback
 * read from UIDataMgr's bundle on entry.
 */
using UnityEngine;
using DG.Tweening;
using System;
using GMGSDK;
using LSDK;
using UnityEngine.UI;

public class BuyTipsPopupContext : BaseContext
{
	public BuyTipsPopupContext() : base(UIType.BuyTips){}
}

public class BuyTipsPopupView : BaseView
{
    public Text _textTips;

    private Action<bool> _successAction;

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && !_isPause)
		{
			Cancel();
		}
	}
	
	public void Cancel()
	{
		// Cancel only pops; the callback is not told about the refusal.
		ContextManager.Instance.Pop();
	}
	
	public void Buy()
	{
        // Pop happens first, so the callback runs with this popup already off the stack.
        Cancel();
        SetBuyAction();
    }

    void SetBuyAction()
    {
        SetExcuteCallBack(true);
    }

    void SetInfo(BundleInfo bundle)
    {
        // A null bundle leaves any earlier callback in place; the value under "CallBack" must be
        // an Action<bool> or the cast throws.
        if (bundle == null) return;
        _successAction = (Action<bool>)bundle.param["CallBack"];
    }

    void SetExcuteCallBack(bool isconfirm)
    {
        if (_successAction != null)
        {//如果设置了回调函数则执行回调函数
            _successAction(isconfirm);
            _successAction = null;
        }
    }

    public override void OnEnter(BaseContext context)
	{
		base.OnEnter(context);
		Popup p = GetComponent<Popup>();
		if (p != null) 
		{
			p.Open ();	
		}

        _textTips.text = UIDataMgr.Instance._tips;
        SetInfo(UIDataMgr.Instance._budle);
	}
	
	public override void OnExit(BaseContext context)
	{
		base.OnExit(context);
		Popup p = GetComponent<Popup>();
		if (p != null) 
		{
			p.Close ();	
		}
	}
}
