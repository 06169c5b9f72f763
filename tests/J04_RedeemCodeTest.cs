using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game server stand-in keeps redeemed codes for the whole test run: each code of
/// server-data.json is used by one test only (here BIGGIFT and LEVELS10).
/// </summary>
public class J04_RedeemCodeTest : GameTest
{
	CDKPopupView cdk;

	public J04_RedeemCodeTest()
	{
		RunUntil(() => GameHost.TopView() is SignPopupView);
		GameHost.Command("key Escape");
		Top<StartGameView>().SetToCDKView();
		Engine.Frame(1f / 60);
		cdk = Top<CDKPopupView>();
	}

	/// <summary>The texts of the toasts on screen.</summary>
	static string Toasts()
	{
		return string.Join("|", UIDataMgr.Instance.GetComponentsInChildren<Text>().Where(t => t.transform.parent == UIDataMgr.Instance.transform).Select(t => t.text));
	}

	/// <summary>Types the code and presses the button as the player does, and waits (in real time) for the answer's toast.</summary>
	string Redeem(string code)
	{
		foreach (Transform toast in UIDataMgr.Instance.transform.Cast<Transform>().Where(t => t.GetComponent<Text>() != null))
		{
			Object.Destroy(toast.gameObject);
		}
		Engine.Frame(1f / 60);
		GameHost.Command("type cdkInputField " + code);
		GameHost.Command("click SetDoneFunc");
		WaitForServer(() => Toasts() != "");
		Engine.Frame(1f / 60);
		return Toasts();
	}

	[Fact]
	public void J04_a_valid_code_adds_its_rewards_and_shows_the_toast()
	{
		int diamonds = Item(ItemID.Diamond).Count;
		int coins = Item(ItemID.Coin).Count;
		int donuts = Data.self.donutCount;

		string toast = Redeem("BIGGIFT");
		Assert.Equal(diamonds + 15, Item(ItemID.Diamond).Count);
		Assert.Equal(coins + 1000, Item(ItemID.Coin).Count);
		Assert.Equal(donuts + 20, Data.self.donutCount);
		Assert.Contains("NewComerPackagex1", toast);
		Assert.Contains("PennyPackagex1", toast);
		Assert.Contains("Donutx20", toast);
		// The SDK records the packs as owned, so they are not offered again.
		Assert.True(UiMgr.self.SetJudgePackageIsBuide(7) && UiMgr.self.SetJudgePackageIsBuide(8));
		Top<StartGameView>();
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void Empty_unknown_and_used_codes_grant_nothing_and_say_so()
	{
		string saved = LSDK.LItemManager.Instance.GetItemDataString();
		Assert.Equal("请输入兑换码！", Redeem(""));
		Assert.Equal("兑换失败！", Redeem("NOSUCHCODE"));
		Assert.Equal(saved, LSDK.LItemManager.Instance.GetItemDataString());
		Assert.Same(cdk, Top<CDKPopupView>());

		Assert.Contains("解锁关卡数x10", Redeem("LEVELS10"));
		Assert.Equal(8, Data.self.savePassChapterI);
		Top<StartGameView>().SetToCDKView();
		Engine.Frame(1f / 60);
		saved = LSDK.LItemManager.Instance.GetItemDataString();
		Assert.Equal("兑换失败！", Redeem("LEVELS10"));
		Assert.Equal(saved, LSDK.LItemManager.Instance.GetItemDataString());
		Assert.Equal(8, Data.self.savePassChapterI);
		Assert.Empty(Engine.errors);
	}
}
