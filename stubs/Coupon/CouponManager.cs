// Stand-in for the coupon server SDK's client (CouponManager). There is no server: a code is checked
// against the table in coupons.txt beside the program, and codes redeemed on this machine are kept
// in <persistentDataPath>/coupons_used.txt. The answer comes on a later frame: OnReward with the
// code's rewards, or OnFailed with the server's error code ("NUC" unknown code, "CUA" already used).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class CouponManager : Singleton<CouponManager>
{
	public delegate void RewardHandler(CouponServerData.Reward[] rewards);
	public delegate void FailedHandler(string errorCode, string errorMessage);

	public event RewardHandler OnReward;
	public event FailedHandler OnFailed;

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
		string tablePath = Path.Combine(AppContext.BaseDirectory, "Coupon", "coupons.txt");
		foreach (string line in File.ReadAllLines(tablePath))
		{
			string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0 || parts[0].StartsWith("#") || parts[0] != code)
			{
				continue;
			}
			List<CouponServerData.Reward> rewards = new List<CouponServerData.Reward>();
			foreach (string pair in parts.Skip(1))
			{
				string[] kv = pair.Split(':');
				rewards.Add(new CouponServerData.Reward { compIdx = int.Parse(kv[0]), compCnt = int.Parse(kv[1]) });
			}
			return rewards.ToArray();
		}
		return null;
	}
}
