/*
 * Tests start-up, login kinds, account linking and save recovery by driving GameRun sessions
 * through the same commands as MenuTests. Scene, Pref and PrefInt read the current scene and prefs
 * through evaluated expressions. A folder's parse directory of JSON rows stands for the server
 * store: FacebookPlayer builds one, Account copies it with the Facebook sign-in file to another
 * folder so a second device sees the same account, and GuestBesideAFacebookSave puts a guest's
 * device save beside another account's server save so conflicts can be tested.
 */
using System.IO;
using System.Linq;
using Xunit;

// Start-up, account and save, from the start through the same commands.
public class StartTests
{
	static string Scene(GameRun run)
	{
		return run.Text("BCSceneManager.Instance.CurrentScene().name");
	}

	static string Pref(GameRun run, string key)
	{
		return run.Text("UnityEngine.PlayerPrefs.GetString(\"" + key + "\")");
	}

	/// <summary>
	/// Reads through PlayerPrefsManager, where MenuTests reads PlayerPrefs.GetInt directly.
	/// </summary>
	static int PrefInt(GameRun run, string key)
	{
		return (int)run.Eval("PlayerPrefsManager.getPrefsInt(\"" + key + "\")");
	}

	[Fact]
	public void StartSyncsServerTimeThenSplashThenPermissionGrantedIntroScreen()
	{
		using GameRun run = new GameRun();
		run.Do("wait 2");
		// Two seconds in, the splash is showing and the server time has been synced in yyyy-MM-dd
		// HH:mm:ss form.
		Assert.Equal("scene_splash", Scene(run));
		Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$", run.Text("StartMain.serverTime"));
		// Six more seconds reach the main intro screen.
		run.Do("wait 6", "show scene_intro_main");
		Assert.Equal("scene_intro_main", Scene(run));
		Assert.Contains("touchtostart", run.Shown());
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void WithoutTheServerTimeTheNetworkFailPopupShowsAndTheGameDoesNotStart()
	{
		using GameRun run = new GameRun(null, null, ("GAME_SERVER", "off"));
		run.Do("wait 14", "show MainPopup");
		Assert.Contains("NetworkFail", run.Shown());
		// The server time stays empty and no music starts; the popup's yes asks the engine to
		// quit.
		Assert.Equal("", run.Text("StartMain.serverTime"));
		Assert.Null(run.Eval("AudioController.CurrentMusic"));
		run.Do("click NetworkFail/yes");
		Assert.True((bool)run.Eval("UnityEngine.Engine.QuitRequested"));
	}

	[Fact]
	public void ANewerStoredVersionOpensTheVersionPopupWhoseYesOpensTheStore()
	{
		string dir = GameRun.NewDir();
		Directory.CreateDirectory(Path.Combine(dir, "parse"));
		// A stored version of 2 is newer than the running game, so start-up opens the update
		// popup.
		File.WriteAllText(Path.Combine(dir, "parse", "VersionData.json"),
			"[{\"objectId\":\"v2\",\"createdAt\":\"2026-01-01T00:00:00.000Z\",\"updatedAt\":\"2026-01-01T00:00:00.000Z\",\"data\":{\"androidVersion\":2,\"iphoneVersion\":2,\"booksLimitNo\":33}}]");
		using GameRun run = new GameRun(dir);
		run.Do("wait 1", "show MainPopup");
		Assert.Contains("VersionUpdate", run.Shown());
		run.Do("click VersionUpdate/yes");
		Assert.StartsWith("market://details?id=", run.Text("UnityEngine.Engine.OpenedUrls[0]"));
	}

	[Fact]
	public void TouchToStartShowsTheLoginChoiceAndAGuestLoginShowsTheStartButton()
	{
		using GameRun run = new GameRun().TouchToStart();
		run.Do("show scene_intro_main");
		Assert.Contains("guest_login", run.Shown());
		// A guest login asks for confirmation first.
		run.Do("click guest_login", "click Message/two/yes", "show scene_intro_main");
		Assert.Contains("game_start", run.Shown());
		Assert.StartsWith("Guest_", Pref(run, "user_id"));
		// Login types as these tests read them: guest 1, Facebook 2, Google Play 3, Game Center 4.
		Assert.Equal(1, PrefInt(run, "login_type"));
		Assert.Equal("GUEST", run.Text("DataManager.Instance.mLoginType"));
	}

	[Fact]
	public void FacebookLoginMakesTheServerRowsAndCharacterCreationSavesToThem()
	{
		using GameRun run = new GameRun().TouchToStart();
		run.Do("click facebook_login", "wait 6");
		string id = Pref(run, "user_id");
		Assert.StartsWith("fb_", id);
		Assert.Equal(2, PrefInt(run, "login_type"));
		run.Do("click game_start", "wait 2", "click scene_intro/touchtostart", "wait 2",
			"click character_1", "type name_input Ann", "click create_btn", "wait 8");
		// Character creation writes the account's id and the chosen name into the UserData rows,
		// and the user list rows are created too.
		string saved = File.ReadAllText(Path.Combine(run.DataDir, "parse", "UserData.json"));
		Assert.Contains("\"userID\":\"" + id + "\"", saved);
		Assert.Contains("\"userName\":\"Ann\"", saved);
		Assert.True(File.Exists(Path.Combine(run.DataDir, "parse", "UserListData2.json")));
	}

	[Fact]
	public void GoogleLoginUsesThePlayerIdOfGooglePlay()
	{
		using GameRun run = new GameRun().TouchToStart();
		// The game_login button signs in through Google Play, so the id carries the g_ prefix.
		run.Do("click game_login", "wait 6");
		Assert.StartsWith("g_", Pref(run, "user_id"));
		Assert.Equal(3, PrefInt(run, "login_type"));
		Assert.Contains("\"userID\":\"g_", File.ReadAllText(Path.Combine(run.DataDir, "parse", "UserData.json")));
	}

	[Fact]
	public void AGuestLinksGameCenterOnTheAccountScreen()
	{
		using GameRun run = new GameRun().TouchToStart();
		// Linking Game Center from the account screen replaces the guest id with a gc_ id.
		run.Do("click guest_login", "click Message/two/yes", "click account", "show LoginSupport");
		Assert.Contains("Guest : " + Pref(run, "user_id"), run.Shown());
		run.Do("click LoginSupport/apple_login", "wait 6");
		Assert.StartsWith("gc_", Pref(run, "user_id"));
		Assert.Equal(4, PrefInt(run, "login_type"));
		run.Do("click account", "show LoginInfo");
		Assert.Contains("GameCenter : " + Pref(run, "user_id"), run.Shown());
	}

	/// A Facebook player, Ann with 5 of crop 1, whose rows are in its folder's server store.
	static string FacebookPlayer()
	{
		// The using declaration disposes the run when the method returns, after the crop count
		// below is set.
		string dir = GameRun.NewDir();
		using GameRun run = new GameRun(dir).TouchToStart().Do("click facebook_login", "wait 6", "click game_start", "wait 2",
			"click scene_intro/touchtostart", "wait 2", "click character_1", "type name_input Ann", "click create_btn", "wait 8");
		run.Call("DataManager.Instance", "SetUserCropMineralData", 1, 1, 1, 5);
		return dir;
	}

	/// Gives folder to the Facebook sign-in and the server store of folder from.
	static void Account(string from, string to)
	{
		// This copy has no overwrite flag, so the target must not already hold a sign-in file; the
		// parse files below overwrite.
		File.Copy(Path.Combine(from, "signin_fb.txt"), Path.Combine(to, "signin_fb.txt"));
		Directory.CreateDirectory(Path.Combine(to, "parse"));
		foreach( string file in Directory.GetFiles(Path.Combine(from, "parse")) )
		{
			File.Copy(file, Path.Combine(to, "parse", Path.GetFileName(file)), true);
		}
	}

	/// A guest, Leo with 4242 gold, on a device whose Facebook account already has Ann's save.
	static string GuestBesideAFacebookSave()
	{
		string device = GameRun.NewDir();
		using( GameRun guest = new GameRun(device).NewPlayer("Leo") )
		{
			// Gold is passed as a BigInteger parsed from text.
			guest.Call("DataManager.Instance", "SetUserGold", guest.Eval("ScottGarland.BigInteger.Parse(\"4242\")"), true, false);
		}
		// The device keeps the guest's local save while gaining another account's sign-in and
		// server rows.
		Account(FacebookPlayer(), device);
		return device;
	}

	[Fact]
	public void ASocialLoginWithDataOnBothSidesAsksWhichSaveWins()
	{
		using GameRun run = new GameRun(GuestBesideAFacebookSave()).TouchToStart();
		// Linking Facebook when both device and server have data opens the LoadData choice.
		run.Do("click account", "click LoginSupport/facebook_login", "wait 4", "show IntroMainPopup");
		Assert.Contains("LoadData", run.Shown());
		// toclient loads the server save onto the device, so the account's player replaces the
		// guest.
		run.Do("click LoadData/toclient", "wait 7");
		Assert.Equal("Ann", run.Text("DataInfo.Instance.getUserData().userName"));
		Assert.Equal(2, PrefInt(run, "login_type"));
	}

	[Fact]
	public void KeepingTheDeviceSaveGivesItToTheAccountForTheNextDevice()
	{
		string device = GuestBesideAFacebookSave(), next = GameRun.NewDir();
		using( GameRun run = new GameRun(device).TouchToStart() )
		{
			// toserver keeps the device save and writes it to the account's server rows.
			run.Do("click account", "click LoginSupport/facebook_login", "wait 4", "click LoadData/toserver", "wait 5");
		}
		// The next device gets only the account, so it can load the guest's player only from the
		// server.
		Account(device, next);
		using GameRun other = new GameRun(next).TouchToStart().Do("click facebook_login", "wait 6");
		Assert.Equal("Leo", other.Text("DataInfo.Instance.getUserData().userName"));
		Assert.Equal("4242", other.Text("DataInfo.Instance.getUserData().userGold"));
	}

	[Fact]
	public void ServerRowsRemovedAreRemadeFromTheDevice()
	{
		string dir = FacebookPlayer();
		// Empties every parse file whose name starts with User, leaving the local save as the only
		// copy.
		foreach( string file in Directory.GetFiles(Path.Combine(dir, "parse"), "User*") )
		{
			File.WriteAllText(file, "[]");
		}
		using GameRun run = new GameRun(dir).TouchToStart().Do("wait 6");
		// After start-up the missing rows are written again from the device's data.
		string rows = File.ReadAllText(Path.Combine(dir, "parse", "UserListData2.json"));
		Assert.Contains("user_farmer_1_13", rows);
		Assert.Contains("user_explorer_1_4", rows);
		Assert.Contains("user_crop_1_1", rows);
	}

	[Fact]
	public void ANewPlayerPassesTheIntroAndNamesACharacterToReachTheFarm()
	{
		using GameRun run = new GameRun().TouchToStart();
		run.Do("click guest_login", "click Message/two/yes", "click game_start", "wait 2");
		Assert.Equal("scene_intro", Scene(run));
		// Pressing create with no character chosen brings up the Choose message.
		run.Do("click scene_intro/touchtostart", "wait 2", "click create_btn", "show Message");
		Assert.Contains("Choose", run.Shown());
		// With a character but no name, the Enter message appears instead.
		run.Do("click Message/one/yes", "click character_3", "click create_btn", "show Message");
		Assert.Contains("Enter", run.Shown());
		run.Do("click Message/one/yes", "type name_input Mia", "click create_btn", "wait 8");
		Assert.Equal("scene_intro_story", Scene(run));
		run.Do("click scene_intro_story/touchtostart", "wait 6", "show MenuBar");
		Assert.Equal("scene_ingame", Scene(run));
		string shown = run.Shown();
		Assert.Contains("name_Label \"Mia\"", shown);
		// A new player reaches the farm with 0 gold and 0 cash.
		Assert.Contains("mGoldTxt \"0\"", shown);
		Assert.Contains("mCashTxt \"0\"", shown);
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void HomeGoesBackToTheMainScreenAndTheNextStartLoadsThePlayer()
	{
		string dir = GameRun.NewDir();
		// Starts in game with 7 cash in a folder the next session reuses.
		using( GameRun run = Steps.InGame(7, "0", dir) )
		{
			run.Do("click MenuBar/home", "click GoMain/two/yes", "wait 2");
			Assert.Equal("scene_intro_main", Scene(run));
			// Going home saves an absence time before returning to the main screen.
			Assert.NotEqual("", Pref(run, "absence_time"));
		}
		using GameRun next = new GameRun(dir).TouchToStart();
		next.Do("click game_start", "wait 6", "show MenuBar");
		Assert.Equal("scene_ingame", Scene(next));
		// The next start loads the saved player, cash 7 included.
		Assert.Contains("mCashTxt \"7\"", next.Shown());
	}
}
