// Stand-in for the game's own HTTP servers, answered in process for the WWW stand-in: the
// GetServerTimer API, with the server's current time (Korean standard time, UTC+9) taken from
// Engine.Now, and the table server that a debug build loads its XML tables from (DataManager.xmlUrl),
// serving the tables shipped in the game's Resources/DataXML.
using System;
using System.IO;
using UnityEngine;

public static class GameServer
{
	/// The server-time URL the game requests (WWWNetwork.getServerTime).
	public const string TimeServer = "http://api.example:8080/GetServerTimer";

	/// The table server's base URL (DataManager.xmlUrl): "<Group>/<Name>.xml" under it.
	public const string TableServer = "http://data.example/DataXML/";

	/// False: the servers do not answer (a request never completes). Env GAME_SERVER=off at Engine.Reset.
	public static bool Online = true;

	internal static bool Handles(string url)
	{
		return url != null && (url.StartsWith(TimeServer, StringComparison.Ordinal) || url.StartsWith(TableServer, StringComparison.Ordinal));
	}

	/// The answer's text, or null for a table the server doesn't have.
	internal static string Answer(string url)
	{
		if( url.StartsWith(TableServer, StringComparison.Ordinal) )
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", "DataXML", url.Substring(TableServer.Length));
			return File.Exists(file) ? File.ReadAllText(file) : null;
		}
		DateTime kst = Engine.Now.ToUniversalTime().AddHours(9);
		return "{\"Item\":[{\"msgcode\":\"10000\",\"msg\":\"success\",\"servertime\":\"" + kst.ToString("yyyy-MM-dd HH:mm:ss") + "\"}]}";
	}
}
