// Stand-in for UnityEngine.UI.CanvasScaler (Unity uGUI package): keeps the reference resolution.
namespace UnityEngine.UI
{
	public class CanvasScaler : MonoBehaviour
	{
		public Vector2 referenceResolution { get; set; }
	}
}
