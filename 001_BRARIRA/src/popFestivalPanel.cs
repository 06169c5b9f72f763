/*
 * Festival popup that opens and closes through its Popup component and pops itself off the context
 * stack on Close.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using LSDK;

public class FestivalPopupContext : BaseContext
{
	public FestivalPopupContext() : base(UIType.Festival){}
}

public class FestivalPopupView : BaseView
{
    public GameObject part2obj;
    public GameObject btnExit;

    private void Start()
    {
        // Start runs once, so these objects are forced visible only on the first showing.
        part2obj.SetActive(true);
        btnExit.SetActive(true);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        Popup p = GetComponent<Popup>();
        if (p != null)
        {
            p.Open();
        }
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        Popup p = GetComponent<Popup>();
        if (p != null)
        {
            p.Close();
        }
    }
    
    public void Close()
    {
        ContextManager.Instance.Pop();
    }

}
