/*
 * Plays the end-of-battle sequence: it locks board input, slides the UI off screen, moves the
 * camera and plays tamer win or defeat animations before the result dialog opens. FinalAction is
 * the knockout path: it runs ReadyAction, halves time speed, zooms the camera onto the losing
 * tamer and fades in a white overlay. ResultActionSequence checks whether the board's Sky object
 * is active to tell if ReadyAction already ran. It then restores normal time, fades the white
 * overlay back out, waits on StartResultAction and opens the dialog.
 */
using UnityEngine;
using System.Collections;

public class BattleResultAction : MonoBehaviour {

    public TweenAlpha whiteTween;
    public bool isGameEnd;

    public void FinalAction(GameObject targetTamer, Transform tamerModel)
    {
        ReadyAction();
        // Half speed slows every time-scaled tween and animation until ResultActionSequence sets
        // the scale back to 1.
        Time.timeScale = 0.5f;

        Vector3 final = targetTamer.transform.position;
        // The camera target sits 1.8 units toward negative z from the tamer at a fixed height of
        // 1.8; a tamer at (2, 0, 5) gives (2, 1.8, 3.2).
        final += Vector3.back * 1.8f;
        final = new Vector3(final.x, 1.8f, final.z);


        // iTween sends the completion callback by name to this object once the camera reaches the
        // target.
        iTween.MoveTo(Camera.main.gameObject, iTween.Hash("position", final, "oncompletetarget", gameObject, "oncomplete", "CompleteZoom", "easetype", iTween.EaseType.linear));

        StartCoroutine(Singleton<AnimationManager>.GetInstance.TamerAction(tamerModel, AnimationManager.en_tamerAction.die));

        whiteTween.gameObject.SetActive(true);
        whiteTween.PlayForward();
    }

    public void ReadyAction()
    {
        isGameEnd = true;

        // Find only returns active objects, so the modal sprite and black background are hidden
        // only while the modal sprite is showing.
        if (GameObject.Find("ModalSprite") != null)
        {
            GameObject.Find("ModalSprite").SetActive(false);
            GameObject.Find("BlackBG").SetActive(false);
        }

        // A card being dragged is locked only when one exists, while the creature utility lock is
        // always applied.
        if (Singleton<TurnManager>.GetInstance.currentMovingCard != null)
            Singleton<TurnManager>.GetInstance.currentMovingCard.GetComponent<CardControl>()._cardMovable = false;
        Singleton<BattleManager>.GetInstance.creatureUtilsCompo._cardMovable = false;
        GameObject.Find("Spline").GetComponent<DrawArrowLine>().SetVisibleArrow(false);
        Singleton<BattleManager>.GetInstance.copyGroupCompo.DisableAllCopyCard();
        
        Singleton<BattleBoard>.GetInstance.FadeInOutMainLight(false);

        Singleton<BattleManager>.GetInstance.bShowResult = true;

        Singleton<BattleManager>.GetInstance.creatureUtilsCompo.isBlockTouch = true;
        Singleton<BattleManager>.GetInstance.creatureUtilsCompo.isCameraOccupy = true;

        // Stopping the turn manager's coroutines keeps pending turn logic from running during the
        // result sequence.
        Singleton<TurnManager>.GetInstance.StopAllCoroutines();

        // Activating the sky also serves as the marker that ResultActionSequence reads to tell
        // whether this method has already run.
        GameObject.Find("3D_GameBoard").transform.FindChild("Sky").gameObject.SetActive(true);

        Singleton<BattleManager>.GetInstance.cardUtilsCompo.StopWaitActionCheck();
        Singleton<BattleHistoryControl>.GetInstance.HideAllHistoryItem();
        Singleton<BattleHistoryControl>.GetInstance.summeryCompo.HideAllSummery();
        Singleton<BattleHistoryControl>.GetInstance.closeButton.SetActive(false);

        if (Singleton<TurnManager>.GetInstance.fireEffect != null)
        {
            if (Singleton<TurnManager>.GetInstance.fireEffect.activeInHierarchy)
            {
                Singleton<TurnManager>.GetInstance.fireEffect.SetActive(false);
            }
            
        }

        Singleton<BattleHistoryControl>.GetInstance.stopCreateHistory = true;

        //UI Animation
        iTween.MoveTo(Singleton<BattleManager>.GetInstance.topUI, iTween.Hash("y", 200, "islocal", true));
        iTween.MoveTo(GameObject.Find("DualSetting"), iTween.Hash("y", 150, "islocal", true));
        iTween.MoveTo(Singleton<BattleManager>.GetInstance.bottomUI, iTween.Hash("y", -220, "islocal", true));

        iTween.MoveTo(BattleBoard._opponentHandZone.gameObject, iTween.Hash("y", 440, "islocal", true));
        // Only this tween carries a callback, so both hand zones are deactivated once the player's
        // hand finishes sliding away.
        iTween.MoveTo(BattleBoard._myHandZone.gameObject, iTween.Hash("y", -500, "islocal", true, "oncompletetarget", gameObject, "oncomplete", "HIdeHandZoneCard"));
    }

    void HIdeHandZoneCard()
    {
        BattleBoard._myHandZone.gameObject.SetActive(false);
        BattleBoard._opponentHandZone.gameObject.SetActive(false);
    }

    public IEnumerator ResultActionSequence(bool isWin, int _addexp, int _grade, int _gradepoint, int _cardidx, bool bforgive)
    {
        // An inactive sky means FinalAction was not played, so the board still has to be locked
        // here.
        if (!GameObject.Find("3D_GameBoard").transform.FindChild("Sky").gameObject.activeSelf)
        {
            ReadyAction();
        }
        
        Time.timeScale = 1;
        // The white overlay is rewound and replayed from opaque to clear with no delay, undoing
        // the fade-in from FinalAction.
        whiteTween.ResetToBeginning();
        whiteTween.from = 1;
        whiteTween.to = 0;
        whiteTween.delay = 0;
        whiteTween.PlayForward();

        // The dialog waits only for the one-second pause in StartResultAction, not for the camera
        // tweens to finish.
        yield return StartCoroutine(StartResultAction(isWin));

        //Show Popup
        Singleton<DialogManager>.GetInstance.ShowGameResultDialog(isWin, _addexp, _grade, _gradepoint, _cardidx, false);
        Singleton<BattleManager>.GetInstance.SetBlockTouch(false);
        Destroy(Singleton<BattleManager>.GetInstance.blackScreen);
    }

    public IEnumerator StartResultAction(bool isWin)
    {
        // The camera moves to a fixed world position over 2 seconds after a 1 second delay.
        iTween.MoveTo(Camera.main.gameObject, iTween.Hash(
            "x", -1.8f,
            "y", 0.1f,
            "z", -2.1f,
            "time", 2,
            "delay", 1));

        iTween.RotateTo(Camera.main.gameObject, iTween.Hash(
           "x", -8,
           "y", -4,
           "z", 0,
           "time", 2,
           "delay", 1,
           "easetype", iTween.EaseType.easeOutCubic));

        if (isWin)
        {
            // The voice clip name is built from the player's character index plus 1 and a variant
            // number, which is 1 to 3 because the integer upper bound is exclusive. For example,
            // index 0 with a roll of 2 gives "char1_duelwin_2".
            StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClipOneShot("char" + (int)((GameElements.en_character)Singleton<BattleData>.GetInstance._myCsn + 1) + "_duelwin_" + Random.Range(1, 4), false));
            StartCoroutine(Singleton<AnimationManager>.GetInstance.TamerAction(Singleton<BattleManager>.GetInstance.myTamerCompo.tamerModel, AnimationManager.en_tamerAction.win));
            StartCoroutine(Singleton<AnimationManager>.GetInstance.TamerAction(Singleton<BattleManager>.GetInstance.opTamerCompo.tamerModel, AnimationManager.en_tamerAction.beDefeated));
        }
        else
        {
            StartCoroutine(Singleton<AnimationManager>.GetInstance.TamerAction(Singleton<BattleManager>.GetInstance.opTamerCompo.tamerModel, AnimationManager.en_tamerAction.win));
            StartCoroutine(Singleton<AnimationManager>.GetInstance.TamerAction(Singleton<BattleManager>.GetInstance.myTamerCompo.tamerModel, AnimationManager.en_tamerAction.beDefeated));
        }

        // With the time scale back at 1, this is one second of real time, which ends just as the
        // delayed camera tweens begin.
        yield return new WaitForSeconds(1f);
    }
}
