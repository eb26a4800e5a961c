/*
 * Enemy contract combining an event dispatcher, an id, a sensor, write-only FireSpeed, Health and
 * Damage values, a weapon key, type and suit identity, and a drop item type, plus Wake, Remove,
 * SetSuit taking an EnvironmentType, and SetWeapon taking an ItemVo.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Entity.Enemy.Enums;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Trooper;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Assets.Scripts.Project.Entity.Enemy
{
	
public interface IEnemy
	{
		IEventDispatcher dispatcher { get; }

		string Id { get; }
		ISensor Sensor { get; set; }
		float FireSpeed { set; }
		float Health { set; }
		float Damage { set; }
		string WeaponKey { get; set; }

		EnemyType Type { get; }
		EnemySuitType SuitType { get; }
		CollectibleType DropItemType { get; set; }

		void Wake();
		void Remove();

		void SetSuit(EnemySuitVo suitVo, EnvironmentType envType);

		void SetWeapon(ItemVo weapon);
	}
}
