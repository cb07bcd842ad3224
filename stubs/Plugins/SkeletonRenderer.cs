// Stands in for spine-unity's SkeletonRenderer: the component that holds a skeleton built from its
// SkeletonDataAsset. Nothing is drawn; the project's SkeletonAnimation derives from it.
using UnityEngine;
using Spine;

public class SkeletonRenderer : MonoBehaviour {
	public SkeletonDataAsset skeletonDataAsset;
	[HideInInspector]
	public bool valid;
	[HideInInspector]
	public Skeleton skeleton;

	// The skeleton is built when the component wakes.
	public virtual void Awake() {
		Reset();
	}

	// Builds a fresh skeleton from the asset; without an asset the component stays invalid.
	public virtual void Reset() {
		skeleton = null;
		valid = skeletonDataAsset != null;
		if (!valid) {
			return;
		}
		skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData());
	}
}
