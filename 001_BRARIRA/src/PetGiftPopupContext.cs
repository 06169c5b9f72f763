/*
 * Binds the pet gift popup context to UIType.PetGift.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PetGiftPopupContext : BaseContext
{
    public PetGiftPopupContext() : base(UIType.PetGift)
    {

    }
}
