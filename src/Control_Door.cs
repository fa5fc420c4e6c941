/*
 * Runs a loading cover: a progress bar fills toward a target, and once it reaches 1 the bar is
 * scaled up and hidden, two door halves slide apart, and the whole object is destroyed.
 * setProgressValue sets the target and starts AddProgress. Completion then chains through tween
 * callbacks in order: ProgressFinish, ProgressAniDoor, then RemoveLoading. SetData(false) only
 * hides the bar without starting any fill.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 프로그레스바 제어 스크립트
/// </summary>
public class Control_Door : MonoBehaviour
{
    public GameObject Door_Left;
    public GameObject Door_Right;
    public UIProgressBar pProgressBar;

    private bool isProgress = false;
    private float Value = 0f;
    private float elapsedTime = 0f;

    // Use this for initialization
    void Start()
    {
        isProgress = false;
        Value = 0f;
        elapsedTime = 0f;
    }

    /// <summary>
    /// 팝업 데이터 전달.
    /// </summary>
    public void SetData(bool isOpen)
    {
        if (isOpen)
        {
            this.pProgressBar.value = 0f;
            // With a target of 0 the started loop ends at once; the bar advances only after a
            // later setProgressValue call with a larger target.
            setProgressValue(0f);
        }
        else
        {
            this.pProgressBar.gameObject.SetActive(false);
        }
    }

    public void setProgressValue(float _value)
    {
        Value = _value;
        isProgress = true;
        // Each call starts another AddProgress coroutine, and all running ones read the shared
        // Value.
        StartCoroutine(AddProgress());
    }

    private IEnumerator AddProgress()
    {
        // The fill grows by one unit per second of frame time; the coroutine yields after each
        // step, so the bar fills over successive frames.
        while (pProgressBar.value < Value)
        {
            elapsedTime = Time.deltaTime * 1f;
            pProgressBar.value += elapsedTime;
            // For example, with a target of 0.5 at 60 frames a second, the value passes 0.5 after
            // about 30 frames; the clamp and finish below happen only when the target is at least
            // 1.
            if (pProgressBar.value >= Value)
            {
                elapsedTime = 0f;

                yield return null;
                if (pProgressBar.value >= 1f)
                {
                    pProgressBar.value = 1f;
                    ProgressFinish();
                }
            }
            yield return null;
        }
    }

    private void ProgressFinish()
    {
        isProgress = false;

        UITweener.Method easeOut = UITweener.Method.Linear;
        TweenScale tweenPosition = TweenScale.Begin(pProgressBar.gameObject, 0.1f, new Vector3(5f, 5f, 0f));
        tweenPosition.method = easeOut;
        tweenPosition.eventReceiver = gameObject;
        // The tween invokes ProgressAniDoor on this object by name when it finishes, so renaming
        // that method breaks the chain.
        tweenPosition.callWhenFinished = "ProgressAniDoor";
        tweenPosition.delay = 0.5f;
    }

    private void ProgressAniDoor()
    {
        pProgressBar.gameObject.SetActive(false);

        UITweener.Method easeOut1 = UITweener.Method.Linear;
        TweenPosition tweenPosition1 = TweenPosition.Begin(Door_Left.gameObject, 0.1f, new Vector3(-1100f, -10f, 0f));
        tweenPosition1.method = easeOut1;
        tweenPosition1.eventReceiver = gameObject;
        tweenPosition1.delay = 1f;

        TweenPosition tweenPosition2 = TweenPosition.Begin(Door_Right.gameObject, 0.1f, new Vector3(1100f, -10f, 0f));
        tweenPosition2.method = easeOut1;
        tweenPosition2.eventReceiver = gameObject;
        // Only the right door's tween triggers RemoveLoading; both doors share the same 1 s delay
        // and 0.1 s duration, so they finish together.
        tweenPosition2.callWhenFinished = "RemoveLoading";
        tweenPosition2.delay = 1f;
    }

    public void RemoveLoading()
    {
        // Unity's overloaded comparison treats a destroyed component as null, so a call after
        // destruction does nothing.
        if (this != null)
        {
            GameObject.DestroyObject(this.gameObject);
        }
    }
}
