/*
 * Keeps the user's owned farmers and explorers in step across three stores: the in-memory user
 * data mUd, the local key store reached through PlayerPrefsManager, and the dictionaries in
 * BecomeParseServer.mSaveUserListData2 that are sent to the server. Each setter finds or builds a
 * character record and updates its fields. It then rewrites the per-character keys, built from a
 * prefix, the type and the number. When mSaveUserListData1 is non-null, it also re-serialises the
 * entry into the shared list dictionary as type_rating_level_position_enchant/skills. The add
 * methods either bring back a character from the out list or append a new one after the active
 * ones, then refresh the event floor if an in-game event is running. The Billing variants write
 * only the local keys.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;

public partial class DataManager : MonoSingleton<DataManager> {

    #region - SetUserData -

    /// <summary>
    /// Adds farmer farmerNo of the given type, or brings it back if it is in the out list. Type 1
    /// can reactivate; type 2 always creates a new record. Any other type skips both branches but
    /// still runs the event refresh and the save step at the end.
    /// </summary>
    public void SetUserFarmerData(int farmerNo, int type) {
        // mUd is fetched from DataInfo on first use; every later step in this method reads and
        // writes that same object.
        if(mUd == null) { mUd = MonoSingleton<DataInfo>.Instance.getUserData(); }

        // Tells the event floor at the end whether the farmer returned from the out list (true) or
        // is newly created (false).
        bool isCharacterOut = false;

        if(type == 1) {
            // The 1 passed here selects the farmer out list; the explorer method passes 2 for the
            // same check.
            if(IsCharacterOutData(1, farmerNo)) {
                isCharacterOut = true;

                // Index of the first entry equal to farmerNo; the loop stops at the first hit, so
                // only one entry is removed even if the number appears twice.
                int outIdx = 0;
               
                for(int i=0; i<mUd.farmerCharacterOutList.Count; i++) {
                    if(mUd.farmerCharacterOutList[i] == farmerNo) {
                        outIdx = i;
                        break;
                    }
                }

                mUd.farmerCharacterOutList.RemoveAt(outIdx); 

                // Stores the shortened list under its key so the next server save carries it. This
                // check tests mSaveUserListData2, while the list updates below test
                // mSaveUserListData1.
                if(Singleton<BecomeParseServer>.Instance.mSaveUserListData2 != null) {
                    Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerCharacterOutList"] = mUd.farmerCharacterOutList;
                }

                // Deletes the local marker key that recorded this farmer as out, so a later load
                // does not treat it as out again.
                string farmerCharacterOutListKey = string.Format("{0}_{1}", "farmer_character_out", farmerNo);
                PlayerPrefsManager.delatePrefKey(farmerCharacterOutListKey);
                
                 // The out list is already one shorter here, so the returned farmer is placed last
                 // among the active ones. With 5 farmers and 2 out before the call, 1 remains out
                 // and the position is 5 - 1 = 4.
                 int posData = (mUd.farmerList.Count - mUd.farmerCharacterOutList.Count);
                SetUserFarmerPosionData(farmerNo, type, posData); 
            }
            else {
                isCharacterOut = false;

                // The farmer definition supplies the rating copied into the user record;
                // fdata.rating is read without a null check, so farmerNo must exist in the farmer
                // table.
                FarmerData fdata = FindFarmerData(farmerNo);

                UserFarmerData ud = new UserFarmerData();
                ud.no = farmerNo;
                ud.type = type;
                ud.rating = fdata.rating;
                ud.level = 1;
                // New farmers go after the active ones. With 5 in farmerList and 2 out, the
                // position is 5 - 2 + 1 = 4; with none out it is 5 + 1 = 6. Both branches give
                // Count - outCount + 1, since outCount is 0 in the else branch.
                int idx = 0;
                if(mUd.farmerCharacterOutList.Count > 0) {
                    idx = (mUd.farmerList.Count - mUd.farmerCharacterOutList.Count) + 1; 
                }
                else {
                    idx = mUd.farmerList.Count + 1;
                }

                ud.position = idx;
                ud.skillList = new List<int> ();
                ud.enchant = 0;
              
                // The key user_farmer_{type}_{no}, e.g. user_farmer_1_7, identifies the farmer
                // both locally and in the server dictionary; its local int value is the position.
                string farmerListKey = string.Format("{0}_{1}_{2}", "user_farmer", type, farmerNo);

                if(Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) { 
                    // The stored object is cast to a string-to-string dictionary; the cast throws
                    // if the farmerList entry holds another type.
                    IDictionary<string, string> farmerListDic = ((Dictionary<string, string>)(object)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerList"]);
                    // A new farmer has no skills, so nothing follows the slash. Type 1, rating 3,
                    // level 1, position 4, enchant 0 gives 1_3_1_4_0/.
                    string farmerListInfo = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", ud.type, ud.rating, ud.level, ud.position, ud.enchant, string.Empty);
                    // Add throws if the key is already present, so a farmer with the same type and
                    // number must not be added twice.
                    farmerListDic.Add(farmerListKey, farmerListInfo);
                
                    Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerList"] = farmerListDic;
                }
         
                mUd.farmerList.Add(ud);
            
                // Keeps farmerList ordered by farmer number rather than by position. OrderBy with
                // ToList builds a new list, so a reference held to the old list no longer sees
                // later changes.
                mUd.farmerList = mUd.farmerList.OrderBy(f => f.no).ToList();
                // The local key holds the same position that the server string carries.
                PlayerPrefsManager.setPrefsInt(farmerListKey, ud.position);

                string farmerLvKey = string.Format("{0}_{1}_{2}", "user_farmer_level", type, farmerNo);
                PlayerPrefsManager.setPrefsInt(farmerLvKey, 1);

                string farmerEnchantKey = string.Format("{0}_{1}_{2}", "user_farmer_enchant", type, farmerNo);
                PlayerPrefsManager.setPrefsInt(farmerEnchantKey, ud.enchant);
                
                // Reports the new farmer with a zero-based index: farmer 1 is sent as 0.
                MonoSingleton<StartMain>.Instance.SendStats(8, farmerNo - 1);
            }
        }
        else if(type == 2) {
            // Type 2 has no out-list check and always creates a new record. The steps mirror the
            // type 1 creation branch and differ only in the stats code sent.
            isCharacterOut = false;

            FarmerData fdata = FindFarmerData(farmerNo);

            UserFarmerData ud = new UserFarmerData();
            ud.no = farmerNo;
            ud.type = type;
            ud.rating = fdata.rating;
            ud.level = 1;
            int idx = 0;
            if(mUd.farmerCharacterOutList.Count > 0) {
                idx = (mUd.farmerList.Count - mUd.farmerCharacterOutList.Count) + 1; 
            }
            else {
                idx = mUd.farmerList.Count + 1;
            }

            ud.position = idx;
            ud.skillList = new List<int> ();
            ud.enchant = 0;
            
            string farmerListKey = string.Format("{0}_{1}_{2}", "user_farmer", type, farmerNo);

            if(Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) { 
                IDictionary<string, string> farmerListDic = ((Dictionary<string, string>)(object)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerList"]);
                string farmerListInfo = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", ud.type, ud.rating, ud.level, ud.position, ud.enchant, string.Empty);
                farmerListDic.Add(farmerListKey, farmerListInfo);
                
                Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerList"] = farmerListDic;
            }

            mUd.farmerList.Add(ud);
            
            mUd.farmerList = mUd.farmerList.OrderBy(f => f.no).ToList();
            PlayerPrefsManager.setPrefsInt(farmerListKey, ud.position);

            string farmerLvKey = string.Format("{0}_{1}_{2}", "user_farmer_level", type, farmerNo);
            PlayerPrefsManager.setPrefsInt(farmerLvKey, 1);

            string farmerEnchantKey = string.Format("{0}_{1}_{2}", "user_farmer_enchant", type, farmerNo);
            PlayerPrefsManager.setPrefsInt(farmerEnchantKey, ud.enchant);

            MonoSingleton<StartMain>.Instance.SendStats(9, farmerNo - 1); 
        }

        // While an in-game event runs, its farm floor is rebuilt; isCharacterOut tells it whether
        // this was a return or a new farmer.
        if(InGame_Event.isInGameEvent) {
           MonoSingleton<InGame_Event>.Instance.CreateFarmFloor(true, isCharacterOut);
        }

        // Only these three login types push mSaveUserListData2 to the server; for other logins the
        // change stays local.
        if(mLoginType == LoginType.FACEBOOK ||
           mLoginType == LoginType.GOOGLE_GAME ||
           mLoginType == LoginType.APPLE) {
           Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData2);
        }
    }

    /// <summary>
    /// Writes only the local keys for a bought farmer; neither mUd nor the server dictionary is
    /// touched.
    /// </summary>
    public void BillingSetUserFarmerData(int farmerNo, int type) {
        int farmerCount = 0;
        // Counts existing farmer keys over types 1 to 2 and numbers 1 to 50, which is 100 keys in
        // all; numbers above 50 are never counted.
        for(int i=1; i<=2; i++) {
            for(int j=1; j<=50; j++) {
                string farmerListKey = string.Format("{0}_{1}_{2}", "user_farmer", i, j);
                if(PlayerPrefsManager.CheckPrefsKey(farmerListKey)) {
                   farmerCount++;
                }
            }
        }

        // The position is the count plus one: with 3 farmer keys present, the new farmer gets 4.
        // If this farmer's own key already exists, it is included in the count.
        string key1 = string.Format("{0}_{1}_{2}", "user_farmer", type, farmerNo);
        PlayerPrefsManager.setPrefsInt(key1, farmerCount + 1);

        string key2 = string.Format("{0}_{1}_{2}", "user_farmer_level", type, farmerNo);
        PlayerPrefsManager.setPrefsInt(key2, 1);

        string key3 = string.Format("{0}_{1}_{2}", "user_farmer_enchant", type, farmerNo);
        PlayerPrefsManager.setPrefsInt(key3, 0);

        if(type == 1) {
            MonoSingleton<StartMain>.Instance.SendStats(8, farmerNo - 1);
        }
        else if(type == 2) { 
            MonoSingleton<StartMain>.Instance.SendStats(9, farmerNo - 1); 
        }
    }

    /// <summary>
    /// Removes the farmer from mUd, the server dictionary and all three local keys; nothing happens
    /// if no matching record of that number and type is found.
    /// </summary>
    public void SetRemoveUserFarmerData(int farmerNo, int type) {
        if(mUd == null) { mUd = MonoSingleton<DataInfo>.Instance.getUserData(); }

        UserFarmerData ud = FindUserFarmerData(farmerNo, type);
        if(ud != null) {
            mUd.farmerList.Remove(ud);
           
            string farmerListKey = string.Format("{0}_{1}_{2}", "user_farmer", type, farmerNo);

            if(Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) { 
                IDictionary<string, string> farmerListDic = ((Dictionary<string, string>)(object)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerList"]);
                // Dictionary.Remove returns false without throwing when the key is absent.
                farmerListDic.Remove(farmerListKey);

                Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerList"] = farmerListDic;
            }
          
            PlayerPrefsManager.delatePrefKey(farmerListKey);
           
            string farmerLvKey = string.Format("{0}_{1}_{2}", "user_farmer_level", type, farmerNo);
            PlayerPrefsManager.delatePrefKey(farmerLvKey);
            
            string farmerEnchantKey = string.Format("{0}_{1}_{2}", "user_farmer_enchant", type, farmerNo);
            PlayerPrefsManager.delatePrefKey(farmerEnchantKey);

            if(mLoginType == LoginType.FACEBOOK ||
               mLoginType == LoginType.GOOGLE_GAME ||
               mLoginType == LoginType.APPLE) {
               Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData2);
            }
        }
    }

    /// <summary>
    /// Raises level by one and rewrites the whole serialised entry, because level sits inside the
    /// combined string rather than under its own server key.
    /// </summary>
    public void SetUserFarmerLevelUp(int farmerNo, int type) {
        UserFarmerData ud = FindUserFarmerData(farmerNo, type);
        if(ud != null) {
            ud.level++;

            if(Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) { 
                string farmerListKey = string.Format("{0}_{1}_{2}", "user_farmer", type, farmerNo);
                IDictionary<string, string> farmerListDic = ((Dictionary<string, string>)(object)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerList"]);
               
                // Joins skill ids with underscores and leaves no trailing one: [5, 7] gives 5_7,
                // and an empty list gives an empty string.
                StringBuilder skillListInfo = new StringBuilder();
                for(int i=0; i<ud.skillList.Count; i++) {
                    if(i == ud.skillList.Count - 1) {
                        skillListInfo.AppendFormat("{0}", ud.skillList[i]);
                    }
                    else {
                        skillListInfo.AppendFormat("{0}_", ud.skillList[i]);
                    }
                }

                // Full entry, e.g. type 1, rating 3, level 2, position 4, enchant 0 with skills
                // [5, 7], gives 1_3_2_4_0/5_7.
                string farmerListInfo = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", ud.type, ud.rating, ud.level, ud.position, ud.enchant, skillListInfo.ToString());
                // Indexer assignment adds the key when absent, unlike Add, so this does not throw
                // for an entry that was never created.
                farmerListDic[farmerListKey] = farmerListInfo;
                
                Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerList"] = farmerListDic;
            }

            string farmerLvKey = string.Format("{0}_{1}_{2}", "user_farmer_level", type, farmerNo);
            PlayerPrefsManager.setPrefsInt(farmerLvKey, ud.level); 
           
            if(mLoginType == LoginType.FACEBOOK ||
               mLoginType == LoginType.GOOGLE_GAME ||
               mLoginType == LoginType.APPLE) {
               Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData2);
            }
        }
    }

    /// <summary>
    /// Same steps as level-up, but for enchant. The edited dictionary is not stored back under its
    /// key here; the edit goes into the object read from mSaveUserListData2.
    /// </summary>
    public void SetUserFarmerEnchant(int farmerNo, int type) {
        UserFarmerData ud = FindUserFarmerData(farmerNo, type);
        if(ud != null) {
            ud.enchant++;

            if(Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) { 
                string farmerListKey = string.Format("{0}_{1}_{2}", "user_farmer", type, farmerNo);
                IDictionary<string, string> farmerListDic = ((Dictionary<string, string>)(object)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerList"]);
               
                StringBuilder skillListInfo = new StringBuilder();
                for(int i=0; i<ud.skillList.Count; i++) {
                    if(i == ud.skillList.Count - 1) {
                        skillListInfo.AppendFormat("{0}", ud.skillList[i]);
                    }
                    else {
                        skillListInfo.AppendFormat("{0}_", ud.skillList[i]);
                    }
                }
               
                string farmerListInfo = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", ud.type, ud.rating, ud.level, ud.position, ud.enchant, skillListInfo.ToString());
                farmerListDic[farmerListKey] = farmerListInfo;
            }

            string farmerEnchantKey = string.Format("{0}_{1}_{2}", "user_farmer_enchant", type, farmerNo);
            PlayerPrefsManager.setPrefsInt(farmerEnchantKey, ud.enchant); 
            
            if(mLoginType == LoginType.FACEBOOK ||
               mLoginType == LoginType.GOOGLE_GAME ||
               mLoginType == LoginType.APPLE) {
               Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData2);
            }
        }
    }

    /// <summary>
    /// Sets the position of an existing farmer and rewrites its server string and local key.
    /// FindUserFarmerData must find a record, since ud is used unchecked. SaveData is not called,
    /// so the caller pushes the change, as SetUserFarmerData does at its end.
    /// </summary>
    public void SetUserFarmerPosionData(int farmerNo, int type, int pos) {
        UserFarmerData ud = FindUserFarmerData(farmerNo, type);
        ud.position = pos;
        string farmerListKey = string.Format("{0}_{1}_{2}", "user_farmer", type, farmerNo);

        if(Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) { 
            IDictionary<string, string> farmerListDic = ((Dictionary<string, string>)(object)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerList"]);
           
            StringBuilder skillListInfo = new StringBuilder();
            for(int i=0; i<ud.skillList.Count; i++) {
                if(i == ud.skillList.Count - 1) {
                    skillListInfo.AppendFormat("{0}", ud.skillList[i]);
                }
                else {
                    skillListInfo.AppendFormat("{0}_", ud.skillList[i]);
                }
            }

            string farmerListInfo = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", ud.type, ud.rating, ud.level, ud.position, ud.enchant, skillListInfo.ToString());
            farmerListDic[farmerListKey] = farmerListInfo;
            
            Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerList"] = farmerListDic;
        }
        
        // The local key is written even when the server dictionary is unavailable.
        PlayerPrefsManager.setPrefsInt(farmerListKey, pos);  
    }


    /// <summary>
    /// Explorer counterpart of SetUserFarmerData with the same reactivate-or-create flow; new
    /// explorers also start with an empty mineral collectList.
    /// </summary>
    public void SetUserExplorerData(int explorerNo, int type) {
        if(mUd == null) { mUd = MonoSingleton<DataInfo>.Instance.getUserData(); }
        bool isCharacterOut = false;

        if(type == 1) {
           // Passing 2 selects the explorer out list.
           if(IsCharacterOutData(2, explorerNo)) {
                isCharacterOut = true;
                int outIdx = 0;
               
                for(int i=0; i<mUd.explorerCharacterOutList.Count; i++) {
                    if(mUd.explorerCharacterOutList[i] == explorerNo) {
                        outIdx = i;
                        break;
                    }
                }

                mUd.explorerCharacterOutList.RemoveAt(outIdx);
                 
                if(Singleton<BecomeParseServer>.Instance.mSaveUserListData2 != null) { 
                    Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerCharacterOutList"] = mUd.explorerCharacterOutList; 
                }
               
                string explorerCharacterOutListKey = string.Format("{0}_{1}", "explorer_character_out", explorerNo);
                PlayerPrefsManager.delatePrefKey(explorerCharacterOutListKey);
                
                // Same placement as for farmers: 4 explorers with 2 out before the removal gives 4
                // - 1 = 3.
                int posData = mUd.explorerList.Count - mUd.explorerCharacterOutList.Count;
                SetUserExplorerPosData(explorerNo, type, posData);
            }
            else {
                isCharacterOut = false;

                ExplorerData edata = FindExplorerData(explorerNo);

                UserExplorerData ud = new UserExplorerData();
                ud.no = explorerNo;
                ud.type = type;
                ud.rating = edata.rating;
                ud.level = 1;
                int idx = 0;

                // Same position rule as for farmers: 4 explorers with 1 out gives 4 - 1 + 1 = 4.
                if(mUd.explorerCharacterOutList.Count > 0) {
                    idx = (mUd.explorerList.Count - mUd.explorerCharacterOutList.Count) + 1; 
                }
                else {
                    idx = mUd.explorerList.Count + 1;
                }

                ud.position = idx;
                // Starts with no collected minerals; SetUserExplorerMineralCount fills this list
                // later.
                ud.collectList = new List<UserExplorerMineralData> ();
                ud.skillList = new List<int> ();
                ud.enchant = 0;
               
                string explorerListKey = string.Format("{0}_{1}_{2}", "user_explorer", type, explorerNo);

                if(Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {      
                    IDictionary<string, string> explorerListDic = ((Dictionary<string, string>)(object)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerList"]);
                    string explorerListInfo = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", ud.type, ud.rating, ud.level, ud.position, ud.enchant, string.Empty);
                    explorerListDic.Add(explorerListKey, explorerListInfo);
                
                    Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerList"] = explorerListDic;
                }
             
                mUd.explorerList.Add(ud);
               
                mUd.explorerList = mUd.explorerList.OrderBy(f => f.no).ToList();
                // The local key receives the list size after the add rather than ud.position; e.g.
                // 5 when the list grew from 4 to 5.
                PlayerPrefsManager.setPrefsInt(explorerListKey, mUd.explorerList.Count);

                string explorerLvKey = string.Format("{0}_{1}_{2}", "user_explorer_level", type, explorerNo);
                PlayerPrefsManager.setPrefsInt(explorerLvKey, 1);
               
                string explorerEnchantKey = string.Format("{0}_{1}_{2}", "user_explorer_enchant", type, explorerNo);
                PlayerPrefsManager.setPrefsInt(explorerEnchantKey, ud.enchant);
                
                // Zero-based index, as with farmers: explorer 1 is sent as 0.
                MonoSingleton<StartMain>.Instance.SendStats(11, explorerNo - 1);
            }
        }
        else if(type == 2) {
            // Type 2 always creates a new explorer; the steps mirror the type 1 creation branch
            // apart from the stats code.
            isCharacterOut = false;

            ExplorerData edata = FindExplorerData(explorerNo);

            UserExplorerData ud = new UserExplorerData();
            ud.no = explorerNo;
            ud.type = type;
            ud.rating = edata.rating;
            ud.level = 1;
      
            int idx = 0;
            if(mUd.explorerCharacterOutList.Count > 0) {
                idx = (mUd.explorerList.Count - mUd.explorerCharacterOutList.Count) + 1; 
            }
            else {
                idx = mUd.explorerList.Count + 1;
            }
            
            ud.position = idx;
            ud.collectList = new List<UserExplorerMineralData> ();
            ud.skillList = new List<int> ();
            ud.enchant = 0;
           
            string explorerListKey = string.Format("{0}_{1}_{2}", "user_explorer", type, explorerNo);

            if(Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {      
                IDictionary<string, string> explorerListDic = ((Dictionary<string, string>)(object)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerList"]);
                string explorerListInfo = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", ud.type, ud.rating, ud.level, ud.position, ud.enchant, string.Empty);
                explorerListDic.Add(explorerListKey, explorerListInfo);
                
                Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerList"] = explorerListDic;
            }
         
            mUd.explorerList.Add(ud);
           
            mUd.explorerList = mUd.explorerList.OrderBy(f => f.no).ToList();
            PlayerPrefsManager.setPrefsInt(explorerListKey, mUd.explorerList.Count);

            string explorerLvKey = string.Format("{0}_{1}_{2}", "user_explorer_level", type, explorerNo);
            PlayerPrefsManager.setPrefsInt(explorerLvKey, 1);
           
            string explorerEnchantKey = string.Format("{0}_{1}_{2}", "user_explorer_enchant", type, explorerNo);
            PlayerPrefsManager.setPrefsInt(explorerEnchantKey, ud.enchant);
        
            MonoSingleton<StartMain>.Instance.SendStats(12, explorerNo - 1); 
        }
        
        if(InGame_Event.isInGameEvent) {
           // CreateExploreFloor is run as a coroutine on this object, while the farmer method
           // calls CreateFarmFloor directly.
           StartCoroutine(MonoSingleton<InGame_Event>.Instance.CreateExploreFloor(true, isCharacterOut));
        }

        if(mLoginType == LoginType.FACEBOOK ||
           mLoginType == LoginType.GOOGLE_GAME ||
           mLoginType == LoginType.APPLE) {
           Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData2);
        }
    }

    /// <summary>
    /// Local-only counterpart of BillingSetUserFarmerData. It counts user_explorer keys over types
    /// 1 to 2 and numbers 1 to 50, then stores the count plus one as the position, with level 1 and
    /// enchant 0.
    /// </summary>
    public void BillingSetUserExplorerData(int explorerNo, int type) {
        int explorerCount = 0;
        for(int i=1; i<=2; i++) {
            for(int j=1; j<=50; j++) {
                string explorerListKey = string.Format("{0}_{1}_{2}", "user_explorer", i, j);
                if(PlayerPrefsManager.CheckPrefsKey(explorerListKey)) {
                   explorerCount++;
                }
            }
        }

        string key1 = string.Format("{0}_{1}_{2}", "user_explorer", type, explorerNo);
        // E.g. 2 explorer keys already present give the new explorer position 3.
        PlayerPrefsManager.setPrefsInt(key1, explorerCount + 1);

        string key2 = string.Format("{0}_{1}_{2}", "user_explorer_level", type, explorerNo);
        PlayerPrefsManager.setPrefsInt(key2, 1);

        string key3 = string.Format("{0}_{1}_{2}", "user_explorer_enchant", type, explorerNo);
        PlayerPrefsManager.setPrefsInt(key3, 0);

        if(type == 1) { 
            MonoSingleton<StartMain>.Instance.SendStats(11, explorerNo - 1);
        }
        else if(type == 2) { 
            MonoSingleton<StartMain>.Instance.SendStats(12, explorerNo - 1);
        }
    }

    /// <summary>
    /// Adds count to the explorer's total for one mineral, identified by both number and type;
    /// nothing happens if the explorer is not found. The count is added as given, so a negative
    /// value lowers the total.
    /// </summary>
    public void SetUserExplorerMineralCount(int explorerNo, int explorerType, int mineralNo, int mineralType, int count) {
        UserExplorerData ud = FindUserExplorerData(explorerNo, explorerType);
        if(ud != null) {
            bool isExist = false;
            // Stops at the first entry that matches both mineral number and type, so only that
            // entry changes.
            for(int i=0; i<ud.collectList.Count; i++) {
                if(ud.collectList[i].no == mineralNo
                    && ud.collectList[i].type == mineralType) {
                    isExist = true;
                    ud.collectList[i].count += count;

                    // The key
                    // user_explorer_mineral_{explorerNo}_{explorerType}_{mineralNo}_{mineralType}
                    // holds the running total; e.g. 10 plus 5 stores 15.
                    string mineralKey = string.Format("{0}_{1}_{2}_{3}_{4}", "user_explorer_mineral", explorerNo, explorerType, mineralNo, mineralType);

                    if(Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
                        // A dictionary of int totals; the indexer overwrites the stored total, or
                        // adds it if the key is absent.
                        IDictionary<string, int> collectListDic = ((Dictionary<string, int>)(object)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerCollectList"]);
                        collectListDic[mineralKey] = ud.collectList[i].count;
                        Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerCollectList"] = collectListDic;
                    }

                    PlayerPrefsManager.setPrefsInt(mineralKey, ud.collectList[i].count);
                    break;
                }
            }

            if(!isExist) {
                UserExplorerMineralData um = new UserExplorerMineralData();
                um.no = mineralNo;
                um.type = mineralType;
                um.count = count;

                ud.collectList.Add(um);

                string mineralKey = string.Format("{0}_{1}_{2}_{3}_{4}", "user_explorer_mineral", explorerNo, explorerType, mineralNo, mineralType);

                if(Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
                    IDictionary<string, int> collectListDic = ((Dictionary<string, int>)(object)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerCollectList"]);
                    // Add throws if the server dictionary already has this mineral's key while the
                    // in-memory list did not.
                    collectListDic.Add(mineralKey, um.count);
                    Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerCollectList"] = collectListDic;
                }

                // For a new list entry, the local key is written only if it does not exist yet, so
                // a stored total already there is left unchanged.
                if(!PlayerPrefsManager.CheckPrefsKey(mineralKey)) {
                    PlayerPrefsManager.setPrefsInt(mineralKey, um.count);
                }
            }
        }
    }

    /// <summary>
    /// Drops the given minerals from the explorer's list and deletes their server and local keys.
    /// FindUserExplorerData must return a record, since ud is used unchecked.
    /// </summary>
    public void SetSetUserExplorerMineralRemove(int explorerNo, int explorerType, List<UserExplorerMineralData> removeList) {
        UserExplorerData ud = FindUserExplorerData(explorerNo, explorerType);
        // Except compares items with the default equality of UserExplorerMineralData, removes
        // duplicates from the result and returns a new list.
        ud.collectList = ud.collectList.Except(removeList).ToList();

        // Stays null when mSaveUserListData1 is absent; the loop then only touches local keys.
        IDictionary<string, int> collectListDic = null;

        if(Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
            collectListDic = ((Dictionary<string, int>)(object)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerCollectList"]);
        }

        for(int i=0; i<removeList.Count; i++) {
            string mineralKey = string.Format("{0}_{1}_{2}_{3}_{4}", "user_explorer_mineral", explorerNo, explorerType, removeList[i].no, removeList[i].type);

            if(collectListDic != null) {
                collectListDic.Remove(mineralKey);
            }

            if(PlayerPrefsManager.CheckPrefsKey(mineralKey)) {
                PlayerPrefsManager.delatePrefKey(mineralKey);
            }
        }

        // Writes the dictionary back under the same condition it was read, so the object edited in
        // the loop is what gets stored.
        if(Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
            Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerCollectList"] = collectListDic;
        }
    }

    /// <summary>
    /// Explorer counterpart of SetUserFarmerLevelUp: raises level, rewrites the serialised entry
    /// with the current skills, then updates the local level key.
    /// </summary>
    public void SetUserExplorerLevelUp(int explorerNo, int type) {
        UserExplorerData ud = FindUserExplorerData(explorerNo, type);
        if(ud != null) {
            ud.level++;

            if(Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
                string explorerListKey = string.Format("{0}_{1}_{2}", "user_explorer", type, explorerNo);
                IDictionary<string, string> explorerListDic = ((Dictionary<string, string>)(object)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerList"]);
                   
                StringBuilder skillListInfo = new StringBuilder();
                for(int i=0; i<ud.skillList.Count; i++) {
                    if(i == ud.skillList.Count - 1) {
                        skillListInfo.AppendFormat("{0}", ud.skillList[i]);
                    }
                    else {
                        skillListInfo.AppendFormat("{0}_", ud.skillList[i]);
                    }
                }
                
                // E.g. type 2, rating 4, level 3, position 1, enchant 2 with no skills gives
                // 2_4_3_1_2/.
                string explorerListInfo = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", ud.type, ud.rating, ud.level, ud.position, ud.enchant, skillListInfo.ToString());
                explorerListDic[explorerListKey] = explorerListInfo;
                
                Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerList"] = explorerListDic;
            }
         
            string explorerLvKey = string.Format("{0}_{1}_{2}", "user_explorer_level", type, explorerNo);
            PlayerPrefsManager.setPrefsInt(explorerLvKey, ud.level); 
            
            if(mLoginType == LoginType.FACEBOOK ||
               mLoginType == LoginType.GOOGLE_GAME ||
               mLoginType == LoginType.APPLE) {
               Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData2);
            }
        }
    }

    /// <summary>
    /// Raises enchant by one and rewrites the explorer entry and the local enchant key in the same
    /// way as level-up.
    /// </summary>
    public void SetUserExplorerEnchant(int explorerNo, int type) {
        UserExplorerData ud = FindUserExplorerData(explorerNo, type);
        if(ud != null) {
            ud.enchant++;

            if(Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
                string explorerListKey = string.Format("{0}_{1}_{2}", "user_explorer", type, explorerNo);
                IDictionary<string, string> explorerListDic = ((Dictionary<string, string>)(object)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerList"]);
                StringBuilder skillListInfo = new StringBuilder();
                
                for(int i=0; i<ud.skillList.Count; i++) {
                    if(i == ud.skillList.Count - 1) {
                        skillListInfo.AppendFormat("{0}", ud.skillList[i]);
                    }
                    else {
                        skillListInfo.AppendFormat("{0}_", ud.skillList[i]);
                    }
                }
                
                string explorerListInfo = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", ud.type, ud.rating, ud.level, ud.position, ud.enchant, skillListInfo.ToString());
                explorerListDic[explorerListKey] = explorerListInfo;
                
                Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerList"] = explorerListDic;
            }
 
            // The local key user_explorer_enchant_{type}_{no} holds the enchant count by itself,
            // separate from the combined server string.
            string explorerEnchantKey = string.Format("{0}_{1}_{2}", "user_explorer_enchant", type, explorerNo);
            PlayerPrefsManager.setPrefsInt(explorerEnchantKey, ud.enchant); 
            
            if(mLoginType == LoginType.FACEBOOK ||
               mLoginType == LoginType.GOOGLE_GAME ||
               mLoginType == LoginType.APPLE) {
               Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData2);
            }
        }
    }
    
    #endregion
}
