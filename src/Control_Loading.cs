using UnityEngine;

/// <summary>
/// The loading popup of the battle scene: a bar and a percent label fed while the cards load.
/// </summary>
public class Control_Loading : MonoBehaviour
{
	public UIProgressBar loadingBar;
	public UILabel percentLabel;

	public void SetLoadPersent(int total, int current)
	{
		float rate = total > 0 ? Mathf.Clamp01((current + 1) / (float)total) : 1f;
		loadingBar.value = rate;
		percentLabel.text = Mathf.RoundToInt(rate * 100f) + "%";
	}
}
