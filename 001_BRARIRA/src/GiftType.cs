/// <summary>
/// Gift package kinds; None, value zero, is the default.
/// </summary>
public enum GiftType
{
    None,
    RolePackage,
    petPackage,
    NewComerPackage,
    MonthPackage,
}
