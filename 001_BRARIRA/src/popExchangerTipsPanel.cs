/*
 * Tips popup pushed when donuts run short; SetExit pops it and OnExit plays the Popup close
 * animation if one is attached.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using GMGSDK;

public class ExchangerTipsContext : BaseContext
{
	public ExchangerTipsContext() : base(UIType.ExchangerTips){}
}

public class ExchangerTipsPopup : BaseView
{
    public GameObject exitBtn;

    public void SetExit()
    {
        Debug.Log("aaa");
        ContextManager.Instance.Pop();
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
