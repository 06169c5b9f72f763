/*
 * Serializable choice of guide finger side, either Left or Right.
 */
using UnityEngine;
[System.Serializable]
public enum GuideFingerPos
{
    Left,
    Right,
}
