using UnityEngine;
using UnityEngine.UI;

public class HelpPopupView : BaseView
{
    public Text helpText;

	// Use this for initialization
	void Start ()
    {
        // The help text is read once, in Start, from the payment SDK, so reopening the same
        // instance keeps the old text.
        helpText.text = LPayment.Instance.paySDK.GetHelp();
    }
	
	// Update is called once per frame
	void Update ()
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
}
