/*
 * Base for player skills: holds shared tuning such as cooldown, mana cost, fire time and a looping
 * animation range, plus effect transforms that can be pinned to other transforms.
 */
using UnityEngine;

public class PlayerSkill : MonoBehaviour {
	protected Biont biont;
	[Range(0, 1)]
	public float FireWithAnim;
	public float SkillCd;
	public int CostMp;
	public int CostMpUpWithLevel;
	
	public float FireTime;
	[System.Serializable]
	public class RangeLoopAnimClass
	{
		public bool isRangeLoop;
		[Range(0, 1)]
		public float start;
		[Range(0, 1)]
		public float end;
	}
	public RangeLoopAnimClass _rangeLoopAnim;
	protected float curFireTime;
	
	public float moveSpeed;
	public bool isAutoMove;
	
	[System.Serializable]
	public class ShowEffect
	{
		public Transform targetTF;
		public Transform followTF;
		public Vector3 localOffsetV3;
	}
	public ShowEffect[] showEffects;
	
	/// <summary>
	/// Copies each follower's world position, then adds the offset to localPosition, so the offset
	/// is in the parent's space; entries without a followTF are skipped.
	/// </summary>
	public void SetEffectsFollow()
	{
		for(int i = 0; i < showEffects.Length; i++)
		{
			if(showEffects[i].followTF != null)
			{
				showEffects[i].targetTF.position = showEffects[i].followTF.position;
				showEffects[i].targetTF.localPosition += showEffects[i].localOffsetV3;
			}
		}
	}
}
