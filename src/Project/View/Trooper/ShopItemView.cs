/*
 * Inspector-set data for one shop slot: ids, skill type, stats kept as strings, inventory and
 * unlock values, used and locked flags, and price, with no behaviour.
 */
using Assets.Scripts.Project.Enums;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.View.Trooper
{
	public class ShopItemView : EventView 
	{
		public int SlotId;
		public int ListId;
		public SkillType SkillType;
		public string MetaKey;
		public string Name;

		public string Damage;
		public string Range;
		public string AttackSpeed;
		
		public int InventoryCount;
		public int UnlockLevel;
		public bool IsUsed;
		public bool IsLocked;

		public string Price;
	}
}
