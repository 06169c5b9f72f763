using UnityEngine;

public class HelpPopupContext : BaseContext
{
    /// <summary>
    /// Context that opens HelpView.
    /// </summary>
    public HelpPopupContext() : base(UIType.HelpView)
    {

    }
}
