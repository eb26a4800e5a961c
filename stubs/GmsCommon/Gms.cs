// Stand-in for the Google Play services Java bindings (Com.Google.Android.Gms) that src/Com does not hold:
// only names used as types there (no members are called).
namespace Com.Google.Android.Gms.Common.Api
{
	public class Status
	{
		public Status(int statusCode) { StatusCode = statusCode; }
		public int StatusCode { get; private set; }
		public bool isSuccess() { return StatusCode <= 0; }
	}

	public class GoogleApiClient
	{
	}

	public abstract class PendingResult<R>
	{
	}
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public interface PlayerStats
	{
		int getNumberOfPurchases();
		int getNumberOfSessions();
		int getDaysSinceLastPlayed();
	}

	public class Stats_LoadPlayerStatsResultObject
	{
	}
}
