// Stand-in for the "Become" rewarded video ad plugin (BecomeVideoAds): no ad is shown; on a later
// frame BecomeVideoAdsFinished reports that the video was watched to the end.
using System;

public class BecomeVideoAds : Singleton<BecomeVideoAds>
{
	public static event Action BecomeVideoAdsFinished;

	public void ShowVideo()
	{
		NextFrame.Run(() => BecomeVideoAdsFinished?.Invoke());
	}
}
