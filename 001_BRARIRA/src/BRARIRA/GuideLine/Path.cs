/*
 * Moves a transform along a chain of scene points with a DOTween path tween. Inspector fields set
 * the curve type, speed or time timing, looping and closing. The first overload reads point
 * positions from a start index and hands them to the second, which builds the tween and returns it
 * so callers can chain callbacks. The gizmo draws the same points.
 */
using UnityEngine;
using DG.Tweening;

namespace BRARIRA.GuideLine
{
    public class Path : MonoBehaviour
    {

        public Transform[] pathPointTFs;
        
        public bool isClosePath;
        public bool isMoveToPath;
		public PathType pathType = PathType.CatmullRom;
		public LoopMode loopMode = LoopMode.none;
		public TimeValue timeValue = TimeValue.speed;
		public float speed;
		public enum LoopMode
		{
			none,
			loop,
			pingPong,
			random,
			yoyo
		}
		public enum TimeValue
		{
			time,
			speed
		}

        public Tween SetPathMove(Transform moveTF, int startPointI = 0)
        {
            // Points before startPointI are skipped, so startPointI 2 on five points yields three
            // positions.
            Vector3[] tempPointV3s = new Vector3[pathPointTFs.Length - startPointI];
            for (int i = 0; i < tempPointV3s.Length; i++)
            {
                tempPointV3s[i] = pathPointTFs[i + startPointI].position;
            }
            return SetPathMove(moveTF, tempPointV3s);
        }

        public Tween SetPathMove(Transform moveTF,Vector3[] pathPointV3s)
        {
            // Unless isMoveToPath is set, the mover snaps to the first point, so the tween starts
            // on the path instead of travelling to it.
            if (!isMoveToPath)
            {
                moveTF.position = pathPointV3s[0];
            }
            TweenParams tempTweenParams = new TweenParams();
            if (timeValue == TimeValue.speed)
            {
                tempTweenParams.SetSpeedBased();
            }
            // Only loop and yoyo set infinite loops. The none, pingPong and random modes leave the
            // tween playing once.
            if (loopMode == LoopMode.loop)
			{
				tempTweenParams.SetLoops(-1,LoopType.Restart);
			}
			else if (loopMode == LoopMode.yoyo)
			{
				tempTweenParams.SetLoops(-1,LoopType.Yoyo);
			}
			// speed is a duration in seconds in time mode and units per second in speed mode.
			return moveTF.DOPath(pathPointV3s,speed,pathType)
            .SetAs(tempTweenParams)
            .SetEase(Ease.Linear)
            .SetOptions(isClosePath);	
        }
        void OnDrawGizmos()
        {
            if (pathPointTFs.Length <= 1) { return; }
            for (int i = 0; i < pathPointTFs.Length; i++)
            {
                // Any unassigned point skips drawing entirely.
                if (pathPointTFs[i] == null) { return; }
            }
            Vector3[] tempPointV3s = new Vector3[pathPointTFs.Length + (isClosePath? 1 : 0)];
            for (int i = 0; i < pathPointTFs.Length; i++)
            {
                tempPointV3s[i] = pathPointTFs[i].position;
            }
            if (isClosePath)
            {
                tempPointV3s[tempPointV3s.Length - 1] = tempPointV3s[0];
            }
            Gizmos.color = Color.red;
            if (pathType == PathType.Linear)
			{
				Tool.SetDrawGizmosStraight(tempPointV3s);
			}
			else
			{
				Tool.SetDrawGizmosCurved(tempPointV3s);
			}
        }
    }
}
