using UnityEngine;

/// <summary>
/// Marks an object made by a Pool, so it is hidden for reuse instead of destroyed.
/// </summary>
public class PoolSpawnSign : MonoBehaviour
{
}
