// The host's scene table, menus area: what the intro main screen's popups (coupon, mailbox,
// options, account), the in-game mission, menu and science-lab stores and the side story popup
// hold for their jobs, and the sample screens of the first commit, each in a scene of its own. (The
// in-game tutorial's only link, its finger, is the engine's placeholder.)
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class SceneTable
{
	static partial void MenusIntroMain(Intro_Main intro, IntroMainPopup popups)
	{
		popups.Coupon.GetComponent<Coupon_Event>().mInputText = Add<UIInput>(popups.Coupon, "input");

		// The mailbox: the list the rows go under and the row prefab (letter_{no}: its labels, the
		// icon and the "get" button; the script finds them by name).
		Letter_Event letters = popups.Letterbox.GetComponent<Letter_Event>();
		letters.mLetterParent = Obj("list", popups.Letterbox);
		letters.mLetter = Engine.CreatePrefab("letter");
		Kids(letters.mLetter, true, "hidden_Label", "title_Label", "comment_Label", "date_Label", "get");
		Obj("img", Obj("icon", letters.mLetter));

		// The event notice switch: a toggle whose "on" child shows while it is on and "off" while
		// it is off, as the scene's toggled-objects list does.
		GameObject check = popups.Option.GetComponent<Option_Event>().mCheck;
		check.AddComponent<UIToggle>();
		check.AddComponent<ToggledObjects>().Set(Obj("on", check), Obj("off", check));

		LoginSupport_Event support = popups.LoginSupport.GetComponent<LoginSupport_Event>();
		support.mGuestLabel = Add<UILabel>(popups.LoginSupport, "guest_Label");
		support.mGameLoginBtn = Obj("game_login", popups.LoginSupport);
		popups.LoginInfo.GetComponent<LoginInfo_Event>().mSocialLabel = Add<UILabel>(popups.LoginInfo, "social_Label");
	}

	static partial void MenusStart(StartMain startMain, MainPopup popups)
	{
		// The quiz, mission and alien-trace toasts find their labels by name; nothing else to add.
	}

	static partial void MenusInGame(InGame_Event world, MenuBar menu, InGamePopup popups, List<GameObject> stores)
	{
		stores.Add(MissionStore());
		stores.Add(MenuStore());
		stores.Add(ScienceLabStore());

		// The side story window that the menu's news list and the space base open.
		SideStoryPopup story = Add<SideStoryPopup>(popups.gameObject, "SideStoryPopup", false);
		story.mPopup = Obj("popup", story.gameObject);
		GameObject box = Obj("boxGroup", story.mPopup);
		Add<UILabel>(box, "title_Label");
		Add<UILabel>(box, "story_Label");
		Kids(story.mPopup, true, "facebook", "twitter", "close");
		story.gameObject.SetActive(true);
	}

	/// Mission store: daily and step mission rows (mission_{no}, made by the script from the row
	/// prefabs), and the three alien-trace groups trace_{group} with ten marks and the reward button.
	static GameObject MissionStore()
	{
		GameObject prefab = Engine.CreatePrefab("mission");
		Mission_Event mission = prefab.AddComponent<Mission_Event>();
		mission.mMissionObject = Engine.CreatePrefab("mission_row");
		mission.mMissionAllObject = Engine.CreatePrefab("mission_all_row");
		Kids(prefab, true, "Tab1", "Tab2", "Tab3", "close");
		GameObject[][] marks = new GameObject[3][];
		mission.mRewardBtns = new GameObject[3];
		mission.mSuccessBtns = new GameObject[3];
		for( int g = 0; g < 3; g++ )
		{
			GameObject group = Obj("trace_" + (g + 1), prefab);
			marks[g] = Enumerable.Range(1, 10).Select(t => Obj("mark_" + t, group)).ToArray();
			foreach( GameObject mark in marks[g] ) Obj("lock", mark);
			mission.mRewardBtns[g] = Obj("get_reward", group);
			mission.mSuccessBtns[g] = Obj("success", group, false);
		}
		mission.mAlienMarks1 = marks[0];
		mission.mAlienMarks2 = marks[1];
		mission.mAlienMarks3 = marks[2];
		return prefab;
	}

	/// Menu store: the five tabs (my info, books, news, coupon and quiz, option), the companion and
	/// book row prefabs, the side story entries sidestory_item_{no} and the quiz answer field.
	static GameObject MenuStore()
	{
		GameObject prefab = Engine.CreatePrefab("menu");
		Menu_Event menu = prefab.AddComponent<Menu_Event>();
		menu.mTabs = new[] { "tab_info", "tab_books", "tab_news", "tab_quiz", "tab_option" }.Select(n => Add<UIToggle>(prefab, n)).ToArray();
		menu.mFriendObj = Engine.CreatePrefab("friend");
		menu.mBookObj = Engine.CreatePrefab("book");
		menu.mBookObj.AddComponent<Menu_Friend_Sorting_Data>();
		Obj("lock", menu.mBookObj);
		Obj("select", menu.mBookObj, false);
		menu.mBooksListPanel = Obj("books", prefab);
		menu.mNews = Enumerable.Range(1, Strings.POST_TITLE.Length).Select(n => Obj("sidestory_item_" + n, prefab)).ToArray();
		menu.mInputText = Add<UIInput>(prefab, "input");
		Kids(prefab, true, "coupon_quiz", "personal", "close");
		return prefab;
	}

	/// Science lab store: the twelve skill buttons skill_{no} with their level labels.
	static GameObject ScienceLabStore()
	{
		GameObject prefab = Engine.CreatePrefab("science_lab");
		ScienceLab_Event lab = prefab.AddComponent<ScienceLab_Event>();
		lab.mSkillBtn = Enumerable.Range(1, Strings.SCIENCE_LAB_SKILL_TITLE.Length).Select(n => Obj("skill_" + n, prefab)).ToArray();
		foreach( GameObject button in lab.mSkillBtn ) Add<UILabel>(button, "level_Label");
		lab.mIntensify = Obj("intensify", prefab, false);
		Kids(prefab, true, "gold", "cash", "close");
		return prefab;
	}

	/// The sample screens of the first commit, each a scene of its own: `dotnet run --project play
	/// scene_sample_parse` (IMGUI buttons: click 가입, 로그인, Insert1, Insert2, LoadData),
	/// scene_sample_ads (buttons named after the sample's methods) and scene_sample_demo
	/// (StandAloneDemo and MyComponent writing to its "GUI Text").
	static partial void MenusScenes()
	{
		Engine.RegisterScene("scene_sample_parse", () =>
		{
			GameObject root = Obj("scene_sample_parse");
			BecomeParseServer parse = Add<BecomeParseServer>(root, "BecomeParseServer", false);
			parse.ServerURL = "http://localhost/parse/";
			parse.PackageName = "game";
			parse.gameObject.SetActive(true);
			root.AddComponent<BecomeParseServerSample>();
		});
		Engine.RegisterScene("scene_sample_ads", () =>
		{
			GameObject root = Obj("scene_sample_ads");
			BC21ADLibSample sample = root.AddComponent<BC21ADLibSample>();
			foreach( string method in new[] { "Front", "Mid", "Mid4AniPos", "Mid4AniScale", "Icon", "IconInGame", "EndPort", "EndLand", "HideAD" } )
			{
				Bind(Obj(method, root), sample, method);
			}
			Bind(Obj("portrait", root), sample, "InitOri", 0);
			Bind(Obj("landscape", root), sample, "InitOri", 1);
		});
		Engine.RegisterScene("scene_sample_demo", () =>
		{
			GameObject root = Obj("scene_sample_demo");
			Obj("GUI Text", root).AddComponent<GUIText>().text = "Demo";
			root.AddComponent<StandAloneDemo>();
			MyComponent component = root.AddComponent<MyComponent>();
			component.MyName = "Sample";
			component.JustSomething = 7;
		});
	}

	/// What NGUI's UIToggledObjects does on a toggle: shows "on" while the toggle is on and "off"
	/// while it is off (after a touch has flipped it, and when the script sets it).
	public class ToggledObjects : MonoBehaviour
	{
		GameObject on, off;

		public void Set(GameObject onObject, GameObject offObject)
		{
			on = onObject;
			off = offObject;
			Sync();
		}

		void Sync()
		{
			bool value = GetComponent<UIToggle>().value;
			on.SetActive(value);
			off.SetActive(!value);
		}

		void OnClick() { Sync(); }

		void Update() { Sync(); }
	}
}
