/*
 * Shows the sprite at the given index and resizes the image to that sprite's pixel size.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlotDialogueMgr : MonoBehaviour {

    public Sprite[] dialoguesSprite;
    public Image curDialogueImg;

    public void showDilogue(int index)
    {
        curDialogueImg.sprite = dialoguesSprite[index];
        curDialogueImg.SetNativeSize();
    }
}
