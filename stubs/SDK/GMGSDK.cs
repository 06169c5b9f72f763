// Stand-in for the platform SDK (GMGSDK ads): no ad to show unless a test's own call sets one.
using System;
using System.Collections.Generic;

namespace GMGSDK
{
	public static class GMGSDK
	{
		/// <summary>Test hook only; the game, the host and the settings never set it.</summary>
		public static bool testAdAvailable;

		public static bool hasAdType(PushType type)
		{
			return testAdAvailable;
		}

		/// <summary>Shows the ad at pos: the callback gets (watched, VIDEO, SUCCESS or NO_VIDEO, 0).</summary>
		public static void ShowAdAndVideo(int pos, Action<bool, PushType, AdPlayResultCode, int> callback)
		{
			callback(testAdAvailable, PushType.VIDEO, testAdAvailable ? AdPlayResultCode.SUCCESS : AdPlayResultCode.NO_VIDEO, 0);
		}
	}
}

/// <summary>Ad results; PERMISSION_DENIED: today's videos are used up.</summary>
public enum AdPlayResultCode
{
	SUCCESS, ERROR, PLAY_FILED, ERR_RUMTIME, NO_VIDEO, TIMEOUT, CANCEL, NET_ERROR, PERMISSION_DENIED,
}

/// <summary>Ad kinds: GIFT (a screen ad) or VIDEO; the video placements are VIDEO here. Also passed as an ad position (int).</summary>
public readonly record struct PushType(int id)
{
	public static readonly PushType GIFT = new PushType(1), VIDEO = new PushType(2),
		Video_Pkg = VIDEO, Video_Revive = VIDEO, RoleSelected = VIDEO, PT_ReceiveBagUI = VIDEO;

	public static implicit operator int(PushType type) => type.id;
}

/// <summary>What the game gives the ad SDK.</summary>
public interface SDKCallback
{
	void OnGotServerData(string data, List<GRewardItem> items);
	void UseUIMode(int modeId);
	string GetUserData();
	void OnMailCountChanged(int count);
	int GetGameLevel(bool LMax);
	int GetMaxScore();
	void JumpPage(string data);
	void ShowTips(string tip);
}

public class GRewardItem
{
}
