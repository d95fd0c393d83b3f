/*
 * Marks a prefab object as the root, a skinned mesh, unspecified or old.
 */
using UnityEngine;


public enum PrefabLabObjectType
{
	Root,
	SkinnedMesh,
	NotSpecified,
	Old
}
