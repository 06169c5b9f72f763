/*
 * Context that opens the revive screen under UIType.Relive.
 */
using UnityEngine;

public class ReliveContext : BaseContext
{
    public ReliveContext() : base(UIType.Relive)
    {
    }
}
