using UnityEngine;

public class CoinGetSound : MonoBehaviour {

	// Amount to increment the pitch on each pickup sound.
	private const float PICKUP_SOUND_MIN_PITCH = 0.75f;
	private const float PICKUP_SOUND_MAX_PITCH = 1.25f;
	private const float PICKUP_SOUND_PITCH_INCREASE = 0.05f;
	
	// Time after picking up a coin that the pitch resets.
	private const float PICKUP_SOUND_MAX_DELAY = 1f;
	
	// Used to remember the time of the last coin pickup.
	private static float lastCoinPickupTime = 0;
	
	//Reference to the clip to play when a coin is picked up.
	public AudioClip coinPickupClip;
	
	/// <summary>
	/// Static, so one pitch streak is shared by every coin.
	/// </summary>
	private static float coinPickupPitch = 1f;
    
    void OnTriggerEnter(Collider other) {
        // If the collided object was a player unit.
        if (other.gameObject.layer == Data.self.playerLayer) {
            PlayCoinPickupSound();
        }
    }
    void OnCollisionEnter(Collision other) {
        // If the collided object was a player unit.
        if (other.gameObject.layer == Data.self.playerLayer) {
            PlayCoinPickupSound();
        }
    }

    public void PlayCoinPickupSound()
    {
        // When effects are off the streak is not updated either.
        if (!Data.self.savaIsEffect)
        {
            return;
        }
        
        Data.self.PlayCoinPickupSound(coinPickupClip);
        
        // realtimeSinceStartup ignores time scale. Pickups within 1 s raise pitch by 0.05, capped
        // at 1.25; a longer gap resets it to 0.75. The 11th quick pickup reaches the cap.
        if(Time.realtimeSinceStartup > lastCoinPickupTime + PICKUP_SOUND_MAX_DELAY){
            coinPickupPitch = PICKUP_SOUND_MIN_PITCH;
        }else{
            coinPickupPitch += PICKUP_SOUND_PITCH_INCREASE;
            coinPickupPitch = Mathf.Clamp(coinPickupPitch, PICKUP_SOUND_MIN_PITCH, PICKUP_SOUND_MAX_PITCH);
        }
        lastCoinPickupTime = Time.realtimeSinceStartup;
        Data.self._coinPickupSound.pitch = coinPickupPitch;
    }
}
