// Stand-in for Stan's Assets Mobile Social Facebook (SPFacebook, FB_Result, FB_PostResult). There is
// no Facebook: Login signs in, on a later frame, as this machine's player (id "fb_..."); user data
// and shares report success; Logout signs out.
using System;

public class FB_Result
{
	public FB_Result(bool succeeded)
	{
		IsSucceeded = succeeded;
	}

	public bool IsSucceeded { get; private set; }
}

public class FB_PostResult : FB_Result
{
	public FB_PostResult(bool succeeded) : base(succeeded)
	{
	}
}

public class SPFacebook : SA.Common.Pattern.Singleton<SPFacebook>
{
	public static event Action OnInitCompleteAction;
	public static event Action<FB_Result> OnAuthCompleteAction;
	public static event Action<FB_Result> OnUserDataRequestCompleteAction;
	public static event Action<FB_PostResult> OnPostingCompleteAction;

	public bool IsLoggedIn { get; private set; }

	/// <summary>Empty while signed out.</summary>
	public string UserId { get; private set; } = string.Empty;

	public void Init()
	{
		NextFrame.Run(() => OnInitCompleteAction?.Invoke());
	}

	public void Login()
	{
		NextFrame.Run(() =>
		{
			UserId = LocalPlayerId.Get("fb");
			IsLoggedIn = true;
			OnAuthCompleteAction?.Invoke(new FB_Result(true));
		});
	}

	public void Logout()
	{
		IsLoggedIn = false;
		UserId = string.Empty;
	}

	public void LoadUserData()
	{
		NextFrame.Run(() => OnUserDataRequestCompleteAction?.Invoke(new FB_Result(IsLoggedIn)));
	}

	public void FeedShare(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string actionName = "", string actionLink = "", string reference = "")
	{
		NextFrame.Run(() => OnPostingCompleteAction?.Invoke(new FB_PostResult(true)));
	}
}
