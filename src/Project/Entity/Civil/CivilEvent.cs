/*
 * Civil entity events: Dead is 0 and PreDead is 1, in order.
 */
namespace Assets.Scripts.Project.Entity.Civil
{
	public enum CivilEvent
	{
		Dead,
		PreDead
	}
}
