// Stand-in for the game's backend server: the in-memory accounts (wallet, inventory, troopers,
// level progress, settings, sessions) that the endpoints read and change.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Currency
    {
        public int CurrencyType;
        public int Amount;
        public int PurchasedAmount;
    }

    /// <summary>Balances with the same arithmetic as the client's WalletModel.</summary>
    public class Wallet
    {
        public List<Currency> GroupList = new List<Currency>();

        public int Balance(int type)
        {
            var c = GroupList.FirstOrDefault(x => x.CurrencyType == type);
            return c == null ? 0 : c.Amount + c.PurchasedAmount;
        }

        public bool HasEnough(int type, int amount)
        {
            return GroupList.Any(x => x.CurrencyType == type) && Balance(type) >= amount;
        }

        /// <summary>Credits go to the free Amount.</summary>
        public void Add(int type, int amount)
        {
            var c = GroupList.FirstOrDefault(x => x.CurrencyType == type);
            if (c == null)
                GroupList.Add(new Currency { CurrencyType = type, Amount = amount });
            else
                c.Amount += amount;
        }

        /// <summary>Amounts below 1 are refused; free coins are spent first, bought ones cover the rest.</summary>
        public bool Withdraw(int type, int amount)
        {
            var c = GroupList.FirstOrDefault(x => x.CurrencyType == type);
            if (amount < 1 || c == null || c.Amount + c.PurchasedAmount < amount)
                return false;
            if (c.Amount >= amount)
            {
                c.Amount -= amount;
            }
            else
            {
                c.PurchasedAmount -= amount - c.Amount;
                c.Amount = 0;
            }
            return true;
        }
    }

    public class InventoryEntry
    {
        public int Id;
        public string ItemKey;
        public bool IsUsed;
    }

    public class TrooperLevel
    {
        public int SkillValueType;
        public int Value;
    }

    public class PlayerTrooper
    {
        public string TrooperKey;
        public int WeaponInventoryId;
        public List<TrooperLevel> Levels = new List<TrooperLevel>();
    }

    public class LevelResult
    {
        public int LevelId;
        public int Score;
        public int Star;
        public bool IsLevelCompleted;
        public string MedalIndexList;
        public int MedalCount;
    }

    /// <summary>The player's data, shaped as the client's PlayerVo.</summary>
    public class Player
    {
        public List<PlayerTrooper> UserTroopers = new List<PlayerTrooper>();
        public List<InventoryEntry> Inventory = new List<InventoryEntry>();
        public List<LevelResult> Results = new List<LevelResult>();
        public Wallet Wallet = new Wallet();
        public string Name;
        public int Level;
        public float Xp;
        public string PhotoUrl;
    }

    /// <summary>Shaped as the client's SettingsVo; DailyRewardTime is Unix milliseconds.</summary>
    public class Settings
    {
        public float Music;
        public float Effects;
        public short Quality;
        public string Language;
        public bool RemoveAds;
        public int UserId;
        public bool ConnectedFb;
        public long DailyRewardTime;
    }

    public class Link
    {
        public int Type;
        public string Id;
    }

    public class Account
    {
        public int UserId;
        public int LoginType;
        public string ExternalId;
        public string DeviceId;
        public string Email;
        public string Token;
        /// <summary>The session of the latest login; an older session cookie gets code 1000.</summary>
        public string SessionId;
        public List<Link> Links = new List<Link>();
        public Player Player = new Player();
        public Settings Settings = new Settings();

        public int CurrentLevelId;
        public int CurrentInfiniteLevelId;
        public int NextReviveCost;
        public JObject LastCheckpoint;
        /// <summary>Best endless score per endless level id.</summary>
        public Dictionary<int, int> InfiniteScores = new Dictionary<int, int>();

        public int AddInventory(string itemKey, bool used)
        {
            var id = Player.Inventory.Count == 0 ? 1 : Player.Inventory.Max(x => x.Id) + 1;
            Player.Inventory.Add(new InventoryEntry { Id = id, ItemKey = itemKey, IsUsed = used });
            return id;
        }

        public PlayerTrooper Trooper(string key)
        {
            return Player.UserTroopers.FirstOrDefault(x => x.TrooperKey == key);
        }

        public LevelResult Result(int levelId)
        {
            return Player.Results.FirstOrDefault(x => x.LevelId == levelId);
        }

        public bool Owns(int type, string id)
        {
            return (LoginType == type && ExternalId == id) || Links.Any(x => x.Type == type && x.Id == id);
        }
    }

    public class Report
    {
        public int UserId;
        public string Body;
    }

    /// <summary>Every account, session, report and used receipt of one server run.</summary>
    public class AccountStore
    {
        public readonly object Sync = new object();
        public readonly List<Account> All = new List<Account>();
        public readonly Dictionary<string, int> Sessions = new Dictionary<string, int>();
        public readonly List<Report> Reports = new List<Report>();
        public readonly HashSet<string> UsedReceipts = new HashSet<string>();
        internal int NextUserId = 1;

        public Account ById(int userId)
        {
            lock (Sync) return All.FirstOrDefault(x => x.UserId == userId);
        }

        public Account ByLogin(int type, string id)
        {
            lock (Sync) return All.FirstOrDefault(x => x.Owns(type, id));
        }

        public Account ByDeviceId(string deviceId)
        {
            lock (Sync) return All.FirstOrDefault(x => x.DeviceId == deviceId);
        }

        public string ToJson(Account account)
        {
            lock (Sync) return JsonConvert.SerializeObject(account.Player);
        }
    }
}
