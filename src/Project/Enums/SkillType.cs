namespace Assets.Scripts.Project.Enums
{
	/// <summary>
	/// Red, Green, Blue and Boss take values 0, 1, 2 and 3.
	/// </summary>
	public enum SkillType
	{
		Red,
		Green,
		Blue,
		Boss
	}
}
