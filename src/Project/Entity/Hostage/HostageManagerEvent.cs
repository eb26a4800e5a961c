/*
 * Hostage manager events with the same names as HostageEvent: Dead 0, Rescued 1.
 */
namespace Assets.Scripts.Project.Entity.Hostage
{
	
public enum HostageManagerEvent
	{
		Dead,
		Rescued
	}
}
