using UnityEngine;
using System.Collections;

/// <summary>
/// Loads profile pictures from their URL into a UITexture; a missing or failed picture leaves the
/// texture as it was.
/// </summary>
public class AssetProfileImage : MonoBehaviour {

	public IEnumerator LoadProfileImage(string url, UITexture target)
	{
		if (string.IsNullOrEmpty(url) || target == null)
			yield break;

		WWW www = new WWW(url);
		yield return www;

		if (string.IsNullOrEmpty(www.error) && www.texture != null)
			target.mainTexture = www.texture;
	}

	/// <summary>
	/// Saves the Google Play picture URL of userId as "ProfileImgUrl"; without a signed-in Google
	/// account (userId empty) the saved URL is removed.
	/// </summary>
	public IEnumerator GetGooglePlayProfileImage(string userId)
	{
		if (string.IsNullOrEmpty(userId))
		{
			PlayerPrefs.DeleteKey("ProfileImgUrl");
			yield break;
		}

		WWW www = new WWW(GOOGLE_PROFILE_URL + System.Uri.EscapeDataString(userId));
		yield return www;

		if (string.IsNullOrEmpty(www.error) && !string.IsNullOrEmpty(www.text))
			PlayerPrefs.SetString("ProfileImgUrl", www.text.Trim());
	}

	const string GOOGLE_PROFILE_URL = "http://profile.example/picture?user=";
}
