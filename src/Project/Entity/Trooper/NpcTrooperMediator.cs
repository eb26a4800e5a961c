/*
 * Drives an NpcTrooper from game events. When the object is enabled, the mediator subscribes to
 * stop, item, health and level-completed events and to the view's own damage and death events, and
 * then builds the trooper from its character key, level and weapon key. Join activates the trooper
 * and subscribes it to team move, fire and grenade orders. Only the captain fires, throws and
 * moves straight to the target. Other members move after a short random delay to an offset spot
 * and later regroup around the captain once it stands still. Each death lowers the shared team
 * count, and the level fails when the whole team is dead.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.Vo;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Trooper
{
    public class NpcTrooperMediator : EventMediator
    {
        [Inject]
        public NpcTrooper view { get; set; }

        [Inject]
        public ITeamModel teamModel { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public ITrooperModel trooperModel { get; set; }

        [Inject]
        public IItemModel itemModel { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        /// <summary>
        /// _tempRotation holds the ring direction last computed for this trooper.
        /// </summary>
        private Vector3 _tempRotation;
        private Coroutine _coroutine;
        /// <summary>
        /// The sensor's sphere collider is enabled on setup and disabled on death.
        /// </summary>
        public TrooperSensor _trooperSensor;
        /// <summary>
        /// The last move target is kept so InnerMove can add its offset after the delay.
        /// </summary>
        private Vector3 target;

        public override void OnRegister()
        {
        }

        /// <summary>
        /// Setup runs on every enable, so re-enabling the object rebuilds the trooper and adds the
        /// listeners again.
        /// </summary>
        public void OnEnable()
        {
            view.dispatcher.AddListener(TrooperMediatorEvent.Dead, OnDead);
            view.dispatcher.AddListener(TrooperMediatorEvent.Damage, OnDamage);
            dispatcher.AddListener(TrooperEvent.Stop, OnStop);
            dispatcher.AddListener(GamePlayEvent.ItemCollected, OnItemCollected);
            dispatcher.AddListener(GamePlayEvent.ShowHealth, OnShowHealth);
            dispatcher.AddListener(GamePlayEvent.LevelCompleted, OnLevelCompleted);


            var key = view.CharacterKey;

            var trooperVo = trooperModel.GetByKey(key);

            // Each stat is the upgrade value of that skill at the view's Level.
            view.SetAbility(new AbilityVo
            {
                Armor = trooperVo.GetSkillUpgradeLevel(Enums.SkillValueType.Health, view.Level).Value,
                Attack = trooperVo.GetSkillUpgradeLevel(Enums.SkillValueType.Attack, view.Level).Value,
                MetaRange = trooperVo.GetSkillUpgradeLevel(Enums.SkillValueType.Range, view.Level).Value,
                Speed = trooperVo.GetSkillUpgradeLevel(Enums.SkillValueType.Speed, view.Level).Value,
                Accuracy = trooperVo.GetSkillUpgradeLevel(Enums.SkillValueType.Accuracy, view.Level).Value
            });

            // SetWeapon must come after SetAbility because it scales the weapon stats by the
            // ability values.
            view.SetWeapon(itemModel.GetByKey(view.WeaponKey));
            view.SetSuit(trooperModel.GetSuitData(missionModel.CurrentLevel.SuitStyle));
            view.SetHead(trooperVo.Asset.HeadModel);

            _trooperSensor = GetComponentInChildren<TrooperSensor>();
            _trooperSensor.GetComponent<SphereCollider>().enabled = true;
        }

        /// <summary>
        /// Before Join, the trooper has zero damage and ignores team move, fire and grenade orders.
        /// </summary>
        public void Join()
        {
            view.Activate();

            dispatcher.AddListener(TrooperEvent.Fire, OnFire);
            dispatcher.AddListener(TrooperEvent.Move, OnMove);
            dispatcher.AddListener(TrooperEvent.ThrowGrenade, OnThrow);
        }

        private void OnStop()
        {
            view.Stop();
        }

        private void OnDamage()
        {
            // Reports the hit with this trooper's character key.
            dispatcher.Dispatch(TrooperEvent.Damaged, view.CharacterKey);
        }

        private void OnLevelCompleted()
        {
            if(view.IsDead)
            {
                return;
            }
            view.Greet();
        }

        private void OnShowHealth()
        {
        }

        private void OnItemCollected(IEvent payload)
        {
            var collectData = (CollectData)payload.data;
            // Only health pickups matter here. After healing, Damaged is dispatched with the key,
            // just as after a hit.
            if (collectData.Type == Enums.CollectibleType.Health)
            {
                view.Heal();
                dispatcher.Dispatch(TrooperEvent.Damaged, view.CharacterKey);
            }
        }

        /// <summary>
        /// This is public because NpcTrooper.Dead calls it directly, in addition to the view's Dead
        /// event.
        /// </summary>
        public void OnDead()
        {
            _trooperSensor.GetComponent<SphereCollider>().enabled = false;
            dispatcher.Dispatch(TrooperEvent.Killed);
            // This is the count that InfiniteTrooperSpawnerMediator set to the team size.
            gameModel.TeamCount -= 1;
            if(teamModel.IsAllDead == true)
            {
                dispatcher.Dispatch(GamePlayEvent.TutorialFinished);
                dispatcher.Dispatch(GamePlayEvent.Failed);
            }
        }

        private void OnThrow(IEvent payload)
        {
            if (view.IsDead)
            {
                return;
            }

            // Only the captain throws; the grenade target arrives as a Vector3 payload.
            if (teamModel.Captain == gameObject)
            {
                view.Throw((Vector3)payload.data);
            }
        }

        private void OnMove(IEvent payload)
        {
            // The target is recorded even when the trooper is dead.
            target = (Vector3)payload.data;

            if (view.IsDead)
            {
                return;
            }

            // Cancels a pending delayed move or regroup loop so the new order takes over.
            if (_coroutine != null)
            {
                StopCoroutine(_coroutine);
            }

            if (teamModel.Captain == gameObject)
            {
                view.Move(target);
            }
            else
            {
                // Non-captains follow after a delay instead of sharing the captain's exact target.
                _coroutine = StartCoroutine(InnerMove());
            }
        }

        private IEnumerator InnerMove()
        {
            yield return new WaitForSeconds(Random.Range(0.02f,0.2f));
            // Offsets the target by sibling index around a circle using integer degrees. For
            // example, with 4 siblings, index 3 points at 270 degrees and is pushed out 2 to 5.5
            // units. With a single child, the trooper uses the raw target.
            if (transform.parent.childCount > 1)
            {
                _tempRotation = Quaternion.AngleAxis((360/(transform.parent.childCount))*transform.GetSiblingIndex(), Vector3.up)*Vector3.forward;
                target += _tempRotation*Random.Range(2, 5.5f);          
            }
            view.Move(target);
            // Starts polling so the trooper can regroup once the captain stops.
            StartCoroutine(loop());
        }

        IEnumerator loop()
        {
            // The check repeats every 1.5 seconds.
            yield return new WaitForSeconds(1.5f);
            float _velocity = 0;

            if(teamModel.Captain == null)
            {
                // Without a captain, the loop ends and the trooper stays where it is.
                yield break;
            }
            if (teamModel.Captain.GetComponent<MoveBehaviour>() != null)
            {
                _velocity = teamModel.Captain.GetComponent<MoveBehaviour>().GetVelocity();
            }
            var captanPos = teamModel.Captain.transform.position;
            float distance = Vector3.Distance(transform.position, captanPos);
            // The trooper regroups only when the captain is standing still and is less than 5
            // units away. In that case it takes its ring spot around the captain, using the same
            // angle formula as InnerMove.
            if (_velocity == 0 && distance < 5f)
            {
                _tempRotation = Quaternion.AngleAxis((360/(transform.parent.childCount))*transform.GetSiblingIndex(), Vector3.up)*Vector3.forward;
                captanPos += _tempRotation*Random.Range(2, 5.5f);
                view.Move(captanPos);
                yield return new WaitForSeconds(1f);
                // After one second, the trooper sends a move to its own current position so it
                // stops there.
                view.Move(transform.position);
                // The trooper looks at its assigned spot and then flips its forward direction, so
                // it ends up facing away from that point.
                transform.LookAt(captanPos);
                Quaternion lookRotation = Quaternion.LookRotation(transform.forward * -1);
                transform.rotation = lookRotation;
                yield break;
            }
            // Otherwise the loop polls again, and the new coroutine is stored so the next OnMove
            // can stop it.
            _coroutine = StartCoroutine(loop());
        }
        private void OnFire(IEvent payload)
        {
            if (view.IsDead)
            {
                return;
            }

            if (teamModel.Captain == gameObject)
            {
                view.Fire((Transform)payload.data);
            }
        }

        public override void OnRemove()
        {
            // The Fire, Move and ThrowGrenade listeners are removed here even if Join never ran.
            dispatcher.RemoveListener(TrooperEvent.ThrowGrenade, OnThrow);
            dispatcher.RemoveListener(TrooperEvent.Move, OnMove);
            dispatcher.RemoveListener(TrooperEvent.Fire, OnFire);
            dispatcher.RemoveListener(TrooperEvent.Stop, OnStop);
            view.dispatcher.RemoveListener(TrooperMediatorEvent.Damage, OnDamage);
            view.dispatcher.RemoveListener(TrooperMediatorEvent.Dead, OnDead);
            dispatcher.RemoveListener(GamePlayEvent.ShowHealth, OnShowHealth);
            dispatcher.RemoveListener(GamePlayEvent.LevelCompleted, OnLevelCompleted);
            dispatcher.RemoveListener(GamePlayEvent.ItemCollected, OnItemCollected);
        }
    }
}
