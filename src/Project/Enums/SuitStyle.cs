/*
 * Eight suit styles, Casual 0 through DesertStealth 7, including snow and desert variants.
 */
namespace Assets.Scripts.Project.Enums
{
	public enum SuitStyle
	{
		Casual,
		Formal,
		Combat,
		Stealth,
		SnowCombat,
		SnowStealth,
		DesertCombat,
		DesertStealth
	}
}
