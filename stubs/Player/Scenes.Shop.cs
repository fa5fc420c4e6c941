// Stands in for the Unity project's scenes and prefabs (see Scenes.cs): the shop part.
using System;
using UnityEngine;

public static partial class Scenes
{
	static void RegisterShop()
	{
		Engine.RegisterScene("8Shop", Shop);
		Engine.RegisterPrefab("Prefabs/Shop/ShopItemSlot", ItemSlot);
		Engine.RegisterPrefab("Prefabs/Shop/CardBoosterItem", g => { g.AddComponent<BoxCollider>(); g.AddComponent<Control_Boosterpack_Card>().CardName = Child(g, "CardName").AddComponent<UILabel>(); });
	}

	static void ItemSlot(GameObject g)
	{
		g.AddComponent<BoxCollider>();
		Control_ItemSlot s = g.AddComponent<Control_ItemSlot>();
		s._name.name = "02_Item_Name";
		Button(s.Button_Info, s, "OnButtonDown_ShowInfo");
		foreach (Component c in new Component[] { s._descript_name, s._comment_txt, s._commentbg })
			c.transform.parent = s._descriptGroup.transform;
		foreach (Component c in new Component[] { s._priceSale_txt, s._amountSale_txt, s._yellowEvent_txt, s._redBadge_txt, s._priceSaleImg, s._amountSaleImg })
			c.gameObject.SetActive(false);
		s._descriptGroup.SetActive(false);
		s._img_lock.SetActive(false);
	}

	static void Shop()
	{
		GameObject ui = UIRoot();
		Child(new GameObject("LowDialogUIRoot"), "Camera").AddComponent<Camera>();
		ShopUI shop = Child(ui, "02_ShopUI").AddComponent<ShopUI>();
		Control_Popup_Purchase pp = shop._popup_Purchase.AddComponent<Control_Popup_Purchase>();
		Button(Child(shop._popup_Purchase, "03_Button_purchase"), pp, "OnButtonDown_Purchase");
		Button(pp.closeButton, pp, "OnButtonDown_Close");
		GameObject open = shop._popup_BoosterPackOpen;
		open.name = "Popup_BoosterPackEffectObj";
		Control_Popup_BoosterPackEffect be = BoosterEffect(open);
		be._repurchaseButton.transform.parent = be._repurchaseButtonGroup.transform;
		be._repurchaseQuitButton.transform.parent = be._repurchaseButtonGroup.transform;
		Button(be._repurchaseButton, be, "OnButtonDown_RePuchase");
		Button(be._repurchaseQuitButton, be, "OnButtonDown_Done");
		be._recieveDone_label.transform.parent = be._recieveDone.transform;
		be._recieveDone_label.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Done");
		be._rePurchasePrice.transform.parent = be._repurchaseButton.transform;
		be.moneyType.transform.parent = be._repurchaseButton.transform;
		GameObject back = Child(ui, "Button_ReturnToLobby");
		back.AddComponent<BoxCollider>();
		Button(back, shop, "OnButtonDown_Close");
		Button(Child(ui, "Button_PackTab"), shop, "OnButtonDown_PackTab");
		Button(Child(ui, "Button_GemGold"), shop, "GotoGemGoldTab");
		TutorialShop();
	}

	// The booster pack popup, as the shop holds it and as mail rewards open it.
	static Control_Popup_BoosterPackEffect BoosterEffect(GameObject g)
	{
		g.AddComponent<BoxCollider>();
		Control_Popup_BoosterPackEffect be = g.AddComponent<Control_Popup_BoosterPackEffect>();
		be._blockModal.AddComponent<BoxCollider>();
		be._recieveDone.name = "02_Button_Recieve";
		Button(be._recieveDone, be, "OnButtonDown_Done");
		return be;
	}
}
