/// <summary>
/// Special billing kinds covering role, pet, shop, awake and three membership gifts.
/// </summary>
public enum SpecialBillintType
{
    Role,
    Pet,
    Shop,//商城特效
    RoleOneKeyFullLevel,
    PetOneKeyFullLevel,
    RoleAwake,
    VIP会员礼包,
    金牌会员礼包,
    铂金会员礼包,
}
