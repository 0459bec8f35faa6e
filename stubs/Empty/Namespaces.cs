// Stand-ins for libraries the game only imports with `using` and never calls: Facebook SDK
// (Facebook, Facebook.Unity), DOTween (DG.Tweening), Vectrosity, SOOMLA Store (Soomla.Store),
// Best HTTP (BestHTTP), MiniJSON, Boomlagoon JSON (Boomlagoon.JSON), Anti-Cheat Toolkit
// (CodeStage.AntiCheat.ObscuredTypes), Pancake, the Parse Unity glue (Parse.Unity) and Unity Ads
// (UnityEngine.Advertisements). A namespace exists for another assembly only when a type is in it,
// so each holds one internal placeholder and nothing else.
namespace Facebook.Unity { internal static class Placeholder { } }
namespace DG.Tweening { internal static class Placeholder { } }
namespace Vectrosity { internal static class Placeholder { } }
namespace Soomla.Store { internal static class Placeholder { } }
namespace BestHTTP { internal static class Placeholder { } }
namespace MiniJSON { internal static class Placeholder { } }
namespace Boomlagoon.JSON { internal static class Placeholder { } }
namespace CodeStage.AntiCheat.ObscuredTypes { internal static class Placeholder { } }
namespace Pancake { internal static class Placeholder { } }
namespace Parse.Unity { internal static class Placeholder { } }
namespace UnityEngine.Advertisements { internal static class Placeholder { } }
