/*
 * Item types: Weapon 0, Armor 1, Consumable 2, Collectible 3.
 */
namespace Assets.Scripts.Project.Enums
{
	public enum ItemType
	{
		Weapon,
		Armor,
		Consumable,
		Collectible
	}
}
