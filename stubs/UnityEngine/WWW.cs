// Stand-in for UnityEngine.WWW (Unity engine): there is no network. The game's servers (time and
// tables) are answered in process by GameServer (done on the next frame, or never when the server is
// off; a table it lacks fails as "404 Not Found"); every other URL fails on the next frame as an
// unreachable host does on the device.
using System;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		readonly int frame;
		readonly bool answers;
		readonly string body, failure;

		public WWW(string url)
		{
			this.url = url;
			frame = Time.frames;
			if( GameServer.Handles(url) )
			{
				answers = GameServer.Online;
				body = answers ? GameServer.Answer(url) : null;
				failure = answers && body == null ? "404 Not Found" : null;
			}
			else
			{
				answers = true;
				string host = Uri.TryCreate(url, UriKind.Absolute, out Uri u) ? u.Host : url;
				failure = "java.net.UnknownHostException: Unable to resolve host \"" + host + "\": No address associated with hostname";
			}
		}

		public string url { get; }

		public bool isDone { get { return answers && Time.frames > frame; } }

		public string error { get { return isDone ? failure : null; } }

		public string text { get { return isDone && body != null ? body : ""; } }

		public override bool keepWaiting { get { return !isDone; } }
	}
}
