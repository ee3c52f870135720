/*
 * Stand-in for Unity's LayerMask: the layer names and masks made from them. Unity's built-in layers
 * keep their numbers; the project's own layer names (set in the editor, not here) each get the next
 * free user layer (8 to 31) the first time they are asked for, so a name always means the same layer.
 * Only the members the game calls.
 */
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
		};
		static int nextUserLayer = 8;

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
			{
				return -1;
			}
			lock (layers)
			{
				int layer;
				if (layers.TryGetValue(layerName, out layer))
				{
					return layer;
				}
				if (nextUserLayer > 31)
				{
					return -1;
				}
				layer = nextUserLayer++;
				layers[layerName] = layer;
				return layer;
			}
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string layerName in layerNames)
			{
				int layer = NameToLayer(layerName);
				if (layer != -1)
				{
					mask |= 1 << layer;
				}
			}
			return mask;
		}
	}
}
