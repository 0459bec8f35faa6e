// The host's scene table: what each scene of the game holds, as far as its scripts need it to run
// their jobs. Scenes and prefabs are not written; a builder makes the scene's root object (named
// after the scene) with the scripts the scene holds and the inspector links whose names or scripts
// the code reads. Everything else is made as it is asked for by the engine stand-in (placeholders).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class SceneTable
{
	// What each area of the game adds to the scenes for its jobs (SceneTable.<Area>.cs).
	static partial void FarmingInGame(InGame_Event world, MenuBar menu, InGamePopup popups, List<GameObject> stores);
	static partial void ExploringInGame(InGame_Event world, MenuBar menu, InGamePopup popups, List<GameObject> stores);
	static partial void ExploringScenes();
	static partial void BaseInGame(InGame_Event world, MenuBar menu, InGamePopup popups, List<GameObject> stores);
	static partial void MenusInGame(InGame_Event world, MenuBar menu, InGamePopup popups, List<GameObject> stores);
	static partial void MenusIntroMain(Intro_Main intro, IntroMainPopup popups);
	static partial void MenusStart(StartMain startMain, MainPopup popups);
	static partial void MenusScenes();

	public const string FirstScene = "scene_start";

	public static void Register()
	{
		Engine.RegisterScene(FirstScene, BuildStart);
		Engine.RegisterScene("scene_splash", () => Scene<Start_Splash>("scene_splash"));
		Engine.RegisterScene("scene_check_permission", () => Scene<BCScene>("scene_check_permission"));
		Engine.RegisterScene("scene_load_asset", () => Scene<BCScene>("scene_load_asset"));
		Engine.RegisterScene("scene_intro_main", BuildIntroMain);
		Engine.RegisterScene("scene_intro", BuildIntro);
		Engine.RegisterScene("scene_character_create", BuildCharacterCreate);
		Engine.RegisterScene("scene_intro_story", BuildIntroStory);
		Engine.RegisterScene("scene_ingame", BuildInGame);
		ExploringScenes();
		MenusScenes();
	}

	// ---- building blocks

	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if( parent != null ) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	static GameObject Scene<T>(string name) where T : BCScene
	{
		GameObject root = Obj(name);
		root.AddComponent<T>();
		return root;
	}

	/// Children named names under parent (made inactive when asked).
	static GameObject[] Kids(GameObject parent, bool active, params string[] names)
	{
		return names.Select(n => Obj(n, parent, active)).ToArray();
	}

	/// A button whose clicks go to receiver, as its ClickEventReceiver's inspector link says.
	static GameObject Button(string name, GameObject parent, GameObject receiver)
	{
		GameObject button = Obj(name, parent);
		button.AddComponent<ClickEventReceiver>().Reciver = receiver;
		return button;
	}

	/// A widget whose NGUI event list calls method on target (or on the singleton of targetType).
	static InspectorEvent Bind(GameObject widget, MonoBehaviour target, string method, params object[] args)
	{
		InspectorEvent e = widget.AddComponent<InspectorEvent>();
		e.target = target;
		e.method = method;
		e.args = args;
		return e;
	}

	static void BindTo<T>(GameObject widget, string method, params object[] args)
	{
		Bind(widget, null, method, args).targetType = typeof(T).Name;
	}

	/// A popup child of a popup manager: inactive, with its script, its close button routed to the
	/// manager.
	static T Popup<T>(GameObject manager, string name) where T : Component
	{
		T script = Add<T>(manager, name, false);
		Button("close", script.gameObject, manager);
		return script;
	}

	static GameObject BlankPopup(GameObject manager, string name)
	{
		GameObject popup = Obj(name, manager, false);
		GameObject buttons = Obj("btnGroup", Obj("boxGroup", popup));
		Obj("yes", Obj("one", buttons));
		Obj("yes", Obj("two", buttons));
		Obj("cancel", buttons.transform.FindChild("two").gameObject);
		Obj("close", popup);
		return popup;
	}

	// ---- scenes

	/// The first scene: StartMain and the objects that live through every scene.
	static void BuildStart()
	{
		GameObject root = Obj("StartMain");
		StartMain startMain = root.AddComponent<StartMain>();
		startMain.gObjBlack = Obj("black", root, false);
		startMain.mDataLoad = Obj("data_load", root, false);
		QuizToast quiz = Add<QuizToast>(root, "quiz_toast", false);
		startMain.mQuizToast = quiz.gameObject;
		Bind(Obj("go_menu", quiz.gameObject), quiz, "GoMenu");
		Bind(Obj("close", quiz.gameObject), quiz, "CloseToast");
		startMain.mMissionToast = Obj("mission_toast", root, false);
		startMain.mAlienTrace = Obj("alien_trace", root, false);
		startMain.mTutorialToast = Obj("tutorial_toast", root, false);

		BecomeParseServer parse = Add<BecomeParseServer>(root, "BecomeParseServer");
		parse.ServerURL = "http://localhost/parse/";
		parse.PackageName = "game";
		Add<LoginManager>(root, "LoginManager");
		Add<DataManager>(root, "DataManager");
		Add<DataInfo>(root, "DataInfo");
		Add<WWWNetwork>(root, "WWWNetwork");
		Add<EventRewardManager>(root, "EventRewardManager");
		Add<InappRewardManager>(root, "InappRewardManager");
		Add<SnsManager>(root, "SnsManager");
		Add<TestCode>(root, "TestCode");

		GameObject popups = Obj("MainPopup");
		MainPopup main = popups.AddComponent<MainPopup>();
		main.GoMain = BlankPopup(popups, "GoMain");
		main.Message = BlankPopup(popups, "Message");
		main.Review = BlankPopup(popups, "Review");
		main.BasementExploreFinish = BlankPopup(popups, "BasementExploreFinish");
		Obj("cancel", main.BasementExploreFinish.transform.FindChild("boxGroup/btnGroup").gameObject);
		main.VersionUpdate = Popup<VersionUpdate_Event>(popups, "VersionUpdate").gameObject;
		main.ReStart = Popup<ReStart_Event>(popups, "ReStart").gameObject;
		main.NetworkFail = Popup<NetworkFail_Event>(popups, "NetworkFail").gameObject;
		main.GameCenterLogin = Popup<GameCenterLogin_Event>(popups, "GameCenterLogin").gameObject;
		Obj("Tutorial_toast", popups);
		MenusStart(startMain, main);
	}

	static void BuildIntroMain()
	{
		GameObject root = Scene<BCScene>("scene_intro_main");
		Intro_Main intro = root.AddComponent<Intro_Main>();
		intro.mTouchToStart = Obj("touch_group", root);
		Obj("touchtostart", intro.mTouchToStart);
		intro.mLoginBtnGroup = Obj("login_group", root, false);
		Kids(intro.mLoginBtnGroup, true, "guest_login", "facebook_login", "game_login", "apple_login");
		intro.mGameStartGroup = Obj("start_group", root, false);
		Obj("game_start", intro.mGameStartGroup);
		intro.mAccount = Obj("account", root);
		intro.mCoupon = Obj("coupon", root);
		intro.mLetter = Obj("letter", root);
		intro.mOption = Obj("option", root);

		GameObject popups = Obj("IntroMainPopup", root);
		IntroMainPopup manager = popups.AddComponent<IntroMainPopup>();
		manager.Coupon = Popup<Coupon_Event>(popups, "Coupon").gameObject;
		manager.Letterbox = Popup<Letter_Event>(popups, "Letterbox").gameObject;
		manager.LoadData = Popup<LoadData_Event>(popups, "LoadData").gameObject;
		manager.LoginInfo = Popup<LoginInfo_Event>(popups, "LoginInfo").gameObject;
		manager.LoginSupport = Popup<LoginSupport_Event>(popups, "LoginSupport").gameObject;
		Option_Event option = Popup<Option_Event>(popups, "Option");
		manager.Option = option.gameObject;
		SoundOptionSlider sliders = option.gameObject.AddComponent<SoundOptionSlider>();
		sliders.mBgmSlider = Add<UISlider>(option.gameObject, "bgm_slider");
		sliders.mEffectSlider = Add<UISlider>(option.gameObject, "effect_slider");
		Bind(sliders.mBgmSlider.gameObject, sliders, "bgmVolume", sliders.mBgmSlider);
		Bind(sliders.mEffectSlider.gameObject, sliders, "effectVolume", sliders.mEffectSlider);
		option.mCheck = Obj("check", option.gameObject);
		manager.ReservationReward = BlankPopup(popups, "ReservationReward");
		MenusIntroMain(intro, manager);
	}

	/// The intro: scroll effects only; its last button marks the intro seen and goes on to
	/// character creation.
	static void BuildIntro()
	{
		GameObject root = Scene<BCScene>("scene_intro");
		GameObject last = Obj("touchtostart", root);
		BindTo<DataManager>(last, "SetIntroFlag");
		BindTo<BCSceneManager>(last, "Action", BCSceneManager.ACTION.ACTION_REPLACE, "scene_character_create", null, 0.5f);
	}

	static void BuildCharacterCreate()
	{
		GameObject root = Scene<CharacterCreate_Event>("scene_character_create");
		root.GetComponent<CharacterCreate_Event>().mUiInput = Add<UIInput>(root, "name_input");
		Kids(root, true, "character_1", "character_2", "character_3", "create_btn");
	}

	static void BuildIntroStory()
	{
		GameObject root = Scene<BCScene>("scene_intro_story");
		root.AddComponent<IntroStory_Event>();
		Obj("touchtostart", root);
	}

	/// The in-game scene: the world (InGame_Event builds it from the user data with the prefabs
	/// below), the menu bar with its stores, the popups and the tutorial.
	static void BuildInGame()
	{
		GameObject root = Scene<InGameScene>("scene_ingame");
		InGame_Event world = Add<InGame_Event>(root, "InGame");
		world.mFarmView = Obj("farm_view", world.gameObject);	// the player's character and the engineer walk there
		MyCharacter myCharacter = Add<MyCharacter>(world.mFarmView, "my_character");
		myCharacter.mMoveSpeed = 100f;	// a step every frame (mSpeed 0), 100 units a second
		world.mMyCharacter = myCharacter.gameObject;
		Engineer engineer = Add<Engineer>(world.mFarmView, "engineer");
		engineer.mMoveSpeed = 100f;
		world.mEngineer = engineer.gameObject;
		world.mFarmerObject = FarmerPrefab();
		world.mExplorerObject = ExplorerPrefab();
		world.mExploreFloorObject = Engine.CreatePrefab("explore_floor");
		ExploreFloor floor = world.mExploreFloorObject.AddComponent<ExploreFloor>();
		// As many mineral spots as a floor shows at once: a tap on an explorer or an explore machine
		// flies one spot per kind in its bag (the radar finds up to 15, MineralRadarData), the first
		// five only; a floor holds 5 explorers (InGame_Event.FLOOR_CHARACTER_COUNT) and any of the
		// 3 explore machines (ExploreSpaceMachineData), each placed on a floor at random.
		floor.mMineralObj = Enumerable.Range(1, 5 * (5 + 3)).Select(i => MineralSpot(world.mExploreFloorObject, "mineral_" + i)).ToArray();
		world.mFarmMachineObjects = new[] { "o2_1", "o2_2", "o2_3", "o2_4", "h2o_1", "h2o_2", "h2o_3", "h2o_4" }
			.Select(n => Engine.CreatePrefab(n)).ToArray();
		MenuBar menu = Add<MenuBar>(root, "MenuBar");
		menu.mMoveBtns = Kids(menu.gameObject, true, "menu_btns", "back_btns", "close_btns");
		menu.mBuffIcons = Kids(menu.gameObject, true, "buff_1", "buff_2", "buff_3", "buff_4", "buff_5");
		GameObject popupRoot = Obj("InGamePopup", root);
		InGamePopup popups = popupRoot.AddComponent<InGamePopup>();
		popups.LevelUp = BlankPopup(popupRoot, "LevelUp");
		popups.CharacterOut = BlankPopup(popupRoot, "CharacterOut");
		popups.FarmerExplorerRefresh = BlankPopup(popupRoot, "FarmerExplorerRefresh");
		popups.ShortageMaterial = BlankPopup(popupRoot, "ShortageMaterial");
		popups.ReservationReward = BlankPopup(popupRoot, "ReservationReward");
		Add<InGame_Tutorial>(root, "Tutorial");
		List<GameObject> stores = new List<GameObject>();
		FarmingInGame(world, menu, popups, stores);
		ExploringInGame(world, menu, popups, stores);
		BaseInGame(world, menu, popups, stores);
		MenusInGame(world, menu, popups, stores);
		menu.mStoreObjects = stores.ToArray();
	}

	/// A farmer: the crop icon that a tap collects, the icons that fly up on a harvest.
	static GameObject FarmerPrefab()
	{
		GameObject prefab = Engine.CreatePrefab("farmer");
		Farmer farmer = prefab.AddComponent<Farmer>();
		farmer.mCropIcon = Obj("crop_icon", prefab, false);
		Bind(farmer.mCropIcon, farmer, "GetCrop");
		farmer.mGetCropIcons = Enumerable.Range(1, 3).Select(i => Add<UISprite>(prefab, "get_crop_" + i, false).gameObject).ToArray();
		return prefab;
	}

	/// An explorer: the balloon of the mineral found, which a tap collects.
	static GameObject ExplorerPrefab()
	{
		GameObject prefab = Engine.CreatePrefab("explorer");
		Explorer explorer = prefab.AddComponent<Explorer>();
		Bind(Obj("balloon", prefab, false), explorer, "GetMineral");
		return prefab;
	}

	static GameObject MineralSpot(GameObject floor, string name)
	{
		GameObject spot = Obj(name, floor, false);
		spot.AddComponent<Explore_Mineral>();
		Obj("get", Add<UISprite>(spot, "icon").gameObject, false);
		return spot;
	}
}
