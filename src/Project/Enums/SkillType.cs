namespace Assets.Scripts.Project.Enums
{
	/// <summary>
	/// Red, Green and Blue take values 0, 1 and 2.
	/// </summary>
	public enum SkillType
	{
		Red,
		Green,
		Blue
	}
}
