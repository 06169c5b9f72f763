/*
 * Names the three spatial axes X, Y and Z.
 */
using UnityEngine;

public enum Axis
{
	X,
	Y,
	Z
}
