/*
 * Forwards camera-animation events to the VSAnimation component on VSPanel. For users past the
 * tutorial threshold, it also plays the announcer voice clip for the tamer being introduced.
 */
using UnityEngine;

public class CamAniEventListener : MonoBehaviour
{
    public GameObject VSPanel;

    //이펙트 9
    public void ShowTamerInfo(BattleManager.en_tamer tamer)
    {
        VSPanel.GetComponent<VSAnimation>().ShowTamerInfo(tamer);
    }

    //이펙트 10
    public void EndCameraAni()
    {
        VSPanel.GetComponent<VSAnimation>().EndCameraAni();
    }

    //이펙트 11
    public void StartVoice(BattleManager.en_tamer tamer)
    {
        // A tutorial value below 5 plays nothing: 3 is silent, while 5 or more plays the clip for
        // the matching side. An en_tamer value that is neither side plays nothing.
        if (Singleton<GameData>.GetInstance.user.tutorial >= 5) //튜토리얼이 끝난 유저에게는 vs핸들러에서 이 함수를 호출함
        {
            if (tamer == BattleManager.en_tamer.myTamer)
                Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClipOneShot("mc_comment_15", false, true, 0.001f));            //보이스 : 몬스터 조련사 마사루, 스타트!
            else if (tamer == BattleManager.en_tamer.opponentTamer)
                Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClipOneShot("mc_comment_16", false, true, 0.001f));        //보이스 : 맞서는 조련사는
        }
    }
}
