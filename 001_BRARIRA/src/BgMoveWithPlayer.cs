/*
 * Disables the ChangeMaterialOffest component on this object while the player's move vector is
 * zero, and re-enables it once the player moves again.
 */
using UnityEngine;

public class BgMoveWithPlayer : MonoBehaviour
{
	private ChangeMaterialOffest changeMaterialOffest;

	/// <summary>
	/// Holds the last applied state, so the component is toggled only when the state changes and
	/// not every frame.
	/// </summary>
	private bool curIsBgMove = true;

	private void Awake()
	{
		changeMaterialOffest = GetComponent<ChangeMaterialOffest>();
	}

	private void Update()
	{
		if (Player.self != null)
		{
			if (Player.self.curMoveV3 == Vector3.zero)
			{
				if (curIsBgMove)
				{
					changeMaterialOffest.enabled = false;
					curIsBgMove = false;
				}
			}
			else if (!curIsBgMove)
			{
				changeMaterialOffest.enabled = true;
				curIsBgMove = true;
			}
		}
	}
}
