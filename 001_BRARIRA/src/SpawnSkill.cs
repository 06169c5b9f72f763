/*
 * Runs a player skill while enabled: it moves and rotates the parent Biont through timed steps,
 * toggles the camera blackout, and spawns pooled objects at once or after a delay. Each timeline
 * keeps its own countdown, advanced every Update by TimeMgr.deltaTime, and OnEnable resets them so
 * each activation replays the skill. The object deactivates itself once FireTime has elapsed and
 * the move, rotate and camera timelines have finished.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class SpawnSkill : PlayerSkill {
	private Transform thisTF;
	private Rigidbody playerRigidbody;
	[System.Serializable]
	public class Spawn
	{
		public GameObject[] Objs;
		public float delayTime;
		[NonSerialized]
		public float curDelayTime;
		public bool isOnGround;
		public Vector3 addPointLocalV3;
		public bool isChangeRotate;
	}
	public Spawn[] spawns;
	[System.Serializable]
	public class Move
	{
		public Vector3 addLocalV3;
		public float duration;
		public bool isLoopYoyo;
		public float nextInterval;
	}
	public Move[] moves;
	private Tweener moveTweener;
	private Vector3 lastConfirmLocalV3;
	private int curMoveI;
	private float curMoveInterval;
	private bool isMoved = false;
	[System.Serializable]
	public class Rotate
	{
		public Vector3 localRotateV3;
		public bool isToInitRotate;
		public float nextInterval;
	}
	public Rotate[] rotates;
	private Vector3 initLocalRotateV3;
	private int curRotateI;
	private float curRotateInterval;
	private bool isRotated = false;
	[System.Serializable]
	public class BlackCamera
	{
		public bool isShow;
		public float nextInterval;
	}
	public BlackCamera[] blackCameras;
	private int curBlackCameraI;
	private float curBlackCameraInterval;
	private bool isBlackCameraed;
	
	void Awake()
	{
		thisTF = transform;
		biont = GetComponentInParent<Biont>();
		// If the Biont's object has no Rigidbody, playerRigidbody is null and gravity switching is
		// skipped.
		playerRigidbody = biont.GetComponent<Rigidbody>();
	}
	
	void OnEnable()
	{
		curMoveInterval = 0;
		curMoveI = 0;
		
		curRotateInterval = 0;
		curRotateI = 0;
		
		curBlackCameraI = 0;
		curBlackCameraInterval = 0;
		
		isMoved = false;
		isRotated = false;
		isBlackCameraed = false;
		
		curFireTime = FireTime;
		
		for(int i = 0; i < spawns.Length; i++)
		{
			// Spawns with a positive delay are counted down in SetCheckDelaySpawn; the rest fire
			// here, during OnEnable.
			if(spawns[i].delayTime > 0)
			{
				spawns[i].curDelayTime = spawns[i].delayTime;
			}
			else
			{
				SetSpawn(spawns, i);
			}
		}
	}
	
	void OnDisable()
	{
		// A yoyo move loops until killed, so it ends with the skill.
		moveTweener.Kill();
	}
	
	void Update()
	{
		SetCheckMove();
		SetCheckRotate();
		SetCheckBlackCamera();
		SetCheckDelaySpawn();
		SetCheckSkilled();
	}
	
	//**逻辑函式
	
	void SetCheckMove()
	{
		if(isMoved)
			return;
		
		curMoveInterval -= TimeMgr.deltaTime;
		if(curMoveInterval <= 0)
		{
			if(curMoveI < moves.Length)
			{
				if(playerRigidbody != null)
				{
					// Gravity is off from the first move and back on at the last; with a single move
					// it is back on once that move is over.
					if(curMoveI == 0)
						playerRigidbody.useGravity = false;
					else if(curMoveI == moves.Length - 1)
						playerRigidbody.useGravity = true;
				}
				
				// The end point is measured from the position captured at this step, except right
				// after a yoyo step, which keeps the earlier base so the move isn't offset by
				// wherever the oscillation stood.
				if(curMoveI == 0 || !moves[curMoveI-1].isLoopYoyo)
					lastConfirmLocalV3 = biont.myTF.localPosition;
				moveTweener.Kill();
				moveTweener = biont.myTF.DOLocalMove(lastConfirmLocalV3 + moves[curMoveI].addLocalV3, moves[curMoveI].duration);
				if(moves[curMoveI].isLoopYoyo)
					moveTweener.SetLoops(-1, LoopType.Yoyo);
				
				curMoveInterval = moves[curMoveI].nextInterval;
				curMoveI++;
			}
			else
			{
				// Finishing happens on the tick after the last step's nextInterval runs out, so an
				// empty list finishes on the first Update.
				isMoved = true;
				if(playerRigidbody != null && moves.Length == 1)
					playerRigidbody.useGravity = true;
			}
		}
	}
	
	void SetCheckRotate()
	{
		if(isRotated)
			return;
		
		curRotateInterval -= TimeMgr.deltaTime;
		if(curRotateInterval <= 0)
		{
			if(curRotateI < rotates.Length)
			{
				// Angles from the first step are kept for later isToInitRotate steps; rotations
				// are set instantly, not tweened.
				if(curRotateI == 0)
					initLocalRotateV3 = biont.myTF.localEulerAngles;
				
				if(rotates[curRotateI].isToInitRotate)
				{
					biont.myTF.localEulerAngles = initLocalRotateV3;
				}
				else
				{
					biont.myTF.localEulerAngles = rotates[curRotateI].localRotateV3;
				}
				
				curRotateInterval = rotates[curRotateI].nextInterval;
				curRotateI++;
			}
			else
			{
				isRotated = true;
			}
		}
	}
	
	void SetCheckBlackCamera()
	{
		if(isBlackCameraed)
			return;
		
		curBlackCameraInterval -= TimeMgr.deltaTime;
		if(curBlackCameraInterval <= 0)
		{
			if(curBlackCameraI < blackCameras.Length)
			{
				// Each entry switches the CameraMove on the main camera using isShow, then waits
				// nextInterval.
				Camera.main.GetComponent<CameraMove>().skillCameraOpen(blackCameras[curBlackCameraI].isShow);
				
				curBlackCameraInterval = blackCameras[curBlackCameraI].nextInterval;
				curBlackCameraI++;
			}
			else
			{
				isBlackCameraed = true;
			}
		}
	}
	
	void SetCheckDelaySpawn()
	{
		for(int i = 0; i < spawns.Length; i++)
		{
			// Only positive counters tick, so each delayed spawn fires once per enable.
			if(spawns[i].curDelayTime > 0)
			{
				spawns[i].curDelayTime -= TimeMgr.deltaTime;
				if(spawns[i].curDelayTime <= 0)
				{
					SetSpawn(spawns, i);
				}
			}
		}
	}
	
	/// <summary>
	/// Delayed spawns don't hold this back; any still pending when the object deactivates are reset
	/// by the next OnEnable.
	/// </summary>
	void SetCheckSkilled()
	{
		curFireTime -= TimeMgr.deltaTime;
		if(curFireTime <= 0 && isMoved && isRotated && isBlackCameraed)//curFireTime为真时偏移其实一样出了
		{
			gameObject.SetActive(false);
		}
	}
	
	//**函式
	
	void SetSpawn(Spawn[] spawns, int index)
	{
		// Starts at the Biont and snaps to scene ground up to 5 units below if found. It then adds
		// addPointLocalV3, rotated by the Biont and scaled by this object's lossyScale.x; for
		// example, offset (0,0,2) at scale 1.5 lands 3 units ahead.
		Vector3 point = biont.myTF.position;
		
		if(spawns[index].isOnGround && Physics.Raycast(biont.myTF.position, -Vector3.up, 5, Data.self.sceneLayerMask))//从这儿往下有碰撞物
		{
			RaycastHit hit;
			Physics.Raycast(biont.myTF.position, -Vector3.up, out hit, 5, Data.self.sceneLayerMask);//发射射线
			point = hit.point;
		}
		
		point += biont.myTF.TransformDirection(spawns[index].addPointLocalV3 * thisTF.lossyScale.x);
		
		for(int j = 0; j < spawns[index].Objs.Length; j++)
		{
			// Every object in Objs spawns at the same point, facing the Biont's world rotation or
			// with no rotation.
			Data.self.objectPool.SetSpawn(spawns[index].Objs[j], point, spawns[index].isChangeRotate?Quaternion.Euler(biont.myTF.eulerAngles) : Quaternion.identity);
		}
	}
}//class
