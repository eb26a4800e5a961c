/*
 * Pooled civil events with the same names as CivilEvent: Dead 0, PreDead 1.
 */
namespace Assets.Scripts.Project.Entity.Civil.CivilSpawner
{
	public enum PoolCivilEvent
	{
		Dead,
		PreDead
	}
}
