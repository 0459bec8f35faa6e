// Stand-in for the event server SDK's timed-event data (DataServerEvent): one reward of a timed
// event (EventRewardManager.TimeEventReward), handed on by CouponManager.OnEventReward.
public class DataServerEvent
{
	public class Reward
	{
		public int compIdx;
		public int compCnt;
	}
}
