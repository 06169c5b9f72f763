/// <summary>
/// Groups several enumerations: download outcome, item identifiers, selection camera movement and
/// shot owners; only ItemID sets explicit values.
/// </summary>
public enum IsDownload
{
    success,
    fail,
    unDownload
}

public enum ItemID
{
    None = 0,
    Diamond = 1,
    Coin = 2,
    Rmb = 3,
    Level = 4,
    RolePackage = 5,
    PetPackage = 6,
    NewComerPackage = 7,
    PennyPackage = 8,
    Revive = 9,
    VIP会员礼包 = 10,
    金牌会员礼包 = 11,
    铂金会员礼包 = 12,
    /// <summary>
    /// Values jump to 101 here, pets start at 201 and awaken entries plus Donut use 301 to 305,
    /// leaving unused numbers between groups.
    /// </summary>
    Player1 = 101,
    Player2 = 102,
    Player3 = 103,
    Player4 = 104,
    Pet1 = 201,
    Pet2 = 202,
    Pet3 = 203,
    Pet4 = 204,
    Pet5 = 205,
    Player1Awaken = 301,
    Player2Awaken = 302,
    Player3Awaken = 303,
    Player4Awaken = 304,
    Donut = 305,
}

public enum SelectCameraMoveType
{
    NULL,
    NEAR,
    FAR
}

public enum ShootType
{
    PLAYER_BULLET,
    ENEMY_BULLET,
    GOBLIN_COIN,
    PET_BULLET,
    MAGIC_BULLET
}
