/*
 * Drives a Spine skeleton each frame by advancing its AnimationState and applying it before world
 * transforms are computed.
 */
using UnityEngine;
using Spine;

/// <summary>Renders a skeleton.</summary>
[ExecuteInEditMode]
[AddComponentMenu("Spine/SkeletonAnimation")]
public class SkeletonAnimation : SkeletonRenderer {	
	public bool loop;
	public Spine.AnimationState state;
	public bool pause;
	public UpdateBonesDelegate UpdateBones;
	
	public delegate void UpdateBonesDelegate (SkeletonAnimation skeleton);
	
	[SerializeField]
	private string _animationName;
	public string AnimationName {
		get {
			// Reports what is playing on track 0, which can differ from the stored _animationName.
			var entry = state.GetCurrent(0);
			return entry == null ? null : entry.Animation.Name;
		}
		set {
			// Setting the same name again does nothing, so the animation is not restarted; a null
			// or empty name clears the track.
			if (_animationName == value) return;
			
			_animationName = value;
			if (value == null || value.Length == 0) 
				state.ClearTrack(0); 
			else 
				state.SetAnimation(0, value, loop);
		}
	}

	public float timeScale = 1;

	public override void Reset () {
		base.Reset();
		if (!valid)
			return;
		// Rebuilt from the asset's state data; with a stored name, the animation is set and
		// applied once at zero time.
		state = new Spine.AnimationState(skeletonDataAsset.GetAnimationStateData());
		if (_animationName != null && _animationName.Length > 0) {
			state.SetAnimation(0, _animationName, loop);
			Update(0);
		}
	}
	
	public void Pause(bool shouldPause)
	{
		pause = shouldPause;
	}
	
	public virtual void Update () {
		if (!pause)
		{
			Update(Time.deltaTime);
		}
	}
	
	public virtual void Update (float deltaTime) {
		if (!valid)
			return;
		deltaTime *= timeScale;
		skeleton.Update(deltaTime);
		state.Update(deltaTime);
		state.Apply(skeleton);
		// UpdateBones runs after the animation is applied and before world transforms, so bone
		// changes it makes show up in this frame.
		if (UpdateBones != null) UpdateBones(this);
		skeleton.UpdateWorldTransform();
	}
}
