/*
 * Drives a popup whose panels are switched by button handlers. Awake shows only the output/input
 * choice, and each button hides the current panel and shows the next one. The button that opens
 * OutButtonsObj_Other also starts a ten-second countdown. When the countdown reaches zero, the
 * fail panel replaces it, and the fail panel's button destroys the popup, which also ends any
 * running coroutine.
 */
using UnityEngine;
using System.Collections;

public class Control_Popup_exInstrument : MonoBehaviour
{
    public GameObject In_OutButtonsObj;
    public GameObject OutButtonsObj;
    public GameObject OutButtonsObj_Other;
    public GameObject OutButtonsObj_Android;
    
    public GameObject In_OutFailObj;
    public GameObject In_ButtonsObj;

    public UILabel _code;
    public UILabel _reduceTime;

    bool _bInputCode;
    long _sec_val;
    long Min2_sec;
    System.DateTime _fatigueTime;
	

	
    void Awake()
    {
        In_OutButtonsObj.SetActive(true);
        OutButtonsObj.SetActive(false);
        OutButtonsObj_Other.SetActive(false);
        OutButtonsObj_Android.SetActive(false);
        In_OutFailObj.SetActive(false);
        In_ButtonsObj.SetActive(false);
    }

    //데이터 출력 & 데이터 입력을 선택할 수 있는 버튼.
    public void OnButtonDown_OutputInfo()
    {
        In_OutButtonsObj.SetActive(false);
        OutButtonsObj.SetActive(true);
    }
    public void OnButtonDown_InputInfo()
    {
        In_OutButtonsObj.SetActive(false);
        In_ButtonsObj.SetActive(true);
    }
    //출력 버튼 - >  연결  ,  기타 기기 버튼.
    public void OnButtonDown_OutputInfo_Android()
    {
        OutButtonsObj.SetActive(false);
        OutButtonsObj_Android.SetActive(true);
    }

    public void OnButtonDown_InputInfo_Other()
    {
        OutButtonsObj.SetActive(false);
        OutButtonsObj_Other.SetActive(true);
        _bInputCode = true;
        // Both values are DateTime ticks of 100 ns, so the step is one second and the start is ten
        // seconds.
        _sec_val = 10000000;
        Min2_sec = 100000000;
        StartCoroutine(ReduceTime());
    }
    
    public void OnButtonDown_OutputInfo_AndroidConnect()
    {
    }


    public void OnButtonDown_OutputInfo_Fail()
    {
        In_OutFailObj.SetActive(false);
        OnButtonDown_Close();
    }

    public void OnButtonDown_InputCode()
    {

    }

    //닫기
    public void OnButtonDown_Close()
    {
        if (this.gameObject != null)
            GameObject.DestroyObject(this.gameObject);
    }

    //시간 재기
    IEnumerator ReduceTime()
    {
        yield return new WaitForSeconds(1.0f);
        Min2_sec -= _sec_val;
        _fatigueTime = new System.DateTime(Min2_sec);
        // DateTime(ticks) turns the remainder into a time of day shown as minute and second, and
        // the N format prints the second with decimals, e.g. 0 : 9.00 after the first tick.
        _reduceTime.text = _fatigueTime.Minute + " : " + _fatigueTime.Second.ToString("N");
        // The red threshold is 30 seconds, which is above the 10-second start.
        if (Min2_sec < 300000000)
            _reduceTime.color = new Color32(255, 32, 32, 255);

        // Each second schedules a fresh coroutine rather than looping.
        if (Min2_sec != 0)
            StartCoroutine(ReduceTime());

        else
        {
            OutButtonsObj_Other.SetActive(false);
            In_OutFailObj.SetActive(true);
        }
    }
}
