/*
 * RPG enemy: it has a fixed RpgGuy type and Soldier2 suit, skips weapon setup, and sends fire
 * speed to the RpgGuySensor in its children rather than to a FireBehaviour.
 */
using Assets.Scripts.Project.Entity.Enemy.Enums;
using Assets.Scripts.Project.Entity.Enemy.Sensor;
using Assets.Scripts.Project.Model.Item;

namespace Assets.Scripts.Project.Entity.Enemy.Imp
{
    public class RpgGuy : Enemy
    {
        public override void SetWeapon(ItemVo weapon)
        {
            // do nothing.. RPG guy boom  
        }

        public override EnemyType Type
        {
            get
            {
                return EnemyType.RpgGuy;
            }
        }

        public override EnemySuitType SuitType
        {
            get
            {
                return EnemySuitType.Soldier2;
            }
        }

        public override float FireSpeed
        {
            set
            {
                // An RpgGuySensor must exist under this object at the moment the value is set.
                GetComponentInChildren<RpgGuySensor>().FireSpeed = value;
            }
        }
    }
}
