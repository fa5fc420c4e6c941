/*
 * Shows one class tile. RefreshUI stores the entry, resets the scale tween and sets the rank
 * sprite and name. It then styles and places the tile by comparing the tile's zero-based class
 * number with the player's userClass minus one. Upcoming classes get red tiles with medal counts,
 * passed ones get grey tiles with a check mark, and the current one is orange, lowered and pulsing
 * with the 1 to 1.4 scale tween.
 */
using UnityEngine;

public class Control_UserClassinfoItem : MonoBehaviour {

    public UISprite bgSprite;
    public UISprite userClassImg;
    public UILabel userClassExplain;

    public UILabel wintxt;
    public UILabel userWindcnt;
    public UILabel userClassName;

    public GameObject checkObj;

    UserClassInfo userClassInfo;

    public void RefreshUI( UserClassInfo _cinfo)
    {
        userClassInfo = _cinfo;
        gameObject.SetActive(true);
        userClassImg.transform.localScale = Vector3.one;
        userClassImg.GetComponent<TweenScale>().enabled = false;
        userClassImg.GetComponent<TweenScale>().from = Vector3.one;
        userClassImg.GetComponent<TweenScale>().to = Vector3.one * 1.4f;
        userClassImg.GetComponent<TweenScale>().duration = 0.2f;

        // The sprite lookup takes the one-based class number again.
        string _spriteName = Singleton<GameUtiles>.GetInstance.GetRankSpriteName(_cinfo.userClassNum + 1);
        userClassImg.spriteName = _spriteName.Trim().ToString();
        userClassName.text = userClassInfo.userClassName.ToString();

        userClassName.color = new Color32(255, 255, 255, 255);
        userWindcnt.fontSize = 64;
        userClassExplain.gameObject.SetActive(true);
        userWindcnt.gameObject.SetActive(true);

        // For userClass 25 the current tile is class number 24; 25 and above are upcoming, and 23
        // and below are passed.
        if ((Singleton<GameData>.GetInstance.user.userClass - 1) < userClassInfo.userClassNum)
        {
            //아직 올라갈 티어

            bgSprite.color = new Color32(187, 46, 26, 255);
            userWindcnt.fontSize = 64;
            DisableTween();
            checkObj.SetActive(false);
            // From class number 45 up, the value is shown as a top-rank count with a smaller font
            // instead of a medal count.
            if (userClassInfo.userClassNum >= 45)
            {
                userWindcnt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("TopRank") + " " + userClassInfo.userClassMedal + Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Person");
                userWindcnt.fontSize = 46;
                wintxt.gameObject.SetActive(false);
            }
            else
            {
                userWindcnt.text = userClassInfo.userClassMedal.ToString();
                wintxt.gameObject.SetActive(true);
                wintxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Medal_text");
            }

            // x is class number times 200, matching the 200-unit steps the popup scrolls by; the
            // current tile sits at y 10 instead of 60.
            transform.localPosition = new Vector3(userClassInfo.userClassNum * 200, 60, 0);
        }
        else if ((Singleton<GameData>.GetInstance.user.userClass-1) > userClassInfo.userClassNum)
        {
            //지나간 티어

            bgSprite.color = new Color32(108, 108, 108, 255);
            userClassName.color = new Color32(186,186,186,255);
            userWindcnt.gameObject.SetActive(false);
            userClassExplain.gameObject.SetActive(false);
            checkObj.SetActive(true);
            DisableTween();
            transform.localPosition = new Vector3(userClassInfo.userClassNum * 200, 60, 0);

        }
        else
        {
            //현재 내 티어

            bgSprite.color = new Color32(253, 158, 0, 255);
            userClassExplain.gameObject.SetActive(false);
            userWindcnt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Text_CurGrade");
            userWindcnt.fontSize = 50;
            checkObj.SetActive(false);
            userClassImg.GetComponent<TweenScale>().enabled = true;
            transform.localPosition = new Vector3(userClassInfo.userClassNum * 200, 10, 0);

        }
    }

    public void GradeFinishAni()
    {
        // Shrinks the image back to normal scale over 0.1 seconds after a 0.1-second delay.
        TweenScale _scaleEffect = TweenScale.Begin(userClassImg.gameObject, 0.1f, Vector3.one);
        _scaleEffect.eventReceiver = this.gameObject;
        _scaleEffect.method = UITweener.Method.Linear;
        _scaleEffect.callWhenFinished = "DisableTween";
        _scaleEffect.delay = 0.1f;
    }

    void DisableTween()
    {
    }
    public bool CheckuserClassFrag()
    {
        // Compares the zero-based class number with the one-based userClass, so with userClass 25
        // it is true for the tile numbered 25.
        if (userClassInfo.userClassNum == Singleton<GameData>.GetInstance.user.userClass)
            return true;
        return false;
    }
}
