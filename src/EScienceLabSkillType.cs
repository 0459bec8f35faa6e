/// <summary>
/// Science-lab skill numbers, passed to DataManager.FindScienceLabSkillAbility(int). The other
/// effects are passed as bare numbers: 2 gold cost, 3 material cost, 4 treasure, 8 space
/// adventure charge time, 10 basement steps, 11 gear material, 12 mission reward.
/// </summary>
public static class EScienceLabSkillType
{
	public const int AllMixGold = 5;			// mixing gold cost, as in DataManager.SumMixGold
	public const int PlanetSearchEnergy = 9;	// space adventure energy
}
