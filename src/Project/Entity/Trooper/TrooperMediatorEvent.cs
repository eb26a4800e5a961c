/*
 * Trooper mediator events ReceivedDamage 0 through Revive 4; the trailing comma is legal C#.
 */
namespace Assets.Scripts.Project.Entity.Trooper
{
	public enum TrooperMediatorEvent
	{
		ReceivedDamage,
		Dead,
		Damage,
		ThrowGrenade,
		Revive,
	}
}
