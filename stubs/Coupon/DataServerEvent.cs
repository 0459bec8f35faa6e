// Stand-in for the event server SDK's timed-event data (DataServerEvent): one reward of a timed
// event (EventRewardManager.TimeEventReward). Nothing in the game produces it.
public class DataServerEvent
{
	public class Reward
	{
		public int compIdx;
		public int compCnt;
	}
}
