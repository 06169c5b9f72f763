/*
 * Shows a popup of recovered purchases: at Start each configured tip whose id appears in
 * SDKManager.textID gets its text and is shown, while the rest keep their scene state. Opening and
 * closing go through an optional Popup component, and the back action pops the context.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using System;
using Sdk.Common;

public class RecoverBuyThingsContext : BaseContext
{
    public RecoverBuyThingsContext() : base(UIType.RecoverBuyThing)
    {
    }
}

public class RecoverBuyThingsPanel : BaseView
{
	public BuyThingsTip[] buyThingsTips;

	/// <summary>
	/// Pairs an id with the label and the text it gets on a match.
	/// </summary>
	[Serializable]
	public class BuyThingsTip
	{
		public int id;
		public Text buyThingText;
		public string buyThingString;
	}

	void Start () {
		// Set text
		for(int i = 0; i < buyThingsTips.Length; i++)
		{
			// Nested scan, so a duplicate id in textID just sets the same text again.
			for(int j = 0; j < SDKManager.instance.textID.Count; j++)
			{
				if(buyThingsTips[i].id == SDKManager.instance.textID[j])
				{
					buyThingsTips[i].buyThingText.text = buyThingsTips[i].buyThingString;
					buyThingsTips[i].buyThingText.gameObject.SetActive(true);
				}
			}
		}
	}

	void Update () {

	}

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        Popup popup = this.GetComponent<Popup>();
        if (popup)
            popup.Open();
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);

        Popup popup = this.GetComponent<Popup>();
        if (popup)
            popup.Close();
    }

    public void BackRecoverBuyThingPanel()
	{
		Singleton<ContextManager>.Instance.Pop ();
	}
}
