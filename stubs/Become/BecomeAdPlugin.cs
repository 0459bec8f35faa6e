// Stand-in for the "Become" banner ad plugin (BecomeAdPlugin): no ad is shown. initAd reports a
// successful start on a later frame; until then isUseBecomeAd() is false. Banner calls are recorded
// in Calls and printed to standard output.
using System;
using System.Collections.Generic;

public class BecomeAdPlugin : Singleton<BecomeAdPlugin>
{
	public const int DOMAIN_7DAY = 1;

	public static event Action<bool> InitAdComplete;

	public static readonly List<string> Calls = new List<string>();

	public bool isInitSuccess;

	public bool isUseBecomeAd()
	{
		return isInitSuccess;
	}

	public void initAd(int domain)
	{
		NextFrame.Run(() =>
		{
			isInitSuccess = true;
			InitAdComplete?.Invoke(true);
		});
	}

	public void showBannerInGame(bool closedFront, bool activeMid) { Calls.Add("showBannerInGame"); Console.WriteLine("Ad: showBannerInGame"); }

	public void showBannerMain(bool closedFront, bool activeMid) { Calls.Add("showBannerMain"); Console.WriteLine("Ad: showBannerMain"); }
}
