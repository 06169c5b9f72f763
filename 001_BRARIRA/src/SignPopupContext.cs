/*
 * Context bound to UIType.Sign, pushed to open the sign popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignPopupContext : BaseContext
{
    public SignPopupContext() : base(UIType.Sign)
    {

    }
}
