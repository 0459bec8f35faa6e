using UnityEngine;

/// <summary>
/// One learned science-lab skill (an item of UserData.scienceLabList). skillType is the track it
/// was bought on (1 gold, 2 cash), skillNo the lab skill and skillLv its level; the local key is
/// "science_lab_skill_{skillType}_{skillNo}".
/// </summary>
public class UserScienceLabData
{
    private string mSkillType = "0";
    private string mSkillNo = "0";
    private string mSkillLv = "0";

    public int skillType { get { return int.Parse(mSkillType); } set { mSkillType = value.ToString(); } }
    public int skillNo { get { return int.Parse(mSkillNo); } set { mSkillNo = value.ToString(); } }
    public int skillLv { get { return int.Parse(mSkillLv); } set { mSkillLv = value.ToString(); } }
}
