/*
 * Plays three timed sequences on TargetTF once enabled: local moves tweened with DOTween, instant
 * local rotations, and camera blackout toggles. Each sequence keeps its own countdown and index,
 * advanced every Update by TimeMgr.deltaTime. OnEnable resets all of them, so the object replays
 * the same script each time it is activated. Moves also switch the target's Rigidbody gravity off
 * at the first move and back on at the last.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class ChangeTarget : MonoBehaviour
{
	public Transform TargetTF;
	private Rigidbody TargetRigidbody;
	public Move[] _Moves;
	private Tweener MoveTweener;
	private Vector3 LastConfirmLocalV3;
	private int CurMoveI;
	private float CurMoveInterval;
	private bool isMoved = false;
	public Rotate[] _Rotates;
	private Vector3 initLocalRotateV3;
	private int CurRotateI;
	private float CurRotateInterval;
	private bool isRotated = false;
	public Active[] _Active;
	
	void Awake()
	{
		// TargetTF must be assigned before Awake; a target without a Rigidbody just skips the
		// gravity switching.
		TargetRigidbody = TargetTF.GetComponent<Rigidbody>();
	}
	
	void OnEnable()
	{
		CurMoveInterval = 0;
		CurMoveI = 0;
		isMoved = false;
		
		CurRotateInterval = 0;
		CurRotateI = 0;
		isRotated = false;
		
		for(int i = 0; i < _Active.Length; i++)
		{
			_Active[i].CurActiveI = 0;
			_Active[i].CurActiveInterval = 0;
		}
	}
	
	void Update()
	{
		UpdateCheckMove();
		UpdateCheckRotate();
		UpdateCheckActive();
	}
	
	void UpdateCheckMove()
	{
		if(isMoved)
			return;
		
		CurMoveInterval -= TimeMgr.deltaTime;
		if(CurMoveInterval <= 0)
		{
			if(CurMoveI < _Moves.Length)
			{
				if(TargetRigidbody)
				{
					// Both checks use else-if, so with a single move gravity is only turned off
					// here.
					if(CurMoveI == 0)
						TargetRigidbody.useGravity = false;
					else if(CurMoveI == _Moves.Length - 1)
						TargetRigidbody.useGravity = true;
				}
				
				// Each move's end point is measured from the position captured when that move
				// starts, except after a yoyo move, which keeps the earlier base. For example,
				// with base (0,0,0), a yoyo of (0,2,0) followed by a move of (1,0,0) heads to
				// (1,0,0).
				if(CurMoveI == 0 || !_Moves[CurMoveI-1].IsLoopYoyo)
					LastConfirmLocalV3 = TargetTF.localPosition;
				// Killing the previous tween stops a running yoyo loop, so two tweens don't drive
				// localPosition at once.
				MoveTweener.Kill();
				MoveTweener = TargetTF.DOLocalMove(LastConfirmLocalV3 + _Moves[CurMoveI].AddLocalV3, _Moves[CurMoveI].Duration);
				if(_Moves[CurMoveI].IsLoopYoyo)
					MoveTweener.SetLoops(-1, LoopType.Yoyo);
				
				CurMoveInterval = _Moves[CurMoveI].NextInterval;
				CurMoveI++;
			}
			else
			{
				isMoved = true;
			}
		}
	}
	
	void UpdateCheckRotate()
	{
		if(isRotated)
			return;
		
		CurRotateInterval -= TimeMgr.deltaTime;
		if(CurRotateInterval <= 0)
		{
			if(CurRotateI < _Rotates.Length)
			{
				// The angles at the first step are kept so a later IsToInitRotate step can restore
				// them.
				if(CurRotateI == 0)
					initLocalRotateV3 = TargetTF.localEulerAngles;
				
				if(_Rotates[CurRotateI].IsToInitRotate)
				{
					TargetTF.localEulerAngles = initLocalRotateV3;
				}
				else
				{
					TargetTF.localEulerAngles = _Rotates[CurRotateI].LocalRotateV3;
				}
				
				CurRotateInterval = _Rotates[CurRotateI].NextInterval;
				CurRotateI++;
			}
			else
			{
				isRotated = true;
			}
		}
	}
	
	void UpdateCheckActive()
	{
		for(int i = 0; i < _Active.Length; i++)
		{
			_Active[i].CurActiveInterval -= TimeMgr.deltaTime;
			if(_Active[i].CurActiveInterval <= 0)
			{
				// Wave state lives on each Active entry; once its waves run out, the entry stays
				// idle because no finished flag is kept.
				if(_Active[i].CurActiveI < _Active[i]._ActiveWaves.Length)
				{
					//change target mode
					switch(_Active[i]._ActiveEnum)
					{
					case ActiveEnum.BlackCamera:
					{
						Camera.main.GetComponent<CameraMove>().skillCameraOpen(_Active[i]._ActiveWaves[_Active[i].CurActiveI].IsShow);
					}break;
					}
					
					_Active[i].CurActiveInterval = _Active[i]._ActiveWaves[_Active[i].CurActiveI].NextInterval;
					_Active[i].CurActiveI++;
				}
			}
		}
	}
	
	[Serializable]
	public class Move
	{
		public Vector3 AddLocalV3;
		public float Duration;
		public bool IsLoopYoyo;
		public float NextInterval;
	}
	
	[Serializable]
	public class Rotate
	{
		public Vector3 LocalRotateV3;
		public bool IsToInitRotate;
		public float NextInterval;
	}
	
	public enum ActiveEnum:int
	{
		BlackCamera,
	}
	
	[Serializable]
	public class Active
	{
		public ActiveEnum _ActiveEnum;
		public ActiveWave[] _ActiveWaves;
		[NonSerialized]
		public int CurActiveI;
		[NonSerialized]
		public float CurActiveInterval;
	}
	
	[Serializable]
	public class ActiveWave
	{
		public bool IsShow;
		public float NextInterval;
	}
}
