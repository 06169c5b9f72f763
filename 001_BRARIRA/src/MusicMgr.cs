using UnityEngine;

public class MusicMgr : MonoBehaviour
{
	public static MusicMgr instance;

	/// <summary>
	/// In FightClips order.
	/// </summary>
	public AudioClip[] fightClips;

	void Awake()
	{
		instance = this;
	}
}
