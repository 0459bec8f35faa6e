/// <summary>
/// SNS message kinds. The number is the last part of the side-story reward keys
/// "side_story_reward_{no}_{kind}".
/// </summary>
public class MessageManager
{
	public enum MessageType
	{
		FACEBOOK = 1,
		TWITTER = 2
	}
}
