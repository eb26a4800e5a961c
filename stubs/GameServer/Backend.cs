// Stand-in for the game's backend server: answers each command of the game's BackendService
// from the request and the account, in the envelope {responseCode, success, errorMessage, entity}.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Reply
    {
        public int responseCode;
        public bool success;
        public string errorMessage;
        public object entity;

        [Newtonsoft.Json.JsonIgnore]
        public string SetCookie;
    }

    public class Backend
    {
        // Codes from the client's ResponseCodes.
        const int Successfull = 100, NewUser = 102, AlreadyLoggedOut = 201, UserAlreadyExist = 301;
        const int LevelSuccess = 404, LevelFailed = 405, ItemNotFound = 406, TrooperNotFound = 407;
        const int MaxLevelForTrooper = 408, DailyRewardAlreadyCollected = 409, HighItemUnlockLevel = 410;
        const int WalletNotEnough = 411, UnkownError = 500;
        const int ConnectedFromAnotherDevice = 1000, SessionDestroyed = 2000;
        // Link codes, sent inside the entity.
        const int SuccessfullyLinked = 1, AlreadyLinked = 100, ConnectedToAnotherUser = 200, NotLinkedRegister = 250;
        // Enum values of the client (by declaration order).
        const int Coin = 0, Medal = 2, Grenade = 3, Missile = 4;
        const int Attack = 2, Accuracy = 4, Range = 3, SkillValueTypeCount = 5;
        const int CivilDead = 0, EnemyDead = 1, QuestCompleted = 2;
        const int DeviceLogin = 0, FacebookLogin = 2, ReviveByCoin = 0;
        // The coin shop's offer for linking a Facebook account.
        const int FacebookLinkCoins = 500;

        public readonly AccountStore Store;
        public readonly Catalogue Catalogue;
        readonly Random _random = new Random();

        public Backend(AccountStore store, Catalogue catalogue)
        {
            Store = store;
            Catalogue = catalogue;
        }

        static Reply Ok(object entity = null, int code = Successfull)
        {
            return new Reply { responseCode = code, success = true, entity = entity };
        }

        static Reply Fail(int code, string message, object entity = null)
        {
            return new Reply { responseCode = code, success = false, errorMessage = message, entity = entity };
        }

        static long NowMs()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        static JToken F(JObject body, string name)
        {
            return body?.GetValue(name, StringComparison.OrdinalIgnoreCase);
        }

        static int I(JObject body, string name)
        {
            var t = F(body, name);
            return t == null || t.Type == JTokenType.Null ? 0 : (int)t;
        }

        static string S(JObject body, string name)
        {
            var t = F(body, name);
            return t == null || t.Type == JTokenType.Null ? null : (string)t;
        }

        /// <summary>Answers one command; sid is the session cookie sent, body the JSON body (or null).</summary>
        public Reply Handle(string command, string sid, JObject body)
        {
            lock (Store.Sync)
            {
                switch (command)
                {
                    case "register": return Register(body);
                    case "login": return Login(body);
                    case "logout": return Logout(sid);
                    case "report": return ReportError(sid, body);
                }

                var account = sid != null && Store.Sessions.TryGetValue(sid, out var userId) ? Store.All.FirstOrDefault(x => x.UserId == userId) : null;
                if (account == null)
                    return Fail(SessionDestroyed, "No session");
                if (account.SessionId != sid)
                    return Fail(ConnectedFromAnotherDevice, "Logged in on another device");

                switch (command)
                {
                    case "link": return Link(account, body);
                    case "reset": return Reset(account);
                    case "init": return Init(account);
                    case "wallet": return Ok(new { Wallet = account.Player.Wallet.GroupList });
                    case "usersettings": return UserSettings(account, body);
                    case "profile": return Ok(new { ProfileImageUrl = account.Player.PhotoUrl ?? string.Empty, UserName = account.Player.Name, IsEditable = true });
                    case "changeName": return ChangeName(account, body);
                    case "toplist": return TopList(account, body);
                    case "dailyreward": return DailyReward(account, body);
                    case "level/start": return StartLevel(account, body);
                    case "level/result/success": return ResultSuccess(account, body);
                    case "level/result/fail": return ResultFail(account);
                    case "level/revive": return Revive(account, body, account.CurrentLevelId != 0);
                    case "level/infinite/revive": return Revive(account, body, account.CurrentInfiniteLevelId != 0);
                    case "level/infinite/start": return StartInfinite(account, body);
                    case "level/infinite/checkpoint": return Checkpoint(account, body);
                    case "level/infinite/finish": return FinishInfinite(account, body);
                    case "spend/grenade": return Spend(account, Grenade);
                    case "spend/missile": return Spend(account, Missile);
                    case "collect/grenade":
                        account.Player.Wallet.Add(Grenade, 1);
                        return Ok();
                    case "purchase/grenadePack":
                    case "purchase/missilePack":
                    case "purchase/bullet": return BuyPack(account, body);
                    case "buy/item": return BuyItem(account, body);
                    case "giveitem": return GiveItem(account, body);
                    case "trooper/upgrade": return UpgradeTrooper(account, body);
                    case "purchase/android":
                    case "purchase/ios": return StorePurchase(account, body);
                    case "level/unlockall": return UnlockAll(account);
                }
                return Fail(UnkownError, "Unknown command " + command);
            }
        }

        // ---- accounts and sessions

        Reply Register(JObject body)
        {
            var type = I(body, "Type");
            var externalId = S(body, "ExternalId");
            var existing = Store.All.FirstOrDefault(x => x.Owns(type, externalId));
            if (existing != null)
                return Fail(UserAlreadyExist, "User already exists", new { existing.UserId });

            var account = new Account
            {
                UserId = Store.NextUserId++,
                LoginType = type,
                ExternalId = externalId,
                DeviceId = S(body, "DeviceId"),
                Email = S(body, "Email"),
            };
            var name = S(body, "UserName");
            account.Player.Name = string.IsNullOrEmpty(name) || NameTaken(name, null) ? "Player" + account.UserId : name;
            account.Player.PhotoUrl = S(body, "PhotoUrl") ?? string.Empty;

            var template = Catalogue.NewPlayer;
            account.Player.Level = (int)template["Level"];
            account.Player.Xp = (float)template["Xp"];
            foreach (var c in template["Wallet"])
                account.Player.Wallet.Add((int)c["CurrencyType"], (int)c["Amount"]);
            foreach (var key in template["Troopers"])
                AddTrooper(account, (string)key);
            foreach (var level in Catalogue.LevelsOfMission(1))
                account.Player.Results.Add(new LevelResult { LevelId = (int)level["Id"] });
            var settings = template["Settings"];
            account.Settings = new Settings
            {
                Music = (float)settings["Music"],
                Effects = (float)settings["Effects"],
                Quality = (short)settings["Quality"],
                Language = S(body, "LanguageCode") ?? "en",
                UserId = account.UserId,
            };
            Store.All.Add(account);
            return Ok(new { account.UserId });
        }

        Reply Login(JObject body)
        {
            var account = Store.All.FirstOrDefault(x => x.Owns(I(body, "Type"), S(body, "AccessToken")));
            if (account == null)
                return Fail(NewUser, "New user");

            // A new login ends the account's earlier session: its cookie now gets code 1000.
            account.SessionId = Guid.NewGuid().ToString("N");
            account.Token = Guid.NewGuid().ToString("N");
            Store.Sessions[account.SessionId] = account.UserId;
            var reply = Ok(new { account.UserId, account.Token, IsDeviceAccount = account.LoginType == DeviceLogin });
            reply.SetCookie = "SID=" + account.SessionId + "; Path=/; HttpOnly";
            return reply;
        }

        Reply Logout(string sid)
        {
            if (sid == null || !Store.Sessions.Remove(sid))
                return Fail(AlreadyLoggedOut, "Already logged out");
            return Ok();
        }

        Reply ReportError(string sid, JObject body)
        {
            var userId = sid != null && Store.Sessions.TryGetValue(sid, out var id) ? id : 0;
            Store.Reports.Add(new Report { UserId = userId, Body = body == null ? string.Empty : body.ToString() });
            return Ok();
        }

        Reply Link(Account account, JObject body)
        {
            var type = I(body, "Type");
            var id = S(body, "AccessToken");
            int code;
            if (account.Owns(type, id))
            {
                code = AlreadyLinked;
            }
            else if (Store.All.Any(x => x != account && x.Owns(type, id)))
            {
                code = ConnectedToAnotherUser;
            }
            else if (account.Links.Any(x => x.Type == type) || account.LoginType == type)
            {
                code = NotLinkedRegister;
            }
            else
            {
                account.Links.Add(new Link { Type = type, Id = id });
                if (!string.IsNullOrEmpty(S(body, "PhotoUrl")))
                    account.Player.PhotoUrl = S(body, "PhotoUrl");
                if (!string.IsNullOrEmpty(S(body, "Email")))
                    account.Email = S(body, "Email");
                // An account links one Facebook account once: its first link gives the offer's coins,
                // and the settings keep it connected, so init answers ConnectedFb from then on.
                if (type == FacebookLogin)
                {
                    account.Player.Wallet.Add(Coin, FacebookLinkCoins);
                    account.Settings.ConnectedFb = true;
                }
                code = SuccessfullyLinked;
            }
            return Ok(new { LinkType = type, ResponseCode = code });
        }

        Reply Reset(Account account)
        {
            Store.All.Remove(account);
            foreach (var sid in Store.Sessions.Where(x => x.Value == account.UserId).Select(x => x.Key).ToList())
                Store.Sessions.Remove(sid);
            return Ok();
        }

        // ---- data

        Reply Init(Account account)
        {
            var root = Catalogue.Root;
            account.Settings.UserId = account.UserId;
            return Ok(new
            {
                SettingsData = account.Settings,
                ConfigData = root["ConfigData"],
                DailyRewardData = root["DailyRewardData"],
                AdServiceData = root["AdServiceData"],
                ItemData = root["ItemData"],
                MissionData = root["MissionData"],
                InfiniteLevelData = root["InfiniteLevelData"],
                TrooperData = root["TrooperData"],
                UserData = account.Player,
                PurchaseData = root["PurchaseData"],
            });
        }

        /// <summary>The user id, the daily reward time and the ad removal stay the server's.</summary>
        Reply UserSettings(Account account, JObject body)
        {
            var s = account.Settings;
            if (F(body, "Music") != null) s.Music = (float)F(body, "Music");
            if (F(body, "Effects") != null) s.Effects = (float)F(body, "Effects");
            if (F(body, "Quality") != null) s.Quality = (short)F(body, "Quality");
            if (F(body, "Language") != null) s.Language = S(body, "Language");
            if (F(body, "ConnectedFb") != null) s.ConnectedFb = (bool)F(body, "ConnectedFb");
            return Ok();
        }

        bool NameTaken(string name, Account except)
        {
            return Store.All.Any(x => x != except && string.Equals(x.Player.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        Reply ChangeName(Account account, JObject body)
        {
            var name = (S(body, "Name") ?? string.Empty).Trim();
            int status;
            if (name.Length < 3 || name.Length > 16 || !name.All(c => char.IsLetterOrDigit(c) || c == ' ' || c == '_'))
                status = 2; // BadName
            else if (NameTaken(name, account))
                status = 1; // AlreadyUsed
            else
            {
                account.Player.Name = name;
                status = 0; // Success
            }
            return Ok(new { ChangeNameStatus = status, Name = account.Player.Name });
        }

        object TopListOf(Account account, int levelId, int count)
        {
            var ranked = Store.All.Where(x => x.InfiniteScores.ContainsKey(levelId))
                .OrderByDescending(x => x.InfiniteScores[levelId]).ThenBy(x => x.UserId).ToList();
            Func<Account, int, object> entry = (a, rank) => new
            {
                Score = a.InfiniteScores.TryGetValue(levelId, out var score) ? score : 0,
                MetaOrder = rank,
                DisplayName = a.Player.Name,
                PhotoUrl = a.Player.PhotoUrl ?? string.Empty,
            };
            return new
            {
                LevelId = levelId,
                UserScoreVo = entry(account, ranked.IndexOf(account) + 1),
                TopList = ranked.Take(count).Select((a, i) => entry(a, i + 1)).ToList(),
            };
        }

        /// <summary>LevelId 0 gives every endless level's list, in id order.</summary>
        Reply TopList(Account account, JObject body)
        {
            var levelId = I(body, "LevelId");
            var count = Math.Max(1, I(body, "Count"));
            var ids = levelId == 0 ? Catalogue.InfiniteLevels.Select(x => (int)x["Id"]).OrderBy(x => x).ToList() : new List<int> { levelId };
            return Ok(new { TopLists = ids.Select(id => TopListOf(account, id, count)).ToList() });
        }

        /// <summary>
        /// A free spin is allowed once the spin duration has passed since the last one (else 409);
        /// a paid spin costs the spin price in coins. The prize is drawn from the daily reward list.
        /// </summary>
        Reply DailyReward(Account account, JObject body)
        {
            var paid = F(body, "Paid") != null && (bool)F(body, "Paid");
            var data = Catalogue.DailyRewards;
            var wallet = account.Player.Wallet;
            var now = NowMs();
            if (!paid && now - account.Settings.DailyRewardTime <= (long)(int)data["Duration"] * 1000)
                return Fail(DailyRewardAlreadyCollected, "Daily reward already collected",
                    new { Paid = false, DailyRewardTime = account.Settings.DailyRewardTime });
            if (paid && !wallet.Withdraw(Coin, (int)data["Price"]))
                return Fail(WalletNotEnough, "Not enough coins", new { Paid = true, DailyRewardTime = account.Settings.DailyRewardTime });
            if (!paid)
                account.Settings.DailyRewardTime = now;

            var list = data["GroupList"].Cast<JObject>().ToList();
            var prize = list[_random.Next(list.Count)];
            var itemKey = (string)prize["ItemKey"] ?? string.Empty;
            var inventoryId = 0;
            if (itemKey == string.Empty)
                wallet.Add((int)prize["CurrencyType"], (int)prize["RewardAmount"]);
            else
                inventoryId = account.AddInventory(itemKey, false);
            return Ok(new
            {
                Paid = paid,
                RewardKey = (string)prize["MetaKey"],
                DailyRewardTime = account.Settings.DailyRewardTime,
                InventoryId = inventoryId,
                Score = _random.Next(100, 1000),
            });
        }

        // ---- story levels

        Reply StartLevel(Account account, JObject body)
        {
            var level = Catalogue.Level(I(body, "Level"));
            if (level == null || account.Result((int)level["Id"]) == null)
                return Fail(UnkownError, "Level not open");
            var cost = level["Cost"];
            if ((int)cost["Amount"] >= 1 && !account.Player.Wallet.Withdraw((int)cost["CurrencyType"], (int)cost["Amount"]))
                return Fail(WalletNotEnough, "Not enough for the level cost");
            account.CurrentLevelId = (int)level["Id"];
            account.CurrentInfiniteLevelId = 0;
            account.NextReviveCost = (int)Catalogue.Config["ReviveCost"];
            return Ok();
        }

        static List<int> Indexes(string list)
        {
            return (list ?? string.Empty).Split(',').Select(x => int.TryParse(x, out var v) ? (int?)v : null)
                .Where(x => x.HasValue).Select(x => x.Value).ToList();
        }

        /// <summary>
        /// Score from the counts sent and the level's score points, stars from the level's limits,
        /// medals for the newly found medal indexes; then the client's own wallet, experience and
        /// mission steps.
        /// </summary>
        Reply ResultSuccess(Account account, JObject body)
        {
            var levelId = I(body, "LevelId");
            var level = Catalogue.Level(levelId);
            if (level == null || account.CurrentLevelId != levelId)
                return Fail(LevelFailed, "Level was not started", null);
            account.CurrentLevelId = 0;

            var score = Math.Max(0, I(body, "DeadEnemy") * Catalogue.ScorePoints(EnemyDead)
                                     + I(body, "CompletedQuest") * Catalogue.ScorePoints(QuestCompleted)
                                     + I(body, "DeadCivil") * Catalogue.ScorePoints(CivilDead));
            var star = score < (int)level["StarDownLimit"] ? 1 : score < (int)level["StarUpLimit"] ? 2 : 3;

            var result = account.Result(levelId);
            if (result == null)
            {
                result = new LevelResult { LevelId = levelId };
                account.Player.Results.Add(result);
            }
            var known = Indexes(result.MedalIndexList);
            var sent = Indexes(S(body, "MedalIndexList"));
            var found = sent.Distinct().Where(x => !known.Contains(x)).ToList();
            var medalIndexList = string.Join(",", known.Concat(found));
            var medalCount = found.Count * (int)level["MedalMultiplier"];
            if (score > result.Score)
            {
                result.Score = score;
                result.Star = star;
            }
            result.IsLevelCompleted = true;
            result.MedalCount = medalCount;
            result.MedalIndexList = medalIndexList;

            var wallet = account.Player.Wallet;
            wallet.Add(Medal, medalCount);
            foreach (var reward in level["RewardList"])
                wallet.Add((int)reward["CurrencyType"], (int)reward["Count"]);

            var player = account.Player;
            var earnedXp = (float)level["Xp"];
            player.Xp += earnedXp;
            var xpList = Catalogue.Config["XpList"];
            var newLevel = player.Level;
            while (newLevel < xpList.Count() && player.Xp >= (int)xpList[newLevel]["Xp"])
                newLevel++;
            var nextUserLevel = -1;
            string trooperKey = null;
            var inventoryId = 0;
            if (newLevel != player.Level)
            {
                player.Level = newLevel;
                nextUserLevel = newLevel;
                var unlocked = Catalogue.Troopers.FirstOrDefault(x => (int)x["UnlockLevel"] == newLevel);
                if (unlocked != null && account.Trooper((string)unlocked["MetaKey"]) == null)
                {
                    trooperKey = (string)unlocked["MetaKey"];
                    inventoryId = AddTrooper(account, trooperKey);
                }
            }

            NextMission(account, (int)level["MissionId"]);

            return new Reply
            {
                responseCode = LevelSuccess,
                success = true,
                entity = new
                {
                    Score = score,
                    Star = star,
                    IsLevelCompleted = true,
                    LevelId = levelId,
                    MedalCount = medalCount,
                    MedalIndexList = medalIndexList,
                    EarnedXp = earnedXp,
                    NextUserLevel = nextUserLevel,
                    TrooperKey = trooperKey,
                    InventoryId = inventoryId,
                }
            };
        }

        /// <summary>As the client's MissionModel.NextMission: enough stars seed the next mission's levels.</summary>
        void NextMission(Account account, int metaIndex)
        {
            if (Catalogue.Mission(metaIndex + 1) == null)
                return;
            if (account.Player.Results.Sum(x => x.Star) < Catalogue.UnlockStarCount(metaIndex + 1))
                return;
            foreach (var level in Catalogue.LevelsOfMission(metaIndex + 1))
            {
                var result = account.Result((int)level["Id"]);
                if (result != null)
                    result.Score = 0;
                else
                    account.Player.Results.Add(new LevelResult { LevelId = (int)level["Id"] });
            }
        }

        /// <summary>Gives a trooper with its default weapon and every skill at level 1; returns the weapon's inventory id.</summary>
        int AddTrooper(Account account, string trooperKey)
        {
            var trooper = Catalogue.Trooper(trooperKey);
            var inventoryId = account.AddInventory((string)trooper["DefaultWeaponKey"], true);
            var playerTrooper = new PlayerTrooper { TrooperKey = trooperKey, WeaponInventoryId = inventoryId };
            for (var type = 0; type < SkillValueTypeCount; type++)
                playerTrooper.Levels.Add(new TrooperLevel { SkillValueType = type, Value = 1 });
            account.Player.UserTroopers.Add(playerTrooper);
            return inventoryId;
        }

        Reply ResultFail(Account account)
        {
            account.CurrentLevelId = 0;
            return Fail(LevelFailed, null);
        }

        /// <summary>A coin revive costs the run's revive cost, which then doubles; an ad revive is free.</summary>
        Reply Revive(Account account, JObject body, bool running)
        {
            if (!running)
                return Fail(UnkownError, "No level running");
            if (I(body, "ReviveType") != ReviveByCoin)
                return Ok();
            if (!account.Player.Wallet.Withdraw(Coin, account.NextReviveCost))
                return Fail(WalletNotEnough, "Not enough coins");
            account.NextReviveCost *= 2;
            return Ok(new { Wallet = account.Player.Wallet, account.NextReviveCost });
        }

        // ---- endless levels

        Reply StartInfinite(Account account, JObject body)
        {
            var level = Catalogue.InfiniteLevel(I(body, "Level"));
            if (level == null)
                return Fail(UnkownError, "No such endless level");
            account.CurrentInfiniteLevelId = (int)level["Id"];
            account.CurrentLevelId = 0;
            account.LastCheckpoint = null;
            account.NextReviveCost = (int)Catalogue.Config["ReviveCost"];
            return Ok();
        }

        Reply Checkpoint(Account account, JObject body)
        {
            if (account.CurrentInfiniteLevelId == 0)
                return Fail(UnkownError, "No endless level running");
            account.LastCheckpoint = body;
            return Ok();
        }

        /// <summary>Combo points as the client's HUD counts them: key*count summed from the key down to 2.</summary>
        static int ComboScore(int key, int count)
        {
            if (key < 2)
                return 0;
            return key == 2 ? count * key : key * count + ComboScore(key - 1, count);
        }

        Reply FinishInfinite(Account account, JObject body)
        {
            var levelId = account.CurrentInfiniteLevelId;
            if (levelId == 0)
                return Fail(UnkownError, "No endless level running");
            account.CurrentInfiniteLevelId = 0;
            var totals = F(body, "Checkpoint") as JObject;
            var config = Catalogue.Config;
            var kill = I(totals, "DeadEnemyCount") * (int)config["KillPoint"];
            var truck = I(totals, "DeadTruckCount") * (int)config["DeathTruckPoint"];
            var civil = I(totals, "DeadCivilCount") * (int)config["DeathCivilPoint"];
            var combos = (F(totals, "ComboList") as JArray ?? new JArray()).Cast<JObject>().Select(c => new
            {
                MetaKey = I(c, "MetaKey"),
                Count = I(c, "Count"),
                Point = ComboScore(I(c, "MetaKey"), I(c, "Count") * (int)config["ComboPoint"]),
            }).ToList();
            var score = kill + truck + civil + combos.Sum(x => x.Point);
            if (!account.InfiniteScores.TryGetValue(levelId, out var best) || score > best)
                account.InfiniteScores[levelId] = score;
            return Ok(new
            {
                KillEnemyPoint = kill,
                ExplodedTruckPoint = truck,
                DeadCivilPoint = civil,
                ComboPointList = combos,
                ToplistWithLevelResponseVo = TopListOf(account, levelId, 5),
            });
        }

        Reply Spend(Account account, int currency)
        {
            return account.Player.Wallet.Withdraw(currency, 1) ? Ok() : Fail(WalletNotEnough, "Nothing left to spend");
        }

        // ---- shop

        /// <summary>Grenade, missile and bullet packs: the pack's price in coins for its reward.</summary>
        Reply BuyPack(Account account, JObject body)
        {
            var pack = Catalogue.Purchase(S(body, "Id") ?? string.Empty);
            if (pack == null)
                return Fail(ItemNotFound, "No such pack");
            var price = (int)pack["Price"];
            if (price >= 1 && !account.Player.Wallet.Withdraw(Coin, price))
                return Fail(WalletNotEnough, "Not enough coins");
            account.Player.Wallet.Add((int)pack["Reward"]["CurrencyType"], (int)pack["Reward"]["Amount"]);
            return Ok();
        }

        Reply BuyItem(Account account, JObject body)
        {
            var key = S(body, "ItemKey");
            var item = key == null ? null : Catalogue.Item(key);
            if (item == null)
                return Fail(ItemNotFound, "No such item", new { ItemKey = key, InventoryId = 0 });
            if ((int)item["UnlockLevel"] > account.Player.Level)
                return Fail(HighItemUnlockLevel, "Item not unlocked yet", new { ItemKey = key, InventoryId = 0 });
            var price = (int)item["Coin"];
            if (price >= 1 && !account.Player.Wallet.Withdraw(Coin, price))
                return Fail(WalletNotEnough, "Not enough coins", new { ItemKey = key, InventoryId = 0 });
            return Ok(new { ItemKey = key, InventoryId = account.AddInventory(key, false) });
        }

        Reply GiveItem(Account account, JObject body)
        {
            var trooper = account.Trooper(S(body, "TrooperKey"));
            if (trooper == null)
                return Fail(TrooperNotFound, "No such trooper");
            var entry = account.Player.Inventory.FirstOrDefault(x => x.Id == I(body, "InventoryId"));
            if (entry == null)
                return Fail(ItemNotFound, "No such inventory item");
            var oldId = trooper.WeaponInventoryId;
            if (entry.Id != oldId)
            {
                var old = account.Player.Inventory.FirstOrDefault(x => x.Id == oldId);
                if (old != null)
                    old.IsUsed = false;
                entry.IsUsed = true;
                trooper.WeaponInventoryId = entry.Id;
            }
            return Ok(new { NewItemId = entry.Id, OldItemId = oldId });
        }

        /// <summary>
        /// Costs the medal count of the trooper's current step; Accuracy and Range read the Attack
        /// level, as the client does.
        /// </summary>
        Reply UpgradeTrooper(Account account, JObject body)
        {
            var trooper = account.Trooper(S(body, "TrooperKey"));
            if (trooper == null)
                return Fail(TrooperNotFound, "No such trooper");
            var type = I(body, "SkillValueType");
            var readType = type == Accuracy || type == Range ? Attack : type;
            var level = trooper.Levels.First(x => x.SkillValueType == readType).Value;
            var steps = Catalogue.Trooper(trooper.TrooperKey)["UpgradeList"].First(x => (int)x["SkillValueType"] == type)["List"];
            if (level >= steps.Count())
                return Fail(MaxLevelForTrooper, "Skill at its highest level");
            var price = (int)steps[level - 1]["UpgradeItemCount"];
            if (price >= 1 && !account.Player.Wallet.Withdraw(Medal, price))
                return Fail(WalletNotEnough, "Not enough medals");
            trooper.Levels.First(x => x.SkillValueType == type).Value++;
            return Ok();
        }

        /// <summary>
        /// A store receipt is accepted once, for a product in the catalogue; it credits the product's
        /// reward and removes ads.
        /// </summary>
        Reply StorePurchase(Account account, JObject body)
        {
            var productId = S(body, "ProductId");
            var payload = S(body, "Payload");
            var product = productId == null ? null : Catalogue.Purchase(productId);
            if (product == null || string.IsNullOrEmpty(payload) || Store.UsedReceipts.Contains(payload))
                return Fail(UnkownError, "Purchase not verified", new { PurchaseState = 1, ProductId = productId });
            Store.UsedReceipts.Add(payload);
            account.Player.Wallet.Add((int)product["Reward"]["CurrencyType"], (int)product["Reward"]["Amount"]);
            account.Settings.RemoveAds = true;
            return Ok(new { PurchaseState = 0, ProductId = productId });
        }

        Reply UnlockAll(Account account)
        {
            foreach (var level in Catalogue.Levels.OrderBy(x => (int)x["Id"]))
                if (account.Result((int)level["Id"]) == null)
                    account.Player.Results.Add(new LevelResult { LevelId = (int)level["Id"] });
            return Ok();
        }
    }
}
