/*
 * Seven environments, Lobby 0 through DesertAreas 6; Lobby is the default.
 */
namespace Assets.Scripts.Project.Enums
{
	public enum EnvironmentType
	{
		Lobby,
		RuralAreas,
		MilitaryBase,
		Village,
		UrbanAreas,
		SnowAreas,
		DesertAreas
	}
}
