// Stand-in for the engine components the game names (Animation, BoxCollider2D, ParticleSystem,
// GUIText) and the SerializeField attribute (Unity engine): no rendering, physics or sound; they
// keep the state the code sets.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public sealed class Animation : Behaviour
	{
		public bool Play(string animation) { return true; }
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
