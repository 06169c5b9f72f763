using UnityEngine;
using UnityEngine.UI;

public class WhetherContinuePopupView : BaseView
{
    CallBack_Void successCB;
    CallBack_Void loseCB;
    public Text tip;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !_isPause)
        {
            Close();
        }
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        Popup popup = GetComponent<Popup>();
        if (popup)
        {
            popup.Open();
        }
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

    public void Close()
    {
        ContextManager.Instance.Pop();

    }

    /// <summary>
    /// Closes first, then runs the success callback once and clears it so it cannot fire twice.
    /// </summary>
    public void SetDoneFunc()
    {
        Close();
        if (successCB != null)
        {
            successCB();
            successCB = null;
        }
    }

    /// <summary>
    /// Cancel and Escape only close the dialog.
    /// </summary>
    public void SetCancelFunc()
    {
        Close();
    }

    /// <summary>
    /// Call this before the dialog is shown. str becomes the question text.
    /// </summary>
    public void SetInfo(CallBack_Void succ, CallBack_Void lose, string str)
    {
        this.successCB = succ;
        this.loseCB = lose;
        this.tip.text = str;
    }
}
