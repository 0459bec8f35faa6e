// The farm's part of the in-game scene: the prefabs InGame_Event copies for a UFO raid and a farm
// space machine, the info popups of a character, an alien worker and a machine, and the two farm
// stores (farmers and the O2 / H2O machines). Only the names and links the scripts read; the rest
// is made by the engine stand-in as it is asked for.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class SceneTable
{
	static partial void FarmingInGame(InGame_Event world, MenuBar menu, InGamePopup popups, List<GameObject> stores)
	{
		world.mFarmAlienObject = FarmAlienPrefab();
		world.mFarmMachineObject = Engine.CreatePrefab("farm_machine");
		world.mFarmMachineObject.AddComponent<FarmSpaceMachine>();
		// The guide popup InGame_Event opens for a new player and closes after its farmer's harvest:
		// a farmer named "x_type_no" with its crop icon, and an alien.
		world.mInducementPopup = Obj("inducement", world.gameObject, false);
		FarmerInducement guide = Add<FarmerInducement>(world.mInducementPopup, "farmer_1_13");
		guide.mCropIcon = Obj("crop_icon", guide.gameObject, false);
		Bind(guide.mCropIcon, guide, "GetCrop");
		guide.mGetCropIcons = new[] { Obj("get_crop", guide.gameObject, false) };
		Add<AlienInducement>(world.mInducementPopup, "alien");

		GameObject popupRoot = popups.gameObject;
		popups.CharacterInfo = CharacterInfoPopup(popupRoot);
		AlienInfo_Event alienInfo = Popup<AlienInfo_Event>(popupRoot, "AlienInfo");
		alienInfo.mLevelUpBtn = Obj("levelUp", alienInfo.gameObject);
		Obj("move", alienInfo.gameObject);
		popups.AlienInfo = alienInfo.gameObject;
		MachineInfo_Event machineInfo = Popup<MachineInfo_Event>(popupRoot, "MachineInfo");
		machineInfo.mLevelUpBtn = Obj("levelUp", machineInfo.gameObject);
		Add<UILabel>(machineInfo.gameObject, "hidden_Label");
		popups.MachineInfo = machineInfo.gameObject;

		stores.Add(FarmerStore());
		GameObject machineStore = Engine.CreatePrefab("farming_machine");
		machineStore.AddComponent<Farming_Machine_Event>();
		stores.Add(machineStore);
	}

	/// The alien a UFO raid drops over a farmer: one reward sign of each kind, shown when paid.
	static GameObject FarmAlienPrefab()
	{
		GameObject prefab = Engine.CreatePrefab("farm_alien");
		FarmAlien alien = prefab.AddComponent<FarmAlien>();
		alien.mReward = Obj("reward", prefab);
		Kids(alien.mReward, false, "crop", "mineral", "cash", "ticket", "gold");
		return prefab;
	}

	/// A farmer's or explorer's info: its buttons by the names the popup reads, three skill buttons.
	static GameObject CharacterInfoPopup(GameObject popupRoot)
	{
		CharacterInfo_Event info = Popup<CharacterInfo_Event>(popupRoot, "CharacterInfo");
		GameObject popup = info.gameObject;
		info.mLevelUpBtn = Obj("levelUp", popup);
		info.mBuySkillBtn = Obj("buySkill", popup, false);
		info.mOutBtn = Obj("out", popup);
		Obj("move", popup);
		info.mSkillUIGroup = Obj("skills", popup);
		info.mSkillBtn = Kids(info.mSkillUIGroup, true, "skill_1", "skill_2", "skill_3");
		info.mSkillGroup2 = Obj("group2", info.mSkillUIGroup);
		info.mGroup2SkillInfo = Obj("info", info.mSkillGroup2);
		return popup;
	}

	/// The farmer store: the refresh button by its name, the rows it copies for farmers and gear.
	static GameObject FarmerStore()
	{
		GameObject store = Engine.CreatePrefab("farming_farmer");
		Farming_Farmer_Event farmers = store.AddComponent<Farming_Farmer_Event>();
		farmers.mTabs = Kids(store, true, "Tab1", "Tab2", "Tab3");
		farmers.mTab1Label = farmers.mTabs.Take(1).Select(t => Add<UILabel>(t, "Label")).ToArray();
		farmers.mRefreshBtn = Obj("refresh", store);
		Obj("free", farmers.mRefreshBtn, false);
		farmers.mFarmerObjects = Engine.CreatePrefab("farmer_row");
		farmers.mFarmerObjects.AddComponent<Farmer_Sorting_Data>();
		farmers.mFarmGearObjects = Engine.CreatePrefab("farm_gear_row");
		return store;
	}
}
