/*
 * Recycles a list of road segments into an endless strip and spawns a boss copy as its own child.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossRoad : MonoBehaviour {
    public List<Transform> _roads;

    bool _isFrist;

    public Boss1 _boss;

    public void ChangeRoadPosition()
    {
        if (!_isFrist)
        {
            _isFrist = true;
            return;
        }
        // The first call only arms the flag. After that, the front segment jumps one spacing past
        // the last one and is rotated to the end of the list. For example, segments at z 0, 10 and
        // 20 move the first to 20 + 10 - 0 = 30. The list needs at least two entries.
        _roads[0].position = _roads[_roads.Count - 1].position + _roads[1].position - _roads[0].position;
        _roads.Add(_roads[0]);
        _roads.RemoveAt(0);
    }

    public void ShowBoss()
    {
        GameObject boss = Instantiate( _boss.gameObject);
        boss.transform.parent = transform;
    }
}
