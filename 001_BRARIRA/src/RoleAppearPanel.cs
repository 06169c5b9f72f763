/*
 * Only holds an Inspector-set array of RectTransforms for other code to read.
 */
using UnityEngine;

public class RoleAppearPanel : MonoBehaviour {

    public RectTransform[] Roles;
}
