/*
 * Names three automatic destroy behaviours: none, recycle-or-destroy, and hide.
 */
using UnityEngine;

public enum AutoDestroyMode
{
	None,
	RecycleOrDestroy,
	Hide
}
