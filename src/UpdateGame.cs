using UnityEngine;
using System.Collections;

public class UpdateGame : MonoBehaviour
{
	public UILabel _state;

	public IEnumerator InitUpdateCheck()
	{
		yield return null;
		Singleton<LoginManager>.GetInstance.CheckToken();
	}

	public void OnClickGotoMarket()
	{
	}
}
