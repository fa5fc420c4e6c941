using UnityEngine;

public class MyInfos : MonoBehaviour
{
	public void HideMyProfile()
	{
	}
}
