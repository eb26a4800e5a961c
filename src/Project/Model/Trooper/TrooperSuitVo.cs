/*
 * Pairs a suit style with the material and mesh used to show it.
 */
using Assets.Scripts.Project.Enums;
using System;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Trooper
{
	[Serializable]
	public class TrooperSuitVo
	{
		public SuitStyle Type;
		public Material Material;
		public Mesh Model;
	}
}
