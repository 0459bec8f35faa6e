using UnityEngine;

public class ImgDatas
{
    // 미션 타이틀 이미지
    // 미션 데이터에 타이틀 타입넘버를 가져와서 다음 이미지 어레이에서 정해진 슬롯에 있는 이미지를 불러온다.
    // MissionData Type을 인덱스 날려서 불러오도록
    public static string[] MISSION_TITLE_IMG = new string[] {"p14_mission_icon2", "p14_mission_icon3", "p14_mission_icon4", 
                                                            "p14_mission_icon8", "p14_mission_icon5", "p14_mission_icon6", 
                                                            "p14_mission_icon7", "p14_mission_icon9"};

    // 코스트가 큰 순서대로 넣어 둠.
    public static string[] FARMER_SKILL_IMG = new string[] {"skill_c_1", "skill_c_2", "skill_c_3", "skill_c_4", "skill_c_5", "skill_c_6", "skill_c_7", "skill_c_8", "skill_c_9", "skill_c_10", "skill_c_11", "skill_c_12", "skill_c_13", "skill_c_14", "skill_c_15", "skill_c_16", "skill_c_17", "skill_c_18", "skill_c_19", "skill_c_20", "skill_c_21", "skill_c_22"};
    /// <summary>
    /// Indexes 17 to 24 reuse skill_c_15 to skill_c_22, the same images as FARMER_SKILL_IMG indexes
    /// 14 to 21.
    /// </summary>
    public static string[] EXPLORER_SKILL_IMG = new string[] {"skill_c_23", "skill_c_24", "skill_c_25", "skill_c_26", "skill_c_27", "skill_c_28", "skill_c_29", "skill_c_30", "skill_c_31", "skill_c_32", "skill_c_33", "skill_c_34", "skill_c_35", "skill_c_36", "skill_c_37", "skill_c_38", "skill_c_39"
                                                          , "skill_c_15", "skill_c_16", "skill_c_17", "skill_c_18", "skill_c_19", "skill_c_20", "skill_c_21", "skill_c_22"};

    // 외계인 타입 이미지
    public static string[] FARM_ALIEN_WORKER_IMG = new string[] {"n3", "n4", "n5"};
    /// <summary>
    /// Three images per type, so valid indexes are 0 to 2.
    /// </summary>
    public static string[] EXPLORE_ALIEN_WORKER_IMG = new string[] { "n6", "n7", "n8" };

    // 기계 타입 이미지
    public static string[] FARM_SPACE_MACHINE_IMG = new string[] { "m1", "m2", "m3" };
    public static string[] EXPLORE_SPACE_MACHINE_IMG = new string[] { "m4", "m5", "m6" };
}
