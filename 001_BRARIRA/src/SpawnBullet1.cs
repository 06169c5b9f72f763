/*
 * Fires waves of pooled objects: each Spawn entry emits WaveNum waves of SpawnNum random prefabs,
 * WaveInterval seconds apart, before the next entry starts. The object deactivates after the last
 * entry.
 */
using UnityEngine;
using System;

public class SpawnBullet1 : MonoBehaviour {
	private Transform ThisTF;
	[System.Serializable]
	public class Spawn
	{
		public int WaveNum;
		public float WaveInterval;
		public int SpawnNum;
		public Vector3 AddRotateV3;//额外旋转角度
		public float AddPointForward;
		public Vector3 LocalScaleV3;
	}
	public Spawn[] _Spawns;
	public GameObject[] SpawnObjs = new GameObject[1];
	public float SpawnRadiusX;
	public float SpawnRadiusY;
	public float SpawnRadiusZ;
	private float CurWaveInterval;
	private int CurSpawnI;
	private int CurSpawnWaveI;
	
	void Awake ()
	{
		ThisTF = transform;
	}
	
	void OnEnable()
	{
		CurWaveInterval = 0;
		CurSpawnI = 0;
		CurSpawnWaveI = 0;
	}

	void Update () {
		// The countdown starts at zero, so the first wave fires on the first Update after
		// enabling. Any overshoot is dropped because the interval is reassigned, not added.
		CurWaveInterval -= TimeMgr.deltaTime;
		if(CurWaveInterval <= 0)
		{
			if(CurSpawnI < _Spawns.Length)
			{
				for(int i = 0; i < _Spawns[CurSpawnI].SpawnNum; i++)
				{
					Vector3 tempPointV3 = ThisTF.position;
					if(SpawnRadiusX > 0)
						tempPointV3.x += UnityEngine.Random.Range(-SpawnRadiusX, SpawnRadiusX);
					if(SpawnRadiusY > 0)
						tempPointV3.y += UnityEngine.Random.Range(-SpawnRadiusY, SpawnRadiusY);
					if(SpawnRadiusZ > 0)
						tempPointV3.z += UnityEngine.Random.Range(-SpawnRadiusZ, SpawnRadiusZ);
					
					if(_Spawns[CurSpawnI].AddPointForward != 0)
					{
						tempPointV3 += ThisTF.forward * _Spawns[CurSpawnI].AddPointForward;
					}
					
					// Rotation is this transform's rotation followed by the entry's extra euler
					// angles.
					Transform CloneObj = Data.self.objectPool.SetSpawn(SpawnObjs[UnityEngine.Random.Range(0, SpawnObjs.Length)], tempPointV3, ThisTF.rotation * Quaternion.Euler(_Spawns[CurSpawnI].AddRotateV3)).transform;
					
					// A zero LocalScaleV3 keeps the prefab's own scale.
					if(_Spawns[CurSpawnI].LocalScaleV3 != Vector3.zero)
						CloneObj.localScale = _Spawns[CurSpawnI].LocalScaleV3;
				}
				
				CurWaveInterval = _Spawns[CurSpawnI].WaveInterval;
				CurSpawnWaveI++;
				// Example: WaveNum 3 advances after the counter reaches 3; the gap before the next
				// entry's first wave is this entry's WaveInterval.
				if(CurSpawnWaveI == _Spawns[CurSpawnI].WaveNum)
				{
					CurSpawnI++;
					CurSpawnWaveI = 0;
				}
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
	}
}
