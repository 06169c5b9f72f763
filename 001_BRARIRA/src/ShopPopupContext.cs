/*
 * Context bound to UIType.Shop, pushed to open the shop popup.
 */
using UnityEngine;
using UnityEngine.UI;
using GMGSDK;

public class ShopPopupContext : BaseContext
{
    public ShopPopupContext() : base(UIType.Shop)
    {

    }

}
