// Stand-ins for NGUI's NGUITools and NGUIMath: the helpers the code calls.
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent) { return Attach(parent, new GameObject()); }

	public static GameObject AddChild(GameObject parent, GameObject prefab) { return Attach(parent, (GameObject)Object.Instantiate(prefab)); }

	static GameObject Attach(GameObject parent, GameObject go)
	{
		if (parent == null) return go;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go != null ? FindInParents<T>(go.transform) : null;
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T[] c = t.GetComponents<T>();
			if (c.Length > 0) return c[0];
		}
		return null;
	}

	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

	public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }
}

public static class NGUIMath
{
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		foreach (UIWidget w in widgets)
			foreach (Vector3 c in w.worldCorners)
			{
				Vector3 v = trans.InverseTransformPoint(c);
				min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
				max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
			}
		return new Bounds((min + max) * 0.5f, max - min);
	}
}
