using UnityEngine;
using System.Collections;

/// <summary>
/// Shows one side-story episode. Episode n opens when the space base reaches level n + 5 (UPGRADE),
/// which also unlocks it for the menu's news list; the news list opens unlocked episodes again
/// (NEWS). Sharing an unlocked episode on Facebook or Twitter marks that share's reward as taken.
/// </summary>
public class SideStoryPopup : EventManagerSingleTone<SideStoryPopup>
{
	public enum VIEW_TYPE
	{
		NEWS,
		UPGRADE
	}

	public VIEW_TYPE mViewType = VIEW_TYPE.NEWS;

	/// <summary>
	/// The popup window, a child of this object, so its buttons report to OnClick here.
	/// </summary>
	public GameObject mPopup;

	private int mSideStoryNo;

	void Awake()
	{
		// The window stays hidden until an episode is opened.
		mPopup.SetActive(false);
	}

	void OnEnable()
	{
		SnsManager.FacebookPostFinished += FacebookPostFinished;
		SnsManager.TwitterPostFinished += TwitterPostFinished;
	}

	void OnDisable()
	{
		SnsManager.FacebookPostFinished -= FacebookPostFinished;
		SnsManager.TwitterPostFinished -= TwitterPostFinished;
	}

	public override void OnClick(GameObject gui)
	{
		if( "close".Equals(gui.name) )
		{
			mPopup.SetActive(false);
		}
		else if( "facebook".Equals(gui.name) )
		{
			MonoSingleton<SnsManager>.Instance.FacebookTextSend(string.Empty, TitleText(mSideStoryNo), string.Empty, StoryText(mSideStoryNo), string.Empty);
		}
		else if( "twitter".Equals(gui.name) )
		{
			MonoSingleton<SnsManager>.Instance.TwitterPostScreenshot(TitleText(mSideStoryNo), StoryText(mSideStoryNo), null);
		}
	}

	/// <summary>
	/// no is the episode, 1 to 15. An UPGRADE view unlocks the episode first; a NEWS view of a
	/// locked episode shows nothing.
	/// </summary>
	public void OpenPopUP(int no)
	{
		if( mViewType == VIEW_TYPE.UPGRADE )
		{
			if( MonoSingleton<DataManager>.Instance.FindUserSideStoryData(no) == null )
			{
				MonoSingleton<DataManager>.Instance.SetSideStoryData(no);
			}
		}
		else if( MonoSingleton<DataManager>.Instance.FindUserSideStoryData(no) == null )
		{
			return;
		}

		mSideStoryNo = no;
		mPopup.transform.FindChild("boxGroup").FindChild("title_Label").GetComponent<UILabel>().text = TitleText(no);
		mPopup.transform.FindChild("boxGroup").FindChild("story_Label").GetComponent<UILabel>().text = StoryText(no);
		mPopup.SetActive(true);
	}

	string TitleText(int no)
	{
		return Localization.Get(Strings.POST_TITLE[no - 1]);
	}

	/// <summary>
	/// The episode's text: the SIDE_STORY keys after its title key up to the next episode's title
	/// key, one a line (four lines for the last episode).
	/// </summary>
	string StoryText(int no)
	{
		int first = int.Parse(Strings.POST_TITLE[no - 1].Split('_')[2]) + 1;
		int end = first + 4;
		if( no < Strings.POST_TITLE.Length )
		{
			end = int.Parse(Strings.POST_TITLE[no].Split('_')[2]);
		}

		string text = string.Empty;
		for( int i = first; i < end; i++ )
		{
			if( i > first )
			{
				text += "\n";
			}
			text += Localization.Get(string.Format("SIDE_STORY_{0}", i));
		}
		return text;
	}

	void FacebookPostFinished()
	{
		SetShareReward(MessageManager.MessageType.FACEBOOK);
	}

	void TwitterPostFinished()
	{
		SetShareReward(MessageManager.MessageType.TWITTER);
	}

	/// <summary>
	/// Each share of an unlocked episode is marked once; the mark is kept in the user's side-story
	/// data and the "side_story_reward_{no}_{type}" pref.
	/// </summary>
	void SetShareReward(MessageManager.MessageType type)
	{
		if( !mPopup.activeSelf )
		{
			return;
		}

		// The open episode is unlocked, so its data exists.
		UserSideStoryData ussd = MonoSingleton<DataManager>.Instance.FindUserSideStoryData(mSideStoryNo);
		if( (type == MessageManager.MessageType.FACEBOOK && ussd.facebookReward == 0) || (type == MessageManager.MessageType.TWITTER && ussd.twitterReward == 0) )
		{
			MonoSingleton<DataManager>.Instance.SetSideStoryRwwardData(mSideStoryNo, (int)type);
		}
	}
}
