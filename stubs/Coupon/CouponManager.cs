// Stand-in for the coupon server SDK's client (CouponManager). There is no server: a code is checked
// against the table in coupons.txt beside the program, and codes redeemed on this machine are kept
// in <persistentDataPath>/coupons_used.txt. The answer comes on a later frame: OnReward with the
// code's rewards, or OnFailed with the server's error code ("NUC" unknown code, "CUA" already used).
// The same server runs timed events (the server's list: <persistentDataPath>/events.txt when there is
// one, else events.txt beside the program): EventCheck answers, on a later frame, with OnEventReward
// for each event running now that this machine has not received yet (events_received.txt).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class CouponManager : Singleton<CouponManager>
{
	public delegate void RewardHandler(CouponServerData.Reward[] rewards);
	public delegate void FailedHandler(string errorCode, string errorMessage);

	public delegate void EventRewardHandler(DataServerEvent.Reward[] rewards);

	public event RewardHandler OnReward;
	public event FailedHandler OnFailed;
	public event EventRewardHandler OnEventReward;

	public void EventCheck()
	{
		NextFrame.Run(AnswerEvents);
	}

	private void AnswerEvents()
	{
		string receivedPath = Path.Combine(Application.persistentDataPath, "events_received.txt");
		string[] received = File.Exists(receivedPath) ? File.ReadAllLines(receivedPath) : new string[0];
		string serverList = Path.Combine(Application.persistentDataPath, "events.txt");
		foreach (string[] parts in Rows(File.Exists(serverList) ? serverList : "events.txt"))
		{
			// id, first day, last day (yyyy-MM-dd, inclusive), then compIdx:compCnt pairs
			bool running = Engine.Now.Date >= DateTime.Parse(parts[1]) && Engine.Now.Date <= DateTime.Parse(parts[2]);
			if (!running || received.Contains(parts[0]))
			{
				continue;
			}
			File.AppendAllText(receivedPath, parts[0] + Environment.NewLine);
			OnEventReward?.Invoke(parts.Skip(3).Select(Pair).Select(p => new DataServerEvent.Reward { compIdx = p.Key, compCnt = p.Value }).ToArray());
		}
	}

	public void CouponCheck(string couponCode)
	{
		NextFrame.Run(() => Answer(couponCode));
	}

	private void Answer(string code)
	{
		CouponServerData.Reward[] rewards = FindRewards(code);
		if (rewards == null)
		{
			OnFailed?.Invoke("NUC", "coupon not found");
			return;
		}

		string usedPath = Path.Combine(Application.persistentDataPath, "coupons_used.txt");
		if (File.Exists(usedPath) && File.ReadAllLines(usedPath).Contains(code))
		{
			OnFailed?.Invoke("CUA", "coupon used already");
			return;
		}
		File.AppendAllText(usedPath, code + Environment.NewLine);
		OnReward?.Invoke(rewards);
	}

	private static CouponServerData.Reward[] FindRewards(string code)
	{
		string[] row = Rows("coupons.txt").FirstOrDefault(parts => parts[0] == code);
		return row?.Skip(1).Select(Pair).Select(p => new CouponServerData.Reward { compIdx = p.Key, compCnt = p.Value }).ToArray();
	}

	private static IEnumerable<string[]> Rows(string file)
	{
		foreach (string line in File.ReadAllLines(Path.IsPathRooted(file) ? file : Path.Combine(AppContext.BaseDirectory, "Coupon", file)))
		{
			string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length > 0 && !parts[0].StartsWith("#"))
			{
				yield return parts;
			}
		}
	}

	private static KeyValuePair<int, int> Pair(string pair)
	{
		string[] kv = pair.Split(':');
		return new KeyValuePair<int, int>(int.Parse(kv[0]), int.Parse(kv[1]));
	}
}
