using UnityEngine;

public class Control_SelectTamerSlot : MonoBehaviour {

    /// <summary>
    /// 테이머 이름
    /// </summary>
    public UILabel _tamerName;

    /// <summary>
    /// 테이머 그림
    /// </summary>
    public UISprite _tamerImage;

    /// <summary>
    /// 속성 아이콘
    /// </summary>
    public UISprite _tamerElement;

    /// <summary>
    /// 테이머 선택인덱스
    /// </summary>
    public int _tameridx;

    // 선택 테이머 움직임 지정.
    private bool isClick = false;

    /// <summary>
    /// 인스턴스 생성시 초기화.
    /// </summary>
    void Awake()
    {
        isClick = false;
    }
	
    /// <summary>
    /// 테이머 선택화면 그림 암수트 그림 표시.
    /// </summary>
    public void InitializeUI(int tameridx)
    {
        _tameridx = tameridx;
         // The index must be valid for both the name and element lists in GameData.
         _tamerName.text =  Singleton<GameData>.GetInstance.txt_tamerName[_tameridx];
	     // The sprite number is one higher than the index, so index 0 uses "character1_banner".
	     _tamerImage.spriteName = "character" + (_tameridx + 1) + "_banner";
	     _tamerElement.spriteName = "icon_ele_" + Singleton<GameData>.GetInstance.txt_TamerElement[tameridx];
    }

    /// <summary>
    /// 테이머 버튼 선택시.
    /// </summary>
    public void OnButtonDown_SelectTamer()
    {
        // Passes the stored index to the tamer selection object held by the deck scene.
        Singleton<CardDeckSetScene>.GetInstance._tamerSelectObj.GetComponent<Control_TamerSelect>().SelectTamer(_tameridx);
    }
}
