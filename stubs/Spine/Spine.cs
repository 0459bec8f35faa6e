// Stand-in for the Spine runtime (spine-csharp: Spine.AnimationState, Spine.TrackEntry; spine-unity:
// Spine.Unity.SkeletonAnimation, WaitForSpineAnimationComplete). No skeleton is drawn: the component
// keeps the animation set on it, and every animation counts as 1 s long at timeScale 1 (scaled game
// time), so a wait for its completion ends (in the first frame past its end: a wait of the same
// length started with it, such as a toast's hide, has had its turn).
using UnityEngine;

namespace Spine
{
	public class TrackEntry
	{
		internal string animationName;
		internal bool loop;
		internal double completeTime;
	}

	public class AnimationState
	{
		internal const float AnimationLength = 1f;

		internal readonly Unity.SkeletonAnimation owner;

		internal AnimationState(Unity.SkeletonAnimation owner)
		{
			this.owner = owner;
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			float speed = owner.timeScale > 0f ? owner.timeScale : 1f;
			TrackEntry entry = new TrackEntry
			{
				animationName = animationName,
				loop = loop,
				completeTime = Time.timeD + AnimationLength / speed
			};
			if (trackIndex == 0)
			{
				owner.currentAnimation = animationName;
			}
			return entry;
		}
	}
}

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		public float timeScale = 1f;

		internal string currentAnimation;
		private AnimationState animationState;

		/// <summary>Made per component (a copy made by Instantiate gets its own).</summary>
		public AnimationState state
		{
			get
			{
				if (animationState == null || animationState.owner != this)
				{
					animationState = new AnimationState(this);
				}
				return animationState;
			}
		}

		/// <summary>The animation on track 0.</summary>
		public string AnimationName
		{
			get { return currentAnimation; }
		}
	}

	public class WaitForSpineAnimationComplete : CustomYieldInstruction
	{
		private readonly TrackEntry trackEntry;

		public WaitForSpineAnimationComplete(TrackEntry trackEntry)
		{
			this.trackEntry = trackEntry;
		}

		public override bool keepWaiting
		{
			get { return trackEntry != null && Time.timeD < trackEntry.completeTime + 1e-6; }
		}
	}
}
