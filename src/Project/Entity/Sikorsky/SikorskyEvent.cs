/*
 * Internal, assembly-scoped event enum with one member, Dead, valued 0.
 */
namespace Assets.Scripts.Project.Entity.Sikorsky
{
	internal enum SikorskyEvent
	{
		Dead
	}
}
