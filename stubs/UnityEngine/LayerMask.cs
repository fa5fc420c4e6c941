// Stands in for UnityEngine.LayerMask: Unity's built-in layers; any other name gets the next free user layer.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			int i = names.IndexOf(layerName);
			if (i < 0 && names.Count < 32)
			{
				names.Add(layerName);
				i = names.Count - 1;
			}
			return i;
		}
	}
}
