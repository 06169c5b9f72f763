using UnityEngine;

/// <summary>
/// Boss类型
/// </summary>
public enum BossType
{
	/// <summary>
	/// Boss1 is zero, so an unset BossType field reads as Boss1.
	/// </summary>
	Boss1,
	Boss2
}
