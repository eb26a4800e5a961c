// Stands in for UnityEngine.SocialPlatforms (IUserProfile, ILocalUser, UserState) and UnityEngine.SocialPlatforms.Impl
// (LocalUser, a plain signed-out local user), as the game and the Play Games stand-in use them.
namespace UnityEngine.SocialPlatforms
{
	public enum UserState
	{
		Online = 0,
		OnlineAndAway = 1,
		OnlineAndBusy = 2,
		Offline = 3,
		Playing = 4,
	}

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		bool isFriend { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		bool underage { get; }
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class LocalUser : ILocalUser
	{
		public string userName { get; set; } = "";
		public string id { get; set; } = "";
		public bool isFriend => false;
		public bool authenticated { get; set; }
		public bool underage { get; set; }
		public UserState state { get; set; } = UserState.Offline;
	}
}
