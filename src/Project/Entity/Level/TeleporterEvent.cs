/*
 * Internal, assembly-scoped teleporter event enum with one member, Teleported, valued 0.
 */
namespace Assets.Scripts.Project.Entity.Level
{
	internal enum TeleporterEvent
	{
		Teleported
	}
}
