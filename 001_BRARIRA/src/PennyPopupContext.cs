using UnityEngine;

public class PennyPopupContext : BaseContext
{
    /// <summary>
    /// Context that opens PennyView.
    /// </summary>
    public PennyPopupContext() : base(UIType.PennyView)
    {
    }
}
