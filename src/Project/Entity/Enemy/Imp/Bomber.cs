/*
 * Bomber enemy: it has a fixed Bomber type and Captain2 suit, skips weapon setup, and sends fire
 * speed to the BomberSensor in its children rather than to a FireBehaviour.
 */
using Assets.Scripts.Project.Entity.Enemy.Enums;
using Assets.Scripts.Project.Entity.Enemy.Sensor;
using Assets.Scripts.Project.Model.Item;

namespace Assets.Scripts.Project.Entity.Enemy.Imp
{
    public class Bomber : Enemy
    {
        public override void SetWeapon(ItemVo weapon)
        {
            // do nothing.. bomber boom  
        }

        public override EnemyType Type
        {
            get
            {
                return EnemyType.Bomber;
            }
        }

        public override EnemySuitType SuitType
        {
            get
            {
                return EnemySuitType.Captain2;
            }
        }

        public override float FireSpeed
        {
            set
            {
                // A BomberSensor must exist under this object at the moment the value is set.
                GetComponentInChildren<BomberSensor>().FireSpeed = value;
            }
        }
    }
}
