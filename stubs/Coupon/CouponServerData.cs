// Stand-in for the coupon server SDK's response data (CouponServerData): one reward of a redeemed
// coupon. compIdx is the reward kind (EventRewardManager.CouponReward), compCnt its amount.
public class CouponServerData
{
	public class Reward
	{
		public int compIdx;
		public int compCnt;
	}
}
