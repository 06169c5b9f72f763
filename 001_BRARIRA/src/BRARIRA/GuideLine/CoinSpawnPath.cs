/*
 * Moves a helper point along this path once the player gets near, and drops a pooled coin at that
 * point every CoinSpawnCd seconds of TimeMgr time. Update first creates the point and starts its
 * path tween. Later frames spawn coins until the tween completes, which destroys the point and
 * deactivates this object.
 */
using DG.Tweening;
using UnityEngine;

namespace BRARIRA.GuideLine
{
	public class CoinSpawnPath : Path
	{
		private Transform thisTF;

		public GameObject CoinObj;

		public float CoinSpawnCd;

		private float curCoinSpawnTime;

		private bool isCoinSpawning;

		private Transform movePointTF;

		private void Awake()
		{
			thisTF = base.transform;
		}

		private void Update()
		{
			// Nothing happens until the path has at least two points and its first point is no
			// more than 50 units ahead of the player in z. For example, a player at z 100 starts a
			// path whose first point is at z 150 or less.
			if (pathPointTFs.Length <= 1 || Player.self == null || !(pathPointTFs[0].position.z <= Player.self.myTF.position.z + 50f))
			{
				return;
			}
			if (movePointTF == null)
			{
				movePointTF = new GameObject("MovePoint").transform;
				movePointTF.SetParent(thisTF);
				SetPathMove(movePointTF, 0).OnComplete(delegate
				{
					Object.Destroy(movePointTF.gameObject);
					movePointTF = null;
					base.gameObject.SetActive(false);
				});
			}
			else if (curCoinSpawnTime <= TimeMgr.time)
			{
				// curCoinSpawnTime starts at 0, so the first coin drops on the frame after the
				// point is created.
				UIObjectPool.instance.GetObjectByName(CoinObj, null, true, false, movePointTF.position, true);
				curCoinSpawnTime = TimeMgr.time + CoinSpawnCd;
			}
		}
	}
}
