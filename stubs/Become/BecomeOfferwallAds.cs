// Stand-in for the "Become" offerwall and statistics plugin (BecomeOfferwallAds): nothing is shown or
// sent; each call is recorded in Calls as "<method> <argument>".
using System.Collections.Generic;

public class BecomeOfferwallAds : Singleton<BecomeOfferwallAds>
{
	public static readonly List<string> Calls = new List<string>();

	public void ShowPopup(string appId) { Calls.Add("ShowPopup " + appId); }

	public void SendBuy(string data) { Calls.Add("SendBuy " + data); }

	public void SendFirstTimeExperience(string data) { Calls.Add("SendFirstTimeExperience " + data); }

	public void SendRetention(string data) { Calls.Add("SendRetention " + data); }
}
