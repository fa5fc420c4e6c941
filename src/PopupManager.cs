/*
 * Popups start shrunk in Awake, grow in with a tween in Start, and Close shrinks them and destroys
 * them half a second later; the static PopupCnt counts live popups to give each a higher Depth.
 */
using UnityEngine;

public class PopupManager : MonoBehaviour {
	static public int PopupCnt=0;
	public int Depth;
	UITweener.Method method;

	public virtual void Awake()
	{
		PopupCnt++;

		// The first popup gets 20, a second open one 30.
		Depth = 10 + PopupCnt*10;
		gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 1f);
		
		DontDestroyOnLoad(gameObject);
	}
	
	// Use this for initialization
	public virtual void Start () {
	
		method = UITweener.Method.Linear;

		TweenScale tweenScale = TweenScale.Begin(gameObject, 0.2f, new Vector3(1f, 1f, 1f));
		tweenScale.method = method;
		tweenScale.eventReceiver = gameObject;
		tweenScale.delay = 0.2f;
	}

	public virtual void Close()
	{
		method = UITweener.Method.Linear;
		
		TweenScale tweenScale = TweenScale.Begin(gameObject, 0.2f, new Vector3(0.001f, 0.001f, 1f));
		tweenScale.method = method;
		tweenScale.eventReceiver = gameObject;
		tweenScale.delay = 0.2f;

		// The delay outlasts the 0.2 second delay plus 0.2 second shrink before Remove destroys
		// the object and lowers the count.
		Invoke("Remove",0.5f);
	}

	public void Remove()
	{
		if(this != null) 
		{
			DestroyObject(gameObject);
			PopupCnt--;
		}
	}
}
