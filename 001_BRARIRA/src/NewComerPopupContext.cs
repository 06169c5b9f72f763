using UnityEngine;

public class NewComerPopupContext : BaseContext
{
    /// <summary>
    /// Context that opens NewComerView.
    /// </summary>
    public NewComerPopupContext() : base(UIType.NewComerView)
    {

    }
}
