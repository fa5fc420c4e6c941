// Stand-in for NGUI's SpringPanel: eases a scroll view's panel toward a target position.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public static SpringPanel current;

	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	[System.NonSerialized] public OnFinished onFinished;

	void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.unscaledDeltaTime));
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done)
		{
			after = target;
			enabled = false;
		}
		transform.localPosition = after;
		UIPanel[] p = GetComponents<UIPanel>();
		if (p.Length > 0)
		{
			Vector2 co = p[0].clipOffset;
			co.x -= after.x - before.x;
			co.y -= after.y - before.y;
			p[0].clipOffset = co;
		}
		if (done && onFinished != null)
		{
			current = this;
			onFinished();
			current = null;
		}
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}
