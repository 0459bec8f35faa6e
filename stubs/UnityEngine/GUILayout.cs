// Stand-in for UnityEngine.GUILayout and GUILayoutOption (Unity IMGUI): nothing is drawn; Button
// answers true once in the frame after the host clicked a button with that text (Engine.ClickGui).
namespace UnityEngine
{
	public sealed class GUILayoutOption { }

	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return Engine.frameGui.Remove(text); }

		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }

		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }

		public static void BeginArea(Rect screenRect) { }

		public static void EndArea() { }
	}
}
