/*
 * Lists service kinds from Default, valued 0, through platform and social services to Instagram,
 * valued 8.
 */
namespace Assets.Scripts.Service
{
	public enum ServiceType
	{
		Default,
		Local,
		GooglePlay,
		Facebook,
		GameCenter,
		Unity,
		Firebase,
		Twitter,
		Instagram
	}
}
