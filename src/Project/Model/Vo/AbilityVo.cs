/*
 * Five float stats: attack, range, armor, speed and accuracy.
 */
using System;
namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class AbilityVo
	{
		public float Attack;
		public float MetaRange;
		public float Armor;
		public float Speed;
		public float Accuracy;
	}
}
