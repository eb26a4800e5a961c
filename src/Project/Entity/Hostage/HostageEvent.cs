/*
 * Hostage events: Dead is 0 and Rescued is 1, in order.
 */
namespace Assets.Scripts.Project.Entity.Hostage
{
	
public enum HostageEvent
	{
		Dead,
		Rescued
	}
}
