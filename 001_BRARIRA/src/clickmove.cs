/*
 * Runs a horizontal 3D carousel of role or pet models that the player drags with the mouse. The
 * parent of the listed transforms is moved while the button is held, and the list is rotated so
 * items wrap from one end to the other. On release or on a selection call, Move eases the parent
 * each frame until the chosen item sits at _center. It then writes that item's index into
 * PlayerDataMgr or PetDataMgr and shows its UI. _targets, _roleIndex, _moveType and _needCenter
 * are the shared state linking the selection calls, the mouse coroutines and Move.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
public class clickmove : MonoBehaviour
{
    /// <summary>
    /// Controls how GetMoveIndex picks the item to center: AUTO_MOVE takes the nearest one, and the
    /// other types look it up by _roleIndex. NEXT and PRE step that index once and then fall back
    /// to NONE.
    /// </summary>
    public enum MOVE_TYPE { NONE, AUTO_MOVE, MANUAL_MOVE, MANUAL_MOVE_NEXT, MANUAL_MOVE_PRE }
    private GameObject _target;//目标对象
    public GameObject _center;//中心点
    public List<Transform> _roles = new List<Transform>();
    public List<Transform> _pets = new List<Transform>();
    /// <summary>
    /// Assigned by reference to _roles or _pets, so the wrap-around reordering here also reorders
    /// that list.
    /// </summary>
    List<Transform> _targets = new List<Transform>();
    public Camera _camera;
    public bool _isPet;
    /// <summary>
    /// Spacing between neighbouring items along x.
    /// </summary>
    public float _offectY = 4.7f;
    /// <summary>
    /// While true, Move keeps easing the carousel toward the chosen item every frame.
    /// </summary>
    bool _needCenter = false;
    MOVE_TYPE _moveType = MOVE_TYPE.AUTO_MOVE;
    /// <summary>
    /// Holds a RoleMsg._index value, not a list position.
    /// </summary>
    int _roleIndex = 0;

    public static clickmove _instance;

    public int availablePlayerIndex;
    public int availablePetIndex;

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// ChangeToRoles repeats the selection after the roles are laid out and _target is set.
    /// </summary>
    private void OnEnable()
    {
        ChangeToRoleWithIndex(PlayerDataMgr.instance.curPlayerId, MOVE_TYPE.MANUAL_MOVE);
        ChangeToRoles();
    }

    /// <summary>
    /// Example: with spacing 4.7, three items are placed at local x 0, 4.7 and 9.4 in their current
    /// list order.
    /// </summary>
    void InitPosition()
    {
        for (int i = 0; i < _targets.Count; i++)
        {
            _targets[i].localPosition = new Vector3(i * _offectY, 0, 0);
        }
    }


    void Update()
    {
        Move();//移动
    }

    /// <summary>
    /// Unity runs this as a coroutine on this object's collider. offset keeps the grab point under
    /// the cursor, every model is set idle, and then the parent follows the mouse once per fixed
    /// update until the left button is released.
    /// </summary>
    IEnumerator OnMouseDown()
    {
        //如果按下左键
        _needCenter = false;
        Vector3 ScreenSpace = _camera.WorldToScreenPoint(_target.transform.position);
        Vector3 offset = _target.transform.position - _camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, ScreenSpace.z));
        for (int i = 0; i < _targets.Count; i++)
        {
            RoleMsg msg = _targets[i].GetComponent<RoleMsg>();
            if (msg)
            {
                if (!msg._isPet)
                {
                    if (msg._npcPlayer)
                    {
                        msg._npcPlayer.SetIdle();
                    }
                }
                else
                {
                    if (msg._pet)
                    {
                        msg._pet.SetIdle();
                    }
                }
            }
        }
        while (Input.GetMouseButton(0))
        {
            Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, ScreenSpace.z);
            Vector3 CurPosition = _camera.ScreenToWorldPoint(curScreenSpace) + offset;
            // The y position is pinned to this object's height, so dragging changes only x and z.
            CurPosition = new Vector3(CurPosition.x, transform.position.y, CurPosition.z);
            _target.transform.position = CurPosition;
            // If the first item has crossed right of center, the last item is moved to one spacing
            // left of it. Example: first at x 0.2 with center 0 and spacing 4.7 puts the last at
            // -4.5.
            if (_targets[0].position.x - _center.transform.position.x > 0)
            {
                Transform tempObj = _targets[_targets.Count - 1];
                tempObj.position = new Vector3(_targets[0].position.x - _offectY, tempObj.position.y, tempObj.position.z);
                _targets.RemoveAt(_targets.Count - 1);
                _targets.Insert(0, tempObj);
            }
            // Mirror case: the first item is moved one spacing past the last, so items keep
            // filling both sides.
            if (_targets[_targets.Count - 1].position.x - _center.transform.position.x < 0)
            {
                Transform tempObj = _targets[0];
                tempObj.position = new Vector3(_targets[_targets.Count - 1].position.x + _offectY, tempObj.position.y, tempObj.position.z);
                _targets.RemoveAt(0);
                _targets.Add(tempObj);
            }
            yield return new WaitForFixedUpdate();
        }
    }
    IEnumerator OnMouseUp()
    {
        // Switching to AUTO_MOVE makes Move snap to whichever item ended nearest the center.
        _needCenter = true;
        _moveType = MOVE_TYPE.AUTO_MOVE;
        yield return new WaitForFixedUpdate();
    }

    void Move()
    {
        // tempX is the parent x that puts the chosen item exactly on center. Lerp by deltaTime*10
        // closes about a sixth of the gap per frame at 60 fps, and finishing inside 0.1 units
        // records the selection.
        if (_needCenter)
        {
            int rightIndex = GetMoveIndex(_roleIndex);
            float tempX = _center.transform.position.x - _targets[rightIndex].transform.position.x + _target.transform.position.x;
            var tempPos = _target.transform.position;
            tempPos.x = Mathf.Lerp(_target.transform.position.x, tempX, Time.deltaTime * 10f);
            _target.transform.position = tempPos;
            if (Mathf.Abs(_targets[rightIndex].transform.position.x - _center.transform.position.x) <= 0.1f)
            {
                RoleMsg msg = _targets[rightIndex].GetComponent<RoleMsg>();
                if (msg)
                {
                    if (!msg._isPet)
                    {
                        PlayerDataMgr.instance.curPlayerId = msg._index;
                        if (msg._npcPlayer)
                        {
                            msg._npcPlayer.SetUIShow();
                        }
                    }
                    else
                    {
                        PetDataMgr.instance.curPetId = msg._index;
                        if (msg._pet)
                        {
                            msg._pet.SetUIShow();
                        }
                    }
                }

                _needCenter = false;
            }
        }
    }

    /// <summary>
    /// This is called on every frame while centering, so NEXT and PRE step _roleIndex once and then
    /// switch to NONE, which then looks up the same index.
    /// </summary>
    int GetMoveIndex(int roleIndex)
    {
        int tempIndex = 0;
        switch (_moveType)
        {
            case MOVE_TYPE.AUTO_MOVE:
                float leastDis = Vector3.Distance(_targets[0].transform.position, _center.transform.position);
                for (int i = 0; i < _targets.Count; i++)
                {
                    float curDis = Vector3.Distance(_targets[i].transform.position, _center.transform.position);
                    // Using >= lets ties go to the later list position.
                    if (leastDis >= curDis)
                    {
                        leastDis = curDis;
                        tempIndex = i;
                    }
                }
                break;
            case MOVE_TYPE.MANUAL_MOVE_NEXT:
                _roleIndex++;
                if (_roleIndex >= _targets.Count)
                {
                    _roleIndex = 0;
                }
                PlayerDataMgr.instance.curPlayerId = _roleIndex;
                tempIndex = GetIndexWiteRoleIndex(_roleIndex);
                // When the chosen item is last in the list, the first item is moved to its right
                // so it has a neighbour after centering.
                if (tempIndex >= _targets.Count - 1)
                {
                    Transform tempObj = _targets[0];
                    tempObj.position = new Vector3(_targets[_targets.Count - 1].position.x + _offectY, tempObj.position.y, tempObj.position.z);
                    _targets.RemoveAt(0);
                    _targets.Add(tempObj);
                }
                _moveType = MOVE_TYPE.NONE;
                break;
            case MOVE_TYPE.MANUAL_MOVE_PRE:
                _roleIndex--;
                if (_roleIndex < 0)
                {
                    _roleIndex = _targets.Count - 1;
                }
                PlayerDataMgr.instance.curPlayerId = _roleIndex;
                tempIndex = GetIndexWiteRoleIndex(_roleIndex);

                // Mirror case for the first position: the last item is moved to its left.
                if (tempIndex <= 0)
                {
                    Transform tempObj = _targets[_targets.Count - 1];
                    tempObj.position = new Vector3(_targets[0].position.x - _offectY, tempObj.position.y, tempObj.position.z);
                    _targets.RemoveAt(_targets.Count - 1);
                    _targets.Insert(0, tempObj);
                }
                _moveType = MOVE_TYPE.NONE;
                break;
            case MOVE_TYPE.MANUAL_MOVE:
                tempIndex = GetIndexWiteRoleIndex(roleIndex);
                break;
            case MOVE_TYPE.NONE:
                tempIndex = GetIndexWiteRoleIndex(roleIndex);
                break;
        }
        return tempIndex;
    }

    /// <summary>
    /// Only MANUAL_MOVE overwrites _roleIndex; the other types keep it so GetMoveIndex can step
    /// from it. The stored id is written before the availability check, which reads it.
    /// </summary>
    public void ChangeToRoleWithIndex(int index, MOVE_TYPE moveType = MOVE_TYPE.MANUAL_MOVE)
    {
        _moveType = moveType;
        _needCenter = true;
        if (_moveType == MOVE_TYPE.MANUAL_MOVE)
        {
            _roleIndex = index;
        }


        if (!_isPet)
        {
            PlayerDataMgr.instance.curPlayerId = _roleIndex;
            CheckPlayerIndexAvailable(_roleIndex);

        }
        else
        {
            PetDataMgr.instance.curPetId = _roleIndex;
            CheckPetsIndexAvailable(_roleIndex);
        }

    }

    /// <summary>
    /// Returns list position 0 when no RoleMsg has the requested index.
    /// </summary>
    int GetIndexWiteRoleIndex(int roleIndex)
    {
        int tempIndex = 0;
        for (int i = 0; i < _targets.Count; i++)
        {
            RoleMsg msg = _targets[i].GetComponent<RoleMsg>();
            if (msg)
            {
                if (msg._index == roleIndex)
                {

                    tempIndex = i;
                    break;
                }
            }
        }
        return tempIndex;
    }

    public void SetToucheEnable(bool enable)
    {
        // The BoxCollider is what receives OnMouseDown and OnMouseUp, so disabling it stops
        // dragging.
        GetComponent<BoxCollider>().enabled = enable;
    }

    public void ChangeToPets()
    {
        _targets = _pets;
        // The parent of the first item is what gets dragged and eased.
        _target = _pets[0].parent.gameObject;
        _isPet = true;
        _pets[0].parent.gameObject.SetActive(true);
        _roles[0].parent.gameObject.SetActive(false);
        InitPosition();
        Debug.Log("ChangeToPets");
        ChangeToRoleWithIndex(PetDataMgr.instance.curPetId);
    }

    public void ChangeToRoles()
    {
        _targets = _roles;
        _target = _roles[0].parent.gameObject;
        _isPet = false;
        _pets[0].parent.gameObject.SetActive(false);
        _roles[0].parent.gameObject.SetActive(true);
        InitPosition();
        Debug.Log("ChangeToRoles");
        ChangeToRoleWithIndex(PlayerDataMgr.instance.curPlayerId);
    }

    public void CheckPlayerIndexAvailable(int index)
    {
        // availablePlayerIndex changes only on this guide case or when the player's item count is
        // nonzero; otherwise it keeps its previous value. The lookup uses curPlayerId, which
        // ChangeToRoleWithIndex has just set to the same value as index.
        if (GuideMgr.Instance._curentGuideStage == 1 && PlayerDataMgr.instance.allPlayerProperties[PlayerDataMgr.instance.curPlayerId].playerId == GuideMgr.Instance._oneceTimePlayerId)
        {
            availablePlayerIndex = GuideMgr.Instance._oneceTimePlayerId;
            return;
        }

        var tempId = PlayerDataMgr.instance.allPlayerProperties[PlayerDataMgr.instance.curPlayerId].itemId;

        if (LItemManager.Instance.GetItem(tempId).Count == 0)
        {
        }
        else
        {
            availablePlayerIndex = index;
        }
    }
    public void CheckPetsIndexAvailable(int index)
    {

        // Because && binds tighter than ||, guidePass alone is enough to take this branch.
        if (PetDataMgr.instance.GetCurPetData().petId == GuideMgr.Instance._oneceTimePetId &&
            GuideMgr.Instance._curentGuideStage == GuideStage.NONE &&
            Data.self.build.isNeedGuide || Data.self.guidePass)
        {
            availablePetIndex = GuideMgr.Instance._oneceTimePetId;
            return;
        }

        var tempId = PetDataMgr.instance.allPetProperties[PetDataMgr.instance.curPetId].itemId;

        // Counts owned pets by reading allPetProperties at positions 0 to _pets.Count - 1; when
        // none are owned, the result is -1.
        int count = 0;
        for (int i = 0; i < _pets.Count; i++)
        {
            var id = PetDataMgr.instance.allPetProperties[i].itemId;
            if (LItemManager.Instance.GetItem(id).Count == 0)
            {
                continue;
            }
            count++;
        }
        if (count <= 0)
        {
            availablePetIndex = -1;
        }

        // A current pet with a zero item count leaves availablePetIndex unchanged.
        if (LItemManager.Instance.GetItem(tempId).Count == 0)
        {
            return;
        }

        availablePetIndex = index;
    }
}
