/*
 * Clones a popup prefab under a canvas looked up by name at Start, then has its Popup component
 * open it.
 */
using DG.Tweening;
using UnityEngine;

public class PopupOpener : MonoBehaviour
{
    public GameObject _popupPrefab;

    protected Canvas _canvas;

    protected void Start()
    {
        _canvas = GameObject.Find("Canvas_new").GetComponent<Canvas>();
    }

    public void OpenPopup()
    {
        GameObject popupInstance = Instantiate(_popupPrefab);
        popupInstance.SetActive(true);
        // Starts at zero scale; passing false to SetParent keeps that local scale.
        popupInstance.transform.localScale = Vector3.zero;
        popupInstance.transform.SetParent(_canvas.transform, false);

        Popup popup = popupInstance.GetComponent<Popup>();
        popup.Open();
    }
}
