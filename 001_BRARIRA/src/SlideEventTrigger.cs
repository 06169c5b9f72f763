/*
 * Turns horizontal pointer drags into role-switch and sliding callbacks. SetBeginDrag records a
 * starting X, then SetDrag and SetDraging compare the current X against a 100-pixel threshold. The
 * latest drag delta is published through the static offset field. Separately, a mouse-button
 * release anywhere spawns a tap effect from the UI pool at the pointer.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using CamControl;

public class SlideEventTrigger : MonoBehaviour {

    /// <summary>
    /// These fire for a full swipe: a rightward offset of 100 or more calls BtnLeft, and a leftward
    /// one of 100 or more calls BtnRight. setMoveAction supplies both.
    /// </summary>
    Action BtnLeft;
    Action BtnRight;
    Action LeftMoving;
    Action RightMoving;
    Action BackToMiddle;
    Action BtnClick;

    /// <summary>
    /// On desktop this allows at most one BtnLeft or BtnRight per drag. It is set on begin drag,
    /// after SetDrag and on disable, and cleared once a switch fires.
    /// </summary>
    bool isChangeRole;

    /// <summary>
    /// Holds the pointer X that drag offsets are measured from. On Android it is moved to the
    /// current touch on every drag update; on desktop it stays at the drag start.
    /// </summary>
    float LastMousePositionX;
    /// <summary>
    /// Holds the desktop pointer X from the previous SetDraging call; it is used only for the
    /// static per-frame offset.
    /// </summary>
    float LastFrameMousePositionX;
    /// <summary>
    /// The local offset variables in the drag methods shadow this field, so writes to it go through
    /// the class name.
    /// </summary>
    public static float offset;


    public void setMoveAction(Action btnleft, Action btnright)
    {
        BtnLeft = btnleft;
        BtnRight = btnright;
    }
    public void SetBeginDrag()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.touchCount == 1)
            {
                // Android tracks only LastMousePositionX; LastFrameMousePositionX and isChangeRole
                // are set on desktop only.
                LastMousePositionX = Input.GetTouch(0).position.x;
            }
        } else
        {
            LastMousePositionX = Input.mousePosition.x;
            LastFrameMousePositionX = Input.mousePosition.x;
            isChangeRole = true;
        }
    }
    /// <summary>
    /// On Android, a move of 100 or more right fires BtnLeft and 100 or more left fires BtnRight.
    /// Anything smaller, including 0, calls BackToMiddle: 40 px right returns to middle, while 120
    /// px fires BtnLeft. On desktop, only a total distance under 100 from the drag start returns to
    /// the middle.
    /// </summary>
    public void SetDrag()
    {
        float offset = 0;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.touchCount == 1)
            {
                offset = Input.GetTouch(0).position.x - LastMousePositionX;
                if (offset >= 100f)
                {
                    BtnLeft();
                } else if (offset <= -100f)
                {
                    BtnRight();
                } else if (offset < 100f && offset > 0)
                {
                    BackToMiddle();
                }
                else if (offset > -100f && offset<=0)
                {
                    BackToMiddle();
                }
                LastMousePositionX = Input.GetTouch(0).position.x;
            }
        } else
        {
            offset = Input.mousePosition.x - LastMousePositionX;
            if (offset < 100f && offset > -100f)
            {
                BackToMiddle();
            }
        }

        // Re-arms the desktop one-switch guard for the next drag.
        isChangeRole = true;
    }


    /// <summary>
    /// Uses the same 100-pixel bands as SetDrag while the drag is under way, but small moves call
    /// LeftMoving or RightMoving instead, and an offset of exactly 0 calls nothing.
    /// </summary>
    public void SetDraging()
    {

        float offset = 0;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.touchCount == 1)
            {

                offset = Input.GetTouch(0).position.x - LastMousePositionX;
                SlideEventTrigger.offset = Input.GetTouch(0).position.x - LastMousePositionX;
                if (offset >= 100f)
                {
                    BtnLeft();
                } else if (offset < 100f && offset > 0)
                {
                    LeftMoving();
                } else if (offset > -100f && offset < 0)
                {
                    RightMoving();
                }
                else if (offset <= -100f)
                {
                    BtnRight();
                }



                // Rebasing makes the Android offset a per-update delta, so a switch fires only
                // when a single update sees 100 pixels of movement.
                LastMousePositionX = Input.GetTouch(0).position.x;

            }
        } else
        {
            // The desktop offset is measured from the unrebased drag start, so every update past
            // 100 pixels would match; isChangeRole limits that to one switch.
            offset = Input.mousePosition.x - LastMousePositionX;
            // The shared offset is the per-frame delta, because LastFrameMousePositionX is rebased
            // each update.
            SlideEventTrigger.offset = Input.mousePosition.x - LastFrameMousePositionX;
            if (offset >= 100f && isChangeRole)
            {
                BtnLeft();
                isChangeRole = false;
            }
            else if (offset < 100f && offset > 0)
            {
                // Small rightward desktop moves go to the camera controller's left-moving call
                // rather than the LeftMoving callback.
                CameraController.instance.SetPlayerLeftMoving();
            }
            else if (offset > -100f && offset < 0)
            {
                RightMoving();
            }
            else if (offset <= -100f && isChangeRole)
            {
                BtnRight();
                isChangeRole = false;
            }

            LastFrameMousePositionX = Input.mousePosition.x;
        }
    }

    /// <summary>
    /// BtnClick runs only if it has been set.
    /// </summary>
    public void PointClick(BaseEventData baseEventData)
    {
        if (BtnClick != null)  {
            BtnClick();
        }

    }
    /// <summary>
    /// Spawns tapJoyObj from the UI pool at the pointer converted to UI-camera world space. The
    /// desktop path forces z to 0, while the Android path keeps the converted z.
    /// </summary>
    public void TapJoy()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.touchCount == 1)
            {
                Data.self.uiPool.SetSpawn(UiMgr.self.tapJoyObj, UiMgr.self.UICamera.ScreenToWorldPoint(Input.GetTouch(0).position), Quaternion.identity, null, true);
            }
        } else
        {
            Vector3 v3 = UiMgr.self.UICamera.ScreenToWorldPoint(Input.mousePosition);
            Vector3 tempv3 = new Vector3(v3.x, v3.y, 0);
            Data.self.uiPool.SetSpawn(UiMgr.self.tapJoyObj, tempv3, Quaternion.identity, null, true);
        }
    }
    /// <summary>
    /// Re-arms the switch guard so that a drag cut short by disabling does not block the next one.
    /// </summary>
    void OnDisable()
    {
        isChangeRole = true;
    }

    void Update () {
       
        // This fires on any left-button release, not only over this object; by default Unity also
        // reports a single touch as mouse button 0.
        if (Input.GetMouseButtonUp(0))
        {
            TapJoy();
        }
    }
}
