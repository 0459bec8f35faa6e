// Stand-in for Stan's Assets Android Native Google Play services sign-in (GooglePlayConnection,
// GooglePlayManager, GooglePlayerTemplate, GooglePlayConnectionResult, GPConnectionState). Connect
// signs in, on a later frame, as this machine's player (id "g_..."); Disconnect signs out.
using System;

public enum GPConnectionState
{
	STATE_DISCONNECTED,
	STATE_CONNECTED
}

public class GooglePlayConnectionResult
{
	public bool IsSuccess { get; internal set; }
	public int code { get; internal set; }
}

public class GooglePlayerTemplate
{
	public GooglePlayerTemplate(string playerId)
	{
		this.playerId = playerId;
	}

	public string playerId { get; private set; }
}

public class GooglePlayConnection : SA.Common.Pattern.Singleton<GooglePlayConnection>
{
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

	public static GPConnectionState State { get; private set; }

	public void Connect()
	{
		NextFrame.Run(() =>
		{
			GooglePlayManager.Instance.player = new GooglePlayerTemplate(LocalPlayerId.Get("g"));
			State = GPConnectionState.STATE_CONNECTED;
			ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult { IsSuccess = true, code = 0 });
		});
	}

	public void Disconnect()
	{
		State = GPConnectionState.STATE_DISCONNECTED;
		GooglePlayManager.Instance.player = null;
	}
}

public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
	/// <summary>Null until connected.</summary>
	public GooglePlayerTemplate player { get; internal set; }
}
