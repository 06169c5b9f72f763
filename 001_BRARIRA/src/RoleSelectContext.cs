/*
 * Binds the role selection view to UIType.RoleSelect for the context stack.
 */
using UnityEngine;
public class RoleSelectContext : BaseContext
{
    public RoleSelectContext() : base(UIType.RoleSelect)
    {
    }
}
