using UnityEngine;

public class WhetherContinuePopupContext : BaseContext
{
    /// <summary>
    /// Context that opens WhetherContinueView.
    /// </summary>
    public WhetherContinuePopupContext() : base(UIType.WhetherContinueView)
    {

    }
}
