// Stand-in for the game's own HTTP server (its GetServerTimer API): answered in process for the
// WWW stand-in, with the server's current time (Korean standard time, UTC+9) taken from Engine.Now.
using System;
using UnityEngine;

public static class GameServer
{
	/// The server-time URL the game requests (WWWNetwork.getServerTime).
	public const string TimeServer = "http://api.example:8080/GetServerTimer";

	/// False: the server does not answer (the request never completes). Env GAME_SERVER=off at Engine.Reset.
	public static bool Online = true;

	internal static bool Handles(string url) { return url != null && url.StartsWith(TimeServer, StringComparison.Ordinal); }

	internal static string Answer(string url)
	{
		DateTime kst = Engine.Now.ToUniversalTime().AddHours(9);
		return "{\"Item\":[{\"msgcode\":\"10000\",\"msg\":\"success\",\"servertime\":\"" + kst.ToString("yyyy-MM-dd HH:mm:ss") + "\"}]}";
	}
}
