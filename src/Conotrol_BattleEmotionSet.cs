/*
 * Keeps five emotion slots as 0/1 flags and lets the slot at EmotionBox be bought with diamonds,
 * or loads the shop scene. Start caches the popup scroll from the battle-setting scene's popup
 * component.
 */
using UnityEngine;
using System.Collections.Generic;

public class Conotrol_BattleEmotionSet : MonoBehaviour {
	GameObject PopupScroll;
    public UISprite[] UsedItemSprite = new UISprite[5];
    public UISprite[] UsedItemLockimg = new UISprite[5];
    
    List<ItemInfo> ItemInfoList = new List<ItemInfo>();
	en_ItemTab scrollType = en_ItemTab.None;

	int EmotionBox;
    int[] MyEmotionBox = new int[] { 1, 1, 1, 0, 0 };

    private void Start()
    {
		PopupScroll = Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene.GetComponent<Control_PopUp_CardBattleSetting>().PopupScroll;
	}


	public void BuyTalkConSlot()
    {
        // The purchase happens only when the slot is still 0 and at least 100 diamonds are held.
        // The price is taken, then the flag becomes 1; otherwise nothing changes.
        if (MyEmotionBox[EmotionBox] == 0 && Singleton<GameData>.GetInstance.wallet._dia >= 100)
        {
            Singleton<GameData>.GetInstance.wallet._dia -= 100;
            MyEmotionBox[EmotionBox] = 1;
        }
    }
    public void MoveToShop()
    {
        StartCoroutine(Singleton<SceneControlManager>.GetInstance.LoadSceneLevel(GameElements.en_scene.Shop));
    }
}
