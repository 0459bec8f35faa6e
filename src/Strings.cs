/*
 * Holds game-wide lookup tables as public static string arrays, plus one formatting helper. The
 * tables cover localization keys for gear, mission, lab, story and tutorial text; store product
 * rows grouped for display; and tables that pair a Korean label or a product id with a
 * six-character code. PriceText is the only method, and it formats a price according to the active
 * localization language. Every field is static and not readonly, so any code can replace a field
 * or overwrite an element, and all later readers see the change. Several tables repeat the same
 * product ids, so renaming an id means editing each table that holds it.
 */
using UnityEngine;

public class Strings
{
	/// <summary>
	/// Does nothing; every member is static, so callers use the class without creating an instance.
	/// </summary>
	public Strings ()
	{
	}

	/// <summary>
	/// Both arrays hold five keys at indexes 0 to 4; an index of 5 or more throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static string[] FARM_GEAR_INFO = new string[]{"FARM_GEAR_INFO_1","FARM_GEAR_INFO_2","FARM_GEAR_INFO_3","FARM_GEAR_INFO_4","FARM_GEAR_INFO_5"};
	public static string[] EXPLORE_GEAR_INFO = new string[]{"EXPLORE_GEAR_INFO_1","EXPLORE_GEAR_INFO_2","EXPLORE_GEAR_INFO_3","EXPLORE_GEAR_INFO_4","EXPLORE_GEAR_INFO_5"};


	/// <summary>
	/// Six keys named DAY_MISSION_INFO rather than TITLE, so key names can't be built from the
	/// field name; the count matches the six rows of DAY_MISSION_KEY.
	/// </summary>
	public static string[] DAY_MISSION_TITLE = new string[]{ "DAY_MISSION_INFO_1","DAY_MISSION_INFO_2","DAY_MISSION_INFO_3","DAY_MISSION_INFO_4","DAY_MISSION_INFO_5","DAY_MISSION_INFO_6"};
	/// <summary>
	/// Eight keys, the same count as the eight rows of MISSION_KEY.
	/// </summary>
	public static string[] MISSION_TITLE = new string[]{"MISSION_INFO_1","MISSION_INFO_2","MISSION_INFO_3","MISSION_INFO_4","MISSION_INFO_5","MISSION_INFO_6","MISSION_INFO_7","MISSION_INFO_8"};

	/// <summary>
	/// Twelve keys where the key number is the index plus one, e.g. index 0 holds
	/// SCIENCE_LAB_INFO_1 and index 11 holds SCIENCE_LAB_INFO_12.
	/// </summary>
	public static string[] SCIENCE_LAB_SKILL_TITLE = new string[]{"SCIENCE_LAB_INFO_1","SCIENCE_LAB_INFO_2","SCIENCE_LAB_INFO_3","SCIENCE_LAB_INFO_4","SCIENCE_LAB_INFO_5","SCIENCE_LAB_INFO_6","SCIENCE_LAB_INFO_7","SCIENCE_LAB_INFO_8","SCIENCE_LAB_INFO_9","SCIENCE_LAB_INFO_10","SCIENCE_LAB_INFO_11","SCIENCE_LAB_INFO_12"};

	/// <summary>
	/// Fourteen two-element rows: the first element is always ALIEN_STORY_1 or USER_NAME, and the
	/// second runs from ALIEN_STORY_2 to ALIEN_STORY_15 in order. The first element does not
	/// strictly alternate, because rows 8 and 9 (zero-based) both begin with ALIEN_STORY_1.
	/// </summary>
	public static string[][] ALIEN_TALK = new string[][]{
		new string[]{ "ALIEN_STORY_1","ALIEN_STORY_2"},
		new string[]{ "USER_NAME","ALIEN_STORY_3"},
		new string[]{ "ALIEN_STORY_1","ALIEN_STORY_4"},
		new string[]{ "USER_NAME","ALIEN_STORY_5"},
		new string[]{ "ALIEN_STORY_1","ALIEN_STORY_6"},
		new string[]{ "USER_NAME","ALIEN_STORY_7"},
		new string[]{ "ALIEN_STORY_1","ALIEN_STORY_8"},
		new string[]{ "USER_NAME","ALIEN_STORY_9"},
		new string[]{ "ALIEN_STORY_1","ALIEN_STORY_10"},
		new string[]{ "ALIEN_STORY_1","ALIEN_STORY_11"},
		new string[]{ "USER_NAME","ALIEN_STORY_12"},
		new string[]{ "ALIEN_STORY_1","ALIEN_STORY_13"},
		new string[]{ "USER_NAME","ALIEN_STORY_14"},
		new string[]{ "ALIEN_STORY_1","ALIEN_STORY_15"}

	};

	/// <summary>
	/// Fifteen keys here, then four and two below; the TUTORIAL_2 and TUTORIAL_3 keys use TEXT
	/// instead of TALK, so the key pattern differs between the arrays.
	/// </summary>
	public static string[] TUTORIAL_1_TALK = new string[]{ "TUTORIAL_1_TALK_1","TUTORIAL_1_TALK_2","TUTORIAL_1_TALK_3","TUTORIAL_1_TALK_4","TUTORIAL_1_TALK_5","TUTORIAL_1_TALK_6","TUTORIAL_1_TALK_7","TUTORIAL_1_TALK_8","TUTORIAL_1_TALK_9","TUTORIAL_1_TALK_10","TUTORIAL_1_TALK_11","TUTORIAL_1_TALK_12","TUTORIAL_1_TALK_13","TUTORIAL_1_TALK_14","TUTORIAL_1_TALK_15"};
	public static string[] TUTORIAL_2_TALK = new string[]{ "TUTORIAL_2_TEXT_1","TUTORIAL_2_TEXT_2","TUTORIAL_2_TEXT_3","TUTORIAL_2_TEXT_4"};
	public static string[] TUTORIAL_3_TALK = new string[]{ "TUTORIAL_3_TEXT_1","TUTORIAL_3_TEXT_2"};


	/// <summary>
	/// Fifteen keys with uneven gaps (2, 7, 12, 17, then 23, and 38 then 42), so an index can't be
	/// turned into a story number by arithmetic; read the entry by index instead.
	/// </summary>
	public static string[] POST_TITLE = new string[]{ "SIDE_STORY_2","SIDE_STORY_7","SIDE_STORY_12","SIDE_STORY_17","SIDE_STORY_23","SIDE_STORY_28","SIDE_STORY_33","SIDE_STORY_38","SIDE_STORY_42","SIDE_STORY_47","SIDE_STORY_52","SIDE_STORY_57","SIDE_STORY_62","SIDE_STORY_67","SIDE_STORY_72"};

	/// <summary>
	/// Nine rows of five strings, and each first column is a product id that also has a row in
	/// INAPP_KEY. Numbers are stored as text, so callers must parse them, e.g. int.Parse("3000")
	/// gives 3000. The last column is "1" on the three doublegem rows and "0" on the six gem rows.
	/// </summary>
	public static string[][] BILLING_GROUP_JEWEL = new string[][]{
		new string[]{ "sft_doublegem_33000","INAPP_SFT_DOUBLEGEM_33000","3000","3000","1"},
		new string[]{ "sft_doublegem_55000","INAPP_SFT_DOUBLEGEM_55000","5000","5000","1"},
		new string[]{ "sft_doublegem_110000","INAPP_SFT_DOUBLEGEM_110000","10000","10000","1"},

		new string[]{ "sft_gem_3300","INAPP_SFT_GEM_3000","300","10","0"},
		new string[]{ "sft_gem_5500","INAPP_SFT_GEM_5500","500","50","0"},
		new string[]{ "sft_gem_11000","INAPP_SFT_GEM_11000","1000","120","0"},
		new string[]{ "sft_gem_33000","INAPP_SFT_GEM_33000","3000","450","0"},
		new string[]{ "sft_gem_55000","INAPP_SFT_GEM_55000","5000","900","0"},
		new string[]{ "sft_gem_110000","INAPP_SFT_GEM_110000","10000","2500","0"}
	};

	/// <summary>
	/// Six rows of six strings: the third column runs n3 to n8, the fourth alternates 1 and 2, the
	/// fifth goes 1, 1, 2, 2, 3, 3, and the sixth rises by 500 from 500 to 3000.
	/// </summary>
	public static string[][] BILLING_GROUP_PREMIUM = new string[][]{
		new string[]{ "sft_pre1_5500","INAPP_SFT_PRE1_5500","n3","1","1","500"},
		new string[]{ "sft_pre2_11000","INAPP_SFT_PRE2_11000","n6","2","1","1000"},
		new string[]{ "sft_pre3_16500","INAPP_SFT_PRE3_16500","n4","1","2","1500"},
		new string[]{ "sft_pre4_22000","INAPP_SFT_PRE4_22000","n7","2","2","2000"},
		new string[]{ "sft_pre5_27500","INAPP_SFT_PRE5_27500","n5","1","3","2500"},
		new string[]{ "sft_pre6_33000","INAPP_SFT_PRE6_33000","n8","2","3","3000"}
	};
	/// <summary>
	/// Two rows that match in every column after the first two; pre8 is listed before pre7.
	/// </summary>
	public static string[][] BILLING_GROUP_SLOT_PACKAGE = new string[][]{
		new string[]{ "sft_pre8_11000","INAPP_SFT_PRE8_11000","24_4_bg_package2_2","1","1","5000","3000"},
		new string[]{ "sft_pre7_27500","INAPP_SFT_PRE7_27500","24_4_bg_package2_2","1","1","5000","3000"}
	};

	/// <summary>
	/// Same seven-column layout as BILLING_GROUP_SLOT_PACKAGE; every row here has "1" in the fourth
	/// column.
	/// </summary>
	public static string[][] BILLING_GROUP_PACKAGE_1 = new string[][]{
		new string[]{ "sft_pck1_55000","INAPP_SFT_PCK1_55000","24_4_bg_package3","1","1","5000","3000"},
		new string[]{ "sft_pck3_110000","INAPP_SFT_PCK3_110000","24_4_bg_package5","1","1","12000","5000"}
	};
	/// <summary>
	/// Mirrors BILLING_GROUP_PACKAGE_1 except for the ids, the third column and a "2" in the fourth
	/// column.
	/// </summary>
	public static string[][] BILLING_GROUP_PACKAGE_2 = new string[][]{
		new string[]{ "sft_pck2_55000","INAPP_SFT_PCK2_55000","24_4_bg_package4","2","1","5000","3000"},
		new string[]{ "sft_pck4_110000","INAPP_SFT_PCK4_110000","24_4_bg_package6","2","1","12000","5000"}
	};

	/// <summary>
	/// Twenty product ids, none of which has a row in INAPP_KEY, so looking one of these ids up
	/// there finds nothing.
	/// </summary>
	public static string[] BILLING_PACKAGE = new string[]{
		"sft_start_pck1_5500", "sft_start_pck2_11000", "sft_start_pck3_55000", "sft_start_pck4_110000",
			"sft_lmtsale3_33000", "sft_lmtsale4_55000",
			"sft_alien_pck1_55000", "sft_alien_pck2_55000", "sft_alien_pck3_55000", "sft_alien_pck4_55000", "sft_alien_pck5_55000",
			"sft_machine_pck1_77000", "sft_machine_pck2_77000", "sft_machine_pck3_77000", "sft_machine_pck4_77000", "sft_machine_pck5_77000",
			"sft_rare_pck1_55000", "sft_rare_pck2_55000", "sft_rare_pck3_110000", "sft_rare_pck4_110000"
	};

	/// <summary>
	/// The same five ids, in the same order, as the alien entries of BILLING_PACKAGE; because this
	/// is a separate array, an edit to one is not reflected in the other.
	/// </summary>
	public static string[] BILLING_PACKAGE_ALIEN = new string[]{"sft_alien_pck1_55000", "sft_alien_pck2_55000", "sft_alien_pck3_55000", "sft_alien_pck4_55000", "sft_alien_pck5_55000"};

	/// <summary>
	/// The same five ids, in the same order, as the machine entries of BILLING_PACKAGE, kept as a
	/// separate copy.
	/// </summary>
	public static string[] BILLING_PACKAGE_MACHINE = new string[]{"sft_machine_pck1_77000", "sft_machine_pck2_77000", "sft_machine_pck3_77000", "sft_machine_pck4_77000", "sft_machine_pck5_77000"};

	/// <summary>
	/// Three rows whose two entries are equal: 31, 32 and 33.
	/// </summary>
	public static string[][] BILLING_REWARD = new string[][]{
		new string[]{"31","31"},
		new string[]{"32","32"},
		new string[]{"33","33"}
	};

	/// <summary>
	/// Both ids have rows in INAPP_KEY but do not appear in BILLING_PACKAGE, whose limited-sale
	/// entries are lmtsale3 and lmtsale4.
	/// </summary>
	public static string BILLING_PERIOD_55000 = "sft_lmtsale1_55000";
	public static string BILLING_PERIOD_77000 = "sft_lmtsale2_77000";

	/// <summary>
	/// The seven MACHINE tables share one shape: four rows, each a label naming level 5, 10, 15 or
	/// 20 followed by a six-character code, so row i stands for level 5 × (i + 1), e.g. index 2 is
	/// level 15.
	/// </summary>
	public static string[][] MACHINE_1_KEY = new string[][]{
		new string[]{"우주보관소 레벨 5","z0s01l"},
		new string[]{"우주보관소 레벨 10","9lysy2"},
		new string[]{"우주보관소 레벨 15","83aq97"},
		new string[]{"우주보관소 레벨 20","9w64a9"}
	};

	public static string[][] MACHINE_2_KEY = new string[][]{
		new string[]{"우주선 레벨 5","iltdi4"},
		new string[]{"우주선 레벨 10","regq7f"},
		new string[]{"우주선 레벨 15","wqczmf"},
		new string[]{"우주선 레벨 20","ki5dha"}
	};

	public static string[][] MACHINE_3_KEY = new string[][]{
		new string[]{"공기정화기 레벨 5","2eis8y"},
		new string[]{"공기정화기 레벨 10","1h5jvf"},
		new string[]{"공기정화기 레벨 15","j2due1"},
		new string[]{"공기정화기 레벨 20","3zmerv"}
	};

	public static string[][] MACHINE_4_KEY = new string[][]{
		new string[]{"H2O발생기 레벨 5","v3paft"},
		new string[]{"H2O발생기 레벨 10","9kh3zm"},
		new string[]{"H2O발생기 레벨 15","k1ho6x"},
		new string[]{"H2O발생기 레벨 20","gxf2no"}
	};

	public static string[][] MACHINE_5_KEY = new string[][]{
		new string[]{"광물유도기 레벨 5","y6a236"},
		new string[]{"광물유도기 레벨 10","vbumby"},
		new string[]{"광물유도기 레벨 15","j2fefn"},
		new string[]{"광물유도기 레벨 20","vu8hui"}
	};

	public static string[][] MACHINE_6_KEY = new string[][]{
		new string[]{"광물레이더 레벨 5","scjj8o"},
		new string[]{"광물레이더 레벨 10","3llqjz"},
		new string[]{"광물레이더 레벨 15","e3tdoj"},
		new string[]{"광물레이더 레벨 20","ormn3f"}
	};

	public static string[][] MACHINE_7_KEY = new string[][]{
		new string[]{"광물보관소 레벨 5","50gpw8"},
		new string[]{"광물보관소 레벨 10","n55lka"},
		new string[]{"광물보관소 레벨 15","syovlc"},
		new string[]{"광물보관소 레벨 20","6yoqku"}
	};

	/// <summary>
	/// Fifty label-code rows. EXPLORER_KEY lists the same fifty names in the same order under a
	/// different prefix, so index i names the same character in both tables, while the codes
	/// differ.
	/// </summary>
	public static string[][] FARMER_KEY = new string[][]{
		new string[]{"농부 몰키","er1px3"},
		new string[]{"농부 비콜로","3qqa4k"},
		new string[]{"농부 하이머","5jy78j"},
		new string[]{"농부 레이","ps82dj"},
		new string[]{"농부 크로코","ov0ooo"},
		new string[]{"농부 수잔","6stkpq"},
		new string[]{"농부 부라더","14vb6d"},
		new string[]{"농부 팬텀","r1avfv"},
		new string[]{"농부 기즈모","xi1anv"},
		new string[]{"농부 잭슨","h376aa"},
		new string[]{"농부 마빈","f2zb9r"},
		new string[]{"농부 캣걸","1vokbo"},
		new string[]{"농부 톰","z5rakc"},
		new string[]{"농부 바니걸","ndps1g"},
		new string[]{"농부 시라소니","hfmepd"},
		new string[]{"농부 소피아","adp9aq"},
		new string[]{"농부 안나","2nplq0"},
		new string[]{"농부 다템","7mpcwz"},
		new string[]{"농부 옥여사","24j367"},
		new string[]{"농부 셰인","3xar5x"},
		new string[]{"농부 겨울이","shnhqx"},
		new string[]{"농부 케서린","4n7drx"},
		new string[]{"농부 엘리자","owxbfj"},
		new string[]{"농부 데나","xqkce4"},
		new string[]{"농부 레고","m6yodk"},
		new string[]{"농부 윌리스","v4l1rh"},
		new string[]{"농부 쿠팡","wa6ldu"},
		new string[]{"농부 아리","94xl1z"},
		new string[]{"농부 미르기","aeyyzw"},
		new string[]{"농부 김여주","ldl7bv"},
		new string[]{"농부 문유","ahl3ub"},
		new string[]{"농부 siri","dmkok6"},
		new string[]{"농부 미호","ulsmgd"},
		new string[]{"농부 대마법사","66m26p"},
		new string[]{"농부 갈리퀸","r9lvr3"},
		new string[]{"농부 간지","4ckpww"},
		new string[]{"농부 시바비스","y28j9y"},
		new string[]{"농부 사신","jvbquq"},
		new string[]{"농부 워낭소리","gsofyv"},
		new string[]{"농부 코니","xv4hs8"},
		new string[]{"농부 제천대성","mp5p6z"},
		new string[]{"농부 케타우로스","twt6iw"},
		new string[]{"농부 용파리","bj5cxc"},
		new string[]{"농부 올라프","wzfi44"},
		new string[]{"농부 메카","2gqaxj"},
		new string[]{"농부 뱀파","e12wwv"},
		new string[]{"농부 맥날","s21h6p"},
		new string[]{"농부 괴도X","kphrxj"},
		new string[]{"농부 빠따","wylygs"},
		new string[]{"농부 천사","6wzqhg"}
	};

	/// <summary>
	/// Three label-code rows; the three tables FARME_MACHINE_KEY, EXPLORE_ALIEN_KEY and
	/// EXPLORE_MACHINE_KEY share this shape and row count.
	/// </summary>
	public static string[][] FARME_ALIEN_KEY = new string[][]{
		new string[]{"농사 외계일군 뚜찌","sbam12"},
		new string[]{"농사 외계일군 빠찌","njhuls"},
		new string[]{"농사 외계일군 뽀찌","doq1t8"}
	};
	public static string[][] FARME_MACHINE_KEY = new string[][]{
		new string[]{"농사 우주머신 초합금 UFO","vn17oo"},
		new string[]{"농사 우주머신 강철 UFO","194cej"},
		new string[]{"농사 우주머신 황금 UFO","qvq76p"}
	};

	/// <summary>
	/// Fifty rows that match FARMER_KEY index for index by name, each with its own code.
	/// </summary>
	public static string[][] EXPLORER_KEY = new string[][]{
		new string[]{"탐사대원 몰키","6ejzdj"},
		new string[]{"탐사대원 비콜로","9cer43"},
		new string[]{"탐사대원 하이머","ilto9p"},
		new string[]{"탐사대원 레이","4au5pt"},
		new string[]{"탐사대원 크로코","41gf9s"},
		new string[]{"탐사대원 수잔","60zbkb"},
		new string[]{"탐사대원 부라더","2vk6op"},
		new string[]{"탐사대원 팬텀","4y9nu0"},
		new string[]{"탐사대원 기즈모","rcwk8e"},
		new string[]{"탐사대원 잭슨","jr21a0"},
		new string[]{"탐사대원 마빈","fsb5cu"},
		new string[]{"탐사대원 캣걸","rv1jnd"},
		new string[]{"탐사대원 톰","5zdba4"},
		new string[]{"탐사대원 바니걸","wxuzm8"},
		new string[]{"탐사대원 시라소니","jpsv3u"},
		new string[]{"탐사대원 소피아","fuc0q8"},
		new string[]{"탐사대원 안나","s0awen"},
		new string[]{"탐사대원 다템","jcs42l"},
		new string[]{"탐사대원 옥여사","d9sip8"},
		new string[]{"탐사대원 셰인","ervhfq"},
		new string[]{"탐사대원 겨울이","l6zhwh"},
		new string[]{"탐사대원 케서린","l2kqrl"},
		new string[]{"탐사대원 엘리자","fjxc0r"},
		new string[]{"탐사대원 데나","vbf3yu"},
		new string[]{"탐사대원 레고","dnh8lr"},
		new string[]{"탐사대원 윌리스","qs4wjm"},
		new string[]{"탐사대원 쿠팡","g9ztno"},
		new string[]{"탐사대원 아리","9ow0ta"},
		new string[]{"탐사대원 미르기","6vewig"},
		new string[]{"탐사대원 김여주","b14u46"},
		new string[]{"탐사대원 문유","1dzhkk"},
		new string[]{"탐사대원 siri","f2earw"},
		new string[]{"탐사대원 미호","9565qx"},
		new string[]{"탐사대원 대마법사","72d1ul"},
		new string[]{"탐사대원 갈리퀸","cf9e24"},
		new string[]{"탐사대원 간지","melt78"},
		new string[]{"탐사대원 시바비스","sm09fu"},
		new string[]{"탐사대원 사신","c0fj7v"},
		new string[]{"탐사대원 워낭소리","jk62y5"},
		new string[]{"탐사대원 코니","336j5d"},
		new string[]{"탐사대원 제천대성","i8lv87"},
		new string[]{"탐사대원 케타우로스","3v347w"},
		new string[]{"탐사대원 용파리","fums8c"},
		new string[]{"탐사대원 올라프","vbqjc0"},
		new string[]{"탐사대원 메카","tb87e1"},
		new string[]{"탐사대원 뱀파","ioyew0"},
		new string[]{"탐사대원 맥날","fhuadj"},
		new string[]{"탐사대원 괴도X","yj6o7w"},
		new string[]{"탐사대원 빠따","ag4br1"},
		new string[]{"탐사대원 천사","37xtp0"}
	};

	public static string[][] EXPLORE_ALIEN_KEY = new string[][]{
		new string[]{"탐사 외계일군 나나","7wu9u6"},
		new string[]{"탐사 외계일군 두두","a9921o"},
		new string[]{"탐사 외계일군 비비","ih7gih"}
	};
	public static string[][] EXPLORE_MACHINE_KEY = new string[][]{
		new string[]{"탐사 우주머신 초합금 탐사선","n1ttom"},
		new string[]{"탐사 우주머신 강철 탐사선","921qk2"},
		new string[]{"탐사 우주머신 황금 탐사선","u2ck5t"}
	};
		

	/// <summary>
	/// Four label-code rows.
	/// </summary>
	public static string[][] EVENT_KEY = new string[][]{
		new string[]{"우주모험 시작","h584yy"},
		new string[]{"지하탐험 시작","ej3nuk"},
		new string[]{"이상기후 시작","nbebm2"},
		new string[]{"외계인의 선물 시작","xu4t29"}
	};

	/// <summary>
	/// Six rows, the same count as DAY_MISSION_TITLE.
	/// </summary>
	public static string[][] DAY_MISSION_KEY = new string[][]{
		new string[]{"일일미션 : 모든 일일미션 완료","3davjt"},
		new string[]{"일일미션 : 작물 500개 획득","8cou2i"},
		new string[]{"일일미션 : 광물 300개 획득","n39s4z"},
		new string[]{"일일미션 : 골드 1,000,000 획득","30xk89"},
		new string[]{"일일미션 : 우주 모험 1회 완료","is359e"},
		new string[]{"일일미션 : 지하 탐험 1회 완료","l9ghth"}
	};

	/// <summary>
	/// Eight rows, the same count as MISSION_TITLE.
	/// </summary>
	public static string[][] MISSION_KEY = new string[][]{
		new string[]{"미션 : 작물 획득","jl5se2"},
		new string[]{"미션 : 광물 획득","tisrfi"},
		new string[]{"미션 : 골드 획득","o5a63a"},
		new string[]{"미션 : UFO 출현","acbh6c"},
		new string[]{"미션 : 우주 모험","cyoj9n"},
		new string[]{"미션 : 지하 탐험","l5p8wp"},
		new string[]{"미션 : 외계인 만남","khq3no"},
		new string[]{"미션 : 이상기후 발견","frn5a0"}
	};

	/// <summary>
	/// Three label-code rows.
	/// </summary>
	public static string[][] ALIEN_TRACE_KEY = new string[][]{
		new string[]{"외계인의 흔적 : 만드라고라성","z1t8um"},
		new string[]{"외계인의 흔적 : 네스성","gklxcd"},
		new string[]{"외계인의 흔적 : 혹성 베리타","522p9u"}
	};

	/// <summary>
	/// Twenty-six rows where quiz n sits at index n − 1, e.g. quiz 26 is at index 25.
	/// </summary>
	public static string[][] QUIZ_KEY = new string[][]{
		new string[]{"퀴즈 1 정답","v4kruz"},
		new string[]{"퀴즈 2 정답","fycn36"},
		new string[]{"퀴즈 3 정답","sgct0v"},
		new string[]{"퀴즈 4 정답","y0kjha"},
		new string[]{"퀴즈 5 정답","2hogdz"},
		new string[]{"퀴즈 6 정답","o7btoy"},
		new string[]{"퀴즈 7 정답","kxa4yb"},
		new string[]{"퀴즈 8 정답","1jp2oa"},
		new string[]{"퀴즈 9 정답","g6fpo7"},
		new string[]{"퀴즈 10 정답","9cjw0f"},
		new string[]{"퀴즈 11 정답","sammvy"},
		new string[]{"퀴즈 12 정답","t69hnm"},
		new string[]{"퀴즈 13 정답","6ug4ad"},
		new string[]{"퀴즈 14 정답","50yw3v"},
		new string[]{"퀴즈 15 정답","2k3hxm"},
		new string[]{"퀴즈 16 정답","o2mxxp"},
		new string[]{"퀴즈 17 정답","pixfmk"},
		new string[]{"퀴즈 18 정답","ljs40w"},
		new string[]{"퀴즈 19 정답","1l5yfs"},
		new string[]{"퀴즈 20 정답","vvc732"},
		new string[]{"퀴즈 21 정답","miaixi"},
		new string[]{"퀴즈 22 정답","6ks1t2"},
		new string[]{"퀴즈 23 정답","he35d1"},
		new string[]{"퀴즈 24 정답","irdkga"},
		new string[]{"퀴즈 25 정답","qydka4"},
		new string[]{"퀴즈 26 정답","9j5clx"}
	};

	/// <summary>
	/// Five label-code rows.
	/// </summary>
	public static string[][] ITEM_KEY = new string[][]{
		new string[]{"30분간 게임속도 2배","a0plnt"},
		new string[]{"30분간 농작물 획득 2배","mc3yog"},
		new string[]{"30분간 광물 획득 2배","awusj0"},
		new string[]{"골드 최대작물 x 500","mnu2m3"},
		new string[]{"골드 최대작물 x 5000","bk71xu"}
	};
		

	/// <summary>
	/// Twenty-three rows of product id, six-character code and an amount stored as text. The amount
	/// equals the id's numeric suffix for the gem, doublegem and pre rows but not for the pck and
	/// lmtsale rows (sft_pck1_55000 carries "33000", sft_lmtsale1_55000 carries "22000"), so read
	/// this column rather than parsing the suffix.
	/// </summary>
	public static string[][] INAPP_KEY = new string[][]{
		new string[]{"sft_gem_3300","pjkx08","3300"},
		new string[]{"sft_gem_5500","64fwdp","5500"},
		new string[]{"sft_gem_11000","mu5azs","11000"},
		new string[]{"sft_gem_33000","vjxykt","33000"},
		new string[]{"sft_gem_55000","m0mz83","55000"},
		new string[]{"sft_gem_110000","2fek8w","110000"},
		new string[]{"sft_doublegem_33000","nwsiob","33000"},
		new string[]{"sft_doublegem_55000","ylkxr7","55000"},
		new string[]{"sft_doublegem_110000","h5d63u","110000"},
		new string[]{"sft_pre1_5500","7iqvzt","5500"},
		new string[]{"sft_pre2_11000","ncfuqx","11000"},
		new string[]{"sft_pre3_16500","7zdlwi","16500"},
		new string[]{"sft_pre4_22000","yk0rh7","22000"},
		new string[]{"sft_pre5_27500","raso71","27500"},
		new string[]{"sft_pre6_33000","3465v2","33000"},
		new string[]{"sft_pre7_27500","pozd7c","27500"},
		new string[]{"sft_pre8_11000","31df2c","11000"},
		new string[]{"sft_pck1_55000","vj37d6","33000"},
		new string[]{"sft_pck2_55000","og18mx","33000"},
		new string[]{"sft_pck3_110000","wvnf46","55000"},
		new string[]{"sft_pck4_110000","fxrcto","55000"},
		new string[]{"sft_lmtsale1_55000","jhbqle","22000"},
		new string[]{"sft_lmtsale2_77000","c5zkdy","33000"}
	};

	/// <summary>
	/// Formats a price for display, choosing the format by the static Localization.language value.
	/// </summary>
	public static string PriceText(float priceText) {
		string cheverUp = string.Empty;
		// Calling Equals on the literal means a null language simply compares false and falls
		// through to the N0 branch, with no exception.
		if("EN".Equals(Localization.language)) {
			// The default float ToString adds no group separators and keeps any fraction, e.g.
			// 5500f gives "5500".
			cheverUp = priceText.ToString();
		}else {
			// N0 inserts group separators and rounds to zero decimals using the current culture,
			// e.g. 5500f gives "5,500" under a culture whose separator is a comma.
			cheverUp = priceText.ToString("N0");
		}
		// Never returns the initial string.Empty, because both branches overwrite it.
		return cheverUp;
	}
}
