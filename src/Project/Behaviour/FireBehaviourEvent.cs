/*
 * Fire behaviour event enum; its single member, PlaySoundEffect, equals 0.
 */
namespace Assets.Scripts.Project.Behaviour
{
	public enum FireBehaviourEvent
	{
		PlaySoundEffect
	}
}
