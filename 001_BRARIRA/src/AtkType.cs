/// <summary>
/// Enumerates five attack styles with explicit values zero through four.
/// </summary>
public enum AtkType{
    ATTACK_NORMAL = 0,
    ATTACK_ONE_WAVE = 1,
    ATTACK_BASKETBALL = 2,
    ATTACK_SHOT = 3,
    ATTACK_DISPERSIVE = 4,
}
