/*
 * Base for bullets. The self type chooses the target layer mask: enemies for player and pet
 * bullets, the player for enemy bullets. Subclasses call SetCheckTargetLayerMask before using
 * attackTargetLayer.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using DarkTonic.MasterAudio;

public class Bullet : MonoBehaviour
{
    protected Transform thisTF;
    public enum SelfType
	{
        Player,
        Enemy,
        Pet
    }
    public SelfType selfType;
        
    protected LayerMask attackTargetLayer;

    protected void SetCheckTargetLayerMask()
    {
        if (selfType == SelfType.Player || selfType == SelfType.Pet)
        {
            attackTargetLayer = Data.self.enemyLayerMask;
        }
        else if (selfType == SelfType.Enemy)
        {
            attackTargetLayer = Data.self.playerLayerMask;
        }
    }
}
