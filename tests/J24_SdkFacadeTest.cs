/*
 * Tests for the game's SDK layer, run on the GameTest host. They cover server parameters at boot
 * and reward grants, with log lines caught from the console. They also check account parsing, the
 * encryption round trip, ad gating and recovered orders. The tests share singletons and static
 * state such as LAldenia.Instance, serverDynamicData and GMGSDK.testAdAvailable. The test that
 * rewrites server parameters restores them in a finally block. WaitForServer polls until the async
 * server reply arrives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using UnityEngine;
using Xunit;

public class J24_SdkFacadeTest : GameTest
{
	/// <summary>What action writes to the console (the SDK's log lines).</summary>
	static string CaptureConsole(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			action();
		}
		finally
		{
			// Restoring in finally means a throwing action cannot leave later tests writing into
			// this StringWriter.
			Console.SetOut(old);
		}
		return log.ToString();
	}

	[Fact]
	public void J24_boot_gets_server_params_grants_server_rewards_and_writes_logs()
	{
		Assert.True(WaitForServer(() => ShowGiftBox.instance.showGiftsbox == "0"));
		Assert.Equal("1", LBaseData.GetServerParamS("ShowBtUI", ""));
		Assert.True(LBaseData.isNeedCurrencyConfirm);
		Assert.False(ShowBtUI.instance.isLooseUI);

		int diamonds = Item(ItemID.Diamond).Count;
		// Per the assertions, "1_1_5" adds 5 diamonds and "1_305_2" adds 2 donuts.
		LAldenia.Instance.giveUserReward("{\"status\":1,\"data\":[\"1_1_5\",\"1_305_2\"]}");
		Assert.Equal(diamonds + 5, Item(ItemID.Diamond).Count);
		Assert.Equal(2, Item(ItemID.Donut).Count);

		// Spending 3 diamonds must log the count, and the hero id is built as the pay reason plus
		// "_102".
		string log = CaptureConsole(() => LSDK.LItemManager.Instance.UseItem(1, 3, LogData.Get(LPayReason.购买物品, 102, 1, 7)));
		Assert.Contains("\"setConsumeDiamondNum\":3", log);
		Assert.Contains("\"setConsumeHeroId\":\"" + LPayReason.购买物品 + "_102\"", log);

		string rank = null;
		// GetGameRank is non-public, so reflection calls it; its callback fills rank once the
		// server answers.
		typeof(LAldenia).GetMethod("GetGameRank", BindingFlags.NonPublic | BindingFlags.Instance)
			.Invoke(LAldenia.Instance, new object[] { (Action<string>)(s => rank = s) });
		Assert.True(WaitForServer(() => rank != null));
		Assert.Contains("\"app_id\":\"1\"", rank);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void Server_params_channel_and_network_decide_ui_and_gift_settings()
	{
		Assert.True(WaitForServer(() => ShowGiftBox.instance.showGiftsbox == "0"));
		// Copied so that the finally block can put back the boot-time parameters after the fake
		// replies below.
		Dictionary<string, string> saved = new Dictionary<string, string>(LBaseData.serverDynamicData);
		Action<string> answer = p => LAldenia.Instance.SendMessage("onGotPackageListData", "{\"status\":1,\"param\":{" + p + "}}");
		try
		{
			answer("\"ShowBtUI\":\"0\",\"moveRoleGift\":\"0\",\"isShowCostConfirm\":\"0\",\"ShowGiftsbox\":\"1_3_100_2\"");
			Assert.True(ShowBtUI.instance.isLooseUI);
			Assert.True(UiMgr.self.moveRoleGift);
			Assert.False(UiMgr.self.isShowCostConfirm);
			Assert.False(LBaseData.isNeedCurrencyConfirm);
			// The first query on the revive path returns the role package and the second returns
			// None, so it is shown only once.
			Assert.Equal(GiftType.RolePackage, ShowGiftBox.instance.GetGiftAutoShow(GiftPath.Path_RevivePanel));
			Assert.Equal(GiftType.None, ShowGiftBox.instance.GetGiftAutoShow(GiftPath.Path_RevivePanel));

			// On this channel the same ShowBtUI value of "0" leaves loose UI off and turns cost
			// confirmation back on.
			LAldenia.Instance.chanelId = "1000000";
			answer("\"ShowBtUI\":\"0\"");
			Assert.False(ShowBtUI.instance.isLooseUI);
			Assert.False(UiMgr.self.moveRoleGift);
			Assert.True(UiMgr.self.isShowCostConfirm);
			Assert.True(AldeniaManager.instance.CheckMainChannel());

			// With no channel and the network off, loose UI and role-gift moving stay off.
			LAldenia.Instance.chanelId = "";
			LAldenia.Instance.testInternetPC = false;
			answer("\"ShowBtUI\":\"0\"");
			Assert.False(ShowBtUI.instance.isLooseUI);
			Assert.False(UiMgr.self.moveRoleGift);

			// GeneralControl set to "1" overrides the above and turns both on.
			answer("\"GeneralControl\":\"1\"");
			Assert.True(ShowBtUI.instance.isLooseUI);
			Assert.True(UiMgr.self.moveRoleGift);

			answer("\"GeneralControl\":\"0\",\"moveRoleGift\":\"0\"");
			Assert.False(ShowBtUI.instance.isLooseUI);
			Assert.False(UiMgr.self.moveRoleGift);
		}
		finally
		{
			LBaseData.serverDynamicData = saved;
		}
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void Rewards_status_zero_and_offline_calls_grant_and_send_nothing_but_answer()
	{
		int diamonds = Item(ItemID.Diamond).Count;
		// A reply with status 0 grants nothing even though it lists items.
		LAldenia.Instance.giveUserReward("{\"status\":0,\"data\":[\"1_1_5\"]}");
		Assert.Equal(diamonds, Item(ItemID.Diamond).Count);

		// Adding 10 and then spending 3 leaves 7 more diamonds than before, with no sendLog line
		// while offline.
		LSDK.LItemManager.Instance.AddItem(1, 10);
		LAldenia.Instance.testInternetPC = false;
		string log = CaptureConsole(() => LSDK.LItemManager.Instance.UseItem(1, 3, LogData.Get(LPayReason.购买物品, 102, 1, 7)));
		Assert.DoesNotContain("sendLog", log);
		Assert.Equal(diamonds + 7, Item(ItemID.Diamond).Count);

		// Offline, the VIP check has no server reply and keeps the local status.
		bool? vip = null;
		LAldenia.Instance.ValidateVIPStatus((isVip, data) => vip = isVip);
		Assert.True(vip);
	}

	[Fact]
	public void Account_data_parses_from_the_android_side_message()
	{
		// A numeric uid comes back as the string "12345", and a missing username becomes an empty
		// string.
		SDKAccount account = SDKAccount.Parse("{\"uid\":12345,\"nickname\":\"Bear\"}");
		Assert.Equal("12345", account.uid);
		Assert.Equal("Bear", account.nickname);
		Assert.Equal("", account.username);

		SDKAccount before = null, after = null;
		Action<SDKAccount, SDKAccount> listener = (o, n) => { before = o; after = n; };
		LAldenia.OnAccountChangedListener += listener;
		// The old and new accounts are each nested JSON strings; the listener is removed straight
		// after so it cannot fire in other tests.
		LAldenia.Instance.SendMessage("OnUIDChanged", "{\"old\":\"{\\\"uid\\\":\\\"1\\\"}\",\"new\":\"{\\\"uid\\\":\\\"2\\\",\\\"username\\\":\\\"fox\\\"}\"}");
		LAldenia.OnAccountChangedListener -= listener;
		Assert.Equal("1", before.uid);
		Assert.Equal("2", after.uid);
		Assert.Equal("fox", after.username);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void Encrypt_round_trips_only_with_its_key()
	{
		string secret = Common.Encrypt("diamond=500", "k3y!abcd");
		Assert.NotEqual("diamond=500", secret);
		Assert.Equal("diamond=500", Common.Decrypt(secret, "k3y!abcd"));
		// ThrowsAny also accepts subclasses of CryptographicException.
		Assert.ThrowsAny<CryptographicException>(() => Common.Decrypt(secret, "wrongkey"));
	}

	[Fact]
	public void Ads_need_an_ad_and_recovered_orders_grant_once()
	{
		bool watched = false, failed = false;
		// With no ad available, the click returns false and calls neither callback.
		Assert.False(SDKManager.instance.OnVideoGiftPackgeClick(-4, () => watched = true, () => failed = true));
		Assert.False(watched);
		GMGSDK.GMGSDK.testAdAvailable = true;
		Assert.True(SDKManager.instance.OnVideoGiftPackgeClick(-4, () => watched = true, () => failed = true));
		Assert.True(watched);
		Assert.False(failed);

		int diamonds = Item(ItemID.Diamond).Count;
		// The key "x" is not a number, and "2" arrives twice. The assertions below show only ids
		// 10 and 2 recorded, each once.
		SDKManager.instance.MissionOrders("{\"10\":1,\"2\":1,\"x\":1}");
		SDKManager.instance.MissionOrders("{\"2\":1}");
		// Grants show up only after 1.2 seconds of engine time.
		Engine.Run(1.2f);
		Assert.Equal(diamonds + 200, Item(ItemID.Diamond).Count);
		Assert.Equal(1, Item(ItemID.Player3).Count);
		Assert.Equal(new List<int> { 10, 2 }, SDKManager.instance.textID);
		// The recovery panel text must name the panel and show the 200 diamonds.
		string text = GameHost.Describe();
		Assert.StartsWith("[RecoverBuyThingsPanel]", text);
		Assert.Contains("200", text);
		Assert.Empty(Engine.errors);
	}
}
