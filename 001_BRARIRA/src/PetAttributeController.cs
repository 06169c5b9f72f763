using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a pet's level, power, hp and attack; an unowned pet shows its first level.
/// </summary>
public class PetAttributeController : MonoBehaviour
{
	public Text _textLevel;
	public Text _textPower;
	public Text _textHp;
	public Text _textAttack;

	public void RefreshAttribute(int petId)
	{
		PetProperty data = PetDataMgr.instance.GetPetData(petId);
		int level = Mathf.Max(PetDataMgr.instance.GetCurLevel(petId), 1);
		_textLevel.text = level.ToString();
		_textPower.text = data.petPower[level - 1].ToString();
		_textHp.text = data.petHp[level - 1].ToString();
		_textAttack.text = data.petAttack[level - 1].ToString();
	}
}
