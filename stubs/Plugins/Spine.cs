// Stands in for the spine-csharp runtime (namespace Spine): skeleton data, skeletons with slots and
// skins, and the AnimationState that plays animations on tracks and raises Complete and Event.
// The placeholder data has no bones or timelines, so posing does nothing; the timing is real.
using System;
using System.Collections.Generic;

namespace Spine {
	// What a SkeletonDataAsset holds: animations, slot names, skin names.
	public class SkeletonData {
		public readonly List<Animation> Animations = new List<Animation>();
		public readonly List<string> SlotNames = new List<string>();
		public readonly List<string> SkinNames = new List<string>();

		// Loud on a name the data lacks, as the real runtime is.
		public Animation FindAnimation(string name) {
			foreach (Animation animation in Animations) {
				if (animation.Name == name) {
					return animation;
				}
			}
			throw new ArgumentException("Animation not found in the skeleton data: " + name);
		}
	}

	public class Animation {
		public readonly string Name;
		public readonly float Duration;
		// Keyed events, in time order.
		public readonly List<Event> Events;

		public Animation(string name, float duration, List<Event> events) {
			Name = name;
			Duration = duration;
			Events = events;
			Events.Sort((a, b) => a.Time.CompareTo(b.Time));
		}
	}

	// An event keyed in an animation at a time from the start of its pass.
	public class Event {
		public readonly string Name;
		public readonly float Time;

		public Event(string name, float time) {
			Name = name;
			Time = time;
		}

		public override string ToString() {
			return Name;
		}
	}

	// The data an AnimationState plays from.
	public class AnimationStateData {
		public readonly SkeletonData SkeletonData;

		public AnimationStateData(SkeletonData skeletonData) {
			SkeletonData = skeletonData;
		}
	}

	// Nothing is drawn, so a slot keeps no attachment: the skeleton only checks the names it is given.
	public class Slot {
		public readonly string Name;

		public Slot(string name) {
			Name = name;
		}

		public void SetToSetupPose() {
		}
	}

	public class Skeleton {
		public readonly SkeletonData Data;
		public readonly List<Slot> Slots = new List<Slot>();

		public Skeleton(SkeletonData data) {
			Data = data;
			foreach (string name in data.SlotNames) {
				Slots.Add(new Slot(name));
			}
		}

		public void SetSkin(string name) {
			if (!Data.SkinNames.Contains(name)) {
				throw new ArgumentException("Skin not found in the skeleton data: " + name);
			}
		}

		// Null for a slot the data does not name.
		public Slot FindSlot(string name) {
			foreach (Slot slot in Slots) {
				if (slot.Name == name) {
					return slot;
				}
			}
			return null;
		}

		public void SetAttachment(string slotName, string attachmentName) {
			if (FindSlot(slotName) == null) {
				throw new ArgumentException("Slot not found in the skeleton data: " + slotName);
			}
		}

		// The placeholder has no bones to reset.
		public void SetBonesToSetupPose() {
		}

		public void SetSlotsToSetupPose() {
		}

		// The placeholder has no timelines that read the skeleton's own clock.
		public void Update(float delta) {
		}

		// The placeholder has no bones to place.
		public void UpdateWorldTransform() {
		}
	}

	// One animation playing (or queued) on a track.
	public class TrackEntry {
		public readonly Animation Animation;
		public readonly bool Loop;
		// Seconds played since the entry started.
		public float Time;

		internal TrackEntry Next;
		// When Next starts, in this entry's Time.
		internal float NextStart;
		// Passes finished.
		internal int Loops;
		// Not updated yet: events keyed at 0 still to fire.
		internal bool Fresh = true;

		internal TrackEntry(Animation animation, bool loop) {
			Animation = animation;
			Loop = loop;
		}
	}

	public class AnimationState {
		public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

		// When track time passes an event's key, on each pass.
		public event EventDelegate Event;
		// At the end of each pass of an entry, with the number of passes done.
		public event CompleteDelegate Complete;

		readonly AnimationStateData data;
		readonly List<TrackEntry> tracks = new List<TrackEntry>();

		public AnimationState(AnimationStateData data) {
			this.data = data;
		}

		public TrackEntry GetCurrent(int trackIndex) {
			return trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		// Plays the animation now on the track, dropping what played or was queued there.
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) {
			TrackEntry entry = new TrackEntry(data.SkeletonData.FindAnimation(animationName), loop);
			SetCurrent(trackIndex, entry);
			return entry;
		}

		// Queues the animation after the track's last entry: it starts when that entry's pass ends,
		// plus delay (which may be negative). A non-looping entry hands over at its end at the latest.
		// On an empty track it starts now.
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay) {
			TrackEntry entry = new TrackEntry(data.SkeletonData.FindAnimation(animationName), loop);
			TrackEntry last = GetCurrent(trackIndex);
			if (last == null) {
				SetCurrent(trackIndex, entry);
				return entry;
			}
			while (last.Next != null) {
				last = last.Next;
			}
			float duration = last.Animation.Duration;
			float passEnd = duration;
			if (last.Loop && duration > 0) {
				passEnd = ((int)(last.Time / duration) + 1) * duration;
			}
			last.NextStart = passEnd + delay;
			if (!last.Loop) {
				last.NextStart = Math.Min(last.NextStart, duration);
			}
			last.Next = entry;
			return entry;
		}

		public void ClearTrack(int trackIndex) {
			if (trackIndex < tracks.Count) {
				tracks[trackIndex] = null;
			}
		}

		// Moves every track's time on, raising Event and Complete as keys and pass ends go by.
		public void Update(float delta) {
			for (int i = 0; i < tracks.Count; i++) {
				UpdateTrack(i, delta);
			}
		}

		// Posing the skeleton: the placeholder data keys no bones or attachments, so there is nothing
		// to set.
		public void Apply(Skeleton skeleton) {
		}

		void SetCurrent(int trackIndex, TrackEntry entry) {
			while (tracks.Count <= trackIndex) {
				tracks.Add(null);
			}
			tracks[trackIndex] = entry;
		}

		void UpdateTrack(int i, float delta) {
			TrackEntry entry = tracks[i];
			while (entry != null) {
				float duration = entry.Animation.Duration;
				float last = entry.Time;
				float end = last + delta;
				// Stop this entry where the next one takes over, or at its end if it does not loop.
				float stop = end;
				if (entry.Next != null && entry.NextStart < stop) {
					stop = Math.Max(last, entry.NextStart);
				}
				if (!entry.Loop && stop > duration) {
					stop = Math.Max(last, duration);
				}
				entry.Time = stop;
				Fire(i, entry, last, stop);
				if (GetCurrent(i) != entry) {
					// A handler changed the track.
					return;
				}
				bool ended = !entry.Loop && entry.Loops > 0;
				if (entry.Next != null && (ended || entry.Time >= entry.NextStart)) {
					// The queued entry starts and gets the rest of the time.
					delta = end - stop;
					entry = entry.Next;
					tracks[i] = entry;
					continue;
				}
				if (ended) {
					tracks[i] = null;
				}
				return;
			}
		}

		// Raises the events keyed between last and stop, and Complete for each pass end reached.
		void Fire(int i, TrackEntry entry, float last, float stop) {
			float duration = entry.Animation.Duration;
			bool fromStart = entry.Fresh;
			entry.Fresh = false;
			while (true) {
				float passStart = entry.Loops * duration;
				float passEnd = passStart + duration;
				float to = Math.Min(stop, passEnd);
				foreach (Event e in entry.Animation.Events) {
					float t = passStart + e.Time;
					if ((t > last || (fromStart && t >= last)) && t <= to) {
						EventDelegate onEvent = Event;
						if (onEvent != null) {
							onEvent(this, i, e);
						}
						if (GetCurrent(i) != entry) {
							return;
						}
					}
				}
				if (stop < passEnd) {
					return;
				}
				entry.Loops++;
				CompleteDelegate onComplete = Complete;
				if (onComplete != null) {
					onComplete(this, i, entry.Loops);
				}
				if (GetCurrent(i) != entry || !entry.Loop || duration <= 0) {
					// A zero-length loop makes one pass per update.
					return;
				}
				last = passEnd;
				fromStart = true;
			}
		}
	}
}
