// Stand-in for Stan's Assets Twitter (AndroidTwitterManager, SPTwitter, TWResult): there is no
// Twitter; Init, AuthenticateUser and Post report success on a later frame through the manager's
// events. SPTwitter.Instance is the platform manager, as on Android.
using System;
using UnityEngine;

public class TWResult
{
	public TWResult(bool succeeded)
	{
		IsSucceeded = succeeded;
	}

	public bool IsSucceeded { get; private set; }
}

public class AndroidTwitterManager : SA.Common.Pattern.Singleton<AndroidTwitterManager>
{
	public event Action<TWResult> OnTwitterInitedAction;
	public event Action<TWResult> OnAuthCompleteAction;
	public event Action<TWResult> OnPostingCompleteAction;

	public void Init()
	{
		NextFrame.Run(() => OnTwitterInitedAction?.Invoke(new TWResult(true)));
	}

	public void AuthenticateUser()
	{
		NextFrame.Run(() => OnAuthCompleteAction?.Invoke(new TWResult(true)));
	}

	public void Post(string status, Texture2D texture)
	{
		NextFrame.Run(() => OnPostingCompleteAction?.Invoke(new TWResult(true)));
	}
}

public static class SPTwitter
{
	public static AndroidTwitterManager Instance
	{
		get { return AndroidTwitterManager.Instance; }
	}
}
