/*
 * Draws run progress on a horizontal UI bar. On enable it finds the map's start point, its end
 * point and each attack point, and maps their z distance from the start onto the x span between
 * UIStartPoint and UIEndPoint. It places one AttackRoom marker per attack point, and each frame in
 * Normal mode it moves the player marker by the same ratio. The markers are destroyed on disable
 * and rebuilt on the next enable.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerRunProgress : MonoBehaviour {

    [System.NonSerialized]
    public Transform MapStartPointTF;  //MAP移动起点坐标
    Transform MapEndPointTF;    //MAP移动终点坐标
    public List<Transform> MapAttackPointTFs = new List<Transform>();  //MAP移动攻击点坐标
    List<GameObject> attackRoomObjs = new List<GameObject>();
    public RectTransform UIStartPoint;
    public RectTransform UIEndPoint;
    public GameObject AttackRoom;
    public RectTransform PlayerSelf;
    public Transform AttackRoomParent;

    bool isMove;
    float MapDistance;
    float UIDistance;  

    void OnEnable()
    {
        CreatAttackRoom();
    }

    void CreatAttackRoom()
    {
        PlayerSelf.localPosition = UIStartPoint.localPosition;
        MapStartPointTF = GameObject.Find("StartPoint").transform;
        // Both lists are cleared so that a re-enable rebuilds the markers instead of adding to the
        // previous set.
        MapAttackPointTFs.Clear();
        attackRoomObjs.Clear();
        GameObject attsObj = GameObject.Find("AttackModes");
        Transform atts = attsObj != null ? attsObj.transform : null;
        if (atts != null)
        {
            for (int i = 0; i < atts.childCount; i++)
            {
                MapAttackPointTFs.Add(atts.GetChild(i).FindChild("ModePoint"));
            }
        }
        if (Data.self.isBossChapter)
        {
            // In a boss chapter the last attack point is the finish, so at least one attack point
            // must be found there.
            MapEndPointTF = MapAttackPointTFs[MapAttackPointTFs.Count - 1];
        }
        else
        {
            MapEndPointTF = GameObject.Find("WinPoint").transform;
        }      
       
        MapDistance = Mathf.Abs(MapEndPointTF.position.z - MapStartPointTF.position.z);
        UIDistance = Mathf.Abs(UIEndPoint.localPosition.x - UIStartPoint.localPosition.x);

        if (MapAttackPointTFs.Count > 0)
        {
            for (int i = 0; i < MapAttackPointTFs.Count; i++)
            {
                // For example, start z 0, end z 100 and attack point z 25 give 0.25. With UI x
                // running from -300 to 300, the marker sits at -300 + 0.25 × 600 = -150.
                float pointProgress = Mathf.Abs(MapAttackPointTFs[i].position.z - MapStartPointTF.position.z) / MapDistance;
                float tempX = UIStartPoint.localPosition.x + pointProgress * UIDistance;
                GameObject go = (GameObject)Instantiate(AttackRoom, new Vector3(tempX, 0, 0), Quaternion.identity);
                attackRoomObjs.Add(go);
                go.transform.SetParent(AttackRoomParent, false);
                // Inserting each marker at the player marker's sibling index pushes the player one
                // place later, so the player draws over every marker.
                go.transform.SetSiblingIndex(PlayerSelf.transform.GetSiblingIndex());
                go.transform.localPosition = new Vector3(tempX, 0f, 0f);
            }
        }
    }

	void Update ()
    {
        if (Player.self==null)
        {
            return;
        }
        if (Data.self.curGameMode == GameMode.Normal)
        {
            isMove = true;
        }
        else
        {
            isMove = false;
        }       
        if (isMove)
        {
            // Once the player is past the end distance, the player marker stays where it last was.
            if (Mathf.Abs(Player.self.myTF.position.z - MapStartPointTF.position.z)> MapDistance)
            {
                return;
            }
            float progress = Mathf.Abs(Player.self.transform.position.z - MapStartPointTF.position.z) / MapDistance;
            PlayerSelf.localPosition = new Vector3(UIStartPoint.localPosition.x + progress * UIDistance, 0, 0);
        }
        
	}


    void OnDisable()
    {
        for(int i=0;i<attackRoomObjs.Count;i++)
        {
            Destroy(attackRoomObjs[i]);
        }
    }
    
}
