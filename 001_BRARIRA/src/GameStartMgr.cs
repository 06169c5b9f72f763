/*
 * Runs the pre-race intro. Init removes the NPC matching the player's chosen role and shifts the
 * others into the first slots. StartLogic locks player control and runs a timed coroutine that
 * starts the NPCs, releases the owl, sets everyone running, then moves the NPC camera onto the
 * main camera's pose before the manager removes itself.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameStartMgr : MonoBehaviour
{
    public static GameStartMgr _instance;
    public List<NPCPlayer> _npcPlayers;
    public GameObject _NpcCamera;
    public Owl _owl;
    List<Vector3> _NPCPositions = new List<Vector3>();
	void Awake () 
    {
        _instance = this;
	}
	
	void Start () 
    {
        // Keeps the NPC camera animation from playing until Logic enables it.
        _NpcCamera.GetComponent<Animator>().enabled = false;
	}

    public void Init()
    {
        // Needs at least three NPCs; all three spots are recorded before one is removed.
        for (int i = 0; i < 3; i++)
        {
            _NPCPositions.Add(_npcPlayers[i].transform.position);
        }

        int curselectplayer = Player.self._roleKind;

        _npcPlayers[curselectplayer].gameObject.SetActive(false);
        // Example: with _roleKind 1, NPCs 0 and 2 remain and move to the spots of 0 and 1.
        _npcPlayers.RemoveAt(curselectplayer);
        for (int i = 0; i < _npcPlayers.Count; i++)
        {
            _npcPlayers[i].transform.position = _NPCPositions[i];
        }
    }
    void PutNpcCameraToMainCamera()
    {
        _NpcCamera.transform.rotation = CameraMove.self.transform.rotation;
        // The rotation snaps at once while the position tweens over one second, matching the
        // following one-second wait.
        _NpcCamera.transform.DOMove(CameraMove.self.transform.position,1);
    }
    IEnumerator Logic()
    {
        _NpcCamera.GetComponent<Animator>().enabled = true;

        Player.self.SetIdleState();

        for (int i = 0; i < _npcPlayers.Count; i++)
        {
            _npcPlayers[i].SetStart();
        }
        yield return new WaitForSeconds(3);
        
        _owl.SetRun();
        yield return new WaitForSeconds(1);

        for (int i = 0; i < _npcPlayers.Count; i++)
        {
            _npcPlayers[i].SetRun();
        }
        yield return new WaitForSeconds(1);
        _NpcCamera.GetComponent<Animator>().enabled = false;
        PutNpcCameraToMainCamera();

        yield return new WaitForSeconds(1);
        // Deactivating triggers OnDisable, which clears _instance and destroys this object.
        gameObject.SetActive(false);
        Player.self.SetGameStartRapidly();
    }
    void OnDisable()
    {
        _instance = null;
        Destroy(gameObject);
    }
    public void StartLogic()
    {
        Player.self.curIsDisControl = true;
        StartCoroutine(Logic());
    }
}
