using UnityEngine;

public static class GuideStage
{
	/// <summary>
	/// No guide stage finished yet: a new player.
	/// </summary>
	public const int NONE = 0;
}

/// <summary>
/// Guide progress, saved through LPlayerUtils by SaveGuideData.
/// </summary>
public class GuideMgr : MonoBehaviour
{
	public static GuideMgr Instance;

	/// <summary>
	/// Guide stages finished; each chapter start finishes one.
	/// </summary>
	public int _curentGuideStage;
	/// <summary>
	/// Last chapter won.
	/// </summary>
	public int _currentGuideStageInRoad = -1;
	/// <summary>
	/// Role and pet that the guide lets the player use once without owning them.
	/// </summary>
	public int _oneceTimePlayerId = 3;
	public int _oneceTimePetId = 3;

	void Awake()
	{
		Instance = this;
		_curentGuideStage = LPlayerUtils.GetInt("guideStage", GuideStage.NONE);
		_currentGuideStageInRoad = LPlayerUtils.GetInt("guideStageInRoad", -1);
	}

	public void CurStageGuideComplet()
	{
		_curentGuideStage++;
	}

	public void SaveGuideData()
	{
		LPlayerUtils.Save("guideStage", _curentGuideStage);
		LPlayerUtils.Save("guideStageInRoad", _currentGuideStageInRoad);
	}
}
