/*
 * Score types: CivilDead 0, EnemyDead 1, QuestCompleted 2.
 */
namespace Assets.Scripts.Project.Enums
{
	public enum ScoreType
	{
		CivilDead,
		EnemyDead,
		QuestCompleted
	}
}
