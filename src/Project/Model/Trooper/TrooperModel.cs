/*
 * Loads trooper definitions and their assets, either from Resources or from a supplied group, and
 * serves lookups by key, suit style, enemy suit type and civil type. Both Load overloads fill List
 * and four dictionaries, link each trooper to its asset entry by MetaKey, and set _loaded so that
 * later calls return at once. Only GetUnlockedTrooper loads on demand; the other lookups return
 * null until a load has run. Reset empties everything so that a fresh load can run.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Entity.Enemy.Enums;
using Assets.Scripts.Project.Enums;
using UnityEngine;
using Assets.Scripts.Project.Model.Player;

namespace Assets.Scripts.Project.Model.Trooper
{
	public class TrooperModel : ITrooperModel
	{
		/// <summary>
		/// Creates the containers, because lookups expect them to be non-null even before any load.
		/// </summary>
		[PostConstruct]
		public void OnPostConstruct()
		{
			List = new List<TrooperVo>();
			_map = new Dictionary<string, TrooperVo>();
			_suitMap = new Dictionary<SuitStyle, TrooperSuitVo>();
			_enemyMap = new Dictionary<EnemySuitType, EnemySuitVo>();
			_civilMap = new Dictionary<CivilType, CivilSuitVo>();
		}

		public void Reset()
		{
			List = new List<TrooperVo>();
			_map.Clear();
			_suitMap.Clear();
			_enemyMap.Clear();
			_civilMap.Clear();
			_loaded = false;
		}

		public List<TrooperVo> List { get; private set; }

		/// <summary>
		/// Returns the first trooper whose UnlockLevel equals level exactly, or null; if only
		/// levels 1 and 3 are defined, level 2 returns null.
		/// </summary>
		public TrooperVo GetUnlockedTrooper(int level)
		{
			Load();

			for (int i = 0; i < List.Count; i++)
			{
				if (List[i].UnlockLevel == level)
				{
					return List[i];
				}
			}

			return null;
		}

		private Dictionary<string, TrooperVo> _map;

		public TrooperVo GetByKey(string key)
		{
			return _map.ContainsKey(key) == false ? null : _map[key];
		}

		private Dictionary<SuitStyle, TrooperSuitVo> _suitMap;

		public TrooperSuitVo GetSuitData(SuitStyle type)
		{
			return _suitMap.ContainsKey(type) == false ? null : _suitMap[type];
		}

		private Dictionary<EnemySuitType, EnemySuitVo> _enemyMap;

		public EnemySuitVo GetEnemyData(EnemySuitType suitType)
		{
			return _enemyMap.ContainsKey(suitType) == false ? null : _enemyMap[suitType];
		}

		private Dictionary<CivilType, CivilSuitVo> _civilMap;

		public CivilSuitVo GetCivilData(CivilType type)
		{
			return _civilMap.ContainsKey(type) == false ? null : _civilMap[type];
		}

		private bool _loaded;

		public void Load()
		{
			if (_loaded)
			{
				return;
			}

			var dataObject = Resources.Load<TrooperDataObject>("TrooperData");
			List = dataObject.GroupList;

			if (List.Count == 0)
			{
				Debug.LogWarning("No trooper found!");
				return;
			}

			var assetData = Resources.Load<TrooperAssetDataObject>("TrooperAssetData");
			if (assetData.List.Count == 0)
			{
				Debug.LogWarning("No trooper asset found!");
				return;
			}

			foreach (var data in List)
			{
				// MetaKey must be unique across troopers, since Add throws on a duplicate; Init
				// builds each trooper's upgrade map.
				_map.Add(data.MetaKey, data);
				data.Init();
			}

			foreach (var asset in assetData.List)
			{
				// Every asset MetaKey must match a loaded trooper, because the indexer throws on
				// an unknown key.
				_map[asset.MetaKey].Asset = asset;
			}

			foreach (var item in assetData.SuitList)
			{
				// Unlike the trooper map, a later entry with the same type overwrites an earlier
				// one here.
				this._suitMap[item.Type] = item;
			}

			foreach (var item in assetData.EnemyList)
			{
				this._enemyMap[item.SuitType] = item;
			}

			foreach (var item in assetData.CivilList)
			{
				this._civilMap[item.Type] = item;
			}

			_loaded = true;
		}

		public void Load(TrooperGroupVo vo)
		{
			if (_loaded)
			{
				return;
			}

			// Unlike the parameterless Load, this overload registers and initialises troopers
			// before it reads the asset data.
			List = vo.GroupList;

			if (List.Count == 0)
			{
				Debug.LogWarning("No trooper found!");
				return;
			}

			foreach (var data in List)
			{
				_map.Add(data.MetaKey, data);
				data.Init();
			}

			var assetData = Resources.Load<TrooperAssetDataObject>("TrooperAssetData");
			if (assetData.List.Count == 0)
			{
				Debug.LogWarning("No trooper asset found!");
				return;
			}

			foreach (var asset in assetData.List)
			{
				_map[asset.MetaKey].Asset = asset;
			}

			foreach (var item in assetData.SuitList)
			{
				this._suitMap[item.Type] = item;
			}

			foreach (var item in assetData.EnemyList)
			{
				this._enemyMap[item.SuitType] = item;
			}

			foreach (var item in assetData.CivilList)
			{
				this._civilMap[item.Type] = item;
			}

			_loaded = true;
		}
	}
}
