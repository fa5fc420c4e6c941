/*
 * Shared helper for the card screens: it loads a grayscale shader and a normal shader once, swaps
 * them on NGUI textures, owns one card-detail popup, sorts cards and numbers, and keeps a short
 * card-move flag. Awake builds the popup as a hidden child of this object. ShowCardBigInfo,
 * CloseBigInfo and IsBigCardInfoActive all use that popup, so Awake must run before any of them is
 * called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CardDeckSetUtil : MonoBehaviour {

    public readonly int MAX_DECK = 5;                   // max deck count
    public readonly int MAX_SlotShowCnt = 7;            // card select screen rendering slot count;
    public readonly int MAX_TamerToggleVal = 6;         // tamer's grade satisfaction value
    /// <summary>
    /// This is not readonly because Awake lowers it from 8 to 6 on screens whose rate is below
    /// 0.99.
    /// </summary>
    public int MAX_CardBookShowCnt = 8;                 // card book screen rendering slot card count
    public UITweener.Method linear_method;

    Shader _grayShader;
    Shader _originShader;
    private GameObject BigInfoObj;
    bool bCardMove;

    void Awake() {

        bCardMove = false;
        _grayShader = Resources.Load("shader/grayScale") as Shader;
        _originShader = Resources.Load("shader/Unlit - Transparent Colored") as Shader;
        linear_method = UITweener.Method.Linear;
        // The popup is made only once and reused. Its group is kept at zero scale while hidden and
        // is set back to zero on each show.
        BigInfoObj = Instantiate(Resources.Load("Prefabs/Battle/CardInfo"), Vector3.zero, Quaternion.identity) as GameObject;
        BigInfoObj.transform.parent = transform;
        BigInfoObj.transform.localScale = Vector3.one;
        BigInfoObj.GetComponent<Control_BigCardInfo>()._bigInfoGroup.transform.localScale = Vector3.zero;
        BigInfoObj.SetActive(false);

        if (Singleton<GameUtiles>.GetInstance.GetScreenRate() < 0.99f) {
            MAX_CardBookShowCnt = 6;
        }
    }

    /* Chanage Gray Scale Shader */
    public Shader GetOriginShader() {
        return _originShader;
    }

    public Shader GetGrayShader() {
        return _grayShader;
    }

    public void ExchangeGrayShader(UITexture _texture, bool _isOrigin) {

        if (_isOrigin) {
            _texture.shader = GetOriginShader();
        }
        else {
            _texture.shader = GetGrayShader();
        }
    }

    /* displaying big CardInfo*/
    public void ShowCardBigInfo(int _seq, int _subSeq) {

        // A request made while the popup is already up is ignored, so a second tap does not replay
        // the sound or reload the data.
        if (BigInfoObj.activeSelf) {
            return;
        }

        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
        BigInfoObj.SetActive(true);
        BigInfoObj.GetComponent<Control_BigCardInfo>()._bigInfoGroup.transform.localScale = Vector3.zero;
        // Setdata runs as a coroutine on this behaviour, so the popup's content may fill in over
        // later frames after it becomes active.
        StartCoroutine(BigInfoObj.GetComponent<Control_BigCardInfo>().Setdata(_seq, _subSeq));
    }

    public void CloseBigInfo() {
        BigInfoObj.GetComponent<Control_BigCardInfo>().OnButtonClose();
    }

    /* Sorting integer list  */
    public List<int> AscendingSortintegerList(List<int> templist) {

        // OrderBy is stable and builds a new list, so the input list is left as it is. For
        // example, [3, 1, 3] gives [1, 3, 3]. An empty list gives an empty list.
        IEnumerable<int> query = null;
        List<int> cardlist = new List<int>();
        query = templist.OrderBy(compareitem => compareitem);

        cardlist.Clear();

        foreach (int cardseq in query) {
            cardlist.Add(cardseq);
        }

        return cardlist;
    }


    /* Sorting CardInfo list  */
    public List<CardInfo> AscendingSortCardinfoListByMana(List<CardInfo> templist) {

        IEnumerable<CardInfo> query = null;
        List<CardInfo> cardlist = new List<CardInfo>();
        // Cards with equal mana keep their input order. A card that was never loaded keeps the
        // constructor's mana of -1, so it sorts first.
        query = templist.OrderBy(compareitem => compareitem._mana);

        cardlist.Clear();

        foreach (CardInfo item in query) {
            cardlist.Add(item);
        }


        return cardlist;
    }

    public bool Get_bCardMove() {
        return bCardMove;
    }

    /// <summary>
    /// This only works when run through StartCoroutine. Passing true clears the flag by itself
    /// after 0.1 s, while false clears it at once. If calls overlap, an earlier coroutine can clear
    /// a flag that a later call has set.
    /// </summary>
    public IEnumerator Set_bCardMove(bool bMove = true) {
        bCardMove = bMove;

        if (bMove) {
            yield return new WaitForSeconds(0.1f);
            bCardMove = false;
        }
    }

    public bool IsBigCardInfoActive() {
        // activeInHierarchy also needs every parent to be active, unlike the activeSelf check in
        // ShowCardBigInfo, so this can return false while the popup itself is switched on.
        if (BigInfoObj.activeInHierarchy) {
            return true;
        }

        return false;
    }
}
