/*
 * Nineteen error sources, Loading 0 through Authentication 18; inserting a member anywhere but the
 * end shifts every later value.
 */
namespace Assets.Scripts.Project.Enums
{
	
public enum ErrorSource
	{
		Loading,
		FinishLevel,
		GiveItem,
		DailyReward,
		CollectGrenade,
		Settings,
		BuyItem,
		BuyGrenade,
		LinkFacebook,
		PurchaseBullet,
		Purchase,
		Reset,
		StartLevel,
        ThrowGrenade,
        UpgradeTrooper,
        Init,
        Register,
        Login,
        Authentication
	}
}
