// Stand-in for the engine components the game names (Animation, BoxCollider2D, ParticleSystem,
// GUIText) and the SerializeField attribute (Unity engine): no rendering, physics or sound; they
// keep the state the code sets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public sealed class Animation : Behaviour
	{
		/// Clip names passed to Play, in order (nothing is animated).
		public readonly List<string> playedClips = new List<string>();

		public bool Play(string animation)
		{
			playedClips.Add(animation);
			return true;
		}

		public bool IsPlaying(string name) { return false; }
	}

	public sealed class BoxCollider2D : Behaviour { }

	public sealed class ParticleSystem : Component
	{
		public Color startColor { get; set; }
	}

	public sealed class GUIText : Behaviour
	{
		public string text { get; set; }
	}
}
