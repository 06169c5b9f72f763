// Stand-in for the Spine animation runtime: skeleton data, tracks, the SkeletonAnimation component.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class AtlasPage { }

	public class Event { }

	[Serializable]
	public class Animation
	{
		public string Name = "";
	}

	[Serializable]
	public class SkeletonData
	{
		/// <summary>The skeleton's animations (from the prefab's "skeleton": {"Data": {"Animations": [...]}}).</summary>
		public Animation[] Animations = new Animation[0];
	}

	[Serializable]
	public class Skeleton
	{
		public SkeletonData Data = new SkeletonData();
	}

	public class TrackEntry
	{
		public Animation Animation;
		public bool Loop;
		public float Delay;
		public TrackEntry Next;
	}

	/// <summary>Keeps the tracks it is given: per track index, the entry set last and its queue (Next).</summary>
	public class AnimationState
	{
		public readonly List<TrackEntry> Tracks = new List<TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
		{
			while (Tracks.Count <= trackIndex) Tracks.Add(null);
			return Tracks[trackIndex] = new TrackEntry { Animation = animation, Loop = loop };
		}

		/// <summary>Queues the animation after the track's last entry (or sets it on an empty track).</summary>
		public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
		{
			TrackEntry last = trackIndex < Tracks.Count ? Tracks[trackIndex] : null;
			if (last == null) return SetAnimation(trackIndex, animation, loop);
			while (last.Next != null) last = last.Next;
			return last.Next = new TrackEntry { Animation = animation, Loop = loop, Delay = delay };
		}
	}
}

/// <summary>The skeleton component (global namespace, as its callers name it bare): skeleton data
/// (serialized) and the animation state.</summary>
public class SkeletonAnimation : MonoBehaviour
{
	public Spine.Skeleton skeleton = new Spine.Skeleton();
	public Spine.AnimationState state { get; } = new Spine.AnimationState();
}
