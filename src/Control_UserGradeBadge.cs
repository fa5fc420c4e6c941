/*
 * Shows the user's rank badge: a grade sprite, a row of point markers for grades below the top
 * one, and a digit readout. It animates points being added or removed one at a time. Grade rows
 * come from AssetManager's _gradeDictionary, and each row's Point column sets how many points that
 * grade spans. ShowAddSubPoint or the test button starts ShowChargingAni, which moves
 * tempGradePoint by one and recomputes tempGrade. The InitializeUI coroutine then redraws the
 * markers, and CheckPointNumber redraws the digits and effects. ScaleOutThis then either feeds
 * leftpoint back into ShowAddSubPoint or writes grade and points back to GameData.
 */
using UnityEngine;
using System.Collections;

public class Control_UserGradeBadge : MonoBehaviour
{

    /// <summary>
    /// Three digit sprites, left, centre and right; CheckPointNumber resets their positions and
    /// hides them on every call before relabelling.
    /// </summary>
    public UISprite[] number_img;
    public UISprite gradeBadge;
    public UISprite gradeBadgeCover;

    /// <summary>
    /// One marker group per point count, starting at three: a grade with N points uses
    /// pointParent[N - 3], whose children are point_k_bg objects each holding a point_k marker.
    /// </summary>
    public GameObject[] pointParent;

    private GameObject effectshine;
    private GameObject effectopen;
    private GameObject effectclose;
    private GameObject effectgradeUp;
    private GameObject effectgradeDown;

    private float _scale;
    private int userPoint;
    private int tempGrade;
    private int tempGradePoint;
    /// <summary>
    /// Set by the test button and cleared when a chain of point steps ends, so another press is
    /// ignored until then.
    /// </summary>
    private bool bClick;
    /// <summary>
    /// Raised by ShowChargingAni when a step crosses a grade boundary; the next CheckPointNumber
    /// plays the up or down effect and clears it.
    /// </summary>
    private bool bClassUp;
    private bool bClassDown;
    /// <summary>
    /// Direction of the current step: true adds a point, false removes one; the redraw uses it to
    /// pick the open or close effect.
    /// </summary>
    private bool bCharge = true;
    private int Max_Grade;
    /// <summary>
    /// Sum of the Point column over all grades; the top grade starts at this total, so with rows of
    /// 3, 3 and 4 points it is 10.
    /// </summary>
    private int Max_normalGrade;
    /// <summary>
    /// Extra points allowed above Max_normalGrade; charging stops at Max_normalGrade + 99.
    /// </summary>
    private int Max_Limit;
    /// <summary>
    /// Points still to apply in the current chain; ScaleOutThis passes a nonzero value back to
    /// ShowAddSubPoint.
    /// </summary>
    private int leftpoint;

    /// <summary>
    /// Column indices into each row of _gradeDictionary.
    /// </summary>
    enum grade_category {
        GradeNum = 0,
        Point = 1,
        Image = 2,
    }


    void Awake()
    {
        Max_Limit = 99;

        // 카운팅 정보 초기화.
        Max_Grade = Singleton<AssetManager>.GetInstance._gradeDictionary.Count;

        Max_normalGrade = 0;
        for (int i= 0; i < Max_Grade; i++) {
            string [] gradestr = Singleton<AssetManager>.GetInstance._gradeDictionary[i];
            int pointCount = System.Convert.ToInt32(gradestr[(int)grade_category.Point].ToString());
            Max_normalGrade += pointCount;
        }

        // Working copies of the user's grade and points, written back to GameData only when a
        // chain ends or a zero step is requested.
        tempGrade = Singleton<GameData>.GetInstance.user.grade;

        tempGradePoint = Singleton<GameData>.GetInstance.user.gradePoint;

        effectshine =Singleton<AssetManager>.GetInstance.LoadEffect("35_UI_grade_backglow", base.transform,Vector3.zero, false, false, true, GameUtiles.en_layer.UI);
        effectshine.transform.localScale = Vector3.one;
        effectshine.SetActive(false);

        effectopen =Singleton<AssetManager>.GetInstance.LoadEffect("35_UI_grade_scoreup", base.transform,new Vector3(0f, 0.2f, 0f), false, false, true, GameUtiles.en_layer.DialogLayer);
        effectopen.SetActive(false);
        effectclose =Singleton<AssetManager>.GetInstance.LoadEffect("35_UI_grade_scoredown", base.transform,new Vector3(0f, 0.2f, 0f), false, false, true, GameUtiles.en_layer.DialogLayer);
        effectclose.SetActive(false);

        effectgradeUp =Singleton<AssetManager>.GetInstance.LoadEffect("35_UI_grade_Up", base.transform,new Vector3(-30,-55,0), false, false, true, GameUtiles.en_layer.DialogLayer);
        effectgradeUp.transform.localScale = Vector3.one;
        effectgradeUp.SetActive(false);

        effectgradeDown =Singleton<AssetManager>.GetInstance.LoadEffect("35_UI_grade_Down", base.transform,new Vector3(-30,-55,0), false, false, true, GameUtiles.en_layer.DialogLayer);
        effectgradeDown.transform.localScale = Vector3.one;
        effectgradeDown.SetActive(false);

        // Starts at zero scale, so the badge stays invisible until ScaleOutThis tweens it up after
        // the first redraw.
        gameObject.transform.localScale = Vector3.zero;
    }

    public void VisibleShineEffect(bool bShow)
    {
        if (effectshine != null) {
            if (bShow) {
                effectshine.SetActive(true);
            } else {
                effectshine.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Draws the badge for the stored tempGrade and tempGradePoint without effects and keeps scale
    /// for the later scale-in tween.
    /// </summary>
    public void InitializeUI(float scale = 1)
    {
        _scale = scale;
        string [] gradestr = Singleton<AssetManager>.GetInstance._gradeDictionary[tempGrade];

        int pointCount = 0;
        // Grade 0 is drawn as a three-point grade, whatever its row says.
        if (tempGrade == 0) {
            pointCount = 3;
        } else {
            pointCount = System.Convert.ToInt32(gradestr[(int)grade_category.Point].ToString());
        }

        for (int i = 0; i < pointParent.Length; i++) {
            if (i == pointCount - 3) {
                pointParent[i].SetActive(true);
            } else {
                pointParent[i].SetActive(false);
            }
        }

        // normal Class UP.
        if (tempGrade < Max_Grade - 1) {
            
            int max_point = 0;
            int pointnum = 0;
            // Walks cumulative grade sizes to find how far tempGradePoint is into its band: with
            // rows 3, 3, 4 and 5 points, the first band ends at 3 and 5 < 6, so pointnum is 2.
            for (int i = 0; i < Max_Grade; i++) {
                string [] gradestr_ = Singleton<AssetManager>.GetInstance._gradeDictionary[i];
                int pointCount_ = System.Convert.ToInt32(gradestr_[(int)grade_category.Point].ToString());

                if (tempGradePoint < max_point + pointCount_) {
                    pointnum = tempGradePoint - max_point;
                    break;
                }
                max_point += pointCount_;
            }

            // 이미지 카운팅.
            int pointParentChildCount =  pointParent[pointCount - 3].transform.childCount;
            // Lights markers point_1 to point_pointnum and hides the rest.
            for (int i =0; i < pointParentChildCount; i++) {
                (pointParent[pointCount-3].transform.Find("point_"+(i+1)+"_bg").transform.Find("point_"+(i+1))).gameObject.SetActive(false);
                if (i < pointnum) {
                    (pointParent[pointCount-3].transform.Find("point_"+(i+1)+"_bg").transform.Find("point_"+(i+1))).gameObject.SetActive(true);
                } else {
                    (pointParent[pointCount-3].transform.Find("point_"+(i+1)+"_bg").transform.Find("point_"+(i+1))).gameObject.SetActive(false);
                }
            }
            gradeBadgeCover.spriteName = "icon_grade_highlight1";
        } else {
            // GOD Class UP.
            gradeBadgeCover.spriteName = "icon_grade_highlight2";
            // The top grade has no markers, so the badge sprite moves down into their space.
            gradeBadge.transform.localPosition = new Vector3(0,-40,0);

            for (int i = 0; i < pointParent.Length; i++) {
                pointParent[i].gameObject.SetActive(false);
            }
        }

        gradeBadge.spriteName = gradestr[(int)grade_category.Image].ToString().Trim();
        if (tempGrade < Max_Grade - 1) {
            CheckPointNumber(tempGrade, false);
        } else {
            // At the top grade the readout shows points above Max_normalGrade plus one, so
            // reaching the top shows 1.
            CheckPointNumber(tempGradePoint - Max_normalGrade + 1, true);
        }
    }

    /// <summary>
    /// Coroutine redraw for a grade and a point count within it; with bEffect it plays the open
    /// effect on the newest marker or the close effect on the one just removed, pausing between
    /// steps.
    /// </summary>
    public IEnumerator InitializeUI(int _gradeNum, int _point, bool bEffect, float scale = 1)
    {
        _scale = scale;
        string [] gradestr = Singleton<AssetManager>.GetInstance._gradeDictionary[_gradeNum];

        int pointCount = System.Convert.ToInt32(gradestr[(int)grade_category.Point].ToString());
        // A zero or negative Point value is treated as three points, the smallest marker group.
        if (pointCount <= 0) {
            pointCount = 3;
        }

        // The top-grade layout is chosen by tempGrade, not by _gradeNum.
        if (tempGrade >= Max_Grade - 1) {
            for (int i = 0; i < pointParent.Length; i++) {
                pointParent[i].SetActive(false);
            }
            gradeBadge.transform.localPosition = new Vector3(0,-40,0);
            gradeBadgeCover.spriteName = "icon_grade_highlight2";
        } else {
            for (int i = 0; i < pointParent.Length; i++) {
                if (i == pointCount - 3) {
                    pointParent[i].SetActive(true);
                } else {
                    pointParent[i].SetActive(false);
                }
            }

            // 이미지 카운팅.
            int pointParentChildCount =  pointParent[pointCount - 3].transform.childCount;
            for (int i =0; i < pointParentChildCount; i++) {
                (pointParent[pointCount - 3].transform.Find("point_"+(i+1)+"_bg").transform.Find("point_"+(i+1))).gameObject.SetActive(false);
                if (i < _point) {
                    (pointParent[pointCount - 3].transform.Find("point_"+(i+1)+"_bg").transform.Find("point_"+(i+1))).gameObject.SetActive(true);

                    // When adding, the last lit marker is the one just gained; the open effect
                    // moves onto it and, with bEffect, plays for 0.2 s.
                    if (i == _point-1) {
                        if (bCharge) {
                            effectopen.SetActive(false);
                            effectopen.transform.parent = (pointParent[pointCount - 3].transform.Find("point_"+(i+1)+"_bg").transform.Find("point_"+(i+1))).gameObject.transform;
                            effectopen.transform.localPosition = Vector3.zero;
                            effectopen.transform.localScale = Vector3.one * scale;
                            if (bEffect) {
                                effectopen.SetActive(true);
                                yield return new WaitForSeconds(0.2f);
                            }
                        } else {
                            effectclose.SetActive(false);
                        }
                    }
                } else {
                    // 여기서 버튼 터치가 이루어졌는지 확인하여 하나 줄어들도록 한다.
                    if (!bCharge && _point == i) {
                        effectclose.transform.parent = (pointParent[pointCount - 3].transform.Find("point_"+(i+1)+"_bg").transform.Find("point_"+(i+1))).gameObject.transform;
                        effectclose.transform.localPosition = Vector3.zero;
                        effectclose.transform.localScale = Vector3.one * scale;
                        effectclose.transform.parent = this.transform;

                        if (bEffect) {
                            effectclose.SetActive(true);
                            yield return new WaitForSeconds(0.3f);
                        }
                    }

                    (pointParent[pointCount - 3].transform.Find("point_"+(i+1)+"_bg").transform.Find("point_"+(i+1))).gameObject.SetActive(false);
                    // Each unlit marker adds a 0.1 s pause.
                    yield return new WaitForSeconds(0.1f);
                }
            }
        }

         // 등급 배지 이미지 표시.
        gradeBadge.spriteName = gradestr[(int)grade_category.Image].ToString().Trim();
        if (_gradeNum < Max_Grade - 1) {
            CheckPointNumber(_gradeNum, false);
        } else {
            CheckPointNumber(tempGradePoint - Max_normalGrade + 1, true);
        }
        // If a season result popup is open, its finish animation starts once the badge is redrawn.
        if (GameObject.Find("Popup_RankGameSeasonResult(Clone)") != null)
        {
            StartCoroutine(GameObject.Find("Popup_RankGameSeasonResult(Clone)").GetComponent<Control_Popup_RankGameSeasonResult>().ShowFinishSeasonObj());
        }
    }

    /// <summary>
    /// Redraws the digit readout and grade effects, then starts the scale-in; blimit false shows 15
    /// minus num, blimit true shows the absolute value of num.
    /// </summary>
    void CheckPointNumber(int num, bool blimit)
    {
        number_img[0].transform.localPosition = new Vector3(-100, 0, 0);
        number_img[1].transform.localPosition = new Vector3(0, 0, 0);
        number_img[2].transform.localPosition = new Vector3(100, 0, 0);

        number_img[0].gameObject.SetActive(false);
        number_img[1].gameObject.SetActive(false);
        number_img[2].gameObject.SetActive(false);

        effectshine.SetActive(false);
        effectgradeUp.SetActive(false);
        effectgradeDown.SetActive(false);

        if (bClassUp) {
            effectgradeUp.SetActive(true);
            effectshine.SetActive(true);
        }
        if (bClassDown) {
            effectgradeDown.SetActive(true);
        }
        bClassUp = false;
        bClassDown = false;

        // blimit 이 true인지 false 인지에 따라 표시를 구분.
        // 원래 등급이라면 다음 등급까지 15(12+3)점이 표시된다.
        if (!blimit) {
            // For grade 3 this gives 12, drawn as 1 and 2 side by side; below 0 is clamped to 0.
            num = 15 - num;
            if (num < 10) {
                if (num < 0) {
                    num = 0;
                }
                number_img[1].gameObject.SetActive(true);
                number_img[1].spriteName = "icon_grade_number"+num;
            } else if (num >= 10 && num <= 15) {
                number_img[1].gameObject.SetActive(true);
                number_img[2].gameObject.SetActive(true);

                number_img[1].spriteName = "icon_grade_number"+num.ToString()[0];
                number_img[2].spriteName = "icon_grade_number"+num.ToString()[1];
                number_img[1].transform.localPosition = new Vector3(-55, 0, 0);
                number_img[2].transform.localPosition = new Vector3(55, 0, 0);
            }
        } else {
            // One to three digits are drawn, and four or more show a single 0; with Max_Limit at
            // 99 the largest value passed from the charge path is 100.
            num = Mathf.Abs(num);

            switch(num.ToString().Length) {
            case 1:
                number_img[1].gameObject.SetActive(true);
                number_img[1].spriteName = "icon_grade_number"+num;
                break;
            case 2:
                number_img[1].gameObject.SetActive(true);
                number_img[2].gameObject.SetActive(true);

                number_img[1].spriteName = "icon_grade_number"+num.ToString()[0];
                number_img[2].spriteName = "icon_grade_number"+num.ToString()[1];
                number_img[1].transform.localPosition = new Vector3(-55, 0, 0);
                number_img[2].transform.localPosition = new Vector3(55, 0, 0);
                break;
            case 3:
                number_img[0].gameObject.SetActive(true);
                number_img[1].gameObject.SetActive(true);
                number_img[2].gameObject.SetActive(true);
                number_img[0].spriteName = "icon_grade_number"+num.ToString()[0];
                number_img[1].spriteName = "icon_grade_number"+num.ToString()[1];
                number_img[2].spriteName = "icon_grade_number"+num.ToString()[2];
                break;
            default:
                number_img[0].gameObject.SetActive(false);
                number_img[2].gameObject.SetActive(false);
                number_img[1].gameObject.SetActive(true);
                number_img[1].spriteName = "icon_grade_number0";
                break;
            }
        }

        // The scale-in, and with it the rest of a point chain, runs only while the badge is active
        // in the hierarchy.
        if (gameObject.activeInHierarchy) {
            StartCoroutine(ScaleOutThis());
        }
    }

    /// <summary>
    /// Tweens to _scale over 0.1 s, then either continues the chain with leftpoint or ends it,
    /// clearing bClick and saving grade and points.
    /// </summary>
    private IEnumerator ScaleOutThis()
    {
        TweenScale tScale = TweenScale.Begin(gameObject, 0.1f, Vector3.one * _scale);
        tScale.eventReceiver = gameObject;
        tScale.method = UITweener.Method.Linear;
        yield return new WaitForSeconds(0.1f);

        if (Mathf.Abs(leftpoint) > 0) {
            ShowAddSubPoint(leftpoint);
        } else {
            bClick = false;
            Singleton<GameData>.GetInstance.user.grade = tempGrade;
            Singleton<GameData>.GetInstance.user.gradePoint = tempGradePoint;
        }
    }

    private void ClassUpAni()
    {
        string effectname = "26_UI_ClassUp";
        
        // Language value 0 selects the _kr variant of the class-up effect.
        if (Singleton<GameData>.GetInstance._languageEnum == 0) {
            effectname = "26_UI_ClassUp_kr";
        }

        Singleton<AssetManager>.GetInstance.LoadEffect(effectname, base.transform, new Vector3(0,150,0), false, true, true, GameUtiles.en_layer.none);
    }

    /// <summary>
    /// The sign of point picks the step direction; zero commits the working grade and points and
    /// redraws them.
    /// </summary>
    public void ShowAddSubPoint(int point)
    {
        if (point < 0) {
            bCharge = false;
            StartCoroutine(ShowChargingAni(point));
        } else if (point > 0) {
            bCharge = true;
            StartCoroutine(ShowChargingAni(point));
        } else {
            bClick = false;

            Singleton<GameData>.GetInstance.user.grade = tempGrade;
            Singleton<GameData>.GetInstance.user.gradePoint = tempGradePoint;

            StartCoroutine (InitializeUI(tempGrade, tempGradePoint, true, 1f));
        }
    }

    /// <summary>
    /// Applies one point step, then redraws; the following ScaleOutThis comes back through
    /// ShowAddSubPoint while leftpoint is nonzero.
    /// </summary>
    private IEnumerator ShowChargingAni(int _leftpoint)
    {
        leftpoint = _leftpoint;
        if (bCharge) {
            tempGradePoint++;
            // At the top grade, removal stops at Max_normalGrade, and no removal goes below 0.
            if (tempGradePoint >= Max_normalGrade + Max_Limit) {
                tempGradePoint = Max_normalGrade + Max_Limit;
            }
        } else {
            tempGradePoint--;
            if (tempGrade == Max_Grade-1 && tempGradePoint < Max_normalGrade) {
                tempGradePoint = Max_normalGrade;
            }
            if (tempGradePoint < 0) {
                tempGradePoint = 0;
            }
        }

        // A positive request counts down by one per step; a negative one is applied as a single
        // step, since leftpoint is zeroed.
        if (bCharge) {
            leftpoint -= 1;
        } else {
            leftpoint = 0;
        }
        effectclose.SetActive(false);
        effectopen.SetActive(false);

        int point = 0;
        int chargePoint = 0;
        if (tempGrade < Max_Grade - 1) {
            for (int i = 0; i < Max_Grade; i++) {
                string [] gradestr = Singleton<AssetManager>.GetInstance._gradeDictionary[i];
                int pointCount = System.Convert.ToInt32(gradestr[(int)grade_category.Point].ToString());

                if (bCharge) {
                    if (tempGradePoint < point + pointCount) {
                        // Equals tempGradePoint - point, the points into this band: rows 3, 3, 4
                        // and 4 points give 1.
                        chargePoint = pointCount - (point + pointCount - tempGradePoint);
                        break;
                    } else if (tempGradePoint == point + pointCount) {
                        tempGrade = i;

                        bClassUp = true;
                        TweenScale tScale = TweenScale.Begin(gameObject, 0.1f, Vector3.one * 0f);
                        tScale.eventReceiver = gameObject;
                        tScale.method = UITweener.Method.Linear;
                        yield return new WaitForSeconds(0.1f);
                        effectshine.SetActive(false);
                        effectshine.SetActive(true);
                    }
                } else {
                    // Removal assigns the grade before the band holding tempGradePoint, and flags
                    // class down only when that changes the grade.
                    if (tempGradePoint < point + pointCount) {
                        if (tempGrade != i - 1) {
                            bClassDown = true;
                        }
                        tempGrade = i - 1;
                        chargePoint = tempGradePoint - point;
                        effectgradeUp.SetActive(false);
                        break;
                    }
                }
                point += pointCount;
            }
        }

        // The top grade is redrawn with a point value of 1, and its markers are hidden there
        // anyway.
        if (Max_Grade-1 == tempGrade) {
            StartCoroutine(InitializeUI(tempGrade, 1, true, _scale));
        } else {
            StartCoroutine(InitializeUI(tempGrade, chargePoint, true, _scale));
        }
    }

    // Debug Code. for test.
    public void OnButtonDown_test()
    {
        // Ignored while a chain is running; otherwise adds two points one step at a time.
        if (bClick == true) return;
        bClick = true;

        bCharge = true;
        StartCoroutine(ShowChargingAni(2));
    }
}
