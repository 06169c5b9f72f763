namespace LitJson
{
	/// <summary>
	/// Values of SavePlayer.hasAakening.
	/// </summary>
	public enum AwakenStatus
	{
		noAwaken = 0,
		awaken = 1,
	}
}
