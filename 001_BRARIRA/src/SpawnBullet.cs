/*
 * Spawns pooled objects in a sequence of steps, each firing loopNum + 1 times with delayTime
 * before every firing. Each firing places spawnNum random prefabs at the transform, optionally
 * snapped to the ground below, then shifted, scattered and rotated as the step sets. After the
 * last step the object is recycled or hidden according to autoDestroyMode.
 */
using UnityEngine;

public class SpawnBullet : MonoBehaviour {
	private Transform myTF;
	[System.Serializable]
	public class Step
	{
		public GameObject[] randomSpawnObjs;
		public int loopNum;
		public float delayTime;
		public int spawnNum;
		public bool isOnGround;
		public Space addPositionSpace;
		public Vector3 addPositionV3;
		public Space rotationSpace;
		public Vector3 rotationV3;
		public bool isChangeLocalScale;
		[KV.EditorTool.VisibilityWithBool("isChangeLocalScale", true)]
		public float changeLocalScaleMultiple;
		public Vector3 spawnRadiusV3;
		public float AddPointForward;//增加点的"前方"
	}
	public Step[] steps;
	private float curDelayTime;
	private int curStepI;
	private int curStepLoopNum;
	private bool isStarted;
	public AutoDestroyMode autoDestroyMode;
	
	void Awake()
	{
		myTF = transform;
	}

	void OnEnable ()
	{
		// OnEnable runs before Start on first activation, so the first reset happens in Start and
		// later re-enables reset here.
		if(isStarted)
			SetInit();
	}
	
	void Start()
	{
		isStarted = true;
		SetInit();
	}
	
	void SetInit()
	{
		curStepI = 0;
		// With no steps, curDelayTime keeps a past value, so Update goes straight to the
		// auto-destroy branch.
		if(steps.Length > 0)
		{
			curDelayTime = steps[0].delayTime + TimeMgr.time;
			curStepLoopNum = 0;
		}
	}
	
	void Update () {
		if(curDelayTime <= TimeMgr.time)
		{
			if(curStepI < steps.Length)
			{
				Quaternion qua = Quaternion.Euler(steps[curStepI].rotationV3);
				// Self space applies rotationV3 on top of this transform's rotation; World space
				// uses it as the absolute rotation.
				if(steps[curStepI].rotationSpace == Space.Self)
					qua = myTF.rotation * qua;

				Vector3 point = myTF.position;
				// Snapping only hits scene geometry within 5 units straight down; otherwise the
				// point stays at this transform.
				if(steps[curStepI].isOnGround && Physics.Raycast(myTF.position, -Vector3.up, 5, Data.self.sceneLayerMask))//从这儿往下有碰撞物
				{
					RaycastHit hit;
					Physics.Raycast(myTF.position, -Vector3.up, out hit, 5, Data.self.sceneLayerMask);//发射射线
					point = hit.point;
				}
				if(steps[curStepI].addPositionV3 != Vector3.zero)
				{
					if(steps[curStepI].addPositionSpace == Space.World)
					{
						point += steps[curStepI].addPositionV3;
					}
					else
					{
						point += myTF.TransformDirection(steps[curStepI].addPositionV3);
					}
				}
				
				for(int i = 0; i < steps[curStepI].spawnNum; i++)
				{
					Vector3 tempPointV3 = point;
					// Each axis with a positive radius gets its own uniform offset in [-r, r] for
					// every spawned object.
					if(steps[curStepI].spawnRadiusV3.x > 0)
						tempPointV3.x += Random.Range(-steps[curStepI].spawnRadiusV3.x, steps[curStepI].spawnRadiusV3.x);
					if(steps[curStepI].spawnRadiusV3.y > 0)
						tempPointV3.y += Random.Range(-steps[curStepI].spawnRadiusV3.y, steps[curStepI].spawnRadiusV3.y);
					if(steps[curStepI].spawnRadiusV3.z > 0)
						tempPointV3.z += Random.Range(-steps[curStepI].spawnRadiusV3.z, steps[curStepI].spawnRadiusV3.z);
					
					if(steps[curStepI].AddPointForward != 0)
					{
						tempPointV3 += myTF.forward * steps[curStepI].AddPointForward;
					}
					
					GameObject cloneObj = Data.self.objectPool.SetSpawn(steps[curStepI].randomSpawnObjs[Random.Range(0, steps[curStepI].randomSpawnObjs.Length)], tempPointV3, qua);
					if(steps[curStepI].isChangeLocalScale)
						cloneObj.transform.localScale *= steps[curStepI].changeLocalScaleMultiple;
				}
				
				// Example: loopNum 2 fires at counters 0, 1 and 2, which is three firings before
				// the next step.
				if(curStepLoopNum < steps[curStepI].loopNum)
				{
					curStepLoopNum++;
					curDelayTime = steps[curStepI].delayTime + TimeMgr.time;
				}
				else
				{
					curStepLoopNum = 0;
					curStepI++;
					if(curStepI < steps.Length)
						curDelayTime = steps[curStepI].delayTime + TimeMgr.time;
				}
			}
			else
			{
				// Reached on the frame after the last firing; any other mode leaves the object
				// active and re-entering here every frame.
				if(autoDestroyMode == AutoDestroyMode.RecycleOrDestroy)
				{
					Pool.SetRecycleOrDestroy(gameObject);
				}
				else if(autoDestroyMode == AutoDestroyMode.Hide)
				{
					gameObject.SetActive(false);
				}
			}
		}
	}
}
