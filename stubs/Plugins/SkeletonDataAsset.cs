// Stands in for spine-unity's SkeletonDataAsset: the skeleton data of one character, read from the
// prefab data as a blank placeholder that names only its animations (with their lengths and keyed
// events), its slots and its skins.
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine;

public class SkeletonDataAsset : ScriptableObject {
	[Serializable]
	public class AnimationInfo {
		public string name;
		// Seconds for one pass.
		public float duration;
		public EventInfo[] events;
	}

	[Serializable]
	public class EventInfo {
		public string name;
		// Seconds from the start of the pass.
		public float time;
	}

	public AnimationInfo[] animations;
	public string[] slots;
	public string[] skins;

	SkeletonData skeletonData;
	AnimationStateData stateData;

	// Built once from the fields above, then shared by every skeleton of this asset.
	public SkeletonData GetSkeletonData() {
		if (skeletonData == null) {
			skeletonData = new SkeletonData();
			if (animations != null) {
				foreach (AnimationInfo info in animations) {
					List<Spine.Event> keys = new List<Spine.Event>();
					if (info.events != null) {
						foreach (EventInfo e in info.events) {
							keys.Add(new Spine.Event(e.name, e.time));
						}
					}
					skeletonData.Animations.Add(new Spine.Animation(info.name, info.duration, keys));
				}
			}
			if (slots != null) {
				skeletonData.SlotNames.AddRange(slots);
			}
			if (skins != null) {
				skeletonData.SkinNames.AddRange(skins);
			}
		}
		return skeletonData;
	}

	public AnimationStateData GetAnimationStateData() {
		if (stateData == null) {
			stateData = new AnimationStateData(GetSkeletonData());
		}
		return stateData;
	}
}
