/*
 * Sensor states NotIsThink 0, IsThink 1, IsDead 2; default(SensorState) is NotIsThink.
 */
namespace Assets.Scripts.Project.Behaviour
{
	public enum SensorState
	{
		NotIsThink,
		IsThink,
		IsDead
	}
}
