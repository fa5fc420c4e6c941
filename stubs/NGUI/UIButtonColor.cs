// Stand-in for NGUI's UIButtonColor: a button's visual state (normal, hover, pressed, disabled).
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	[SerializeField] protected State mState = State.Normal;
	bool mTargetSet;
	GameObject mTweenTarget;

	public GameObject tweenTarget
	{
		get { return mTargetSet ? mTweenTarget : gameObject; }
		set { mTweenTarget = value; mTargetSet = true; }
	}

	public State state { get { return mState; } set { SetState(value, false); } }

	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

	public virtual void SetState(State state, bool instant) { mState = state; }
}
