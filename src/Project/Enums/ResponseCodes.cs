/*
 * Integer result codes grouped by value range. Ranges do not map cleanly to meaning: link results
 * use 1, 200, 250 and 300, which interleave with the logout code 201 and the account code 301. A
 * code therefore has to be read together with the request it answers.
 */
namespace Assets.Scripts.Project.Enums
{
    public class ResponseCodes
    {
        /// <summary>
        /// `UnkownError` is 500, while `Successfull` is 100, so success is not zero here.
        /// </summary>
        public const int UnkownError                  = 500;

        public const int Successfull                  = 100;
        public const int AlreadyLoggedIn              = 101;
        public const int NewUser                      = 102;
        public const int NeedUpdate                   = 103;
        public const int AccountNotFound              = 104;

        public const int AlreadyLoggedOut             = 201;

        public const int UserAlreadyExist             = 301;

        public const int SuccessfullyLinked           = 1;
        public const int ConnectedToAnotherUser       = 200;
        public const int NotLinkedRegister            = 250;
        public const int LinkError                    = 300;

        /// <summary>
        /// Here 404 and 405 mean level success and level failure, not HTTP statuses.
        /// </summary>
        public const int LevelSuccess                 = 404;
        public const int LevelFailed                  = 405;

        public const int ItemNotFound                 = 406;
        public const int TrooperNotFound              = 407;
        public const int MaxLevelForTrooper           = 408;
        public const int DailyRewardAlreadyCollected  = 409;
        public const int HighItemUnlockLevel          = 410;

        public const int WalletNotEnough              = 411;
        public const int WalletNotFound               = 412;

        /// <summary>
        /// Codes in the thousands cover configuration, session and parsing failures, and are kept
        /// apart from the smaller result codes.
        /// </summary>
        public const int CongfigDoesNotExist          = 3000;
        public const int ConnectedFromAnotherDevice   = 1000;
        public const int SessionDestroyed             = 2000;
        public const int GenericParsingError          = 4000;
    }
}
