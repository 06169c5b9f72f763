/*
 * Lets a UI object be dragged under the pointer. A press records its position and shrinks it to
 * 80%, dragging places it at the pointer in UI-camera world space, and release restores both the
 * position and the scale.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragAndDrop : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler {
    private Vector3 originPos;
    public void OnDrag(PointerEventData eventData) {
        Vector3 vec3 = transform.position;
        // On Android the object follows only while exactly one touch is down; otherwise it stays
        // at its current position.
        if(Application.platform == RuntimePlatform.Android) {
            if(Input.touchCount == 1) {
                vec3 = UiMgr.self.UICamera.ScreenToWorldPoint(Input.GetTouch(0).position);
            }
        }else {
            vec3 = UiMgr.self.UICamera.ScreenToWorldPoint(Input.mousePosition);
        }
        transform.position = vec3;
    }

    public void OnPointerDown(PointerEventData eventData) {
        originPos = transform.position;
        transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
    }
    public void OnPointerUp(PointerEventData eventData) {
        transform.position = originPos;
        transform.localScale = Vector3.one;
    }
}
