// Input sequences that several jobs start from: what a player taps to reach a screen.
public static class Steps
{
	/// From the start to the intro screen, then touch to start (tables load, login choice shows).
	public static GameRun TouchToStart(this GameRun run)
	{
		return run.Do("wait 8", "click scene_intro_main/touchtostart", "wait 6");
	}

	/// A new player: guest login, start, the intro, a character named name, the intro story, and on
	/// into the in-game scene.
	public static GameRun NewPlayer(this GameRun run, string name = "Tom")
	{
		return run.TouchToStart().Do("click guest_login", "click Message/two/yes", "wait 1",
			"click game_start", "wait 2", "click scene_intro/touchtostart", "wait 2",
			"click character_2", "type name_input " + name, "click create_btn", "wait 8",
			"click scene_intro_story/touchtostart", "wait 6");
	}

	/// A player past every tutorial, with random in-game events off (the option), given gold and
	/// cash, back in the in-game scene after a restart: the start most in-game jobs begin from.
	public static GameRun InGame(long cash = 0, string gold = "0", string dir = null)
	{
		dir = dir ?? GameRun.NewDir();
		using( GameRun first = new GameRun(dir).NewPlayer() )
		{
			first.Call("DataManager.Instance", "SetTutorialFlag", 3);
			first.Call("PlayerPrefsManager", "setPrefsBoolean", "total_event", true);
			first.Call("DataManager.Instance", "SetUserCash", cash);
			first.Call("DataManager.Instance", "SetUserGold", first.Eval("ScottGarland.BigInteger.Parse(\"" + gold + "\")"), true, false);
		}
		return new GameRun(dir).TouchToStart().Do("click game_start", "wait 6");
	}
}
