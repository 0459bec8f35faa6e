// Exploring: the mine side of the in-game world (explore space machines, raiding aliens, the mineral
// spots of the floors), the stores of the explorers, the explore machines, the space ship and the
// mix machine, and the scenes the world leaves for: the space adventure, the basement and the
// alien visitor.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class SceneTable
{
	static partial void ExploringInGame(InGame_Event world, MenuBar menu, InGamePopup popups, List<GameObject> stores)
	{
		world.mExploreMachineObject = Engine.CreatePrefab("explore_machine_object");
		world.mExploreMachineObject.AddComponent<ExploreSpaceMachine>();
		Obj("balloon", world.mExploreMachineObject, false);
		world.mExploreAlienObject = Engine.CreatePrefab("explore_alien_object");
		world.mExploreAlienObject.AddComponent<ExploreAlien>();
		foreach( GameObject spot in world.mExploreFloorObject.GetComponent<ExploreFloor>().mMineralObj )
		{
			spot.AddComponent<MineralGetClip>();
		}

		menu.mBasementBtn = Obj("basement", menu.mBottomMenuBar);	// shows the tickets, from base Lv 4
		stores.Add(ExplorerStore());
		stores.Add(ExploreStore<Explore_Machine_Event>("explore_machine"));
		GameObject ship = ExploreStore<SpaceShip_Event>("spaceship");
		ship.GetComponent<SpaceShip_Event>().mStartBtn = Obj("start", ship, false);
		stores.Add(ship);
		stores.Add(ExploreStore<Explore_MixMachine_Event>("explore_mix_machine"));
	}

	static partial void ExploringScenes()
	{
		Engine.RegisterScene("scene_space_explore", BuildSpaceExplore);
		Engine.RegisterScene("scene_basement_explore", BuildBasementExplore);
		Engine.RegisterScene("scene_alien_event", BuildAlienEvent);
	}

	static GameObject ExploreStore<T>(string name) where T : Component
	{
		GameObject store = Engine.CreatePrefab(name);
		store.AddComponent<T>();
		return store;
	}

	/// The explorer store: owned explorers, the scout list, explore gear; rows are copies of the
	/// row prefabs, their buttons linked to the store by the script.
	static GameObject ExplorerStore()
	{
		GameObject store = Engine.CreatePrefab("explore_explorer");
		Explore_Explorer_Event script = store.AddComponent<Explore_Explorer_Event>();
		script.mTopObj = Obj("top", store);
		Obj("buy_slot", script.mTopObj);
		script.mTab1Label = new[] { Add<UILabel>(store, "tab1_Label") };
		script.mRefreshBtn = Obj("refresh", store);
		Obj("free", script.mRefreshBtn, false);
		script.mTimer = Obj("timer", store, false);
		GameObject gear = Obj("gear_tab", store);
		script.mExploreGearListPanel = Obj("gear_list", gear);
		Add<UILabel>(gear, "Label", false);
		script.mExplorerObject = Engine.CreatePrefab("explorer_item");
		script.mExplorerObject.AddComponent<Explorer_Sorting_Data>();
		Kids(script.mExplorerObject, true, "buy_gold", "buy_cash", "enchant");
		script.mExploreGearObject = Engine.CreatePrefab("explore_gear_item");
		Obj("upgrade", script.mExploreGearObject);
		return store;
	}

	// ---- scenes

	/// The space adventure: planets and debris fall through the planet layer (four levels under the
	/// scene root, where the scrollers look for SpaceExplore_Event).
	static void BuildSpaceExplore()
	{
		GameObject root = Scene<BCScene>("scene_space_explore");
		SpaceExplore_Event space = root.AddComponent<SpaceExplore_Event>();
		space.mPlanets = Enumerable.Range(1, 3).Select(i => Resources.Load<Sprite>("SpaceExplore/planet_" + i)).ToArray();
		space.mGarbages = Enumerable.Range(1, 2).Select(i => Resources.Load<Sprite>("SpaceExplore/garbage_" + i)).ToArray();
		space.mPlanetParent = Obj("planets", Obj("game", Obj("panel", root)));
		Kids(space.mSpaceShip = Obj("space_ship", root), false, "fire1", "fire2", "fire3", "fire4");
		space.mPlanet = Engine.CreatePrefab("planet");
		PlanetScroller2 planet = space.mPlanet.AddComponent<PlanetScroller2>();
		planet.mSelect = Obj("select", space.mPlanet);
		TweenScale ring = planet.mSelect.AddComponent<TweenScale>();
		ring.from = new Vector3(3f, 3f, 1f);
		ring.to = Vector3.zero;
		ring.duration = 2.5f;
		space.mGarbage = Engine.CreatePrefab("garbage");
		space.mGarbage.AddComponent<PlanetScroller3>();
		Add<Space_Explore_Tutorial>(root, "tutorial");
	}

	/// The basement: a board of 30 tiles built from the block prefab, the player's character (one
	/// per selectable character) and the patrolling machines.
	static void BuildBasementExplore()
	{
		GameObject root = Scene<BCScene>("scene_basement_explore");
		BasementExplore_Event basement = root.AddComponent<BasementExplore_Event>();
		basement.mBlockParent = Obj("board", root);
		basement.mBlockPrefab = Engine.CreatePrefab("block");
		Obj("touch", basement.mBlockPrefab, false);
		Obj("Finger", basement.mBlockPrefab, false);
		Obj("win", basement.mBlockPrefab, false);
		Kids(Obj("reward", basement.mBlockPrefab), false, "crop", "mineral", "cash", "ticket", "gold");
		basement.mGameOver = Obj("game_over", root, false);
		basement.mMyCharacters = Enumerable.Range(1, 3).Select(i => Add<MyCharacter>(root, "my_character_" + i, false).gameObject).ToArray();
		basement.mMachines = Obj("machines", root, false);
		for( int i = 1; i <= 3; i++ )
		{
			BasementExploreMachine machine = Add<BasementExploreMachine>(basement.mMachines, "machine_" + i);
			machine.mSpeed = 0.02f;
			machine.mMoveSpeed = 300f;
		}
		Add<Basement_Explore_Tutorial>(root, "tutorial");
	}

	/// The alien visitor: a warning, the alien walking in, the talk box (next / skip), the offer
	/// (yes pays a coin, cancel leaves) and the reward icon that leaves.
	static void BuildAlienEvent()
	{
		GameObject root = Scene<BCScene>("scene_alien_event");
		Alien_Event alien = root.AddComponent<Alien_Event>();
		alien.mWarning = Obj("warning", root, false);
		alien.mSkip = Obj("skip", root, false);
		alien.mAlien = Obj("alien", root, false);
		alien.mTalkBox = Obj("talk_box", root, false);
		alien.mNameLabel = Add<UILabel>(alien.mTalkBox, "name_Label");
		alien.mTalkLabel = Add<UILabel>(alien.mTalkBox, "talk_Label").gameObject;
		alien.mNextBtn = Obj("next", alien.mTalkBox);
		alien.mEndTalkLabel = Add<UILabel>(alien.mTalkBox, "end_talk_Label", false).gameObject;
		Kids(Obj("end_btn", alien.mEndTalkLabel), true, "yes", "cancel");
		alien.mReward = Obj("reward_group", root, false);
		Kids(alien.mReward, false, "crop", "mineral", "ticket", "gold");
		Obj("reward", alien.mReward);
	}

	/// What a mineral spot's "mineral_get_N" clip does in the scene: the icon flies up and shows the
	/// count, then the spot is switched off, ready for the next collection (ExploreFloor hands out
	/// inactive spots only).
	public class MineralGetClip : MonoBehaviour
	{
		void OnEnable()
		{
			StartCoroutine(Play());
		}

		IEnumerator Play()
		{
			GetComponent<Explore_Mineral>().StartGetAni();
			yield return new WaitForSecondsRealtime(1.5f);
			transform.FindChild("icon").GetComponent<UISprite>().enabled = true;
			transform.FindChild("icon").FindChild("get").gameObject.SetActive(false);
			gameObject.SetActive(false);
		}
	}
}
