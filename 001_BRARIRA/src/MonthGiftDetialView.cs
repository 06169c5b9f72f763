/*
 * Shows the detail popup for the current month gift. On enter it opens the Popup animation when
 * present, plays the optional sound and sets the title sprite from BuyMonthGiftManager's current
 * gift type. Close and Escape pop this view off the context stack, and OnExit plays the Popup
 * close animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonthGiftDetialContext : BaseContext
{
    public MonthGiftDetialContext():base(UIType.MonthGiftDetial)
	{
	
	}
}

public class MonthGiftDetialView : BaseView
{

    public AudioClip _petGiftAc;
    public Image giftTitle;
    public void Refresh()
    {
        BuyMonthGiftAttr tempAttr = BuyMonthGiftManager.instance.GetBuyMonthGiftAttr(BuyMonthGiftManager.instance.buyMonthGiftType);
        giftTitle.sprite = tempAttr.giftTitleSprite;
    }

    public void Close()
    {
        Singleton<ContextManager>.Instance.Pop();
    }

    public override void OnEnter(BaseContext context)
    {

        base.OnEnter(context);
        Popup popup = GetComponent<Popup>();
        if (popup)
        {
            popup.Open();
        }

        if (_petGiftAc)
        {
            Data.self.SetPlayEffectAC(_petGiftAc);
        }

        Refresh();
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        Popup popup = GetComponent<Popup>();
        if (popup)
        {
            popup.Close();
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!_isPause)
            {
                Close();
            }
        }
    }


}
