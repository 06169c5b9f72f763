/*
 * Binds the role gift popup to UIType.RoleGift for the context stack.
 */
using UnityEngine;
public class RoleGiftContext : BaseContext
{
    public RoleGiftContext() : base(UIType.RoleGift)
    {
    }
}
