/*
 * Public hooks on an animated object: they make the parent Pet_new shoot, start the shared
 * player's attack, restart attack effects, show a UI effect, and shake the camera when the player
 * is in its large state.
 */
using UnityEngine;

public class AnimationCallBack : MonoBehaviour {
	public GameObject _UIEffect;
	
	public void PlayNetPocketEffectOnGround()
	{
	}

	public void PetShootBullet()
	{
		Pet_new pet = transform.parent.GetComponent<Pet_new>();
		if(pet)
		{
			pet.ShootBullet();
			// Switching the effect off and then on restarts it even if it is still active.
			pet.attackEffect.SetActive(false);
			pet.attackEffect.SetActive(true);
		}
	}
	
	public void ShowUIEffect()
	{
		if(_UIEffect)
			_UIEffect.SetActive(true);
	}
	
	public void PlayerShoot()
	{
		if(Player.self != null)
		{
			Player.self.SetAttacking(true);
			
			Player.self.attackEffectSecondStep.SetActive(false);
			Player.self.attackEffectSecondStep.SetActive(true);
		}
		
	}
	
	public void SetShowPlayerAttackEffect1()
	{
		if(Player.self.inLargeState)
			return;
		
		Player.self.attackEffectFirstStep.SetActive(false);
		Player.self.attackEffectFirstStep.SetActive(true);
	}
	
	public void SetShakeCameraWhenMove()
	{
		if(Player.self == null)
			return;
		if(!Player.self.inLargeState)
			return;
		
		UiMgr.self.SetShakeCamera(0.1f, new Vector3(20, 20, 0));
	}
}
