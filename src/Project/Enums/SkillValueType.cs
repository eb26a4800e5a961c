/*
 * Five skill value types: Health 0, Speed 1, Attack 2, Range 3, Accuracy 4.
 */
namespace Assets.Scripts.Project.Enums
{
	public enum SkillValueType
	{
		Health,
		Speed,
		Attack,
		Range,
		Accuracy
	}
}
