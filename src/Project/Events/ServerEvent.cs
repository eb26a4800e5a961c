/*
 * Lists the requests and outcomes exchanged with the game server, such as level start and result,
 * purchases, equipment, wallet updates and user name checks.
 */
namespace Assets.Scripts.Project.Events
{
    public enum ServerEvent
    {
        StartLevel,
        ResultSuccess,
        BuyItem,
        EquipItem,
        UpgradeTrooper,
        ChangeSettings,
        LinkFacebook,
        ChangeProfileImage,
        ResponseCodePanel,
        BuyGrenade,
        ThrowGrenade,
        CollectGrenade,
        SuccessfullyBought,
        BuyError,
        DailyReward,
        ThrowMissile,
        BuyMissile,
        QuitLevel,
        ResultFail,
        TopList,
        InfiniteLevel,
        UpdateWallet,
        StartInfiniteLevel,

        /// <summary>
        /// Implicit values count up from 0, so Profile is 23. Inserting a member above it shifts
        /// every later value, which changes anything that stores or sends the integer.
        /// </summary>
        Profile,
        CheckUserNameSuccess,
        CheckUserName,
    }
}
