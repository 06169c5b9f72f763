using UnityEngine;

/// <summary>
/// The level's end: the role that reaches it wins.
/// </summary>
public class WinPoint : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		Player player = other.GetComponent<Player>();
		if (player != null && player.curStateType != Player.StateType.Win)
		{
			player.SetWinState();
		}
	}
}
