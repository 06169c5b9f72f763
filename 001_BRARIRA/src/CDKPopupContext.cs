/*
 * Declares the context that identifies the CDK view by UIType.CDKView.
 */
using UnityEngine;
using LitJson;
using DG.Tweening;

/// <summary>
/// CDK兑换界面Context
/// </summary>
public class CDKPopupContext : BaseContext
{
	public CDKPopupContext() : base(UIType.CDKView)
	{
	}
}
