// Stands in for UnityEngine.MonoBehaviour: lifecycle messages, coroutines and Invoke, driven by Engine.Frame.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled;

		public bool useGUILayout = true;

		internal void Activate()
		{
			if (Engine.defer > 0)
			{
				Engine.deferred.Add(this);
				return;
			}
			if (destroyed || go == null || !go.live)
				return;
			if (!awoken)
			{
				awoken = true;
				Engine.Message(this, "Awake");
				if (destroyed || !go.live)
					return;
			}
			if (m_Enabled && !onEnabled)
			{
				onEnabled = true;
				Engine.Message(this, "OnEnable");
			}
		}

		internal void Deactivate(bool stopCoroutines)
		{
			if (onEnabled)
			{
				onEnabled = false;
				Engine.Message(this, "OnDisable");
			}
			if (stopCoroutines)
				StopAllCoroutines();
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator e = Engine.CallByName(this, methodName, value, true) as IEnumerator;
			if (e == null)
				return null;
			return Engine.StartCoroutine(this, e, methodName);
		}

		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.root == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.methodName == methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
	}
}
