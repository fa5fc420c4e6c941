/*
 * Tests the deck scene through the running client. EnterDeck creates a player; when seeding, it
 * changes the server account and restarts the client so the seeded data is loaded, and it always
 * opens Deck 2 from the battle setting. Tests page and filter the card book, build, rename, save
 * and discard decks, check the copy and size limits, and disassemble and manufacture cards. Each
 * outcome is compared on screen, in client data and in the server Account under Store.Lock. Book
 * returns the filtered list the book shows, and Item maps a card to its slot, 8 per page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerDriver;
using Account = GameServer.Account;
using BookMode = DeckUIAniManager.BookMode;
using Store = GameServer.Store;

[Collection("engine")]
public class DeckJobTests : IClassFixture<ServerFixture>
{
	/// <summary>
	/// Confirm is the popup's second same-named button and Cancel is the first.
	/// </summary>
	const string Confirm = "tap DialogParent/UIPopup_Cast(Clone)/ButtonWidget/UIPopup_Button(Clone)[1]";
	const string Cancel = "tap DialogParent/UIPopup_Cast(Clone)/ButtonWidget/UIPopup_Button(Clone)";

	// A new player past the tutorial (its skip), given `seed` on the server before signing in again (the old
	// session is still open, so the client asks first), who opens
	// "Deck 2" (empty) from the battle setting's deck list: the deck scene's book.
	static Account EnterDeck(Action<Account> seed = null)
	{
		string nick = PlayerDriver.NewPlayer("Decker");
		Run("tap ManagerGroup/TutorialManager OnButtonDown_Skip", "wait 1");
		Account acc = PlayerDriver.Account(nick);
		// The server stores tutorial 5 once the skip has been sent.
		Assert.Equal(5, acc.tutorial);
		if (seed != null)
		{
			lock (Store.Lock)
				seed(acc);
			// The client is restarted after the seed so that signing in again loads the changed
			// account.
			Engine.Reset();
			Program.Start();
			Run("wait 9", Confirm, "wait 5", "tap TouchToStart", "wait 3");
		}
		// OnButtonDown_ModifyDeck is invoked on the third same-named deck item, and the prompt is
		// confirmed to open the deck scene.
		Run("tap MainLobbyUI/Button_Battle", "wait 3", "tap 02_DeckselectBox", "wait 3", "tap \"Custom_item(Clone)[2]\" OnButtonDown_ModifyDeck", "wait 1", Confirm, "wait 8");
		Assert.Equal("7CardDeck", Application.loadedLevelName);
		Assert.Equal("Deck 2", Text("CardDeckInfoGroup/TxtDeckName"));
		return acc;
	}

	static List<CardInfo> Book() { return CardDeckSetScene.GetInstance.GetSendAllFilterList(); }

	[Fact]
	public void Card_book_turns_pages_filters_and_opens_the_big_card()
	{
		EnterDeck();
		// The book holds 8 cards a page, so this rounds up. For example, 17 cards make (17 + 7) /
		// 8 = 3 pages. The second page starts at Book()[8].
		int pages = (Book().Count + 7) / 8;
		Assert.Equal("1 / " + pages, Text("TxtWholeCount"));
		Run("tap Button_PageRight", "wait 2");
		Assert.Equal("2 / " + pages, Text("TxtWholeCount"));
		Assert.Equal(Book()[8]._cardName, Text("CardItem_1/CardName"));

		Run("tap ToggleButtons/02_Toggle_Filter_Tamer2", "wait 2");
		Assert.NotEmpty(Book());
		// This tamer filter leaves water cards that are not monsters.
		Assert.All(Book(), c => Assert.True(c._attribute == CardElements.en_attribute.water && c._type != CardElements.en_type.monster));
		Run("tap ManaFilter/Button_Mana3", "wait 2");
		Assert.NotEmpty(Book());
		Assert.All(Book(), c => Assert.Equal(3, c._mana));
		Assert.Equal("3", Text("CardItem_1/CardCost"));

		Run("tap Button_Filter", "wait 1");
		// The toggle is reached by reflection on its public field. Unticking it is saved into the
		// "Detailsort" flags when Apply is pressed.
		PopupToggle("btn_isTamer_earth").value = false;
		Run("tap Popup_DetailSortSetting(Clone)/Button_Apply", "wait 1", "tap ManaFilter/Button_Mana1", "wait 2");
		// The unticked toggle shows as the only False among the first four saved flags.
		Assert.StartsWith("True;True;False;True;", PlayerPrefs.GetString("Detailsort"));
		Assert.NotEmpty(Book());
		// Earth non-monster cards drop out of the book, while wind cards stay in it.
		Assert.DoesNotContain(Book(), c => c._attribute == CardElements.en_attribute.earth && c._type != CardElements.en_type.monster);
		Assert.Contains(Book(), c => c._attribute == CardElements.en_attribute.wind);

		string name = Text("CardItem_1/CardName");
		Run("tap CardItem_1", "wait 2");
		Assert.Equal(name, Text("CardInfo(Clone)/_explain_CardName"));
		Run("tap CardInfo(Clone)/_screenClick", "wait 1");
		Assert.False(CardDeckSetScene.GetInstance.pCardDeckSetUtil.IsBigCardInfoActive());
	}

	static UIToggle PopupToggle(string field)
	{
		Popup_DetailSortSetting p = GameObject.Find("Popup_DetailSortSetting(Clone)").GetComponent<Popup_DetailSortSetting>();
		// GetField returns null for a name that is not a public field, and the call on it would
		// then throw.
		return (UIToggle)typeof(Popup_DetailSortSetting).GetField(field).GetValue(p);
	}

	[Fact]
	public void Deck_is_built_card_by_card_renamed_saved_and_unsaved_edits_are_asked_about()
	{
		Account acc = EnterDeck();
		Run("tap 04_Button_EditDeck", "wait 9");
		string first = Text("CardItem_1/CardName");
		// Two copies of the first item and one of the second make 3 cards. The first card's two
		// copies share one slot marked x2, and its book count goes blank.
		Run("drag CardItem_1 pDeckGrid", "wait 1", "drag CardItem_1 pDeckGrid", "wait 1", "drag CardItem_2 pDeckGrid", "wait 1");
		Assert.Equal("3 / 30", Text("CardDeckInfoGroup/TxtDeckCount"));
		Assert.Equal(first, Text("pDeckGrid/01Deck_Slot_item(Clone)/cardName"));
		Assert.Equal("x2", Text("pDeckGrid/01Deck_Slot_item(Clone)/cardCount"));
		Assert.Equal("", Text("CardItem_1/CardCount"));
		// Dragging the second deck slot back onto the book removes one card.
		Run("drag pDeckGrid/01Deck_Slot_item(Clone)[1] CardBook", "wait 1");
		Assert.Equal("2 / 30", Text("CardDeckInfoGroup/TxtDeckCount"));

		// Saving an incomplete deck asks first. Cancelling and then using the recommendation fills
		// the deck to 30.
		Run("tap Button_Save", "wait 1");
		Assert.Contains(LocalizationManager.GetInstance.GetLanguageValue("AskIncompleteDeckSave"), Run("show DialogParent"));
		Run(Cancel, "wait 1", "tap buttonRecommend", "wait 1", Confirm, "wait 3");
		Assert.Equal("30 / 30", Text("CardDeckInfoGroup/TxtDeckCount"));

		Run("tap _editDeckNameImg", "wait 1", "type Popup_ChangeDeckName/InputDeckName Water Deck", "tap Popup_ChangeDeckName/Button_Confirm", "wait 1");
		Assert.Equal("Water Deck", Text("CardDeckInfoGroup/TxtDeckName"));
		Run("tap Button_Save", "wait 2");
		Assert.Contains(LocalizationManager.GetInstance.GetLanguageValue("SaveSuccessful"), Run("show DialogParent"));
		// The server's copy sits at tamer 0, second deck. It must have 30 owned cards with at most
		// 2 of each, and its card string must equal the client's.
		GameServer.Deck saved = acc.decks[0][1];
		Assert.Equal("Water Deck", saved.name);
		Assert.Equal(30, Store.Seqs(saved.card).Count);
		Assert.True(Store.Owns(acc, Store.Seqs(saved.card)));
		Assert.Equal(saved.card, GameData.GetInstance.characterList[0].deckList[1].card);
		Assert.True(Store.Seqs(saved.card).GroupBy(s => s).All(g => g.Count() <= 2));

		// Emptying the deck and backing out prompts about the edit. Cancel discards it, which
		// restores 30 on screen and leaves the server deck unchanged.
		Run(Cancel, "wait 3", "tap 04_Button_EditDeck", "wait 9", "tap Button_Empty", "wait 1", Confirm, "wait 3");
		Assert.Equal("0 / 30", Text("CardDeckInfoGroup/TxtDeckCount"));
		Run("tap _buttonBack", "wait 1");
		Assert.Contains(LocalizationManager.GetInstance.GetLanguageValue("SaveEdit"), Run("show DialogParent"));
		Run(Cancel, "wait 3");
		Assert.Equal("30 / 30", Text("CardDeckInfoGroup/TxtDeckCount"));
		Assert.Equal(30, Store.Seqs(acc.decks[0][1].card).Count);
		// Leaving the editor with no changes shows no prompt and returns the book to BOOK mode.
		Run("tap 04_Button_EditDeck", "wait 9", "tap _buttonBack", "wait 3");
		Assert.DoesNotContain("UIPopup_Cast", Run("show DialogParent"));
		Assert.Equal(BookMode.BOOK, DeckUIAniManager.GetInstance.bBookEditMode);
	}

	// The book item that shows the first card `pick` chooses, turning pages from the first.
	static string Item(Func<CardInfo, bool> pick)
	{
		// The book must start on its first page. For example, index 19 turns 2 pages and lands on
		// CardItem_4.
		int i = Book().FindIndex(c => pick(c));
		Assert.True(i >= 0);
		for (int p = 0; p < i / 8; p++)
			Run("tap Button_PageRight", "wait 2");
		return "CardItem_" + (i % 8 + 1);
	}

	[Fact]
	public void A_third_copy_or_a_thirty_first_card_is_refused()
	{
		EnterDeck(a => a.cards.Add(29));
		Run("tap 04_Button_EditDeck", "wait 9");
		string sprite = Item(c => c._seq == 29);
		Assert.Equal("x3", Text(sprite + "/CardCount"));
		// After the seed the book shows three copies. The third drag is refused because a deck
		// holds at most two copies, which leaves x1 in the book.
		Run("drag " + sprite + " pDeckGrid", "wait 1", "drag " + sprite + " pDeckGrid", "wait 1", "drag " + sprite + " pDeckGrid", "wait 1");
		Assert.Contains(LocalizationManager.GetInstance.GetLanguageValue("CanNotInsertCard"), Run("show DialogParent"));
		Assert.Equal("2 / 30", Text("CardDeckInfoGroup/TxtDeckCount"));
		Assert.Equal("x1", Text(sprite + "/CardCount"));
		Run(Cancel, "wait 1", "tap buttonRecommend", "wait 1", Confirm, "wait 3");
		Assert.Equal("30 / 30", Text("CardDeckInfoGroup/TxtDeckCount"));
		// With the deck full, adding any card that still has copies in the book is refused, and
		// the total stays at 30.
		Run("drag " + Item(c => c.Cnt > 0) + " pDeckGrid", "wait 1");
		Assert.Contains(LocalizationManager.GetInstance.GetLanguageValue("CanNotInsertCard"), Run("show DialogParent"));
		Assert.Equal(30, CardDeckSetScene.GetInstance.GetMyDeckTotalCount());
	}

	// Four owned copies of a normal earth card, and earth spirits enough for one manufacture.
	static void Seed(Account a)
	{
		a.cards.AddRange(new[] { 32, 32, 32, 32 });
		a.spirit[2] = Store.ManufactureByGrade[1];
	}

	[Fact]
	public void Cards_are_disassembled_by_hand_and_auto_and_one_is_manufactured()
	{
		Account acc = EnterDeck(Seed);
		Run("tap button_DisassembleMode", "wait 3");
		Assert.Equal(BookMode.DISASSEMBLE, DeckUIAniManager.GetInstance.bBookEditMode);
		// In disassemble mode the book lists only the seeded card, with all 4 copies.
		CardInfo guard = Book().Single();
		Assert.Equal(32, guard._seq);
		Assert.Equal(4, guard.Cnt);
		Run("tap " + Item(c => c._seq == 32), "wait 1");
		Assert.Equal("1", Text("grade_normalCnt"));
		Run("tap button_Disassemble", "wait 1", Confirm, "wait 5");
		// One normal earth disassembly adds one DecompositionByGrade[1] to the seeded spirits, and
		// the server, the wallet and the card string all agree.
		int earth = Store.ManufactureByGrade[1] + Store.DecompositionByGrade[1];
		Assert.Equal(3, acc.cards.Count);
		Assert.Equal(earth, acc.spirit[2]);
		Assert.Equal(earth, GameData.GetInstance.wallet._spiritEarth);
		Assert.Equal("32,32,32", GameData.GetInstance.cards._allCard);

		// Auto-disassemble selects the single copy above two, so two copies are left.
		Assert.Equal(new[] { 3 }, Book().Where(c => c.Cnt > 2).Select(c => c.Cnt));
		Run("wait 2", "tap button_autoDisassemble", "wait 1");
		Assert.Equal("1", Text("grade_normalCnt"));
		Run("tap button_Disassemble", "wait 1", Confirm, "wait 5");
		earth += Store.DecompositionByGrade[1];
		Assert.Equal(new[] { 32, 32 }, acc.cards);
		Assert.Equal("32,32", GameData.GetInstance.cards._allCard);

		Run("tap _buttonBack", "wait 5", "tap button_AssembleMode", "wait 3");
		Assert.Equal(BookMode.MANUFACTURE, DeckUIAniManager.GetInstance.bBookEditMode);
		// Manufacturing the first normal earth card in the book adds it to the account and costs
		// ManufactureByGrade[1] earth spirits.
		Func<CardInfo, bool> earthNormal = c => c._attribute == CardElements.en_attribute.earth && c._grade == CardElements.en_grade.normal;
		int seq = Book().First(earthNormal)._seq;
		Run("tap " + Item(earthNormal), "wait 1", "tap button_Assemble", "wait 1", Confirm, "wait 6");
		Assert.Equal(new[] { 32, 32, seq }, acc.cards);
		Assert.Equal(earth - Store.ManufactureByGrade[1], acc.spirit[2]);
		Assert.Equal(acc.spirit[2], GameData.GetInstance.wallet._spiritEarth);
		Assert.Equal("32,32," + seq, GameData.GetInstance.cards._allCard);
	}

	[Fact]
	public void Characters_are_chosen_for_the_deck_and_the_book_returns_to_the_lobby()
	{
		EnterDeck();
		// Picking the third tamer slot makes Stony current, and the deck shown switches to that
		// tamer's full Deck 1.
		Run("tap _tamerSelectObj/curTamerInfoObj", "wait 2", "tap _scroll/2_Slot_Tamer(Clone)", "wait 3");
		Assert.Equal(GameData.GetInstance.txt_tamerName[2], Text("_tamerSelectObj/_tamerName"));
		Assert.Equal(2, CardDeckSetScene.GetInstance.GetEditTamerIndex());
		Assert.Equal(GameElements.en_character.Stony, GameData.GetInstance.tamerIndex);
		Assert.Equal("Deck 1", Text("CardDeckInfoGroup/TxtDeckName"));
		Assert.Equal("30 / 30", Text("CardDeckInfoGroup/TxtDeckCount"));
		Run("tap 04_Button_EditDeck", "wait 9");
		// The deck grid has one slot per distinct card in the saved card string.
		Assert.Equal(GameData.GetInstance.characterList[2].deckList[0].card.Split(',').Distinct().Count(), GameObject.Find("pDeckGrid").transform.childCount);
		Run("tap _buttonBack", "wait 3", "tap _buttonClose", "wait 3");
		Assert.Equal("5Lobby", Application.loadedLevelName);
	}
}
