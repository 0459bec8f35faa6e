// Stand-in for Stan's Assets IOS Native Game Center sign-in (GameCenterManager, GK_Player): Init
// signs in, on a later frame, as this machine's player (id "gc_...") and raises OnAuthFinished.
using System;
using SA.Common.Models;

public class GK_Player
{
	public GK_Player(string id)
	{
		Id = id;
	}

	public string Id { get; private set; }
}

public static class GameCenterManager
{
	public static event Action<Result> OnAuthFinished;

	/// <summary>Null until signed in.</summary>
	public static GK_Player Player { get; private set; }

	public static void Init()
	{
		NextFrame.Run(() =>
		{
			Player = new GK_Player(LocalPlayerId.Get("gc"));
			OnAuthFinished?.Invoke(new Result(true));
		});
	}
}
