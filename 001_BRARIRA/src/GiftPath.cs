/// <summary>
/// Six gift-path values, numbered zero through five in declaration order.
/// </summary>
public enum GiftPath
{
    Path_ToSelectRolePanel,
    Path_ToSelectPetPanel,
    Path_ToSelectLevelPanel,
    Path_RevivePanel,
    Path_SuccessPanel,
    Path_BackToSelectRolePanelFromFighting,
}
