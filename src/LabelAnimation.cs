/*
 * Animates a numeric label change by scaling the label up, counting through the values in between
 * and scaling it back.
 */
using UnityEngine;
using System.Collections;

public class LabelAnimation : MonoBehaviour
{
	
	public void SetText(string text)
	{
		// Runs only on an active object, and only for non-empty text that differs from the current
		// text; a new call stops any count in progress. Both texts must parse as integers.
		if (!this.GetComponent<UILabel>().text.Equals(text) && this.gameObject.activeInHierarchy && !text.Equals(string.Empty))
		{
			StopAllCoroutines();
			StartCoroutine(StartCountAnimation(this.GetComponent<UILabel>().text, text));
		}
	}
	private IEnumerator StartCountAnimation(string originNum, string changeNum)
	{
		iTween.ScaleTo(this.gameObject, iTween.Hash("x", 2f, "y", 2f, "time", 0.6f));

		yield return StartCoroutine(CountDownText(System.Convert.ToInt32(originNum), System.Convert.ToInt32(changeNum)));

		iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.6f));

	}
	private IEnumerator CountDownText(int startNum, int endNum)
	{
		yield return new WaitForSeconds(0.2f);

		bool isCountDown = false;
		if (startNum > endNum)
		{
			isCountDown = true;
		}
		// The loop skips both end values: going from 10 to 6 shows 9, 8, 7 at 0.1 s each, then 6.
		for (int i = 1; i < Mathf.Abs(startNum - endNum); i++)
		{
			if (isCountDown)
			{
				this.GetComponent<UILabel>().text = (startNum - i).ToString();
			}
			else
			{
				this.GetComponent<UILabel>().text = (startNum + i).ToString();
			}
			yield return new WaitForSeconds(0.1f);
		}
		this.GetComponent<UILabel>().text = endNum.ToString();
	}
}
