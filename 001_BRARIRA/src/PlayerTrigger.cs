/*
 * On player entry, applies its control and pet auto-attack flags, then destroys itself so it fires
 * once.
 */
using UnityEngine;

public class PlayerTrigger : MonoBehaviour
{
	public bool _canControl;
	//是路段触发器
	public bool _isRoadTrigger = true;
	public bool isPetAutoAttack = true;

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer == Data.self.playerLayer)
		{
			if (Data.self.guidePass)
			{
				return;
			}

			// Road triggers act only if the saved chapter is the one before the current.
			if(_isRoadTrigger && Data.self.savePassChapterI != Data.self.curChapterI - 1)
			{
				return;
			}

			UiMgr.self.canPetAutoAttack = isPetAutoAttack;
			var player = other.GetComponent<Player>();
			player._canControl = _canControl;
			Destroy(gameObject);
		}
	}
}
