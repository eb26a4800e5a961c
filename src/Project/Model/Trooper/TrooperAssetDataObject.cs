/*
 * Unity asset holding the visual assets for troopers, enemies and civilians. It holds lobby
 * meshes, a material and a thumbnail for each trooper MetaKey, plus suit lists matched by enemy
 * suit type and by civilian type.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Entity.Enemy.Enums;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Trooper
{
    
    [Serializable]
    public class TrooperAssetVo
    {
        public string MetaKey;
        public Material LobbyMaterial;
		public Mesh LobbyModel;
		public Mesh HeadModel;
        public Sprite Thumbnail;
    }

    [Serializable]
    public class TrooperAssetDataObject : ScriptableObject
    {
        public List<TrooperAssetVo> List;
        public List<TrooperSuitVo> SuitList;
        public List<EnemySuitVo> EnemyList;
		public List<CivilSuitVo> CivilList;
    }

    [Serializable]
    public class EnemySuitVo
	{
		public EnemySuitType SuitType;
		public Material Material;

        /// <summary>
        /// Extra materials kept alongside the base Material for the same suit.
        /// </summary>
        public Material SnowMaterial;
        public Material DesertMaterial;
        
        public Mesh Model;

        public int MaterialCount;
	}

	[Serializable]
	public class CivilSuitVo
	{
		public CivilType Type;
		public Material Material;
		public Mesh Model;
	}
}
