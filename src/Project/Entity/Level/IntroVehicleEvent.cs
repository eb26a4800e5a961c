/*
 * Intro vehicle events: GetOff is 0 and ActivateInput is 1.
 */
namespace Assets.Scripts.Project.Entity.Level
{
	public enum IntroVehicleEvent
	{
		GetOff,
		ActivateInput
	}
}
