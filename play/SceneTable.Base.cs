// The space base, the shop and the gear lab: their store prefabs (MenuBar.mStoreObjects) and the
// in-game popups that selling and buying open (InGamePopup's fields), with the arrays, row prefabs
// and named buttons their scripts read.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class SceneTable
{
	static partial void BaseInGame(InGame_Event world, MenuBar menu, InGamePopup popups, List<GameObject> stores)
	{
		// The three stores are appended after whatever the list already holds, in this order:
		// space base, shop, gear lab.
		stores.Add(SpaceBaseStore());
		stores.Add(ShopStore());
		stores.Add(GearLabStore());

		GameObject root = popups.gameObject;
		// The field keeps the popup's GameObject, so the next line reads the SellItem_Event back
		// from that same object with GetComponent.
		popups.SellItem = Popup<SellItem_Event>(root, "SellItem").gameObject;
		SellItem_Event sell = popups.SellItem.GetComponent<SellItem_Event>();
		sell.mBar = Add<UISlider>(popups.SellItem, "bar");
		// The slider itself, not a number, is the bound argument. InspectorEvent.OnClick swaps any
		// UIProgressBar argument (NGUI's UISlider derives from it) for its current value, so
		// SetCountValue receives a float.
		Bind(sell.mBar.gameObject, sell, "SetCountValue", sell.mBar);
		// The same builder serves both sell-all popups. Each call makes its own row prefab, so the
		// two lists share no rows.
		popups.CropAllSellItem = AllSellPopup(root, "CropAllSellItem");
		popups.MineralAllSellItem = AllSellPopup(root, "MineralAllSellItem");
		popups.Package = PackagePopup(root);
		popups.PremiumPackage = PremiumPackagePopup(root);
		popups.PeriodLimit = PeriodLimitPopup(root);
		popups.BuyCashReward = Popup<BuyCashReward_Event>(root, "BuyCashReward").gameObject;
	}

	/// A row prefab (an asset the script instantiates) holding the named children.
	static GameObject Row(string name, params string[] children)
	{
		// The children are made in the order given. With no names the result is a bare prefab.
		GameObject prefab = Engine.CreatePrefab(name);
		foreach( string child in children ) Obj(child, prefab);
		return prefab;
	}

	// ---- the space base: storage lists, selling, mixing, upgrade

	static GameObject SpaceBaseStore()
	{
		GameObject store = Engine.CreatePrefab("spacebase");
		SpaceBase_Event script = store.AddComponent<SpaceBase_Event>();
		script.mTabGroup = Obj("tab_group", store);
		// mTabs[0] and mTabs[1] are read on the next two lines, so exactly these two names must
		// stay, in this order.
		script.mTabs = Kids(script.mTabGroup, true, "Tab1", "Tab2");
		// The field is an array, so the single label is wrapped in a one-element array.
		script.mCropTabLabel = new[] { Add<UILabel>(script.mTabs[0], "Label") };
		script.mMineralTabLabel = new[] { Add<UILabel>(script.mTabs[1], "Label") };
		script.mTotalAllSell = Obj("total_all_sell", script.mTabGroup);
		// The sell-all lists (AllSellItem_Event), opened from the storage tabs.
		BindTo<InGamePopup>(Obj("crop_all_sell_popup", script.mTabGroup), "OpenPopUP", "CropAllSellItem", null, null, null, false);
		BindTo<InGamePopup>(Obj("mineral_all_sell_popup", script.mTabGroup), "OpenPopUP", "MineralAllSellItem", null, null, null, false);
		script.mCropListPanel = Obj("crop_list", script.mTabGroup);
		script.mMineralListPanel = Obj("mineral_list", script.mTabGroup);
		script.mUpgradeBtnObject = Obj("upgrade_group", store);
		script.mUpgradeBtn = Obj("upgrade", script.mUpgradeBtnObject);
		script.mInfoGroup = Obj("info_group", store);
		Obj("back", script.mInfoGroup);
		// The crop row gets only sell and all_sell. The two mineral rows add mixing buttons
		// through MineralRow.
		script.mCropMineralObject = Row("crop_mineral_item", "sell", "all_sell");
		script.mExplorerMineralObject = MineralRow("mineral_item");
		script.mExplorerMineralObject15 = MineralRow("mineral_item15");
		return store;
	}

	static GameObject MineralRow(string name)
	{
		// Both mineral rows share this shape but are separate prefabs. The all-mix checker sits on
		// the row itself.
		GameObject prefab = Row(name, "mineral_sell", "mix", "all_mix");
		prefab.AddComponent<Explore_AllMix_Checker>();
		Obj("price_mix", Obj("price_mix_group", prefab, false));	// never shown by the code
		return prefab;
	}

	// ---- the shop: alien workers, space machines, buff items, gems

	static GameObject ShopStore()
	{
		GameObject store = Engine.CreatePrefab("shop");
		Shop_Event shop = store.AddComponent<Shop_Event>();
		GameObject tabs = Obj("tabs", store);
		// Four UIToggle tabs go under a "tabs" child, not directly under the store.
		shop.mTabs = new[] { "Tab1", "Tab2", "Tab3", "Tab4" }.Select(n => Add<UIToggle>(tabs, n)).ToArray();
		shop.mItemListPanel = Obj("item_list", store);
		shop.mWorkerListPanel = Obj("worker_list", store);
		shop.mMachineListPanel = Obj("machine_list", store);
		shop.mCashListPanel = Obj("cash_list", store);
		shop.mBuffItems = Enumerable.Range(1, 5).Select(i => Obj("shop_item" + i, shop.mItemListPanel)).ToArray();
		// Index i runs 0 to 4 while names start at 1. For example, i = 4 gives shop_item5 the
		// children buff_5 and lock.
		for( int i = 0; i < 5; i++ )
		{
			Obj("buff_" + (i + 1), shop.mBuffItems[i]);
			Obj("lock", shop.mBuffItems[i], false);
		}
		// mShopItem5 is the same object as mBuffItems[4], not a sixth item.
		shop.mShopItem5 = shop.mBuffItems[4];
		// Items 6 and 7 sit outside mBuffItems and get no lock child.
		shop.mShopItem6 = Obj("shop_item6", shop.mItemListPanel);
		shop.mShopItem7 = Obj("shop_item7", shop.mItemListPanel);
		Obj("buff_6", shop.mShopItem6);
		Obj("buff_7", shop.mShopItem7);
		// Each call makes a new prefab, so the shop and the gear lab each get their own row of
		// this name.
		shop.mWorkerMachine = Row("worker_machine_item", "buy_material", "buy_cash");
		shop.mCash = Row("cash_item", "billing_buy");
		shop.mCashOnePlusOne = Row("cash_one_plus_one_item", "billing_buy");
		return store;
	}

	// ---- the gear lab: farm and explore gear, space machines

	static GameObject GearLabStore()
	{
		GameObject store = Engine.CreatePrefab("gear_lab");
		GearLab_Event lab = store.AddComponent<GearLab_Event>();
		// The returned tabs are dropped. They exist only as children of the store.
		Kids(store, true, "Tab1", "Tab2", "Tab3");
		lab.mTop = Obj("top", store, false);
		lab.mMakeBtn = Obj("make", lab.mTop);
		Obj("shortage", lab.mTop);
		lab.mFarmGearListPanel = Obj("farm_gear_list", store);
		lab.mExploreGearListPanel = Obj("explore_gear_list", store);
		lab.mSpaceMachineListPanel = Obj("machine_list", store);
		lab.mGearLabItem = Engine.CreatePrefab("gear_lab_item");
		lab.mWorkerMachine = Row("worker_machine_item", "buy_material", "buy_cash");
		return store;
	}

	// ---- popups

	/// Sell all: the list of crops (or minerals) with a check each; check_all is the toggle.
	static GameObject AllSellPopup(GameObject manager, string name)
	{
		AllSellItem_Event popup = Popup<AllSellItem_Event>(manager, name);
		popup.mCheckAll = Add<UIToggle>(popup.gameObject, "check_all");
		popup.mSellBtn = Obj("yes", popup.gameObject);
		popup.mListPanel = Obj("list", popup.gameObject);
		popup.mAllSellItemObject = Row("all_sell_item", "check");
		return popup.gameObject;
	}

	/// A popup whose script handles its own close button ("don't show again today").
	static T SelfClosingPopup<T>(GameObject manager, string name) where T : Component
	{
		// The "close" child is made under the popup for every popup built this way: Package,
		// PremiumPackage and PeriodLimit.
		T script = Add<T>(manager, name, false);
		Obj("close", script.gameObject);
		return script;
	}

	static GameObject PackagePopup(GameObject manager)
	{
		PackagePopup_Event p = SelfClosingPopup<PackagePopup_Event>(manager, "Package");
		GameObject go = p.gameObject;
		// Here mCheck keeps the toggle's GameObject. PremiumPackage and PeriodLimit store the
		// UIToggle component itself.
		p.mCheck = Add<UIToggle>(go, "check").gameObject;
		GameObject tabs = Obj("tabs", go);
		p.mTabs = Enumerable.Range(1, 5).Select(i => Add<UIToggle>(tabs, "Tab" + i)).ToArray();
		// Each product id becomes an object name. The four items of each list get their buy_btn
		// and buy_lock from PackageItem.
		p.mStartPackageItems = new[] { "sft_start_pck1_5500", "sft_start_pck2_11000", "sft_start_pck3_55000", "sft_start_pck4_110000" }
			.Select(n => PackageItem(go, n)).ToArray();
		p.mRarePackageItems = new[] { "sft_rare_pck1_55000", "sft_rare_pck2_55000", "sft_rare_pck3_110000", "sft_rare_pck4_110000" }
			.Select(n => PackageItem(go, n)).ToArray();
		GameObject alien = Obj("alien", go);
		// Both the alien and machine groups hold a child named hidden_Label, so a path to either
		// must go through its parent.
		p.mAlienHidden = Add<UILabel>(alien, "hidden_Label", false);
		p.mAlienBuyBtn = Obj("sft_alien_pck", alien);
		p.mAlienLockBtn = Obj("lock", alien);
		p.mAlienObj = Engine.CreatePrefab("alien_icon");
		p.mAlienObj.AddComponent<UISprite>();
		GameObject machine = Obj("machine", go);
		p.mMachineHidden = Add<UILabel>(machine, "hidden_Label", false);
		p.mMachineBuyBtn = Obj("sft_machine_pck", machine);
		p.mMachineLockBtn = Obj("lock", machine);
		// machine_1 to machine_6 are made in order, giving six entries.
		p.mMachineObjects = Enumerable.Range(1, 6).Select(i => Obj("machine_" + i, machine)).ToArray();
		p.mBuyRewards = BuyRewards(go);
		return go;
	}

	static GameObject PackageItem(GameObject parent, string productId)
	{
		GameObject item = Obj(productId, parent);
		Obj("buy_btn", item);
		Obj("buy_lock", item, false);
		return item;
	}

	/// The four spending-milestone panels with their claim buttons.
	static GameObject[] BuyRewards(GameObject popup)
	{
		// claims[i] pairs with panel i + 1. For example, i = 2 gives buy_reward_3 the child
		// get_third_buy.
		string[] claims = { "get_first_buy", "get_second_buy", "get_third_buy", "get_fourth_buy" };
		// Package and PremiumPackage each call this, so each popup has its own buy_rewards group.
		GameObject group = Obj("buy_rewards", popup);
		return Enumerable.Range(0, 4).Select(i =>
		{
			GameObject panel = Obj("buy_reward_" + (i + 1), group, false);
			Obj(claims[i], panel);
			return panel;
		}).ToArray();
	}

	static GameObject PremiumPackagePopup(GameObject manager)
	{
		PremiumPackagePopup p = SelfClosingPopup<PremiumPackagePopup>(manager, "PremiumPackage");
		p.mCheck = Add<UIToggle>(p.gameObject, "check");
		p.mPackageListPanel = Obj("package_list", p.gameObject);
		// The three row prefabs each carry only a get_buy child.
		p.mPremium = Row("premium_item", "get_buy");
		p.mSlotPremium = Row("slot_premium_item", "get_buy");
		p.mPackage = Row("package_item", "get_buy");
		p.mBuyRewards = BuyRewards(p.gameObject);
		return p.gameObject;
	}

	static GameObject PeriodLimitPopup(GameObject manager)
	{
		PeriodLimit_Event p = SelfClosingPopup<PeriodLimit_Event>(manager, "PeriodLimit");
		p.mCheck = Add<UIToggle>(p.gameObject, "check");
		p.mBottomBox1 = Obj("bottom_box1", p.gameObject);
		p.mBottomBox2 = Obj("bottom_box2", p.gameObject);
		// mBuy1 and mBuy2 are labels named "Label", two levels down: bottom box, then buy button.
		p.mBuy1 = Add<UILabel>(Obj("buy_1", p.mBottomBox1), "Label");
		p.mBuy2 = Add<UILabel>(Obj("buy_2", p.mBottomBox2), "Label");
		return p.gameObject;
	}
}
