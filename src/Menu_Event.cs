/*
 * Runs a tabbed menu panel that shows the player's profile and owned characters, a browsable
 * collection of characters ("books"), side-story entries, and a code box for quiz answers and
 * coupons. OnEnable subscribes to the coupon manager's events, caches the user data in ud,
 * installs compare as the sort callback of both grids, and selects a tab from the static
 * mTabTitle. It then fills the profile, the book list and the news items. OnDisable removes the
 * subscriptions. Clicks reach OnClick, which dispatches on the clicked object's name. Generated
 * names such as "book_{type}_{no}" carry the numbers that later handlers split back out. The two
 * dictionaries keyed by those names stop list entries from being created twice when the panel is
 * opened again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using ScottGarland;
using UnityEngine.UI;
using Parse;
using Facebook.Unity;

public class Menu_Event : EventManager
{
    /// <summary>
    /// The values pick toggles in ViewUIFlag: MY_INFO selects index 0, BOOKS index 1, CUPON_QUIZ
    /// index 3 and OPTION index 4, so toggle index 2 is not selected by any value.
    /// </summary>
    public enum TAB_TITLE
    {
        MY_INFO,
        BOOKS,
        CUPON_QUIZ,
        OPTION
    }

    public UILabel mName;
    public UI2DSprite mProfileImg;

    public UILabel mTotalCropCount;
    public UILabel mTotalMineralCount;
    public UILabel mFriendCount;

    /// <summary>
    /// ViewUIFlag addresses indices 0 through 4, so this array has to hold at least five toggles.
    /// </summary>
    public UIToggle[] mTabs;

    public GameObject mFriendObj;

    public GameObject mFriendsListPanel;

    public UILabel mBooksCount;
    public GameObject mFarmerBox;
    public GameObject mExplorerBox;
    public GameObject mBookObj;
    public GameObject mBooksListPanel;

    /// <summary>
    /// Each object's name has to contain an integer as its third underscore-separated part, because
    /// ViewNews parses it as the character number.
    /// </summary>
    public GameObject[] mNews;

    /// <summary>
    /// Static, so the value outlives any single instance; it has to be set before the panel is
    /// enabled for ViewUIFlag to open the matching tab.
    /// </summary>
    static public TAB_TITLE mTabTitle;

    /// <summary>
    /// Keys are "farmer_{type}_{no}" or "explorer_{type}_{no}", so a farmer and an explorer with
    /// the same number get separate entries; the dictionary's Count feeds the friend-count label.
    /// </summary>
    Dictionary<string, GameObject> mFriendsDic = new Dictionary<string, GameObject>();
    /// <summary>
    /// Keys are "book_{type}_{no}"; ViewBooks splits them on '_' to recover the type and number,
    /// and OnClick does the same with the object names.
    /// </summary>
    Dictionary<string, GameObject> mBooksDic = new Dictionary<string, GameObject>();

    UserData ud;

    /// <summary>
    /// The book entry whose "select" child is currently shown, so the next selection can hide it.
    /// </summary>
    GameObject mPrevObject;

    /// <summary>
    /// Set on the first ViewBooks call of this instance, so book 1 is auto-selected only on the
    /// first opening and later openings keep the previous selection.
    /// </summary>
    private bool mFirstOpenBooks = false;

    public UIInput mInputText;

    /// <summary>
    /// ud has to be assigned before ViewProfileData and ViewBooks, which both read it.
    /// </summary>
    void OnEnable()
    {
        Singleton<CouponManager>.Instance.OnReward += CouponReward;
        Singleton<CouponManager>.Instance.OnFailed += CouponFail;

        ud = MonoSingleton<DataInfo>.Instance.getUserData();
        // Both grids order their children by the type and number stored in
        // Menu_Friend_Sorting_Data.
        mFriendsListPanel.GetComponent<UIGrid>().onCustomSort = compare;
        mBooksListPanel.GetComponent<UIGrid>().onCustomSort = compare;
        ViewUIFlag();

        // Any half-typed code from a previous opening is cleared and the field loses focus.
        mInputText.value = string.Empty;
        mInputText.RemoveFocus();

        ViewProfileData();
        ViewBooks();
        ViewNews();
    }

    /// <summary>
    /// Each OnEnable adds one handler, so without this removal a second opening would run
    /// CouponReward and CouponFail twice per event.
    /// </summary>
    void OnDisable()
    {
        Singleton<CouponManager>.Instance.OnReward -= CouponReward;
        Singleton<CouponManager>.Instance.OnFailed -= CouponFail;
    }

    /// <summary>
    /// Exactly one toggle is switched on for each enum value and the rest are switched off, so the
    /// visible tab always matches mTabTitle.
    /// </summary>
    public void ViewUIFlag()
    {
        switch (mTabTitle)
        {
            case TAB_TITLE.MY_INFO:
                {
                    mTabs[0].Set(true, true);
                    mTabs[1].Set(false, true);
                    mTabs[2].Set(false, true);
                    mTabs[3].Set(false, true);
                    mTabs[4].Set(false, true);
                }
                break;
            case TAB_TITLE.BOOKS:
                {
                    mTabs[0].Set(false, true);
                    mTabs[1].Set(true, true);
                    mTabs[2].Set(false, true);
                    mTabs[3].Set(false, true);
                    mTabs[4].Set(false, true);
                }
                break;
            case TAB_TITLE.CUPON_QUIZ:
                {
                    mTabs[0].Set(false, true);
                    mTabs[1].Set(false, true);
                    mTabs[2].Set(false, true);
                    mTabs[3].Set(true, true);
                    mTabs[4].Set(false, true);
                }
                break;
            case TAB_TITLE.OPTION:
                {
                    mTabs[0].Set(false, true);
                    mTabs[1].Set(false, true);
                    mTabs[2].Set(false, true);
                    mTabs[3].Set(false, true);
                    mTabs[4].Set(true, true);
                }
                break;
        }
    
    }

    /// <summary>
    /// Dispatches on the clicked object's name. Exact names are checked first, and then substring
    /// matches; any name containing "book_" goes to the collection branch.
    /// </summary>
    public override void OnClick(GameObject gui)
    {
        DebugMode.log(gui.name);

        //닫기
        if ("close".Equals(gui.name))
        {
            MonoSingleton<MenuBar>.Instance.CloseStore();
        }
        //페이스북
        else if ("facebook".Equals(gui.name))
        {
          
        }
        //트위터
        else if ("twitter".Equals(gui.name))
        {
           
        }
        //쿠폰 퀴즈 쿠폰 입력 후 확인
        else if ("coupon_quiz".Equals(gui.name))
        {
            CheckCouponQuiz();
        }

            //도감>서브탭 컨텐츠 선택, 데이터 넣어줌.
        else if (gui.name.IndexOf("book_") >= 0)
        {
            // For a name such as "book_1_7", Split gives ["book", "1", "7"], so buff[2] parses to
            // charNo 7. The middle part (the type) is ignored here.
            string[] buff = gui.name.Split('_');
            int charNo = int.Parse(buff[2]);

            BookSelectOnOff(gui);

            ViewBookInfo(charNo);
        }
        else if (gui.name.IndexOf("sidestory_item_") >= 0)
        {
            // "sidestory_item_12" splits into ["sidestory", "item", "12"], giving charNo 12.
            string[] buff = gui.name.Split('_');
            int charNo = int.Parse(buff[2]);

            // The view type is set before OpenPopUP so that the popup opens in its news mode.
            MonoSingleton<SideStoryPopup>.Instance.mViewType = SideStoryPopup.VIEW_TYPE.NEWS;
            MonoSingleton<SideStoryPopup>.Instance.OpenPopUP(charNo);
        }
        else if("personal".Equals(gui.name))
        {
            // Only "KOR" maps to "ko"; every other listed language, and any language not listed,
            // ends up as "en".
            string lang = "en";

            if("KOR".Equals(Localization.language))
            {
                lang = "ko";
            }
            else if ("EN".Equals(Localization.language))
            {
                lang = "en";
            }
            else if ("JP".Equals(Localization.language))
            {
                lang = "en";
            }
            else if ("TW".Equals(Localization.language))
            {
                lang = "en";
            }
            else if("CH".Equals(Localization.language))
            {
                lang = "en";
            }

            // Opens an external web page in the system browser, with the chosen language code as a
            // query parameter.
            Application.OpenURL(string.Format("http://admin.provider.example/provision/provision.php?lang={0}",lang));
        }
    }

    /// <summary>
    /// Moves the "select" highlight from the previous entry to the clicked one. Clicking the
    /// already-selected entry returns early and leaves it highlighted; names are unique because
    /// they are the dictionary keys.
    /// </summary>
    void BookSelectOnOff(GameObject obj)
    {
        if (mPrevObject != null)
        {
            if (mPrevObject.name.Equals(obj.name))
                return;
            mPrevObject.transform.FindChild("select").gameObject.SetActive(false);
            obj.transform.FindChild("select").gameObject.SetActive(true);
            mPrevObject = obj;
        }
        else
        {
            obj.transform.FindChild("select").gameObject.SetActive(true);
            mPrevObject = obj;
        }
    }

    /// <summary>
    /// Fills the farmer box and the explorer box separately for the same charNo. Each box is hidden
    /// when no static data exists for that number, so a number can show one box, both boxes or
    /// neither.
    /// </summary>
    void ViewBookInfo(int charNo)
    {
        FarmerData mFarmerData = MonoSingleton<DataManager>.Instance.FindFarmerData(charNo);

        if (mFarmerData != null)
        {
            mFarmerBox.SetActive(true);
            mFarmerBox.transform.FindChild("character").GetComponent<UISprite>().spriteName = string.Format("fc_{0}", mFarmerData.no);
            mFarmerBox.transform.FindChild("character").GetComponent<UISprite>().MakePixelPerfect();

            // The "Label" child is shown only when the user owns this character.
            UserFarmerData userFarmerData = MonoSingleton<DataManager>.Instance.FindUserFarmerData(charNo, Const.FARMER_TYPE);

            if (userFarmerData != null)
            {
                mFarmerBox.transform.FindChild("Label").gameObject.SetActive(true);
            }
            else
            {
                mFarmerBox.transform.FindChild("Label").gameObject.SetActive(false);
            }

            mFarmerBox.transform.FindChild("info").FindChild("name_Label").GetComponent<UILabel>().text = string.Format("{0}({1})", Localization.Get(mFarmerData.name), Localization.Get("INGAME_SCRIPT_70"));

            // Every star child (star1 to starN) is first switched off, so the stars of a
            // previously viewed character don't carry over to this one.
            int totalCount = mFarmerBox.transform.FindChild("info").FindChild("info1_Label").FindChild("star").FindChild("group1").childCount;

            //아군캐릭터 5성 이상부턴 별갯수로 표기가 불가능하니 그림으로 표기함.

            for (int i = 1; i <= totalCount; i++)
            {
                mFarmerBox.transform.FindChild("info").FindChild("info1_Label").FindChild("star").FindChild("group1").FindChild(string.Format("star{0}", i)).gameObject.SetActive(false);
            }

            // A rating below 5 lights that many individual stars; for example, rating 3 activates
            // star1, star2 and star3. group1 has to contain at least that many children.
            if (mFarmerData.rating < 5)
            {
                mFarmerBox.transform.FindChild("info").FindChild("info1_Label").FindChild("star").FindChild("group1").gameObject.SetActive(true);
                mFarmerBox.transform.FindChild("info").FindChild("info1_Label").FindChild("star").FindChild("group2").gameObject.SetActive(false);

                for (int i = 1; i <= mFarmerData.rating; i++)
                {
                    mFarmerBox.transform.FindChild("info").FindChild("info1_Label").FindChild("star").FindChild("group1").FindChild(string.Format("star{0}", i)).gameObject.SetActive(true);
                }
            }
            else
            {
                mFarmerBox.transform.FindChild("info").FindChild("info1_Label").FindChild("star").FindChild("group1").gameObject.SetActive(false);
                mFarmerBox.transform.FindChild("info").FindChild("info1_Label").FindChild("star").FindChild("group2").gameObject.SetActive(true);

                string sprName = string.Empty;

                // Ratings 5 to 9 each map to a single sprite in group2; any other rating in this
                // branch leaves sprName empty.
                switch (mFarmerData.rating)
                {
                    case 5:
                        sprName = "p10_icon_star_5";
                        break;
                    case 6:
                        sprName = "p10_icon_star_6";
                        break;
                    case 7:
                        sprName = "p10_icon_star_7";
                        break;
                    case 8:
                        sprName = "p23_1_icon_star_8";
                        break;
                    case 9:
                        sprName = "p23_1_icon_star_9";
                        break;
                }

                mFarmerBox.transform.FindChild("info").FindChild("info1_Label").FindChild("star").FindChild("group2").FindChild("star").GetComponent<UISprite>().spriteName = sprName;
                mFarmerBox.transform.FindChild("info").FindChild("info1_Label").FindChild("star").FindChild("group2").FindChild("star").GetComponent<UISprite>().MakePixelPerfect();
            }

            mFarmerBox.transform.FindChild("info").FindChild("info2_Label").FindChild("value_Label").GetComponent<UILabel>().text = mFarmerData.maxLevel.ToString();
            mFarmerBox.transform.FindChild("info").FindChild("info3_Label").FindChild("value_Label").GetComponent<UILabel>().text = string.Format("{0}~{1}", mFarmerData.minProduce, mFarmerData.maxProduce);
            mFarmerBox.transform.FindChild("info").FindChild("info4_Label").FindChild("value_Label").GetComponent<UILabel>().text = string.Format("{0}~{1}{2}", mFarmerData.minAutoAcquire, mFarmerData.maxAutoAcquire, Localization.Get("INGAME_SCRIPT_10"));
            // Critical is stored as a fraction and shown as a percentage; for example, 0.25
            // becomes "25%".
            mFarmerBox.transform.FindChild("info").FindChild("info5_Label").FindChild("value_Label").GetComponent<UILabel>().text = string.Format("{0}%", mFarmerData.critical * 100f);
        }
        else
        {
            mFarmerBox.SetActive(false);
        }

        // The same pattern as the farmer box, filled from the explorer data for the same number.
        ExplorerData mExplorerData = MonoSingleton<DataManager>.Instance.FindExplorerData(charNo);

        if (mExplorerData != null)
        {
            mExplorerBox.SetActive(true);
            mExplorerBox.transform.FindChild("character").GetComponent<UISprite>().spriteName = string.Format("ec_{0}", mExplorerData.no);
            mExplorerBox.transform.FindChild("character").GetComponent<UISprite>().MakePixelPerfect();

            // Ownership decides whether the "Label" child is shown; the lookup passes
            // Const.FARMER_TYPE as the type.
            UserExplorerData userExplorerData = MonoSingleton<DataManager>.Instance.FindUserExplorerData(charNo, Const.FARMER_TYPE);

            if (userExplorerData != null)
            {
                mExplorerBox.transform.FindChild("Label").gameObject.SetActive(true);
            }
            else
            {
                mExplorerBox.transform.FindChild("Label").gameObject.SetActive(false);
            }

            mExplorerBox.transform.FindChild("info").FindChild("name_Label").GetComponent<UILabel>().text = string.Format("{0}({1})", Localization.Get(mExplorerData.name), Localization.Get("INGAME_SCRIPT_59"));

            // Clears all previously lit stars before lighting the ones for this rating.
            int totalCount = mExplorerBox.transform.FindChild("info").FindChild("info1_Label").FindChild("star").FindChild("group1").childCount;

            //아군캐릭터 5성 이상부턴 별갯수로 표기가 불가능하니 그림으로 표기함.

            for (int i = 1; i <= totalCount; i++)
            {
                mExplorerBox.transform.FindChild("info").FindChild("info1_Label").FindChild("star").FindChild("group1").FindChild(string.Format("star{0}", i)).gameObject.SetActive(false);
            }

            if (mExplorerData.rating < 5)
            {
                mExplorerBox.transform.FindChild("info").FindChild("info1_Label").FindChild("star").FindChild("group1").gameObject.SetActive(true);
                mExplorerBox.transform.FindChild("info").FindChild("info1_Label").FindChild("star").FindChild("group2").gameObject.SetActive(false);

                for (int i = 1; i <= mExplorerData.rating; i++)
                {
                    mExplorerBox.transform.FindChild("info").FindChild("info1_Label").FindChild("star").FindChild("group1").FindChild(string.Format("star{0}", i)).gameObject.SetActive(true);
                }
            }
            else
            {
                mExplorerBox.transform.FindChild("info").FindChild("info1_Label").FindChild("star").FindChild("group1").gameObject.SetActive(false);
                mExplorerBox.transform.FindChild("info").FindChild("info1_Label").FindChild("star").FindChild("group2").gameObject.SetActive(true);

                string sprName = string.Empty;

                switch (mExplorerData.rating)
                {
                    case 5:
                        sprName = "p10_icon_star_5";
                        break;
                    case 6:
                        sprName = "p10_icon_star_6";
                        break;
                    case 7:
                        sprName = "p10_icon_star_7";
                        break;
                    case 8:
                        sprName = "p23_1_icon_star_8";
                        break;
                    case 9:
                        sprName = "p23_1_icon_star_9";
                        break;
                }

                mExplorerBox.transform.FindChild("info").FindChild("info1_Label").FindChild("star").FindChild("group2").FindChild("star").GetComponent<UISprite>().spriteName = sprName;
                mExplorerBox.transform.FindChild("info").FindChild("info1_Label").FindChild("star").FindChild("group2").FindChild("star").GetComponent<UISprite>().MakePixelPerfect();
            }

            mExplorerBox.transform.FindChild("info").FindChild("info2_Label").FindChild("value_Label").GetComponent<UILabel>().text = mExplorerData.maxLevel.ToString();
            mExplorerBox.transform.FindChild("info").FindChild("info3_Label").FindChild("value_Label").GetComponent<UILabel>().text = string.Format("{0}~{1}", mExplorerData.minCollect, mExplorerData.maxCollect);
            mExplorerBox.transform.FindChild("info").FindChild("info4_Label").FindChild("value_Label").GetComponent<UILabel>().text = string.Format("{0}~{1}{2}", mExplorerData.minCollectSpeed, mExplorerData.maxCollectSpeed, Localization.Get("INGAME_SCRIPT_10"));
            // "N0" formats with group separators and no decimals; for example, 12345 shows as
            // "12,345" in a culture that uses commas.
            mExplorerBox.transform.FindChild("info").FindChild("info5_Label").FindChild("value_Label").GetComponent<UILabel>().text = mExplorerData.collectCount.ToString("N0");
        }
        else
        {
            mExplorerBox.SetActive(false);
        }
    }

    /// <summary>
    /// The counts for missions 1 and 2 are stored as strings and parsed as BigInteger, so they can
    /// exceed long. A missing mission counts as 0 and is shown in symbolic number form.
    /// </summary>
    void ViewProfileData()
    {
        mName.text = ud.userName;

        // The profile sprite name is built from the user's character number, in the "Profile"
        // resource group.
        mProfileImg.sprite2D = MonoSingleton<ResourceManager>.Instance.GetSpriteRes("Profile", string.Format("p02_btn_c{0}", ud.userCharacter));

        UserMissionData mission01 = MonoSingleton<DataManager>.Instance.FindUserMissionData(1);
        UserMissionData mission02 = MonoSingleton<DataManager>.Instance.FindUserMissionData(2);

        BigInteger crop1 = new BigInteger(0);
        if (mission01 != null)
        {
            crop1 = BigInteger.Parse(mission01.count);
        }

        BigInteger crop2 = new BigInteger(0);
        if (mission02 != null)
        {
            crop2 = BigInteger.Parse(mission02.count);
        }

        mTotalCropCount.text = NumberSymbolic.parseNumberSymbol(crop1.ToString());
        mTotalMineralCount.text = NumberSymbolic.parseNumberSymbol(crop2.ToString());

        ProfileFriendList();
    }

    /// <summary>
    /// Creates one list entry per owned farmer and explorer whose list type equals
    /// Const.FARMER_TYPE. Entries that already exist in mFriendsDic are skipped, so a later opening
    /// only adds characters gained since then. Entries are not removed here.
    /// </summary>
    void ProfileFriendList()
    {
        string bookName = string.Empty;

        for (int i = 0; i < ud.farmerList.Count; i++)
        {
            if (ud.farmerList[i].type == Const.FARMER_TYPE)
            {
                bookName = string.Format("farmer_{0}_{1}", Const.FARMER_TYPE, ud.farmerList[i].no);

                if (!mFriendsDic.ContainsKey(bookName))
                {
                    GameObject obj = (GameObject)Instantiate(mFriendObj);
                    obj.name = bookName;
                    obj.transform.parent = mFriendsListPanel.transform;
                    obj.transform.localPosition = new Vector3(0, 0, 0);
                    obj.transform.localScale = new Vector3(1, 1, 1);

                    // The static data is dereferenced for its rating, so every owned farmer number
                    // needs matching FarmerData.
                    FarmerData farmerData = MonoSingleton<DataManager>.Instance.FindFarmerData(ud.farmerList[i].no);

                    BindFriendData(obj, Const.FARMER_TYPE, ud.farmerList[i].no, farmerData.rating);

                    obj.GetComponent<Menu_Friend_Sorting_Data>().SetData(Const.FARMER_TYPE, ud.farmerList[i].no);

                    mFriendsDic.Add(bookName, obj);
                }
            }
        }

        for (int i = 0; i < ud.explorerList.Count; i++)
        {
            if (ud.explorerList[i].type == Const.FARMER_TYPE)
            {
                bookName = string.Format("explorer_{0}_{1}", Const.FARMER_TYPE, ud.explorerList[i].no);

                if (!mFriendsDic.ContainsKey(bookName))
                {
                    GameObject obj = (GameObject)Instantiate(mFriendObj);
                    obj.name = bookName;
                    obj.transform.parent = mFriendsListPanel.transform;
                    obj.transform.localPosition = new Vector3(0, 0, 0);
                    obj.transform.localScale = new Vector3(1, 1, 1);

                    ExplorerData explorerData = MonoSingleton<DataManager>.Instance.FindExplorerData(ud.explorerList[i].no);

                    // Explorer entries are bound and tagged with EXPLORER_TYPE, so compare places
                    // them after or before farmers according to the two type constants.
                    BindFriendData(obj, Const.EXPLORER_TYPE, ud.explorerList[i].no, explorerData.rating);

                    obj.GetComponent<Menu_Friend_Sorting_Data>().SetData(Const.EXPLORER_TYPE, ud.explorerList[i].no);

                    mFriendsDic.Add(bookName, obj);
                }
            }
        }

        // The count covers every entry ever added to the dictionary, which equals the number of
        // created friend entries.
        mFriendCount.text = string.Format(Localization.Get("INGAME_SCENE_75"), mFriendsDic.Count);

        // Asks the grid to lay out its children again, sorted through compare.
        mFriendsListPanel.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// A type other than the two constants leaves the icon, name and type label empty. Stars are
    /// only switched on here; because each obj is a new instance of mFriendObj, its starting star
    /// state comes from that template.
    /// </summary>
    void BindFriendData(GameObject obj, int type, int no, int rating)
    {
        string icon = string.Empty;
        string name = string.Empty;
        string typeName = string.Empty;

        if (type == Const.FARMER_TYPE)
        {
            FarmerData mFarmerData = MonoSingleton<DataManager>.Instance.FindFarmerData(no);

            typeName = Localization.Get("INGAME_SCRIPT_58");

            icon = string.Format("fc_{0}", no);
            name = Localization.Get(mFarmerData.name);
        }
        else if (type == Const.EXPLORER_TYPE)
        {
            ExplorerData mExplorerData = MonoSingleton<DataManager>.Instance.FindExplorerData(no);

            typeName = Localization.Get("INGAME_SCRIPT_59");

            icon = string.Format("ec_{0}", no);
            name = Localization.Get(mExplorerData.name);
        }

        obj.transform.FindChild("character").GetComponent<UISprite>().spriteName = icon;
        obj.transform.FindChild("character").GetComponent<UISprite>().MakePixelPerfect();

        obj.transform.FindChild("name_Label").GetComponent<UILabel>().text = name;
        obj.transform.FindChild("Label").GetComponent<UILabel>().text = typeName;

        if (rating < 5)
        {
            obj.transform.FindChild("star").FindChild("group1").gameObject.SetActive(true);
            obj.transform.FindChild("star").FindChild("group2").gameObject.SetActive(false);

            // For a rating of 4, star1 to star4 in group1 are activated.
            for (int i = 1; i <= rating; i++)
            {
                obj.transform.FindChild("star").FindChild("group1").FindChild(string.Format("star{0}", i)).gameObject.SetActive(true);
            }
        }
        else
        {
            obj.transform.FindChild("star").FindChild("group1").gameObject.SetActive(false);
            obj.transform.FindChild("star").FindChild("group2").gameObject.SetActive(true);

            string sprName = string.Empty;

            // Ratings 5 to 9 pick one sprite; any other rating at 5 or above leaves the sprite
            // name empty.
            switch (rating)
            {
                case 5:
                    sprName = "p10_icon_star_5";
                    break;
                case 6:
                    sprName = "p10_icon_star_6";
                    break;
                case 7:
                    sprName = "p10_icon_star_7";
                    break;
                case 8:
                    sprName = "p23_1_icon_star_8";
                    break;
                case 9:
                    sprName = "p23_1_icon_star_9";
                    break;
            }

            obj.transform.FindChild("star").FindChild("group2").FindChild("star").GetComponent<UISprite>().spriteName = sprName;
            obj.transform.FindChild("star").FindChild("group2").FindChild("star").GetComponent<UISprite>().MakePixelPerfect();
        }
    }

    /// <summary>
    /// totalCount is recounted on every call from the farmer data whose number is at most
    /// StartMain.mBooksLimitNo; entries are created only once per key. A second pass then refreshes
    /// the lock and price state of all entries, and a third counts the owned characters for the
    /// label.
    /// </summary>
    void ViewBooks()
    {
        string bookName = string.Empty;
        int totalCount = 0;
        int currentCount = 0;

        //농부 동료 리스트
        List<FarmerData> fDataArr = MonoSingleton<DataInfo>.Instance.getFarmerDataList();

        //농부 리스트 데이터 읽어옴.
        for (int i = 0; i < fDataArr.Count; i++)
        {
            // Characters numbered above the limit get no book entry and are left out of the total.
            if (fDataArr[i].no <= StartMain.mBooksLimitNo)
            {
                totalCount++;

                bookName = string.Format("book_{0}_{1}", Const.FARMER_TYPE, fDataArr[i].no);

                if (!mBooksDic.ContainsKey(bookName))
                {
                    GameObject obj = (GameObject)Instantiate(mBookObj);
                    obj.name = bookName;
                    obj.transform.parent = mBooksListPanel.transform;
                    obj.transform.localPosition = new Vector3(0, 0, 0);
                    obj.transform.localScale = new Vector3(1, 1, 1);

                    //농부 썸네일
                    obj.transform.FindChild("character").GetComponent<UISprite>().spriteName = string.Format("fc_{0}", fDataArr[i].no);
                    obj.transform.FindChild("character").GetComponent<UISprite>().MakePixelPerfect();
                    // The thumbnail is scaled to 80% after MakePixelPerfect, which would otherwise
                    // reset it to the sprite's native size.
                    obj.transform.FindChild("character").gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1);

                    //가격타입, 가격
                    string priceIcon = string.Empty;
                    string price = string.Empty;

                    // buyType 1 shows a gold icon with the price in symbolic form, and buyType 2
                    // shows the other currency icon with the raw price. Each is wrapped in a color
                    // tag that ends with "[-]". Any other buyType leaves the icon and text empty.
                    if (fDataArr[i].buyType == 1)
                    {
                        priceIcon = "p03_icon_gold";
                        price = string.Format("[FFFE8A]{0}[-]", NumberSymbolic.parseNumberSymbol(fDataArr[i].price.ToString()));
                    }
                    else if (fDataArr[i].buyType == 2)
                    {
                        priceIcon = "p03_icon_gam";
                        price = string.Format("[5EB6E4]{0}[-]", fDataArr[i].price);
                    }

                    obj.transform.FindChild("price").FindChild("icon").GetComponent<UISprite>().spriteName = priceIcon;
                    obj.transform.FindChild("price").FindChild("Label").GetComponent<UILabel>().text = price;

                    // Clicks on the entry are routed back to this object, so they arrive in
                    // OnClick with the "book_" name.
                    obj.GetComponent<ClickEventReceiver>().Reciver = this.gameObject;

                    obj.GetComponent<Menu_Friend_Sorting_Data>().SetData(Const.FARMER_TYPE, fDataArr[i].no);

                    mBooksDic.Add(bookName, obj);
                }
            }
        }

        // Runs over every entry, including those created on earlier openings, so the lock state
        // reflects purchases made since then.
        foreach (KeyValuePair<string, GameObject> val in mBooksDic)
        {
            string[] charInfo = val.Key.Split('_');
            int type = int.Parse(charInfo[1]);
            int charNo = int.Parse(charInfo[2]);

            if (type == Const.FARMER_TYPE)
            {
                GameObject obj = val.Value;

                UserFarmerData uFarmerData1 = MonoSingleton<DataManager>.Instance.FindUserFarmerData(charNo, Const.FARMER_TYPE);
                UserExplorerData uExplorerData1 = MonoSingleton<DataManager>.Instance.FindUserExplorerData(charNo, Const.FARMER_TYPE);

                // For these listed numbers the price is hidden. For every number, the lock is
                // removed only when both the farmer and the explorer of that number are owned.
                // Nothing in this method shows the lock again.
                if (charNo == 4 ||
                    charNo == 13 ||
                    charNo == 31 ||
                    charNo == 32 ||
                    charNo == 33)
                {
                    obj.transform.FindChild("price").gameObject.SetActive(false);

                    if (uFarmerData1 != null && uExplorerData1 != null)
                    {
                        obj.transform.FindChild("lock").gameObject.SetActive(false);
                    }
                }
                else
                {
                    //이미 구매한 농부만 지워줌.
                    if (uFarmerData1 != null && uExplorerData1 != null)
                    {
                        obj.transform.FindChild("lock").gameObject.SetActive(false);
                    }
                }
            }
        }

        mBooksListPanel.GetComponent<UIGrid>().repositionNow = true;

        //보유한 동료를 검색해서 Count해줌.
        for (int i = 0; i < ud.farmerList.Count; i++)
        {
            if (ud.farmerList[i].type == Const.FARMER_TYPE)
            {
                currentCount++;
            }
        }

        for (int i = 0; i < ud.explorerList.Count; i++)
        {
            if (ud.explorerList[i].type == Const.FARMER_TYPE)
            {
                currentCount++;
            }
        }

        // The denominator is doubled because each book number stands for a farmer and an explorer;
        // for example, 10 eligible numbers give a total of 20.
        mBooksCount.text = string.Format(Localization.Get("INGAME_SCRIPT_81"), currentCount, totalCount * 2);


        // On the first call the entry "book_{FARMER_TYPE}_1" has to exist in mBooksDic; otherwise
        // the dictionary indexer throws KeyNotFoundException.
        if(!mFirstOpenBooks)
        {
            mFirstOpenBooks = true;

            string name = string.Format("book_{0}_{1}", Const.FARMER_TYPE, 1);
            GameObject obj = mBooksDic[name];
            BookSelectOnOff(obj);
            ViewBookInfo(1);
        }
    }

    /// <summary>
    /// An entry appears unlocked, with its name and label shown, when the user has side-story data
    /// for the number taken from its object name; otherwise the lock icon and lock text are shown
    /// instead.
    /// </summary>
    void ViewNews()
    {
        for (int i = 0; i < mNews.Length; i++)
        {
            GameObject obj = mNews[i];

            // For an object named "news_item_5", the third part gives charNo 5.
            int charNo = int.Parse(obj.name.Split('_')[2]);

            UserSideStoryData temp = MonoSingleton<DataManager>.Instance.FindUserSideStoryData(charNo);

            if (temp != null)
            {
                obj.transform.FindChild("icon").FindChild("lock").gameObject.SetActive(false);
                obj.transform.FindChild("lock_Label").gameObject.SetActive(false);

                obj.transform.FindChild("name_Label").gameObject.SetActive(true);
                obj.transform.FindChild("Label").gameObject.SetActive(true);
            }
            else
            {
                obj.transform.FindChild("icon").FindChild("lock").gameObject.SetActive(true);
                obj.transform.FindChild("lock_Label").gameObject.SetActive(true);

                obj.transform.FindChild("name_Label").gameObject.SetActive(false);
                obj.transform.FindChild("Label").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// An empty input does nothing. Every quiz not yet cleared is checked: its localized answer is
    /// split on commas, and each piece is compared exactly with the upper-cased input. For example,
    /// the answer "APPLE,PEAR" and the input "pear" match on "PEAR". The break only leaves the
    /// inner loop, so the outer loop goes on with the now-cleared input.
    /// </summary>
    void CheckCouponQuiz()
    {
        if (!string.Empty.Equals(mInputText.value))
        {
            bool canReward = false;

            List<QuizData> mQuizList = MonoSingleton<DataInfo>.Instance.getQuizDataList();

            for (int i = 0; i < mQuizList.Count; i++)
            {
                if (!CheckClearQuizData(mQuizList[i].no))
                {
                    string[] aswAry = Localization.Get(mQuizList[i].answer).Split(',');

                    for (int j = 0; j < aswAry.Length; j++)
                    {
                        if (aswAry[j].Equals(mInputText.value.ToUpper()))
                        {
                            mInputText.value = string.Empty;

                            canReward = true;
                            // The quiz is recorded as cleared before the reward is granted, so
                            // CheckClearQuizData skips it on later attempts.
                            MonoSingleton<DataManager>.Instance.SetUserQuizData(mQuizList[i].no);

                            //get reward
                            MonoSingleton<DataManager>.Instance.SetUserCash(mQuizList[i].reward);
                            MonoSingleton<StartMain>.Instance.SendStats(18, mQuizList[i].no - 1);

                            // The gold and cash display is refreshed only while
                            // InGame_Event.isInGameEvent is set.
                            if (InGame_Event.isInGameEvent)
                            {
                                MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
                            }

                            string msg = string.Format(Localization.Get("INGAME_SCRIPT_36"), mQuizList[i].reward);
                            MonoSingleton<MainPopup>.Instance.OpenPopUP("Message", msg);

                            break;
                        }
                    }
                }
            }

            // Shows the failure message when no answer matched in any uncleared quiz.
            if (!canReward)
            {
                MonoSingleton<MainPopup>.Instance.OpenPopUP("Message", Localization.Get("INGAME_SCRIPT_112"));
            }
        }
    }

    /// <summary>
    /// Returns false at the first character whose Unicode category is OtherLetter, such as Hangul
    /// or CJK ideographs. Accented Latin letters, digits and symbols pass, and an empty string
    /// returns true.
    /// </summary>
    public bool IsOnlyEnglish(string strString)
    {
        bool bResult = true;
        StringBuilder stb = new StringBuilder(strString);

        int length = strString.Length;

        for (int i = 0; i < length; i++)
        {
            char strChar = stb[i];

            string strtype = char.GetUnicodeCategory(stb[i]).ToString();
            if (strtype == "OtherLetter")
            {
                bResult = false;
                break;
            }
        }

        return bResult;
    }

    //보상 받음.
    void CouponReward(CouponServerData.Reward[] rewards)
    {
        //쿠폰 인풋 데이터 지워줌.
        mInputText.value = string.Empty;
        // The input is cleared and unfocused before the rewards are handed on, so the used code
        // doesn't stay in the field.
        mInputText.RemoveFocus();

        //받은 보상 표시해줌.
        for (int i = 0; i < rewards.Length; i++)
        {
            // Each reward is passed to EventRewardManager separately; an empty array only clears
            // the input.
            MonoSingleton<EventRewardManager>.Instance.CouponReward(rewards[i]);
        }
    }

    //errorResponse = {"errorCode":"command","userId":"common","errorMessage":"invalid param"}
    void CouponFail(string errorCode, string errorMessage)
    {
        // An error code not matched below leaves msg empty, and the popup is still opened with
        // that empty text.
        string msg = string.Empty;

        #region //10001 NUC (No User Code)
        // Each known server error code maps to its own localized message key, from 1 to 7 in the
        // order checked.
        if ("NUC".Equals(errorCode))
        {
            msg = Localization.Get("COUPON_FAIL_MESSAGE_1");
        }
        #endregion
        #region    //10002 CUBU (Coupon Used By User)
        else if ("CUBU".Equals(errorCode))
        {
            msg = Localization.Get("COUPON_FAIL_MESSAGE_2");
        }
        #endregion
        #region    //10003 CUA (Coupon Used Alredy)
        else if ("CUA".Equals(errorCode))
        {
            msg = Localization.Get("COUPON_FAIL_MESSAGE_3");
        }
        #endregion
        #region    //10004 CTBU (Coupon Type By User)
        else if ("CTBU".Equals(errorCode))
        {
            msg = Localization.Get("COUPON_FAIL_MESSAGE_4");
        }
        #endregion
        #region    //10005 CEA (Coupon Expired Alredy)
        else if ("CEA".Equals(errorCode))
        {
            msg = Localization.Get("COUPON_FAIL_MESSAGE_5");
        }
        #endregion
        #region    //10006 IC (Invalid Coupon)
        else if ("IC".Equals(errorCode))
        {
            msg = Localization.Get("COUPON_FAIL_MESSAGE_6");
        }
        #endregion    
        #region    //1111 N 
        else if ("N".Equals(errorCode))
        {
            msg = Localization.Get("COUPON_FAIL_MESSAGE_7");
        }
        #endregion

        // The popup opens for every failure, whichever branch set the message.
        MonoSingleton<MainPopup>.Instance.OpenPopUP("Message", msg);
    }

    /// <summary>
    /// Linear scan of the user's cleared quiz numbers; an empty list returns false.
    /// </summary>
    public bool CheckClearQuizData(int quizNo)
    {
        for (int i = 0; i < ud.quizClearList.Count; i++)
        {
            if (ud.quizClearList[i] == quizNo)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Orders grid children by mType and then by mNo, both ascending. For example, two entries of
    /// the same type with numbers 3 and 7 return -1, so number 3 comes first. If either transform
    /// is null they compare as equal, and both transforms need a Menu_Friend_Sorting_Data
    /// component.
    /// </summary>
    public int compare(Transform t1, Transform t2)
    {
        if (t1 != null && t2 != null)
        {
            Menu_Friend_Sorting_Data data1 = t1.GetComponent<Menu_Friend_Sorting_Data>();
            Menu_Friend_Sorting_Data data2 = t2.GetComponent<Menu_Friend_Sorting_Data>();

            if (data1.mType < data2.mType)
            {
                return -1;
            }
            else if (data1.mType > data2.mType)
            {
                return 1;
            }
            else
            {
                if (data1.mNo < data2.mNo)
                {
                    return -1;
                }
                else if (data1.mNo > data2.mNo)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }
        else
        {
            return 0;
        }
    }
}
