/*
 * Manages the player's trooper roster and the squad picked for a mission. The roster map is filled
 * by Load from the player's saved troopers or by the Add methods. The Add methods also create the
 * trooper's default weapon in the inventory and save the new trooper to the player model. Assign
 * and UnAssign move troopers in and out of the squad, keeping the assigned map, the ordered
 * selected list and each trooper's IsAssigned flag in step, and Disband releases everyone. During
 * play the captain is a living squad member chosen by RandomCaptain, and every change of captain
 * is announced on the context dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Entity.Trooper;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Trooper;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Team
{
    public class TeamModel : ITeamModel
    {
        /// <summary>
        /// Every owned trooper, keyed by TrooperKey, with one entry per key.
        /// </summary>
        private Dictionary<string, PlayerTrooperVo> _trooperMap;
        /// <summary>
        /// Squad members keyed by TrooperKey; it holds the same objects as _selectedList.
        /// </summary>
        private Dictionary<string, AssignedTrooperVo> _assignedTrooperMap;
        /// <summary>
        /// The squad in the order its members were assigned.
        /// </summary>
        private List<AssignedTrooperVo> _selectedList;
        private GameObject _captain;

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        [Inject]
        public ITrooperModel trooperModel { get; set; }

        [Inject]
        public IInventoryModel inventoryModel { get; set; }

        [Inject]
        public IItemModel itemModel { get; set; }

        public List<PlayerTrooperVo> List
        {
            get
            {
                // Builds a new list on each read, so sorting or editing it leaves the roster
                // untouched.
                return _trooperMap.Values.ToList();
            }
        }

        public List<AssignedTrooperVo> AssignedList
        {
            get
            {
                // The live list, so callers see and can change the squad itself.
                return _selectedList;
            }
        }

        public PlayerTrooperVo Selected
        {
            get;
            set;
        }
 
        [PostConstruct]
        public void OnPostConstruct()
        {
            _trooperMap = new Dictionary<string, PlayerTrooperVo>();
            _assignedTrooperMap = new Dictionary<string, AssignedTrooperVo>();
            _selectedList = new List<AssignedTrooperVo>();
        }

        public void Reset()
        {
            _trooperMap.Clear();
            _assignedTrooperMap.Clear();
            _selectedList.Clear();
        }

        public void Load()
        {
            foreach (var playerTrooperVo in playerModel.Player.UserTroopers)
            {
                // Duplicate keys in the saved data are skipped, and the first one wins. Trooper is
                // resolved here because the skill queries need it.
                if (!_trooperMap.ContainsKey(playerTrooperVo.TrooperKey))
                {
                    _trooperMap.Add(playerTrooperVo.TrooperKey,playerTrooperVo);
                    playerTrooperVo.Trooper = trooperModel.GetByKey(playerTrooperVo.TrooperKey);
                    playerTrooperVo.Init();
                }
            }
        }

        public void AddWithInventoryId(TrooperVo trooperVo,int inventoryId)
        {
            if (_trooperMap.ContainsKey(trooperVo.MetaKey))
            {
                Debug.LogWarning("TeamModel already has trooper with key " + trooperVo.MetaKey);
                return;
            }
            
            // The default weapon goes into the inventory under the caller's id, and the id the
            // inventory returns is the one stored on the trooper.
            var weaponInventoryId = inventoryModel.Add(itemModel.GetByKey(trooperVo.DefaultWeaponKey), inventoryId);

            var levels = new List<PlayerTrooperLevelVo>();
            // Every skill type starts at level 1.
            var skills = Enum.GetValues(typeof(SkillValueType)).Cast<SkillValueType>().ToList();
            foreach (var skillValueType in skills)
            {
                levels.Add(new PlayerTrooperLevelVo
                {
                    Type = skillValueType,
                    Value = 1
                });
            }
            
            var playerVo = new PlayerTrooperVo
            {
                Trooper = trooperVo,
                TrooperKey = trooperVo.MetaKey,
                WeaponInventoryId = weaponInventoryId,
                Levels = levels,
                IsAssigned = false,
            };
            playerVo.Init();
            // Marks the weapon just created as in use.
            inventoryModel.GetById(weaponInventoryId).IsUsed = true;
            // Saved to the player's troopers as well as the map, so it comes back on a later Reset
            // and Load.
            playerModel.Player.UserTroopers.Add(playerVo);
            
            _trooperMap.Add(playerVo.TrooperKey,playerVo);
        }
        
        public void Add(TrooperVo trooperVo)
        {
            if (_trooperMap.ContainsKey(trooperVo.MetaKey))
            {
                Debug.LogWarning("TeamModel already has trooper with key " + trooperVo.MetaKey);
                return;
            }
            
            // Works like AddWithInventoryId, but the requested inventory id is random in [9999999,
            // 99999999); Random.Range excludes the upper bound for ints.
            var weaponInventoryId = inventoryModel.Add(itemModel.GetByKey(trooperVo.DefaultWeaponKey), UnityEngine.Random.Range(9999999,99999999));

            var levels = new List<PlayerTrooperLevelVo>();
            var skills = Enum.GetValues(typeof(SkillValueType)).Cast<SkillValueType>().ToList();
            foreach (var skillValueType in skills)
            {
                levels.Add(new PlayerTrooperLevelVo
                {
                    Type = skillValueType,
                    Value = 1
                });
            }
            
            var playerVo = new PlayerTrooperVo
            {
                Trooper = trooperVo,
                TrooperKey = trooperVo.MetaKey,
                WeaponInventoryId = weaponInventoryId,
                Levels = levels,
                IsAssigned = false,
            };
            playerVo.Init();
            inventoryModel.GetById(weaponInventoryId).IsUsed = true;
            playerModel.Player.UserTroopers.Add(playerVo);
            
            _trooperMap.Add(playerVo.TrooperKey,playerVo);
        }

        public PlayerTrooperVo GetByKey(string key)
        {
            return !_trooperMap.ContainsKey(key) ? null : _trooperMap[key];
        }

        public AssignedTrooperVo GetAssignedByKey(string key)
        {
            return !_assignedTrooperMap.ContainsKey(key) ? null : _assignedTrooperMap[key];
        }
        
        public List<PlayerTrooperVo> SortBySkillLevel()
        {
            var list = List;
            list.Sort(delegate (PlayerTrooperVo vo, PlayerTrooperVo trooperVo)
            {
                // The arguments are compared in reverse, so the highest total skill level comes
                // first.
                return trooperVo.GetTotalSkillLevel().CompareTo(vo.GetTotalSkillLevel());
            });
            return list;
        }

        public void Assign(string key)
        {
            // Assigning a member twice is ignored. The key must already be in the roster.
            if (GetAssignedByKey(key) != null)
                return;

            var trooperVo = GetByKey(key);
            var assignedTrooperVo = new AssignedTrooperVo()
            {
                PlayerTrooper = trooperVo,
                IsDead = false
            };
            _assignedTrooperMap.Add(key,assignedTrooperVo);
            trooperVo.IsAssigned = true;
            _selectedList.Add(assignedTrooperVo);
        }

        public void UnAssign(string key)
        {
            // Returning straight after Remove stops the foreach from continuing over a changed
            // list, which would throw; an unknown key does nothing.
            foreach (var assignedTrooperVo in _selectedList)
            {
                if (assignedTrooperVo.PlayerTrooper.TrooperKey == key)
                {
                    _selectedList.Remove(assignedTrooperVo);
                    _assignedTrooperMap.Remove(key);
                    assignedTrooperVo.PlayerTrooper.IsAssigned = false;
                    // Clearing the link means the removed entry no longer reaches the roster
                    // trooper.
                    assignedTrooperVo.PlayerTrooper = null;
                    return;
                }
            }
        }

        /// <summary>
        /// IsAssigned flags on the troopers are cleared here, as in UnAssign.
        /// </summary>
        public void Disband()
        {
            // The list and map are cleared after the loop, because clearing them during
            // enumeration would throw.
            foreach (var assignedTrooperVo in _selectedList)
            {
                assignedTrooperVo.PlayerTrooper.IsAssigned = false;
                assignedTrooperVo.PlayerTrooper = null;
            }
            _selectedList.Clear();
            _assignedTrooperMap.Clear();
        }

        public void RandomCaptain()
        {
            // Each living member with a spawned object is set as captain in turn, so the last one
            // in squad order becomes captain and the event fires once for each. If no member is
            // alive, the captain stays as it was.
            for (var i = 0; i < AssignedList.Count; i++)
            {
                var assignedTrooperVo = AssignedList[i];
                if (assignedTrooperVo.TrooperObject != null)
                {
                    var hull = assignedTrooperVo.TrooperObject.GetComponent<DamageTaker>();

                    if (!hull.IsDead)
                        Captain = assignedTrooperVo.TrooperObject;
                }
            }
        }

        public GameObject Captain
        {
            set
            {
                // Every set dispatches CaptainUpdated, even for the same object or null.
                _captain = value;
                dispatcher.Dispatch(GamePlayEvent.CaptainUpdated, _captain);
            }
            get
            {
                // A living captain is returned as it is. Otherwise a new one is picked, and if no
                // member is alive the old dead captain or null is returned.
                if (_captain != null)
                {
                    var damageTaker = _captain.GetComponent<DamageTaker>();
                    if (!damageTaker.IsDead)
                        return _captain;
                }

                RandomCaptain();
                return _captain;
            }
        }
        
        public bool IsAllDead
        {
            get
            {
                // Reads the IsDead flags, not the DamageTaker components; an empty squad counts as
                // all dead.
                foreach (var assignedTrooperVo in _selectedList)
                {
                    if (!assignedTrooperVo.IsDead)
                        return false;
                }
                return true;
            }
        }
        
        public bool HasUnassigned()
        {
            // True if any owned trooper is outside the squad; an empty roster gives false.
            foreach (var playerTrooperVo in List)
            {
                if (!playerTrooperVo.IsAssigned)
                    return true;
            }

            return false;
        }
    }
}
