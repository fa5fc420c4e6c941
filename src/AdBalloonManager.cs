/*
 * Plays a rewarded video when the balloon is touched, reports status 1 to the network manager if
 * it finished, and hides the balloon either way; the child collider is off during playback and
 * restored on re-enable.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdBalloonManager : MonoBehaviour
{
    void Awake()
    {
        this.InitUnityAds();
    }

    private void OnEnable()
    {
        // Undoes the disable in OnTouchBalloon so a reshown balloon accepts touches again.
        this.GetComponentInChildren<SphereCollider>().enabled = true;
    }

    public void SetVisible(bool visible)
    {
        this.gameObject.SetActive(visible);
    }

    void InitUnityAds()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        }
    }

    public void OnTouchBalloon()
    {
        if (Advertisement.IsReady())
        {
            // Blocks repeat touches while the video plays.
            this.GetComponentInChildren<SphereCollider>().enabled = false;
            Advertisement.Show("rewardedVideoZone", new ShowOptions
            {
                resultCallback = result =>
                {
                    // Grants the reward only when the video was watched to the end.
                    if (result == ShowResult.Finished)
                    {
                        EndAds();
                    }
                    else
                    {
                        SetVisible(false);
                    }
                }
            });
        }
    }

    void EndAds()
    {
        Singleton<NetworkManager>.GetInstance.SendVideoAdStatus(1);
        SetVisible(false);
    }
}
