using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a role's level, power and hp; an unowned role shows its first level.
/// </summary>
public class PlayerAttributeController : MonoBehaviour
{
	public Text _textLevel;
	public Text _textPower;
	public Text _textHp;

	public void RefreshAttribute(int playerId)
	{
		PlayerProperty data = PlayerDataMgr.instance.GetPlayerData(playerId);
		int level = Mathf.Max(PlayerDataMgr.instance.GetPlayerCurLevel(playerId), 1);
		_textLevel.text = level.ToString();
		_textPower.text = data.playerPower[level - 1].ToString();
		_textHp.text = data.playerHp[level - 1].ToString();
	}
}
