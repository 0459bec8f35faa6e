// Stand-in for Stan's Assets common code (SA.Common.Pattern.Singleton<T>, SA.Common.Models.Result)
// shared by its Android Native, IOS Native and Mobile Social plugins, plus the local player id the
// sign-in stand-ins answer with (not a Stan's Assets API).
using System;
using System.IO;
using UnityEngine;

namespace SA.Common.Pattern
{
	/// <summary>The global Singleton&lt;T&gt; (stubs/Singleton) under Stan's Assets' name.</summary>
	public class Singleton<T> : global::Singleton<T> where T : MonoBehaviour
	{
	}
}

namespace SA.Common.Models
{
	public class Result
	{
		public Result(bool succeeded)
		{
			IsSucceeded = succeeded;
		}

		public bool IsSucceeded { get; private set; }
	}
}

/// <summary>
/// The signed-in player's id for one service ("fb", "g", "gc"): made once on this machine and kept in
/// <persistentDataPath>/signin_<service>.txt, so every start signs in as the same player.
/// </summary>
internal static class LocalPlayerId
{
	internal static string Get(string service)
	{
		string path = Path.Combine(Application.persistentDataPath, "signin_" + service + ".txt");
		if (File.Exists(path))
		{
			return File.ReadAllText(path).Trim();
		}
		string id = service + "_" + Guid.NewGuid().ToString("N").Substring(0, 16);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, id);
		return id;
	}
}
