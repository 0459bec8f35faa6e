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
}
