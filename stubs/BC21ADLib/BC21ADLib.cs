// Stand-in for the BC21ADLib ad SDK (global static class): no ad is shown; each request is recorded
// in Calls and printed to standard output. Init keeps the settings and makes the canvas scaler Cs.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class BC21ADLib
{
	public enum Domain { _7DAY }
	public enum Orientation { portrait, landscape }
	public enum AniType { position, scale }

	public delegate void ClosedADFrontDelegate();

	public static readonly List<string> Calls = new List<string>();

	public static Domain domain;
	public static Orientation orientation;
	public static CanvasScaler Cs;
	public static bool IsClosedADFront;
	public static bool IsActiveADMid;

	private static void Record(string call)
	{
		Calls.Add(call);
		System.Console.WriteLine("Ad: " + call);
	}

	public static void Init(Domain domain, Orientation orientation, Vector2 canvasSize, bool a, bool b)
	{
		BC21ADLib.domain = domain;
		BC21ADLib.orientation = orientation;
		Cs = new GameObject("BC21ADLib").AddComponent<CanvasScaler>();
		Cs.referenceResolution = canvasSize;
		Record("Init");
	}

	public static void ReqADFront(ClosedADFrontDelegate del, bool b) { Record("ReqADFront"); }

	public static void ReqADMid(AniType aniType) { Record("ReqADMid " + aniType); }

	public static void ReqADIcon(bool b) { Record("ReqADIcon"); }

	public static void ReqADIngameIcon(Vector2 pos) { Record("ReqADIngameIcon"); }

	public static void HideADIcon() { Record("HideADIcon"); }

	public static void ReqADEnd() { Record("ReqADEnd"); }
}
