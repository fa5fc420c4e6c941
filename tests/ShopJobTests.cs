/*
 * Runs gold, diamond and money purchases in the shop end to end. Each test creates a new player,
 * lets the client skip the tutorial, walks from the lobby into the shop, and then checks the
 * server's account next to the client's wallet, card list, prefs and screen text. The Account
 * returned by EnterShop is read again after later taps, and the assertions expect the server's
 * updated values on it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerDriver;
using Account = GameServer.Account;
using Store = GameServer.Store;

[Collection("engine")]
public class ShopJobTests : IClassFixture<ServerFixture>
{
	// A new player past the tutorial, in the shop.
	static Account EnterShop()
	{
		string nick = PlayerDriver.NewPlayer("Shopper");
		// Only the client's stage is set to 5 (finished), which removes the tutorial locks; the
		// server's stage is left as it is.
		GameData.GetInstance.user.tutorial = 5;
		Run("tap MainLobbyUI/Button_Battle", "wait 2", "tap BattleSetUI/BattleSettingScene MoveToShop", "wait 3");
		Assert.Equal("8Shop", Application.loadedLevelName);
		return PlayerDriver.Account(nick);
	}

	static string OpenAllCards()
	{
		// Touches the five revealed card slots, indexes 0 to 4, then dumps the popup, which only
		// shows the repurchase controls once every card is open.
		return Run(Enumerable.Range(0, 5).Select(i => "touch Popup_BoosterPackEffectObj/CardBoosterItem(Clone)" + i).Concat(new[] { "wait 3", "show Popup_BoosterPackEffectObj" }).ToArray());
	}

	[Fact]
	public void Gold_pack_is_bought_opened_marked_new_and_bought_again()
	{
		Account acc = EnterShop();
		// A snapshot taken before buying, so the NewCardList check counts only cards the player
		// did not already own.
		string owned = GameData.GetInstance.cards._allCard;
		Run("tap 02_ShopUI/pGrid/1002_ShopItemSlot(Clone)", "tap _popup_Purchase/03_Button_purchase", "wait 5");
		// The pack costs 100 gold: 900 after the first purchase, 800 after the repurchase.
		Assert.Equal(900, acc.gold);
		Assert.Contains("_gold_txt \"900\"", Run("show 02_ShopUI/_gold_txt"));
		Assert.Equal(5, acc.cards.Count);
		// Expected NewCardList holds the pack's cards not owned before, with duplicates removed,
		// in server order; for example owned "1,2" and pack 2,5,5,7,9 give "5,7,9".
		Assert.Equal(string.Join(",", acc.cards.Where(c => !owned.Split(',').Contains(c.ToString())).Distinct()), PlayerPrefs.GetString("NewCardList"));
		Assert.All(acc.cards, c => Assert.Contains(c.ToString(), GameData.GetInstance.cards._allCard.Split(',')));

		Assert.Contains("_rePurchasePrice \"100\"", OpenAllCards());
		Run("tap _repurchaseButtonGroup/_repurchaseButton", "wait 5");
		Assert.Equal(800, acc.gold);
		Assert.Equal(10, acc.cards.Count);
		Assert.Equal(800, GameData.GetInstance.wallet._gold);
		OpenAllCards();
		Run("tap _repurchaseButtonGroup/_repurchaseQuitButton", "wait 3");
		// Quitting the repurchase removes the booster popup from the shop.
		Assert.DoesNotContain("Popup_BoosterPackEffectObj", Run("show 02_ShopUI"));
	}

	[Fact]
	public void Purchase_without_enough_diamonds_is_refused_with_its_dialog()
	{
		Account acc = EnterShop();
		// Slot 1004 is paid in diamonds, and a new account has only 10, so the purchase goes no
		// further than the refusal dialog.
		string screen = Run("tap 02_ShopUI/pGrid/1004_ShopItemSlot(Clone)", "tap _popup_Purchase/03_Button_purchase", "wait 1", "show DialogParent");
		Assert.Contains(LocalizationManager.GetInstance.GetLanguageValue("NotEnoughDia"), screen);
		Assert.Equal(10, acc.dia);
		Assert.Empty(acc.cards);
		// After the dialog's button at index 1 is tapped, the shop shows a "Diamond 100" entry,
		// and the purchase flag ends up cleared.
		Assert.Contains("Diamond 100", Run("tap DialogParent/UIPopup_Cast(Clone)/ButtonWidget/UIPopup_Button(Clone)[1]", "wait 1", "show 02_ShopUI"));
		Assert.False(ShopUI.GetInstance.bPurchase);
	}

	[Fact]
	public void Money_purchase_of_diamonds_is_refused_by_the_billing()
	{
		Account acc = EnterShop();
		Run("tap Button_GemGold", "tap 02_ShopUI/pGrid/2001_ShopItemSlot(Clone)", "tap DialogParent/UIPopup_Cast(Clone)/ButtonWidget/UIPopup_Button(Clone)[1]", "wait 2");
		// A payload on the account shows the request reached the server; the billing refusal must
		// leave diamonds at 10 on both sides.
		Assert.NotNull(acc.payload);
		Assert.Contains(LocalizationManager.GetInstance.GetLanguageValue("FailPurcase"), Run("show DialogParent"));
		Assert.Equal(10, acc.dia);
		Assert.Equal(10, GameData.GetInstance.wallet._dia);
		Assert.False(ShopUI.GetInstance.bPurchase);
	}
}
