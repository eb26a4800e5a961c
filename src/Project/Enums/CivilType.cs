/*
 * Twelve civilian types, including snow and desert variants; Journalist is 0.
 */
namespace Assets.Scripts.Project.Enums
{
	
public enum CivilType
	{
		Journalist,
		Daughter,
		Doctor,
		Male,
		Female,
		Boy,
		SnowMale,
		SnowFemale,
		SnowBoy,
		DesertMale,
		DesertFemale,
		DesertBoy
	}
}
